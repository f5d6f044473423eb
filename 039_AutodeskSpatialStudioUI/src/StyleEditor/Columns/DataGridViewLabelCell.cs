/*
 * Grid column and cell that show a preview image of a label rule and open a label editing dialog
 * on click or Enter. The column hands the style editor context, layer definition and feature type
 * style to its template cell, and Clone carries these, the editors, the preview and the event
 * subscribers to each copy. For a composite type style a click opens either the enhanced style
 * editor or a reused composite rule dialog, chosen by an environment variable. For any other style
 * it opens a reused label editor, which the style's change event keeps pointed at the current
 * style.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Utility;
using LabelEditor = Autodesk.MisaLor.Studio.UI.StyleEditor.LabelEditor;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewLabelColumn : DataGridViewColumn
    {
        public DataGridViewLabelColumn()
            : base(new DataGridViewLabelCell())
        {
        }

        /// <summary>
        /// The fields are set on the template cell, and Clone carries them to the cells the grid
        /// makes from it.
        /// </summary>
        public DataGridViewLabelColumn(IStyleEditorContext context, VectorLayerDefinition layer, FeatureTypeStyle fts)
            : base(new DataGridViewLabelCell() { Context = context, Layer = layer, Fts = fts })
        {
        }
    }

    public class DataGridViewLabelCell : DataGridViewClickalbeCell
    {
        public event EventHandler ApplyButtonPressed;

        private Autodesk.Gis.StylePreview.StylePreview stylePreview;
        private LabelEditor labelEditor;
        private CompositeRuleEditor compositeEditor;
        private Rule rule;
        private FeatureTypeStyle fts;

        public override Type ValueType => typeof(Rule);

        /// <summary>
        /// Gets or set the layer definition.
        /// </summary>
        public VectorLayerDefinition Layer { get; set; }

        /// <summary>
        /// Gets or set the feature type style.
        /// </summary>
        public FeatureTypeStyle Fts
        {
            get => fts;
            set
            {
                fts = value;
                if (fts != null)
                {
                    // Removing before adding keeps the handler from being attached twice when the
                    // same style is assigned again.
                    fts.ModelChanged -= fts_ModelChanged;
                    fts.ModelChanged += fts_ModelChanged;
                }
            }
        }

        /// <summary>
        /// Gets or sets the style editor context.
        /// </summary>
        public IStyleEditorContext Context { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DataGridViewLabelCell()
        {
            // Starts as an AreaRule, which is neither composite nor null, so the first paint
            // always takes the preview branch.
            rule = new AreaRule();
        }

        public override object Clone()
        {
            DataGridViewLabelCell cell = (DataGridViewLabelCell)base.Clone();
            cell.stylePreview = stylePreview;
            cell.labelEditor = labelEditor;
            cell.compositeEditor = compositeEditor;
            cell.rule = rule;
            cell.Layer = Layer;
            cell.Fts = Fts;
            cell.Context = Context;
            cell.ApplyButtonPressed = ApplyButtonPressed;
            return cell;
        }

        // process Enter key to invoke style editor dialog
        protected override void OnKeyDown(KeyEventArgs e, int rowIndex)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter opens the editor as a click would, with null event args, and marks the key
                // handled.
                OnClick(null);
                e.Handled = true;
            }
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            // Read-only cells open no editor.
            if (ReadOnly)
            {
                return;
            }

            base.OnClick(e);

            if (Fts is CompositeTypeStyle)
            {
                var useOldStyleEditor = Environment.GetEnvironmentVariable("UseOldDialog");
                // An unset, empty or "0" value selects the enhanced editor. Any other value falls
                // through to the CompositeRuleEditor dialog.
                if (useOldStyleEditor == null || useOldStyleEditor == string.Empty || useOldStyleEditor == "0")
                {
                    var handler = CommandHandler.FindCommandHandler(DataGridView);
                    var compositeRule = Value as CompositeRule;
                    // The cell value is passed as a CompositeRule together with the
                    // ApplyButtonPressed subscribers, and the method returns right after.
                    StyleUIUtil.ShowEnhancedStyleEditor(compositeRule, isForLabel: true, Context, handler, ApplyButtonPressed, Layer, false);
                    return;
                }
                // The dialog is created once per cell and reused on later clicks. The wait cursor
                // is set only on this first creation.
                if (compositeEditor == null)
                {
                    WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
                    waitCursorSet = true;

                    compositeEditor = new CompositeRuleEditor();
                    compositeEditor.ShowIcon = false;
                }

                var commandHandler = CommandHandler.FindCommandHandler(DataGridView);
                if (Value is Rule compositeValue)
                {
                    compositeEditor.SetContents(Context, Layer, Value as CompositeRule, SymbolizationType.TextLabel);

                    if (DialogResult.OK == FormsUtilities.SetupDialog(compositeEditor))
                    {
                        // Only an OK result applies the editor's symbolization, as a command added
                        // to the grid's command handler.
                        commandHandler.AddCommand(new ApplyCompositeSymbolizationCommand(Value as CompositeRule, compositeEditor.GetSymbolization()));
                    }
                }
            }
            else
            {
                // The label editor is also created once and reused, and IdleRequested is set after
                // it is created.
                if (labelEditor == null)
                {
                    WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
                    waitCursorSet = true;

                    var commandHandler = CommandHandler.FindCommandHandler(DataGridView);

                    // 056's label editor makes its expression context from Layer.
                    labelEditor = new LabelEditor(commandHandler) { Layer = Layer, FeatureTypeStyle = Fts };
                    IdleRequested = true;
                }

                if (Value is Rule rule)
                {
                    // The editor receives the current rule value on every click before it is
                    // shown.
                    labelEditor.Rule = rule;
                    var dr = FormsUtilities.SetupDialog(labelEditor);
                }
            }
        }

        protected override void PaintContent(Graphics g, Rectangle contentBounds, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            Color foreColor, Color backColor)
        {
            base.PaintContent(g, contentBounds, value, formattedValue, errorText, cellStyle, foreColor, backColor);

            if (stylePreview == null)
            {
                // The preview renderer is created on the first paint using the horizontal DPI of
                // that Graphics, and reused afterwards.
                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(Context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
            }

            // The check looks at the rule kept from the previous paint, not at the new value. Once
            // that stored rule is a composite whose symbolization is annotation, later paints keep
            // it and draw no preview.
            if (!(rule is CompositeRule) || !StandardSymbols.SymbolizationIsAnnotation(Context.UtilityContext, (rule as CompositeRule).CompositeSymbolization))
            {
                rule = value as Rule;
                if (rule != null)
                {
                    // The bitmap is sized to the content bounds, shows label symbols only, and is
                    // drawn at the top-left corner of those bounds.
                    Bitmap previewImage = stylePreview.CreateBitmap(rule, contentBounds.Width, contentBounds.Height, backColor, ShowSymbolsFor.LabelsOnly);
                    g.DrawImage(previewImage, contentBounds.Left, contentBounds.Top);
                }
            }
        }

        private void fts_ModelChanged(object pSource, EventArgs pArgs)
        {
            if (labelEditor != null)
            {
                // Keeps an existing label editor on the current style after the model changes.
                labelEditor.FeatureTypeStyle = Fts;
            }
        }
    }
}
