/*
 * Runs a wastewater file export as a chain of workflow containers. PreWorkflow first checks that
 * an exporter is registered. It then shows a feature selection, which FindRelatedFeaturesSelected
 * widens with related records found by a lazily built FeatureSpider. Closing that container opens
 * a second one, where the user picks the exporter, scope, metadata and output directory.
 * ExportSetting_Closed turns those choices into the selectedExporter and featuresToExport fields
 * and shows empty error and warning labels; ExecuteWorkflow links the items to each other by
 * reflection, runs the export and fills those labels from logging events. PostWorkflow reports the
 * outcome, so the fields must be filled in that order before ExecuteWorkflow runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    internal class FileExportWorkflow : AdvancedWasteWaterWorkflow
    {
        /// <summary>
        /// Receives warnings for selected features that cannot be turned into export items and
        /// debug notes for classes without a wrapper type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Keys under which each workflow data is stored in a container's DataList; the step 2
        /// values are read back by these same keys, so a key used at creation and at lookup must
        /// match.
        /// </summary>
        private const string DataKeySelectedExporter = "SelectedExporter";
        private const string DataKeySelectOutputDirectory = "SelectOutputDirectory";
        private const string DataKeyExportMetadata = "ExportMetadata";
        private const string DataKeyExportScope = "ExportScope";
        private const string DataKeyExportErrors = "ExportErrors";
        private const string DataKeyExportWarnings = "ExportWarnings";
        private const string DataKeyFeatureSelectionData = "FeatureSelectionData";
        private const string DataKeyInvalidUtilityFeaturesChecker = "InvalidUtilityFeaturesChecker";

        /// <summary>
        /// Settings keys passed with the module's settings theme to the exporter combo box and the
        /// directory control.
        /// </summary>
        private const string SettingsKeySelectedExporter = "FileExportSelectedExporter";
        private const string SettingsKeyOutputDirectory = "FileExportOutputDirectory";

        /// <summary>
        /// Exporter name fixed by the second constructor; when it is null, empty or not registered,
        /// step 2 falls back to a combo box listing every registered exporter.
        /// </summary>
        [CanBeNull]
        private readonly string preSelectedExporterName;

        /// <summary>
        /// Backing field for the FeatureSpider property; null until the first access builds it.
        /// </summary>
        private FeatureSpider featureSpider;
        /// <summary>
        /// Created when the step 2 container is accepted, then used by ExecuteWorkflow for the
        /// export and by PostWorkflow for the output directory in its messages.
        /// </summary>
        private IExporter selectedExporter;
        /// <summary>
        /// Items to export grouped by feature class; stays null until the step 2 settings pass the
        /// exporter's review, and ExecuteWorkflow throws while it is null.
        /// </summary>
        private MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> featuresToExport;

        /// <summary>
        /// Label data created for the result container in ExportSetting_Closed, extended by
        /// ExportResult_LoggingAdded and shown again by PostWorkflow when the export was not a
        /// clean success.
        /// </summary>
        private LabelData exportErrorLabelData;
        private LabelData exportWarningLabelData;
        /// <summary>
        /// Step 1 selection data; its NewFilteredFeatures event is where related features are
        /// added.
        /// </summary>
        private FeatureSelectionData featureSelectionData;
        /// <summary>
        /// Replaced on each ExecuteWorkflow run; its HasWarning flag decides which message
        /// PostWorkflow shows.
        /// </summary>
        private ExchangeResult exportResult;

        /// <summary>
        /// Uses no preselected exporter, so the user chooses the format in step 2.
        /// </summary>
        public FileExportWorkflow([NotNull] WorkflowSupport workflowSupport)
            : this(workflowSupport, null)
        {
        }

        public FileExportWorkflow([NotNull] WorkflowSupport workflowSupport, [CanBeNull] string exporterName)
            : base(workflowSupport)
        {
            // Stored only; the name is checked against the registry when step 2 is built, not
            // here.
            preSelectedExporterName = exporterName;
        }

        /// <summary>
        /// Lets the user cancel the workflow.
        /// </summary>
        public override bool AllowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// ExecuteWorkflow is run outside the GUI thread, so the export reports its progress
        /// through the status display and the label data it receives.
        /// </summary>
        public override bool ExecuteInGuiThread
        {
            get { return false; }
        }

        /// <summary>
        /// Declared as not an editing workflow, with no transaction opened for ExecuteWorkflow and
        /// map regeneration left running.
        /// </summary>
        public override bool IsEditingWorkflow
        {
            get { return false; }
        }

        public override string Name
        {
            get { return Resources.WorkflowNameFileExport; }
        }

        public override bool OpenTransactionForExecuteWorkflow
        {
            get { return false; }
        }

        public override bool ShowProgressBarOverWorkflowControl
        {
            get { return false; }
        }

        public override bool SuspendMapRegeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the spider on the first access and returns that same instance afterwards, so
        /// PreWorkflow, FindRelatedFeaturesSelected and AssignFeatureItemsToCollections all work
        /// with one set of classes and relations.
        /// </summary>
        [NotNull]
        private FeatureSpider FeatureSpider
        {
            get
            {
                if (featureSpider == null)
                {
                    featureSpider = InitFeatureSpider();
                }
                return featureSpider;
            }
        }

        /// <summary>
        /// Opens step 1 only when at least one exporter is registered; the rest of the workflow
        /// continues from the Closed handlers of the containers created here.
        /// </summary>
        public override void PreWorkflow()
        {
            // Check if there is an Exporter available.
            if (ExchangeRegistry.RegisteredExporters.Count == 0)
            {
                // Without any registered exporter there is nothing to choose in step 2, so an
                // error dialog is shown and the workflow is cancelled before any container opens.
                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(null, Resources.NoExportersAvailable, ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error,
                        Resources.NoExporterAvailableDetail, false);
                OnPreWorkflowFinished(WorkflowResult.Cancel);
                return;
            }

            // Step 1: Create the workflow container.
            var step1Container_containerData = new GeneralWorkflowContainerData(WorkflowSupport, ContainerButtons.All);
            var step1Container = WorkflowContainerFactory.Create(step1Container_containerData);
            // Step 2 is built only from this handler, after the user closes the selection
            // container.
            step1Container.Closed += Step1Container_Closed;

            // Step 1 a: Prepare the available feature classes.
            IList<FeatureClass> allowedFeatureClasses = GetAllowedFeatureClasses();
            // The widened list starts as a copy of the allowed classes and gets every spider class
            // not already in it, keeping the order; allowed {A, B} with spider classes {B, C}
            // gives {A, B, C}.
            IList<FeatureClass> allFcWhichShouldBeAllowed = new List<FeatureClass>();
            foreach (var fc in allowedFeatureClasses) allFcWhichShouldBeAllowed.Add(fc);
            foreach (var fc in FeatureSpider.FeatureClasses)
            {
                if (!allFcWhichShouldBeAllowed.Contains(fc))
                    allFcWhichShouldBeAllowed.Add(fc);
            }

            // The selection data receives the narrower allowed list and the widened list
            // separately, plus the data key under which step 2 later finds it.
            featureSelectionData = new FeatureSelectionData(WorkflowSupport, allowedFeatureClasses, allFcWhichShouldBeAllowed, DataKeyFeatureSelectionData, "Autodesk.Map.IM.Modules.WasteWater");
            step1Container.AddUserControl(WorkflowUserControlFactory.Create(featureSelectionData));
            // Each new filtered selection passes through FindRelatedFeaturesSelected, which adds
            // related features to the event's maps in place.
            featureSelectionData.NewFilteredFeatures += FindRelatedFeaturesSelected;

            // Replace the select from trace control with the desktop variant.
            int removeControlIndex = featureSelectionData.FeatureSelectionEnhanced.RemoveSelectionControl("SELECT_FROM_TRACE_CONTROL", true);
            // The desktop trace control is inserted at the index the removed control held, so the
            // order of the selection controls stays the same; it is built on the wastewater
            // topology.
            featureSelectionData.FeatureSelectionEnhanced.AddSelectionControl(removeControlIndex, new SelectFromTraceControlDesktop(WorkflowSupport, WastewaterTopology), true);

            // The filter UI is hidden and feature geometry is loaded for the selection.
            featureSelectionData.FeatureSelectionEnhanced.FilterVisible = false;
            featureSelectionData.FeatureSelectionEnhanced.LoadFeatureGeometrie = true;
            // Added as workflow data without a control; its DataComplete turns false while the
            // selection holds invalid utility features.
            step1Container.AddWorkflowData(new InvalidUtilityFeaturesChecker(featureSelectionData, WorkflowSupport, DataKeyInvalidUtilityFeaturesChecker, "Autodesk.Map.IM.Modules.WasteWater", DataKeyInvalidUtilityFeaturesChecker));

            // Show the container
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(step1Container);
        }

        /// <summary>
        /// Attached only when the exporter can be changed. It creates a fresh exporter instance for
        /// the newly selected format and gives it to the scope data, so the scope choices match
        /// that format.
        /// </summary>
        private void Exporter_ComboBoxDataChanged([NotNull] WorkflowData data, [NotNull] EventArgs e)
        {
            var cbData = (ComboBoxData)data;
            // Nothing to update when no scope data is stored under the scope key, which is the
            // case when step 2 created no scope control.
            if (!data.DataList.ContainsKey(DataKeyExportScope))
            {
                return;
            }
            var scopeData = (SelectScopeData)data.DataList[DataKeyExportScope];
            // The Tag of the selected item is the name that CreateExporterInstance looks up in the
            // registry.
            var tag = (string)cbData.SelectedItem.Tag;
            var exporterInstance = ExchangeRegistry.CreateExporterInstance(tag);
            scopeData.Exporter = exporterInstance;
        }

        private void Step1Container_Closed([NotNull] object sender, [NotNull] EventArgs e)
        {
            IWorkflowContainer step1Container = (IWorkflowContainer)sender;
            // Any result other than OK, including closing the container, ends the pre-workflow as
            // cancelled.
            if (step1Container.DialogResult != DialogResult.OK)
            {
                // exit point because the Cancel button has been pressed
                OnPreWorkflowFinished(WorkflowResult.Cancel, true);
                return;
            }

            // Step 2: Select the Exporter to use and the output directory.

            // Step 2 a: Create the workflow container.
            var step2Container_containerData = new GeneralWorkflowContainerData(WorkflowSupport, ContainerButtons.All);
            var step2Container = WorkflowContainerFactory.Create(step2Container_containerData);
            // The step 1 selection data is moved into step 2 under the same key, so
            // ExportSetting_Closed can read the selected features from the step 2 container alone.
            step2Container.AddWorkflowData(step1Container.DataList[DataKeyFeatureSelectionData]);
            // Accepting step 2 continues in ExportSetting_Closed.
            step2Container.Closed += ExportSetting_Closed;

            // Step 2 b: Select exporter
            var selectedExporterData = new ComboBoxData(WorkflowSupport, DataKeySelectedExporter, Resources.WorkflowControlTitleSelectExportFormat, "Autodesk.Map.IM.Modules.WasteWater", SettingsKeySelectedExporter);

            bool exporterIsChangeable;
            // The preselected exporter is used only when it is non-empty and present in the
            // registry; in every other case the user chooses from all registered exporters.
            if (string.IsNullOrEmpty(preSelectedExporterName) || !ExchangeRegistry.RegisteredExporters.Contains(preSelectedExporterName))
            {
                exporterIsChangeable = true;

                // One combo box item per registered exporter, in registry order.
                var data = new List<ComboBoxData.DataItem>();
                foreach (var item in ExchangeRegistry.RegisteredExporters)
                {
                    data.Add(new ComboBoxData.DataItem(item));
                }
                selectedExporterData.AvailableItems = data.ToArray();

                step2Container.AddUserControl(WorkflowUserControlFactory.Create(selectedExporterData));
            }
            else
            {
                exporterIsChangeable = false;

                // A single preselected item is added as data without a control, so the user cannot
                // change the format but ExportSetting_Closed still finds it under the exporter
                // key.
                var data = new ComboBoxData.DataItem(preSelectedExporterName);
                selectedExporterData.AvailableItems = new[] { data };
                selectedExporterData.SelectedItem = data;
                step2Container.AddWorkflowData(selectedExporterData);
            }

            // Step 2 c: Select Export Score
            IExporter exporterInstance = null;
            // With a changeable exporter, SelectedItem may be null here, and then no scope control
            // is created. ExportSetting_Closed then keeps the exporter's own scope.
            if (selectedExporterData.SelectedItem != null)
            {
                var tag = (string)selectedExporterData.SelectedItem.Tag;
                // This instance only drives the scope control; ExportSetting_Closed creates a
                // separate exporter instance for the actual export.
                exporterInstance = ExchangeRegistry.CreateExporterInstance(tag);
            }

            SelectScopeData selectScopeData = null;
            if (exporterInstance != null)
            {
                // The scope control starts from this exporter instance and is later updated by
                // Exporter_ComboBoxDataChanged.
                selectScopeData = new SelectScopeData(WorkflowSupport, DataKeyExportScope, exporterInstance);
                step2Container.AddUserControl(WorkflowUserControlFactory.Create(selectScopeData));
            }

            // Step 2 d: Metadata
            var exportMetadataCBD = new ExportMetadataComboxData(WorkflowSupport, DataKeyExportMetadata);
            if (selectScopeData != null)
            {
                // Lets the metadata control follow exporter changes through the scope data;
                // without a scope control, the metadata control gets no such updates.
                exportMetadataCBD.AttachExporterChangedHanlder(selectScopeData);
            }
            step2Container.AddUserControl(WorkflowUserControlFactory.Create(exportMetadataCBD));

            // Step 2 e: Directory
            var selectDirectoryData = new SelectDirectoryData(WorkflowSupport, DataKeySelectOutputDirectory, "Autodesk.Map.IM.Modules.WasteWater", SettingsKeyOutputDirectory);
            // The directory control supplies both the output directory and the output file name
            // used by the exporter.
            step2Container.AddUserControl(WorkflowUserControlFactory.Create(selectDirectoryData));

            if (exporterIsChangeable)
            {
                // Subscribed after all controls are added; with a fixed exporter there is no
                // selection that could change.
                selectedExporterData.DataChanged += Exporter_ComboBoxDataChanged;
            }

            // Show the container.
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(step2Container);
        }

        /// <summary>
        /// Widens a new selection in place. The selected FIDs are gathered by class, the spider
        /// follows relations from them, and contracts of the inspections found may be added. Every
        /// found feature that was not already selected is then put into the event's utility feature
        /// map or plain feature map.
        /// </summary>
        private void FindRelatedFeaturesSelected([NotNull] object sender, [NotNull] OnSelectedFeatureEventArgs e)
        {
            FeatureClasses fcs = Document.Connection.FeatureClasses;
            // FIDs are kept per class in sorted sets, so a feature selected both directly and
            // through a utility feature is stored once.
            var initialCollection = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));
            foreach (ICollection<Feature> selectedFeatures in e.NewSelectedFeatures.Values)
            {
                foreach (Feature selectedFeature in selectedFeatures)
                {
                    initialCollection.PutValue(selectedFeature.FeatureClass, selectedFeature.FID);
                }
            }

            foreach (ICollection<UtilityFeature> selectedFeatures in e.NewSelectedUtilityFeatures.Values)
            {
                foreach (UtilityFeature selectedFeature in selectedFeatures)
                {
                    // Utility features are seeded through their attribute feature; one without an
                    // attribute feature is only logged and adds nothing to the seed.
                    if (selectedFeature.AttrFeature != null)
                    {
                        initialCollection.PutValue(selectedFeature.AttrFeature.FeatureClass, selectedFeature.AttrFeature.FID);
                    }
                    else
                    {
                        logger.WarnFormat("The utility geometry feature '{0}' is not related to a corresponding attribute feature.", selectedFeature.GeomFeature.GetStringForUser());
                    }
                }
            }

            FeatureSpider.FollowRelation followRule = CreateFeatureSpiderFollowRule();
            // get all related feature items
            IDictionary<FeatureClass, ICollection<long>> relatedItems = FeatureSpider.FindFids(initialCollection, followRule);
            // Keyed by contract FID, so a contract shared by several inspections is added once.
            var contractFids = new Dictionary<long, Feature>();

            // Special treatment for inspections and contracts: Associated contracts become relevant, then also contracts, which are in the same collection as inspection (linked via colleciton or contract).
            FeatureClass inspectionClass = fcs.Get("WW_INSPECTION");
            FeatureClass contractClass = fcs.Get("WW_CONTRACT");
            // Runs only when inspections were found and the spider returned no contract class at
            // all; when any contract is already present, none are added from inspections.
            if (relatedItems.ContainsKey(inspectionClass) && !relatedItems.ContainsKey(contractClass))
            {
                foreach (long inspectionFID in relatedItems[inspectionClass])
                {
                    // An inspection FID that no longer resolves to a feature is skipped.
                    var inspectionFeature = (Feature)inspectionClass.GetFeature(inspectionFID);
                    if (inspectionFeature != null)
                    {
                        var inspection = new Inspection(inspectionFeature);
                        if (inspection.InspectionCollection != null)
                        {
                            // The contract is looked up through the inspection's collection; an
                            // inspection without a collection adds no contract.
                            Contract inspectionContract = inspection.InspectionCollection.GetInspectionContract(inspection);
                            if (inspectionContract != null && !contractFids.ContainsKey(inspectionContract.FID))
                            {
                                contractFids.Add(inspectionContract.FID, inspectionContract.Feature);
                            }
                        }
                    }
                }

                // Add all contracts we found to the result fid list.
                if (contractFids.Count != 0)
                {
                    // The FIDs of the contracts found become the contract entry of the spider
                    // result.
                    relatedItems.Add(fcs.Get("WW_CONTRACT"), contractFids.Keys);
                }
            }

            // Remove all non update intense feature classes, so we don't have to slip through the thousends of line items for the update capturing later.
            // These features will not be copied to the update cache these features will NOT changed events.
            // That's okay for the export process, but don't use this method to create more generele update feature caches.
            var featureClassesAvoidingUpdateCapturing = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
            // Features of the listed classes are never loaded below, so they are not added to the
            // selection even when the spider reached them.
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_LINE"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_POINT"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_IMPORT"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_IMPORT_MEDIA"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_MASTERDATA_COLLECTION"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_INSPECTION_COLLECTION"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_HYDRAULIC_COLLECTION"]);
            featureClassesAvoidingUpdateCapturing.Put(fcs["WW_OPERATING_COLLECTION"]);

            var allFeatures = new List<Feature>(relatedItems.Values.Count);

            foreach (var relationKV in relatedItems)
            {
                if (!featureClassesAvoidingUpdateCapturing.Contains(relationKV.Key))
                {
                    // Loads the features of every remaining class for the FIDs the spider found.
                    allFeatures.AddRange(relationKV.Key.GetFeatures(false, relationKV.Value));
                }
            }

            // Collect all relevant attribute features by using utility geometry header classes
            ICollection<UtilityFeature> uf = UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures(allFeatures);
            // Attribute features that take part in a utility feature are added as that utility
            // feature and then removed from allFeatures, so the next loop sees only the remaining
            // found features.
            foreach (UtilityFeature utilityFeature in uf)
            {
                if (utilityFeature.AttrFeature != null)
                {
                    // A feature from the original selection is not added again, but it is still
                    // removed from allFeatures.
                    if (!initialCollection.ContainsValue(utilityFeature.AttrFeature.FeatureClass, utilityFeature.AttrFeature.FID))
                    {
                        e.NewSelectedUtilityFeatures.PutValue(utilityFeature.UtilityFeatureClass, utilityFeature);
                    }
                    allFeatures.Remove(utilityFeature.AttrFeature);
                }
            }

            // Collect static wastewater features
            foreach (Feature feature in allFeatures)
            {
                // Skips features already in the seed, which the user selected directly.
                if (!initialCollection.ContainsValue(feature.FeatureClass, feature.FID))
                {
                    // A feature whose class has a utility feature class is added as a utility
                    // feature built from it; any other feature goes into the plain feature map.
                    UtilityFeatureClass utFC = UtilityFeatureClassFactory.GetInstance(feature);
                    if (utFC != null)
                    {
                        e.NewSelectedUtilityFeatures.PutValue(utFC, utFC.GetUtilityFeature(null, feature));
                    }
                    else
                    {
                        e.NewSelectedFeatures.PutValue(feature.FeatureClass, feature);
                    }
                }
            }
        }

        [NotNull]
        private static FeatureSpider.FollowRelation CreateFeatureSpiderFollowRule()
        {
            // The following relations are only followed from child to parent:
            // WW_INSPECTION->FID_INSPECTION->WW_IMPORTED_FEATURE
            // WW_INSPECTION_COLLECTION->FID_INSPECTION_COLLECTION->WW_INSPECTION
            // WW_LOCATION->...
            // WW_ENV_PARAMETERS->...       // #7280, #7279
            // WW_TREATMENT_PLANT->...        // #7281
            // WW_CALCULATION->... and WW_DRAIN_AREA->...      // #8072
            // All other relations are followed in any direction.

            var followRule = new FeatureSpider.FollowRelation(
                delegate(Relation relation, bool parentToChild) // true: parent->child; false: child->parent
                {
                    // Worked case: parent WW_INSPECTION, child WW_IMPORTED_FEATURE and column
                    // FID_INSPECTION make the first group false, so the whole chain is false and
                    // the result is just !parentToChild; a relation from WW_INSPECTION to any
                    // other child table or column keeps that group true and is followed both ways.
                    bool result = ((!string.Equals("WW_INSPECTION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) ||
                        !string.Equals("WW_IMPORTED_FEATURE", relation.ChildTableName, StringComparison.InvariantCultureIgnoreCase) ||
                        !string.Equals("FID_INSPECTION", relation.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_INSPECTION_COLLECTION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) ||
                        !string.Equals("WW_INSPECTION", relation.ChildTableName, StringComparison.InvariantCultureIgnoreCase) ||
                        !string.Equals("FID_INSPECTION_COLLECTION", relation.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_LOCATION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_ENV_PARAMETERS", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_TREATMENT_PLANT", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_CALCULATION", relation.ParentTableName, StringComparison.CurrentCultureIgnoreCase))
                        &&
                        (!string.Equals("WW_DRAIN_AREA", relation.ParentTableName, StringComparison.CurrentCultureIgnoreCase)))
                        || !parentToChild;
                    return result;
                });
            return followRule;
        }

        /// <summary>
        /// Runs when step 2 closes. On OK it configures the exporter from the step 2 data, builds
        /// the item map from the selection, lets the exporter review it and opens the result
        /// container.
        /// </summary>
        private void ExportSetting_Closed([NotNull] object sender, [NotNull] EventArgs e)
        {
            IWorkflowContainer step2Container = (IWorkflowContainer)sender;
            if (step2Container.DialogResult != DialogResult.OK)
            {
                // exit point because the Cancel button has been pressed
                OnPreWorkflowFinished(WorkflowResult.Cancel, true);
                return;
            }

            // Set exporter
            var selectExportFormat = (ComboBoxData)step2Container.DataList[DataKeySelectedExporter];
            var tag = (string)selectExportFormat.SelectedItem.Tag;
            // A fresh exporter instance for the chosen format, bound to the document connection;
            // this is the instance ExecuteWorkflow uses.
            selectedExporter = ExchangeRegistry.CreateExporterInstance(tag);
            selectedExporter.Connection = Document.Connection;

            // Set metadata
            var exportMetadataData = (ExportMetadataComboxData)step2Container.DataList[DataKeyExportMetadata];
            // With no selected metadata, the exporter gets no metadata from here.
            if (exportMetadataData.SelectedMetadata != null)
            {
                // Metadata that is already an Export is passed on as it is; any other metadata is
                // copied into a new WW_EXPORT feature, which is assigned only if its Insert
                // returns true.
                if (exportMetadataData.SelectedMetadata is Export)
                {
                    selectedExporter.Metadata = exportMetadataData.SelectedMetadata as Export;
                }
                else
                {
                    var fcs = Document.Connection.FeatureClasses;
                    FeatureClass metadataFc = fcs.Get("WW_EXPORT");
                    var metadata = new Export(metadataFc.CreateFeature());
                    MetadataFeature.CloneMetadataFeature(exportMetadataData.SelectedMetadata, metadata);
                    if (metadata.Insert())
                    {
                        selectedExporter.Metadata = metadata;
                    }
                }
            }

            // Output directory
            var selectDirectoryData = (SelectDirectoryData)step2Container.DataList[DataKeySelectOutputDirectory];
            // Directory and file name come from the directory control as the user last entered
            // them.
            selectedExporter.Directory = new DirectoryInfo(selectDirectoryData.OutputDirectoryName);
            selectedExporter.FileName = selectDirectoryData.OutputFileName;

            // Scope
            if (step2Container.DataList.ContainsKey(DataKeyExportScope))
            {
                var selectExportScope = (SelectScopeData)step2Container.DataList[DataKeyExportScope];
                // The exporter receives the user's scope only when a scope control exists.
                selectedExporter.Scope = selectExportScope.SelectedScope;
            }

            // Get selected features
            var featureSelectionData = (FeatureSelectionData)step2Container.DataList[DataKeyFeatureSelectionData];

            // Turns the selected plain and utility features into export items grouped by feature
            // class.
            MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> featureItemMap = GetFeatureItemMap(featureSelectionData.SelectedFeatures, featureSelectionData.SelectedUtilityFeatures);

            string reviewMessage;
            // The exporter can reject the item map; then its message is shown and the handler
            // returns, leaving featuresToExport unset.
            if (!selectedExporter.ReviewFeaturesToExport(featureItemMap, out reviewMessage))
            {
                MessageBox.Show(reviewMessage, Resources.ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // From here on, ExecuteWorkflow has items to export.
            featuresToExport = featureItemMap;

            // Create result display
            var workflowContainerData = new GeneralWorkflowContainerData(WorkflowSupport, ContainerButtons.CancelOnly);
            // The result container offers only Cancel and starts with two empty labels, which
            // ExportResult_LoggingAdded fills while the export runs.
            var container = WorkflowContainerFactory.Create(workflowContainerData);
            exportErrorLabelData = new LabelData(WorkflowSupport, DataKeyExportErrors, String.Empty);
            exportWarningLabelData = new LabelData(WorkflowSupport, DataKeyExportWarnings, String.Empty);
            container.AddUserControl(WorkflowUserControlFactory.Create(exportErrorLabelData));
            container.AddUserControl(WorkflowUserControlFactory.Create(exportWarningLabelData));

            // The result container is shown before the pre-workflow reports success, so it is
            // visible while ExecuteWorkflow runs.
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);

            // exit point
            OnPreWorkflowFinished(WorkflowResult.Success, false);
        }

        /// <summary>
        /// Links the items to each other, runs the export with a fresh result object, and reports
        /// Success or Cancel depending on the exporter's return value.
        /// </summary>
        public override void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay)
        {
            if (featuresToExport == null)
            {
                // Reached when ExecuteWorkflow runs before the step 2 settings were accepted and
                // reviewed.
                throw new InvalidOperationException("There is no feature selected for export.");
            }

            // do export
            var statusSequence = new StatusDisplaySequence(statusDisplay, 1.0, 3.0);
            statusSequence.NextTask();
            statusSequence.Status = Resources.AssemblingFeaturesForExport;
            // Items must carry their child and parent links before Export runs, so this comes
            // first.
            AssignFeatureItemsToCollections(featuresToExport);

            exportResult = new ExchangeResult();
            // Each log entry added during the export is copied into the error or warning label.
            exportResult.LoggingAdded += ExportResult_LoggingAdded;

            statusSequence.NextTask();
            statusSequence.Status = Resources.StartingExport;

            // A true result finishes the workflow as Success, passing whether the result has no
            // warnings; false finishes it as Cancel.
            if (selectedExporter.Export(featuresToExport, statusSequence, exportResult))
            {
                OnWorkflowFinished(WorkflowResult.Success, !exportResult.HasWarning);
            }
            else
            {
                OnWorkflowFinished(WorkflowResult.Cancel, false);
            }
        }

        /// <summary>
        /// Appends each logged error or warning to its label, with the header written only once.
        /// First error: the empty label gains the header and then a new line with the description;
        /// a second error adds only a new line with its description. Other logging types are
        /// ignored.
        /// </summary>
        private void ExportResult_LoggingAdded([NotNull] object sender, [NotNull] ExchangeResultLoggingAddedEventArgs e)
        {
            switch (e.Logging.LoggingType)
            {
                case LoggingType.Error:
                    {
                        // The header check uses an ordinal StartsWith, so a label that already
                        // begins with the header is not given a second one.
                        if (!exportErrorLabelData.LabelText.StartsWith(Resources.ExportErrorLog, StringComparison.Ordinal))
                        {
                            exportErrorLabelData.LabelText = exportErrorLabelData.LabelText + Resources.ExportErrorLog;
                        }
                        exportErrorLabelData.LabelText = exportErrorLabelData.LabelText + Environment.NewLine + e.Description;
                    }
                    break;
                case LoggingType.Warning:
                    {
                        if (!exportWarningLabelData.LabelText.StartsWith(Resources.ExportWarningLog, StringComparison.Ordinal))
                        {
                            exportWarningLabelData.LabelText = exportWarningLabelData.LabelText + Resources.ExportWarningLog;
                        }
                        exportWarningLabelData.LabelText = exportWarningLabelData.LabelText + Environment.NewLine + e.Description;
                    }
                    break;
            }
        }

        /// <summary>
        /// A successful export without warnings shows the completion message with the output
        /// directory and finishes at once. In every other case the error and warning labels are
        /// shown again, and the post-workflow ends only when that container closes.
        /// </summary>
        public override void PostWorkflow(WorkflowResult mainWorkflowResult)
        {
            if ((mainWorkflowResult == WorkflowResult.Success) && !exportResult.HasWarning)
            {
                Application.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.ExportCompletedMessage, selectedExporter.Directory.FullName), Resources.ModuleName);
                OnPostWorkflowFinished();
            }
            else
            {
                // Create result display
                var workflowContainerData = new GeneralWorkflowContainerData(WorkflowSupport, ContainerButtons.CancelOnly);
                var container = WorkflowContainerFactory.Create(workflowContainerData);
                // ErrorContainer_Closed calls OnPostWorkflowFinished, so finishing waits for the
                // user to close this container.
                container.Closed += ErrorContainer_Closed;
                container.AddUserControl(WorkflowUserControlFactory.Create(exportErrorLabelData));
                container.AddUserControl(WorkflowUserControlFactory.Create(exportWarningLabelData));
                WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
                // Success here means the export finished with warnings; any other result gets the
                // general error message.
                if (mainWorkflowResult == WorkflowResult.Success)
                {
                    Application.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.ExportCompleteWithWarning, selectedExporter.Directory.FullName), Resources.ModuleName);
                }
                else
                {
                    Application.MessageBox(Resources.ErrorOccuredDuringExport, Resources.ModuleName);
                }
            }
        }

        /// <summary>
        /// Ends the post-workflow however the result container was closed.
        /// </summary>
        private void ErrorContainer_Closed([NotNull] object sender, [NotNull] EventArgs e)
        {
            OnPostWorkflowFinished();
        }

        /// <summary>
        /// Blocks the workflow while the feature selection contains invalid utility features.
        /// </summary>
        internal class InvalidUtilityFeaturesChecker : WorkflowData
        {
            /// <summary>
            /// The selection whose invalid utility features are counted.
            /// </summary>
            private readonly FeatureSelectionData featureSelectionData;

            /// <summary>
            /// A null selection throws at once, because DataComplete reads it on every check.
            /// </summary>
            public InvalidUtilityFeaturesChecker([NotNull] FeatureSelectionData featureSelectionData, [NotNull] WorkflowSupport workflowSupport, [NotNull] string key, [CanBeNull] string settingsThema, [CanBeNull] string settingsKey)
                : base(workflowSupport, key, settingsThema, settingsKey)
            {
                if (featureSelectionData == null)
                {
                    throw new ArgumentNullException("featureSelectionData");
                }
                this.featureSelectionData = featureSelectionData;
            }

            /// <summary>
            /// Holds no user setting, so nothing is saved.
            /// </summary>
            public override void SaveSettings()
            {
            }

            /// <summary>
            /// Nothing is restored either.
            /// </summary>
            public override void RetrieveSettings()
            {
            }

            public override bool DataComplete
            {
                // One or more selected invalid utility features make the data incomplete; an empty
                // set of invalid features makes it complete.
                get { return featureSelectionData.SelectedInvalidUtilityFeatures.Count == 0; }
            }
        }

        [NotNull]
        private IList<FeatureClass> GetAllowedFeatureClasses()
        {
            var featureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
            // Without a wastewater topology, only the fixed and node feature classes are added.
            if (WastewaterTopology != null)
            {
                foreach (var baseClass in WastewaterTopology.BaseClasses)
                {
                    // Put into a set, so a class named by several sources appears once in the
                    // result.
                    featureClasses.Put(baseClass);
                }
            }
            featureClasses.Add(Document.Connection.FeatureClasses["WW_SECTION"]);
            featureClasses.Add(Document.Connection.FeatureClasses["WW_SITE"]);
            featureClasses.Add(Document.Connection.FeatureClasses["WW_MEASURING_STATION"]);
            featureClasses.Add(Document.Connection.FeatureClasses["WW_SOIL_CHARACTERISTIC"]);

            // add rehab feature classes
            foreach (KeyValuePair<string, Type> pair in GetNodeTypes())
            {
                // Class names come from the FeatureItem attributes of the NodeFeature subclasses
                // found by GetNodeTypes.
                featureClasses.Add(Document.Connection.FeatureClasses[pair.Key]);
            }

            // remove wastewater features which we should not support yet.
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_OIL_WATER_SEP"]);
            // The removals come after all additions, so these classes stay out even when a
            // topology or a node type adds them.
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_COALESCENCE_SEP"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_GREASE_TRAP"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_STARCH"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_EMULSION_SPLIT"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_GRIT_CHAMBER"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_ACC_BASIN"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_MISC_PLANT"]);
            featureClasses.Remove(Document.Connection.FeatureClasses["WW_NEUTRALIZER"]);

            var result = new FeatureClass[featureClasses.Count];
            // Copied into a fresh array, so callers can change the result without touching the
            // set.
            featureClasses.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Builds the set of classes to exclude, then adds to a new spider every class that is not
        /// excluded or deleted, is not a compound child, and whose name starts with WW_.
        /// </summary>
        [NotNull]
        private FeatureSpider InitFeatureSpider()
        {
            FeatureClasses featureClasses = Document.Connection.FeatureClasses;
            // Exclusion set shared by all the sources below; Put ignores the order in which a
            // class is added.
            var exceptions = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);

            //Exception for all guys who belongs to the file format directly
            exceptions.Put(featureClasses["WW_IMPORT"]);

            // Exception for master data, condition, operation and hydraulic collection
            exceptions.Put(featureClasses["WW_MASTERDATA_COLLECTION"]);
            // Collection classes are excluded from the spider as well.
            exceptions.Put(featureClasses["WW_INSPECTION_COLLECTION"]);
            exceptions.Put(featureClasses["WW_HYDRAULIC_COLLECTION"]);
            exceptions.Put(featureClasses["WW_OPERATING_COLLECTION"]);

            // ignore import specific features
            exceptions.Put(featureClasses["WW_IMP_FEAT_PARENT"]);
            exceptions.Put(featureClasses["WW_IMP_FEAT_PARENT_MATCH"]);

            // ignore unused classes
            exceptions.Put(featureClasses["WW_ADMIN_AREA"]);
            exceptions.Put(featureClasses["WW_FILTRATION_BED"]);
            exceptions.Put(featureClasses["WW_PROTECTION_AREA"]);
            exceptions.Put(featureClasses["WW_SLUDGE_BED"]);
            exceptions.Put(featureClasses["WW_WASHING_AREA"]);

            // ignore only mot yet supported stuff
            exceptions.Put(featureClasses["WW_LOCATION"]);
            exceptions.Put(featureClasses["WW_CONTACT"]);

            // Get Exceptions from topologies
            foreach (Topology topology in Document.Connection.Topologies)
            {
                foreach (FeatureClass supportFC in topology.SupportFeatureClasses)
                {
                    // Support feature classes of every topology on the connection are excluded.
                    exceptions.Put(supportFC);
                }
            }

            // Get Exceptions from intersection feature classes
            foreach (Intersection intersection in Document.Connection.Intersections)
            {
                // Both the result class and the error class of each intersection are excluded.
                exceptions.Put(intersection.IntersectionFeatureClass);
                exceptions.Put(intersection.IntersectionErrorFeatureClass);
            }

            // Get Exceptions from definiton feature classes
            var dao = new DefinitionDao<Definition>(Document.Connection);
            // Definitions are read only when their data structure exists on the connection.
            if (dao.DataStructureAvailable)
            {
                IList<Definition> definitions = dao.LoadAll(true);
                foreach (Definition definition in definitions)
                {
                    foreach (DefinitionDetail detail in definition.Details)
                    {
                        // Each definition detail can name up to four classes; null or empty names
                        // are skipped.
                        string[] classNames = { detail.ProfileFeatureClassName, detail.PolygonFeatureClassName, detail.VerticalLineFeatureClassName, detail.ConnectionLineFeatureClassName };
                        foreach (string className in classNames)
                        {
                            if (!string.IsNullOrEmpty(className))
                            {
                                exceptions.Put(featureClasses[className]);
                            }
                        }
                    }
                }
            }

            // Get Exceptions from model supporting data fc or sub model stuff
            var modelSupportDataFCName = new Regex("WW_.*_MODEL");
            // The regex is not anchored, so any name containing WW_ followed later by _MODEL is
            // excluded; WW_HYD_MODEL_RUN matches as well as WW_PUMP_MODEL.
            foreach (FeatureClass featureClass in featureClasses)
            {
                // Result feature classes are excluded first; a class is excluded by the first test
                // it meets.
                if (featureClass.Type == FeatureClassType.ResultFeatures)
                {
                    // Should be never processed because they are deleted.
                    exceptions.Put(featureClass);
                }
                else if (modelSupportDataFCName.IsMatch(featureClass.Name))
                {
                    // fixed model support data
                    exceptions.Put(featureClass);
                }
                else if (FcBelongsToDimension(featureClass))
                {
                    // A little magic, identify submodel feature classes by class composition
                    exceptions.Put(featureClass);
                }
            }

            // Get Exceptions for exchange scope
            ExchangeScope selectedScopes = ExchangeScope.All;
            if ((selectedScopes & ExchangeScope.MasterData) == ExchangeScope.None)
            {
                exceptions.Put(featureClasses["WW_MANHOLE_REHABILITATION"]);
                exceptions.Put(featureClasses["WW_SECTION_REHABILITATION"]);
                exceptions.Put(featureClasses["WW_SITE_REHABILITATION"]);
            }

            if ((selectedScopes & ExchangeScope.ConditionData) == ExchangeScope.None)
            {
                exceptions.Put(featureClasses["WW_INSPECTION"]);
                exceptions.Put(featureClasses["WW_MANHOLE_OBSERVE"]);
                exceptions.Put(featureClasses["WW_MANHOLE_CLASSIFICATION"]);
                exceptions.Put(featureClasses["WW_SECTION_OBSERVE"]);
                exceptions.Put(featureClasses["WW_SECTION_CLASSIFICATION"]);
                exceptions.Put(featureClasses["WW_SITE_OBSERVE"]);
            }

            if ((selectedScopes & ExchangeScope.HydraulicData) == ExchangeScope.None)
            {
                exceptions.Put(featureClasses["WW_HYD_FREE_OUTFALL"]);
                exceptions.Put(featureClasses["WW_HYD_SECTION"]);
                exceptions.Put(featureClasses["WW_HYD_STORAGE_SITE"]);
            }

            if ((selectedScopes & ExchangeScope.OperationData) == ExchangeScope.None)
            {
                exceptions.Put(featureClasses["WW_MEASURING_STATION"]);
                exceptions.Put(featureClasses["WW_SOIL_CHARACTERISTIC"]);
            }

            // Classes are added in connection order; only classes added here take part in relation
            // following and in RelationsFor.
            var featureSpider = new FeatureSpider(Document.Connection);
            foreach (FeatureClass fc in featureClasses)
            {
                // The WW_ prefix check ignores case, so a class named ww_section also qualifies.
                if (!exceptions.Contains(fc) && !fc.IsDeleted && !fc.IsCompoundChildFeatureClass && fc.Name.StartsWith("WW_", StringComparison.InvariantCultureIgnoreCase))
                {
                    featureSpider.AddFeatureClass(fc);
                }
            }

            return featureSpider;
        }

        /// <summary>
        /// Walks up the parent chain until it finds a dimension class or a class without a parent;
        /// if C has parent B and B has dimension parent A, C is treated as a dimension class.
        /// </summary>
        private static bool FcBelongsToDimension([NotNull] FeatureClass fc)
        {
            if (fc.Type == FeatureClassType.DimensionFeatures)
            {
                return true;
            }

            FeatureClass parentFC = fc.ParentFeatureClass;

            if (parentFC != null)
            {
                return FcBelongsToDimension(parentFC);
            }
            return false;
        }

        [NotNull]
        private static MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> GetFeatureItemMap(
            [NotNull] IDictionary<FeatureClass, ICollection<Autodesk.Map.IM.Data.Feature>> selectedFeatures,
            [NotNull] IDictionary<UtilityFeatureClass, ICollection<UtilityFeature>> selectedUtilityFeatures)
        {
            // Items are kept in lists per class, in the order they are added.
            var result = new MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.ListManipulator<FeatureItem>.Instance);

            // Analyze all feature which are not build upon utilitiy model
            foreach (var selectedFeatureKV in selectedFeatures)
            {
                foreach (Autodesk.Map.IM.Data.Feature feature in selectedFeatureKV.Value)
                {
                    // Returns null for features that have no export wrapper.
                    IFeatureItem featureItem = FeatureItem.GetFeatureItemFromFeature(feature);
                    if (featureItem != null)
                    {
                        // Every item in the result is put into memory mode before it is stored.
                        featureItem.IsMemoryMode = true;
                        result.PutValue(selectedFeatureKV.Key, (FeatureItem)featureItem);
                    }
                    else
                    {
                        logger.WarnFormat("Wastewater export doesn't understand how feature ({0}) can be used for export.", feature.GetStringForUser());
                    }
                }
            }

            // Analyze all feature which are build upon the utility network
            foreach (var selectedUtilityFeatureKV in selectedUtilityFeatures)
            {
                // Utility features that share one attribute feature form a group, so several lines
                // of one section end up in a single group.
                IEnumerable<IGrouping<Autodesk.Map.IM.Data.Feature, UtilityFeature>> fcGrouping = selectedUtilityFeatureKV.Value.GroupBy(delegate(UtilityFeature uf) {return uf.AttrFeature;});  // Group utility features by MX-tables

                foreach (IGrouping<Autodesk.Map.IM.Data.Feature, UtilityFeature> utilityFeatures in fcGrouping)
                {
                    // A section group becomes one Section made from all its lines; every member
                    // must be a UtilityLine, or the Cast throws.
                    if (selectedUtilityFeatureKV.Key.AttrFeatureClass.Name == "WW_SECTION")
                    {
                        var sectionFeatureItem = new Section(utilityFeatures.Cast<UtilityLine>().ToList()) { IsMemoryMode = true };
                        Section section = sectionFeatureItem;
                        // Items of utility features are keyed by the attribute feature class, not
                        // by the utility feature class.
                        result.PutValue(selectedUtilityFeatureKV.Key.AttrFeatureClass, section);
                    }
                    else
                    {
                        foreach (UtilityFeature utilityFeature in utilityFeatures)
                        {
                            // Returns null when the utility feature cannot be used as an export
                            // item.
                            UtilityFeatureItem utilityFeatureItem = UtilityFeatureItem.GetFeatureItemFromFeature(utilityFeature);
                            if (utilityFeatureItem != null)
                            {
                                utilityFeatureItem.IsMemoryMode = true;
                                result.PutValue(selectedUtilityFeatureKV.Key.AttrFeatureClass, utilityFeatureItem);
                            }
                            else
                            {
                                // The warning names the attribute feature, or the geometry feature
                                // when there is no attribute feature.
                                Autodesk.Map.IM.Data.Feature feature = utilityFeature.AttrFeature ?? utilityFeature.GeomFeature;
                                logger.WarnFormat("Wastewater export doesn't understand how feature ({0}) can be used for export.", feature.GetStringForUser());
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Links exported items by reflection. A wrapper type is found for each class through its
        /// FeatureItem attribute, and its ChildRelation properties are read. Then, for each spider
        /// relation to another exported class, matching child items are added to one-to-many
        /// collections, or the first match is set on one-to-one properties.
        /// </summary>
        private void AssignFeatureItemsToCollections([NotNull] MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> featureItemMap)
        {
            // Maps feature class names to the wrapper types declared in the assembly of
            // NodeFeature.
            var featureClassItemMap = new HashMap<string, Type>();

            // Create the feature class to item map
            Type[] types = Assembly.GetAssembly(typeof(NodeFeature)).GetTypes();
            // Every type in that assembly is inspected, not only NodeFeature subclasses.
            foreach (Type type in types)
            {
                var attributes = type.GetCustomAttributes(typeof(FeatureItemAttribute), false);
                foreach (FeatureItemAttribute attribute in attributes)
                {
                    featureClassItemMap.Put(attribute.FeatureClassName, type);
                }
            }

            foreach (KeyValuePair<FeatureClass, ICollection<FeatureItem>> kv in featureItemMap)
            {
                FeatureClass featureClass = kv.Key;

                Type itemType;
                // A class without a wrapper type gets no links.
                if (!featureClassItemMap.TryGetValue(featureClass.Name, out itemType))
                {
                    logger.DebugFormat("Can't find specific wrapper class for feature class {0}", featureClass.Name);
                    continue;
                }

                // calc all child and parent attributes in this class
                var childRelationNameProperty = new HashMap<string, PropertyInfo>();
                var parentRelationNameProperty = new HashMap<string, PropertyInfo>();

                // Properties are indexed by the child table name of their relation attribute; the
                // first one-to-many or one-to-one attribute on a property decides its kind.
                foreach (PropertyInfo propertyInfo in itemType.GetProperties())
                {
                    foreach (ChildRelationAttribute attr in propertyInfo.GetCustomAttributes(typeof(ChildRelationAttribute), false))
                    {
                        if (attr.RelationType == RelationType.OneToMany)
                        {
                            childRelationNameProperty.Put(attr.TableName, propertyInfo);
                            break;
                        }
                        else if (attr.RelationType == RelationType.OneToOne)
                        {
                            parentRelationNameProperty.Put(attr.TableName, propertyInfo);
                            break;
                        }
                    }
                }

                // process all relations
                foreach (Relation directRelation in FeatureSpider.RelationsFor(featureClass))
                {
                    // Only relations to a different class that also has exported items are
                    // considered; relations from a class to itself are skipped.
                    if (directRelation.ChildFeatureClass != null && !featureClass.Equals(directRelation.ChildFeatureClass) && featureItemMap.TryGetValue(directRelation.ChildFeatureClass, out _))
                    {
                        foreach (FeatureItem featureItem in kv.Value)
                        {
                            PropertyInfo pi;

                            // Child items are matched by the child class name against the
                            // one-to-many property map.
                            if (childRelationNameProperty.TryGetValue(directRelation.ChildFeatureClass.Name, out pi))
                            {
                                var featureItemChildren = (ICollection)pi.GetValue(featureItem, null);
                                // The Add method is looked up on the runtime type of the
                                // collection the property returns, as a public instance method.
                                MethodInfo addMethodInfo = featureItemChildren.GetType().GetMethod("Add", BindingFlags.Instance | BindingFlags.Public);
                                if (null == addMethodInfo)
                                {
                                    logger.ErrorFormat("Can't find an Add method to add feature items to collection {0}", pi.GetGetMethod().ReturnType.FullName);
                                    // Without an Add method, no further items of this class are
                                    // linked through this relation.
                                    break;
                                }
                                // Every child item whose foreign key equals this item's FID is
                                // added.
                                foreach (FeatureItem child in GetChildren(featureItem, directRelation, featureItemMap, false))
                                {
                                    addMethodInfo.Invoke(featureItemChildren, new object[] { child });
                                }
                                // A one-to-many match leaves the one-to-one check out for this
                                // relation.
                                continue;
                            }

                            if (parentRelationNameProperty.TryGetValue(directRelation.ChildFeatureClass.Name, out pi))
                            {
                                IEnumerator<FeatureItem> children = GetChildren(featureItem, directRelation, featureItemMap, true).GetEnumerator();
                                // For one-to-one properties only the first matching child is set;
                                // with no match the property keeps its value.
                                if (children.MoveNext())
                                {
                                    pi.SetValue(featureItem, children.Current, null);
                                }
                            }
                        }
                    }
                }
            }
        }

        [NotNull]
        private static ICollection<FeatureItem> GetChildren([NotNull] FeatureItem parentFeatureItem, [NotNull] Relation relation, [NotNull] MultiHashMap<FeatureClass, FeatureItem, List<FeatureItem>> featureItemMap, bool returnOnlyOne)
        {
            var result = new List<FeatureItem>();
            ICollection<FeatureItem> childFeatures;
            // Without a child class, or without exported items of that class, the result is an
            // empty list.
            if (relation.ChildFeatureClass != null
                && featureItemMap.TryGetValue(relation.ChildFeatureClass, out childFeatures))
            {
                foreach (FeatureItem child in childFeatures)
                {
                    Autodesk.Map.IM.Data.Attribute childAttribute = child.Feature.Attributes[relation.ChildColumnName];
                    // Children with a missing column or a DBNull value are skipped and never
                    // match.
                    if (null != childAttribute && !childAttribute.IsDBNull)
                    {
                        // A parent with FID 42 matches every child item whose column holds 42.
                        if (parentFeatureItem.FID == childAttribute.ValueLong)
                        {
                            result.Add(child);
                            if (returnOnlyOne)
                            {
                                return result;
                            }
                        }
                    }
                }
            }
            return result;
        }

        [NotNull]
        private static HashMap<string, Type> GetNodeTypes()
        {
            var result = new HashMap<string, Type>();
            var types = Assembly.GetAssembly(typeof(NodeFeature)).GetTypes();
            foreach (Type type in types)
            {
                if (type.IsSubclassOf(typeof(NodeFeature)))
                {
                    var attributes = type.GetCustomAttributes(typeof(FeatureItemAttribute), false);
                    foreach (FeatureItemAttribute attribute in attributes)
                    {
                        result.Put(attribute.FeatureClassName, type);
                    }
                }
            }
            return result;
        }
    }
}
