/*
 * A grid cell whose value is a style rule: painting draws a preview image of the rule, and a click
 * or the Enter key opens an editor dialog picked by the runtime type of Fts. The editor dialogs
 * and the preview renderer are built on first use and then reused. Clone hands the same objects,
 * plus Layer, Fts, Context and the ApplyButtonPressed handlers, to the copy. Context must be set
 * before the first paint, because it supplies the preview context.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.StylePreview;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
  public class DataGridViewSymbolizationsCell : DataGridViewClickalbeCell
  {
    #region members
    // Common
    Autodesk.Gis.StylePreview.StylePreview stylePreview;

    // Dialogs
    AreaEditor areaEditor;
    LineEditor lineEditor;
    PointEditor pointEditor;
    CompositeRuleEditor compositeEditor;
    #endregion

    #region constructors
    public DataGridViewSymbolizationsCell() : base()
    {
    }
    #endregion

    #region events
    public event EventHandler ApplyButtonPressed;
    #endregion

    #region properties
    /// <summary>
    /// The type of the cells data
    /// </summary>
    public override Type ValueType
    {
      get
      {
        return typeof(Rule);
      }
    }
    public override Type FormattedValueType
    {
      get
      {
        return typeof(Rule);
      }
    }
    public VectorLayerDefinition Layer { get; set; }
    public FeatureTypeStyle Fts { get; set; }
    public IStyleEditorContext Context { get; set; }

    #endregion

    #region methods

    public override object Clone()
    {
      DataGridViewSymbolizationsCell c = (DataGridViewSymbolizationsCell)base.Clone();
      c.stylePreview=stylePreview;
      c.areaEditor = areaEditor;
      c.lineEditor = lineEditor;
      c.pointEditor = pointEditor;
      c.compositeEditor = compositeEditor;
      c.Layer = Layer;
      c.Fts = Fts;
      c.Context = Context;
      c.ApplyButtonPressed = ApplyButtonPressed;
      return c;
    }

    /// <summary>
    /// Enter opens the same editor as a mouse click and is marked handled so the key is not
    /// processed further.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
    {
      if (e.KeyCode == Keys.Enter)
      {
        // No event args exist for a key press, so null is what base.OnClick receives.
        OnClick(null);
        e.Handled = true;
      }
    }
    protected override void OnClick(DataGridViewCellEventArgs e)
    {
      base.OnClick(e);
      CommandHandler commandHandler = CommandHandler.FindCommandHandler(DataGridView);
      // The branch follows Fts, not Value; if Value is not the matching rule subtype, the as cast
      // yields null and no dialog opens, though the editor may already have been built.
      if (Fts is AreaTypeStyle)
      {
        // Each editor is built once per cell and reused on later clicks, so the wait cursor is set
        // only on the first build.
        if (areaEditor == null)
        {
          WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
          waitCursorSet = true;
          areaEditor=new AreaEditor(commandHandler);
        }
        AreaRule segment=Value as AreaRule;
        if (segment!=null)
        {
          areaEditor.Rule=segment;
          DialogResult result=FormsUtilities.SetupDialog(areaEditor);
        }
      }
      else if (Fts is LineTypeStyle)
      {
        if (lineEditor == null)
        {
          WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
          waitCursorSet = true;
          lineEditor=new LineEditor(commandHandler);
        }
        LineRule segment=Value as LineRule;
        if (segment!=null)
        {
          lineEditor.Rule=segment;
          DialogResult result=FormsUtilities.SetupDialog(lineEditor);
        }
      }
      else if (Fts is PointTypeStyle)
      {
        if (pointEditor == null)
        {
          WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
          waitCursorSet = true;
          pointEditor=new PointEditor(commandHandler);
          pointEditor.StyleEditorContext = Context;
        }
        // Layer is reassigned on every click, but Context is given only when the editor is built,
        // so a later Context change does not reach an existing point editor.
        pointEditor.Layer = Layer;
        PointRule symbol=Value as PointRule;
        if (symbol!=null)
        {
          pointEditor.Rule=symbol;
          DialogResult result=FormsUtilities.SetupDialog(pointEditor);
        }
      }
      else if (Fts is CompositeTypeStyle)
      {
        // The enhanced editor is the default; the older dialog runs only when UseOldDialog holds a
        // value other than empty or "0", for example "1".
        string env = Environment.GetEnvironmentVariable("UseOldDialog");
        if (env == null || env == string.Empty || env == "0")
        {
          CompositeRule symbol = Value as CompositeRule;

          if (symbol != null)
          {
            // The enhanced editor receives the ApplyButtonPressed handlers directly.
            StyleUIUtil.ShowEnhancedStyleEditor(symbol, false, Context, commandHandler, ApplyButtonPressed, Layer, false);
          }
        }
        else
        {
          if (compositeEditor == null)
          {
            WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
            waitCursorSet = true;
            compositeEditor = new CompositeRuleEditor();
            compositeEditor.ShowIcon = false;
          }
          CompositeRule symbol = Value as CompositeRule;
          if (symbol != null)
          {
            compositeEditor.SetContents(Context, Layer, symbol, SymbolizationType.Style);
            DialogResult result = FormsUtilities.SetupDialog(compositeEditor);

            // Only an OK result records the edit, as a command pairing the rule with the
            // symbolization read back from the dialog.
            if (DialogResult.OK == result)
            {
              commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(symbol,
                compositeEditor.GetSymbolization()));
            }
          }
        }
      }
      IdleRequested = true;
    }
    protected override void PaintContent(Graphics g, Rectangle contentBounds, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, Color textColor, Color backColor)
    {
      base.PaintContent(g, contentBounds, value, formattedValue, errorText, cellStyle, textColor, backColor);
      // The preview renderer takes the DPI of the first Graphics it paints with and keeps it for
      // all later paints.
      if (stylePreview == null)
      {
        stylePreview = new Autodesk.Gis.StylePreview.StylePreview(Context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
      }

      Rule symbol = value as Rule;
      if (symbol != null)
      {
        // The bitmap matches the content bounds and is drawn at their top-left corner; a null or
        // non-Rule value leaves only the base content.
        System.Drawing.Bitmap bitmap = stylePreview.CreateBitmap(symbol, contentBounds.Width, contentBounds.Height, backColor, ShowSymbolsFor.Features);
        g.DrawImage(bitmap, contentBounds.Left, contentBounds.Top);
      }
    }
    #endregion
  }
}
