using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricNA.Workflows;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;

using Resources = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// PlugIn for dialogs of electric feature classes for Transmission data modules.
    /// </summary>
    /// <module name="ElectricNA"/>
    public class DialogPlugIn : CommonDialogPlugIn
    {
        /// <summary>
        /// Created up front so PlugIn_InitMenu can add it and attach its Click handler.
        /// </summary>
        public MenuItem menuItemFunctionComputeLoad = new MenuItem();

        /// <summary>
        /// Initializes a new instance of the DialogPlugIn class.
        /// </summary>
        public DialogPlugIn()
        {
            this.helpContextFormAffectedFeaturesChooser = Resources.help_FormAffectedFeaturesChooser;
        }

        /// <summary>
        /// Called when the plug in is loaded.
        /// </summary>
        protected override void PlugIn_Load(object sender, EventArgs e)
        {
            base.PlugIn_Load(sender, e);

            // Dialogs without a feature class get neither the button nor the menu entry.
            FeatureClass fc = this.Dialog.FeatureClass;
            if (fc == null)
            {
                return;
            }

            // The button is added in Load and the menu item in InitMenu. Both use the same
            // topology test, so the two entry points appear together.
            if (this.IsInElectricTopology(fc))
            {
                // Add new button for computing the load
                FunctionOnFeatureHelper.AddButtonControl(this.Dialog, "$ComputeLoad", Resources.DialogButtonComputeLoad, this.DialogButtonComputeLoad_Click, true);
            }
        }

        /// <summary>
        /// Called when the dialog is show for the first time.
        /// </summary>
        protected override void PlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            base.PlugIn_InitMenu(sender, e);

            FeatureClass fc = this.Dialog.FeatureClass;
            if (fc == null)
            {
                return;
            }

            if (this.IsInElectricTopology(fc))
            {
                // Add new menu item for computing the load
                this.menuItemFunctionMain.MenuItems.Add(this.menuItemFunctionComputeLoad, Resources.MenuItemFunctionComputeLoad);
                // The handler is attached each time this runs. If InitMenu runs more than once,
                // the click handler fires that many times.
                this.menuItemFunctionComputeLoad.Click += new MenuItemClickEventHandler(this.MenuItemFunctionComputeLoad_Click);
            }
        }

        /// <summary>
        /// Detects if a feature class is in the electric topology
        /// </summary>
        /// <param name="featureClass">to check</param>
        protected override bool IsInElectricTopology(FeatureClass featureClass)
        {
            // Point feature class in electric topology OR conductor
            Data.Doc.Topologies.LogicalTopology electricTopology = (Data.Doc.Topologies.LogicalTopology)this.Document.Connection.Topologies["Electric"];
            // A class must be in the Electric topology and either be a point (device) class or be
            // named EL_CONDUCTOR. Other classes are excluded. The cast throws if the
            // "Electric" topology is not a LogicalTopology.
            return electricTopology.DefiningFeatureClasses.Contains(featureClass) && (featureClass.Type == FeatureClassType.Point || featureClass.Name.Equals("EL_CONDUCTOR"));
        }

        /// <summary>
        /// Detects if a feature class is in the structural topology
        /// </summary>
        /// <param name="featureClass">to check</param>
        protected override bool IsInStructuralTopology(FeatureClass featureClass)
        {
            // Point feature class in structural topology OR segment
            Data.Doc.Topologies.LogicalTopology structuralTopology = (Data.Doc.Topologies.LogicalTopology)this.Document.Connection.Topologies["Structural"];
            // Same rule as the electric check, except against the Structural topology, with
            // EL_SEGMENT as the extra allowed class.
            return structuralTopology.DefiningFeatureClasses.Contains(featureClass) && (featureClass.Type == FeatureClassType.Point || featureClass.Name.Equals("EL_SEGMENT"));
        }

        #region Menu/Button event handlers

        /// <summary>
        /// Called if ComputeLoad button is clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Additional information.</param>
        private void MenuItemFunctionComputeLoad_Click(object sender, MenuItemClickEventArgs e)
        {
            // The chooser decides whether to act on the current record or on all records in the
            // filter, then calls back ComputeLoad_SetStartFeature with that choice.
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(this.Dialog, Resources.ModuleName, this.helpContextFormAffectedFeaturesChooser, this.ComputeLoad_SetStartFeature);
        }

        /// <summary>
        /// Called if ComputeLoad button is clicked.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Additional information.</param>
        private void DialogButtonComputeLoad_Click(object sender, EventArgs e)
        {
            // The button skips the chooser and always uses only the current record.
            this.ComputeLoad_SetStartFeature(this.Dialog, Resources.ModuleName, false);
        }

        /// <summary>
        /// When allFeaturesInFilter is true, every FID in the record filter is used, otherwise only
        /// the current FID. It returns quietly on no record, no IDs, or no fetched features.
        /// </summary>
        private void ComputeLoad_SetStartFeature(Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> featureIds = new List<long>();

            if (allFeaturesInFilter)
            {
                featureIds.AddRange(dialog.Record.Fids);
            }
            else
            {
                featureIds.Add(dialog.Record.Fid());
            }

            // An empty filter yields no IDs, so no workflow is started.
            if (featureIds.Count <= 0)
            {
                return;
            }

            ElectricHelper eh = ElectricHelper.GetInstance(this.Document.Connection);

            FeatureItemCollection<ElectricFeature> toAffect = eh.FeatureItemFetcher.GetFeatureItems<ElectricFeature>(featureIds.ToArray());
            if (toAffect == null)
            {
                return;
            }

            // The workflow takes topology features, so each ElectricFeature is mapped to its
            // FeatureInTopology.
            List<Feature> toAffectAsFeatures = new List<Feature>(toAffect.Count);
            foreach (ElectricFeature feature in toAffect)
            {
                toAffectAsFeatures.Add(feature.FeatureInTopology);
            }

            AnalysisWorkflows workflows = new AnalysisWorkflows();
            workflows.WorkflowSupport = new WorkflowSupport(this.Document, Resources.ModuleName);

            // The workflow may be null, for example if it could not be started. In that case the
            // start features are not set.
            ComputeLoad workflow = workflows.ComputeLoad_ExternalCall();
            if (workflow != null)
            {
                workflow.SetStartFeatures(toAffectAsFeatures);
            }
        }

        #endregion


    }
}
