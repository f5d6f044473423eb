/*
 * Classifies the inspections of one chosen wastewater import and then shows which features
 * succeeded or failed. PreWorkflow first checks that at least one classifier is registered. It
 * then offers the WW_IMPORT records whose STEPS_COMPLETED equals 60 in a combo box, and finishes
 * only when that container closes. ExecuteWorkflow reads the selected Import from importsData and
 * picks a classifier for each inspection. It sorts section and manhole inspections into two lists,
 * classifies them in two passes, and records every outcome in classificationData. PostWorkflow
 * turns classificationData into a feature explorer tree with succeeded and failed categories, so
 * PreWorkflow, ExecuteWorkflow and PostWorkflow must run in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.FeatureExplorer;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    internal class Classify : AdvancedWasteWaterWorkflow
    {
        /// <summary>
        /// One logger for the class, named after the declaring type through reflection; it is
        /// written to only when no default classifier can be resolved.
        /// </summary>
        [NotNull] private static readonly ILog logger = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod().DeclaringType );

        /// <summary>
        /// Created fresh at the start of each ExecuteWorkflow and filled there;
        /// BuildResultContainer reads its succeeded and failed lists to build the result tree.
        /// </summary>
        private ClassificationWorkflowData classificationData;

        /// <summary>
        /// Built in PreWorkflow; the Tag of its SelectedItem is the Import that ExecuteWorkflow
        /// classifies.
        /// </summary>
        private ComboBoxData importsData;

        internal Classify( [NotNull] WorkflowSupport workflowSupport ) : base( workflowSupport )
        {
        }

        public override bool AllowCancel
        {
            get => true;
        }

        /// <summary>
        /// With this returning false, the execution loop reports only through statusDisplay and
        /// polls IsCancelRequested, which pairs with AllowCancel returning true.
        /// </summary>
        public override bool ExecuteInGuiThread
        {
            get => false;
        }

        public override bool IsEditingWorkflow
        {
            get => false;
        }

        [NotNull] public override string Name
        {
            get => Properties.Resources.WorkflowNameClassifyImport;
        }

        public override bool OpenTransactionForExecuteWorkflow
        {
            get => false;
        }

        public override bool ShowProgressBarOverWorkflowControl
        {
            get => false;
        }

        public override bool SuspendMapRegeneration
        {
            get => true;
        }

        /// <summary>
        /// Finishes immediately with Failed when no classifier is registered; otherwise it shows
        /// the import picker and leaves the finishing call to WorkflowContainerClosed.
        /// </summary>
        public override void PreWorkflow()
        {
            // Without any registered classifier no inspection could ever be classified, so the
            // workflow stops before asking the user anything.
            if ( ClassificationRegistry.RegisteredClassifier.Count == 0 )
            {
                string messageBoxTitle = String.Format( Properties.Resources.MsgBoxTitleNoClassificationPlugInInstalled, Properties.Resources.WorkflowNameClassifyImport );
                string message = Properties.Resources.ErrorMessageClassificationWorkflowCannotContinueNoPlugInInstalled;

                // Outside the Desktop product the error goes through a TaskDialog owned by the
                // current process window; in Desktop it uses Application.MessageBox.
                if ( ProductInfo.CurrentlyRunning != Product.Desktop )
                {
                    TaskDialog.Show( System.Diagnostics.Process.GetCurrentProcess().GetWin32Window(), message, messageBoxTitle, TaskDialogButtons.Ok, TaskDialogIcons.Error, null, false );
                }
                else
                {
                    Application.MessageBox( message, messageBoxTitle );
                }

                // Reporting Failed before returning keeps the framework from waiting on a
                // container that was never shown.
                OnPreWorkflowFinished( WorkflowResult.Failed );

                return;
            }

            GeneralWorkflowContainerData data = new GeneralWorkflowContainerData( WorkflowSupport, ContainerButtons.Close );

            IWorkflowContainer container = WorkflowContainerFactory.Create( data );
            // The handler is attached before the container is shown, because closing the container
            // is the only point where PreWorkflow reports its result on this path.
            container.Closed += this.WorkflowContainerClosed;

            importsData = new ComboBoxData( WorkflowSupport, "classificationSelectsImportData", Properties.Resources.ClassificationWorkflowTitleSelectImport, "Autodesk.Map.IM.Modules.WasteWater", "classificationSelectsImportData" );
            List<ComboBoxData.DataItem> items = new List<ComboBoxData.DataItem>();
            FeatureClass importFeatureClass = Document.Connection.FeatureClasses.Get( "WW_IMPORT" );
            // Only imports with STEPS_COMPLETED equal to 60 are listed; the parameter is bound as
            // Int32 rather than inlined in the filter text.
            foreach ( Feature import in importFeatureClass.GetFeatures( "STEPS_COMPLETED = :value", new DataParameter[] { new DataParameter( "value", DbDataType.Int32, 60, System.Data.ParameterDirection.Input ) } ) )
            {
                Import importItem = new Import( import );
                items.Add( new ComboBoxData.DataItem( importItem.Name, importItem ) );
            }
            // If no import matches, the combo box is given an empty array.
            importsData.AvailableItems = items.ToArray();

            container.AddUserControl( WorkflowUserControlFactory.Create( importsData ) );

            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer( container );
        }

        /// <summary>
        /// Completes PreWorkflow once the user closes the import picker, checking the dialog result
        /// and, when jobs are enabled, the state of the selected job.
        /// </summary>
        private void WorkflowContainerClosed( [NotNull] object sender, [NotNull] EventArgs e )
        {
            IWorkflowContainer container = (IWorkflowContainer) sender;

            // Any result other than OK, such as closing the container without confirming, fails
            // the workflow.
            if ( container.DialogResult != DialogResult.OK )
            {
                OnPreWorkflowFinished( WorkflowResult.Failed );

                return;
            }

            //only if job management is enabled
            if ( Document.Connection.IsJobEnabled )
            {
                //if selected job is in edit mode we can continue otherwise we have do abort
                string warningMessage;
                // The check runs only when job management is enabled; the warning text is filled
                // by IsInEditableState and shown to the user as is.
                if ( !Document.Connection.Jobs.Selected.IsInEditableState( out warningMessage ) )
                {
                    WorkflowSupport.ShowMessageBox( warningMessage, Properties.Resources.ModuleName, MessageBoxIcon.Error );

                    // A job that cannot be edited ends the workflow as an abort.
                    OnPreWorkflowFinished( WorkflowResult.Failed );

                    return;
                }
            }

            OnPreWorkflowFinished( WorkflowResult.Succeeded, true );
        }

        /// <summary>
        /// Runs in two phases. The first assigns a classifier to every inspection and fails those
        /// with none; the second classifies the collected section inspections and then the manhole
        /// inspections, stepping the progress bar once per entry.
        /// </summary>
        public override void ExecuteWorkflow( FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay )
        {
            IClassifier classifier = null;
            try
            {
                // If this throws RegistryException, classifier stays null, so inspections without
                // a contract classifier end up in the failed list instead of stopping the run.
                classifier = ClassificationRegistry.GetDefaultClassifier( Document.Connection );
            }
            catch ( RegistryException rex )
            {
                logger.Warn( "No default classifier can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.", rex );
            }

            classificationData = new ClassificationWorkflowData();

            List<KeyValuePair<SectionInspection, IClassifier>> sectionInspections = new List<KeyValuePair<SectionInspection, IClassifier>>(); //to prevent to read sections multiple times
            List<KeyValuePair<ManholeInspection, IClassifier>> manholeInspections = new List<KeyValuePair<ManholeInspection, IClassifier>>();
            // This requires that the user picked an item in PreWorkflow; the Tag was set to an
            // Import when the items were built.
            Import import = (Import) importsData.SelectedItem.Tag;

            foreach ( InspectionData inspectionData in import.InspectionCollections )
            {
                foreach ( Inspection inspection in inspectionData.Inspections )
                {
                    // Cancellation is also polled during the first phase, so a large import can be
                    // stopped before any classification starts.
                    if ( statusDisplay.IsCancelRequested() )
                    {
                        OnWorkflowFinished( WorkflowResult.Failed, true );

                        return;
                    }
                    IClassifier inspectionRelatedClassifier = null;
                    // The contract's classifier wins and the default is only a fallback. For
                    // example, a contract that returns no classifier while no default exists
                    // leaves null, and the inspection's features are marked failed.
                    Contract inspectionContract = inspectionData.GetInspectionContract( inspection );
                    if ( inspectionContract != null )
                    {
                        inspectionRelatedClassifier = inspectionContract.GetClassifierToUse();
                    }
                    if ( inspectionRelatedClassifier == null )
                    {
                        inspectionRelatedClassifier = classifier;
                    }

                    // Inspections that are neither section nor manhole inspections match no case
                    // and are ignored.
                    switch ( inspection )
                    {
                        case SectionInspection sectionInspection:
                            // An inspection with no sections, or with no manhole below, is skipped
                            // entirely: it appears in neither result list and does not count
                            // towards the progress maximum.
                            if ( sectionInspection.Sections.Count == 0 )
                            {
                                break;
                            }
                            if ( inspectionRelatedClassifier == null )
                            {
                                classificationData.FailedFeatureItems.AddRange( sectionInspection.Sections );
                            }
                            else
                            {
                                sectionInspections.Add( new KeyValuePair<SectionInspection, IClassifier>( sectionInspection, inspectionRelatedClassifier ) );
                            }
                            break;
                        case ManholeInspection manholeInspection:
                            if ( manholeInspection.Manhole == null )
                            {
                                break;
                            }
                            if ( inspectionRelatedClassifier == null )
                            {
                                classificationData.FailedFeatureItems.Add( manholeInspection.Manhole );
                            }
                            else
                            {
                                manholeInspections.Add( new KeyValuePair<ManholeInspection, IClassifier>( manholeInspection, inspectionRelatedClassifier ) );
                            }
                            break;
                    }
                }
            }

            // The maximum is known only after the first phase. With 3 section and 2 manhole
            // inspections queued, it is 5, and each loop iteration below steps once.
            statusDisplay.Maximum = sectionInspections.Count + manholeInspections.Count;

            foreach ( KeyValuePair<SectionInspection, IClassifier> inspection in sectionInspections )
            {
                if ( statusDisplay.IsCancelRequested() )
                {
                    OnWorkflowFinished( WorkflowResult.Failed, true );

                    return;
                }
                // Even a skipped entry steps the progress bar, so the bar still reaches Maximum.
                if ( inspection.Key.Sections.Count == 0 )
                {
                    statusDisplay.PerformStep();
                    continue;
                }
                // The status line names only the first section's feature, even when the inspection
                // covers several sections.
                statusDisplay.Status = String.Format( System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ClassifyObject, inspection.Key.Sections[0].Feature.GetStringForUser() );

                List<string> messages = new List<string>();
                // A classifier reports problems by adding messages rather than by throwing. Any
                // message marks all sections of the inspection as failed, and no message marks
                // them all as succeeded.
                inspection.Value.ClassifyInspection( inspection.Key, messages );
                if ( messages.Count > 0 )
                {
                    classificationData.FailedFeatureItems.AddRange( inspection.Key.Sections );
                }
                else
                {
                    classificationData.SucceededFeatureItems.AddRange( inspection.Key.Sections );
                }
                statusDisplay.PerformStep();
            }

            foreach ( KeyValuePair<ManholeInspection, IClassifier> inspection in manholeInspections )
            {
                if ( statusDisplay.IsCancelRequested() )
                {
                    OnWorkflowFinished( WorkflowResult.Failed, true );

                    return;
                }
                if ( inspection.Key.Manhole == null )
                {
                    statusDisplay.PerformStep();
                    continue;
                }
                statusDisplay.Status = String.Format( System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ClassifyObject, inspection.Key.Manhole.Feature.GetStringForUser() );

                List<string> messages = new List<string>();
                // The same convention applies to manholes: one or more messages mark the manhole
                // as failed.
                inspection.Value.ClassifyInspection( inspection.Key, messages );
                if ( messages.Count > 0 )
                {
                    classificationData.FailedFeatureItems.Add( inspection.Key.Manhole );
                }
                else
                {
                    classificationData.SucceededFeatureItems.Add( inspection.Key.Manhole );
                }
                statusDisplay.PerformStep();
            }
            // The run counts as Succeeded even when some features failed; the outcome for each
            // feature lives only in classificationData.
            OnWorkflowFinished( WorkflowResult.Succeeded, true );
        }

        /// <summary>
        /// The result container is shown whatever mainWorkflowResult is; the post phase ends only
        /// when the user closes it.
        /// </summary>
        public override void PostWorkflow( WorkflowResult mainWorkflowResult )
        {
            IWorkflowContainer resultContainer = BuildResultContainer();
            resultContainer.Closed += this.ContainerClosed;

            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer( resultContainer );
        }

        private void ContainerClosed( [NotNull] object sender, [NotNull] EventArgs e )
        {
            OnPostWorkflowFinished();
        }

        [NotNull]
        private IWorkflowContainer BuildResultContainer()
        {
            // One list is reused for both outcomes: the succeeded features are converted first,
            // then the list is cleared and refilled with the failed ones.
            List<Feature> features = new List<Feature>();
            foreach ( FeatureItem featureItem in classificationData.SucceededFeatureItems )
            {
                features.Add( featureItem.Feature );
            }
            // Features of mixed attribute classes are turned into utility features, so the tree
            // can group them by utility feature class.
            List<UtilityFeature> succeededList = UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures( features );
            features.Clear();
            foreach ( FeatureItem featureItem in classificationData.FailedFeatureItems )
            {
                features.Add( featureItem.Feature );
            }
            List<UtilityFeature> failedList = UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures( features );

            UtilityFeatureExplorerData utilityData = new UtilityFeatureExplorerData( true );
            utilityData.RootNodeText = Properties.Resources.ClassificationWorkflowResultTreeRootNode;
            utilityData.ShowCategories = true;

            // Features are grouped by class, and the classes are ordered by caption; within a
            // class, features keep the order in which classification recorded them.
            MultiHashMap<UtilityFeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>> successUtilityFeaturesByClass = GetMultiHashMapFromList( succeededList );
            List<UtilityFeatureClass> sortedUtilityFeatures = new List<UtilityFeatureClass>( successUtilityFeaturesByClass.Keys );
            // Ordinal comparison orders by character code, so a caption such as "Zone" sorts
            // before "manhole".
            sortedUtilityFeatures.Sort( ( x, y ) => String.Compare( x.AttrFeatureClass.Caption, y.AttrFeatureClass.Caption, System.StringComparison.Ordinal ) );
            List<UtilityFeatureExplorerContainer> succeededFeaturesSorted = new List<UtilityFeatureExplorerContainer>();
            foreach ( UtilityFeatureClass ufc in sortedUtilityFeatures )
            {
                foreach ( UtilityFeatureExplorerContainer ufec in successUtilityFeaturesByClass[ufc] )
                {
                    succeededFeaturesSorted.Add( ufec );
                }
            }
            UtilityFeatureExplorerCategory succeededUtilityCategory = new UtilityFeatureExplorerCategory( succeededFeaturesSorted, Properties.Resources.ClassificationWorkflowResultTreeItemSucceeded );
            utilityData.CategoryList.Add( succeededUtilityCategory );

            MultiHashMap<UtilityFeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>> failedUtilityFeaturesByClass = GetMultiHashMapFromList( failedList );
            List<UtilityFeatureClass> failedUtilityFeaturesFlyInRecords = new List<UtilityFeatureClass>( failedUtilityFeaturesByClass.Keys );
            failedUtilityFeaturesFlyInRecords.Sort( ( x, y ) => String.Compare( x.AttrFeatureClass.Caption, y.AttrFeatureClass.Caption, System.StringComparison.Ordinal ) );
            List<UtilityFeatureExplorerContainer> failedFeaturesSorted = new List<UtilityFeatureExplorerContainer>();
            foreach ( UtilityFeatureClass fr in failedUtilityFeaturesFlyInRecords )
            {
                foreach ( UtilityFeatureExplorerContainer ufec in failedUtilityFeaturesByClass[fr] )
                {
                    failedFeaturesSorted.Add( ufec );
                }
            }
            UtilityFeatureExplorerCategory failedUtilityCategory = new UtilityFeatureExplorerCategory( failedFeaturesSorted, Properties.Resources.ClassificationWorkflowResultTreeItemFailed );
            utilityData.CategoryList.Add( failedUtilityCategory );

            // The result container only offers Close, and ContainerClosed finishes the post phase
            // when the user presses it.
            IWorkflowContainer container = WorkflowContainerFactory.Create( WorkflowSupport, ContainerButtons.Close, Properties.Resources.ModuleName, false );
            FeatureExplorerUtilityData fedata = new FeatureExplorerUtilityData( WorkflowSupport, "FeatureExplorerData", utilityData );
            // Automatic highlighting is turned off, so the map does not react until the user acts
            // on a node.
            fedata.AutoHighlight = false;
            IWorkflowUserControl ctrl = WorkflowUserControlFactory.Create( fedata );
            container.AddUserControl( ctrl );
            return container;
        }

        /// <summary>
        /// Wraps each utility feature in an explorer container and appends it under its
        /// UtilityFeatureClass key. With the collecting list manipulator, several features of one
        /// class build up in one list, and duplicates are kept.
        /// </summary>
        [NotNull]
        private static MultiHashMap<UtilityFeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>> GetMultiHashMapFromList( [ItemNotNull] [NotNull] IEnumerable<UtilityFeature> features )
        {
            MultiHashMap<UtilityFeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>> map =
                new MultiHashMap<UtilityFeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>>( EqualityComparers.DefaultEqualityComparer<UtilityFeatureClass>.Instance, ContainerManipulators.CollectingListManipulator<UtilityFeatureExplorerContainer>.Instance );

            foreach ( UtilityFeature ef in features )
            {
                UtilityFeatureExplorerContainer c = new UtilityFeatureExplorerContainer( ef );
                map.PutValue( ef.UtilityFeatureClass, c );
            }

            return map;
        }

        /// <summary>
        /// A RegistryException that reaches the framework, meaning one thrown outside the catch
        /// around GetDefaultClassifier, is reported with a message about a missing classification
        /// model or default, and counts as handled. Every other exception returns false and is left
        /// to the caller.
        /// </summary>
        public override bool HandleException( [NotNull] System.Exception ex )
        {
            if ( ex is RegistryException )
            {
                WorkflowSupport.ShowExceptionMessageBox( Properties.Resources.ErrorTextRequiredClassificationModelOrDefaultNotFound, Properties.Resources.ModuleName );
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
