/*
 * Builds and manages a feature-explorer tree that shows the outcome of validating imported
 * wastewater inspection data. ValidateData first creates a root holding four main categories:
 * invalid, valid, ignored errors and length-check errors. It then reads each inspection collection
 * through a background prefetcher, runs the contract's or the default validator on every manhole
 * and section observation, and sorts the resulting feature and observation nodes into those
 * categories. Explorer actions let the user ignore, unignore or delete errors; they rewrite the
 * ignored-error list stored on observations and move cloned node paths between categories. The
 * getters read the built tree, so they need a prior ValidateData call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Common.FeatureExplorer;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// The nested node classes below form the tree this controller shows. Observation data flows
    /// from the Import through the validators into those nodes, and every count and feature list
    /// this class returns is read back from the same nodes. The tree is therefore the only record
    /// of the validation results.
    /// </summary>
    internal class DataValidationController : UniversalController
    {
        // dummy result actions
        [NotNull] private const string actionIdIgnoreError = "WW_VALIDATE_DATA_ACT_IGNORE_ERROR";
        [NotNull] private const string actionIdUnignoreError = "WW_VALIDATE_DATA_ACT_UNIGNORE_ERROR";
        [NotNull] private const string actionIdDeleteFeature = "WW_VALIDATE_DATA_ACT_DELETE_FEATURE";
        [NotNull] private const string actionIdRefresh = "WW_VALIDATE_DATA_ACT_REFRESH";

        [NotNull] [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need static constructor chain to initialize image names.")]
        private static readonly string imageNameForNodeValidFeatures = IconNames.Checked.ToString();

        /// <summary>
        /// The ignored-errors node and the ignore action share one icon, and the invalid node and
        /// the unignore action share another. A category and the action that moves errors into it
        /// therefore look alike.
        /// </summary>
        [NotNull] private static readonly string imageNameForNodeIgnoredErrors = IconNames.RepairInvalidPhases_Alert_.ToString();

        [NotNull] [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need static constructor chain to initialize image names.")]
        private static readonly string imageNameForNodeInvalidFeatures = IconNames.DeleteJob.ToString();

        [NotNull]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need static constructor chain to initialize image names.")]
        private static readonly string imageNameForActionIgnoreError = IconNames.RepairInvalidPhases_Alert_.ToString();

        [NotNull]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need static constructor chain to initialize image names.")]
        private static readonly string imageNameForActionUnignoreError = IconNames.DeleteJob.ToString();

        [NotNull]
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Need static constructor chain to initialize image names.")]
        private static readonly string imageNameForActionRefresh = IconNames.ApplyState.ToString();

#pragma warning disable SA1401
        /// <summary>
        /// Receives warnings when no default classifier or validator is registered, plus the
        /// messages about skipped length checks and missing inspection lengths.
        /// </summary>
        [NotNull] private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
#pragma warning restore SA1401

        /// <summary>
        /// Source of the inspection collections read by CreateSubNodes; its feature cache is
        /// cleared at the start of every validation run.
        /// </summary>
        [NotNull] private readonly WasteWater.API.Import import;
        /// <summary>
        /// Compares with the current culture ignoring case, so a message raised for many
        /// inspections is stored once. Cleared at the start of every CreateSubNodes run.
        /// </summary>
        [NotNull] private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> warningsOccurred = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Same comparison as the warnings set; it holds messages for inspections that could not be
        /// validated or length-checked at all.
        /// </summary>
        [NotNull] private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> errorsOccurred = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Features to match, keyed by feature FID. The same map object is handed to every
        /// validator, prefetcher and geometry creator, so they all see the matched features instead
        /// of the stored ones. It is empty until SetDataMatching fills it.
        /// </summary>
        [NotNull] private readonly HashMap<long, IFeatureToMatch> dataMatchingFeatureMap;
        /// <summary>
        /// Invoked as-is by the refresh action; this class does not rebuild the tree on refresh
        /// itself.
        /// </summary>
        [NotNull] private readonly System.Action refreshDelegate;

        /// <summary>
        /// The four main categories are created by CreateMainNodes and stay null until ValidateData
        /// runs, which the getters and the action callbacks depend on.
        /// </summary>
        private DataValidationCategoryNodeInformation errorNode;
        private DataValidationCategoryNodeInformation validNode;
        private DataValidationCategoryNodeInformation ignoredErrorsNode;
        private DataValidationCategoryNodeInformation lengthCheckNode;

#pragma warning disable SA1202
        /// <summary>
        /// The document is forwarded to the base controller. The data-matching map starts empty, so
        /// until SetDataMatching fills it the prefetcher loads every section and geometry feature
        /// from its feature class.
        /// </summary>
        public DataValidationController(
            [NotNull] Import import,
            [NotNull] Document document,
            [NotNull] FeatureExplorerUserControl featureExplorer,
            [NotNull] System.Action refreshDelegate)
#pragma warning restore SA1202
            : base(document, featureExplorer)
        {
            if (import == null)
            {
                throw new ArgumentNullException("import");
            }

            if (featureExplorer == null)
            {
                throw new ArgumentNullException("featureExplorer");
            }

            if (refreshDelegate == null)
            {
                throw new ArgumentNullException("refreshDelegate");
            }

            this.import = import;
            this.refreshDelegate = refreshDelegate;
            this.dataMatchingFeatureMap = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
        }

        protected override int? PreferredNodeImageSize
        {
            get
            {
                return 14;
            }
        }

        /// <summary>
        /// Sorts siblings by category Order and then by text, which keeps the four main categories
        /// in the order CreateMainNodes assigned them.
        /// </summary>
        public override IComparer<INodeInformation> NodeComparer
        {
            get
            {
                return ValidationNodeComparer.Instance;
            }
        }

        /// <summary>
        /// Returns the live internal set rather than a copy, so its content changes on the next
        /// ValidateData run.
        /// </summary>
        [NotNull]
        internal IEnumerable<string> WarningsOccurred
        {
            get
            {
                return this.warningsOccurred;
            }
        }

        [NotNull]
        internal IEnumerable<string> ErrorsOccurred
        {
            get
            {
                return this.errorsOccurred;
            }
        }

        /// <summary>
        /// True once SetDataMatching has stored at least one feature; a DataMatching with no
        /// features leaves it false.
        /// </summary>
        internal bool IsDataMatchingSet
        {
            get
            {
                return this.dataMatchingFeatureMap.Count != 0;
            }
        }

        internal void ClearDataMatching()
        {
            this.dataMatchingFeatureMap.Clear();
        }

        /// <summary>
        /// Replaces the whole map content with the given matching, keyed by each matched feature's
        /// FID. The new content takes effect on the next ValidateData run, because that run hands
        /// this same map to the validators and prefetchers.
        /// </summary>
        internal void SetDataMatching([NotNull] DataMatching.DataMatching dataMatching)
        {
            if (dataMatching == null)
            {
                throw new ArgumentNullException("dataMatching");
            }

            this.dataMatchingFeatureMap.Clear();
            foreach (IFeatureToMatch featureToMatch in dataMatching.FeaturesToMatch)
            {
                this.dataMatchingFeatureMap.Put(featureToMatch.Feature.FID, featureToMatch);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from scratch on every call; nodes and ignore/unignore moves from
        /// an earlier run are discarded.
        /// </summary>
        internal void ValidateData([NotNull] IStatusDisplay status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            // The main nodes must exist first, because CreateSubNodes attaches its results to the
            // category fields assigned here.
            this.CreateMainNodes();
            this.CreateSubNodes(status);
        }

        /// <summary>
        /// Collects the manholes and sections listed under the valid node. Feature nodes there have
        /// no observation children, so each contributes only its own feature. The result is only
        /// meaningful after ValidateData.
        /// </summary>
        [NotNull]
        internal ICollection<Feature> GetValidFeatures()
        {
            List<Feature> list = new List<Feature>();
            this.validNode.GetFeatures(list);
            return list;
        }

        /// <summary>
        /// Main feature nodes add their own feature while observation nodes add none. The list
        /// therefore holds the manholes and sections whose errors were ignored, once for every
        /// ignored error category they appear under.
        /// </summary>
        [NotNull]
        internal ICollection<Feature> GetIgnoredFeaturesWithErrors()
        {
            List<Feature> list = new List<Feature>();
            this.ignoredErrorsNode.GetFeatures(list);
            return list;
        }

        /// <summary>
        /// Keys are the Text of each error category, that is the caption already formatted with its
        /// count through CategoryNodeTemplate. Values are the main features listed below it.
        /// Length-check categories are included, and for them the values are section inspections.
        /// </summary>
        [NotNull]
        internal MultiHashMap<string, Feature, List<Feature>> GetErrorFeaturesGroupedByErrorType()
        {
            MultiHashMap<string, Feature, List<Feature>> map = new MultiHashMap<string, Feature, List<Feature>>(ContainerManipulators.ListManipulator<Feature>.Instance);
            this.errorNode.GetErrorFeatures(map);
            this.lengthCheckNode.GetErrorFeatures(map);
            return map;
        }

        /// <summary>
        /// Counts observation nodes, not distinct observations. An observation that failed two
        /// checks sits under two error categories and counts twice.
        /// </summary>
        internal int GetErrorCount()
        {
            List<Observation> list = new List<Observation>();
            this.errorNode.GetObservations(list);
            return list.Count;
        }

        /// <summary>
        /// Counts the pairs gathered from the length-check subtree. Its feature nodes are section
        /// inspections without children, so each adds exactly its own pair.
        /// </summary>
        internal int GetLengthErrorCount()
        {
            List<FcFidPair> list = new List<FcFidPair>();
            ((NodeInformation)this.lengthCheckNode).GetFcFidPairs(list);
            return list.Count;
        }

        /// <summary>
        /// Counts observation nodes under the ignored-errors category, with the same double
        /// counting as GetErrorCount when one observation has several ignored errors.
        /// </summary>
        internal int GetWarningCount()
        {
            List<Observation> list = new List<Observation>();
            this.ignoredErrorsNode.GetObservations(list);
            return list.Count;
        }

        /// <summary>
        /// Starts from the base controller's actions, swaps the generic delete for one that deletes
        /// observations, and adds ignore, unignore and refresh.
        /// </summary>
        [NotNull]
        public override IList<UniversalAction> CreateActions()
        {
            IList<UniversalAction> list = base.CreateActions();

            string toolbarImageNameOfDelete = null;
            // Removes the base delete action but keeps its toolbar image so the replacement delete
            // action looks the same; the loop stops at the first match.
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i].Key == "TB_ACT_DELETE")
                {
                    toolbarImageNameOfDelete = list[i].ToolbarImageName;
                    list.RemoveAt(i);
                    break;
                }
            }

            // Ignore and unignore are wired to adapt callbacks that limit them to selections
            // inside the invalid and ignored categories respectively.
            list.Add(new UniversalAction(
                actionIdIgnoreError,
                Resources.ActionTextIgnoreValidationErrors,
                Resources.ActionTextIgnoreValidationErrors,
                imageNameForActionIgnoreError,
                false,
                this.AdaptIgnoreErrorToSelection,
                this.ExecuteIgnoreError));

            list.Add(new UniversalAction(
                actionIdUnignoreError,
                Resources.ActionTextUnignoreValidationErrors,
                Resources.ActionTextUnignoreValidationErrors,
                imageNameForActionUnignoreError,
                false,
                this.AdaptUnignoreErrorToSelection,
                this.ExecuteUnignoreError));

            // Uses the image taken from the removed base delete action; it stays null if the base
            // list had no TB_ACT_DELETE entry.
            list.Add(new UniversalAction(
                actionIdDeleteFeature,
                Resources.ActionTextDeleteObservationsFromDocument,
                Resources.ActionTextDeleteObservationsFromDocument,
                toolbarImageNameOfDelete,
                false,
                this.AdaptDeleteFeatureToSelection,
                this.ExecuteDeleteFeature));

            // Unlike the other three actions it passes no adapt callback, so nothing here disables
            // it according to the selection.
            list.Add(new UniversalAction(
                actionIdRefresh,
                Resources.ActionTextRefreshValidationData,
                Resources.ActionTextRefreshValidationData,
                imageNameForActionRefresh,
                true,
                null,
                this.ExecuteRefresh));

            return list;
        }

        /// <summary>
        /// Ignore is offered only for nodes that sit inside the invalid-features category and have
        /// observations below them.
        /// </summary>
        private void AdaptIgnoreErrorToSelection([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            AdaptToSelection(controller, action, this.errorNode);
        }

        /// <summary>
        /// The selection must be a validation node, which the adapt callback checks before enabling
        /// this action. The ignored errors are written to the observations while the selected nodes
        /// still hang under their error category, because the observation nodes find the error
        /// description through their ParentNode chain. Only then is the path cloned into the
        /// ignored category, and the explorer refreshed last.
        /// </summary>
        private void ExecuteIgnoreError([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            IValidationNode node = (IValidationNode)controller.Selected;
            node.UpdateIgnoredErrorsOnObservation(true);
            this.MoveNode(node, this.errorNode, this.ignoredErrorsNode);
            this.RefreshExplorer();
        }

        /// <summary>
        /// Unignore is offered only inside the ignored-errors category.
        /// </summary>
        private void AdaptUnignoreErrorToSelection([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            AdaptToSelection(controller, action, this.ignoredErrorsNode);
        }

        /// <summary>
        /// Mirrors ExecuteIgnoreError: the error descriptions are first removed from each
        /// observation's ignored list, then the path is moved back to the invalid category.
        /// </summary>
        private void ExecuteUnignoreError([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            IValidationNode node = (IValidationNode)controller.Selected;
            node.UpdateIgnoredErrorsOnObservation(false);
            this.MoveNode(node, this.ignoredErrorsNode, this.errorNode);
            this.RefreshExplorer();
        }

        /// <summary>
        /// Delete is offered in both error categories but not under the valid or length-check
        /// nodes, whose feature nodes carry no observations anyway.
        /// </summary>
        private void AdaptDeleteFeatureToSelection([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            AdaptToSelection(controller, action, this.errorNode, this.ignoredErrorsNode);
        }

        /// <summary>
        /// Works on any validation node, from a whole category down to a single observation, by
        /// collecting every observation below it.
        /// </summary>
        private void ExecuteDeleteFeature([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            INodeInformation node = controller.Selected;
            IValidationNode valNode = node as IValidationNode;
            if (valNode != null)
            {
                List<Observation> observations = new List<Observation>();
                valNode.GetObservations(observations);
                // Only observation features are deleted. The manholes and sections they hang under
                // stay, because main feature nodes never add themselves to GetObservations.
                List<FcFidPair> fcFidPairs = observations.ConvertAll(observation => observation.Feature).ToFcFidList();
                // The base confirmation calls ExecuteDeleteFeaturesConfirmed with the same node
                // and pairs once the user agrees; otherwise nothing is deleted.
                ConfirmDelete(node, fcFidPairs, this.ExecuteDeleteFeaturesConfirmed);
            }
        }

        /// <summary>
        /// Runs after confirmation: database deletion first, then tree cleanup, then the explorer
        /// refresh.
        /// </summary>
        private void ExecuteDeleteFeaturesConfirmed([NotNull] INodeInformation selectedNode, [NotNull] IList<FcFidPair> fcFidPairs)
        {
            // Groups the pairs by feature class so each class gets a single DeleteFeatures call
            // with all of its FIDs.
            IDictionary<FeatureClass, ICollection<long>> dictionary = fcFidPairs.ToFcFidMap();
            foreach (FeatureClass fc in dictionary.Keys)
            {
                ICollection<long> fids = dictionary[fc];
                fc.DeleteFeatures(fids);
            }

            // Removes the deleted node and any ancestors it leaves empty, so no feature or error
            // category node is left without observations.
            this.RemoveObservationNodes((IValidationNode)selectedNode);

            this.RefreshExplorer();
        }

        private void ExecuteRefresh([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            this.refreshDelegate();
        }

        /// <summary>
        /// Enables the action only when the selection is a validation node whose nearest main
        /// category is one of those given and whose subtree has observations. Example: with the
        /// invalid and ignored categories given, an observation under invalid → feature → error
        /// category is enabled, while a length-check feature node is disabled. Selecting the root
        /// or a non-validation node also disables it.
        /// </summary>
        private static void AdaptToSelection(
            [NotNull] UniversalController controller,
            [NotNull] UniversalAction action,
            [NotNull] params DataValidationCategoryNodeInformation[] mainCategoryNodes)
        {
            if (mainCategoryNodes == null)
            {
                throw new ArgumentNullException("mainCategoryNodes");
            }

            IValidationNode node = controller.Selected as IValidationNode;
            if (node == null)
            {
                action.Enabled = false;
                return;
            }

            // GetMainCategoryNode returns null for the root node, because the root has no parent,
            // so the root never matches any of the given categories.
            DataValidationCategoryNodeInformation mainNode = GetMainCategoryNode(node);
            foreach (DataValidationCategoryNodeInformation mainCategoryNode in mainCategoryNodes)
            {
                if (mainCategoryNode == mainNode)
                {
                    action.Enabled = node.HasObservations();
                    return;
                }
            }

            // otherwise
            action.Enabled = false;
        }

        /// <summary>
        /// Creates a fresh root with four main categories and replaces whatever the explorer showed
        /// before. Order values 1 to 4 drive ValidationNodeComparer, so the categories appear as
        /// invalid, valid, ignored and length-check.
        /// </summary>
        private void CreateMainNodes()
        {
            // Clearing first prevents a second ValidateData run from adding a second root beside
            // the old one.
            this.Nodes.Clear();

            // Root with order 0 and no observation count in its text; being parentless is what
            // GetMainCategoryNode uses to recognise it.
            DataValidationCategoryNodeInformation rootNode = new DataValidationCategoryNodeInformation(
                Resources.FeatureExplorerNodeInspectedFeatures,
                0,
                false,
                null);
            IList<INodeInformation> rootSubnodes = rootNode.GetSubnodes();

            // Invalid and ignored categories show observation counts in their text through the
            // showObservationCountDisplay flag, which is recomputed from the subtree each time
            // Text is read.
            this.errorNode = new DataValidationCategoryNodeInformation(
                Resources.FeatureExplorerNodeInvalidFeatures,
                1,
                true,
                rootNode,
                imageNameForNodeInvalidFeatures);
            rootSubnodes.Add(this.errorNode);

            this.validNode = new DataValidationCategoryNodeInformation(
                Resources.FeatureExplorerNodeValidFeatures,
                2,
                false,
                rootNode,
                imageNameForNodeValidFeatures);
            // The valid and length-check categories leave the flag off and use the base
            // CountDisplay setting instead: children for valid features, FcFid pairs for length
            // errors.
            this.validNode.CountDisplay = CategoryNodeInformation.CountDisplayType.Children;
            rootSubnodes.Add(this.validNode);

            this.ignoredErrorsNode = new DataValidationCategoryNodeInformation(
                Resources.FeatureExplorerNodeIgnoredErrors,
                3,
                true,
                rootNode,
                imageNameForNodeIgnoredErrors);
            rootSubnodes.Add(this.ignoredErrorsNode);

            this.lengthCheckNode = new DataValidationCategoryNodeInformation(
                Resources.FeatureExplorerNodeLengthCheckErrors,
                4,
                false,
                rootNode,
                imageNameForNodeInvalidFeatures);
            this.lengthCheckNode.CountDisplay = CategoryNodeInformation.CountDisplayType.FcFidPairs;
            rootSubnodes.Add(this.lengthCheckNode);

            this.Nodes.Add(rootNode);
        }

        /// <summary>
        /// Validates every inspection of every collection in the import and fills the four main
        /// categories. Results are first collected in detached lists so that features found invalid
        /// in any inspection can be excluded from the valid list at the end. Each inspection is
        /// validated with its contract's validator and classifier, falling back to the registered
        /// defaults with a warning.
        /// </summary>
        private void CreateSubNodes([NotNull] IStatusDisplay status)
        {
            this.warningsOccurred.Clear();
            this.errorsOccurred.Clear();
            this.import.ClearFeatureCache();

            // With no collections the categories stay empty, and the progress display is left
            // untouched.
            if (this.import.InspectionCollections.Count == 0)
            {
                return;
            }

            status.Status = Resources.ProgressTextDataValidation;
            // One equally weighted progress task per collection; each collection then gets a
            // nested sequence with one task per inspection.
            StatusDisplaySequence sequence = new StatusDisplaySequence(status);
            sequence.AddEqualWeighedTasks(this.import.InspectionCollections.Count, 1d);
            sequence.Maximum = 100;

            // Options are read once per run; they gate the length check and supply its tolerance
            // and minimum section length.
            WasteWaterOptions options = new WasteWaterOptions(this.Document.Connection);

            // Nodes built here have no parent yet; AddSubNodes sets the parents when the lists are
            // attached at the end.
            List<DataValidationMainFeatureNodeInformation> validFeatureNodes = new List<DataValidationMainFeatureNodeInformation>();
            List<DataValidationErrorCategoryNodeInformation> invalidFeatureNodes = new List<DataValidationErrorCategoryNodeInformation>();
            List<DataValidationErrorCategoryNodeInformation> ignoredFeatureNodes = new List<DataValidationErrorCategoryNodeInformation>();
            List<DataValidationErrorCategoryNodeInformation> invalidLengthNodes = new List<DataValidationErrorCategoryNodeInformation>();

            IClassifier defaultClassifier = null;
            IDataValidator defaultValidator = null;

            // A missing default classifier is not fatal: it only matters for inspections whose
            // contract gives none, and then only the length check is affected.
            try
            {
                defaultClassifier = ClassificationRegistry.GetDefaultClassifier(this.Document.Connection);
            }
            catch (RegistryException ex)
            {
                logger.Warn("No default classifier can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.", ex);
            }

            // A missing default validator is not fatal here either, but any inspection without its
            // own validator is then skipped with an error.
            try
            {
                defaultValidator = ClassificationRegistry.GetDefaultDataValidator(this.Document.Connection);
            }
            catch (RegistryException ex)
            {
                logger.Warn("No default validator can be found. It can be selected in the options. It is used as a fallback if a feature is not related to an inspection contract.", ex);
            }

            foreach (WasteWater.API.InspectionData inspectionCollection in this.import.InspectionCollections)
            {
                sequence.NextTask();
                StatusDisplaySequence inspectionSequence = new StatusDisplaySequence(sequence);
                inspectionSequence.AddEqualWeighedTasks(inspectionCollection.Inspections.Count, 1d);

                // Disposing the prefetcher joins its worker and rethrows any worker failure, so a
                // failed background read surfaces here at the latest at the end of the block.
                using (InspectionFeaturesPrefetcher prefetcher = new InspectionFeaturesPrefetcher(inspectionCollection, this.dataMatchingFeatureMap))
                {
                    // Tracks inspection groups already length-checked within this collection; the
                    // set is recreated per collection.
                    Autodesk.Map.IM.Collections.Generic.HashSet<long> processedInspectionGroups =
                        new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

                    foreach (WasteWater.API.Inspection inspection in prefetcher.GetInspections())
                    {
                        inspectionSequence.NextTask();

                        IDataValidator validator = null;
                        IClassifier classifier = null;

                        // A missing contract only adds a warning; validation still proceeds with
                        // the default validator and classifier when they exist.
                        WasteWater.API.Contract contract = inspectionCollection.GetInspectionContract(inspection);
                        if (contract != null)
                        {
                            validator = contract.GetDataValidatorToUse();
                            classifier = contract.GetClassifierToUse();
                        }
                        else
                        {
                            this.warningsOccurred.Put(string.Format(
                                Resources.WarningMessageNoContractFoundForInspectionCollectionAndInpsection,
                                inspectionCollection.Feature.GetStringForUser(),
                                inspection.Feature.GetStringForUser()));
                        }

                        // Both sets ignore case, so the fallback warning is recorded once however
                        // many inspections use the default.
                        if (validator == null)
                        {
                            if (defaultValidator != null)
                            {
                                this.warningsOccurred.Put(Resources.WizardWarningDefaultClassificationModelUsedInsteadOfSpecific);
                                validator = defaultValidator;
                            }
                            else
                            {
                                this.errorsOccurred.Put(Resources.ErrorMessageNoValidationAlgorithmFoundForInspection);
                                // Skips this inspection entirely: no validation, no nodes and no
                                // length check.
                                continue;
                            }
                        }

                        // Unlike the validator, a missing classifier does not skip the inspection;
                        // it only stops the length check later on.
                        if (classifier == null && defaultClassifier != null)
                        {
                            this.warningsOccurred.Put(Resources.WizardWarningDefaultClassificationModelUsedInsteadOfSpecific);
                            classifier = defaultClassifier;
                        }

                        // Each validator sees the current matching map, so observations are
                        // checked against matched features where they exist.
                        validator.FidToFeatureToMatch = this.dataMatchingFeatureMap;

                        // Manhole inspections validate their observations against the single
                        // manhole; an inspection without a manhole produces no nodes at all.
                        WasteWater.API.ManholeInspection manholeInspection = inspection as WasteWater.API.ManholeInspection;
                        if (manholeInspection != null)
                        {
                            WasteWater.API.Manhole manhole = manholeInspection.Manhole;
                            if (manhole != null)
                            {
                                ValidateObservationsAndCreateNodes<WasteWater.API.ManholeObservation>(
                                    validator,
                                    manholeInspection.ManholeObservations,
                                    manhole,
                                    validFeatureNodes,
                                    invalidFeatureNodes,
                                    ignoredFeatureNodes);
                            }
                        }
                        else
                        {
                            WasteWater.API.SectionInspection sectionInspection = inspection as WasteWater.API.SectionInspection;
                            if (sectionInspection != null)
                            {
                                // The same observation collection is validated once for each
                                // section, so an inspection spanning two sections places its
                                // observations under both section nodes.
                                foreach (WasteWater.API.Section section in sectionInspection.Sections)
                                {
                                    ValidateObservationsAndCreateNodes<WasteWater.API.SectionObservation>(
                                        validator,
                                        sectionInspection.SectionObservations,
                                        section,
                                        validFeatureNodes,
                                        invalidFeatureNodes,
                                        ignoredFeatureNodes);
                                }

                                // The length check only runs when the error-tolerance option is
                                // on, which also guarantees that CheckLengthOfSectionInspection
                                // receives a tolerance.
                                if (options.InspectionLengthCheckErrorToleranceEnabled)
                                {
                                    // Put returns false when the group is already in the set, so
                                    // only the first inspection of each group is length-checked;
                                    // inspections without a group are always checked.
                                    if (inspection.InspectionGroup.HasValue && !processedInspectionGroups.Put(inspection.InspectionGroup.Value))
                                    {
                                        logger.InfoFormat(
                                            "Skip length check for inspection '{0}' since the inspection group '{1}' is already processed.",
                                            inspection.Feature.GetStringForUser(),
                                            inspection.InspectionGroup.Value);
                                        continue;
                                    }

                                    // The classifier is needed to build section geometry for the
                                    // length comparison.
                                    if (classifier != null)
                                    {
                                        this.CheckLengthOfSectionInspection(sectionInspection, classifier, options, invalidLengthNodes);
                                    }
                                    else
                                    {
                                        this.errorsOccurred.Put(Resources.ErrorMessageNoClassificationModelFoundForInspection);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // FIDs of every main feature that landed in an invalid or ignored error category in
            // any inspection of this run.
            IEnumerable<long> errorFids = (from errorCategoryNode in invalidFeatureNodes.Concat(ignoredFeatureNodes)
                                           let errorFeatureNodes = errorCategoryNode.GetSubnodes()
                                           from DataValidationMainFeatureNodeInformation errorFeatureNode in errorFeatureNodes
                                           select errorFeatureNode.Feature.FID).Distinct();

            // A feature valid in one inspection but erroneous in another is dropped from the valid
            // list. Example: section FID 7 is valid under inspection A but has an observation
            // error under inspection B, so it shows only under the error category.
            IEnumerable<DataValidationMainFeatureNodeInformation> validNodes =
                validFeatureNodes.Where(node => !errorFids.Contains(node.Feature.FID));

            // Attaching sets each node's ParentNode to its category, which the action callbacks
            // rely on when walking up the tree.
            AddSubNodes(this.validNode, validNodes);
            AddSubNodes(this.errorNode, invalidFeatureNodes);
            AddSubNodes(this.ignoredErrorsNode, ignoredFeatureNodes);
            AddSubNodes(this.lengthCheckNode, invalidLengthNodes);

            // Completes the progress bar even when inspections were skipped.
            sequence.Value = sequence.Maximum;
        }

        /// <summary>
        /// Validates each observation, rewrites its stored ignored errors so they keep only errors
        /// that still occur, and builds nodes for the main feature. A feature whose observations
        /// all pass gets a single valid node. Otherwise a chain error category → feature →
        /// observation is built for every error, placed in the ignored list when the observation
        /// has that error ignored and in the invalid list otherwise.
        /// </summary>
        private static void ValidateObservationsAndCreateNodes<T>(
            [NotNull] IDataValidator validator,
            [NotNull] IEnumerable<T> observations,
            [NotNull] IFeatureItem mainFeature,
            [NotNull] ICollection<DataValidationMainFeatureNodeInformation> validFeatureNodes,
            [NotNull] ICollection<DataValidationErrorCategoryNodeInformation> invalidFeatureNodes,
            [NotNull] ICollection<DataValidationErrorCategoryNodeInformation> ignoredFeaturesNodes)
            where T : Observation
        {
            // Groups observations by error message; an observation with two errors is listed under
            // both keys.
            MultiHashMap<string, Observation, List<Observation>> observationsByError = new MultiHashMap<string, Observation, List<Observation>>(
                StringComparer.CurrentCulture,
                ContainerManipulators.CollectingListManipulator<Observation>.Instance);

            // An empty observation collection leaves this true, so a feature without observations
            // counts as valid.
            bool allValid = true;
            foreach (T observation in observations)
            {
                List<string> errors = new List<string>();
                // The ignored-errors value before this run, used below to persist the observation
                // only when it actually changed.
                string previousIgnoredErrors = observation.IgnoredErrors;

                if (validator.ValidateObservation(observation, errors))
                {
                    // A passing observation keeps no ignored errors, so an error ignored earlier
                    // but fixed since is forgotten.
                    observation.ClearIgnoredErrors();
                }
                else
                {
                    allValid = false;

                    // Example: the observation had errors A and B ignored and now fails with A and
                    // C. stillIgnored becomes [A], the stored list is reset to A alone, A goes to
                    // the ignored category and C to the invalid one.
                    List<string> stillIgnoredErrors = new List<string>();
                    foreach (string error in errors)
                    {
                        observationsByError.PutValue(error, observation);
                        if (observation.ContainsIgnoredError(error))
                        {
                            stillIgnoredErrors.Add(error);
                        }
                    }

                    observation.ClearIgnoredErrors();
                    foreach (string error in stillIgnoredErrors)
                    {
                        observation.AddIgnoredError(error);
                    }
                }

                // Ordinal comparison of the stored values: the observation is written back only
                // when its ignored errors changed.
                if (!string.Equals(previousIgnoredErrors, observation.IgnoredErrors, StringComparison.Ordinal))
                {
                    observation.Update();
                }

                // The feature cache is cleared after each observation, once its validation and
                // ignored errors are settled.
                observation.ClearFeatureCache();
            }

            // Several inspections can yield the same valid feature; the FID lookup keeps one valid
            // node per feature.
            if (allValid)
            {
                DataValidationMainFeatureNodeInformation featureNode = validFeatureNodes.FirstOrDefault(node => node.Feature.FID == mainFeature.FID);
                if (featureNode == null)
                {
                    featureNode = new DataValidationMainFeatureNodeInformation(mainFeature, null);
                    validFeatureNodes.Add(featureNode);
                }
            }
            else
            {
                foreach (string error in observationsByError.Keys)
                {
                    ICollection<Observation> errorObservations = observationsByError[error];
                    foreach (Observation observation in errorObservations)
                    {
                        // The choice is per error: the same observation can appear under an
                        // ignored category for one error and an invalid category for another.
                        ICollection<DataValidationErrorCategoryNodeInformation> targetNodes =
                            observation.ContainsIgnoredError(error) ? ignoredFeaturesNodes : invalidFeatureNodes;

                        // Reuses a category with the same caption from earlier features or
                        // inspections, so all observations with one message share a node.
                        DataValidationErrorCategoryNodeInformation errorCategoryNode = CreateOrGetErrorSpecificNode(error, targetNodes);
                        DataValidationMainFeatureNodeInformation featureNode = CreateOrGetFeatureItemNode(mainFeature, errorCategoryNode);
                        DataValidationObservationFeatureNodeInformation observationNode = new DataValidationObservationFeatureNodeInformation(observation, featureNode);
                        featureNode.GetSubnodes().Add(observationNode);
                    }
                }
            }

            // The main feature's cache is cleared once all of its observations are processed.
            mainFeature.ClearFeatureCache();
        }

        /// <summary>
        /// Compares the section length with the inspected length and adds a length error node for
        /// the section inspection when they differ by more than the configured tolerance. Missing
        /// or zero lengths are reported as their own error messages, while a missing section
        /// geometry or an inapplicable check produces no node.
        /// </summary>
        private void CheckLengthOfSectionInspection(
            [NotNull] WasteWater.API.SectionInspection sectionInspection,
            [NotNull] IClassifier classifier,
            [NotNull] WasteWaterOptions options,
            [NotNull] ICollection<DataValidationErrorCategoryNodeInformation> invalidLengthNodes)
        {
            SectionObservationGeometryCreator geometryCreator = new SectionObservationGeometryCreator(sectionInspection, classifier, this.dataMatchingFeatureMap);
            // Without section geometry no length can be compared, and no node or message is
            // produced.
            if (!geometryCreator.SectionGeometryAvailable)
            {
                return;
            }

            double? sectionLength;
            double? inspectionLength;
            bool? isLengthCheckApplicable;
            // A false return means the inspection carries no stored length; this is only logged,
            // not shown as an error node.
            if (!geometryCreator.GetSectionAndInspectionLengths(out sectionLength, out inspectionLength, out isLengthCheckApplicable))
            {
                logger.WarnFormat(
                    "No length is stored in the inspection feature '{0}'. Some wastewater exchange file formats do not provide a inspection length. Therefore no error is shown in the UI for this problem.",
                    sectionInspection.Feature.GetStringForUser());
                return;
            }

            // A null or zero section length is reported before the inspection length is checked,
            // so at most one length error node is added per inspection.
            if (!sectionLength.HasValue || sectionLength.Value == 0d)
            {
                CreateLengthErrorNode(sectionInspection, Resources.ErrorNoSectionLengthFound, invalidLengthNodes);
                return;
            }

            if (!inspectionLength.HasValue || inspectionLength.Value == 0d)
            {
                CreateLengthErrorNode(sectionInspection, Resources.ErrorNoInspectionLengthFound, invalidLengthNodes);
                return;
            }

            // Null or false both skip the tolerance comparison; only an explicit true continues.
            if (isLengthCheckApplicable != true)
            {
                return;
            }

            // Tolerance is configured as a percentage: an option value of 10 becomes 0.1 here.
            double? minSectionLength = options.InspectionLengthCheckMinSectionLengthEnabled
                ? options.InspectionLengthCheckMinSectionLength
                : (double?)null;
            double? errorTolerance = options.InspectionLengthCheckErrorToleranceEnabled
                ? options.InspectionLengthCheckErrorTolerance / 100d
                : (double?)null;

            // Example: section length 80 and inspection length 70 give 70/80 = 0.875, so the
            // deviation is 0.125. With tolerance 0.1 this is an error. An inspection of 88 gives a
            // deviation of exactly 0.1, which passes because the test is strictly greater.
            double deviation = System.Math.Abs(1d - (inspectionLength.Value / sectionLength.Value));
            if (errorTolerance.HasValue && deviation > errorTolerance.Value)
            {
                // A short section is spared: with a minimum of 100 enabled, the 80-long section
                // above produces no error node.
                if (!minSectionLength.HasValue || sectionLength.Value >= minSectionLength.Value)
                {
                    CreateLengthErrorNode(sectionInspection, Resources.ErrorInspectionLengthNotWithinTolerance, invalidLengthNodes);
                }
            }
        }

        /// <summary>
        /// Length errors reuse the error-category machinery, but their feature node is the section
        /// inspection itself and it has no observation children.
        /// </summary>
        private static void CreateLengthErrorNode(
            [NotNull] WasteWater.API.SectionInspection sectionInspection,
            [NotNull] string errorMessage,
            [NotNull] ICollection<DataValidationErrorCategoryNodeInformation> invalidLengthNodes)
        {
            DataValidationErrorCategoryNodeInformation errorCategoryNode = CreateOrGetErrorSpecificNode(errorMessage, invalidLengthNodes);
            // The count in the text is the number of inspection nodes, because there are no
            // observations to count.
            errorCategoryNode.ShowChildrenCountInText = true;
            CreateOrGetFeatureItemNode(sectionInspection, errorCategoryNode);
        }

        /// <summary>
        /// Sets ParentNode before inserting so the parent chain walked by GetMainCategoryNode,
        /// MoveNode and RemoveObservationNodes stays consistent with the subnode lists.
        /// </summary>
        private static void AddSubNodes<T>([NotNull] IValidationNode parentNode, [NotNull] IEnumerable<T> subNodes)
            where T : class, IValidationNode
        {
            IList<INodeInformation> parentSubnodes = parentNode.GetSubnodes();
            foreach (T subNode in subNodes)
            {
                subNode.ParentNode = parentNode;
                parentSubnodes.Add(subNode);
            }
        }

        /// <summary>
        /// Finds a category by caption with current-culture comparison, or creates and appends one.
        /// The new node has no parent until AddSubNodes or MergeNodesToTree attaches it.
        /// </summary>
        [NotNull]
        private static DataValidationErrorCategoryNodeInformation CreateOrGetErrorSpecificNode(
            [NotNull] string errorMessage,
            [NotNull] ICollection<DataValidationErrorCategoryNodeInformation> invalidFeatureNodes)
        {
            DataValidationErrorCategoryNodeInformation errorCategoryNode =
                invalidFeatureNodes.FirstOrDefault(node => node.CaptionEqualsTo(errorMessage, StringComparison.CurrentCulture));
            if (errorCategoryNode == null)
            {
                errorCategoryNode = new DataValidationErrorCategoryNodeInformation(errorMessage, null);
                invalidFeatureNodes.Add(errorCategoryNode);
            }

            return errorCategoryNode;
        }

        /// <summary>
        /// Returns the feature node for this FID under the given parent, creating it only if none
        /// exists, so each feature appears once per error category.
        /// </summary>
        [NotNull]
        private static DataValidationMainFeatureNodeInformation CreateOrGetFeatureItemNode(
            [NotNull] IFeatureItem feature,
            [NotNull] IValidationNode parentNode)
        {
            IList<INodeInformation> parentSubnodes = parentNode.GetSubnodes();

            DataValidationMainFeatureNodeInformation featureNode = null;
            foreach (INodeInformation subnode in parentSubnodes)
            {
                DataValidationMainFeatureNodeInformation candidate = subnode as DataValidationMainFeatureNodeInformation;
                if (candidate != null && candidate.Feature.FID == feature.FID)
                {
                    featureNode = candidate;
                    break;
                }
            }

            if (featureNode == null)
            {
                featureNode = new DataValidationMainFeatureNodeInformation(feature, parentNode);
                parentSubnodes.Add(featureNode);
            }

            return featureNode;
        }

        /// <summary>
        /// Returns the nearest ancestor-or-self that is a main category, or null for a parentless
        /// node such as the root. Error categories are a different class, so the walk passes over
        /// them.
        /// </summary>
        [CanBeNull]
        private static DataValidationCategoryNodeInformation GetMainCategoryNode([NotNull] IValidationNode node)
        {
            if (node.ParentNode == null)
            {
                return null;
            }

            if (node is DataValidationCategoryNodeInformation)
            {
                return (DataValidationCategoryNodeInformation)node;
            }

            // Stops at the first category node or at the topmost node; if that topmost node is not
            // a category, the cast yields null.
            IValidationNode currentNode = node.ParentNode;
            while (currentNode.ParentNode != null && !(currentNode is DataValidationCategoryNodeInformation))
            {
                currentNode = currentNode.ParentNode;
            }

            return currentNode as DataValidationCategoryNodeInformation;
        }

        /// <summary>
        /// Removes the node and climbs to remove any ancestor it would leave empty, stopping at
        /// main categories. Example: deleting the only observation under feature F, itself the only
        /// feature under error E, removes the whole E subtree. A main category is never removed
        /// itself; it only has its children cleared.
        /// </summary>
        private void RemoveObservationNodes([NotNull] IValidationNode node)
        {
            // A parent with one child would be left empty, so the parent is removed instead; the
            // recursion repeats this check one level higher.
            if (node.ParentNode != null && !(node.ParentNode is DataValidationCategoryNodeInformation))
            {
                IValidationNode parentNode = node.ParentNode;
                if (parentNode.GetSubnodes().Count <= 1)
                {
                    this.RemoveObservationNodes(parentNode);
                    return;
                }
            }

            // Reached when a main category itself is selected or when the climb ends at one: its
            // children go, the category stays.
            if (node is DataValidationCategoryNodeInformation)
            {
                if (node.HasSubnodes)
                {
                    node.GetSubnodes().Clear();
                }

                return;
            }

            // Hands the node to the inherited removal methods for both the visible tree and the
            // controller's node collection.
            this.RemoveNodeFromTree(node);
            this.RemoveNodeFromNodes(node);
        }

        /// <summary>
        /// Moves a node from one main category to another by cloning it together with its ancestor
        /// path and merging that path into the target. Example: moving observation O under feature
        /// F under error E clones O with its subnodes and shallow-clones F and E. The original is
        /// removed, and E' is merged into the target, reusing existing E or F nodes there.
        /// </summary>
        private void MoveNode(
            [NotNull] IValidationNode selectedNode,
            [NotNull] DataValidationCategoryNodeInformation oldMainCategoryNode,
            [NotNull] DataValidationCategoryNodeInformation newMainCategoryNode)
        {
            // Selecting the main category moves every child separately; iterating backwards keeps
            // indices valid while each move removes a child from this list.
            if (oldMainCategoryNode == selectedNode)
            {
                IList<INodeInformation> subnodes = selectedNode.GetSubnodes();
                for (int i = subnodes.Count - 1; i >= 0; --i)
                {
                    this.MoveNode((IValidationNode)subnodes[i], oldMainCategoryNode, newMainCategoryNode);
                }

                return;
            }

            IValidationNode currentNode = selectedNode;
            // Deep clone of the selection; its ancestors are cloned shallow below so siblings of
            // the selection stay where they are.
            IValidationNode clonedNode = currentNode.Clone(true);
            // Each step wraps the clone chain in a copy of the next ancestor until it reaches the
            // child of the old main category.
            while (currentNode.ParentNode != oldMainCategoryNode)
            {
                IValidationNode clonedParentNode = currentNode.ParentNode.Clone(false);
                AddSubNodes(clonedParentNode, new[] { clonedNode });
                currentNode = currentNode.ParentNode;
                clonedNode = clonedParentNode;
            }

            // The original is removed before merging; empty ancestors go with it through
            // RemoveObservationNodes.
            this.RemoveObservationNodes(selectedNode);
            MergeNodesToTree(newMainCategoryNode, new[] { clonedNode });
        }

        /// <summary>
        /// Merges by caption: a new node whose caption matches an existing child is descended into
        /// instead of added, so repeated moves do not create duplicate error categories or feature
        /// nodes.
        /// </summary>
        private static void MergeNodesToTree([NotNull] IValidationNode existingParentNode, [NotNull] IEnumerable<IValidationNode> newSubNodes)
        {
            foreach (IValidationNode newSubNode in newSubNodes)
            {
                // Matching uses Caption, not Text, so counts in the displayed text do not prevent
                // a match.
                IValidationNode similarNode = FindSimilarNode(existingParentNode, newSubNode);
                if (similarNode == null)
                {
                    AddSubNodes(existingParentNode, new[] { newSubNode });
                }
                else
                {
                    MergeNodesToTree(similarNode, newSubNode.GetSubnodes().Cast<IValidationNode>());
                }
            }
        }

        [CanBeNull]
        private static IValidationNode FindSimilarNode([NotNull] IValidationNode parentNode, [NotNull] IValidationNode childNodeToCheck)
        {
            return parentNode.GetSubnodes()
                .Cast<IValidationNode>()
                .FirstOrDefault(information => information.CaptionEqualsTo(childNodeToCheck, StringComparison.CurrentCulture));
        }

        /// <summary>
        /// Main category node, including the root. Order feeds the comparer, and the optional
        /// observation count is recomputed from the subtree each time Text is read.
        /// </summary>
        [DebuggerDisplay("Main Category: {Text}")]
        private class DataValidationCategoryNodeInformation : CategoryNodeInformation, IValidationNode
        {
            private readonly bool showObservationCountDisplay;

            public DataValidationCategoryNodeInformation(
                [NotNull] string caption,
                int order,
                bool showObservationCountDisplay,
                [CanBeNull] IValidationNode parentNode)
                : this(caption, order, showObservationCountDisplay, parentNode, null)
            {
            }

            /// <summary>
            /// An empty caption is rejected as well as a null one, because nodes are matched by
            /// caption.
            /// </summary>
            public DataValidationCategoryNodeInformation(
                [NotNull] string caption,
                int order,
                bool showObservationCountDisplay,
                [CanBeNull] IValidationNode parentNode,
                [CanBeNull] string imageName)
                : base(caption, imageName)
            {
                if (string.IsNullOrEmpty(caption))
                {
                    throw new ArgumentNullException("caption");
                }

                this.Order = order;
                this.showObservationCountDisplay = showObservationCountDisplay;
                this.ParentNode = parentNode;
            }

            internal int Order
            {
                get; private set;
            }

            /// <summary>
            /// Walks the whole subtree on every read; for the invalid and ignored categories the
            /// count is the number of observation nodes below.
            /// </summary>
            public override string Text
            {
                get
                {
                    if (!this.showObservationCountDisplay)
                    {
                        return base.Text;
                    }

                    List<Observation> list = new List<Observation>();
                    this.GetObservations(list);

                    return string.Format(CultureInfo.CurrentCulture, Resources.CategoryNodeTemplate, this.Caption, list.Count);
                }
            }

            /// <summary>
            /// True as soon as any descendant holds an observation node; the walk stops at the
            /// first hit.
            /// </summary>
            public bool HasObservations()
            {
                if (!this.HasSubnodes)
                {
                    return false;
                }

                foreach (INodeInformation node in this.GetSubnodes())
                {
                    IValidationNode validationNode = node as IValidationNode;
                    if (validationNode != null)
                    {
                        if (validationNode.HasObservations())
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            public void GetObservations([NotNull] IList<Observation> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetObservations(list);
                        }
                    }
                }
            }

            public void UpdateIgnoredErrorsOnObservation(bool isIgnored)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.UpdateIgnoredErrorsOnObservation(isIgnored);
                        }
                    }
                }
            }

            public void GetFeatures([NotNull] IList<Feature> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetFeatures(list);
                        }
                    }
                }
            }

            /// <summary>
            /// Delegates to children; the error categories below produce the map entries.
            /// </summary>
            public void GetErrorFeatures([NotNull] MultiHashMap<string, Feature, List<Feature>> map)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetErrorFeatures(map);
                        }
                    }
                }
            }

            public IValidationNode ParentNode
            {
                get; set;
            }

            public bool CaptionEqualsTo(string caption, StringComparison comparisonType)
            {
                return string.Equals(this.Caption, caption, comparisonType);
            }

            /// <summary>
            /// Delegates to the other node's string overload with this caption, so both sides
            /// compare Caption values with the same rule.
            /// </summary>
            public bool CaptionEqualsTo(IValidationNode otherNode, StringComparison comparisonType)
            {
                if (otherNode == null)
                {
                    throw new ArgumentNullException("otherNode");
                }

                return otherNode.CaptionEqualsTo(this.Caption, comparisonType);
            }

            [NotNull]
            private DataValidationCategoryNodeInformation Clone()
            {
                return this.Clone(true);
            }

            /// <summary>
            /// A clone starts without a parent; the caller sets it. Deep clones copy each subnode
            /// and point it at the new node.
            /// </summary>
            [NotNull]
            private DataValidationCategoryNodeInformation Clone(bool cloneSubNodes)
            {
                DataValidationCategoryNodeInformation result = new DataValidationCategoryNodeInformation(
                    this.Caption,
                    this.Order,
                    this.showObservationCountDisplay,
                    null,
                    this.ImageName);

                if (cloneSubNodes && this.HasSubnodes)
                {
                    IList<INodeInformation> resultSubnodes = result.GetSubnodes();

                    foreach (IValidationNode subnode in this.GetSubnodes().Cast<IValidationNode>())
                    {
                        IValidationNode clone = subnode.Clone(true);
                        clone.ParentNode = result;
                        resultSubnodes.Add(clone);
                    }
                }

                return result;
            }

            IValidationNode IValidationNode.Clone(bool cloneSubNodes)
            {
                return this.Clone(cloneSubNodes);
            }

            [NotNull]
            object ICloneable.Clone()
            {
                return this.Clone();
            }
        }

        /// <summary>
        /// Groups all features and observations that share one error message. Captions come from
        /// validator messages or length-error resources, and ErrorDescription keeps that raw
        /// message for the ignored-error lists on observations.
        /// </summary>
        [DebuggerDisplay("Error Category: {Text}")]
        private class DataValidationErrorCategoryNodeInformation : CategoryNodeInformation, IValidationNode
        {
            internal DataValidationErrorCategoryNodeInformation([NotNull] string errorDescription, [CanBeNull] IValidationNode parentNode)
                : this(errorDescription, parentNode, null)
            {
            }

            private DataValidationErrorCategoryNodeInformation(
                [NotNull] string errorDescription,
                [CanBeNull] IValidationNode parentNode,
                [CanBeNull] string imageName)
                : base(errorDescription, imageName)
            {
                // Empty descriptions are rejected because the description is both the caption and
                // the key stored in an observation's ignored errors.
                if (string.IsNullOrEmpty(errorDescription))
                {
                    throw new ArgumentNullException("errorDescription");
                }

                this.ParentNode = parentNode;
                this.ErrorDescription = errorDescription;
            }

            [NotNull]
            public override string Text
            {
                get
                {
                    int resultCount;
                    // Length-error categories count inspection nodes; observation error categories
                    // count observation nodes below them.
                    if (this.ShowChildrenCountInText)
                    {
                        resultCount = this.GetSubnodes().Count;
                    }
                    else
                    {
                        List<Observation> observations = new List<Observation>();
                        this.GetObservations(observations);
                        resultCount = observations.Count;
                    }

                    return string.Format(CultureInfo.CurrentCulture, Resources.CategoryNodeTemplate, this.Caption, resultCount);
                }
            }

            internal bool ShowChildrenCountInText
            {
                get; set;
            }

            internal string ErrorDescription
            {
                get; private set;
            }

            public bool HasObservations()
            {
                if (!this.HasSubnodes)
                {
                    return false;
                }

                foreach (INodeInformation node in this.GetSubnodes())
                {
                    IValidationNode validationNode = node as IValidationNode;
                    if (validationNode != null)
                    {
                        if (validationNode.HasObservations())
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            public void GetObservations([NotNull] IList<Observation> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetObservations(list);
                        }
                    }
                }
            }

            public void UpdateIgnoredErrorsOnObservation(bool isIgnored)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.UpdateIgnoredErrorsOnObservation(isIgnored);
                        }
                    }
                }
            }

            public void GetFeatures([NotNull] IList<Feature> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetFeatures(list);
                        }
                    }
                }
            }

            /// <summary>
            /// Adds every main feature below under this category's displayed text, count included.
            /// It does not call GetErrorFeatures on its children, so each error is entered once
            /// from this level.
            /// </summary>
            public void GetErrorFeatures([NotNull] MultiHashMap<string, Feature, List<Feature>> map)
            {
                List<Feature> list = new List<Feature>();
                this.GetFeatures(list);
                foreach (Feature feature in list)
                {
                    map.AddValue(this.Text, feature);
                }
            }

            public IValidationNode ParentNode
            {
                get; set;
            }

            public bool CaptionEqualsTo(string caption, StringComparison comparisonType)
            {
                return string.Equals(this.Caption, caption, comparisonType);
            }

            public bool CaptionEqualsTo(IValidationNode otherNode, StringComparison comparisonType)
            {
                if (otherNode == null)
                {
                    throw new ArgumentNullException("otherNode");
                }

                return otherNode.CaptionEqualsTo(this.Caption, comparisonType);
            }

            [NotNull]
            private DataValidationErrorCategoryNodeInformation Clone()
            {
                return this.Clone(true);
            }

            /// <summary>
            /// The copy keeps caption and image; its ErrorDescription is the caption, which equals
            /// the original description given how the constructors assign both.
            /// </summary>
            [NotNull]
            private DataValidationErrorCategoryNodeInformation Clone(bool cloneSubNodes)
            {
                DataValidationErrorCategoryNodeInformation result = new DataValidationErrorCategoryNodeInformation(
                    this.Caption,
                    null,
                    this.ImageName);

                if (cloneSubNodes && this.HasSubnodes)
                {
                    IList<INodeInformation> resultSubnodes = result.GetSubnodes();

                    foreach (IValidationNode subnode in this.GetSubnodes().Cast<IValidationNode>())
                    {
                        IValidationNode clone = (IValidationNode)subnode.Clone();
                        clone.ParentNode = result;
                        resultSubnodes.Add(clone);
                    }
                }

                return result;
            }

            IValidationNode IValidationNode.Clone(bool cloneSubNodes)
            {
                return this.Clone(cloneSubNodes);
            }

            [NotNull]
            object ICloneable.Clone()
            {
                return this.Clone();
            }
        }

        /// <summary>
        /// Node for a manhole, section or section inspection. It lists observation nodes below it,
        /// or none at all for valid and length-check entries.
        /// </summary>
        [DebuggerDisplay("Main Feature: {Text}")]
        private class DataValidationMainFeatureNodeInformation : FeatureItemNodeInformation, IValidationNode
        {
            internal DataValidationMainFeatureNodeInformation([NotNull] IFeatureItem featureItem, [CanBeNull] IValidationNode parentNode)
                : this(featureItem, parentNode, null)
            {
            }

            private DataValidationMainFeatureNodeInformation(
                [NotNull] IFeatureItem featureItem,
                [CanBeNull] IValidationNode parentNode,
                [CanBeNull] string imageName)
                : base(featureItem, imageName)
            {
                this.ParentNode = parentNode;
            }

            /// <summary>
            /// Adds this feature and then everything below it, which the delete confirmation and
            /// the length-error count rely on.
            /// </summary>
            public override void GetFcFidPairs([NotNull] IList<FcFidPair> list)
            {
                list.Add(new FcFidPair(this.Feature));
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in this.GetSubnodes())
                    {
                        subnode.GetFcFidPairs(list);
                    }
                }
            }

            /// <summary>
            /// Only features with geometry are offered for highlight or zoom; features without one
            /// are skipped while their subnodes are still visited.
            /// </summary>
            public override void GetFcFidPairsForHighlightOrZoom([NotNull] IList<FcFidPair> list)
            {
                if (this.Feature.Geometry != null)
                {
                    list.Add(new FcFidPair(this.Feature));
                }

                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in this.GetSubnodes())
                    {
                        subnode.GetFcFidPairsForHighlightOrZoom(list);
                    }
                }
            }

            /// <summary>
            /// The icon is chosen from the feature class type on every read, so the image name
            /// passed at construction has no effect here.
            /// </summary>
            [CanBeNull]
            public override string ImageName
            {
                get
                {
                    return FeatureNodeInformation.GetImageName(this.Feature.FeatureClass.Type);
                }
            }

            [NotNull]
            public override string Text
            {
                get
                {
                    List<Observation> list = new List<Observation>();
                    this.GetObservations(list);

                    // Falls back to the FID when the feature has no user-facing string.
                    string featureName = this.Feature.GetStringForUser() ?? this.Feature.FID.ToString();

                    // Nodes without observations, such as valid or length-error features, show
                    // only the name, without a count.
                    if (list.Count == 0)
                    {
                        return featureName;
                    }

                    return string.Format(CultureInfo.CurrentCulture, Resources.CategoryNodeTemplate, featureName, list.Count);
                }
            }

            public bool HasObservations()
            {
                if (!this.HasSubnodes)
                {
                    return false;
                }

                foreach (INodeInformation node in this.GetSubnodes())
                {
                    IValidationNode validationNode = node as IValidationNode;
                    if (validationNode != null)
                    {
                        if (validationNode.HasObservations())
                        {
                            return true;
                        }
                    }
                }

                return false;
            }

            public void GetObservations([NotNull] IList<Observation> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetObservations(list);
                        }
                    }
                }
            }

            public void UpdateIgnoredErrorsOnObservation(bool isIgnored)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.UpdateIgnoredErrorsOnObservation(isIgnored);
                        }
                    }
                }
            }

            /// <summary>
            /// Unlike the observation node, this node adds its own feature, which makes
            /// GetValidFeatures and the error-feature map return main features.
            /// </summary>
            public void GetFeatures([NotNull] IList<Feature> list)
            {
                list.Add(this.Feature);
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetFeatures(list);
                        }
                    }
                }
            }

            public void GetErrorFeatures([NotNull] MultiHashMap<string, Feature, List<Feature>> map)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetErrorFeatures(map);
                        }
                    }
                }
            }

            public IValidationNode ParentNode
            {
                get; set;
            }

            public bool CaptionEqualsTo(string caption, StringComparison comparisonType)
            {
                return string.Equals(this.Caption, caption, comparisonType);
            }

            public bool CaptionEqualsTo(IValidationNode otherNode, StringComparison comparisonType)
            {
                if (otherNode == null)
                {
                    throw new ArgumentNullException("otherNode");
                }

                return otherNode.CaptionEqualsTo(this.Caption, comparisonType);
            }

            [NotNull]
            private DataValidationMainFeatureNodeInformation Clone()
            {
                return this.Clone(true);
            }

            [NotNull]
            private DataValidationMainFeatureNodeInformation Clone(bool cloneSubNodes)
            {
                DataValidationMainFeatureNodeInformation result = new DataValidationMainFeatureNodeInformation(
                    this.FeatureItem,
                    null,
                    this.ImageName);

                if (cloneSubNodes && this.HasSubnodes)
                {
                    IList<INodeInformation> resultSubnodes = result.GetSubnodes();

                    foreach (IValidationNode subnode in this.GetSubnodes().Cast<IValidationNode>())
                    {
                        IValidationNode clone = (IValidationNode)subnode.Clone();
                        clone.ParentNode = result;
                        resultSubnodes.Add(clone);
                    }
                }

                return result;
            }

            IValidationNode IValidationNode.Clone(bool cloneSubNodes)
            {
                return this.Clone(cloneSubNodes);
            }

            [NotNull]
            object ICloneable.Clone()
            {
                return this.Clone();
            }
        }

        /// <summary>
        /// Leaf for one failing observation. Its feature item is the observation, which the ignore
        /// actions update and persist.
        /// </summary>
        [DebuggerDisplay("Observation Feature: {Text}")]
        private class DataValidationObservationFeatureNodeInformation : FeatureItemNodeInformation, IValidationNode
        {
            internal DataValidationObservationFeatureNodeInformation([NotNull] Observation observation, [CanBeNull] DataValidationMainFeatureNodeInformation parentNode)
                : this(observation, parentNode, null)
            {
            }

            private DataValidationObservationFeatureNodeInformation(
                [NotNull] Observation observation,
                [CanBeNull] DataValidationMainFeatureNodeInformation parentNode,
                [CanBeNull] string imageName)
                : base(observation, imageName)
            {
                this.ParentNode = parentNode;
            }

            /// <summary>
            /// Adds the observation's own pair; these pairs feed highlight, zoom and the base tree
            /// handling.
            /// </summary>
            public override void GetFcFidPairs([NotNull] IList<FcFidPair> list)
            {
                list.Add(new FcFidPair(this.Feature));
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in this.GetSubnodes())
                    {
                        subnode.GetFcFidPairs(list);
                    }
                }
            }

            public override void GetFcFidPairsForHighlightOrZoom([NotNull] IList<FcFidPair> list)
            {
                if (this.Feature.Geometry != null)
                {
                    list.Add(new FcFidPair(this.Feature));
                }

                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in this.GetSubnodes())
                    {
                        subnode.GetFcFidPairsForHighlightOrZoom(list);
                    }
                }
            }

            [CanBeNull]
            public override string ImageName
            {
                get
                {
                    return FeatureNodeInformation.GetImageName(this.Feature.FeatureClass.Type);
                }
            }

            /// <summary>
            /// Always true, because this node is itself an observation; ancestors rely on this to
            /// enable actions.
            /// </summary>
            public bool HasObservations()
            {
                return true;
            }

            public void GetObservations([NotNull] IList<Observation> list)
            {
                // The cast holds because the only constructor takes an Observation.
                list.Add((Observation)this.FeatureItem);
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetObservations(list);
                        }
                    }
                }
            }

            /// <summary>
            /// Finds the nearest error category above and adds or removes its description in the
            /// observation's ignored errors. Example: under category "E", ignoring adds "E" to the
            /// list and unignoring removes it. The observation is then written with Update.
            /// </summary>
            public void UpdateIgnoredErrorsOnObservation(bool isIgnored)
            {
                IValidationNode node = this;
                // The walk starts at the parent; it ends with null when there is no error category
                // above, and then nothing changes.
                do
                {
                    node = node.ParentNode;
                }
                while (node != null && !(node is DataValidationErrorCategoryNodeInformation));
                if (node == null)
                {
                    return;
                }

                var validationNode = (DataValidationErrorCategoryNodeInformation)node;
                var errorDescription = validationNode.ErrorDescription;
                var observation = (Observation)this.FeatureItem;
                if (isIgnored)
                {
                    observation.AddIgnoredError(errorDescription);
                }
                else
                {
                    observation.RemoveIgnoredError(errorDescription);
                }

                observation.Update();
            }

            /// <summary>
            /// Adds nothing for itself, so observation features never enter the lists returned by
            /// GetValidFeatures or the error-feature map.
            /// </summary>
            public void GetFeatures([NotNull] IList<Feature> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetFeatures(list);
                        }
                    }
                }
            }

            public void GetErrorFeatures([NotNull] MultiHashMap<string, Feature, List<Feature>> map)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation node in this.GetSubnodes())
                    {
                        IValidationNode validationNode = node as IValidationNode;
                        if (validationNode != null)
                        {
                            validationNode.GetErrorFeatures(map);
                        }
                    }
                }
            }

            public IValidationNode ParentNode
            {
                get; set;
            }

            public bool CaptionEqualsTo(string caption, StringComparison comparisonType)
            {
                return string.Equals(this.Caption, caption, comparisonType);
            }

            public bool CaptionEqualsTo(IValidationNode otherNode, StringComparison comparisonType)
            {
                if (otherNode == null)
                {
                    throw new ArgumentNullException("otherNode");
                }

                return otherNode.CaptionEqualsTo(this.Caption, comparisonType);
            }

            [NotNull]
            private DataValidationObservationFeatureNodeInformation Clone()
            {
                return this.Clone(true);
            }

            [NotNull]
            private DataValidationObservationFeatureNodeInformation Clone(bool cloneSubNodes)
            {
                DataValidationObservationFeatureNodeInformation result = new DataValidationObservationFeatureNodeInformation(
                    (Observation)this.FeatureItem,
                    null,
                    this.ImageName);

                if (cloneSubNodes && this.HasSubnodes)
                {
                    IList<INodeInformation> resultSubnodes = result.GetSubnodes();

                    foreach (IValidationNode subnode in this.GetSubnodes().Cast<IValidationNode>())
                    {
                        IValidationNode clone = (IValidationNode)subnode.Clone();
                        clone.ParentNode = result;
                        resultSubnodes.Add(clone);
                    }
                }

                return result;
            }

            IValidationNode IValidationNode.Clone(bool cloneSubNodes)
            {
                return this.Clone(cloneSubNodes);
            }

            [NotNull]
            object ICloneable.Clone()
            {
                return this.Clone();
            }
        }

        /// <summary>
        /// Shared comparer: category nodes sort by Order, every other node counts as order 0, and
        /// ties are broken by displayed text.
        /// </summary>
        private class ValidationNodeComparer : IComparer<INodeInformation>
        {
            private static ValidationNodeComparer singletonInstance;

            private ValidationNodeComparer()
            {
            }

            [NotNull]
            internal static ValidationNodeComparer Instance
            {
                get
                {
                    // Note: not threadsafe, but doesn't matter in this case
                    if (singletonInstance == null)
                    {
                        singletonInstance = new ValidationNodeComparer();
                    }

                    return singletonInstance;
                }
            }

            /// <summary>
            /// Nulls sort first and the same reference compares equal. Example: errorNode (1) sorts
            /// before validNode (2), and two error categories, both order 0, sort alphabetically by
            /// their text including the count.
            /// </summary>
            public int Compare([CanBeNull] INodeInformation x, [CanBeNull] INodeInformation y)
            {
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                int xOrder = 0;
                if (x is DataValidationCategoryNodeInformation)
                {
                    xOrder = ((DataValidationCategoryNodeInformation)x).Order;
                }

                int yOrder = 0;
                if (y is DataValidationCategoryNodeInformation)
                {
                    yOrder = ((DataValidationCategoryNodeInformation)y).Order;
                }

                int result = xOrder.CompareTo(yOrder);
                if (result == 0)
                {
                    result = string.Compare(x.Text, y.Text, StringComparison.CurrentCulture);
                }

                return result;
            }
        }

        /// <summary>
        /// Reads the inspections of one collection on a background thread, loading their manholes,
        /// observations and sections ahead of the consumer, and passes them through a synchronized
        /// queue. The consumer iterates GetInspections on the calling thread. A worker failure is
        /// stored and rethrown, wrapped, by GetInspections or by Dispose.
        /// </summary>
        private class InspectionFeaturesPrefetcher : IDisposable
        {
            [NotNull] private readonly WasteWater.API.InspectionData inspectionCollection;
            [NotNull] private readonly IDictionary<long, IFeatureToMatch> dataMatchingFeatureMap;
            /// <summary>
            /// Hands inspections from the worker to GetInspections; constructed with the value 10.
            /// </summary>
            [NotNull] private readonly SynchronizedQueue<WasteWater.API.Inspection> queue = new SynchronizedQueue<WasteWater.API.Inspection>(10);
            private Thread prefechThread;
            /// <summary>
            /// Set by the worker on failure and cleared when rethrown, so each failure is reported
            /// at most once.
            /// </summary>
            private System.Exception innerException;

            /// <summary>
            /// The worker starts inside the constructor, so prefetching begins before
            /// GetInspections is first called.
            /// </summary>
            internal InspectionFeaturesPrefetcher([NotNull] WasteWater.API.InspectionData inspectionCollection, [NotNull] IDictionary<long, IFeatureToMatch> dataMatchingFeatureMap)
            {
                this.inspectionCollection = inspectionCollection;
                this.dataMatchingFeatureMap = dataMatchingFeatureMap;
                this.prefechThread = new Thread(this.OuterWorkerMethod);
                // A background thread does not keep the process alive if it is still running at
                // exit.
                this.prefechThread.IsBackground = true;
                this.prefechThread.Name = "Wastewater Prefetch Thread";
                this.prefechThread.Start();
            }

            /// <summary>
            /// Rethrows a stored worker failure after the thread has ended and the queue is
            /// disposed, so a failure is not lost even when the consumer never saw it.
            /// </summary>
            public void Dispose()
            {
                Thread thread = this.prefechThread;
                if (thread != null)
                {
                    this.prefechThread = null;
                    if (thread.IsAlive)
                    {
                        // Waits for the worker so that it cannot enqueue into a disposed queue. If
                        // the consumer stopped early, the remaining items are drained so that the
                        // worker can finish its enqueues.
                        while (this.queue.Dequeue() != null)
                        {
                        }

                        thread.Join();
                    }
                }

                // The worker's finally block checks IsDisposed before touching the queue, so the
                // queue is disposed only after the join.
                if (!this.queue.IsDisposed)
                {
                    this.queue.Dispose();
                }

                if (this.innerException != null)
                {
                    System.Exception exception = this.innerException;
                    this.innerException = null;
                    throw new Autodesk.Map.IM.Exception.BackgroundThreadException(exception);
                }
            }

            /// <summary>
            /// Stops at the first null from Dequeue, which happens once the worker has set
            /// ReturnDefaultIfEmpty and the queue is empty. A stored worker failure is checked
            /// before each dequeue and thrown wrapped in BackgroundThreadException.
            /// </summary>
            [NotNull]
            internal IEnumerable<WasteWater.API.Inspection> GetInspections()
            {
                // Note: deliberately no try/finally here. This method needs to be aborted if the calling code
                // throws an exception.
                while (true)
                {
                    if (this.innerException != null)
                    {
                        System.Exception exception = this.innerException;
                        this.innerException = null;
                        throw new Autodesk.Map.IM.Exception.BackgroundThreadException(exception);
                    }

                    WasteWater.API.Inspection inspection = this.queue.Dequeue();
                    if (inspection == null)
                    {
                        break;
                    }

                    yield return inspection;
                }
            }

            /// <summary>
            /// Wraps the reading so that any failure is recorded for the consumer instead of
            /// escaping on the background thread.
            /// </summary>
            private void OuterWorkerMethod()
            {
                try
                {
                    this.InnerWorkerMethod();
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts are not recorded as worker failures; they pass through
                    // unchanged.
                    throw;
                }
                catch (System.Exception ex)
                {
                    this.innerException = ex;
                }
                finally
                {
                    // Tell for anybody reading the queue that the preferch job has finished.
                    if (!this.queue.IsDisposed)
                    {
                        // Set after success and after failure alike, so the consumer's loop always
                        // ends.
                        this.queue.ReturnDefaultIfEmpty = true;
                    }
                }
            }

            /// <summary>
            /// Queries the collection's inspections, loads each one's related data and enqueues it.
            /// Inspections are enqueued in query order, and the consumer processes them in the same
            /// order.
            /// </summary>
            private void InnerWorkerMethod()
            {
                // In order to read all features, we cannot open the three/four classes (insp, sec obs, and manh obs)
                // independently. We need a way to prefetch the features (and mark them as "already exists", have they
                // no geometry etc.)

                TBConnection connection = this.inspectionCollection.Connection;
                FeatureClass fcWwyInspection = connection.FeatureClasses.Get("WW_INSPECTION");

                QField inspectionCollectionFidField = new QField("FID_INSPECTION_COLLECTION");
                // Restricts the query to inspections whose FID_INSPECTION_COLLECTION equals this
                // collection's FID.
                Condition condition = inspectionCollectionFidField == this.inspectionCollection.FID;
                foreach (Feature feature in fcWwyInspection.GetFeatures(false, condition))
                {
                    WasteWater.API.Inspection inspection = WasteWater.API.Inspection.Get(feature);

                    // Reading the properties here loads manhole and observation data on the worker
                    // thread, ahead of validation.
                    if (inspection is WasteWater.API.ManholeInspection)
                    {
                        WasteWater.API.ManholeInspection maninspection = (WasteWater.API.ManholeInspection)inspection;
                        DummyProcessPropertyValue(maninspection.Manhole);
                        DummyProcessPropertyValue(maninspection.ManholeObservations);
                    }
                    else if (inspection is WasteWater.API.SectionInspection)
                    {
                        WasteWater.API.SectionInspection seginspection = (WasteWater.API.SectionInspection)inspection;
                        // Sections are assembled by hand from the imported-feature links instead
                        // of relying on the Sections property alone.
                        this.AssignSectionsToInspection(seginspection);
                        DummyProcessPropertyValue(seginspection.SectionObservations);
                    }
                    else
                    {
                        // Inspections of any other kind are still enqueued, but nothing is loaded
                        // for them here.
                        Debug.Fail("Otherwise: empty block statement.");
                    }

                    this.queue.Enqueue(inspection);
                }
            }

            /// <summary>
            /// The work happens when the caller evaluates the argument, which reads the property;
            /// the value itself is discarded.
            /// </summary>
            private static void DummyProcessPropertyValue([CanBeNull] object propertyValue)
            {
                // Simply ignore it!
            }

            /// <summary>
            /// Fills the inspection's Sections from WW_IMPORTED_FEATURE rows whose FID_INSPECTION
            /// is this inspection and whose FID_FEATURE names a WW_SECTION feature. Matched
            /// features replace stored ones. Memory mode is switched on only while sections are
            /// added, and the finally block switches it off even when a query fails.
            /// </summary>
            private void AssignSectionsToInspection([NotNull] WasteWater.API.SectionInspection sectionInspection)
            {
                sectionInspection.IsMemoryMode = true;
                try
                {
                    // This code codes derived from when the Sections property was a "ManyToManyRelationship". Then, only the
                    // related sections (not the imported features) were queried. Since we've transformed this manyToMany
                    // to a FeatureItemCollection, we need to do it manually.

                    FeatureItemCollection<WasteWater.API.Section> sections = sectionInspection.Sections;

                    TBConnection connection = sectionInspection.Connection;
                    FeatureClass fcWwySection = connection.FeatureClasses.Get("WW_SECTION");
                    FeatureClass fcImportedFeature = connection.FeatureClasses.Get("WW_IMPORTED_FEATURE");

                    QField sectionInspectionIdField = new QField(fcImportedFeature, "FID_INSPECTION");
                    QField sectionImportedFeatureIdField = new QField(fcImportedFeature, "FID_FEATURE");

                    QField sectionIdField = new QField(fcWwySection, "FID");

                    // Joins the two classes: imported-feature rows of this inspection whose
                    // FID_FEATURE equals a section FID.
                    Condition condition = (sectionInspectionIdField == sectionInspection.FID) & (sectionImportedFeatureIdField == sectionIdField);

                    var query = new Query()
                        .Select(sectionIdField)
                        .From(fcWwySection, fcImportedFeature)
                        .Where(condition);

                    foreach (Autodesk.Map.IM.Data.DAL.Queries.Record record in query.Execute(connection))
                    {
                        // This may be "originalFid" from the datamatching, as well
                        long? sectionFidNullable = record.GetInt64(0);
                        // Rows with a null FID are skipped.
                        if (sectionFidNullable != null)
                        {
                            long sectionFid = sectionFidNullable.Value;

                            Feature sectionFeature;

                            IFeatureToMatch featureToMatch;
                            // A matched feature wins over the stored one, so validation sees
                            // matched data even if it is not yet written.
                            if (this.dataMatchingFeatureMap.TryGetValue(sectionFid, out featureToMatch))
                            {
                                sectionFeature = featureToMatch.Feature;
                            }
                            else
                            {
                                sectionFeature = fcWwySection.GetFeature(sectionFid);
                            }

                            // An FID that resolves to no feature adds no section.
                            if (sectionFeature != null)
                            {
                                ICollection<UtilityLine> features = this.GetUtilityFeaturesFromSectionAttrFeature(sectionFeature);

                                // Each section wraps every utility line found for the section
                                // feature.
                                sections.Add(new WasteWater.API.Section(features, false));
                            }
                        }
                    }
                }
                finally
                {
                    sectionInspection.IsMemoryMode = false;
                }
            }

            /// <summary>
            /// Finds the geometry features whose FID_ATTR points to the section feature and turns
            /// each into a utility line, using matched features where the map has them. It throws
            /// InvalidOperationException when no utility feature class exists for the feature. It
            /// never returns an empty collection.
            /// </summary>
            [NotNull]
            private ICollection<UtilityLine> GetUtilityFeaturesFromSectionAttrFeature([NotNull] Feature sectionFeature)
            {
                UtilityFeatureClass utilityFeatureClass =
                    UtilityFeatureClassFactory.GetInstance(sectionFeature);

                if (utilityFeatureClass == null)
                {
                    throw new InvalidOperationException("No utility feature class found for feature class: " + sectionFeature.FeatureClass.Name);
                }

                FeatureClass uftFeatureClass = utilityFeatureClass.GeomFeatureClass;

                QField attributeIdInGeomFeatureClass = new QField("FID_ATTR");
                Condition condition = attributeIdInGeomFeatureClass == sectionFeature.FID;
                List<UtilityLine> utilityFeatures = new List<UtilityLine>();

                foreach (long id in uftFeatureClass.GetFeatureIDsFromCondition(condition))
                {
                    Feature geomFeature;

                    IFeatureToMatch featureToMatch;
                    if (this.dataMatchingFeatureMap.TryGetValue(id, out featureToMatch))
                    {
                        geomFeature = featureToMatch.Feature;
                    }
                    else
                    {
                        // Loads only features missing from the matching map; matched ones come
                        // from the map above.
                        geomFeature = uftFeatureClass.GetFeature(id, true, false);
                    }

                    utilityFeatures.Add((UtilityLine)utilityFeatureClass.GetUtilityFeature(geomFeature, sectionFeature));
                }

                // if no utility features are found this might be a section without geometry, but with
                // the right or wrong settings.
                if (utilityFeatures.Count == 0)
                {
                    // Adds one utility line without geometry, so a section without geometry still
                    // yields a Section and can be validated.
                    utilityFeatures.Add((UtilityLine)utilityFeatureClass.GetUtilityFeature(null, sectionFeature));
                }

                return utilityFeatures;
            }
        }

        /// <summary>
        /// Contract shared by the four node kinds. Queries recurse through subnodes, ParentNode
        /// links up the tree for the ignore and move logic, and Clone copies a node either alone or
        /// with its subtree.
        /// </summary>
        private interface IValidationNode : INodeInformation, ICloneable
        {
            bool HasObservations();

            /// <summary>
            /// Appends observations found at or below this node; callers pass a fresh list and
            /// count or process its entries.
            /// </summary>
            void GetObservations([NotNull] IList<Observation> list);

            /// <summary>
            /// Adds or removes, on every observation below, the description of the error category
            /// it sits under, and persists the change.
            /// </summary>
            void UpdateIgnoredErrorsOnObservation(bool isIgnored);

            void GetFeatures([NotNull] IList<Feature> list);

            void GetErrorFeatures([NotNull] MultiHashMap<string, Feature, List<Feature>> map);

            IValidationNode ParentNode
            {
                get; set;
            }

            /// <summary>
            /// Compares this node's Caption with the given string; MergeNodesToTree and
            /// CreateOrGetErrorSpecificNode find existing nodes this way.
            /// </summary>
            bool CaptionEqualsTo([CanBeNull] string caption, StringComparison comparisonType);

            bool CaptionEqualsTo([NotNull] IValidationNode otherNode, StringComparison comparisonType);

            /// <summary>
            /// The clone has no parent; with cloneSubNodes false it has no children either, which
            /// MoveNode uses to copy ancestors without their other branches.
            /// </summary>
            [NotNull]
            IValidationNode Clone(bool cloneSubNodes);
        }
    }
}
