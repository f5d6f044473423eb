/*
 * Opens a modal dialog that edits a composite feature style and its label rule in place, and
 * undoes those edits unless it closes with OK. SetContents stores the caller's style and label
 * rule, takes a rollback snapshot of them, works out whether the symbol instances of the first
 * rule share one geometry kind, and hands everything to the style-and-label switcher. The switcher
 * changes the caller's objects directly, so the snapshot is the only way back. When the form
 * closes with any result other than OK, the handler for the FormClosed event copies the snapshot
 * back into the same objects.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor 
{
    public partial class CompositeThemingEditor: Form
    {
        /// <summary>
        /// Passed on to the switcher and to nothing else in this class.
        /// </summary>
        private IStyleEditorContext context;

        /// <summary>
        /// Snapshot copies built by CreateRollbackCheckpoint; they are only read after that, and
        /// their symbol instances are cloned again whenever they are restored.
        /// </summary>
        private CompositeTypeStyle rollbackFts;
        private CompositeRule rollbackLabelRule;

        /// <summary>
        /// The caller's own objects; edits land in them, and a rollback rewrites them in place so
        /// references the caller holds stay valid.
        /// </summary>
        private CompositeTypeStyle sourceFts;
        private CompositeRule sourceLabelRule;

        public event OnHelpButtonClick HelpButtonClickEventHandler;

        public CompositeThemingEditor()
        {
            InitializeComponent();
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            // For the matched key-down message, moves focus to OK and runs its click handler,
            // which closes the dialog with OK; the message still goes on to the base class
            // afterwards.
            if (m.Msg == (int)WM.KEYDOWN)
            {
                if (m.WParam.ToInt64() == (int)VK.ENTER)
                {
                    buttonOK.Focus();
                    buttonOK_Click(null, null);
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        public void SetContents(IStyleEditorContext context, VectorLayerDefinition layer, CompositeTypeStyle featureTypeStyle, CompositeRule labelRule, SymbolizationType tab, List<ColorPalette> palettes)
        {
            this.context = context;

            //Store the original fts and label rule, so we can roll back on cancel
            sourceFts = featureTypeStyle;
            sourceLabelRule = labelRule;
            CreateRollbackCheckpoint();

            //Determine the geometry type for the filter
            CompositeSymbolization cs = featureTypeStyle.CompositeRules[0].CompositeSymbolization;

            FeatureSourceHelper schemaHelper = new FeatureSourceHelper(context.UtilityContext, layer.ResourceId);

            //get type of base feature geometry - single types are polygon/line/point
            Autodesk.MisaLor.Studio.Feature.FeatureProperty geomProperty = schemaHelper.FindGeometryProperty(layer.FeatureName, layer.Geometry);
            GeometryContextType geomContext = IsSingleGeometryFromUsages(cs);

            this.Text = LocalizedStrings.GetString("CompositeRuleEditor.StyleTitle");
            styleAndLabelSwitcher.SetContents(context, geomContext, featureTypeStyle, labelRule, tab, palettes);
        }

        /// <summary>
        /// Returns the one geometry kind that every Polygon, Line or Point instance agrees on, or
        /// None when they disagree or none exist; other contexts are skipped. Examples: [Polygon,
        /// Polygon] gives Polygon, [Polygon, Line] returns None at the second item, an empty list
        /// gives None, and [Point, any other context] gives Point.
        /// </summary>
        private GeometryContextType IsSingleGeometryFromUsages(CompositeSymbolization symbolization)
        {
            GeometryContextType geomContextRes = GeometryContextType.None;
            foreach (SymbolInstance si in symbolization.SymbolInstances)
            {
                if (si.GeometryContext == GeometryContextType.Polygon)
                {
                    //currently base is none - previous was none of polygon - advance to polygon
                    if (geomContextRes == GeometryContextType.None || geomContextRes == GeometryContextType.Polygon)
                    {
                        geomContextRes = GeometryContextType.Polygon;
                    }
                    else
                    {
                        return GeometryContextType.None;
                    }
                }
                else if (si.GeometryContext == GeometryContextType.Line)
                {
                    if (geomContextRes == GeometryContextType.None || geomContextRes == GeometryContextType.Line)
                    {
                        geomContextRes = GeometryContextType.Line;
                    }
                    else
                    {
                        return GeometryContextType.None;
                    }
                }
                else if (si.GeometryContext == GeometryContextType.Point)
                {
                    if (geomContextRes == GeometryContextType.None || geomContextRes == GeometryContextType.Point)
                    {
                        geomContextRes = GeometryContextType.Point;
                    }
                    else
                    {
                        return GeometryContextType.None;
                    }
                }
            }
            return geomContextRes;
        }

        /// <summary>
        /// istanziate the compositeTypeStile as similar to sourceFts
        /// </summary>
        private void CreateRollbackCheckpoint()
        {
            // fts clone
            rollbackFts = new CompositeTypeStyle();
            // Symbol instances are cloned rather than shared, so later edits to the source
            // instances leave the snapshot unchanged; the other rule fields are assigned directly.
            rollbackFts.ShowInLegend = sourceFts.ShowInLegend;
            rollbackFts.ExtendedData1 = sourceFts.ExtendedData1;
            foreach ( CompositeRule rule in sourceFts.CompositeRules)
            {
                CompositeRule rollBackRule = new CompositeRule();
                rollBackRule.ExtendedData1 = rule.ExtendedData1;
                rollBackRule.Filter = rule.Filter;
                rollBackRule.Label = rule.Label;
                rollBackRule.LegendLabel = rule.LegendLabel;
                foreach(SymbolInstance simb in rule.CompositeSymbolization.SymbolInstances)
                {
                   rollBackRule.CompositeSymbolization.SymbolInstances.Add(simb.Clone() as SymbolInstance);
                }

                rollbackFts.CompositeRules.Add(rollBackRule);
            }

            rollbackLabelRule = new CompositeRule();
            rollbackLabelRule.ExtendedData1 = sourceLabelRule.ExtendedData1;
            rollbackLabelRule.Filter = sourceLabelRule.Filter;
            rollbackLabelRule.Label = sourceLabelRule.Label;
            rollbackLabelRule.LegendLabel = sourceLabelRule.LegendLabel;

            // rule label clone
            foreach (SymbolInstance simb in sourceLabelRule.CompositeSymbolization.SymbolInstances)
            {
                rollbackLabelRule.CompositeSymbolization.SymbolInstances.Add(simb.Clone() as SymbolInstance);
            }

        }

        /// <summary>
        /// The rules of sourceFts are rebuilt from fresh clones of the snapshot, so the snapshot
        /// itself is never handed out and stays intact.
        /// </summary>
        private void RollbackCompositeRuleChanges()
        {
            // fts clone
            sourceFts.ShowInLegend = rollbackFts.ShowInLegend;
            sourceFts.ExtendedData1 = rollbackFts.ExtendedData1;


            foreach (CompositeRule rule in sourceFts.CompositeRules)
            {
                // Empties each old rule's instance list before the rule list itself is cleared.
                rule.CompositeSymbolization.SymbolInstances.Clear();
            }
            sourceFts.CompositeRules.Clear();

            foreach (CompositeRule rule in rollbackFts.CompositeRules)
            {
                CompositeRule rollBackRule = new CompositeRule();
                rollBackRule.ExtendedData1 = rule.ExtendedData1;
                rollBackRule.Filter = rule.Filter;
                rollBackRule.Label = rule.Label;
                rollBackRule.LegendLabel = rule.LegendLabel;
                foreach (SymbolInstance simb in rule.CompositeSymbolization.SymbolInstances)
                {
                    rollBackRule.CompositeSymbolization.SymbolInstances.Add(simb.Clone() as SymbolInstance);
                }

                sourceFts.CompositeRules.Add(rollBackRule);
            }

            // The label rule is restored field by field in place instead of being replaced, for
            // the same reason as the style.
            sourceLabelRule.ExtendedData1 = rollbackLabelRule.ExtendedData1;
            sourceLabelRule.Filter = rollbackLabelRule.Filter;
            sourceLabelRule.Label = rollbackLabelRule.Label;
            sourceLabelRule.LegendLabel = rollbackLabelRule.LegendLabel;

            // rule label clone
            sourceLabelRule.CompositeSymbolization.SymbolInstances.Clear();
            foreach ( SymbolInstance simb in rollbackLabelRule.CompositeSymbolization.SymbolInstances)
            {
                sourceLabelRule.CompositeSymbolization.SymbolInstances.Add(simb.Clone() as SymbolInstance);
            }
        }

        private void formClosed_EventHandler(object sender, FormClosedEventArgs e)
        {
            // Covers every close that is not OK: the Cancel button, Escape through CancelButton,
            // and the window's close box.
            if (DialogResult != DialogResult.OK)
            {
                RollbackCompositeRuleChanges();
            }
        }
        /// <summary>
        /// Also reached from ProcessKeyPreview with null arguments, which this handler does not
        /// read.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Raised only when a subscriber is attached; the clicked button and its event args are
            // passed through.
            if (HelpButtonClickEventHandler != null)
                HelpButtonClickEventHandler(sender, e);
        }
    }
}
