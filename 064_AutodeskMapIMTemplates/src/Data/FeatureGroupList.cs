/*
 * Keeps the feature groups stored in TB_FEATURE_GROUP as a metadata list and keeps them in step
 * with their membership rows in TB_FEATURE_GROUP_FEATURE. The constructor subscribes to template,
 * feature and feature-class events. Deleting a feature, emptying or removing a feature class, or
 * removing a tracking template then removes the matching memberships and any groups left empty.
 * GetFeatureGroupOfFeature finds a feature's group through two lazily built caches, then among
 * loaded groups, then in the database; a reset of this list clears both caches under trackingLock.
 * In large-job mode, Count, Add, Remove and RemoveAt run under dataLock with everythingLoaded
 * forced on around LoadEmpty.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using static Autodesk.Map.IM.Templates.DataModel.DMConst;
using DAL = Autodesk.Map.IM.Data.DAL;
using Provider = Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Templates.Data
{
    /// <summary>
    /// Represents the list of <see cref="FeatureGroup">FeatureGroups</see>
    /// </summary>
    public class FeatureGroupList : MetaDataList<FeatureGroup>
    {
        /// <summary>
        /// Name of the feature class that backs this list, used by Table, IsJobEnabled and
        /// DeleteGroupsWithoutFeatures.
        /// </summary>
        internal const string FEATURE_CLASS_NAME = "TB_FEATURE_GROUP";
        /// <summary>
        /// Key of a connection Info whose ValueChar holds a semicolon-separated list of feature
        /// class IDs with grouped features; FcHasFeatureGroups reads it when it builds its cache.
        /// </summary>
        internal const string FEATURE_GROUP_F_CLASS_ID_KEY = "FEATURE_GROUP_F_CLASS_ID";
        /// <summary>
        /// Key of a connection Info whose positive ValueNumber switches on large-job mode in the
        /// constructor.
        /// </summary>
        internal const string LARGE_JOB_ENABLED_KEY = "LARGE_JOB_ENABLED";

        /// <summary>
        /// Where clause matching feature groups that no TB_FEATURE_GROUP_FEATURE row points at; it
        /// refers to the outer group table by the alias f.
        /// </summary>
        private const String CLAUSE_FG_NO_FGF = "not exists ( select 1 from TB_FEATURE_GROUP_FEATURE where FID_FEATURE_GROUP = f.FID)";

        private readonly TBConnection connection;

        /// <summary>
        /// Guards the two tracking caches below, while dataLock serialises the large-job overrides
        /// of Count, Add, Remove and RemoveAt.
        /// </summary>
        private readonly object trackingLock = new object();
        private readonly object dataLock = new object();

        /// <summary>
        /// Feature class IDs known to hold members of some group; null until FcHasFeatureGroups
        /// builds it, and set back to null on every reset of this list.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<long> fcIdsWithFeatureGroups;
        /// <summary>
        /// Negative cache of feature IDs already found to belong to no group, so repeated lookups
        /// skip the database; null until first used and cleared on reset.
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<long> fidsWithoutFeatureGroup;
        private bool largeJobEnabled;

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public FeatureGroupList(TBConnection connection)
            : base((Func<FeatureGroup>)delegate
        {
            return new FeatureGroup();
        })
        {
            // A null connection is rejected at once, before any event is hooked.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;

            // A template reset resets this list, and a removed template takes its groups along.
            // Deleted features and emptied or removed feature classes drop their memberships.
            connection.Templates.AfterReset += Templates_AfterReset;
            connection.Templates.AfterRemove += Templates_AfterRemove;
            connection.FeatureDeleted += connection_FeatureDeleted;
            connection.FeatureClasses.Emptied += FeatureClasses_EmptiedOrRemoved;
            connection.FeatureClasses.Removed += FeatureClasses_EmptiedOrRemoved;

            // The list's own events clear the caches on reset and hook membership events on every
            // group that is added or loaded.
            AfterReset += FeatureGroupList_AfterReset;
            AfterAdd += FeatureGroupList_AfterAdd;
            AfterLoad += FeatureGroupList_AfterLoad;

            Info info = connection.Infos[LARGE_JOB_ENABLED_KEY];
            if (info != null)
            {
                double? valueNumber = info.ValueNumber;
                // A missing Info or a null or non-positive value leaves large-job mode off; a
                // ValueNumber of 1 turns it on and calls LoadEmpty right away.
                if (valueNumber > 0 && valueNumber != null)
                {
                    largeJobEnabled = true;
                    LoadEmpty();
                }
            }
        }

        /// <summary>
        /// The underlying <see cref="TBConnection"/> for these objects. 
        /// </summary>
        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// The <see cref="FeatureGroup"/> at the given index.
        /// </summary>
        public FeatureGroup this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <summary>
        /// The <see cref="FeatureGroup"/> with the given ID.
        /// </summary>
        public FeatureGroup this[long id]
        {
            get
            {
                FeatureGroup featureGroup;
                // Looks the group up through the FID index; an unknown ID yields null rather than
                // an exception.
                if (TryGetWithIndex("FID", id, out featureGroup))
                {
                    return featureGroup;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// All <see cref="FeatureGroup">FeatureGroups</see> related to a particular <see cref="Template"/>. 
        /// </summary>
        public ICollection<FeatureGroup> this[Template template]
        {
            get
            {
                // An unsaved template has no ID to match FID_TEMPLATE against, so it is rejected
                // with ArgumentException.
                if (!template.ID.HasValue)
                {
                    throw new ArgumentException();
                }
                ICollection<FeatureGroup> groups;
                if (TryGetWithIndex("FID_TEMPLATE", template.ID.Value, out groups))
                {
                    return groups;
                }
                else
                {
                    // A saved template without groups gets an empty array, never null.
                    return new FeatureGroup[0];
                }
            }
        }

        /// <summary>
        /// True if the feature class of the <see cref="FeatureGroup"/>s is job enabled. 
        /// </summary>
        public bool IsJobEnabled
        {
            get
            {
                return connection.FeatureClasses[FEATURE_CLASS_NAME].IsJobEnabled;
            }
        }

        /// <summary>
        /// Delete all <see cref="FeatureGroup"/>s that have features within the given <see cref="FeatureClass"/>. 
        /// </summary>
        public void DeleteForFeatureClass(long fcId)
        {
            // Without the membership table there is nothing to delete.
            FeatureClass fgFc = connection.FeatureClasses[TB_FEATURE_GROUP_FEATURE._Name];
            if (fgFc == null)
            {
                return;
            }

            BTreeSet<long> fcFeatures = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
            BTreeSet<long> fgFids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
            // One pass over this class's membership rows collects the row FIDs to delete and the
            // groups they belong to; a row with a null group FID is deleted but adds no group.
            foreach (Record record in new Query().Select(new QField("FID"), new QField(TB_FEATURE_GROUP_FEATURE.FID_FEATURE_GROUP))
                .From(fgFc).Where(new QField("F_CLASS_ID") == fcId).Execute(Connection))
            {
                fcFeatures.Put(record.GetInt64(0).Value);

                long? nFidFg = record.GetInt64(1);
                if (nFidFg != null)
                {
                    fgFids.Put(nFidFg.Value);
                }
            }
            // When the class has no membership rows, nothing is deleted and no reset happens.
            // Otherwise only the collected groups are tested for emptiness. If rows in groups 7
            // and 9 go, group 9 survives while it still has members from another class, and group
            // 7 with none left is deleted.
            if (fcFeatures.Count > 0)
            {
                fgFc.DeleteFeatures(fcFeatures);

                DeleteGroupsWithoutFeatures(fgFids);
                Reset();
            }
        }

        /// <summary>
        /// Delete all <see cref="FeatureGroup"/>s that have <i>NO</i> features. 
        /// </summary>
        [DelegationMethod]
        public void DeleteGroupsWithoutFeatures()
        {
            DeleteGroupsWithoutFeatures(null);
        }

        /// <summary>
        /// Delete all <see cref="FeatureGroup">FeatureGroups</see> that have <i>NO</i> features.
        /// </summary>
        public void DeleteGroupsWithoutFeatures(ICollection<long> fidsFeatureGroup)
        {
            // Returns without action when the group feature class does not exist.
            FeatureClass fc = connection.FeatureClasses[FEATURE_CLASS_NAME];
            if (fc == null)
            {
                return;
            }

            ICollection<long> fids;
            // A null collection tests every group; otherwise only the given group FIDs are tested.
            if (fidsFeatureGroup == null)
            {
                fids = fc.GetFeatureIDs(CLAUSE_FG_NO_FGF);
            }
            else
            {
                fids = new List<long>();
                // The given IDs are split into parameterised IN conditions, each combined with the
                // no-membership clause, and the matches of all of them are gathered into fids.
                foreach (KeyValuePair<string, IList<Provider.DataParameter>> pair in DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, fidsFeatureGroup, fc.Attributes["FID"]))
                {
                    string wc = string.Format("({0}) and {1}", pair.Key, CLAUSE_FG_NO_FGF);
                    foreach (long fid in fc.GetFeatureIDs(wc, pair.Value))
                    {
                        fids.Add(fid);
                    }
                }
            }
            // Reset runs only when something was deleted.
            if (fids.Count > 0)
            {
                fc.DeleteFeatures(fids);
                Reset();
            }
        }

        /// <summary>
        /// Given a feature and the feature class in which it resides, get
        /// the "parent" feature group.
        /// </summary>
        /// <param name="fid"></param>
        /// <param name="fcId"></param>
        /// <returns></returns>
        public FeatureGroup GetFeatureGroupOfFeature(long fid, long fcId)
        {
            // Both cache checks run under trackingLock. Either one returns null without touching
            // the database: a class never seen with group members, or a fid already known to have
            // no group.
            lock (trackingLock)
            {
                if (!FcHasFeatureGroups(fcId))
                {
                    return null;
                }
                if (HasNoFeatureGroup(fid))
                {
                    return null;
                }
            }

            // this loop iterates over the current FeatureGroups loaded into the cache
            // in case we have one or more FG's that are currently 
            // unsaved, or else in case the required FG is already available locally
            List<FeatureGroup> fgs = GetLoadedEntries();
            for (int i = 0; i < fgs.Count; i++)
            {
                FeatureGroup fg = fgs[i];
                List<FeatureGroupFeature> fgfs = fg.Features.GetLoadedEntries();
                for (int j = 0; j < fgfs.Count; j++)
                {
                    if (fgfs[j].FeatureFid == fid)
                    {
                        return fg;
                    }
                }
            }

            // if our required FG is not loaded locally, then check in the database
            QTable table = new QTable(TB_FEATURE_GROUP_FEATURE._Name);
            QField fresult = new QField(table, TB_FEATURE_GROUP_FEATURE.FID_FEATURE_GROUP);
            QField finput = new QField(table, TB_FEATURE_GROUP_FEATURE.FID_FEATURE);
            // Falls back to the membership table, matching only on FID_FEATURE and taking the
            // first row's group FID. The group then comes from the FID indexer, which yields null
            // if it cannot be found.
            List<Record> rs = (new Query()).Select(fresult).From(table).Where(finput == fid).Execute(connection).ToList();
            if (rs.Count > 0)
            {
                long? nFid = rs[0].GetInt64(0);
                if (nFid != null)
                {
                    long fgId = rs[0].GetInt64(0).Value;
                    return this[fgId];
                }
            }

            // Reached when no membership exists in the loaded groups or the database. The fid
            // stays cached as ungrouped until a membership for it is added or the list is reset.
            SetHasNoFeatureGroup(fid);
            return null;
        }

        /// <summary>
        /// Builds the class-ID cache once, from the Info list if that Info exists, else from the
        /// distinct F_CLASS_ID values of the membership table; later calls only test membership.
        /// </summary>
        private bool FcHasFeatureGroups(long fcId)
        {
            if (fcIdsWithFeatureGroups == null)
            {
                Autodesk.Map.IM.Collections.Generic.HashSet<long> fcIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);

                Info info = connection.Infos[FEATURE_GROUP_F_CLASS_ID_KEY];
                if (info != null)
                {
                    string str = info.ValueChar;
                    // Parts that do not convert to a long are skipped, so "12;x;30" yields {12,
                    // 30}.
                    string[] parts = str.Split(';');
                    foreach (string part in parts)
                    {
                        try
                        {
                            long lpart = Convert.ToInt64(part);
                            fcIds.Put(lpart);
                        }
                        catch (SystemException)
                        {
                        }
                    }
                }
                else
                {
                    QTable fgfTable = new QTable(TB_FEATURE_GROUP_FEATURE._Name);
                    QField fcId1 = new QField("F_CLASS_ID");
                    Query q = new Query();
                    q.Select(fcId1).Distinct.From(fgfTable);
                    foreach (Record record in q.Execute(connection))
                    {
                        long? nFcId = record.GetInt64(0);
                        if (nFcId != null)
                        {
                            fcIds.Put(nFcId.Value);
                        }
                    }
                }
                fcIdsWithFeatureGroups = fcIds;
            }
            return fcIdsWithFeatureGroups.Contains(fcId);
        }

        /// <summary>
        /// The first call only creates the empty set and answers false, since nothing is known yet.
        /// </summary>
        private bool HasNoFeatureGroup(long fid)
        {
            if (fidsWithoutFeatureGroup == null)
            {
                fidsWithoutFeatureGroup = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                return false;
            }
            return fidsWithoutFeatureGroup.Contains(fid);
        }

        /// <summary>
        /// While the cache is null, building it may already include fcId and make the Put
        /// unnecessary; otherwise fcId is added to the newly built or existing set.
        /// </summary>
        private void SetHasFeatureGroups(long fcId)
        {
            if (fcIdsWithFeatureGroups == null && FcHasFeatureGroups(fcId))
            {
                return;
            }
            fcIdsWithFeatureGroups.Put(fcId);
        }

        private void SetHasNoFeatureGroup(long fid)
        {
            if (fidsWithoutFeatureGroup == null)
            {
                fidsWithoutFeatureGroup = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
            }
            fidsWithoutFeatureGroup.Put(fid);
        }

        /// <summary>
        /// Nothing to remove while the cache does not exist.
        /// </summary>
        private void UnsetHasNoFeatureGroup(long fid)
        {
            if (fidsWithoutFeatureGroup != null)
            {
                fidsWithoutFeatureGroup.Remove(fid);
            }
        }

        private void Templates_AfterReset(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Only templates with feature tracking enabled take their groups with them. The groups are
        /// first copied into a new list, so the loop does not walk the indexer's collection while
        /// groups are removed.
        /// </summary>
        private void Templates_AfterRemove(object sender, MetaDataList<Template>.MetaTableEventArgs e)
        {
            Template t = e.Entry;
            if (t.EnableFeatureTracking)
            {
                List<FeatureGroup> allgs = new List<FeatureGroup>(this[t]);
                foreach (FeatureGroup fg in allgs)
                {
                    fg.Remove();
                }
            }
        }

        /// <summary>
        /// Runs after this list resets; dropping both caches makes the next lookup rebuild them.
        /// </summary>
        private void FeatureGroupList_AfterReset(object sender, EventArgs e)
        {
            lock (trackingLock)
            {
                fidsWithoutFeatureGroup = null;
                fcIdsWithFeatureGroups = null;
            }
        }

        /// <summary>
        /// A newly added group is hooked like a loaded one, and the feature classes of its existing
        /// members go into the class cache at once.
        /// </summary>
        private void FeatureGroupList_AfterAdd(object sender, MetaDataList<FeatureGroup>.MetaTableEventArgs e)
        {
            FeatureGroup fg = e.Entry;
            fg.Features.AfterAdd += FeatureGroupFeatures_AfterAdd;
            fg.Features.AfterRemove += FeatureGroupFeatures_AfterRemove;
            foreach (FeatureGroupFeature fgf in fg.Features)
            {
                SetHasFeatureGroups(fgf.FeatureClassId);
            }
        }

        /// <summary>
        /// Loaded groups only get the membership hooks.
        /// </summary>
        private void FeatureGroupList_AfterLoad(object sender, MetaDataList<FeatureGroup>.MetaTableEventArgs e)
        {
            FeatureGroup fg = e.Entry;
            fg.Features.AfterAdd += FeatureGroupFeatures_AfterAdd;
            fg.Features.AfterRemove += FeatureGroupFeatures_AfterRemove;
        }

        /// <summary>
        /// A new membership makes its class count as grouped and takes the fid out of the negative
        /// cache.
        /// </summary>
        private void FeatureGroupFeatures_AfterAdd(object sender, MetaDataList<FeatureGroupFeature>.MetaTableEventArgs e)
        {
            lock (trackingLock)
            {
                SetHasFeatureGroups(e.Entry.FeatureClassId);
                UnsetHasNoFeatureGroup(e.Entry.FeatureFid);
            }
        }

        /// <summary>
        /// A removed membership marks the fid as ungrouped; adding it to a group later undoes this
        /// through the AfterAdd handler.
        /// </summary>
        private void FeatureGroupFeatures_AfterRemove(object sender, MetaDataList<FeatureGroupFeature>.MetaTableEventArgs e)
        {
            lock (trackingLock)
            {
                SetHasNoFeatureGroup(e.Entry.FeatureFid);
            }
        }

        private void connection_FeatureDeleted(object sender, FidEventArgs e)
        {
            FeatureClass fc = e.FeatureClass;
            String name = fc.Name;
            // Deletes in the group or membership tables themselves are not looked up as grouped
            // features.
            if (FEATURE_CLASS_NAME.Equals(name) || TB_FEATURE_GROUP_FEATURE._Name.Equals(name))
            {
                return;
            }

            long fid = e.FID;
            long fcId = fc.ID;
            FeatureGroup fg = GetFeatureGroupOfFeature(fid, fcId);
            // No group was found, but the lookup may just have cached the fid as ungrouped; since
            // the feature is gone, that entry is dropped again.
            if (fg == null)
            {
                lock (trackingLock)
                {
                    UnsetHasNoFeatureGroup(fid);
                }
            }
            else
            {
                FeatureGroupFeatureList fgfs = fg.Features;
                // Searches backwards for the first membership of the deleted fid and removes only
                // that one. It then drops the fid from the negative cache, which a removal
                // reported to FeatureGroupFeatures_AfterRemove would have filled.
                for (int i = fgfs.Count - 1; i >= 0; i--)
                {
                    if (fgfs[i].FeatureFid == fid)
                    {
                        fgfs.RemoveAt(i);
                        lock (trackingLock)
                        {
                            UnsetHasNoFeatureGroup(fid);
                        }
                        break;
                    }
                }
                // A group left with no memberships is removed as well.
                if (fgfs.Count == 0)
                {
                    fg.Remove();
                }
            }
        }

        /// <summary>
        /// Emptying or removing a feature class deletes its memberships and the groups that become
        /// empty.
        /// </summary>
        private void FeatureClasses_EmptiedOrRemoved(object sender, FeatureClassEventArgs e)
        {
            long fcId = e.FeatureClass.ID;
            DeleteForFeatureClass(fcId);
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        protected override Table Table
        {
            get
            {
                return connection.FeatureClasses[FEATURE_CLASS_NAME];
            }
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        protected override bool LoadIncrementally
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        public override int Count
        {
            get
            {
                // In large-job mode the count is taken under dataLock with everythingLoaded forced
                // to true around LoadEmpty, and the flag is then restored to its previous value;
                // Add, Remove and RemoveAt follow the same pattern.
                if (largeJobEnabled)
                {
                    lock (dataLock)
                    {
                        bool wasLoaded = everythingLoaded;
                        everythingLoaded = true;
                        LoadEmpty();
                        int count = base.Count;
                        everythingLoaded = wasLoaded;
                        return count;
                    }
                }
                else
                {
                    return base.Count;
                }
            }
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        public override void Add(FeatureGroup item)
        {
            if (largeJobEnabled)
            {
                lock (dataLock)
                {
                    bool wasLoaded = everythingLoaded;
                    everythingLoaded = true;
                    LoadEmpty();
                    base.Add(item);
                    everythingLoaded = wasLoaded;
                }
            }
            else
            {
                base.Add(item);
            }
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        public override bool Remove(FeatureGroup item)
        {
            if (largeJobEnabled)
            {
                lock (dataLock)
                {
                    bool wasLoaded = everythingLoaded;
                    everythingLoaded = true;
                    LoadEmpty();
                    // An item missing from the loaded list is deleted straight from the database
                    // instead. Either way the large-job path returns true, unlike the base Remove
                    // below.
                    int index = IndexOf(item);
                    if (index < 0)
                    {
                        DeleteFromDatabase(item);
                    }
                    else
                    {
                        base.RemoveAt(index);
                    }
                    everythingLoaded = wasLoaded;
                    return true;
                }
            }
            else
            {
                return base.Remove(item);
            }
        }

        /// <summary>
        /// Overridden method. 
        /// </summary>
        public override void RemoveAt(int index)
        {
            if (largeJobEnabled)
            {
                lock (dataLock)
                {
                    bool wasLoaded = everythingLoaded;
                    everythingLoaded = true;
                    LoadEmpty();
                    base.RemoveAt(index);
                    everythingLoaded = wasLoaded;
                }
            }
            else
            {
                base.RemoveAt(index);
            }
        }

    }
}
