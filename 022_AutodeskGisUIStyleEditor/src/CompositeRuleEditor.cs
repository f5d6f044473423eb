/*
 * Dialog that edits a working copy of a composite rule's symbolization and shows one of three
 * layouts chosen from that copy. SetContents must run before the dialog is shown. It takes a clone
 * of the rule's symbolization, or a new empty one, and decides whether it is annotation. It then
 * hands the copy to the annotation editor with a preview, to the style-and-label switcher, or to
 * the geometry switcher. After the dialog closes, callers read the result through
 * GetSymbolization, because no shown code writes back to the rule.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.Gis.UI.StyleEditor
{
    public partial class CompositeRuleEditor : Form
    {
        private IStyleEditorContext context;

        private CompositeRule rule;

        private CompositeSymbolization symbolization;

        private bool isAnnotation;

        public CompositeRuleEditor()
        {
            InitializeComponent();
            // Replaces the white background set in the designer, so the preview appears cyan.
            this.symbolizationPreview.BackgroundColor = Color.Cyan;
        }

        public void SetContents(IStyleEditorContext context, VectorLayerDefinition layer, CompositeRule rule, SymbolizationType tab)
        {
            this.context = context;
            this.rule = rule;
            // With no symbolization on the rule, editing starts from an empty one. Otherwise it
            // works on a clone rather than the rule's own object, so cancelling leaves that object
            // as it was.
            if (this.rule.CompositeSymbolization == null)
                this.symbolization = new CompositeSymbolization();
            else
                this.symbolization = this.rule.CompositeSymbolization.Clone() as CompositeSymbolization;

            // Stored because the help button picks its topic from it after SetContents has run.
            this.isAnnotation = StandardSymbols.SymbolizationIsAnnotation(this.context.UtilityContext, this.symbolization);

            if (this.isAnnotation)
            {
                this.Text = LocalizedStrings.GetString("CompositeRuleEditor.AnnotationTitle");
                this.panelAnnotation.Visible = true;
                this.styleAndLabelSwitcher.Visible = false;
                this.geometrySwitcher.Visible = false;
                this.compositeSymbolizationEditor.SetContents(context, GeometryContextType.Text, symbolization, SymbolizationType.Style);
                // The preview gets a new rule that wraps the same symbolization object the editor
                // changes, not the caller's rule.
                CompositeRule previewRule = new CompositeRule();
                previewRule.CompositeSymbolization = this.symbolization;
                this.symbolizationPreview.Object = previewRule;
                this.symbolizationPreview.ShowOrigin = true;
                this.symbolizationPreview.StylePreviewContext = this.context.StylePreviewContext;
            }
            else
            {
                FeatureSourceHelper helper = new FeatureSourceHelper(this.context.UtilityContext, layer.ResourceId);
                FeatureProperty geometryProperty = helper.FindGeometryProperty(layer.FeatureName, layer.Geometry);
                // Invalid means no single geometry type was found, so the geometry switcher is
                // shown instead.
                GeometryContextType geomType = SymbolizationHelper.SymbolizationForSingleGeometry(this.symbolization);

                //Try to autodetect geometry context type
                if (geomType != GeometryContextType.Invalid)
                {
                    // A single detected geometry type lets the style-and-label switcher edit with
                    // that type directly.
                    this.Text = LocalizedStrings.GetString("CompositeRuleEditor.StyleTitle");
                    this.panelAnnotation.Visible = false;
                    this.styleAndLabelSwitcher.Visible = true;
                    this.geometrySwitcher.Visible = false;
                    this.styleAndLabelSwitcher.SetContents(context, geomType, symbolization, tab);
                }
                else
                {
                    // With no single type, the geometry switcher receives the whole layer instead
                    // of a geometry type.
                    this.Text = LocalizedStrings.GetString("CompositeRuleEditor.StyleTitle");
                    this.panelAnnotation.Visible = false;
                    this.styleAndLabelSwitcher.Visible = false;
                    this.geometrySwitcher.Visible = true;
                    this.geometrySwitcher.SetContents(context, layer, symbolization, tab);
                }
            }
        }

        /// <summary>
        /// Returns another clone, so changes the caller makes afterwards do not reach the dialog's
        /// working copy, and each call gives a separate object.
        /// </summary>
        public CompositeSymbolization GetSymbolization()
        {
            return this.symbolization.Clone() as CompositeSymbolization;
        }

        /// <summary>
        /// DialogResult is set after Close. The cancel button also has DialogResult.Cancel assigned
        /// in the designer.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            //Invoke help
            string helpFile = this.context.ExpressionEditorContext.GetSetupKey("helpfile");
            // Help opens only when the help file setup key is neither null nor empty. The topic id
            // appended to the page depends on whether the dialog is in annotation mode.
            if (helpFile != null && helpFile != string.Empty)
            {
                const string Style   = "style_and_label_editor_dialog_box";
                const string Text    = "style_text_layer_dialog_box";
                string id = this.isAnnotation ? Text : Style;
                Help.ShowHelp(this, helpFile, HelpNavigator.Topic, "go.html#mID=" + id);
            }
        }
    }
}
