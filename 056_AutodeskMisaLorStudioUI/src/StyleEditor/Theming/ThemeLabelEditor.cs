/*
 * Edits the label text symbols of a themed range's first and last rules, shows the interpolated
 * labels for every rule in a preview, and writes the edits back to the caller's rules only on OK.
 * SetRules clones the given rules so that all editing happens on copies. It fills a new feature
 * type style with numRules copies of the first rule and hooks the copies' label symbols so that
 * each edit re-runs the interpolation. Reset depends on state that SetRules sets up. Cancel closes
 * the form without touching the original rules.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Rule = Autodesk.Gis.ObjectModels.LayerDefinition.Rule;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;


namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
    public partial class ThemeLabelEditor : Form
    {
        #region Fields

        private VectorLayerDefinition layer;
        private FeatureTypeStyle fts;
        private int numRules;
        /// <summary>
        /// The caller's rules; their labels are replaced only when OK is clicked after a change.
        /// </summary>
        private Rule oldFirstRule;
        private Rule oldLastRule;
        /// <summary>
        /// Working clones that the editor changes; they are never handed back to the caller
        /// directly.
        /// </summary>
        private Rule newFirstRule;
        private Rule newLastRule;
        /// <summary>
        /// The label symbols of the working clones; OnSymbolChanged is attached to them and must be
        /// detached before they are replaced.
        /// </summary>
        private TextSymbol firstSymbol;
        private TextSymbol lastSymbol;
        /// <summary>
        /// Set by any symbol edit or by Reset, and gates the write-back in okButton_Click.
        /// </summary>
        private bool hasChanged;

        #endregion Fields

        #region Constructor, Properties

        public ThemeLabelEditor()
        {
            InitializeComponent();

            // Placeholder style until SetRules picks one that matches the rule type.
            fts = new PointTypeStyle();
            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;
        }

        public VectorLayerDefinition Layer
        {
            set 
            { 
                this.layer = value;
                textSymbolEditor.Layer = layer;
            } 
        }
        public FeatureTypeStyle FeatureTypeStyle
        {
            set { textSymbolEditor.FeatureTypeStyle = value; }
        }
        #endregion Constructor, Properties

        #region Misc events

        public void SetRules(Rule firstRule, Rule lastRule, int numRules)
        {
            // If the rule is none of these three types, fts keeps the style it already had.
            if (firstRule is AreaRule)
            {
                fts = new AreaTypeStyle();
            }
            else if (firstRule is LineRule)
            {
                fts = new LineTypeStyle();
            }
            else if (firstRule is PointRule)
            {
                fts = new PointTypeStyle();
            }

            oldFirstRule = firstRule;
            oldLastRule = lastRule;

            // Detach from the previous symbols so that repeated calls leave no handlers on them.
            // newFirstRule is tested because it is assigned together with firstSymbol.
            if (null != newFirstRule)
                firstSymbol.ModelChanged -= OnSymbolChanged;
            if (null != newLastRule)
                lastSymbol.ModelChanged -= OnSymbolChanged;

            newFirstRule = oldFirstRule.Clone() as Rule;
            newLastRule = oldLastRule.Clone() as Rule;
            this.numRules = numRules;
            hasChanged = false;

            // Refill the style with numRules copies of the first rule; for example, 5 gives five
            // clones, whose labels the interpolation then sets.
            IList rules = RuleInterpolator.Rules(fts);
            rules.Clear();
            for (int i = 0; i < this.numRules; i++)
            {
                rules.Add(newFirstRule.Clone());
            }

            firstSymbol = newFirstRule.Label;
            lastSymbol = newLastRule.Label;
            textSymbolEditor.FirstSymbol = firstSymbol;
            textSymbolEditor.LastSymbol = lastSymbol;
            textSymbolEditor.FeatureTypeStyle = fts;
            firstSymbol.ModelChanged += OnSymbolChanged;
            lastSymbol.ModelChanged += OnSymbolChanged;

            // The originals are used here; at this point their labels match the clones.
            RuleInterpolator.InterpolateLabelSymbol(firstRule, lastRule, fts);
            this.ftsPreview.Object = fts;
        }

        private void OnSymbolChanged(object sender, EventArgs e)
        {
            // Recompute the in-between labels from the edited copies, so the preview follows every
            // edit.
            RuleInterpolator.InterpolateLabelSymbol(newFirstRule, newLastRule, fts);
            hasChanged = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhook the same way as in SetRules so that the symbols do not keep a reference
                // to this form.
                if (null != newFirstRule)
                    firstSymbol.ModelChanged -= OnSymbolChanged;
                if (null != newLastRule)
                    lastSymbol.ModelChanged -= OnSymbolChanged;
            }
            base.Dispose(disposing);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Check whether any changes have been made
            if (hasChanged)
            {
                // Clone the labels so that the original rules do not share the symbols still bound
                // to this editor.
                oldFirstRule.Label = newFirstRule.Label.Clone() as TextSymbol;
                oldLastRule.Label = newLastRule.Label.Clone() as TextSymbol;
            }
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();  
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Remove ourselves from the event handler
            firstSymbol.ModelChanged -= OnSymbolChanged;
            // Get a default first symbol, update label text
            firstSymbol = DefaultSymbolizations.DefaultTextSymbol();
            firstSymbol.Text = DefaultSymbolizations.DefaultLabelText(this.layer);
            // Only the working copy changes here; the original rules change only if OK is clicked
            // afterwards, since hasChanged is set.
            newFirstRule.Label = firstSymbol;
            textSymbolEditor.FirstSymbol = firstSymbol;
            firstSymbol.ModelChanged += OnSymbolChanged;

            // Remove ourselves from the event handler
            lastSymbol.ModelChanged -= OnSymbolChanged;
            // Get a default last symbol, update label text
            lastSymbol = DefaultSymbolizations.DefaultTextSymbol();
            lastSymbol.Text = DefaultSymbolizations.DefaultLabelText(this.layer);
            newLastRule.Label = lastSymbol;
            textSymbolEditor.LastSymbol = lastSymbol;
            lastSymbol.ModelChanged += OnSymbolChanged;

            RuleInterpolator.InterpolateLabelSymbol(newFirstRule, newLastRule, fts);
            hasChanged = true;
        }

        #endregion Misc events
    }
}
