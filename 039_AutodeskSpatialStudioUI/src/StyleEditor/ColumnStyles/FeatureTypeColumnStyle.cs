using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using System.Text;
using ThemingDialog = Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.ThemingDialog;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
   /// <summary>
   /// A style used to display a feature type style in a preview cell in the DataGrid.
   /// </summary>
   public class FeatureTypeColumnStyle : DataGridColumnStyle, IdleInterface
   {
       #region Data Members

       /// <summary>
       /// Layer, context and the style passed to the constructor are kept for the dialogs. Edit
       /// itself opens the style read from the row, not this field.
       /// </summary>
       VectorLayerDefinition layer;
       FeatureTypeStyle fts;
       Autodesk.Gis.StylePreview.StylePreview stylePreview;
       AreaEditor areaEditor;
       LineEditor lineEditor;
       PointEditor pointEditor;
       CompositeRuleEditor compositeEditor;
       ThemingDialog themingDialog;

       /// <summary>
       /// Set whenever an editor is first built, so the idle handler later puts the arrow cursor
       /// back.
       /// </summary>
       bool waitCursorSet = false;

      #region IdleStep Interface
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

      IStyleEditorContext context;
      #endregion  // Data Members

      #region Class Creation and Destruction

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="context"></param>
      /// <param name="layer"></param>
      /// <param name="fts"></param>
      public FeatureTypeColumnStyle(IStyleEditorContext context, VectorLayerDefinition layer,
         FeatureTypeStyle fts)
         : base()
      {
         // The column registers for idle processing at once. Dispose must remove it, or the idle
         // manager keeps a reference to it.
         IdleManager.Instance().AddIdle(this, 0);

         this.context = context;
         this.layer = layer;
         this.fts = fts;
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

            // The editors are built lazily and reused across edits, so only the ones that were
            // created are disposed. The composite editor is not disposed here.
            if (areaEditor != null) areaEditor.Dispose();
            if (lineEditor != null) lineEditor.Dispose();
            if (pointEditor != null) pointEditor.Dispose();
            if (themingDialog != null) themingDialog.Dispose();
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
         if (!DataGridTableStyle.DataGrid.ReadOnly && !ReadOnly)
         {
            // A style with exactly one rule of its kind opens that rule's own editor; any other
            // style falls through to the theming dialog.
            FeatureTypeStyle fts = GetColumnValueAtRow(source, rowNum) as FeatureTypeStyle;
            CommandHandler ch = CommandHandler.FindCommandHandler(DataGridTableStyle.DataGrid);

            if (fts is AreaTypeStyle && (fts as AreaTypeStyle).AreaRules.Count == 1)
            {
               if (areaEditor == null)
               {
                  // Building an editor the first time can be slow, so the wait cursor is shown.
                  // Application_Idle restores it after the dialog closes.
                  WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                  waitCursorSet = true;

                  areaEditor = new AreaEditor(ch);
               }
               // Reused editors are pointed at the current rule on every edit. Changes made in
               // them are recorded through the command handler passed in when they were built.
               areaEditor.Rule = (fts as AreaTypeStyle).AreaRules[0];
               FormsUtilities.SetupDialog(areaEditor);
            }
            else if (fts is LineTypeStyle && (fts as LineTypeStyle).LineRules.Count == 1)
            {
               if (lineEditor == null)
               {
                  WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                  waitCursorSet = true;

                  lineEditor = new LineEditor(ch);
               }
               lineEditor.Rule = (fts as LineTypeStyle).LineRules[0];
               FormsUtilities.SetupDialog(lineEditor);
            }
            else if (fts is PointTypeStyle && (fts as PointTypeStyle).PointRules.Count == 1)
            {
               if (pointEditor == null)
               {
                  WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                  waitCursorSet = true;

                  pointEditor = new PointEditor(ch);
                  pointEditor.StyleEditorContext = context;
               }
               pointEditor.Rule = (fts as PointTypeStyle).PointRules[0];
               FormsUtilities.SetupDialog(pointEditor);
            }
            else if (fts is CompositeTypeStyle && (fts as CompositeTypeStyle).CompositeRules.Count == 1)
            {
               if (compositeEditor == null)
               {
                  WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                  waitCursorSet = true;

                  compositeEditor = new CompositeRuleEditor();
                  compositeEditor.ShowIcon = false;
               }
               CompositeRule cr = (fts as CompositeTypeStyle).CompositeRules[0];
               // The composite editor is filled again on each edit. Its result is applied only on
               // OK, as one undoable command.
               compositeEditor.SetContents(context, layer, cr, SymbolizationType.Style);
               if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
               {
                  ch.AddCommand(new ApplyCompositeSymbolizationCommand(cr, compositeEditor.GetSymbolization()));
               }
            }
            else
            {
               if (themingDialog == null)
               {
                  WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                  waitCursorSet = true;

                  themingDialog = new ThemingDialog(ch);
               }
               // The reused theming dialog is filled again on each edit with this row's style.
               themingDialog.SetContents(layer, fts);
               FormsUtilities.SetupDialog(themingDialog);
            }

            // Asks for an idle pass so the wait cursor can be reset once the modal dialog has
            // returned.
            m_bIdleRequested = true;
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
         if (stylePreview == null)
         {
                // The preview renderer is built on the first paint because it needs the DPI of the
                // Graphics it draws to.
                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext,
                    LocalizedStringsS.GetString("StylePreview.NoneText"),
                    LocalizedStringsS.GetString("StylePreview.ExpressionText"),
                    (int)g.DpiX);
         }

         // Figure out whether the cell is selected and set up background and foreground color 
         // based on this.
         // Clear cell's rectangle to background white.
         DataGridCell cell = DataGridTableStyle.DataGrid.CurrentCell;
         bool selected = (cell.RowNumber == rowNum &&
            DataGridTableStyle.GridColumnStyles[cell.ColumnNumber] == this);
         Color bg = selected ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;
         SolidBrush bgBrush = new SolidBrush(bg);
         g.FillRectangle(bgBrush, bounds);
         bgBrush.Dispose();

         FeatureTypeStyle fts = GetColumnValueAtRow(source, rowNum) as FeatureTypeStyle;
         // The bitmap is sized to the cell and drawn with the same background color, so it blends
         // with the selection highlight.
         Bitmap bm = stylePreview.CreateBitmap(fts, bounds.Width, bounds.Height, 
            bg, bounds.Height, ShowSymbolsFor.Style);

         g.DrawImage(bm, bounds.Left, bounds.Top);
      }
      #endregion  // DataGridColumnStyle Overrides

       #region IdleProcessing Interface
      void IdleInterface.Application_Idle(object sender, EventArgs e)
       {
            if (this.waitCursorSet)
            {
                // Runs on idle after Edit, putting back the cursor that the editor's construction
                // replaced.
                WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.Arrow);
                waitCursorSet = false;
            }
            return;
        }


        #endregion
   }
}
