/*
 * Enforces relation rules between feature classes when features are deleted, split or joined, and
 * then applies the effects to the related features. The before-delete rule sorts each batch of
 * events by feature class into plain deletes, split parts and join parts. For every active
 * relation it throws FeatureHasChildrenException when the change is not allowed, and it also
 * follows the chain of relations further down through the RecursivelyAssert methods. Child FIDs
 * and merge plans are stored on the event containers through SaveData. The after-delete rule reads
 * them back through LoadData, keyed by relation ID, and deletes, nulls, reassigns, splits or
 * merges the child features. Merge, split and assign logics added through Register are kept in
 * lock-guarded lists sorted by Priority, and the Default logics act as the last resort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.FeatureRules;
    using Autodesk.Map.IM.Tools.Delegates;

    /// <summary>
    /// Holds both rule methods, the helpers that query and change related features, and the
    /// registries of merge, split and assign logics that callers add through Register and remove
    /// through UnRegister.
    /// </summary>
    public class DeleteChildFeaturesRules : ServerSideReplacement
    {
        /// <summary>
        /// Version string passed to both rule definition attributes below, so the two rules always
        /// report the same version.
        /// </summary>
        private const string RuleVersion = "8.00.08";

        /// <summary>
        /// Before-delete rule, run with the whole batch of events. It only checks and records:
        /// nothing is deleted or updated here. A thrown exception stops the remaining relations and
        /// feature classes from being examined.
        /// </summary>
        [BeforeDeleteFeatureRuleDef(50, "Delete (Collect FIDs)", "DeleteChildFeatures", RuleVersion, Group = "Delete child features", IsDefaultRule = true, FixedRuleDefId = 10, FixedRuleGroupId = 10)]
        private void DeleteChildFeatures_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Events are grouped per feature class, so the relations of a class are looked up and
            // handled once for all of its events rather than once per event.
            HashMap<FeatureClass, DeleteSplitMergeList<FidCancelEventArgs>> list = new HashMap<FeatureClass, DeleteSplitMergeList<FidCancelEventArgs>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
            for (int i = 0; i < eventArgs.Length; i++)
            {
                FidCancelEventArgs args = eventArgs[i];
                DeleteSplitMergeList<FidCancelEventArgs> splitList = null;
                // The bucket for a class is created on the first event of that class; later events
                // of the same class reuse it.
                if (!list.TryGetValue(args.FeatureClass, out splitList))
                {
                    splitList = new DeleteSplitMergeList<FidCancelEventArgs>();
                    list.Add(args.FeatureClass, splitList);
                }

                // Split is tested before join, so an event flagged as both goes into the split
                // bucket. Only events that are neither become plain deletes.
                if (args.IsPartOfSplit)
                {
                    splitList.AddSplit(args);
                }
                else if (args.IsPartOfJoin)
                {
                    splitList.AddMerge(args);
                }
                else
                {
                    splitList.AddDelete(args);
                }
            }

            foreach (KeyValuePair<FeatureClass, DeleteSplitMergeList<FidCancelEventArgs>> pair in list)
            {
                FeatureClass featureClass = pair.Key;
                DeleteSplitMergeList<FidCancelEventArgs> splitList = pair.Value;
                // The handlers below pass this class's deleted FIDs as the parent-side FIDs of
                // these relations, so each relation here looks from the deleted features down to
                // their children.
                List<Relation> relations = Connection.Relations[featureClass.Name, true, false];
                foreach (Relation relation in relations)
                {
                    // Inactive relations, and relations that are not between two feature classes,
                    // are skipped entirely and impose no rule.
                    if (relation.Active && relation.RelationBetweenFeatureClasses)
                    {
                        // Throws InvalidRelationException for an unknown relation type or an
                        // unknown split or merge mode before any query is run.
                        ValidateRelation(relation);
                        List<FidCancelEventArgs> l;
                        // A mode of None makes split or join events count as plain deletes; any
                        // other mode gives them their own handler and keeps them out of l. For
                        // example, with SplitMode Split and MergeMode None, splits go to
                        // HandleChildRelationBeforeSplit and l holds deletes plus joins.
                        if (relation.SplitMode == RelationSplitMode.None)
                        {
                            if (relation.MergeMode == RelationMergeMode.None)
                            {
                                // Both modes are None, so every event of the class, split and join
                                // parts included, is checked as a delete.
                                l = CollectLists(splitList.Delete, splitList.Split, splitList.Merge);
                            }
                            else
                            {
                                // Join events are handled by merge mode here and therefore left
                                // out of the delete list built on the next step.
                                HandleChildRelationBeforeMerge(relation, splitList.Merge);

                                l = CollectLists(splitList.Delete, splitList.Split);
                            }
                        }
                        else
                        {
                            // Split events are handled by split mode and never reach the delete
                            // check for this relation.
                            HandleChildRelationBeforeSplit(relation, splitList.Split);

                            if (relation.MergeMode == RelationMergeMode.None)
                            {
                                l = CollectLists(splitList.Delete, splitList.Merge);
                            }
                            else
                            {
                                HandleChildRelationBeforeMerge(relation, splitList.Merge);
                                // Both modes are set, so only plain deletes remain; this may be
                                // null when the batch had none, and the handler then returns at
                                // once.
                                l = splitList.Delete;
                            }
                        }

                        // l is null when none of the chosen buckets had events;
                        // HandleChildRelationBeforeDelete returns without querying in that case.
                        HandleChildRelationBeforeDelete(relation, l);
                    }
                }

                // Relations where this class is on the child side: the deleted FIDs are looked up
                // as child FIDs to find parents.
                List<Relation> inverseRelations = Connection.Relations[featureClass.Name, false, true];
                foreach (Relation relation in inverseRelations)
                {
                    if (relation.Active && relation.RelationBetweenFeatureClasses)
                    {
                        // The relation type is checked here, but split and merge modes are not
                        // validated, unlike ValidateRelation.
                        if (!RelationType.IsValidRelationType(relation.RelationType, true))
                        {
                            throw new InvalidRelationException();
                        }

                        List<FidCancelEventArgs> l;
                        // The same bucketing by split and merge mode decides which events count as
                        // deletes for the parent check. Split or join events of a relation with a
                        // mode are not checked here at all, because no split or merge handler
                        // exists for this direction.
                        if (relation.SplitMode == RelationSplitMode.None)
                        {
                            if (relation.MergeMode == RelationMergeMode.None)
                            {
                                l = CollectLists(splitList.Delete, splitList.Split, splitList.Merge);
                            }
                            else
                            {
                                l = CollectLists(splitList.Delete, splitList.Split);
                            }
                        }
                        else
                        {
                        	if (relation.MergeMode == RelationMergeMode.None)
                        	{
                        		l = CollectLists(splitList.Delete, splitList.Merge);
                        	}
                        	else
                        	{
                        		l = splitList.Delete;
                        	}
                        }

                        // Only relations of type C have an effect here: if any of the listed
                        // features still has a parent, the delete is refused.
                        HandleParentRelationBeforeDelete(relation, l);
                    }
                }
            }
        }

        /// <summary>
        /// After-delete rule. It repeats the bucketing of the before rule and reads back what that
        /// rule stored per relation. Relations on the child side are not revisited, because their
        /// check needs no follow-up action.
        /// </summary>
        [AfterDeleteFeatureRuleDef(130, "Delete (Batch)", "DeleteChildFeatures", RuleVersion, Group = "delete child features", IsDefaultRule = true, FixedRuleDefId = 11, FixedRuleGroupId = 10)]
        private void DeleteChildFeatures_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // Same per-class grouping as in the before rule, so each relation sees the same split
            // of events into deletes, split parts and join parts.
            HashMap<FeatureClass, DeleteSplitMergeList<FidEventArgs>> list = new HashMap<FeatureClass, DeleteSplitMergeList<FidEventArgs>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
            for (int i = 0; i < eventArgs.Length; i++)
            {
                var args = eventArgs[i];
                DeleteSplitMergeList<FidEventArgs> splitList = null;
                if (!list.TryGetValue(args.FeatureClass, out splitList))
                {
                    splitList = new DeleteSplitMergeList<FidEventArgs>();
                    list.Add(args.FeatureClass, splitList);
                }

                if (args.IsPartOfSplit)
                {
                    splitList.AddSplit(args);
                }
                else if (args.IsPartOfJoin)
                {
                    splitList.AddMerge(args);
                }
                else
                {
                    splitList.AddDelete(args);
                }
            }

            foreach (KeyValuePair<FeatureClass, DeleteSplitMergeList<FidEventArgs>> pair in list)
            {
                FeatureClass featureClass = pair.Key;
                DeleteSplitMergeList<FidEventArgs> splitList = pair.Value;
                List<Relation> relations = Connection.Relations[featureClass.Name, true, false];
                foreach (Relation relation in relations)
                {
                    // Marks the start of a relation for the fallback assign logic;
                    // AssignChildFeature, called from the split handler below, consults that
                    // logic. RelationEnded is called further down only for relations that pass the
                    // active check.
                    fallbackFeatureAssignLogic.RelationStarted();
                    if (relation.Active && relation.RelationBetweenFeatureClasses)
                    {
                        ValidateRelation(relation);
                        List<FidEventArgs> l;
                        // Mirrors the before rule: a mode of None makes split or join parts plain
                        // deletes, and a mode other than None sends them to their own
                        // after-handler.
                        if (relation.SplitMode == RelationSplitMode.None)
                        {
                            if (relation.MergeMode == RelationMergeMode.None)
                            {
                                l = CollectLists(splitList.Delete, splitList.Split, splitList.Merge);
                            }
                            else
                            {
                                // Join events are applied by merge mode here; the same events are
                                // left out of the delete list on the next step.
                                HandleChildRelationAfterMerge(relation, splitList.Merge);

                                l = CollectLists(splitList.Delete, splitList.Split);
                            }
                        }
                        else
                        {
                            // Split events are applied by split mode. Children are reassigned or
                            // split, never deleted, for these events.
                            HandleChildRelationAfterSplit(relation, splitList.Split);

                            if (relation.MergeMode == RelationMergeMode.None)
                            {
                                l = CollectLists(splitList.Delete, splitList.Merge);
                            }
                            else
                            {
                                HandleChildRelationAfterMerge(relation, splitList.Merge);
                                l = splitList.Delete;
                            }
                        }

                        // Deletes or nulls the children that were stored for the deleted features,
                        // depending on the relation type.
                        HandleChildRelationAfterDelete(relation, l);
                        fallbackFeatureAssignLogic.RelationEnded();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a merge logic once; a logic already present by Equals is ignored. The list is
        /// re-sorted by ascending Priority, so a lower value is consulted first by
        /// FindIdenticalFeature and MergeFeatures. List.Sort is not stable, so logics with equal
        /// Priority have no guaranteed order.
        /// </summary>
        public void Register([NotNull] IFeatureMergeLogic mergeLogic)
        {
            if (mergeLogic == null)
            {
                throw new ArgumentNullException("mergeLogic");
            }

            // The list itself is the lock object, the same one that readers lock before copying it
            // with ToArray, so a reader never sees it half-sorted.
            lock (mergeLogics)
            {
                if (!mergeLogics.Contains(mergeLogic))
                {
                    mergeLogics.Add(mergeLogic);
                    mergeLogics.Sort(((x, y) => x.Priority.CompareTo(y.Priority)));
                }
            }
        }

        /// <summary>
        /// Removes the first entry equal to the given logic. A logic that was never registered is
        /// ignored without error.
        /// </summary>
        public void UnRegister([NotNull] IFeatureMergeLogic mergeLogic)
        {
            if (mergeLogic == null)
            {
                throw new ArgumentNullException("mergeLogic");
            }

            lock (mergeLogics)
            {
                int tmpIdx = mergeLogics.IndexOf(mergeLogic);
                if (tmpIdx >= 0)
                {
                    mergeLogics.RemoveAt(tmpIdx);
                }
            }
        }

        /// <summary>
        /// Adds a split logic once and keeps the list ordered by ascending Priority, the order
        /// SplitFeature walks it in. Equal priorities keep no guaranteed order.
        /// </summary>
        public void Register([NotNull] IFeatureSplitLogic splitLogic)
        {
            if (splitLogic == null)
            {
                throw new ArgumentNullException("splitLogic");
            }

            lock (splitLogics)
            {
                if (!splitLogics.Contains(splitLogic))
                {
                    splitLogics.Add(splitLogic);
                    splitLogics.Sort(((x, y) => x.Priority.CompareTo(y.Priority)));
                }
            }
        }

        /// <summary>
        /// Removes a registered split logic; nothing happens if it is not in the list.
        /// </summary>
        public void UnRegister([NotNull] IFeatureSplitLogic splitLogic)
        {
            if (splitLogic == null)
            {
                throw new ArgumentNullException("splitLogic");
            }

            lock (splitLogics)
            {
                int tmpIdx = splitLogics.IndexOf(splitLogic);
                if (tmpIdx >= 0)
                {
                    splitLogics.RemoveAt(tmpIdx);
                }
            }
        }

        /// <summary>
        /// Adds an assign logic once and keeps the list ordered by ascending Priority.
        /// AssignChildFeature asks the logics in this order and stops at the first usable answer.
        /// </summary>
        public void Register([NotNull] IFeatureAssignLogic assignLogic)
        {
            if (assignLogic == null)
            {
                throw new ArgumentNullException("assignLogic");
            }

            lock (assignLogics)
            {
                if (!assignLogics.Contains(assignLogic))
                {
                    assignLogics.Add(assignLogic);
                    assignLogics.Sort(((x, y) => x.Priority.CompareTo(y.Priority)));
                }
            }
        }

        /// <summary>
        /// Removes a registered assign logic; nothing happens if it is not in the list.
        /// </summary>
        public void UnRegister([NotNull] IFeatureAssignLogic assignLogic)
        {
            if (assignLogic == null)
            {
                throw new ArgumentNullException("assignLogic");
            }

            lock (assignLogics)
            {
                int tmpIdx = assignLogics.IndexOf(assignLogic);
                if (tmpIdx >= 0)
                {
                    assignLogics.RemoveAt(tmpIdx);
                }
            }
        }

        /// <summary>
        /// Replaces the fallback assign logic used when no registered assign logic gives a usable
        /// index. Null is rejected, so the field always holds an instance.
        /// </summary>
        public void RegisterFallbackFeatureAssignLogic([NotNull] DefaultFeatureAssignLogic assignFallbackLogic)
        {
            if (assignFallbackLogic == null)
            {
                throw new ArgumentNullException("assignFallbackLogic");
            }

            lock (thisLock)
            {
                fallbackFeatureAssignLogic = assignFallbackLogic;
            }
        }

        /// <summary>
        /// Resets to a fresh DefaultFeatureAssignLogic, but only if the given instance is the
        /// current fallback by reference. Any other instance is ignored, so one caller cannot reset
        /// another caller's fallback.
        /// </summary>
        public void UnRegisterFallbackFeatureAssignLogic([NotNull] DefaultFeatureAssignLogic assignFallbackLogic)
        {
            if (!ReferenceEquals(fallbackFeatureAssignLogic, assignFallbackLogic))
            {
                return;
            }

            lock (thisLock)
            {
                fallbackFeatureAssignLogic = new DefaultFeatureAssignLogic();
            }
        }

        #region Handling child relation

        /// <summary>
        /// Checks one relation for features being deleted. For P, any child at all refuses the
        /// delete. For D, the child FIDs are stored and the cascade below them is checked. For N,
        /// the child FIDs are only stored so that the after rule can null their link. N is matched
        /// case-sensitively, while P and D ignore case.
        /// </summary>
        private void HandleChildRelationBeforeDelete(Relation relation, List<FidCancelEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            if (string.Equals("P", relation.RelationType, StringComparison.OrdinalIgnoreCase))
            {
                // Only a yes/no count query is run; the actual child FIDs are not needed when
                // existence alone refuses the delete.
                if (FetchHasChildFeatures(eventArgs.Select(e => e.FID), relation))
                {
                    throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture,
                                                                        Properties.Resources.CannotDeleteFeatureHasChildren,
                                                                        relation.ChildFeatureClass.Caption));
                }
            }
            else if (string.Equals("D", relation.RelationType, StringComparison.OrdinalIgnoreCase))
            {
                // Map from deleted parent FID to its child FIDs. These are stored per event so
                // that the after rule can delete exactly these children.
                IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                if (childFeatureIds.Count != 0)
                {
                    // The relation just followed is seeded into the visited set, so the recursive
                    // walk does not come back through it.
                    HashSet<long> ignoreRelations = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                    ignoreRelations.Add(relation.ID);
                    // The delegate gives the deduplicated, sorted child FIDs. It is only invoked
                    // when a relation further down actually needs them.
                    RecursivelyAssertDeletePossible(ignoreRelations, relation, new Lazy<IList<long>>(delegate { return new List<long>(CollectValues(childFeatureIds)); }));
                }
            }
            else if (string.Equals("N", relation.RelationType, StringComparison.Ordinal))
            {
                // Children are recorded but not checked further. The after rule keeps them and
                // only clears their link column.
                IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
            }
        }

        /// <summary>
        /// Records children of split features for the after rule. Assign needs no check because
        /// children are only re-pointed. Split also walks the relations below the children, because
        /// those children will themselves be split. None is never passed in by the caller but is
        /// handled as a no-op.
        /// </summary>
        private void HandleChildRelationBeforeSplit(Relation relation, List<FidCancelEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            switch (relation.SplitMode)
            {
                case RelationSplitMode.None:
                    break;
                case RelationSplitMode.Assign:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                    }
                    break;
                case RelationSplitMode.Split:
                    {
                        // Same map as for Assign, but the stored FIDs are used after the split to
                        // split each child once per new parent.
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                        if (childFeatureIds.Count != 0)
                        {
                            HashSet<long> ignoreRelations = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                            ignoreRelations.Add(relation.ID);
                            // Checks that the children's own relations allow them to be split,
                            // with this relation excluded from the walk.
                            RecursivelyAssertSplitPossible(ignoreRelations, relation, new Lazy<IList<long>>(() => new List<long>(CollectValues(childFeatureIds))));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Prepares the after-merge handling of join events for one relation, by merge mode. It
        /// stores child FIDs, and for Identical and MergeIdenticalKeepOthers it also stores the
        /// planned merge groups on the shared JoinEventArgs. Each mode may throw if the merge
        /// cannot be applied to the children.
        /// </summary>
        private void HandleChildRelationBeforeMerge(Relation relation, List<FidCancelEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            switch (relation.MergeMode)
            {
                case RelationMergeMode.None:
                    break;
                // Keep: after the join, the children of the first old feature are kept and the
                // children of the other old features are deleted, so only the latter must pass the
                // delete check.
                case RelationMergeMode.Keep:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);

                        HashSet<long> seen = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                        foreach (FidCancelEventArgs args in eventArgs)
                        {
                            // Put returns true only for a new FID. Several events that belong to
                            // the same join are therefore handled once, keyed by the FID of the
                            // resulting feature.
                            if (seen.Put(args.JoinEventArgs.Feature.FID))
                            {
                                List<long> toDelete = new List<long>();
                                // Starts at 1 because the children of OldFeatures[0] survive. For
                                // example, with old features A, B and C, only the children of B
                                // and C are collected for deletion.
                                for (int i = 1; i < args.JoinEventArgs.OldFeatures.Count; i++)
                                {
                                    ICollection<long> im;
                                    if (childFeatureIds.TryGetValue(args.JoinEventArgs.OldFeatures[i].FID, out im))
                                    {
                                        toDelete.AddRange(im);
                                    }
                                }

                                // As in the other branches, the relation that was followed starts
                                // in the ignore set, so it is excluded from the walk.
                                HashSet<long> ignoreRelations = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                                ignoreRelations.Add(relation.ID);
                                RecursivelyAssertDeletePossible(ignoreRelations, relation, new Lazy<IList<long>>(() => toDelete));
                            }
                        }

                        // Stored after the checks, so nothing is recorded for a relation whose
                        // check threw.
                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                    }
                    break;
                // Identical: every old feature must have children that pair up one-to-one as
                // identical, so that each group can be merged into one child. Otherwise the join
                // is refused.
                case RelationMergeMode.Identical:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                        FeatureClass childFeatureClass = relation.ChildFeatureClass;
                        // All children of the join's old features are loaded once, so the analysis
                        // can compare attribute values without further queries.
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        foreach (FidCancelEventArgs args in eventArgs)
                        {
                            // The plan is stored on the JoinEventArgs shared by the events of one
                            // join. A non-null result therefore means this join was already
                            // analysed, and the analysis and recursion are skipped.
                            List<List<long>> mergeLists = LoadData<List<List<long>>>(args.JoinEventArgs, relation);
                            if (mergeLists == null)
                            {
                                // Succeeds only if every old feature has the same number of
                                // children and each pass finds a match in every old feature. On
                                // success the groups are stored for HandleChildRelationAfterMerge.
                                if (AnalyzeMergeIdentical(relation, args.JoinEventArgs.OldFeatures, childFeatureIds, childFeatures, out mergeLists))
                                {
                                    SaveData(args.JoinEventArgs, relation, mergeLists);
                                }
                                else
                                {
                                    throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CanNotIdenticalMergeChildren, childFeatureClass.Caption));
                                }

                                // Each group of identical children will become one merged child,
                                // so their own relations are checked as a merge, starting from
                                // this relation.
                                for (int i = 0; i < mergeLists.Count; i++)
                                {
                                    var merge = mergeLists[i];
                                    HashSet<long> ignoreRelations = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                                    ignoreRelations.Add(relation.ID);
                                    // Fetches the full child features of one group only if a
                                    // deeper Identical or MergeIdenticalKeepOthers relation asks
                                    // for them. The GetCached wrapper is what gets passed down.
                                    Lazy<IList<Feature>> getChildFeatures = new Lazy<IList<Feature>>(() => childFeatureClass.GetFeatures(true, merge));
                                    getChildFeatures = getChildFeatures.GetCached();
                                    RecursivelyAssertMergePossible(ignoreRelations, relation, new Lazy<IList<long>>(() => merge), getChildFeatures);
                                }
                            }
                        }

                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                    }
                    break;
                // Only the child FIDs are stored; the after rule re-points all children to the new
                // feature, so no check is needed beforehand.
                case RelationMergeMode.FirstWins:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                    }
                    break;
                // Merges the children that pair up across the old features and keeps the rest.
                // Unlike Identical, it never refuses the join for unequal child counts.
                case RelationMergeMode.MergeIdenticalKeepOthers:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = FetchChildFeatureIds(eventArgs.Select(e => e.FID), relation);
                        FeatureClass childFeatureClass = relation.ChildFeatureClass;
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        HashSet<long> seen = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                        foreach (FidCancelEventArgs args in eventArgs)
                        {
                            if (seen.Put(args.JoinEventArgs.Feature.FID))
                            {
                                List<List<long>> analysis;
                                List<long> remainingForRest = null;
                                // In this mode AnalyzeMergeIdentical never nulls its result,
                                // because only the Identical mode does, so analysis is safe to use
                                // after a false return.
                                if (!AnalyzeMergeIdentical(relation, args.JoinEventArgs.OldFeatures, childFeatureIds, childFeatures, out analysis))
                                {
                                    // Singleton groups, children with no identical partner, are
                                    // taken out of the merge plan and listed for re-pointing
                                    // instead.
                                    remainingForRest = FixAnalysisForKeepRestMerge(analysis);
                                }

                                // Key is null when every group spanned all old features; the after
                                // rule then only merges groups.
                                KeyValuePair<List<long>, List<List<long>>> saveData = new KeyValuePair<List<long>, List<List<long>>>(remainingForRest, analysis);
                                SaveData(args.JoinEventArgs, relation, saveData);

                                // Only groups left after FixAnalysisForKeepRestMerge are checked
                                // as merges; the removed singletons are not walked.
                                for (int i = 0; i < analysis.Count; i++)
                                {
                                    var merge = analysis[i];
                                    HashSet<long> ignoreRelations = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                                    ignoreRelations.Add(relation.ID);
                                    Lazy<IList<Feature>> getChildFeatures = new Lazy<IList<Feature>>(() => childFeatureClass.GetFeatures(true, merge));
                                    getChildFeatures = getChildFeatures.GetCached();
                                    RecursivelyAssertMergePossible(ignoreRelations, relation, new Lazy<IList<long>>(() => merge), getChildFeatures);
                                }
                            }
                        }

                        SaveChildFeatureIds(eventArgs, relation, childFeatureIds);
                    }
                    break;
            }
        }

        /// <summary>
        /// For relations where the deleted class is the child side, only type C refuses the delete,
        /// and only when a parent row exists for any of the deleted features.
        /// </summary>
        private void HandleParentRelationBeforeDelete(Relation relation, List<FidCancelEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            if (string.Equals("C", relation.RelationType, StringComparison.OrdinalIgnoreCase))
            {
                if (FetchHasParentFeatures(eventArgs.Select(e => e.FID), relation))
                {
                    throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CannotDeleteFeatureHasParent, relation.ParentFeatureClass.Caption));
                }
            }
        }

        /// <summary>
        /// Walks outward from the features that would disappear through reachedBy; these are the
        /// features on reachedBy's child side, produced by getChildFeatureIds. A C relation with a
        /// parent, or a P relation with a child, anywhere on the walk throws. ignoreRelations is
        /// shared across the whole recursion, so each relation is examined at most once, which also
        /// stops cycles.
        /// </summary>
        private void RecursivelyAssertDeletePossible(ITbSet<long> ignoreRelations, Relation reachedBy, Lazy<IList<long>> getChildFeatureIds)
        {
            // First phase: relations where the reached class is on the child side, checked with
            // FetchHasParentFeatures.
            List<Relation> relations = Connection.Relations[reachedBy.ChildFeatureClass.Name, false, true];
            foreach (Relation relation in relations)
            {
                // Put runs first and marks the relation as visited even when it then fails the
                // Active or feature-class test, so such a relation is not looked at again
                // elsewhere in the walk.
                if (ignoreRelations.Put(relation.ID) && relation.Active && relation.RelationBetweenFeatureClasses)
                {
                    ValidateRelation(relation);
                    if (string.Equals("C", relation.RelationType, StringComparison.OrdinalIgnoreCase))
                    {
                        IList<long> childFeatureIds = getChildFeatureIds();
                        // An empty ID list skips the query; no features means nothing can have a
                        // parent.
                        if (childFeatureIds.Count != 0 && FetchHasParentFeatures(childFeatureIds, relation))
                        {
                            throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CannotDeleteFeatureHasParent, relation.ParentFeatureClass.Caption));
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            // Second phase: relations where the reached class is the parent side; these decide
            // whether the cascade continues.
            List<Relation> inverseRelations = Connection.Relations[reachedBy.ChildFeatureClass.Name, true, false];
            foreach (Relation inverseRelation in inverseRelations)
            {
                if (ignoreRelations.Put(inverseRelation.ID) && inverseRelation.Active && inverseRelation.RelationBetweenFeatureClasses)
                {
                    ValidateRelation(inverseRelation);
                    // A P relation refuses the delete if the reached features have any child in
                    // it.
                    if (string.Equals("P", inverseRelation.RelationType, StringComparison.OrdinalIgnoreCase))
                    {
                        IList<long> childFeatureIds = getChildFeatureIds();
                        if (childFeatureIds.Count != 0 && FetchHasChildFeatures(childFeatureIds, inverseRelation))
                        {
                            throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CannotDeleteFeatureHasChildren, inverseRelation.ChildFeatureClass.Caption));
                        }
                    }
                    else
                    {
                        // Any other type continues the walk one level down. The next ID list is
                        // derived lazily from the current one through this relation.
                        RecursivelyAssertDeletePossible(ignoreRelations, inverseRelation, LazyGetChildFeatureIds(getChildFeatureIds, inverseRelation));
                    }
                }
            }
        }

        /// <summary>
        /// Like RecursivelyAssertDeletePossible, but for features that would be split. A C relation
        /// blocks only when its SplitMode is None, and the next level is chosen by the split mode
        /// of each parent-side relation.
        /// </summary>
        private void RecursivelyAssertSplitPossible(ITbSet<long> ignoreRelations, Relation reachedBy, Lazy<IList<long>> getChildFeatureIds)
        {
            List<Relation> relations = Connection.Relations[reachedBy.ChildFeatureClass.Name, false, true];
            foreach (Relation relation in relations)
            {
                if (ignoreRelations.Put(relation.ID) && relation.Active && relation.RelationBetweenFeatureClasses)
                {
                    ValidateRelation(relation);
                    // A relation with a split mode set is not treated as a blocker on the parent
                    // side here.
                    if (relation.SplitMode == RelationSplitMode.None &&
                        string.Equals("C", relation.RelationType, StringComparison.OrdinalIgnoreCase))
                    {
                        IList<long> childFeatureIds = getChildFeatureIds();
                        if (childFeatureIds.Count != 0 && FetchHasParentFeatures(childFeatureIds, relation))
                        {
                            throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CannotDeleteFeatureHasParent, relation.ParentFeatureClass.Caption));
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            List<Relation> inverseRelations = Connection.Relations[reachedBy.ChildFeatureClass.Name, true, false];
            foreach (Relation inverseRelation in inverseRelations)
            {
                if (ignoreRelations.Put(inverseRelation.ID) && inverseRelation.Active && inverseRelation.RelationBetweenFeatureClasses)
                {
                    // The split mode of the relation to the next level decides what happens to the
                    // grandchildren, so it also decides which check applies to them.
                    switch (inverseRelation.SplitMode)
                    {
                        // Assign only re-points the grandchildren to one of the new features, so
                        // nothing further down needs checking.
                        case RelationSplitMode.Assign:
                            break;
                        case RelationSplitMode.None:
                            // With no split mode, the grandchildren are handled as deleted, so the
                            // delete walk takes over.
                            RecursivelyAssertDeletePossible(ignoreRelations, inverseRelation, LazyGetChildFeatureIds(getChildFeatureIds, inverseRelation));
                            break;
                        case RelationSplitMode.Split:
                            // The grandchildren are split in turn, so the split walk continues one
                            // level down.
                            RecursivelyAssertSplitPossible(ignoreRelations, inverseRelation, LazyGetChildFeatureIds(getChildFeatureIds, inverseRelation));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Like the delete walk, but for one group of features that would be merged into one.
        /// getChildFeatureIds gives the group's FIDs; getChildFeatures gives the same group as full
        /// features, which the identical analysis needs. The merge mode of each parent-side
        /// relation decides the check for the next level.
        /// </summary>
        private void RecursivelyAssertMergePossible(ITbSet<long> ignoreRelations, Relation reachedBy, Lazy<IList<long>> getChildFeatureIds, Lazy<IList<Feature>> getChildFeatures)
        {
            List<Relation> relations = Connection.Relations[reachedBy.ChildFeatureClass.Name, false, true];
            foreach (Relation relation in relations)
            {
                if (ignoreRelations.Put(relation.ID) && relation.Active && relation.RelationBetweenFeatureClasses)
                {
                    ValidateRelation(relation);
                    // Only a C relation without a merge mode blocks; a relation with a merge mode
                    // has its own handling.
                    if (relation.MergeMode == RelationMergeMode.None &&
                        string.Equals("C", relation.RelationType, StringComparison.OrdinalIgnoreCase))
                    {
                        IList<long> childFeatureIds = getChildFeatureIds();
                        if (childFeatureIds.Count != 0 && FetchHasParentFeatures(childFeatureIds, relation))
                        {
                            throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CannotDeleteFeatureHasParent, relation.ParentFeatureClass.Caption));
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            List<Relation> inverseRelations = Connection.Relations[reachedBy.ChildFeatureClass.Name, true, false];
            foreach (Relation inverseRelation in inverseRelations)
            {
                if (ignoreRelations.Put(inverseRelation.ID) && inverseRelation.Active && inverseRelation.RelationBetweenFeatureClasses)
                {
                    RelationMergeMode mode = inverseRelation.MergeMode;
                    switch (mode)
                    {
                        // As in the Keep branch before a merge, the first member of the group
                        // keeps its children and the others' children are deleted. For example,
                        // for group [11, 12, 13], only the children of 12 and 13 go to the delete
                        // walk.
                        case RelationMergeMode.Keep:
                            {
                                IList<long> childFeatureIds = getChildFeatureIds();
                                IDictionary<long, ICollection<long>> child2ParentIds = FetchChildFeatureIds(childFeatureIds, inverseRelation);
                                List<long> toDelete = new List<long>();
                                // Index 0 is skipped; its children are the ones kept.
                                for (int i = 1; i < childFeatureIds.Count; i++)
                                {
                                    ICollection<long> im;
                                    if (child2ParentIds.TryGetValue(childFeatureIds[i], out im))
                                    {
                                        toDelete.AddRange(im);
                                    }
                                }

                                RecursivelyAssertDeletePossible(ignoreRelations, inverseRelation, new Lazy<IList<long>>(() => toDelete));
                            }
                            break;
                        // The group's features act as the old parents here. Their children must
                        // pair up as identical, exactly as at the top level, or the merge is
                        // refused.
                        case RelationMergeMode.Identical:
                            {
                                IList<Feature> childFeatures = getChildFeatures();
                                // An empty group or a group without children needs no analysis,
                                // and no query is issued.
                                if (childFeatures.Count != 0)
                                {
                                    IDictionary<long, ICollection<long>> child2ParentIds = FetchChildFeatureIds(childFeatures.Select(f => f.FID), inverseRelation);
                                    if (child2ParentIds.Count != 0)
                                    {
                                        FeatureClass childFeatureClass = inverseRelation.ChildFeatureClass;
                                        IDictionary<long, Feature> childFeatures2 = FetchChildFeatures(CollectValues(child2ParentIds), inverseRelation);
                                        List<List<long>> mergeLists;
                                        if (!AnalyzeMergeIdentical(inverseRelation, childFeatures, child2ParentIds, childFeatures2, out mergeLists))
                                        {
                                            throw new FeatureHasChildrenException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.CanNotIdenticalMergeChildren, childFeatureClass.Caption));
                                        }

                                        // Each pair-up of children becomes another merge one level
                                        // down, so the walk recurses per group.
                                        for (int i = 0; i < mergeLists.Count;i++)
                                        {
                                            var merge = mergeLists[i];
                                            Lazy<IList<Feature>> getChildFeatures2 = new Lazy<IList<Feature>>(() => childFeatureClass.GetFeatures(true, merge));
                                            getChildFeatures2 = getChildFeatures2.GetCached();
                                            RecursivelyAssertMergePossible(ignoreRelations, inverseRelation, new Lazy<IList<long>>(() => merge), getChildFeatures2);
                                        }
                                    }
                                }
                            }
                            break;
                        // With no merge mode, the grandchildren are handled as deleted.
                        case RelationMergeMode.None:
                            RecursivelyAssertDeletePossible(ignoreRelations, inverseRelation, LazyGetChildFeatureIds(getChildFeatureIds, inverseRelation));
                            break;
                        // FirstWins only re-points children, so nothing below needs checking.
                        case RelationMergeMode.FirstWins:
                            break;
                        // Same analysis as Identical, but an unequal pairing is not an error;
                        // singletons are dropped instead.
                        case RelationMergeMode.MergeIdenticalKeepOthers:
                            IList<Feature> childFeatures3 = getChildFeatures();
                            if (childFeatures3.Count != 0)
                            {
                                IDictionary<long, ICollection<long>> child2ParentIds = FetchChildFeatureIds(childFeatures3.Select(f => f.FID), inverseRelation);
                                if (child2ParentIds.Count != 0)
                                {
                                    FeatureClass childFeatureClass = inverseRelation.ChildFeatureClass;
                                    IDictionary<long, Feature> childFeatures2 = FetchChildFeatures(CollectValues(child2ParentIds), inverseRelation);
                                    List<List<long>> analysis;
                                    if (!AnalyzeMergeIdentical(inverseRelation, childFeatures3, child2ParentIds, childFeatures2, out analysis))
                                    {
                                        // The returned FIDs are not needed here. The call only
                                        // removes singleton groups so that they are not checked as
                                        // merges.
                                        FixAnalysisForKeepRestMerge(analysis);
                                    }

                                    for (int i = 0; i < analysis.Count; i++)
                                    {
                                        var merge = analysis[i];
                                        Lazy<IList<Feature>> getChildFeatures2 = new Lazy<IList<Feature>>(() => childFeatureClass.GetFeatures(true, merge));
                                        getChildFeatures2 = getChildFeatures2.GetCached();
                                        RecursivelyAssertMergePossible(ignoreRelations, inverseRelation, new Lazy<IList<long>>(() => merge), getChildFeatures2);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the delegate for the next level of the walk: the sorted, distinct child FIDs of
        /// the current level's features through relation. The query only runs when the result is
        /// invoked. For example, current FIDs [1, 2] with children {1:[7], 2:[7, 8]} give [7, 8].
        /// </summary>
        private static Lazy<IList<long>> LazyGetChildFeatureIds(Lazy<IList<long>> getChildFeatureIds,
                                                                Relation relation)
        {
            Lazy<IList<long>> inverseGetChildFeaturesIds = new Lazy<IList<long>>(delegate
                {
                    IList<long> childFeatureIds = getChildFeatureIds();
                    // Returns an empty array without a query when the level above is empty, so an
                    // empty list is passed on down the walk.
                    if (childFeatureIds.Count == 0)
                    {
                        return new long[0];
                    }

                    IDictionary<long, ICollection<long>> fids = FetchChildFeatureIds(childFeatureIds, relation);
                    if (fids.Count == 0)
                    {
                        return new long[0];
                    }

                    return new List<long>(CollectValues(fids));
                });
            // The GetCached wrapper is what gets returned and shared by all deeper levels that
            // receive it.
            return inverseGetChildFeaturesIds.GetCached();
        }

        /// <summary>
        /// Flattens a parent-to-children map into one set of child FIDs, with duplicates removed
        /// and sorted ascending. For example, {1:[5, 3], 2:[3, 9]} gives [3, 5, 9].
        /// </summary>
        private static ICollection<long> CollectValues(IDictionary<long, ICollection<long>> dictionary)
        {
            BTreeSet<long> result = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
            foreach (ICollection<long> childFeatures in dictionary.Values)
            {
                foreach (long childFeature in childFeatures)
                {
                    result.Put(childFeature);
                }
            }

            return result;
        }

        /// <summary>
        /// Applies a delete to the children that were stored for this relation. For D, the children
        /// are deleted as well. For N, their link column is set to null and they are saved. Other
        /// types need no action after the delete.
        /// </summary>
        private void HandleChildRelationAfterDelete(Relation relation, List<FidEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            if (string.Equals("D", relation.RelationType, StringComparison.OrdinalIgnoreCase))
            {
                // Rebuilt from what the before rule stored on each event; events with nothing
                // stored contribute no children.
                IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                ICollection<long> childFeatures = CollectValues(childFeatureIds);
                relation.ChildFeatureClass.DeleteFeatures(childFeatures);
            }
            else if (string.Equals("N", relation.RelationType, StringComparison.Ordinal))
            {
                IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                foreach (Feature feature in childFeatures.Values)
                {
                    // Clears only the link column; the child features themselves remain.
                    feature.Attributes.Get(relation.ChildColumnName).Value = null;
                }

                relation.ChildFeatureClass.UpdateFeatures(childFeatures.Values, true);
            }
        }

        /// <summary>
        /// Applies a split to the stored children of the split features. Assign re-points each
        /// child to one of the new features. Split tries to split each child once per new feature
        /// and re-points only the children whose split returns false.
        /// </summary>
        private void HandleChildRelationAfterSplit(Relation relation, List<FidEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            switch (relation.SplitMode)
            {
                case RelationSplitMode.None:
                    break;
                case RelationSplitMode.Assign:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            ICollection<long> fidsToCheck;
                            // Stored children are keyed by the FID of the feature that was split,
                            // which is this event's FID.
                            if (childFeatureIds.TryGetValue(args.FID, out fidsToCheck))
                            {
                                foreach (long fidToCheck in fidsToCheck)
                                {
                                    Feature feature;
                                    if (childFeatures.TryGetValue(fidToCheck, out feature))
                                    {
                                        // Overwrites the child's link column with the parent
                                        // column value of the chosen new feature, or DBNull if
                                        // none was chosen and the fallback allows it.
                                        AssignChildFeature(relation, args.SplitEventArgs.Feature, args.SplitEventArgs.NewFeatures, feature);
                                    }
                                }
                            }
                        }

                        // All fetched children are saved, including any whose link did not change.
                        relation.ChildFeatureClass.UpdateFeatures(childFeatures.Values, true);
                    }
                    break;
                case RelationSplitMode.Split:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        // Keyed by FID, so a child reached through more than one event is saved
                        // once.
                        AVLTree<long, Feature> featuresToSave = new AVLTree<long, Feature>(Comparers.Int64Comparer.Instance);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            ICollection<long> fidsToCheck;
                            if (childFeatureIds.TryGetValue(args.FID, out fidsToCheck))
                            {
                                foreach (long fidToCheck in fidsToCheck)
                                {
                                    Feature feature;
                                    // The child is re-pointed and saved only when the split
                                    // reports false. When it reports true, nothing else is done
                                    // with it here.
                                    if (childFeatures.TryGetValue(fidToCheck, out feature) && !SplitFeature(relation, args.SplitEventArgs.Feature, args.SplitEventArgs.NewFeatures, feature))
                                    {
                                        AssignChildFeature(relation, args.SplitEventArgs.Feature, args.SplitEventArgs.NewFeatures, feature);
                                        featuresToSave.Put(feature.FID, feature);
                                    }
                                }
                            }
                        }

                        if (featuresToSave.Count != 0)
                        {
                            relation.ChildFeatureClass.UpdateFeatures(featuresToSave.Values, true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies a join to the stored children, by merge mode, using the plans stored before the
        /// merge for Identical and MergeIdenticalKeepOthers. The seen sets make each join run once
        /// per resulting feature, even though several events belong to it.
        /// </summary>
        private void HandleChildRelationAfterMerge(Relation relation, List<FidEventArgs> eventArgs)
        {
            if (eventArgs == null)
            {
                return;
            }

            switch (relation.MergeMode)
            {
                case RelationMergeMode.None:
                    break;
                // Keep: the children of the first old feature are re-pointed to the join's FID and
                // the children of all other old features are deleted. The delete check for them
                // was done before the merge.
                case RelationMergeMode.Keep:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        HashMap<long, long> idsToChange = new HashMap<long, long>(EqualityComparers.Int64EqualityComparer.Instance);
                        BTreeSet<long> idsToDelete = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

                        HashSet<long> seen = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            if (seen.Put(args.JoinEventArgs.FID))
                            {
                                ICollection<long> helper;
                                // The Count test guards against a join without old features; the
                                // children of OldFeatures[0] are then simply not re-pointed.
                                if (args.JoinEventArgs.OldFeatures.Count != 0 && childFeatureIds.TryGetValue(args.JoinEventArgs.OldFeatures[0].FID, out helper))
                                {
                                    foreach (long fid in helper)
                                    {
                                        // The link column receives the join's FID itself, not the
                                        // parent column value that the other modes copy.
                                        idsToChange.Put(fid, args.JoinEventArgs.FID);
                                    }
                                }

                                for (int i = 1; i < args.JoinEventArgs.OldFeatures.Count; i++)
                                {
                                    if (childFeatureIds.TryGetValue(args.JoinEventArgs.OldFeatures[i].FID, out helper))
                                    {
                                        foreach (long fid in helper)
                                        {
                                            idsToDelete.Put(fid);
                                        }
                                    }
                                }
                            }
                        }

                        if (idsToChange.Count != 0)
                        {
                            // Only the children being re-pointed are loaded; the ones to delete
                            // are removed by FID alone.
                            IDictionary<long, Feature> childFeatures = FetchChildFeatures(idsToChange.Keys, relation);
                            foreach (Feature feature in childFeatures.Values)
                            {
                                feature.Attributes.Get(relation.ChildColumnName).Value = idsToChange[feature.FID];
                            }

                            relation.ChildFeatureClass.UpdateFeatures(childFeatures.Values, false, true);
                        }

                        if (idsToDelete.Count != 0)
                        {
                            relation.ChildFeatureClass.DeleteFeatures(idsToDelete);
                        }
                    }
                    break;
                case RelationMergeMode.Identical:
                    {
                        // Identical: each stored group is merged into one new child linked to the
                        // new feature. When a merge returns false, the group's members are
                        // re-pointed one by one instead.
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        HashSet<long> seen = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                        AVLTree<long, Feature> featuresToSave = new AVLTree<long, Feature>(Comparers.Int64Comparer.Instance);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            if (seen.Put(args.JoinEventArgs.FID))
                            {
                                // The parent column value of the resulting feature is what every
                                // surviving or merged child will link to.
                                object valueOfField = args.JoinEventArgs.Feature.Attributes.Get(relation.ParentColumnName).Value;
                                List<List<long>> mergeLists = LoadData<List<List<long>>>(args.JoinEventArgs, relation);
                                // Null when no plan was stored for this join. Then only the
                                // children stored for this event are re-pointed.
                                if (mergeLists != null)
                                {
                                    foreach (List<long> merge in mergeLists)
                                    {
                                        // MergeFeatures returns true when the join succeeded, or
                                        // when none of the group's members were loaded; only false
                                        // leads to the per-member re-pointing below.
                                        if (!MergeFeatures(args.JoinEventArgs.OldFeatures, args.JoinEventArgs.Feature, merge, childFeatures, relation.ChildColumnName, valueOfField))
                                        {
                                            foreach (long id in merge)
                                            {
                                                Feature childFeature;
                                                if (childFeatures.TryGetValue(id, out childFeature))
                                                {
                                                    childFeature.Attributes.Get(relation.ChildColumnName).Value = valueOfField;
                                                    featuresToSave.Put(childFeature.FID, childFeature);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ICollection<long> fidsToSetValueOf;
                                    if (childFeatureIds.TryGetValue(args.FID, out fidsToSetValueOf))
                                    {
                                        foreach (long fidToSetValueOf in fidsToSetValueOf)
                                        {
                                            Feature childFeature;
                                            if (childFeatures.TryGetValue(fidToSetValueOf, out childFeature))
                                            {
                                                childFeature.Attributes.Get(relation.ChildColumnName).Value = valueOfField;
                                                featuresToSave.Put(childFeature.FID, childFeature);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Nothing is saved when every group merged, because the merge itself
                        // creates the surviving child.
                        if (featuresToSave.Count != 0)
                        {
                            relation.ChildFeatureClass.UpdateFeatures(featuresToSave.Values, true);
                        }
                    }
                    break;
                // FirstWins: every stored child of every old feature is re-pointed to the new
                // feature's parent column value. There is no seen set, since each event only
                // touches its own children.
                case RelationMergeMode.FirstWins:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            object value = args.JoinEventArgs.Feature.Attributes.Get(relation.ParentColumnName).Value;
                            ICollection<long> childFeatureIdsOfOldFeature;
                            if (childFeatureIds.TryGetValue(args.FID, out childFeatureIdsOfOldFeature))
                            {
                                foreach (long childFeatureId in childFeatureIdsOfOldFeature)
                                {
                                    Feature childFeature;
                                    if (childFeatures.TryGetValue(childFeatureId, out childFeature))
                                    {
                                        childFeature.Attributes.Get(relation.ChildColumnName).Value = value;
                                    }
                                }
                            }
                        }

                        relation.ChildFeatureClass.UpdateFeatures(childFeatures.Values, true);
                    }
                    break;
                // Like Identical, but the singletons set aside before the merge are re-pointed
                // first, and then the groups are merged.
                case RelationMergeMode.MergeIdenticalKeepOthers:
                    {
                        IDictionary<long, ICollection<long>> childFeatureIds = LoadChildFeatureIds(eventArgs, relation);
                        IDictionary<long, Feature> childFeatures = FetchChildFeatures(CollectValues(childFeatureIds), relation);
                        HashSet<long> seen = new HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                        AVLTree<long, Feature> featuresToSave = new AVLTree<long, Feature>(Comparers.Int64Comparer.Instance);
                        foreach (FidEventArgs args in eventArgs)
                        {
                            if (seen.Put(args.JoinEventArgs.FID))
                            {
                                object valueOfField = args.JoinEventArgs.Feature.Attributes.Get(relation.ParentColumnName).Value;
                                // If nothing was stored, LoadData returns a default pair with both
                                // parts null, which leads to the simple re-pointing in the else
                                // branch.
                                var value = LoadData<KeyValuePair<List<long>, List<List<long>>>>(args.JoinEventArgs, relation);
                                List<long> remainingForRest = value.Key;
                                List<List<long>> mergeLists = value.Value;
                                if (mergeLists != null)
                                {
                                    // Children with no identical partner in the other old features
                                    // keep existing and are only linked to the new feature.
                                    if (remainingForRest != null)
                                    {
                                        foreach (long id in remainingForRest)
                                        {
                                            Feature childFeature;
                                            if (childFeatures.TryGetValue(id, out childFeature))
                                            {
                                                childFeature.Attributes.Get(relation.ChildColumnName).Value = valueOfField;
                                                featuresToSave.Put(childFeature.FID, childFeature);
                                            }
                                        }
                                    }

                                    foreach (List<long> merge in mergeLists)
                                    {
                                        if (!MergeFeatures(args.JoinEventArgs.OldFeatures, args.JoinEventArgs.Feature, merge, childFeatures, relation.ChildColumnName, valueOfField))
                                        {
                                            foreach (long id in merge)
                                            {
                                                Feature childFeature;
                                                if (childFeatures.TryGetValue(id, out childFeature))
                                                {
                                                    childFeature.Attributes.Get(relation.ChildColumnName).Value = valueOfField;
                                                    featuresToSave.Put(childFeature.FID, childFeature);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    ICollection<long> fidsToSetValueOf;
                                    if (childFeatureIds.TryGetValue(args.FID, out fidsToSetValueOf))
                                    {
                                        foreach (long fidToSetValueOf in fidsToSetValueOf)
                                        {
                                            Feature childFeature;
                                            if (childFeatures.TryGetValue(fidToSetValueOf, out childFeature))
                                            {
                                                childFeature.Attributes.Get(relation.ChildColumnName).Value = valueOfField;
                                                featuresToSave.Put(childFeature.FID, childFeature);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (featuresToSave.Count != 0)
                        {
                            relation.ChildFeatureClass.UpdateFeatures(featuresToSave.Values, true);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Concatenates the non-null lists and returns null if all are null. If only one list is
        /// non-null, that same instance is returned, not a copy, so callers must not add to the
        /// result. For example, (null, [a], [b, c]) gives a new list [a, b, c], while (null, [a],
        /// null) gives the [a] instance itself.
        /// </summary>
        [CanBeNull]
        private static List<T> CollectLists<T>(params List<T>[] lists)
        {
            List<T> result = null;
            bool firstDone = false;
            for (int i = 0; i < lists.Length; i++)
            {
                List<T> list = lists[i];
                if (list == null) continue;
                if (result == null)
                {
                    result = list;
                    continue;
                }

                if (!firstDone)
                {
                    // The first list is copied before anything is appended, so the caller's bucket
                    // lists are never changed.
                    result = new List<T>(result);
                    firstDone = true;
                }

                result.AddRange(list);
            }

            return result;
        }

        /// <summary>
        /// Throws InvalidRelationException for a relation type that IsValidRelationType rejects, or
        /// for any split or merge mode outside the values this class handles. The switches then
        /// cannot meet an unknown mode.
        /// </summary>
        private static void ValidateRelation(Relation relation)
        {
            if (!RelationType.IsValidRelationType(relation.RelationType, true))
            {
                throw new InvalidRelationException();
            }

            switch (relation.SplitMode)
            {
                case RelationSplitMode.None:
                case RelationSplitMode.Assign:
                case RelationSplitMode.Split:
                    switch (relation.MergeMode)
                    {
                        case RelationMergeMode.None:
                        case RelationMergeMode.Keep:
                        case RelationMergeMode.Identical:
                        case RelationMergeMode.FirstWins:
                        case RelationMergeMode.MergeIdenticalKeepOthers:
                            break;
                        default:
                            throw new InvalidRelationException();
                    }
                    break;
                default:
                    throw new InvalidRelationException();
            }
        }

        /// <summary>
        /// True if any of the given parent FIDs has at least one child through relation. A missing
        /// parent or child class throws FeatureClassNotFoundException.
        /// </summary>
        private static bool FetchHasChildFeatures(IEnumerable<long> fidsFrom, Relation relation)
        {
            FeatureClass fcFrom = relation.ParentFeatureClass;
            if (fcFrom == null)
            {
                throw new FeatureClassNotFoundException(relation.ParentTableName);
            }

            Attribute attrFrom = fcFrom.Attributes.Get(relation.ParentColumnName);
            FeatureClass fcTo = relation.ChildFeatureClass;
            if (fcTo == null)
            {
                throw new FeatureClassNotFoundException(relation.ChildTableName);
            }

            Attribute attrTo = fcTo.Attributes.Get(relation.ChildColumnName);

            IEnumerable<KeyValuePair<string, IList<DataParameter>>> conditions;
            string sqlTemplate = BuildFollowRelationQuery(true, fcFrom, attrFrom, fcTo, attrTo, fidsFrom, out conditions);
            // The FIDs can arrive as several conditions, each with its own parameters. One count
            // query runs per condition, and the loop stops at the first non-zero count.
            foreach (KeyValuePair<string, IList<DataParameter>> condLondPair in conditions)
            {
                using (var command = new Command(string.Format(sqlTemplate, condLondPair.Key), fcFrom.Connection))
                {
                    command.Parameters.AddRange(condLondPair.Value);
                    long rowCount = Convert.ToInt64(command.ExecuteScalar());
                    if (rowCount != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps each parent FID in fidsFrom to the FIDs of its children through relation, read as
        /// pairs of (parent FID, child FID) from the query's two columns. Parents without children
        /// get no key.
        /// </summary>
        private static IDictionary<long, ICollection<long>> FetchChildFeatureIds(IEnumerable<long> fidsFrom, Relation relation)
        {
            FeatureClass fcFrom = relation.ParentFeatureClass;
            if (fcFrom == null)
            {
                throw new FeatureClassNotFoundException(relation.ParentTableName);
            }

            Attribute attrFrom = fcFrom.Attributes.Get(relation.ParentColumnName);
            FeatureClass fcTo = relation.ChildFeatureClass;
            if (fcTo == null)
            {
                throw new FeatureClassNotFoundException(relation.ChildTableName);
            }

            Attribute attrTo = fcTo.Attributes.Get(relation.ChildColumnName);
            
            // A multimap, so one parent collects all of its children under a single key.
            MultiHashMap<long, long, long[]> result = new MultiHashMap<long, long, long[]>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.ArrayManipulator<long>.Instance, EqualityComparers.Int64EqualityComparer.Instance);
            IEnumerable<KeyValuePair<string, IList<DataParameter>>> conditions;
            string sqlTemplate = BuildFollowRelationQuery(false, fcFrom, attrFrom, fcTo, attrTo, fidsFrom, out conditions);
            foreach (KeyValuePair<string, IList<DataParameter>> condLondPair in conditions)
            {
                // The condition text for this chunk is put into the {0} slot of the template, and
                // its parameter values are bound on the next step.
                using (var command = new Command(string.Format(sqlTemplate, condLondPair.Key), fcFrom.Connection))
                {
                    command.Parameters.AddRange(condLondPair.Value);
                    using (DataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            // Column 0 is always the FID on the from side and column 1 the FID on
                            // the to side, matching the select order in BuildFollowRelationQuery.
                            long idFrom = dataReader.GetInt64(0);
                            long idTo = dataReader.GetInt64(1);
                            result.PutValue(idFrom, idTo);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads full child features for the given FIDs into a map keyed by FID. An empty input
        /// returns an empty map without a query, and callers rely on that for empty batches.
        /// </summary>
        private static IDictionary<long, Feature> FetchChildFeatures(ICollection<long> childFeatureIds, Relation relation)
        {
            AVLTree<long, Feature> childFeatures = new AVLTree<long, Feature>(Comparers.Int64Comparer.Instance);
            if (childFeatureIds.Count != 0)
            {
                foreach (Feature childFeature in relation.ChildFeatureClass.GetFeatures(true, childFeatureIds))
                {
                    childFeatures.Add(childFeature.FID, childFeature);
                }
            }

            return childFeatures;
        }

        /// <summary>
        /// Same as FetchHasChildFeatures with the roles swapped: the given FIDs are children, and
        /// the query counts their parents through relation.
        /// </summary>
        private static bool FetchHasParentFeatures(IEnumerable<long> fidsFrom, Relation relation)
        {
            FeatureClass fcFrom = relation.ChildFeatureClass;
            if (fcFrom == null)
            {
                throw new FeatureClassNotFoundException(relation.ChildTableName);
            }

            Attribute attrFrom = fcFrom.Attributes.Get(relation.ChildColumnName);
            FeatureClass fcTo = relation.ParentFeatureClass;
            if (fcTo == null)
            {
                throw new FeatureClassNotFoundException(relation.ParentTableName);
            }

            Attribute attrTo = fcTo.Attributes.Get(relation.ParentColumnName);

            IEnumerable<KeyValuePair<string, IList<DataParameter>>> conditions;
            string sqlTemplate = BuildFollowRelationQuery(true, fcFrom, attrFrom, fcTo, attrTo, fidsFrom, out conditions);
            foreach (KeyValuePair<string, IList<DataParameter>> condLondPair in conditions)
            {
                using (var command = new Command(string.Format(sqlTemplate, condLondPair.Key), fcFrom.Connection))
                {
                    command.Parameters.AddRange(condLondPair.Value);
                    long rowCount = Convert.ToInt64(command.ExecuteScalar());
                    if (rowCount != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the SQL for following a relation from fcFrom to fcTo, as a count or as (from FID,
        /// to FID) rows, and returns it with a {0} slot for the FID condition. The shape depends on
        /// which side's column is the primary key, so the join is skipped where a key makes it
        /// unnecessary. The FID conditions come back through conditions.
        /// </summary>
        private static string BuildFollowRelationQuery(bool countOnly, FeatureClass fcFrom, Attribute attrFrom, FeatureClass fcTo, Attribute attrTo, IEnumerable<long> fids, out IEnumerable<KeyValuePair<string, IList<DataParameter>>> conditions)
        {
            StringBuilder builder = new StringBuilder();
            ISqlBuilder sqlBuilder = Autodesk.Map.IM.Data.DAL.Factory.GetInstance(fcFrom.Connection).CreateSqlBuilder(fcFrom.Connection);
            ISchemaInfo schemaInfo = fcFrom.Connection.GetSchemaInfo();
            // The from side links by its own key, so the to table's column already holds the from
            // FIDs, and the query reads only the to table, filtered on attrTo. Its first column
            // therefore is the from FID.
            if (attrFrom.Equals(fcFrom.Attributes.PrimaryKey))
            {
                ITable tblTo = schemaInfo.GetTable(fcTo.Name);
                if (countOnly)
                {
                    builder.Append("select count(*) from ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g where {0}");
                }
                else
                {
                    builder.Append("select ");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(attrTo.Name));
                    builder.Append(", ");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(fcTo.Attributes.PrimaryKey.Name));
                    builder.Append(" from ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g where {0}");
                }

                // The condition is on attrTo, because that column holds the given FIDs in this
                // shape.
                conditions = fcFrom.Connection.BuildMultipleInConditionsEnumerable(fids, attrTo);
            }
            else if (attrTo.Equals(fcTo.Attributes.PrimaryKey))
            {
                // The to side links by its key, so the from rows are filtered by their own FIDs.
                // The exists clause keeps only rows whose link value names an existing to row, and
                // the link value itself is the to FID.
                ITable tblFrom = schemaInfo.GetTable(fcFrom.Name);
                ITable tblTo = schemaInfo.GetTable(fcTo.Name);
                if (countOnly)
                {
                    builder.Append("select count(*) from ");
                    sqlBuilder.AppendTableName(builder, tblFrom);
                    builder.Append(" f where ({0}) and exists (select 1 from ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g where g.");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(fcTo.Attributes.PrimaryKey.Name));
                    builder.Append(" = f.");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(attrFrom.Name));
                    builder.Append(')');
                }
                else
                {
                    builder.Append("select ");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(fcFrom.Attributes.PrimaryKey.Name));
                    builder.Append(", ");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(attrFrom.Name));
                    builder.Append(" from ");
                    sqlBuilder.AppendTableName(builder, tblFrom);
                    builder.Append(" f where ({0}) and exists (select 1 from ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g where g.");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(fcTo.Attributes.PrimaryKey.Name));
                    builder.Append(" = f.");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(attrFrom.Name));
                    builder.Append(')');
                }

                // The condition is on the from table's key, which stays unambiguous because only
                // alias f is in the outer query.
                conditions = fcFrom.Connection.BuildMultipleInConditionsEnumerable(fids, fcFrom.Attributes.PrimaryKey);
            }
            else
            {
                // Neither side links by its key, so the from and to tables are joined on the two
                // link columns, and the given FIDs filter the from side.
                ITable tblFrom = schemaInfo.GetTable(fcFrom.Name);
                ITable tblTo = schemaInfo.GetTable(fcTo.Name);
                if (countOnly)
                {
                    builder.Append("select count(*) from ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g where ");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(attrTo.Name));
                    builder.Append(" in (select distinct ");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(attrFrom.Name));
                    builder.Append(" from ");
                    sqlBuilder.AppendTableName(builder, tblFrom);
                    builder.Append(" f where {0})");
                }
                else
                {
                    builder.Append("select f.");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(fcFrom.Attributes.PrimaryKey.Name));
                    builder.Append(", g.");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(fcTo.Attributes.PrimaryKey.Name));
                    builder.Append(" from ");
                    sqlBuilder.AppendTableName(builder, tblFrom);
                    builder.Append(" f inner join ");
                    sqlBuilder.AppendTableName(builder, tblTo);
                    builder.Append(" g on (f.");
                    sqlBuilder.AppendAttributeName(builder, tblFrom.GetAttribute(attrFrom.Name));
                    builder.Append(" = g.");
                    sqlBuilder.AppendAttributeName(builder, tblTo.GetAttribute(attrTo.Name));
                    builder.Append(") where {0}");
                }

                // Qualified with f., because both tables in the join could have a column of that
                // name.
                conditions = fcFrom.Connection.BuildMultipleInConditionsEnumerable("f." + fcFrom.Attributes.PrimaryKey.Name, fids, fcFrom.Attributes.PrimaryKey);
            }

            // The result still contains {0}; callers fill it once per condition with
            // string.Format.
            return builder.ToString();
        }

        /// <summary>
        /// Stores each event's children under this relation's ID. Events without children get no
        /// entry, so LoadData later returns null for them and they are skipped.
        /// </summary>
        private void SaveChildFeatureIds(List<FidCancelEventArgs> eventArgs, Relation relation, IDictionary<long, ICollection<long>> childFeatureIds)
        {
            for (int i = 0; i < eventArgs.Count; i++)
            {
                FidCancelEventArgs args = eventArgs[i];
                ICollection<long> ids;
                if (childFeatureIds.TryGetValue(args.FID, out ids))
                {
                    SaveData(args, relation, ids);
                }
            }
        }

        /// <summary>
        /// Rebuilds the parent-to-children map from what each event holds for this relation. The
        /// result has the same shape as FetchChildFeatureIds, but no query is run.
        /// </summary>
        private IDictionary<long, ICollection<long>> LoadChildFeatureIds(List<FidEventArgs> eventArgs, Relation relation)
        {
            MultiHashMap<long, long, long[]> childFeatureIds = new MultiHashMap<long, long, long[]>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.ArrayManipulator<long>.Instance, EqualityComparers.Int64EqualityComparer.Instance);
            for (int i = 0; i < eventArgs.Count; i++)
            {
                FidEventArgs eventArg = eventArgs[i];
                ICollection<long> childFeatures = LoadData<ICollection<long>>(eventArg, relation);
                if (childFeatures != null)
                {
                    foreach (long childFeature in childFeatures)
                    {
                        childFeatureIds.PutValue(eventArg.FID, childFeature);
                    }
                }
            }

            return childFeatureIds;
        }

        /// <summary>
        /// Keeps objectToSave on the container in a map keyed by relation ID, created on first use,
        /// so several relations can keep data on one container. The map's value type is fixed by
        /// the first save, so LoadData and later saves on the same container must use the same T,
        /// or the cast fails.
        /// </summary>
        private void SaveData<T>(IDataContainer e, Relation relation, T objectToSave)
        {
            IDictionary<long, T> val = (IDictionary<long, T>)GetValue(e);
            if (val == null)
            {
                val = new HashMap<long, T>(EqualityComparers.Int64EqualityComparer.Instance);
                SetValue(e, val);
            }

            // A second save for the same relation on the same container overwrites the first.
            val[relation.ID] = objectToSave;
        }

        /// <summary>
        /// Returns the value stored for this relation, or default(T) when the container has no map
        /// or no entry for this relation; callers test for null.
        /// </summary>
        private T LoadData<T>(IDataContainer e, Relation relation)
        {
            IDictionary<long, T> val = (IDictionary<long, T>)GetValue(e);
            T result;
            return (val != null && val.TryGetValue(relation.ID, out result)) ? result : default(T);
        }

        /// <summary>
        /// Pairs up the children of the old parents into groups of identical features. Each group
        /// takes at most one child from each parent. It returns true only if every group has one
        /// member per parent. In Identical mode a failure also sets mergeLists to null; in other
        /// modes the partial groups are returned.
        /// </summary>
        private bool AnalyzeMergeIdentical(Relation relation, IList<Feature> parentFeatures, IDictionary<long, ICollection<long>> childFeatureIds, IDictionary<long, Feature> childFeatures, out List<List<long>> mergeLists)
        {
            List<KeyValuePair<Feature, List<Feature>>> parentId2ChildFeatures = new List<KeyValuePair<Feature, List<Feature>>>();
            bool identical = relation.MergeMode == RelationMergeMode.Identical;
            int? commonCount = null;
            foreach (Feature parentFeature in parentFeatures)
            {
                List<Feature> childrenOfParentFeature = new List<Feature>();
                ICollection<long> childFeatureIdsOfParentFeature;
                if (childFeatureIds.TryGetValue(parentFeature.FID, out childFeatureIdsOfParentFeature))
                {
                    foreach (long childFeatureId in childFeatureIdsOfParentFeature)
                    {
                        Feature childFeature;
                        if (childFeatures.TryGetValue(childFeatureId, out childFeature))
                        {
                            childrenOfParentFeature.Add(childFeature);
                        }
                    }
                }

                // Parents without children are not paired, but they still count in
                // parentFeatures.Count below, so in any join where one parent has no children no
                // group can be complete.
                if (childrenOfParentFeature.Count != 0)
                {
                    parentId2ChildFeatures.Add(new KeyValuePair<Feature, List<Feature>>(parentFeature, childrenOfParentFeature));
                }

                // In Identical mode every parent, including one with zero children, must have the
                // same child count as the first, or the analysis fails at once.
                if (identical)
                {
                    if (commonCount != null)
                    {
                        if (commonCount.Value != childrenOfParentFeature.Count)
                        {
                            mergeLists = null;
                            return false;
                        }
                    }
                    else
                    {
                        commonCount = childrenOfParentFeature.Count;
                    }
                }
            }

            mergeLists = new List<List<long>>();
            bool commonAnalysis = true;
            // Each pass builds one group and removes its members, and parents are dropped once
            // empty. The first remaining parent always yields its first child, so every pass
            // removes at least one child and the loop ends.
            while (parentId2ChildFeatures.Count != 0)
            {
                List<long> merge = new List<long>();
                Feature parentOfFound = null;
                Feature anyOfFound = null;
                for (int i = 0; i < parentId2ChildFeatures.Count; i++)
                {
                    Feature currentParent = parentId2ChildFeatures[i].Key;
                    List<Feature> currentChildFeatures = parentId2ChildFeatures[i].Value;
                    // The first child found in this pass becomes the reference that later parents
                    // are matched against; until then the index is 0.
                    int? foundIndex = FindIdenticalFeature(parentOfFound, anyOfFound, currentParent, currentChildFeatures, relation.ChildColumnName);
                    if (foundIndex != null)
                    {
                        Feature childToMerge = currentChildFeatures[foundIndex.Value];
                        currentChildFeatures.RemoveAt(foundIndex.Value);
                        if (currentChildFeatures.Count == 0)
                        {
                            parentId2ChildFeatures.RemoveAt(i);
                            // Steps back one place, because removing the parent moved the next
                            // entry to index i.
                            i--;
                        }

                        merge.Add(childToMerge.FID);
                        if (anyOfFound == null)
                        {
                            anyOfFound = childToMerge;
                            parentOfFound = currentParent;
                        }
                    }
                }

                mergeLists.Add(merge);
                // For example, with parents A{a1, a2} and B{b1} in MergeIdenticalKeepOthers mode,
                // a first pass giving [a1, b1] is complete. The second pass gives [a2], which has
                // 1 of 2 members, so the method returns false while keeping both groups.
                if (merge.Count != parentFeatures.Count)
                {
                    commonAnalysis = false;
                    if (identical)
                    {
                        mergeLists = null;
                        break;
                    }
                }
            }

            return commonAnalysis;
        }

        /// <summary>
        /// Removes every group with a single member from analysis and returns those FIDs, which are
        /// children to keep and re-point rather than merge. For example, [[1, 5], [2], [3, 7], [4]]
        /// leaves [[1, 5], [3, 7]] and returns [2, 4].
        /// </summary>
        private static List<long> FixAnalysisForKeepRestMerge(List<List<long>> analysis)
        {
            List<long> result = new List<long>();
            for (int i = 0; i < analysis.Count; i++)
            {
                if (analysis[i].Count == 1)
                {
                    result.AddRange(analysis[i]);
                    analysis.RemoveAt(i);
                    // Steps back because RemoveAt moved the next group to index i.
                    i--;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the index of the first candidate identical to current, or null if none. With no
        /// reference yet (current null), or when current has no attribute left to compare, index 0
        /// is returned, which makes the first candidate the match.
        /// </summary>
        private int? FindIdenticalFeature(Feature parent, Feature current, Feature candidatesParent, List<Feature> candidates, string fieldToIgnore)
        {
            if (current == null)
            {
                return 0;
            }

            List<string> attributesToCheck = new List<string>();
            foreach (Attribute attribute in current.Attributes)
            {
                // Keys, system attributes and the link column differ between children of different
                // parents anyway, so they are never compared.
                if (!attribute.IsPrimaryKey && !attribute.IsSystemAttribute && !string.Equals(fieldToIgnore, attribute.Name, StringComparison.OrdinalIgnoreCase))
                {
                    attributesToCheck.Add(attribute.Name);
                }
            }

            if (attributesToCheck.Count == 0)
            {
                return 0;
            }

            // The registry is copied under its lock, so logics can be registered or removed during
            // the comparison without affecting it.
            IFeatureMergeLogic[] currentMergeLogics;
            lock (mergeLogics)
            {
                currentMergeLogics = mergeLogics.ToArray();
            }

            for (int i = 0; i < candidates.Count; i++)
            {
                // Every candidate starts from the full list of attributes; the logics remove names
                // as they find them equal.
                List<string> attributesToCheckAgain = new List<string>(attributesToCheck);
                Feature candidate = candidates[i];
                // Candidates of another feature class are never matched.
                if (current.FeatureClass.Equals(candidate.FeatureClass))
                {
                    for (int j = 0; j < currentMergeLogics.Length; j++)
                    {
                        // Logics run in ascending Priority and stop as soon as no attribute is
                        // left to confirm.
                        currentMergeLogics[j].CheckIdenticalAttributes(parent, current, candidatesParent, candidate, attributesToCheckAgain);
                        if (attributesToCheckAgain.Count == 0)
                        {
                            break;
                        }
                    }

                    if (attributesToCheckAgain.Count != 0)
                    {
                        // Whatever the registered logics left unconfirmed is given to a new
                        // DefaultFeatureMergeLogic; the candidate matches only if that empties the
                        // list too.
                        DefaultFeatureMergeLogic logic = new DefaultFeatureMergeLogic();
                        logic.CheckIdenticalAttributes(parent, current, candidatesParent, candidate, attributesToCheckAgain);
                    }

                    if (attributesToCheckAgain.Count == 0)
                    {
                        return i;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Merges the loaded members of one group into a new child that links to valueOfField. It
        /// returns the result of JoinFeatures, or true when no member was loaded. On false, the
        /// caller re-points the members one by one.
        /// </summary>
        private bool MergeFeatures(IList<Feature> oldParentFeatures, Feature newParentFeature, List<long> fids, IDictionary<long, Feature> childFeatures, string fieldToSet, object valueOfField)
        {
            List<Feature> mergedFeatures = null;
            Feature mergedFeature = null;
            List<Attribute> attributesToMerge = null;
            foreach (long fidToMerge in fids)
            {
                Feature childFeature;
                if (childFeatures.TryGetValue(fidToMerge, out childFeature))
                {
                    if (mergedFeatures == null)
                    {
                        mergedFeatures = new List<Feature>
                                             {
                                                 childFeature
                                             };
                        // The new child takes a fresh FID from the connection, and only the first
                        // loaded member fixes its feature class and the attributes to merge.
                        mergedFeature = new Feature(childFeature.FeatureClass, childFeature.FeatureClass.Connection.NextFID, false);
                        mergedFeature.Attributes.Get(fieldToSet).Value = valueOfField;
                        attributesToMerge = new List<Attribute>();
                        foreach (Attribute attribute in mergedFeature.Attributes)
                        {
                            // Key, system attributes and the link column are left out; the link
                            // column was set just above.
                            if (!attribute.IsPrimaryKey && !attribute.IsSystemAttribute && !string.Equals(fieldToSet, attribute.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                attributesToMerge.Add(attribute);
                            }
                        }
                    }
                    else
                    {
                        mergedFeatures.Add(childFeature);
                    }
                }
            }

            if (mergedFeature != null)
            {
#pragma warning disable 122112
                // The logic chain fills the remaining attributes of the merged feature before the
                // join is performed.
                MergeFeatures(oldParentFeatures, newParentFeature, mergedFeatures, mergedFeature, attributesToMerge);
#pragma warning restore 122112
                return mergedFeature.FeatureClass.JoinFeatures(mergedFeatures, ref mergedFeature, false, false);
            }

            return true;
        }

        /// <summary>
        /// Splits one child into one new child per new parent, each linked through the parent
        /// column value of its parent. It returns the result of the feature class's SplitFeature,
        /// or true when there are no new parents. On false, the caller falls back to re-pointing
        /// the child.
        /// </summary>
        private bool SplitFeature(Relation relation, Feature oldParentFeature, IList<Feature> newParentFeatures, Feature featureToSplit)
        {
            FeatureList newFeatures = new FeatureList();
            List<Attribute> attributesToSplit = null;
            foreach (Feature parentFeature in newParentFeatures)
            {
                Feature newChildFeature = new Feature(featureToSplit.FeatureClass, Connection.NextFID, false);
                newChildFeature.Attributes.Get(relation.ChildColumnName).Value = parentFeature.Attributes.Get(relation.ParentColumnName).Value;
                // Computed only on the first loop pass, before the first Add, so the attribute
                // list is built once however many new parents there are.
                if (newFeatures.Count == 0)
                {
                    attributesToSplit = new List<Attribute>();
                    foreach (Attribute attribute in featureToSplit.Attributes)
                    {
                        if (!attribute.IsPrimaryKey && !attribute.IsSystemAttribute && !string.Equals(relation.ChildColumnName, attribute.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            attributesToSplit.Add(attribute);
                        }
                    }
                }

                newFeatures.Add(newChildFeature);
            }

            if (newFeatures.Count != 0)
            {
                SplitFeature(oldParentFeature, newParentFeatures, featureToSplit, newFeatures, attributesToSplit);
                // newFeatures is passed by ref, so the feature class may replace the list that
                // this method built.
                return featureToSplit.FeatureClass.SplitFeature(featureToSplit, ref newFeatures, false, false);
            }

            return true;
        }

        /// <summary>
        /// Runs the registered merge logics in ascending Priority on the attributes still to merge.
        /// Each logic removes what it handles, and the chain stops once none is left. A new
        /// DefaultFeatureMergeLogic gets the rest, and NotImplementedException is thrown if any
        /// attribute is still unhandled after that.
        /// </summary>
        private void MergeFeatures(IList<Feature> oldParentFeatures,
                                   Feature newParentFeature, IList<Feature> featuresToMerge,
                                   Feature mergedFeature, List<Attribute> attributesToMerge)
        {
            IFeatureMergeLogic[] currentMergeLogics;
            lock (mergeLogics)
            {
                currentMergeLogics = mergeLogics.ToArray();
            }

            for (int i = 0; i < currentMergeLogics.Length; i++)
            {
                if (attributesToMerge.Count == 0)
                {
                    break;
                }

                currentMergeLogics[i].Merge(oldParentFeatures, newParentFeature, featuresToMerge, mergedFeature, attributesToMerge);
            }

            if (attributesToMerge.Count != 0)
            {
                DefaultFeatureMergeLogic logic = new DefaultFeatureMergeLogic();
                logic.Merge(oldParentFeatures, newParentFeature, featuresToMerge, mergedFeature, attributesToMerge);
                if (attributesToMerge.Count != 0)
                {
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Same chain as the merge version, for split logics: registered logics in Priority order,
        /// then DefaultFeatureSplitLogic, and NotImplementedException if attributes remain.
        /// </summary>
        private void SplitFeature(Feature oldParentFeature,
                                  IList<Feature> newParentFeatures,
                                  Feature featureToSplit, IList<Feature> splitFeatures,
                                  List<Attribute> attributesToSplit)
        {
            IFeatureSplitLogic[] currentSplitLogics;
            lock (splitLogics)
            {
                currentSplitLogics = splitLogics.ToArray();
            }

            for (int i = 0; i < currentSplitLogics.Length; i++)
            {
                if (attributesToSplit.Count == 0)
                {
                    break;
                }

                currentSplitLogics[i].Split(oldParentFeature, newParentFeatures, featureToSplit, splitFeatures, attributesToSplit);
            }

            if (attributesToSplit.Count != 0)
            {
                DefaultFeatureSplitLogic logic = new DefaultFeatureSplitLogic();
                logic.Split(oldParentFeature, newParentFeatures, featureToSplit, splitFeatures, attributesToSplit);
                if (attributesToSplit.Count != 0)
                {
                    throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Chooses which new feature a child links to after a split and writes that feature's
        /// parent column value into the child's link column. Registered assign logics are asked in
        /// Priority order, then the fallback. If no index is found, DBNull is written, or
        /// NotSupportedException is thrown when the fallback does not allow null.
        /// </summary>
        private void AssignChildFeature(Relation relation, Feature oldFeature, IList<Feature> newFeatures, Feature f)
        {
            IFeatureAssignLogic[] currentAssignLogics;
            lock (assignLogics)
            {
                currentAssignLogics = assignLogics.ToArray();
            }

            int? index = null;
            for (int i = 0; i < currentAssignLogics.Length; i++)
            {
                index = currentAssignLogics[i].AssignChildFeature(relation, oldFeature, newFeatures, f);
                if (index != null)
                {
                    // An index past the end is treated as no answer, and the next logic is asked.
                    // For example, with 2 new features, a logic returning 2 is skipped.
                    if (index.Value < newFeatures.Count)
                    {
                        break;
                    }

                    index = null;
                }
            }

            if (index == null)
            {
                // Only consulted when no registered logic gave an index in range; its out-of-range
                // answer is also discarded.
                index = fallbackFeatureAssignLogic.AssignChildFeature(relation, oldFeature, newFeatures, f);
                if (index != null && index.Value >= newFeatures.Count)
                {
                    index = null;
                }
            }

            if (index == null && !fallbackFeatureAssignLogic.AllowNullValue())
            {
                throw new NotSupportedException(string.Format("Index of new feature is null to assign to child feature ({0} FID={1})", f.FeatureClass.Name, f.FID));
            }

            // The child takes the parent column value of the chosen new feature, not the feature's
            // FID.
            f.Attributes.Get(relation.ChildColumnName).Value = (index != null) ? newFeatures[index.Value].Attributes.Get(relation.ParentColumnName).Value : DBNull.Value;
        }

        /// <summary>
        /// Registered merge logics in ascending Priority. The list doubles as its own lock object
        /// for Register, UnRegister and the copies taken before use.
        /// </summary>
        private readonly List<IFeatureMergeLogic> mergeLogics = new List<IFeatureMergeLogic>();
        /// <summary>
        /// Registered split logics in ascending Priority, locked the same way.
        /// </summary>
        private readonly List<IFeatureSplitLogic> splitLogics = new List<IFeatureSplitLogic>();
        /// <summary>
        /// Registered assign logics in ascending Priority, locked the same way.
        /// </summary>
        private readonly List<IFeatureAssignLogic> assignLogics = new List<IFeatureAssignLogic>();

        /// <summary>
        /// Fallback for AssignChildFeature and the receiver of RelationStarted and RelationEnded in
        /// the after rule. It is never null, because Register rejects null and UnRegister installs
        /// a new default.
        /// </summary>
        private DefaultFeatureAssignLogic fallbackFeatureAssignLogic = new DefaultFeatureAssignLogic();

        /// <summary>
        /// Lock used when the fallback assign logic is replaced.
        /// </summary>
        private object thisLock = new object();

        #endregion

        /// <summary>
        /// Three event lists for one feature class, one per kind of change. Each list is created on
        /// its first item, so a kind with no events stays null. The handlers return early on null,
        /// and CollectLists skips it.
        /// </summary>
        private class DeleteSplitMergeList<T>
        {
            private List<T> delete;
            private List<T> split;
            private List<T> merge;

            internal void AddDelete(T item)
            {
                List<T> helper = delete;
                if (helper == null)
                {
                    helper = new List<T>();
                    delete = helper;
                }

                helper.Add(item);
            }

            internal void AddSplit(T item)
            {
                List<T> helper = split;
                if (helper == null)
                {
                    helper = new List<T>();
                    split = helper;
                }

                helper.Add(item);
            }

            internal void AddMerge(T item)
            {
                List<T> helper = merge;
                if (helper == null)
                {
                    helper = new List<T>();
                    merge = helper;
                }

                helper.Add(item);
            }

            /// <summary>
            /// Null when no plain delete of this class was seen.
            /// </summary>
            [CanBeNull]
            internal List<T> Delete
            {
                get
                {
                    return delete;
                }
            }

            /// <summary>
            /// Null when no split part of this class was seen.
            /// </summary>
            [CanBeNull]
            internal List<T> Split
            {
                get
                {
                    return split;
                }
            }

            /// <summary>
            /// Null when no join part of this class was seen.
            /// </summary>
            [CanBeNull]
            internal List<T> Merge
            {
                get
                {
                    return merge;
                }
            }
        }
    }
}
