/*
 * Drives a feature explorer tree that shows imported features while they are matched against a
 * main document. ReCreateNodesForDataMatching turns the featuresToMatch list into New, Matched and
 * Excluded categories and one category per error description, and nests child features under the
 * nodes of their parents. The actions built by CreateActions read the current selection through
 * the private INode methods and change the IFeatureToMatch objects: exclusion, matching feature,
 * errors and attribute conflicts. After such a change they rebuild and refresh the whole tree.
 * CreateNodesForDataMatching must run before the category accessors, the error queries or any
 * action, because it sets featuresToMatch and categoryNodes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Tracing.Graph;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange
{
    /// <summary>
    /// Offers two action sets over the same tree: matching actions, or actions that settle
    /// attribute conflicts, chosen by the flag given to the constructor.
    /// </summary>
    public class FeatureToMatchController : UniversalController
    {
        /// <summary>
        /// Keys of the actions inserted by CreateActions; GetAction looks them up by these strings.
        /// </summary>
        public const String ACTION_EXCLUDE = "ACTION_EXCLUDE";
        public const String ACTION_IGNORE_ERROR = "ACTION_IGNORE_ERROR";
        public const String ACTION_SELECT_MATCHING = "ACTION_SELECT_MATCHING";
        public const String ACTION_OPEN_MATCHING = "ACTION_OPEN_MATCHING";
        public const String ACTION_MATCH_AUTOMATICALLY = "ACTION_MATCH_AUTOMATICALLY";
        public const String ACTION_KEEP_OLD_VALUES = "ACTION_KEEP_OLD_VALUES";
        public const String ACTION_REPLACE_WITH_NEW_VALUES = "ACTION_REPLACE_WITH_NEW_VALUES";
        /// <summary>
        /// Holds the connection used to look up matching features, open dialogs and prompt for a
        /// feature on the map; base.Document is the document whose features fill the tree.
        /// </summary>
        private readonly Document mainDocument;
        /// <summary>
        /// Every rebuild re-reads this list, and the actions scan it to find the children of a
        /// feature they changed.
        /// </summary>
        private IList<IFeatureToMatch> featuresToMatch;
        [NotNull]
        private HashMap<String, UniversalAction> actions;
        /// <summary>
        /// May be null, and the factory may return null; PerformMatchAutomatically then uses a
        /// DummyStatusDisplay.
        /// </summary>
        private readonly CreateStatusDisplay createStatusDisplay;
        private Boolean actionsForDataMatching;
        /// <summary>
        /// Fixed slots: 0 holds New, 1 Matched and 2 Excluded. A slot stays null while its category
        /// has no entries, and each rebuild replaces the whole array.
        /// </summary>
        private FeatureToMatchCategoryInformation[] categoryNodes;

        public delegate IStatusDisplay CreateStatusDisplay();

        /// <summary>
        /// The flag is assigned inside the delegate handed to the base constructor rather than in
        /// this body, so it is set whenever the base runs that delegate on the new controller;
        /// CreateActions reads it to pick the action set.
        /// </summary>
        public FeatureToMatchController([NotNull] Document document,
            [NotNull] Document mainDocument,
            [NotNull] FeatureExplorerUserControl control,
            CreateStatusDisplay createStatusDisplay,
            Boolean actionsForDataMatching) : base(document, control, 
#pragma warning disable 168, 3218
            new GenericDelegate<UniversalController>(delegate(UniversalController c) { 
                ((FeatureToMatchController)c).actionsForDataMatching = actionsForDataMatching;
            })
#pragma warning restore 168, 3218
             )
        {
            this.mainDocument = mainDocument;
            this.createStatusDisplay = createStatusDisplay;
        }

        /// <summary>
        /// Reads slot 0 of categoryNodes, which is null when no new feature was placed. Before the
        /// first rebuild the array itself is null, so this accessor and its two siblings need
        /// CreateNodesForDataMatching to have run.
        /// </summary>
        [CanBeNull]
        private FeatureToMatchCategoryInformation NewFeaturesCategory
        {
            get
            {
                return this.categoryNodes[0];
            }
        }
        /// <summary>
        /// Reads slot 1 (Matched), which is null when no feature was matched without problems.
        /// </summary>
        [CanBeNull]
        private FeatureToMatchCategoryInformation MatchedFeaturesCategory
        {
            get
            {
                return this.categoryNodes[1];
            }
        }
        /// <summary>
        /// Reads slot 2 (Excluded), which is null when nothing is excluded.
        /// </summary>
        [CanBeNull]
        private FeatureToMatchCategoryInformation ExcludedFeaturesCategory
        {
            get
            {
                return this.categoryNodes[2];
            }
        }

        [NotNull]
        internal ICollection<IFeatureToMatch> GetMatchedFeatures()
        {
            // Keying by FID means a feature reached through several nodes in the category is
            // returned once; the result is empty when the category does not exist.
            var map = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            if (this.MatchedFeaturesCategory != null)
            {
                this.MatchedFeaturesCategory.GetFeaturesToMatch(map);
            }
            return map.Values;
        }

        [NotNull]
        internal ICollection<IFeatureToMatch> GetExcludedFeatures()
        {
            // Same collection scheme as GetMatchedFeatures, applied to the Excluded slot.
            var map = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            if (this.ExcludedFeaturesCategory != null)
            {
                this.ExcludedFeaturesCategory.GetFeaturesToMatch(map);
            }
            return map.Values;
        }
        [NotNull]
        internal ICollection<IFeatureToMatch> GetNewFeatures()
        {
            // Same collection scheme, applied to the New slot.
            var map = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            if (this.NewFeaturesCategory != null)
            {
                this.NewFeaturesCategory.GetFeaturesToMatch(map);
            }
            return map.Values;
        }
        [NotNull]
        internal MultiHashMap<DataMatchingError, IFeatureToMatch, List<IFeatureToMatch>> GetErrorFeaturesGroupedByErrorType()
        {
            // Each error from every error category becomes a key, and every feature that has it
            // goes into that key's list. How errors group depends on DataMatchingError equality.
            var errors = new MultiHashMap<DataMatchingError, IFeatureToMatch, List<IFeatureToMatch>>(ContainerManipulators.ListManipulator<IFeatureToMatch>.Instance);
            foreach (FeatureToMatchCategoryInformation errorNode in this.GetErrorCategoryNodes())
            {
                // A fresh list per category keeps each category's pairs separate before they are
                // merged into the grouped map.
                var errorsWithNodes = new List<KeyValuePair<IFeatureToMatch, DataMatchingError>>();
                errorNode.GetErrors(errorsWithNodes);
                foreach (KeyValuePair<IFeatureToMatch, DataMatchingError> error in errorsWithNodes)
                {
                    errors.AddValue(error.Value, error.Key);
                }
            }
            return errors;
        }

        /// <summary>
        /// Counts feature/error pairs across all top-level nodes, not features. A feature listed
        /// under two error categories adds 2; regular categories add only errors held by nested
        /// nodes.
        /// </summary>
        public int GetErrorCount()
        {
            var errors = new List<KeyValuePair<IFeatureToMatch, DataMatchingError>>();
            foreach (INodeInformation node in base.Nodes)
            {
                ((INode)node).GetErrors(errors);
            }
            return errors.Count;
        }
        /// <summary>
        /// Returns the errors under the selected node's subtree, or an empty list when nothing is
        /// selected.
        /// </summary>
        public List<KeyValuePair<IFeatureToMatch, DataMatchingError>> GetSelectedErrors()
        {
            var errors = new List<KeyValuePair<IFeatureToMatch, DataMatchingError>>();
            var selected = (INode) base.Selected;
            if (selected != null)
            {
                selected.GetErrors(errors);
                // Feature nodes outside error categories carry no error of their own, for example
                // in the Matched category or nested under a parent. In that case the feature's own
                // error list is used, as long as the feature is not excluded.
                if (errors.Count == 0 && Selected is FeatureToMatchInformation)
                {
                    IFeatureToMatch featureToMatch = ((FeatureToMatchInformation) Selected).FeatureToMatch;
                    if (!featureToMatch.IsExcluded && featureToMatch.HasErrors)
                    {
                        foreach (DataMatchingError error in featureToMatch.Errors)
                        {
                            errors.Add(new KeyValuePair<IFeatureToMatch, DataMatchingError>(featureToMatch, error));
                        }                        
                    }
                }
            }
            return errors;
        }
        /// <summary>
        /// Selects the first node whose feature has the same FID and reports whether one was found.
        /// The cast holds because the rebuild adds only category nodes at the top level.
        /// </summary>
        public Boolean SelectNodeFor(IFeatureToMatch feature)
        {
            for (var i = 0; i < 2; i++)
            {
                foreach (INodeInformation node in base.Nodes)
                {
                    var category = (FeatureToMatchCategoryInformation) node;
                    // == binds tighter than ^, so on pass 0 only error categories match and on
                    // pass 1 only regular ones; error nodes are therefore preferred when a feature
                    // appears in both.
                    if (category.IsErrorCategory ^ i == 1)
                    {
                        FeatureToMatchInformation fc = this.FindNode(feature.Feature.FID, node);
                        if (fc != null)
                        {
                            base.Selected = fc;
                            return true;
                        }                        
                    }
                }                
            }
            return false;
        }
        /// <summary>
        /// Depth-first search: tests the node itself, then each subtree in order, and returns the
        /// first hit. Category and feature-class nodes fail the type test and are only descended
        /// into.
        /// </summary>
        private FeatureToMatchInformation FindNode(long fid, INodeInformation node)
        {
            var info = node as FeatureToMatchInformation;
            if (info != null && info.FeatureToMatch.Feature.FID == fid)
            {
                return info;
            }
            if (node.HasSubnodes)
            {
                foreach (INodeInformation subnode in node.GetSubnodes())
                {
                    info = FindNode(fid, subnode);
                    if (info != null)
                    {
                        return info;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Entry point for showing a new set of features; the list is kept for later rebuilds and
        /// for the child scans in the actions.
        /// </summary>
        public void CreateNodesForDataMatching(IList<IFeatureToMatch> featuresToMatch)
        {
            this.featuresToMatch = featuresToMatch;
            ReCreateNodesForDataMatching();
            RefreshExplorer();
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException for an unknown key, including the separator key,
        /// which CreateActions leaves out of the map.
        /// </summary>
        public UniversalAction GetAction(String key)
        {
            UniversalAction action;
            if (actions.TryGetValue(key, out action))
            {
                return action;
            }
            throw new ArgumentOutOfRangeException("key");
        }
        /// <summary>
        /// Builds a status text for the selection. Ready-to-import status wins over errors, errors
        /// over the generic several-features text, and an empty string is returned when none
        /// applies.
        /// </summary>
        public String GetDescriptionForSelectedNode()
        {
            // The description is a format with a {0} slot that the chosen status text fills at the
            // end.
            String description = "{0}";
            IFeatureToMatch singleFeature;
            var featuresMap = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            var featureInfo = Selected as FeatureToMatchInformation;
            if (featureInfo != null)
            {
                singleFeature = featureInfo.FeatureToMatch;
                featuresMap.Add(singleFeature.Feature.FID, singleFeature);
            }
            else
            {
                singleFeature = null;
                ((INode) Selected).GetFeaturesToMatch(featuresMap);
                if (featuresMap.Count == 1)
                {
                    foreach (IFeatureToMatch feature in featuresMap.Values)
                    {
                        singleFeature = feature;                        
                    }
                }
            }
            if (singleFeature != null)
            {
                if (singleFeature.Parent != null)
                {
                    // The literal "{0}" is passed as the first argument, so the formatted parent
                    // text still contains a {0} slot for the status inserted by a later Format.
                    description = String.Format(Resources.FeatureHasParentFeature, "{0}", singleFeature.Parent.Feature.GetStringForUser());
                }
                if (singleFeature.IsReadyToImport)
                {
                    // An excluded feature reports Excluded even when it is also new.
                    if (singleFeature.IsExcluded)
                    {
                        return String.Format(description, Resources.FeatureExcluded);
                    }
                    if (singleFeature.IsNewFeature)
                    {
                        return String.Format(description, Resources.FeatureNew);
                    }
                    return String.Format(description, Resources.FeatureMatched);
                }
            }
            // Errors are used only when no ready-to-import status returned first: one error shows
            // its own description, two or more show the generic text.
            List<KeyValuePair<IFeatureToMatch, DataMatchingError>> errors = GetSelectedErrors();
            if (errors.Count != 0)
            {
                if (errors.Count == 1)
                {
                    return String.Format(description, errors[0].Value.Description);
                }
                return String.Format(description, Resources.MultipleErrors);
            }
            // Reached with features but no errors and no single ready feature, as for a category
            // of several matched features.
            if (featuresMap.Count > 0)
            {
                return String.Format(description, Resources.MultipleFeatures);
            }
            return String.Empty; 
        }
        /// <summary>
        /// Returns the selected feature, or the only distinct feature under the selected node;
        /// returns null when the subtree holds zero or several.
        /// </summary>
        public IFeatureToMatch GetSelectedFeatureToMatch()
        {
            var featureInfo = Selected as FeatureToMatchInformation;
            if (featureInfo != null)
            {
                return featureInfo.FeatureToMatch;
            }
            var map = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            ((INode)Selected).GetFeaturesToMatch(map);
            if (map.Count == 1)
            {
                foreach (IFeatureToMatch featureToMatch in map.Values)
                {
                    return featureToMatch;
                }
            }
            return null;
        }

        #region Actions

        /// <summary>
        /// Replaces the base delete action with this controller's actions, inserted at the position
        /// the delete action held, and fills the key map used by GetAction.
        /// </summary>
        public override IList<UniversalAction> CreateActions()
        {
            IList<UniversalAction> standardActions = base.CreateActions();
            var index = -1;
            for (var i = 0; i < standardActions.Count; i++)
            {
                if (standardActions[i].Key == "TB_ACT_DELETE")
                {
                    index = i;
                    standardActions.RemoveAt(i);
                    break;
                }
            }
            // index++ keeps the inserted actions in this order. Data matching gives Exclude,
            // Ignore error, Select matching, Open matching, Match automatically; otherwise it
            // gives Open matching, Keep old values, Replace with new values.
            if (actionsForDataMatching)
            {
                standardActions.Insert(index++, new UniversalAction(FeatureToMatchController.ACTION_EXCLUDE, Resources.ExcludeFeature, null, null, false, AdaptExclude, PerformExclude));
                standardActions.Insert(index++, new UniversalAction(FeatureToMatchController.ACTION_IGNORE_ERROR, Resources.IgnoreError, null, null, false, AdaptIgnoreError, PerformIgnoreError));
                standardActions.Insert(index++, new UniversalAction(FeatureToMatchController.ACTION_SELECT_MATCHING, Resources.SelectMatchingFeatureFromMap, null, null, false, AdaptSelectMatching, PerformSelectMatching));
            }
            standardActions.Insert(index++, new UniversalAction(FeatureToMatchController.ACTION_OPEN_MATCHING, Resources.OpenMatchingFeatureInDialog, null, null, false, AdaptOpenMatching, PerformOpenMatching));
            if (actionsForDataMatching)
            {
                standardActions.Insert(index++, new UniversalAction(ACTION_MATCH_AUTOMATICALLY, Resources.MatchFeaturesAutomatically, null, null, false, AdaptMatchAutomatically, PerformMatchAutomatically));                
            }
            else
            {
                standardActions.Insert(index++, new UniversalAction(ACTION_KEEP_OLD_VALUES, Resources.KeepOldValues, null, null, false, AdaptKeepOldValues, PerformKeepOldValues));
                standardActions.Insert(index++, new UniversalAction(ACTION_REPLACE_WITH_NEW_VALUES, Resources.ReplaceWithNewValues, null, null, false, AdaptReplaceWithNewValues, PerformReplaceWithNewValues));
            }
            actions = new HashMap<string, UniversalAction>(EqualityComparers.StringEqualityComparer.Instance);
            foreach (UniversalAction action in standardActions)
            {
                // Entries keyed "|" are kept in the returned list but not in the lookup map.
                if (!String.Equals("|", action.Key, StringComparison.InvariantCultureIgnoreCase))
                {
                    actions.Add(action.Key, action);
                }
            }
            return standardActions;
        }
        /// <summary>
        /// Enables the action when at least one selected feature is not yet excluded, and uses the
        /// plural caption when more than one would change.
        /// </summary>
        private void AdaptExclude(UniversalController controller, UniversalAction action)
        {
            // Each Adapt and Perform callback is bound to this controller; any other controller is
            // rejected.
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            var featuresToExclude = 0;
            foreach (IFeatureToMatch feature in GetSelectedFeaturesToMatch())
            {
                if (!feature.IsExcluded)
                {
                    featuresToExclude++;                    
                }
            }
            action.Enabled = featuresToExclude != 0;
            if (featuresToExclude > 1)
            {
                action.ContextMenuCaption = Resources.ExcludeFeatures;
                action.TooltipText = Resources.ExcludeFeatures;
            }
            else
            {
                action.ContextMenuCaption = Resources.ExcludeFeature;
                action.TooltipText = Resources.ExcludeFeature;
            }
        }
        /// <summary>
        /// Marks every selected feature as excluded, then rebuilds the tree so those features move
        /// to the Excluded category.
        /// </summary>
        private void PerformExclude(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            foreach (IFeatureToMatch feature in GetSelectedFeaturesToMatch())
            {
                if (!feature.IsExcluded)
                {
                    feature.IsExcluded = true;
                }
            }
            this.ReCreateNodesForDataMatching();
            this.RefreshExplorer();
        }
        /// <summary>
        /// Enables the action when the selection yields at least one error; more than one error
        /// switches to the plural caption.
        /// </summary>
        private void AdaptIgnoreError(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            Int32 errors = this.GetSelectedErrors().Count;
            action.Enabled = errors != 0;
            if (errors > 1)
            {
                action.ContextMenuCaption = Resources.IgnoreErrors;
                action.TooltipText = Resources.IgnoreErrors;
            }
            else
            {
                action.ContextMenuCaption = Resources.IgnoreError;
                action.TooltipText = Resources.IgnoreError;
            }
        }
        /// <summary>
        /// Removes each selected error from its feature. A feature left with no errors is looked up
        /// again in the main document, and its children are re-matched.
        /// </summary>
        private void PerformIgnoreError(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            List<KeyValuePair<IFeatureToMatch, DataMatchingError>> errors = this.GetSelectedErrors();
            foreach (KeyValuePair<IFeatureToMatch, DataMatchingError> error in errors)
            {
                // The check is repeated per pair because one feature can hold several selected
                // errors. With two of them, the first pass leaves one error, and only the second
                // pass clears the list and triggers the lookup.
                if (error.Key.HasErrors)
                {
                    error.Key.Errors.Remove(error.Value);
                    if (!error.Key.HasErrors)
                    {
                        IList<Feature> mainFeaturesMatching = error.Key.FindFeaturesInMainDocument(this.mainDocument.Connection);
                        // Only an unambiguous lookup sets a matching feature; zero or several hits
                        // leave MatchingFeature null.
                        if (mainFeaturesMatching.Count == 1)
                        {
                            error.Key.MatchingFeature = mainFeaturesMatching[0];
                        }
                        else
                        {
                            error.Key.MatchingFeature = null;                            
                        }
                        // Children that still hold errors may depend on this parent's match, so
                        // their matching state is reset and matching is run again.
                        foreach (IFeatureToMatch child in this.featuresToMatch)
                        {
                            if (error.Key== child.Parent && child.HasErrors)
                            {
                                // The exclusion flag is saved and restored around the reset, so
                                // re-matching does not change the user's exclusion choice.
                                Boolean isExcluded = child.IsExcluded;
                                child.ResetMatchingState();
                                child.FindFeaturesInMainDocument(this.mainDocument.Connection);
                                child.IsExcluded = isExcluded;
                            }
                            
                        }
                    }
                }
            }
            this.ReCreateNodesForDataMatching();
            this.RefreshExplorer();
        }
        /// <summary>
        /// Needs a connected map and exactly one feature node selected, because the action prompts
        /// for a feature on the map.
        /// </summary>
        private void AdaptSelectMatching(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            if (!base.Document.Map.IsConnected(false))
            {
                action.Enabled = false;
            }
            else
            {
                var featureInfo = Selected as FeatureToMatchInformation;
                action.Enabled = featureInfo != null;
            }
        }
        /// <summary>
        /// Lets the user pick the matching feature on the map for the single selected feature, then
        /// stores it, clears the feature's errors and re-matches its erroneous children.
        /// </summary>
        private void PerformSelectMatching(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            // The map prompt is not available in the standalone client.
            if (ProductInfo.CurrentlyRunning == Product.ClientStandalone)
            {
                throw new NotSupportedException();
            }
            var featureInfo = Selected as FeatureToMatchInformation;
            if (featureInfo != null)
            {
                IFeatureToMatch singleFeature = featureInfo.FeatureToMatch;
                Feature matchingFeature;
                MapPromptFeatureResult promptResult = mainDocument.Map.SelectFeature(Resources.SelectMatchingFeaturePrompt);                
                matchingFeature = promptResult.Feature;
                // An empty result with a status other than Cancel returns without change. With
                // Cancel, execution continues with matchingFeature null, so the stored match is
                // replaced by null.
                if (matchingFeature == null)
                {
                    if (promptResult.Status != MapPromptStatus.Cancel)
                    {
                        // The prompt works in the map window, so the explorer is brought back to
                        // the front when it is set to stay in front.
                        if (KeepInFront)
                        {
                            BringToFront();
                        }
                        return;
                    }
                }
                else                    
                {
                    // The picked feature must come from the main document's connection; otherwise
                    // the user is told and nothing changes.
                    if (mainDocument.Connection != matchingFeature.FeatureClass.Connection)
                    {
                        Document.ApplicationObject.MessageBox(Resources.SelectedFeatureInWrongDocument);
                        if (KeepInFront)
                        {
                            BringToFront();
                        }
                        return;
                    }
                    // When the imported feature lives in an attribute table but a geometry feature
                    // was picked, the attribute feature linked to that utility feature is used
                    // instead. This swap happens only if the utility class's attribute class has
                    // the imported class's name.
                    if (singleFeature.Feature.FeatureClass.IsAttributeTable && !matchingFeature.FeatureClass.IsAttributeTable)
                    {
                        UtilityFeatureClass utilityFc = UtilityFeatureClassFactory.GetInstance(matchingFeature);
                        if (utilityFc != null && 
                            String.Equals(utilityFc.AttrFeatureClass.Name, singleFeature.Feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            UtilityFeature utilityFeature = utilityFc.GetUtilityFeature(matchingFeature);
                            if (utilityFeature != null && utilityFeature.AttrFeature != null)
                            {
                                matchingFeature = utilityFeature.AttrFeature;
                            }
                        }
                    }
                    // A class name that still differs, compared without regard to case, needs the
                    // user's confirmation; declining leaves the feature unchanged.
                    if (!String.Equals(matchingFeature.FeatureClass.Name, singleFeature.Feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase)
                        && !Document.ApplicationObject.ConfirmBox(String.Format(Resources.FeatureClassesDoNotMatchTemplate, singleFeature.Feature.FeatureClass.Caption, matchingFeature.FeatureClass.Caption)))
                    {
                        if (KeepInFront)
                        {
                            BringToFront();
                        }
                        return;
                    }
                }
                // An explicit pick also clears exclusion and every error, so the feature is
                // treated as matched.
                singleFeature.MatchingFeature = matchingFeature;
                singleFeature.IsExcluded = false;
                if (singleFeature.HasErrors)
                {
                    singleFeature.Errors.Clear();
                }
                // Same child re-matching as in PerformIgnoreError, with each child's exclusion
                // flag kept.
                foreach (IFeatureToMatch child in this.featuresToMatch)
                {
                    if (singleFeature == child.Parent && child.HasErrors)
                    {
                        Boolean isExcluded = child.IsExcluded;
                        child.ResetMatchingState();
                        child.FindFeaturesInMainDocument(this.mainDocument.Connection);
                        child.IsExcluded = isExcluded;
                    }

                }
                this.ReCreateNodesForDataMatching();
                this.RefreshExplorer();
                if (KeepInFront)
                {
                    BringToFront();
                }
            }
        }
        /// <summary>
        /// Enabled only for a single feature node whose feature is not new, since a new feature has
        /// no counterpart to open.
        /// </summary>
        private void AdaptOpenMatching(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            var featureInfo = Selected as FeatureToMatchInformation;
            action.Enabled = featureInfo != null && !featureInfo.FeatureToMatch.IsNewFeature;
        }
        /// <summary>
        /// Opens the main-document features that match the selected one, with one dialog per
        /// feature class.
        /// </summary>
        private void PerformOpenMatching(UniversalController controller, UniversalAction action)
        {
            var featureInfo = Selected as FeatureToMatchInformation;
            if (featureInfo != null)
            {
                IList<Feature> features = featureInfo.FeatureToMatch.FindFeaturesInMainDocument(mainDocument.Connection);
                Autodesk.Map.IM.Collections.Generic.HashSet<long> uniqueFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                HashMap<long, FeatureList> featureLists = new HashMap<long, FeatureList>(EqualityComparers.Int64EqualityComparer.Instance);
                foreach (Feature feature in features)
                {
                    // Put reports whether the FID was newly added, so null entries and repeated
                    // FIDs are skipped before grouping.
                    if (feature != null && uniqueFeatures.Put(feature.FID))
                    {
                        // Grouping by class ID collects one FeatureList per class. Three hits, two
                        // from class 7 and one from class 9, open two dialogs.
                        long fcId = feature.FeatureClass.ID;
                        FeatureList myFeatures;
                        if (!featureLists.TryGetValue(fcId, out myFeatures))
                        {
                            myFeatures = new FeatureList();
                            featureLists.Add(fcId, myFeatures);
                        }
                        myFeatures.Add(feature);
                    }
                }
                foreach (KeyValuePair<long, FeatureList> entry in featureLists)
                {
                    mainDocument.OpenDialog(entry.Value);
                }
            }
        }
        /// <summary>
        /// Enabled whenever the selection holds at least one feature.
        /// </summary>
        private void AdaptMatchAutomatically(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            Int32 features = GetSelectedFeaturesToMatch().Count;
            action.Enabled = features != 0;
        }
        /// <summary>
        /// Re-matches every selected feature with a progress display, rebuilds the tree and selects
        /// the single feature again if one was selected.
        /// </summary>
        private void PerformMatchAutomatically(UniversalController controller, UniversalAction action)
        {
            ICollection<IFeatureToMatch> featuresToMatch = this.GetSelectedFeaturesToMatch();
            if (featuresToMatch.Count != 0)
            {
                IFeatureToMatch singleFeature;
                // The single feature is kept before the rebuild, because the rebuild replaces
                // every node object and the selection has to be found again by FID.
                var featureInfo = Selected as FeatureToMatchInformation;
                if (featureInfo != null)
                {
                    singleFeature = featureInfo.FeatureToMatch;
                }
                else
                {
                    singleFeature = null;
                }
                // Falls back to a DummyStatusDisplay when there is no factory or the factory
                // returns null.
                IStatusDisplay status = (this.createStatusDisplay != null ? createStatusDisplay() : null)
                    ?? new DummyStatusDisplay();
                // The display is disposed only when it implements IDisposable; the as-cast yields
                // null otherwise, and using accepts null.
                using (status as System.IDisposable)
                {
                    status.Minimum = 0;
                    // One step per feature; the background method calls PerformStep once for each
                    // matched item.
                    status.Maximum = featuresToMatch.Count;
                    status.Value = 0;
                    status.Status = Resources.MatchingFeatures;
                    this.PerformMatchAutomaticallyBackground(status, featuresToMatch);                    
                }
                this.ReCreateNodesForDataMatching();
                this.RefreshExplorer();
                if (singleFeature != null)
                {
                    this.SelectNodeFor(singleFeature);
                }
            }
        }
        /// <summary>
        /// Matches the given features in an order taken from their parent links. Only the first
        /// params entry is used.
        /// </summary>
        private void PerformMatchAutomaticallyBackground(IStatusDisplay status, params ICollection<IFeatureToMatch>[] parameters)
        {
            ICollection<IFeatureToMatch> featuresToMatch = parameters[0];
            var duplicateGraph = new Graph<IFeatureToMatch>();
            var fidToNode = new HashMap<long, Node<IFeatureToMatch>>(EqualityComparers.Int64EqualityComparer.Instance);
            // Every feature is reset before any is matched. FIDs are unique here because
            // GetSelectedFeaturesToMatch keys its map by FID, so Add does not meet a duplicate.
            foreach (IFeatureToMatch feature in featuresToMatch)
            {
                feature.ResetMatchingState();
                fidToNode.Add(feature.Feature.FID, duplicateGraph.AddNode(feature));
            }
            foreach (IFeatureToMatch feature in featuresToMatch)
            {
                Node<IFeatureToMatch> parentNode;
                // An edge is added only when the parent is in the same selection; parents outside
                // it place no ordering constraint.
                if (feature.Parent != null && fidToNode.TryGetValue(feature.Parent.Feature.FID, out parentNode))
                {
                    Node<IFeatureToMatch> node = fidToNode[feature.Feature.FID];
                    duplicateGraph.AddEdge(parentNode, node);
                }
            }
            var sorter = new TopologicalSort();
            var nodes = new List<ITopologyItem>();
            foreach (Node<IFeatureToMatch> node in fidToNode.Values)
            {
                nodes.Add(node);
            }
            TracingResult result;
            // If sorting fails, InvalidOperationException ends the action after all selected
            // features have already been reset and before any lookup.
            if (!sorter.Trace(nodes, null, Direction.Backward, false, out result))
            {
                throw new InvalidOperationException();
            }
            var stack = new Stack<TracingResult>();
            stack.Push(result);
            // Walks the result tree depth-first with an explicit stack. Each item is matched
            // before the items listed as its children, and the do-while also processes the root
            // result.
            do
            {
                TracingResult currentItem = stack.Pop();
                foreach (TracingResult child in currentItem.Children)
                {
                    stack.Push(child);
                }
                ((Node<IFeatureToMatch>) currentItem.Item).Payload.FindFeaturesInMainDocument(mainDocument.Connection);
                status.PerformStep();
            } while (stack.Count != 0);
        }
        /// <summary>
        /// Enabled when at least one selected, non-excluded, non-new feature has an attribute whose
        /// comparison with its matching feature is not Equal.
        /// </summary>
        private void AdaptKeepOldValues(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            int featuresToProcess = 0;
            foreach (IFeatureToMatch feature in this.GetSelectedFeaturesToMatch())
            {
                if (!feature.IsExcluded && !feature.IsNewFeature)
                {
                    Boolean allEqual = true;
                    // The scan stops at the first differing attribute, since one difference is
                    // enough for the feature to count.
                    foreach (String attribute in feature.GetAttributesToCompare())
                    {
                        AttributeComparison comparison = feature.CompareAttribute(feature.MatchingFeature, feature.Feature, attribute);
                        if (comparison != AttributeComparison.Equal)
                        {
                            allEqual = false;
                            break;
                        }
                    }
                    if (!allEqual)
                    {
                        featuresToProcess++;
                    }
                }
            }
            action.Enabled = featuresToProcess != 0;
        }
        /// <summary>
        /// Settles every differing attribute in favour of the main-document value, then re-checks
        /// the feature for conflicts.
        /// </summary>
        private void PerformKeepOldValues(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            foreach (IFeatureToMatch feature in GetSelectedFeaturesToMatch())
            {
                if (!feature.IsExcluded && !feature.IsNewFeature)
                {
                    foreach (String attribute in feature.GetAttributesToCompare())
                    {
                        AttributeComparison comparison = feature.CompareAttribute(feature.MatchingFeature, feature.Feature, attribute);
                        if (comparison != AttributeComparison.Equal)
                        {
                            feature.ResolveConflict(attribute, AttributeComparison.KeepOld);
                        }
                    }
                    if (feature.HasErrors)
                    {
                        // Removal uses a newly created AttributeValuesConflicting error, so it
                        // relies on DataMatchingError equality to find the stored one.
                        feature.Errors.Remove(DataMatchingError.AttributeValuesConflicting());
                    }
                    // The conflict test runs again after resolving, so the error comes back if
                    // some conflict remains.
                    feature.TestForAttributeConflicts();
                }
            }
            // Rebuilds the tree as well as refreshing it, so resolved features can change
            // category.
            this.RefreshFeatureExplorer();
        }
        /// <summary>
        /// Enables the action under the same rule as Keep old values.
        /// </summary>
        private void AdaptReplaceWithNewValues(UniversalController controller, UniversalAction action)
        {
            AdaptKeepOldValues(controller, action);
        }
        /// <summary>
        /// Same steps as PerformKeepOldValues, but each conflict is settled with the imported
        /// value.
        /// </summary>
        private void PerformReplaceWithNewValues(UniversalController controller, UniversalAction action)
        {
            if (controller != this)
            {
                throw new InvalidOperationException();
            }
            foreach (IFeatureToMatch feature in this.GetSelectedFeaturesToMatch())
            {
                if (!feature.IsExcluded && !feature.IsNewFeature)
                {
                    foreach (String attribute in feature.GetAttributesToCompare())
                    {
                        AttributeComparison comparison = feature.CompareAttribute(feature.MatchingFeature, feature.Feature, attribute);
                        if (comparison != AttributeComparison.Equal)
                        {
                            feature.ResolveConflict(attribute, AttributeComparison.KeepNew);
                        }
                    }
                    if (feature.HasErrors)
                    {
                        feature.Errors.Remove(DataMatchingError.AttributeValuesConflicting());
                    }
                    feature.TestForAttributeConflicts();
                }
            }
            this.RefreshFeatureExplorer();
        }

        #endregion

        /// <summary>
        /// Rebuilds the nodes from featuresToMatch and redraws the explorer, which every
        /// state-changing action needs.
        /// </summary>
        public void RefreshFeatureExplorer()
        {
            this.ReCreateNodesForDataMatching();
            this.RefreshExplorer();
        }
        /// <summary>
        /// Returns the top-level nodes that are not the New, Matched or Excluded category. Null
        /// slots in categoryNodes never equal a real node, so they do not disturb the test.
        /// </summary>
        [NotNull]
        private ICollection<FeatureToMatchCategoryInformation> GetErrorCategoryNodes()
        {
            var errorNodes = new List<FeatureToMatchCategoryInformation>();
            foreach (FeatureToMatchCategoryInformation node in base.Nodes)
            {
                if (node != NewFeaturesCategory && node != MatchedFeaturesCategory && node != ExcludedFeaturesCategory)
                {
                    errorNodes.Add(node);
                }
            }
            return errorNodes;
        }
        /// <summary>
        /// Rebuilds the whole tree from featuresToMatch. Features go to regular or error
        /// categories, children are nested under every node of their parent, and large categories
        /// are grouped by feature class.
        /// </summary>
        private void ReCreateNodesForDataMatching()
        {
            this.Nodes.Clear();
            // Maps each FID to all nodes showing that feature. A feature listed under two error
            // categories has two nodes, and its children are attached under both.
            var parentNodes = new MultiHashMap<long, FeatureToMatchInformation, List<FeatureToMatchInformation>>(
                EqualityComparers.Int64EqualityComparer.Instance,
                ContainerManipulators.CollectingListManipulator<FeatureToMatchInformation>.Instance);
            // Error categories are keyed by description text, so several error codes that share a
            // text share one node.
            var errorNodes = new HashMap<String, FeatureToMatchCategoryInformation>(EqualityComparers.StringEqualityComparer.Instance);
            var matchedFeatureMap = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            categoryNodes = new FeatureToMatchCategoryInformation[3]; //New, Matched, Excluded
            foreach (IFeatureToMatch featureToMatch in featuresToMatch)
            {
                long fid = featureToMatch.Feature.FID;
                // A feature whose parent is in the import and has the same excluded, new and dummy
                // state is queued for nesting under its parent.
                if (featureToMatch.Parent != null
                    && featureToMatch.Parent.IsInImport
                    && featureToMatch.IsExcluded == featureToMatch.Parent.IsExcluded
                    && featureToMatch.IsNewFeature == featureToMatch.Parent.IsNewFeature
                    && featureToMatch.IsDummyFeature == featureToMatch.Parent.IsDummyFeature)
                {
                    matchedFeatureMap.Add(fid, featureToMatch);
                    // With no errors, or only the parent-matching error, the feature appears
                    // nested only. Any other error also places it under error categories.
                    if (!featureToMatch.HasErrors || 
                        (featureToMatch.Errors.Count == 1 && featureToMatch.Errors[0].ErrorCode == DataMatchingErrorCode.ErrorWhileMatchingParentFeature))
                    {
                        continue;                        
                    }
                }
                // Non-excluded features with errors get one node per error, except the
                // parent-matching error. A feature whose only error is that one and that did not
                // qualify for nesting gets no node at all.
                if (!featureToMatch.IsExcluded && (featureToMatch.HasErrors))
                {
                    foreach (DataMatchingError error in featureToMatch.Errors)
                    {
                        if (error.ErrorCode != DataMatchingErrorCode.ErrorWhileMatchingParentFeature)
                        {
                            FeatureToMatchCategoryInformation errorNode = this.GetNodeForErrorCategory(error, errorNodes);
                            var info = new FeatureToMatchInformation(featureToMatch, null, error);
                            errorNode.GetSubnodes().Add(info);
                            parentNodes.AddValue(fid, info);              
                        }
                    }
                    continue;
                }
                // Dummy features get no node of their own; only their FID is recorded in
                // parentNodes.
                if (featureToMatch.IsDummyFeature)
                {
                    parentNodes.Add(fid);
                }
                else
                {
                    FeatureToMatchCategoryInformation nodeForCategory = this.GetNodeForRegularCategory(featureToMatch, categoryNodes);
                    var featureInfo = new FeatureToMatchInformation(featureToMatch, null);
                    nodeForCategory.GetSubnodes().Add(featureInfo);
                    parentNodes.AddValue(fid, featureInfo);
                }
            }
            // Attaches queued children in rounds. A child waits while its parent is still queued.
            // For A, B under A and C under B, round one places B under A's nodes and round two
            // places C under B's nodes.
            while (matchedFeatureMap.Count > 0)
            {
                var featuresLeft = new List<IFeatureToMatch>();
                foreach (IFeatureToMatch childFeature in matchedFeatureMap.Values)
                {
                    Debug.Assert(childFeature.Parent != null);
                    long fid = childFeature.Feature.FID;
                    long parentFid = childFeature.Parent.Feature.FID;
                    // The parent is no longer queued; if it was never placed, parentNodes has no
                    // entry and the child is dropped.
                    if (!matchedFeatureMap.ContainsKey(parentFid))
                    {
                        ICollection<FeatureToMatchInformation> nodes;
                        if (parentNodes.TryGetValue(parentFid, out nodes))
                        {
                            if (childFeature.IsDummyFeature)
                            {
                                parentNodes.Add(fid);
                            }
                            else
                            {
                                foreach (FeatureToMatchInformation node in nodes)
                                {
                                    var featureInfo = new FeatureToMatchInformation(childFeature, null);
                                    node.GetSubnodes().Add(featureInfo);
                                    parentNodes.AddValue(fid, featureInfo);
                                }                                
                            }
                        }
                    }
                    else
                    {
                        featuresLeft.Add(childFeature);
                    }
                }
                // Only the children still waiting go into the next round.
                matchedFeatureMap.Clear();
                foreach (IFeatureToMatch item in featuresLeft)
                {
                    matchedFeatureMap.Add(item.Feature.FID, item);
                }
            }
            // Regular categories are added in slot order New, Matched, Excluded, skipping empty
            // slots.
            foreach (FeatureToMatchCategoryInformation node in categoryNodes)
            {
                if (node != null)
                {
                    this.CreateSubnodesForFeatureClasses(node);
                    this.Nodes.Add(node);
                }
            }
            if (errorNodes.Count > 0)
            {
                String[] errorDescriptions = new String[errorNodes.Count];
                FeatureToMatchCategoryInformation[] errorCategories = new FeatureToMatchCategoryInformation[errorNodes.Count];
                var i = 0;
                foreach (KeyValuePair<String, FeatureToMatchCategoryInformation> entry in errorNodes)
                {
                    errorDescriptions[i] = entry.Key;
                    errorCategories[i++] = entry.Value;
                }
                // Sorts the category array in step with the description keys, so error categories
                // follow the regular ones in alphabetical order of their texts.
                Array.Sort(errorDescriptions, errorCategories);
                for (var k = 0; k < errorCategories.Length; k++)
                {
                    this.CreateSubnodesForFeatureClasses(errorCategories[k]);
                    Nodes.Add(errorCategories[k]);                    
                }                
            }
        }
        /// <summary>
        /// Maps the error code to a category text and returns the shared node for that text,
        /// creating it on first use. Codes without a case of their own, such as ValueIsNull, go to
        /// the OtherErrors category.
        /// </summary>
        private FeatureToMatchCategoryInformation GetNodeForErrorCategory(DataMatchingError error, 
            HashMap<String, FeatureToMatchCategoryInformation> errorNodes)
        {
            String description;
            switch (error.ErrorCode)
            {
                case DataMatchingErrorCode.AttributeValuesConflicting:
                    description = Resources.AttributeValuesConflict;
                    break;
                case DataMatchingErrorCode.CanNotFindMainFeatureClass:
                    description = Resources.CanNotFindFcInMainDocument;
                    break;
                case DataMatchingErrorCode.CanNotMatchThisFeatureClass:
                    description = Resources.DoNotKnowHowToMatchFeature;
                    break;
                case DataMatchingErrorCode.ErrorWhileMatchingParentFeature:
                    description = Resources.UnableToMatchParentFeature;
                    break;                
                case DataMatchingErrorCode.DifferentNumberOfSoftSplits:
                    description = Resources.NumberOfSoftSplitsNotEqual;
                    break;
                case DataMatchingErrorCode.FoundManholesButNotSection:
                    description = Resources.MatchedFromAndToButNotSection;
                    break;
                case DataMatchingErrorCode.MatchingAttributeIsNull:
                    description = Resources.MatchingAttributeIsNull;
                    break;
                case DataMatchingErrorCode.MatchingUnknownFeatureClassHeuristically:
                    description = Resources.MatchingHeuristically;
                    break;
                // Both codes share one description and therefore one node.
                case DataMatchingErrorCode.MultipleManholesFoundWithMatchingName:
                case DataMatchingErrorCode.MultipleMatchingFeatures:
                    description = Resources.MutipleFeaturesInMainDocument;
                    break;
                case DataMatchingErrorCode.UnableToFindMatchingSoftSplit:
                case DataMatchingErrorCode.ParentNewAndNotInImport:
                case DataMatchingErrorCode.UnableToFindUtilityGeometryFeature:
                    description = Resources.FeatureCanNotBeFound;
                    break;
                case DataMatchingErrorCode.ValueIsNull:
                default:
                    description = Resources.OtherErrors;
                    break;
            }
            FeatureToMatchCategoryInformation nfck;
            if (!errorNodes.TryGetValue(description, out nfck))
            {
                nfck = new FeatureToMatchCategoryInformation(description, true);
                errorNodes.Add(description, nfck);
            }
            return nfck;
        }
        /// <summary>
        /// Picks the category by precedence Excluded, then New, then Matched, creating it lazily so
        /// that empty categories never appear.
        /// </summary>
        private FeatureToMatchCategoryInformation GetNodeForRegularCategory(IFeatureToMatch feature, FeatureToMatchCategoryInformation[] categoryNodes)
        {
            if (feature.IsExcluded)
            {
                if (categoryNodes[2] == null)
                {
                    categoryNodes[2] = new FeatureToMatchCategoryInformation(Resources.ExcludedFeatures, false);                    
                }
                return categoryNodes[2];
            }
            if (feature.IsNewFeature)
            {
                // Placing a feature in New also clears its matching feature as a side effect of
                // the rebuild.
                feature.MatchingFeature = null;
                if (categoryNodes[0] == null)
                {
                    categoryNodes[0] = new FeatureToMatchCategoryInformation(Resources.NewFeatures, false);
                }
                return categoryNodes[0];
            }
            if (categoryNodes[1] == null)
            {
                categoryNodes[1] = new FeatureToMatchCategoryInformation(Resources.MatchedWithoutProblems, false);                
            }
            return categoryNodes[1];
        }
        /// <summary>
        /// Groups a category's direct entries by feature class once there are more than 8. Nine
        /// features of two classes become two class nodes; eight or fewer stay flat.
        /// </summary>
        private void CreateSubnodesForFeatureClasses(CategoryNodeInformation node)
        {
            if (node.GetSubnodes().Count > 8)
            {
                // A copy is taken because the subnode list is cleared and then refilled with class
                // nodes.
                IList<INodeInformation> currentNodes = new List<INodeInformation>(node.GetSubnodes());
                node.GetSubnodes().Clear();
                foreach (INodeInformation subnodeInfo in currentNodes)
                {
                    // The cast holds because categories receive only feature nodes directly before
                    // this grouping.
                    var fInfo = (FeatureToMatchInformation) subnodeInfo;
                    FeatureClassToMatchInformation fcInfo = this.GetSubnodeForFeatureClass(node, fInfo.FeatureToMatch.Feature.FeatureClass);
                    fcInfo.GetSubnodes().Add(fInfo);
                }                
            }
        }
        /// <summary>
        /// Linear search for an existing class node, compared with FeatureClass.Equals; a new node
        /// is appended when none is found.
        /// </summary>
        private FeatureClassToMatchInformation GetSubnodeForFeatureClass(INodeInformation node, FeatureClass fc)
        {
            if (node.HasSubnodes)
            {
                foreach (INodeInformation subnodeInfo in node.GetSubnodes())
                {
                    // After the clear in CreateSubnodesForFeatureClasses, the node holds only
                    // class nodes, so this cast holds.
                    var fcInfo = (FeatureClassToMatchInformation)subnodeInfo;
                    if (fcInfo.FeatureClass.Equals(fc))
                    {
                        return fcInfo;
                    }
                }                
            }
            var newFcInfo = new FeatureClassToMatchInformation(fc);
            node.GetSubnodes().Add(newFcInfo);
            return newFcInfo;
        }
        /// <summary>
        /// Collects the distinct features under the selection, keyed by FID; the result is empty
        /// when nothing is selected.
        /// </summary>
        private ICollection<IFeatureToMatch> GetSelectedFeaturesToMatch()
        {
            var map = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
            var node = (INode) Selected;
            if (node != null)
            {
                node.GetFeaturesToMatch(map);
            }
            return map.Values;
        }
        #region HelperClasses
        /// <summary>
        /// Every node the rebuild creates implements this interface, which is what makes the INode
        /// casts on Selected and on subnodes hold.
        /// </summary>
        private interface INode : INodeInformation
        {
            void GetFeaturesToMatch(HashMap<long, IFeatureToMatch> map);
            void GetErrors(IList<KeyValuePair<IFeatureToMatch, DataMatchingError>> list);
        }
        private class FeatureToMatchCategoryInformation : CategoryNodeInformation, INode
        {
            /// <summary>
            /// True for nodes from GetNodeForErrorCategory; SelectNodeFor uses it to search error
            /// categories first.
            /// </summary>
            private Boolean isErrorCategory;
            public FeatureToMatchCategoryInformation(String description, Boolean isErrorCategory)
                : base(description)
            {
                this.isErrorCategory = isErrorCategory;
            }

            /// <summary>
            /// Recomputed on every read by gathering distinct FIDs from the whole subtree, so
            /// nested children count and a repeated feature counts once.
            /// </summary>
            public override String Text
            {
                get
                {
                    var featuresInCategory = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
                    this.GetFeaturesToMatch(featuresInCategory);
                    return String.Format(Resources.CategoryNodeTemplate, base.Text, featuresInCategory.Count);
                }
            }

            /// <summary>
            /// Delegates to each subnode, whether feature node or class node, adding nothing of its
            /// own.
            /// </summary>
            public void GetFeaturesToMatch(HashMap<long, IFeatureToMatch> map)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode) subnode).GetFeaturesToMatch(map);
                    }
                }
            }
            /// <summary>
            /// Carries no error itself; collects only what its subnodes report.
            /// </summary>
            public void GetErrors(IList<KeyValuePair<IFeatureToMatch, DataMatchingError>> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode)subnode).GetErrors(list);
                    }
                }
            }
            public Boolean IsErrorCategory
            {
                get
                {
                    return this.isErrorCategory;
                }
            }
        }
        private class FeatureClassToMatchInformation : FeatureClassCategoryNodeInformation, INode
        {
            public FeatureClassToMatchInformation(FeatureClass fc) : base(fc)
            {
                
            }
            /// <summary>
            /// Counts direct entries only, unlike the category text, so nested children are not
            /// included.
            /// </summary>
            public override String Text
            {
                get
                {
                    return String.Format(Resources.CategoryNodeTemplate, base.Text, this.GetSubnodes().Count);
                }
            }
            /// <summary>
            /// Uses the icon for the class's feature type.
            /// </summary>
            public override String ImageName
            {
                get
                {
                    return FeatureNodeInformation.GetImageName(this.FeatureClass.Type);
                }
            }
            /// <summary>
            /// Pass-through to the feature nodes grouped under this class.
            /// </summary>
            public void GetFeaturesToMatch(HashMap<long, IFeatureToMatch> map)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode)subnode).GetFeaturesToMatch(map);
                    }
                }
            }
            /// <summary>
            /// Pass-through to the grouped feature nodes.
            /// </summary>
            public void GetErrors(IList<KeyValuePair<IFeatureToMatch, DataMatchingError>> list)
            {
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode)subnode).GetErrors(list);
                    }
                }
            }
        }
        /// <summary>
        /// Tree node for one imported feature. It can carry one error when it sits in an error
        /// category and can hold nested child features.
        /// </summary>
        private class FeatureToMatchInformation : CategoryNodeInformation, INode
        {
            private IFeatureToMatch featureToMatch;
            /// <summary>
            /// Every construction in this controller passes null, so highlighting uses the feature
            /// itself.
            /// </summary>
            private ICollection<Feature> zoomHighlight;
            /// <summary>
            /// Null for nodes in regular categories and for nested children; set only for nodes
            /// placed under an error category.
            /// </summary>
            private DataMatchingError error;
            public FeatureToMatchInformation(IFeatureToMatch featureToMatch, ICollection<Feature> zoomHighlight)
                : this(featureToMatch, zoomHighlight, null)
            {                
            }
            /// <summary>
            /// The label is the feature's user-facing string.
            /// </summary>
            public FeatureToMatchInformation(IFeatureToMatch featureToMatch, ICollection<Feature> zoomHighlight, DataMatchingError error)
                : base(featureToMatch.Feature.GetStringForUser())
            {
                this.featureToMatch = featureToMatch;
                this.zoomHighlight = zoomHighlight;
                this.error = error;
            }
            public IFeatureToMatch FeatureToMatch
            {
                get
                {
                    return this.featureToMatch;
                }                        
            }
            public override void GetFcFidPairs(IList<FcFidPair> list)
            {
                list.Add(new FcFidPair(featureToMatch.Feature));                
            }
            public override NodeInformation.Amount GetAmountOfFeaturesForHighlightOrZoom()
            {
                return Amount.OneFeature;
            }
            /// <summary>
            /// Without an explicit list, the feature is highlighted only if it is not from an
            /// attribute table and has geometry.
            /// </summary>
            public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
            {
                if (zoomHighlight == null)
                {
                    Feature feature = featureToMatch.Feature;
                    if (!feature.FeatureClass.IsAttributeTable && feature.Geometry != null)
                    {
                        list.Add(new FcFidPair(feature));
                    }
                }
                else
                {
                    foreach (Feature feature in zoomHighlight)
                    {
                        list.Add(new FcFidPair(feature));
                    }
                }
                base.GetFcFidPairsForHighlightOrZoom(list);                
            }
            public override String ImageName
            {
                get
                {
                    return FeatureNodeInformation.GetImageName(featureToMatch.Feature.FeatureClass.Type);
                }
            }
            /// <summary>
            /// The feature object itself serves as the node key.
            /// </summary>
            public override Object Key
            {
                get
                {
                    return featureToMatch;
                }
            }
            /// <summary>
            /// Put stores the feature under its FID, replacing any earlier entry for the same FID,
            /// then adds the nested children.
            /// </summary>
            public void GetFeaturesToMatch(HashMap<long, IFeatureToMatch> map)
            {
                map.Put(featureToMatch.Feature.FID, featureToMatch);
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode)subnode).GetFeaturesToMatch(map);
                    }
                }
            }
            /// <summary>
            /// Reports its own error, if any, followed by those of nested children, so selecting an
            /// error node yields exactly that one pair.
            /// </summary>
            public void GetErrors(IList<KeyValuePair<IFeatureToMatch, DataMatchingError>> list)
            {
                if (error != null)
                {
                    list.Add(new KeyValuePair<IFeatureToMatch, DataMatchingError>(this.FeatureToMatch, error));
                }
                if (this.HasSubnodes)
                {
                    foreach (INodeInformation subnode in base.GetSubnodes())
                    {
                        ((INode)subnode).GetErrors(list);
                    }
                }
            }
            public override NodeInformation.Amount GetAmountOfFeatures()
            {
                return NodeInformation.Amount.OneFeature;
            }
        }
        /// <summary>
        /// Leaf node showing one error description for one feature; it never has children, and
        /// GetSubnodes throws.
        /// </summary>
        private class ErrorDescriptionInformation : NodeInformation, INode
        {
            private DataMatchingError error;
            private IFeatureToMatch feature;
            public ErrorDescriptionInformation(DataMatchingError error, IFeatureToMatch feature)
            {
                this.error = error;
                this.feature = feature;
            }
            public override void GetFcFidPairs(IList<FcFidPair> list)
            {
                
            }
            public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
            {
                
            }
            public override IList<INodeInformation> GetSubnodes()
            {
                throw new NotSupportedException();
            }
            public override Boolean HasSubnodes
            {
                get
                {
                    return false;
                }
            }
            public override String ImageName
            {
                get
                {
                    return null;
                }
            }
            public override Object Key
            {
                get
                {
                    return error;
                }
            }
            public override String Text
            {
                get
                {
                    return error.Description;
                }
            }
            /// <summary>
            /// Contributes no features, so it does not affect counts or feature-based actions.
            /// </summary>
            public void GetFeaturesToMatch(HashMap<long, IFeatureToMatch> map)
            {
                
            }
            /// <summary>
            /// Always reports its single feature/error pair.
            /// </summary>
            public void GetErrors(IList<KeyValuePair<IFeatureToMatch, DataMatchingError>> list)
            {
                list.Add(new KeyValuePair<IFeatureToMatch, DataMatchingError>(feature, error));
            }
        }
        #endregion       
    }
}
