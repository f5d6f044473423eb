using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using static Autodesk.Map.IM.Forms.Extensions;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Config;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    using MenuItem = Autodesk.Map.IM.Forms.MenuItem;
    using ToolBarButton = Autodesk.Map.IM.Forms.ToolBarButton;
    public abstract class CommonDialogPlugIn : DialogPlugIn
    {
        #region Fields

        public MenuItem menuItemFunctionMain = new MenuItem();
        public MenuItem menuItemFunctionCreateMaintenance = new MenuItem();
        public MenuItem menuItemFunctionCreateObservation = new MenuItem();
        public MenuItem menuItemFunctionFindFeeders = new MenuItem();
        public MenuItem menuItemFunctionFindOpenDevices = new MenuItem();
        public MenuItem menuItemFunctionFindFedDevices = new MenuItem();
        public MenuItem menuItemFunctionFindAlternativeSupply = new MenuItem();

        public ToolBarButton toolbarButtonAddToElectricExplorer = new ToolBarButton();

        protected ElectricFunctionsOnFeature electricFunctions;
        protected string helpContextFormAffectedFeaturesChooser;

        #endregion Fields

        #region Constructors

        public CommonDialogPlugIn()
        {
            // Registration waits until PreLoad so that Dialog.FeatureClass can be checked before
            // anything else is hooked.
            PreLoad += new EventHandler(PlugIn_PreLoad);
        }

        #endregion Constructors

        #region Methods

        protected virtual void PlugIn_PreLoad(object sender, EventArgs e)
        {
            // With no feature class, neither Load, InitMenu nor InitToolBar is hooked, so
            // electricFunctions stays null and none of the functions appear.
            if (Dialog.FeatureClass == null) return;

            // The maintenance table and the marker table are both linked to features through
            // FID_FEATURE.
            electricFunctions = new ElectricFunctionsOnFeature(
                new GeneralConstants(
                    "EL_MAINTENANCE",
                    "FID_FEATURE",
                    "EL_MARKER",
                    "FID_FEATURE",
                    string.Empty
                )
            );

            Load += new EventHandler(PlugIn_Load);
            InitMenu += new MenuEventHandler(PlugIn_InitMenu);
            InitToolbar += new Autodesk.Map.IM.Forms.Events.ToolBarEventHandler(PlugIn_InitToolBar);
        }

        protected virtual void PlugIn_InitToolBar(object sender, ToolBarEventArgs e)
        {
            IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

            IElectricExplorer electricExplorer = electricHelper.ElectricExplorer;

            // With no explorer available, the toolbar is left unchanged.
            if (electricExplorer == null) return;

            // The add-to-explorer button is offered only on the desktop product and only for
            // feature classes related to the explorer.
            if (ProductInfo.CurrentlyRunning != Product.Web && IsRelatedToElectricExplorer(Dialog))
            {
                e.ToolBar.Buttons.Add(toolbarButtonAddToElectricExplorer, "ElectricAddToExplorerMediumSes", Resources.toolTip_AddToElectricExplorer);
                // The click handler is attached each time the toolbar is initialised. A repeated
                // InitToolBar on the same instance adds it again.
                toolbarButtonAddToElectricExplorer.Click += new EventHandler(toolbarButtonAddToElectricExplorer_Click);
            }

        }

        protected virtual void PlugIn_Load(object sender, EventArgs e)
        {
            if (electricFunctions.IsRelatedToMaintenance(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateMaintenance", Resources.DialogButtonCreateMaintenance,
                    new EventHandler(DialogButtonCreateMaintenance_Click), true);
            }

            if (electricFunctions.IsRelatedToObservation(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateObservation", Resources.DialogButtonCreateObservation,
                    new EventHandler(DialogButtonCreateObservation_Click), true);
            }

            FeatureClass featureClass = Dialog.FeatureClass;
            if (IsInElectricTopology(featureClass))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$FindFeeders", Resources.DialogButtonFindFeeders,
                    new EventHandler(DialogButtonFindFeeders_Click), true);
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$FindOpenDevices", Resources.DialogButtonFindOpenDevices,
                    new EventHandler(DialogButtonFindOpenDevices_Click), true);

                // Fed devices are offered only for switchable or protective devices here (another
                // version also had remote-controlled devices; this version's DeviceType has none).
                DeviceType deviceType = featureClass.GetDeviceType();
                if (deviceType == DeviceType.Switchable ||
                    deviceType == DeviceType.Protective)
                {
                    FunctionOnFeatureHelper.AddButtonControl(Dialog, "$FindFedDevices", Resources.DialogButtonFindFedDevices,
                        new EventHandler(DialogButtonFindFedDevices_Click), true);
                }
                // Alternative supply is offered for every device type except a feeder.
                if (deviceType != DeviceType.Feeder)
                {
                    FunctionOnFeatureHelper.AddButtonControl(Dialog, "$FindAlternativeSupply", Resources.DialogButtonFindAlternativeSupply,
                        new EventHandler(DialogButtonFindAlternativeSupply_Click), true);
                }
            }
        }

        protected virtual void PlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            FeatureClass featureClass = Dialog.FeatureClass;
            if (electricFunctions.IsRelatedToMaintenance(Dialog))
            {
                //functions
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateMaintenance, Resources.MenuItemFunctionCreateMaintenance);
                // Click handlers are added every time the menu is initialised. Repeated InitMenu
                // calls on one instance stack the handlers.
                menuItemFunctionCreateMaintenance.Click += new MenuItemClickEventHandler(MenuItemFunctionCreateMaintenance_Click);
            }

            if (electricFunctions.IsRelatedToObservation(Dialog))
            {
                //functions
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateObservation, Resources.MenuItemFunctionCreateObservation);
                menuItemFunctionCreateObservation.Click += new MenuItemClickEventHandler(MenuItemFunctionCreateObservation_Click);
            }

            if (IsInElectricTopology(featureClass))
            {
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionFindFeeders, Resources.MenuItemFunctionFindFeeders);
                menuItemFunctionFindFeeders.Click += new MenuItemClickEventHandler(MenuItemFunctionFindFeeders_Click);

                menuItemFunctionMain.MenuItems.Add(menuItemFunctionFindOpenDevices, Resources.MenuItemFunctionFindOpenDevices);
                menuItemFunctionFindOpenDevices.Click += new MenuItemClickEventHandler(MenuItemFunctionFindOpenDevices_Click);

                DeviceType deviceType = featureClass.GetDeviceType();

                // Another version also offered regulators and remote-controlled devices here; this
                // version's DeviceType has neither.
                if (deviceType == DeviceType.Switchable ||
                    deviceType == DeviceType.Protective)
                {
                    menuItemFunctionMain.MenuItems.Add(menuItemFunctionFindFedDevices, Resources.MenuItemFunctionFindFedDevices);
                    menuItemFunctionFindFedDevices.Click += new MenuItemClickEventHandler(MenuItemFunctionFindFedDevices_Click);
                }
                if (deviceType != DeviceType.Feeder)
                {
                    menuItemFunctionMain.MenuItems.Add(menuItemFunctionFindAlternativeSupply, Resources.MenuItemFunctionFindAlternativeSupply);
                    menuItemFunctionFindAlternativeSupply.Click += new MenuItemClickEventHandler(MenuItemFunctionFindAlternativeSupply_Click);
                }
            }
            // The Functions menu is added only when at least one entry was placed under it, so an
            // empty menu is never shown.
            if (menuItemFunctionMain.MenuItems.Count > 0)
            {
                e.Menu.MenuItems.Add(menuItemFunctionMain, Resources.MenuItemFunctionMain);
            }
        }

        private void MenuItemFunctionCreateMaintenance_Click(object sender, MenuItemClickEventArgs e)
        {
            // The chooser lets the user pick the current record or all records in the filter
            // before the function runs.
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                electricFunctions.CreateMaintenanceFunction);
        }

        private void DialogButtonCreateMaintenance_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                electricFunctions.CreateMaintenanceFunction);
        }

        private void MenuItemFunctionCreateObservation_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                electricFunctions.CreateObservationFunction);
        }

        private void DialogButtonCreateObservation_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                electricFunctions.CreateObservationFunction);
        }


        private void MenuItemFunctionFindFeeders_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                FindFeeders_SetStartFeature);
        }

        private void DialogButtonFindFeeders_Click(object sender, EventArgs e)
        {
            // The dialog button always acts on the current record only, never on the whole filter.
            FindFeeders_SetStartFeature(Dialog, Resources.ModuleName, false);
        }

        private void FindFeeders_SetStartFeature(Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            // A warning is shown and nothing runs when the dialog has no current record.
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> fids = new List<long>();

            // With allFeaturesInFilter set, every fid in the record filter is used. Otherwise only
            // the current record's fid is used.
            if (allFeaturesInFilter)
                fids.AddRange(dialog.Record.Fids);
            else
                fids.Add(dialog.Record.Fid());

            if (fids.Count > 0)
            {
                IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

                ExpiringCollection<ElectricFeature> featureItems = electricHelper.FeatureItemFetcher.GetFeatureItems<ElectricFeature>(fids.ToArray());

                // If the fetch returns null, the analysis stops without any message to the user.
                if (featureItems == null) return;

                // Capacity is set to the fetched count, which may be smaller than the number of
                // fids if some were not found.
                var startFeatures = new List<Feature>(featureItems.Count);
                foreach (ElectricFeature electricFeature in featureItems)
                {
                    // The analysis starts from the feature as it sits in the topology, not from
                    // the dialog record's own feature.
                    startFeatures.Add(electricFeature.FeatureInTopology);
                }

                ////call workflow
                CommonAnalysisWorkflows analysisWorkflows = new CommonAnalysisWorkflows();
                analysisWorkflows.WorkflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
                // This handler is hooked before the workflow starts, so the fly-in is always
                // released when it finishes. The lambda captures analysisWorkflows, which keeps it
                // alive until then.
                analysisWorkflows.Finished += delegate { EndExternalWorklfowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn); };

                // The fly-in is prepared before the workflow is started. It only does anything
                // under the web product.
                PrepareForExternalWorkflowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn);

                FindFeeders findFeedersWorkflow = analysisWorkflows.FindFeeders_ExternalCall(true);

                if (findFeedersWorkflow != null)
                {
                    // Start features are set only after the external call returns a workflow. If
                    // it returns null, nothing is started and the list is dropped.
                    findFeedersWorkflow.SetStartFeatures(startFeatures);
                }
            }
        }

        private void MenuItemFunctionFindOpenDevices_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                FindOpenDevices_SetStartFeature);
        }

        private void DialogButtonFindOpenDevices_Click(object sender, EventArgs e)
        {
            FindOpenDevices_SetStartFeature(Dialog, Resources.ModuleName, false);
        }

        private void FindOpenDevices_SetStartFeature(Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> fids = new List<long>();

            if (allFeaturesInFilter)
                fids.AddRange(dialog.Record.Fids);
            else
                fids.Add(dialog.Record.Fid());

            if (fids.Count > 0)
            {
                IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

                ExpiringCollection<ElectricFeature> featureItems = electricHelper.FeatureItemFetcher.GetFeatureItems<ElectricFeature>(fids.ToArray());

                if (featureItems == null) return;

                var startFeatures = new List<Feature>(featureItems.Count);
                foreach (ElectricFeature electricFeature in featureItems)
                {
                    startFeatures.Add(electricFeature.FeatureInTopology);
                }

                ////call workflow
                CommonAnalysisWorkflows analysisWorkflows = new CommonAnalysisWorkflows();
                analysisWorkflows.WorkflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
                analysisWorkflows.Finished += delegate { EndExternalWorklfowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn); };

                PrepareForExternalWorkflowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn);

                FindOpenDevices findOpenDevicesWorkflow = analysisWorkflows.FindOpenDevices_ExternalCall();

                if (findOpenDevicesWorkflow != null)
                {
                    findOpenDevicesWorkflow.SetStartFeatures(startFeatures);
                }
            }
        }

        private void MenuItemFunctionFindFedDevices_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                FindFedDevices_SetStartFeature);
        }

        private void DialogButtonFindFedDevices_Click(object sender, EventArgs e)
        {
            FindFedDevices_SetStartFeature(Dialog, Resources.ModuleName, false);
        }

        private void FindFedDevices_SetStartFeature(Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> fids = new List<long>();

            if (allFeaturesInFilter)
                fids.AddRange(dialog.Record.Fids);
            else
                fids.Add(dialog.Record.Fid());

            if (fids.Count > 0)
            {
                IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

                ExpiringCollection<ElectricFeature> featureItems = electricHelper.FeatureItemFetcher.GetFeatureItems<ElectricFeature>(fids.ToArray());

                if (featureItems == null) return;

                var startFeatures = new List<Feature>(featureItems.Count);
                foreach (ElectricFeature electricFeature in featureItems)
                {
                    startFeatures.Add(electricFeature.FeatureInTopology);
                }

                ////call workflow
                CommonAnalysisWorkflows analysisWorkflows = new CommonAnalysisWorkflows();
                analysisWorkflows.WorkflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
                analysisWorkflows.Finished += delegate { EndExternalWorklfowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn); };

                PrepareForExternalWorkflowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn);

                FindFedDevices findFedDevicesWorkflow = analysisWorkflows.FindFedDevices_ExternalCall(true);

                if (findFedDevicesWorkflow != null)
                {
                    findFedDevicesWorkflow.SetStartFeatures(startFeatures);
                }
            }
        }

        private void MenuItemFunctionFindAlternativeSupply_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, helpContextFormAffectedFeaturesChooser,
                FindAlternativeSupply_SetStartFeature);
        }

        private void DialogButtonFindAlternativeSupply_Click(object sender, EventArgs e)
        {
            FindAlternativeSupply_SetStartFeature(Dialog, Resources.ModuleName, false);
        }

        private void FindAlternativeSupply_SetStartFeature(Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> fids = new List<long>();

            if (allFeaturesInFilter)
                fids.AddRange(dialog.Record.Fids);
            else
                fids.Add(dialog.Record.Fid());

            if (fids.Count > 0)
            {
                IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

                ExpiringCollection<ElectricFeature> featureItems = electricHelper.FeatureItemFetcher.GetFeatureItems<ElectricFeature>(fids.ToArray());

                if (featureItems == null) return;

                var startFeatures = new List<Feature>(featureItems.Count);
                foreach (ElectricFeature electricFeature in featureItems)
                {
                    startFeatures.Add(electricFeature.FeatureInTopology);
                }

                ////call workflow
                CommonAnalysisWorkflows analysisWorkflows = new CommonAnalysisWorkflows();
                analysisWorkflows.WorkflowSupport = new WorkflowSupport(Document, Resources.ModuleName);
                analysisWorkflows.Finished += delegate { EndExternalWorklfowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn); };

                PrepareForExternalWorkflowCall(analysisWorkflows.WorkflowSupport.WorkflowExplorerFlyIn);

                FindAlternativeSupply findAlternativeSupplyWorkflow = analysisWorkflows.FindAlternativeSupply_ExternalCall();

                if (findAlternativeSupplyWorkflow != null)
                {
                    findAlternativeSupplyWorkflow.SetStartFeatures(startFeatures);
                }
            }
        }

        private void toolbarButtonAddToElectricExplorer_Click(object sender, EventArgs e)
        {
            if (!Dialog.Record.Available) return;

            long[] fids = Dialog.Record.Fids;

            // A null or empty filter is ignored silently.
            if (fids == null || fids.Length == 0) return;

            IElectricHelper electricHelper = ElectricHelper.GetInstance(Document.Connection);

            IElectricExplorer electricExplorer = electricHelper.ElectricExplorer;

            if (electricExplorer == null) return;

            // Features are fetched from the dialog's own feature class, using every fid in the
            // filter.
            FeatureList featureList = Dialog.FeatureClass.GetFeatures(false, fids);

            List<Feature> featureList2 = new List<Feature>(featureList);

            bool autoZoom = electricExplorer.AutoZoom;
            bool autoHighlight = electricExplorer.AutoHighlight;

            try
            {
                // Zoom and highlight are switched off while adding, so the explorer does not zoom
                // or highlight as each feature arrives.
                electricExplorer.AutoZoom = electricExplorer.AutoHighlight = false;

                electricHelper.AddFeaturesToElectricExplorer(featureList2, electricExplorer);
            }
            finally
            {
                electricExplorer.AutoZoom = autoZoom;
                electricExplorer.AutoHighlight = autoHighlight;
            }            
        }

        /// <summary>
        /// A dialog counts as related when its class is in either topology, or is one of the named
        /// circuit, duct, conductor or fiber classes.
        /// </summary>
        protected virtual bool IsRelatedToElectricExplorer(Dialog dialog)
        {
            FeatureClass featureClass = dialog.FeatureClass;

            if (IsInElectricTopology(featureClass))
                return true;
            
            if (IsInStructuralTopology(featureClass))
                return true;

            // These names are compared without regard to case or culture, so "el_circuit" matches
            // as well.
            if (featureClass.Name.Equals("EL_CIRCUIT", StringComparison.InvariantCultureIgnoreCase))
                return true;

            if (featureClass.Name.Equals("EL_CS_DUCT", StringComparison.InvariantCultureIgnoreCase)
                || featureClass.Name.Equals("EL_CS_CONDUCTOR", StringComparison.InvariantCultureIgnoreCase))
                return true;

            if (featureClass.Name.Equals("EL_DUCT", StringComparison.InvariantCultureIgnoreCase)
                || featureClass.Name.Equals("EL_FIBER", StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Each derived plug-in decides which feature classes belong to its electric topology.
        /// </summary>
        protected abstract bool IsInElectricTopology(FeatureClass featureClass);
        /// <summary>
        /// Each derived plug-in decides which feature classes belong to its structural topology.
        /// </summary>
        protected abstract bool IsInStructuralTopology(FeatureClass featureClass);

        protected void PrepareForExternalWorkflowCall(IWorkflowExplorerFlyIn workflowFlyin)
        {
            if (ProductInfo.CurrentlyRunning == Product.Web)
            {
#if WEB_CONTROLS // 084's WorkflowExplorerWebFlyIn stays out (another version of 016/097/136)
                // The cast holds only under the web product, where the fly-in is the web variant.
                WorkflowExplorerWebFlyIn webFlyin = (WorkflowExplorerWebFlyIn)workflowFlyin;
                webFlyin.PrepareForExternalWorkflowCall(Document, Document.Web.CurrentExclusiveFlyIn, "WorkflowExplorer.aspx");
#endif
            }
        }

        protected void EndExternalWorklfowCall(IWorkflowExplorerFlyIn workflowFlyin)
        {
            // On the desktop, the user controls of the fly-in are hidden when the workflow ends.
            if (ProductInfo.CurrentlyRunning != Product.Web)
            {
                workflowFlyin.HideUserControls();
                return;
            }

            // Under the web product, the web fly-in must take back the exclusive fly-in state that was
            // set up in PrepareForExternalWorkflowCall.
#if WEB_CONTROLS
            WorkflowExplorerWebFlyIn webFlyin = (WorkflowExplorerWebFlyIn)workflowFlyin;
            webFlyin.EndExternalWorkflowCall();
#endif
        }

        #endregion Methods

        #region Nested Class

        /// <summary>
        /// This adds observation creation on top of the general maintenance and marker functions.
        /// It keeps its own cached relation check.
        /// </summary>
        protected class ElectricFunctionsOnFeature : GeneralFunctionsOnFeature
        {
            #region Fields

            private bool? isRelatedToObservation;

            #endregion Fields

            #region Constructors

            public ElectricFunctionsOnFeature(GeneralConstants generalConstants)
                : base(generalConstants)
            {
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// One observation is inserted per remaining fid, and then all matching observations
            /// are opened together in a generic dialog.
            /// </summary>
            public void CreateObservationFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
            {
                if (!dialog.Record.Available)
                {
                    FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                    return;
                }

                List<long> allSelectedFeaturesFids = new List<long>();

                if (allFeaturesInFilter)
                    allSelectedFeaturesFids.AddRange(dialog.Record.Fids);
                else
                    allSelectedFeaturesFids.Add(dialog.Record.Fid());

                // Only the fids that come back are given a new observation. The full selection is
                // still used below to open the dialog.
                IList<long> sortedResults = FunctionOnFeatureHelper.SortOutFidsWithRelatedFeature(dialog.Document,
                    "EL_OBSERVATION", "FID_FEATURE", allSelectedFeaturesFids);

                FeatureClass observationFeatureClass = dialog.Connection.FeatureClasses.Get("EL_OBSERVATION");

                foreach (long fid in sortedResults)
                {
                    Feature observationFeature = observationFeatureClass.CreateFeature();

                    // Each new observation is linked to its feature only through FID_FEATURE. The
                    // same column is used for the lookup below.
                    observationFeature.Attributes.Get("FID_FEATURE").Value = fid;

                    observationFeatureClass.InsertFeature(ref observationFeature);
                }

                //Open the created fids (which are related to the used/relevant features) in a Dialog
                List<long> createdObservationFids = new List<long>();

                // This collects every observation whose FID_FEATURE matches any selected fid.
                // Observations that already existed are included, not only those inserted above.
                // The in-conditions are built in batches, so a large selection is queried over
                // several statements.
                foreach (KeyValuePair<string, IList<DataParameter>> keyValuePair in Autodesk.Map.IM.Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(dialog.Connection, "FID_FEATURE",
                        allSelectedFeaturesFids, "fid", observationFeatureClass.Attributes.Get("FID_FEATURE")))
                {
                    createdObservationFids.AddRange(
                        observationFeatureClass.GetFeatureIDs(keyValuePair.Key, keyValuePair.Value));
                }

                FunctionOnFeatureHelper.OpenGenericDialog(dialog.Document, observationFeatureClass, createdObservationFids.ToArray());
            }

            public bool IsRelatedToObservation(Dialog dialog)
            {
                // The result is cached on first call and kept for the life of this instance. A
                // nullable is used so that a cached false is not recomputed, and the first dialog
                // passed in decides the answer for all later calls.
                if (isRelatedToObservation == null)
                {
                    FeatureClass observationFeatureClass = dialog.Document.Connection.FeatureClasses["EL_OBSERVATION"];
                    isRelatedToObservation = CheckRelationToFeatureClass(dialog.FeatureClass, observationFeatureClass, "FID_FEATURE");
                }
                return isRelatedToObservation.Value;
            }

            #endregion Methods
        }

        #endregion Nested Class
    }
}
