using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Collections.Generic;
namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Class to deal with the TB_UFID table.
    ///
    /// Here are the features of all FeatureClasses from the current TBConnection tracked.
    /// </summary>
    public class UFID
    {
        public const string TABLE_NAME = "TB_UFID";
        private TBConnection _tbConnection;
        private DBTable _table;
        private DateTime _lastAccess;
        private IUFID iUFID;

        internal UFID(TBConnection tbConnection)
        {
            _tbConnection = tbConnection;
            _table = new DBTable(_tbConnection, TABLE_NAME);
            iUFID = Factory.GetInstance(tbConnection).CreateUFID(tbConnection);
            // Change tracking starts at the database server time when this object is created, not
            // at client time.
            LastAccess = DatabaseTime;
        }

        /// <summary>
        /// Returns a FeatureList of all the features which changed after LastAccess.
        /// This includes all features which have been modified, deleted or created.
        /// </summary>
        /// <param name="withGeometry">true, if the geometries should be fetched and as well; otherwise, false</param>
        /// <returns>FeatureList with all changed features</returns>
        public FeatureList GetFeatures(bool withGeometry)
        {
            return GetFeatures(withGeometry, (Polygon)null);
        }

        /// <summary>
        /// Returns a FeatureList of all the features which changed after LastAccess and relate to the given
        /// polygon.
        /// This includes all features which have been modified, deleted or created.
        /// </summary>
        /// <param name="polygon">Area for filtering the features</param>
        /// <returns>FeatureList with all changed features</returns>
        public FeatureList GetFeatures(Polygon polygon)
        {
            return GetFeatures(true, polygon);
        }

        /// <summary>
        /// Gets a FidTids (mapping with Fids as keys and Tids as values) of all the features which changed after LastAccess.
        /// This includes all features which have been modified, deleted or created.
        /// </summary>
        /// <param name="lastAccess">To be obsolete.</param>
        /// <returns>FidTids with all changed features</returns>
        public FidTidArray GetFidTids(ref DateTime lastAccess)
        {
            // The server time is read before the query so that changes made while the query runs
            // fall after the new LastAccess and are picked up by the next call.
            var t = DatabaseTime;
            var fidTidList = iUFID.GetFidTids(ref lastAccess);
            // The caller's timestamp and LastAccess are both set to the time read before the
            // query, overwriting any value the back end wrote into lastAccess.
            LastAccess = lastAccess = t;
            return fidTidList;
        }

        /// <summary>
        /// Gets a FidTids (mapping with Fids as keys and Tids as values) of all the features which changed referencing a particular job.
        /// This includes all features which have been modified, deleted or created.
        /// </summary>
        /// <param name="lastAccess">To be obsolete.</param>
        /// <param name="jobId">Job Id </param>
        /// <returns>Fid/Tid list with all changed features for the job.</returns>
        public FidTidArray GetFidTids(ref DateTime lastAccess, long jobId)
        {
            var databaseTime = DatabaseTime;
            var fidTidList = iUFID.GetFidTids(ref lastAccess, jobId);
            LastAccess = lastAccess = databaseTime;
            return fidTidList;
        }

        /// <summary>
        /// Count the features per feature class
        /// </summary>
        /// <param name="fc"></param>
        /// <returns>the number of Features in this FeatureClass</returns>
        public long GetFeatureCount(FeatureClass fc)
        {
            return iUFID.GetFeatureCount(fc);
        }

        /// <summary>
        /// Purges unwanted entries from the UFID.
        /// </summary>
        /// <returns>the number of purged entries</returns>
        public int Cleanup()
        {
            return iUFID.Cleanup();
        }

        /// <summary>
        /// Inserts all features of the given Feature Class in the FID-TID security cache
        /// in chunks of 1,000 records.
        /// This method is useful in case the security cache gets somehow corrupted (or is
        /// absent) and manually needs to be rebuilt.
        /// </summary>
        /// <param name="fClass">The FeatureClass for which we must rebuild security</param>
        /// <returns>The number of records that were affected (1,000 per transaction), or
        /// -1 if cancellation has been issued.</returns>
        public int Restore(FeatureClass fClass)
        {
            // do not attempt to restore if the feature class is not valid, has no table or is a synonym
            try
            {
                // Invalid feature classes, those without a table and synonyms are skipped with a
                // result of zero, the same result as when no rows are affected.
                if (!fClass.IsValidOnDb() || fClass.TableDoesNotExist || !string.IsNullOrEmpty(fClass.SynonymOwner))
                    return 0;
            }
            catch (DatabaseException)
            {
                return 0;
            }

            return iUFID.Restore(fClass);
        }

        /// <summary>
        /// Determines whether privilege to perform queries on UFID tables.
        /// </summary>
        /// <param name="operations">The set of operations.</param>
        /// <param name="message">The message in case of problems.</param>
        /// <returns>
        /// <c>true</c> if it has appropriate privileges otherwise, <c>false</c>.
        /// </returns>
        public bool IsDatabaseOperationAllowed([NotNull] PrivilegeType[] operations, out string message)
        {
            return Table.IsDatabaseOperationAllowed(operations, out message);
        }

        [NotNull]
        private FeatureList GetFeatures(bool withGeometry, [CanBeNull]Polygon polygon)
        {
            // The time is captured before the query and becomes the new LastAccess value.
            var databaseTime = DatabaseTime;

            var features = new FeatureList();

            var fClass2Fid = new MultiHashMap<long, long, List<long>>(
                EqualityComparers.DefaultEqualityComparer<long>.Instance,
                ContainerManipulators.CollectingListManipulator<long>.Instance);

            var qUfid = new QTable(_table);
            var fid = new QField(qUfid, "FID");
            var classId = new QField(qUfid, "f_class_id");
            // Rows are filtered by TOUCH_TS strictly later than LastAccess.
            var query = new Query().Select(fid, classId).From(qUfid).Where(Condition.MoreThan(new QField(qUfid, "TOUCH_TS"), LastAccess)).OrderBy(classId, fid);
            foreach (var record in query.Execute(_tbConnection))
            {
                // Column zero is FID and column one is the class ID; the map is keyed by the class.
                fClass2Fid.Put(record.GetInt64(1).Value, record.GetInt64(0).Value);
            }

            foreach (var kvp in fClass2Fid)
            {
                var fClassId = kvp.Key;
                var fids = kvp.Value;

                var fClass = _tbConnection.FeatureClasses[fClassId];
                if (fClass == null)
                {
                    // A tracked class ID missing from the metadata aborts the whole call, and
                    // LastAccess is left unchanged.
                    throw new FeatureClassNotFoundException(fClassId.ToString());
                }

                // Attribute tables have no geometry, so they ignore the polygon and are fetched by
                // FID only.
                if (fClass.IsAttributeTable || polygon == null)
                {
                    features.AddRange(fClass.GetFeatures(withGeometry, fids));
                }
                else
                {
                    var geom = _table.Attributes.Geometry;
                    // The conditions are joined with OR, so a feature matches if its FID is listed
                    // or any spatial relation with the polygon holds.
                    var condition = Condition.In(fid, fids) | Condition.Inside(geom, polygon) | Condition.Covers(geom, polygon) | Condition.On(geom, polygon) | Condition.CoveredBy(geom, polygon) | Condition.OverlapBdyIntersect(geom, polygon) | Condition.OverlapBdyDisjoint(geom, polygon);

                    foreach (var feature in fClass.GetFeatures(withGeometry, condition))
                    {
                        features.Add(feature);
                    }
                }
            }

            // LastAccess advances only after every class has loaded without error.
            LastAccess = databaseTime;
            return features;
        }

        /// <summary>
        /// The Topicbase database server time.
        /// </summary>
        /// <value>The database time.</value>
        public DateTime DatabaseTime
        {
            get { return iUFID.DatabaseTime; }
        }

        /// <summary>
        /// Gets or sets the last access.
        /// </summary>
        /// <value>The last access.</value>
        public DateTime LastAccess
        {
            get { return _lastAccess; }
            set { _lastAccess = value; }
        }

        internal DBTable Table
        {
            get
            {
                return _table;
            }
        }
    }
}
