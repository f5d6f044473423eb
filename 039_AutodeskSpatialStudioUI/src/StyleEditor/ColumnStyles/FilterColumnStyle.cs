using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using System.Reflection;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
   /// <summary>
   /// Supports the editing of a rule's filter within the rules datagrid.
   /// </summary>
   public class FilterColumnStyle : DataGridColumnStyle, IdleInterface
   {
      #region Data Members

      VectorLayerDefinition layer;
      bool waitCursorSet = false;
      IStyleEditorContext context;

      ExpressionEditorUI expressionEditor;
      bool editing;

      /// <summary>
      /// Name of the rule property that SetPropertyCommand changes, so the change can be undone.
      /// </summary>
      private const string PROP_FILTER = "Filter";
      /// <summary>
      /// The button is 1.2 times the font height, and its width is 1.125 times its height.
      /// </summary>
      private const double RATIO_BUTTON_FONT = 1.2;
      private const double RATIO_WIDTH_HEIGHT = 1.125;

      #region Idle Interface
      bool m_bIdleRequested = false;
      bool IdleInterface.IdleRequested
      {
         set { m_bIdleRequested = value; }
         get { return m_bIdleRequested; }
      }

      int m_iPriority = 0;
      int IdleInterface.Priority
      {
         set { m_iPriority = value; }
         get { return m_iPriority; }
      }
      #endregion

      /// <summary>
      /// These are starting values; the constructor rescales them to the font and to the monitor's
      /// DPI.
      /// </summary>
      private int buttonWidth = 18;

      private int buttonHeight = 16;

      private int spaceControls = 4;
      #endregion  // Data Members

      #region Class Creation and Destruction

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="layer"></param>
      public FilterColumnStyle(VectorLayerDefinition layer)
         : base()
      {
         IdleManager.Instance().AddIdle(this, 0);

         // This column makes its own editor context instead of sharing one, so the expression
         // options set in Edit do not affect other editors.
         this.context = StyleEditor.ContextCreator.GetNewContext(false);

         this.layer = layer;

         // For example, a FontHeight of 13 gives a button 16 pixels high and 18 pixels wide. At
         // 150% DPI the 4-pixel gap becomes 6.
         this.buttonHeight = Convert.ToInt32(FontHeight * RATIO_BUTTON_FONT);
         this.buttonWidth = Convert.ToInt32(buttonHeight * RATIO_WIDTH_HEIGHT);
         this.spaceControls = Convert.ToInt32(spaceControls * HiDpi.GetMonitorDpiYScale(IntPtr.Zero));
      }

      /// <summary>
      /// Disposes of the objects allocated to this instance.
      /// </summary>
      /// <param name="disposing">True to dispose of managed resources.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            IdleManager.Instance().RemoveIdle(this);
         }

         base.Dispose(disposing);
      }
      #endregion  // Class Creation and Destruction

      #region DataGridColumnStyle Overrides

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="rowNum"></param>
      protected override void Abort(int rowNum)
      {
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <returns></returns>
      protected override bool Commit(CurrencyManager source, int rowNum)
      {
         return true;
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <param name="bounds"></param>
      /// <param name="readOnly"></param>
      /// <param name="instantText"></param>
      /// <param name="cellIsVisible"></param>
      protected override void Edit(CurrencyManager source, int rowNum,
         Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
      {
         // The editing flag stops the grid from opening a second expression dialog while one is
         // already showing.
         if (!DataGridTableStyle.DataGrid.ReadOnly && !this.editing && !ReadOnly)
         {
            // The column's value must be a Rule. A null here would throw when rule.Filter is read
            // below.
            Rule rule = GetColumnValueAtRow(source, rowNum) as Rule;

            if (expressionEditor == null)
            {
               WaitCursorHandler.SetCursor(DataGridTableStyle.DataGrid, Cursors.WaitCursor);
               waitCursorSet = true;

               // Provide alternate information to the property editor, so it operates differently than
               //  it typically does when invoked from the layer details dialog.
               context.ExpressionEditorContext.UIOptions = OptionsInterfaceType.None;
               // The filter must evaluate to a boolean constant, because it decides whether each
               // feature matches the rule.
               context.ExpressionEditorContext.ExpectedResultType = ExpectedResultType.Filter;

               this.expressionEditor = new ExpressionEditorUI(context.ExpressionEditorContext);

               // Resetting a bool and posting a cursor and so forth in each call to Edit() negates the
               //  value of having an Idle method. Therefore, the idle request is only made when the
               //  expression editor is first created.
               this.m_bIdleRequested = true;
            }
            else
            {
               // A reused editor may have had its options changed elsewhere. If so, they are set
               // again and the UI is rebuilt to match them.
               if (this.expressionEditor.EvaluatorContext.UIOptions != OptionsInterfaceType.None)
               {
                  this.expressionEditor.EvaluatorContext.UIOptions = OptionsInterfaceType.None;
                  this.expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;

                  this.expressionEditor.ForceRebuildUserInterface();

               }
               else
               {
                  this.expressionEditor.EvaluatorContext.ExpectedResultType = ExpectedResultType.Filter;
               }
            }

            #region Convert between rule and gui filter expressions, which may differ
            //                                      if the datasource coordinate system differs from
            //                                      the map coordinate system.
            // Note that we use reflection because we may not yet know, at build time about this
            //  functionality but we can use it at runtime.

            Type type = context.ExpressionEditorContext.GetType();
            // When the context has no TransformCoordinateSystem method, the filter text is passed
            // through unchanged in both directions.
            MethodInfo mi = type.GetMethod("TransformCoordinateSystem");

            if (mi != null)
            {
               // The true argument converts the rule's filter into the form shown in the editor; a
               // null result falls back to the raw filter.
               object oResult = mi.Invoke(context.ExpressionEditorContext, new object[] { rule.Filter, true });

               if (oResult != null)
               {
                  expressionEditor.ExpressionValue = oResult.ToString();
               }
               else
               {
                  expressionEditor.ExpressionValue = rule.Filter;
               }
            }
            else
            {
               expressionEditor.ExpressionValue = rule.Filter;
            }
            #endregion

            // Set just before the modal dialog opens and cleared after it closes, which blocks a
            // re-entrant Edit call while the dialog is up.
            editing = true;

            DialogResult result = FormsUtilities.SetupDialog(this.expressionEditor);

            if (result == DialogResult.OK)
            {
               #region Convert gui filter expression to rule filter expression,
               //                                      either of which may differ if the
               //                                      datasource coordinate system differs
               //                                      from the map coordinate system.
               // Note that we use reflection because we may not yet know, at build time about this
               //  functionality but we can use it at runtime.

               string sFilter = "";

               if (mi != null)
               {
                  // The false argument runs the conversion back, from the editor's form to the
                  // form stored on the rule.
                  object oResult = mi.Invoke(context.ExpressionEditorContext, new object[] { expressionEditor.ExpressionValue, false });

                  if (oResult != null)
                  {
                     sFilter = oResult.ToString();
                  }
                  else
                  {
                     sFilter = expressionEditor.ExpressionValue;
                  }
               }
               else
               {
                  sFilter = expressionEditor.ExpressionValue;
               }
               #endregion

               CommandHandler ch = CommandHandler.FindCommandHandler(DataGridTableStyle.DataGrid);
               // The filter is changed through a command so that the change can be undone.
               ch.AddCommand(new SetPropertyCommand(rule, PROP_FILTER, sFilter,
                  LocalizedStringsS.GetString("FeatureTypeStyleEditor.FilterChange")));
            }

            editing = false;
         }
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <returns></returns>
      protected override int GetMinimumHeight()
      {
         return 16;
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="o"></param>
      /// <returns></returns>
      protected override int GetPreferredHeight(Graphics g, object o)
      {
         return 16;
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="o"></param>
      /// <returns></returns>
      protected override Size GetPreferredSize(Graphics g, object o)
      {
         return new Size(104, 16);
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="bounds"></param>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum)
      {
         Paint(g, bounds, source, rowNum, false);
      }

      /// <summary>
      /// The framework calls this member as part of the .NET Framework's event-handling architecture.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="bounds"></param>
      /// <param name="source"></param>
      /// <param name="rowNum"></param>
      /// <param name="alignToRight"></param>
      protected override void Paint(Graphics g, Rectangle bounds,
         CurrencyManager source, int rowNum, bool alignToRight)
      {
         
         #region Draw Color Theming Button

         // Figure out whether the cell is selected and set up background and foreground color 
         // based on this.
         DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
         bool selected = (cell.RowNumber == rowNum &&
            DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);

         SolidBrush fgBrush, bgBrush;
         Color fgXPBorderColor, bgXPBorderColor;

         if (selected)
         {
            fgBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HighlightText));
            bgBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));

            // use blue XP theme color palette
            fgXPBorderColor = Color.FromArgb(60, 127, 177);
            // The selected state uses the blue palette and the unselected state uses the gray one.
            bgXPBorderColor = Color.FromArgb(65, 215, 252);
         }
         else
         {
            fgBrush = new SolidBrush(Color.Black);
            bgBrush = new SolidBrush(Color.White);

            // use gray XP theme color palette
            fgXPBorderColor = Color.FromArgb(255, 112, 112, 112);
            bgXPBorderColor = Color.White;
         }

         // paint the background
         g.FillRectangle(bgBrush, bounds);

         // we want to paint a button at the right end of the cell
         Rectangle theme_btn_rect = new Rectangle(
            bounds.Right - buttonWidth,
            bounds.Bottom - buttonHeight,
            buttonWidth,
            buttonHeight);

         // draw a normal PushButton, and adjust style according to readonly status
         PushButtonState buttonState = (ReadOnly ? PushButtonState.Disabled : PushButtonState.Normal);
         ButtonRenderer.DrawButton(g, theme_btn_rect, buttonState);

         // draw the button text (...)
         Color textcolor = ReadOnly ? SystemColors.GrayText : DataGridTableStyle.DataGrid.ForeColor;
         TextRenderer.DrawText(g, "...", DataGridTableStyle.DataGrid.Font, theme_btn_rect, textcolor);

         #endregion
         
         // Each paint creates and disposes its own font, separate from the grid's font.
         Font font = new Font("microsoft sans serif", 8);

         // everything needs to fit in the small space we have kept
         Rule currRule = GetColumnValueAtRow(source, rowNum) as Rule;

         // The text area is inset 2 pixels on each side and stops before the gap and the button,
         // so the filter text never covers the "..." button.
         Rectangle r = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - spaceControls - this.buttonWidth, bounds.Height - 4);
         // An empty filter is shown as a localized default label instead of a blank cell.
         if (currRule.Filter == "")
         {
            g.DrawString(LocalizedStringsS.GetString("FilterColumnStyle.Default"), font, fgBrush, r);
         }
         else
         {
            g.DrawString(currRule.Filter, font, fgBrush, r);
         }

         font.Dispose();
         fgBrush.Dispose();
         bgBrush.Dispose();

      }

      #endregion  // DataGridColumnStyle Overrides

      #region IdleProcessing Interface

      void IdleInterface.Application_Idle(object sender, EventArgs e)
      {
         if (this.waitCursorSet)
         {
            // This only fires after Edit created the expression editor, because that is the only
            // place the wait cursor is set.
            WaitCursorHandler.SetCursor(DataGridTableStyle.DataGrid, Cursors.Arrow);
            this.waitCursorSet = false;
         }

         return;
      }

      #endregion
   }
}
