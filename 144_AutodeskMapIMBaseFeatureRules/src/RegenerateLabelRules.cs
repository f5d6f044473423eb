/*
 * Keeps label texts current when features that labels depend on are inserted, updated or deleted.
 * For a changed feature, the helper asks the connection's regenerate-label entries for that class
 * which ids are affected and groups them by label parent class in a map of id sets. It then has
 * each parent class's label class update the texts for those ids. Update and delete run in two
 * phases: the before rule gathers ids while the old state is still stored and hands the map on
 * through SetValue. The matching after rule reads it back with GetValue and regenerates once the
 * change is done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    using Autodesk.Map.IM.Collections.Generic;

    /// <summary>
    /// This rule plug in contains rules to regenerate labels after a label parent insert / update / delete.
    /// </summary>
    public class RegenerateLabelRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Shared by all four rule definitions, so they are registered as one group.
        /// </summary>
        private const string groupName = "LabelRegeneration";
        private const string versionNumber = "9.00.47";

        public override bool LicenseAvailable()
        {
            return true;
        }

        #region insert / update

        [BeforeInsertUpdateFeatureRuleDef(75, "RegenerateLabel_BU", "RegenerateLabelsAfterUpdate",
            RuleTriggerEvent.BeforeUpdate, versionNumber, Group = groupName)]
        private void RegenerateLabel_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                // Gathered before the update is written, so labels tied to the feature's old
                // values can still be found after it.
                MultiHashMap<FeatureClass, long, HashSet<long>> result = CollectAffectedFIDs(feature);
                if (result != null)
                {
                    SetValue(args, result);
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(155, "RegenerateLabel_AU", "RegenerateLabelsAfterUpdate",
            RuleTriggerEvent.AfterUpdate, versionNumber, Group = groupName)]
        private void RegenerateLabel_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                FeatureClass fc = feature.FeatureClass;

                // get labels list of old object
                MultiHashMap<FeatureClass, long, HashSet<long>> map = GetValue(args) as MultiHashMap<FeatureClass, long, HashSet<long>>;

                // find labels list of new object
                if (map == null)
                {
                    // No map was stored when the before rule found nothing or did not run, so only
                    // the ids for the updated state are used.
                    map = CollectAffectedFIDs(feature);
                }
                else
                {
                    // Ids found for the new state are merged into the stored map. The values are
                    // HashSets, so old {1,2} and new {2,3} regenerate as {1,2,3}, with id 2
                    // handled once.
                    MultiHashMap<FeatureClass, long, HashSet<long>> newMap = CollectAffectedFIDs(feature);
                    if (newMap != null)
                    {
                        foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in newMap)
                        {
                            map.PutValues(entry.Key, entry.Value);
                        }
                    }
                }

                // update label textes for old and new label list
                if (map != null)
                {
                    RegenerateLabels(map);
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(155, "RegenerateLabel_AI", "RegenerateLabelsAfterInsert",
            RuleTriggerEvent.AfterInsert, versionNumber, Group = groupName)]
        private void RegenerateLabel_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                FeatureClass fc = feature.FeatureClass;

                // get label list
                MultiHashMap<FeatureClass, long, HashSet<long>> map = CollectAffectedFIDs(feature.FID, fc);
                // An insert has no earlier state, so a single lookup after the insert is enough.
                if (map != null)
                {
                    RegenerateLabels(map);
                }
            }
        }

        #endregion

        #region delete

        [BeforeDeleteFeatureRuleDef(75, "RegenerateLabel_BD", "RegenerateLabelsAfterDelete", versionNumber, Group = groupName)]
        public void RegenerateLabel_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // get the label list of all objects willl be deleted
            foreach (FidCancelEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass fc = args.FeatureClass;

                // get labels list
                MultiHashMap<FeatureClass, long, HashSet<long>> list = CollectAffectedFIDs(fid, fc);

                // The lookup runs here, while the feature is still stored; RegenerateLabel_AD only
                // reads this map back.
                if (list != null)
                {
                    SetValue(args, list);
                }
            }
        }

        [AfterDeleteFeatureRuleDef(155, "RegenerateLabel_AD", "RegenerateLabelsAfterDelete", versionNumber, Group = groupName)]
        public void RegenerateLabel_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // update all text for all labels in labels list
            foreach (FidEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass fc = args.FeatureClass;

                // get label list
                MultiHashMap<FeatureClass, long, HashSet<long>> map = GetValue(args) as MultiHashMap<FeatureClass, long, HashSet<long>>;
                // A missing map means the before-delete lookup found no labels or did not run for
                // these arguments, so nothing is regenerated.
                if (map != null)
                {
                    RegenerateLabels(map);
                }
            }
        }

        #endregion

        #region helper

        private MultiHashMap<FeatureClass, long, HashSet<long>> CollectAffectedFIDs(long fid, FeatureClass fc)
        {
            // Created lazily, so a null result tells every caller that no entry returned any id.
            MultiHashMap<FeatureClass, long, HashSet<long>> map = null;
            var conn = fc.Connection;

            // get label list for all parent labels
            foreach (RegenerateLabel entry in conn.RegenerateLabelList.GetLabels(fc))
            {
                FeatureClass parentFc = entry.LabelParentFc;

                long[] list;
                try
                {
                    // A database error on one entry is logged with that entry's ID and query, and
                    // only that entry is skipped, so the remaining entries still contribute.
                    list = entry.GetLabelList(fid, fc);
                }
                catch (DatabaseException ex)
                {
                    ILog log = LogManager.GetLogger(GetType());
                    log.Error(string.Format(CultureInfo.InvariantCulture, "Unable to get labels for regenerate label entry." +
                                                                          "\nID={0}\nquery='{1}'",
                        entry.ID, entry.SelectStatement), ex);
                    continue;
                }

                if (list != null && list.Length != 0)
                {
                    if (map == null)
                    {
                        // Values are HashSets of longs, so an id returned by several entries for
                        // the same parent class is kept only once.
                        map = new MultiHashMap<FeatureClass, long, HashSet<long>>(
                            Collections.Generic.EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                            Collections.Generic.ContainerManipulators.HashSetManipulator<long>.Instance,
                            Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
                    }

                    // Ids are filed under the entry's label parent class, not under the changed
                    // class, because regeneration runs per parent class.
                    map.PutValues(parentFc, list);
                }
            }

            return map;
        }

        private MultiHashMap<FeatureClass, long, HashSet<long>> CollectAffectedFIDs(Feature feature)
        {
            // A null feature yields a null map, which callers treat the same as nothing affected.
            if (feature != null)
            {
                return CollectAffectedFIDs(feature.FID, feature.FeatureClass);
            }

            return null;
        }

        private void RegenerateLabels(MultiHashMap<FeatureClass, long, HashSet<long>> map)
        {
            // Each parent class gets one UpdateLabelTexts call carrying all of its collected ids.
            foreach (KeyValuePair<FeatureClass, ICollection<long>> f in map)
            {
                try
                {
                    // Parent classes without a label class are skipped silently.
                    if (f.Key.LabelFeatureClass != null)
                        f.Key.LabelFeatureClass.UpdateLabelTexts(f.Value);
                }
                catch (System.Exception e)
                {
                    // Only errors whose handling result asks for a message box are logged and
                    // swallowed, so later classes are still processed. Any other exception is
                    // rethrown with its stack intact and stops regeneration for the rest of the
                    // map.
                    CanHandleExceptionResult result = e.CanHandleException(Connection);
                    if (!result.Response.Test(Response.ShowMessageBox))
                    {
                        throw;
                    }
                    ILog log = LogManager.GetLogger(GetType());
                    log.Error("Unable to regenerate label text.", e);
                }
            }
        }
        #endregion
    }
}
