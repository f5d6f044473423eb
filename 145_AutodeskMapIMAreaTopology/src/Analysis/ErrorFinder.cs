#region Using Directives

using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

#endregion Using Directives

namespace Autodesk.Map.IM.AreaTopology.Analysis
{
    /// <summary>
    /// Area topology error finder. This class is responsible for finding errors on
    /// an area topology that must be fixed before the topology can be published.
    /// </summary>
    public abstract class ErrorFinder : IErrorFinder, IDisposable
    {
        private const string jobIdParameterName = "jobId";

        private const string fcIdParameterName = "fcId";

        /// <summary>
        /// Returns the FIDs that the job has version rows for, limited to features of the given
        /// class according to TB_UFID.
        /// </summary>
        private const string findModifiedTsurFids =
            "select FID from TB_JOB_VERSION jv where JOB_ID = :jobId and exists (select 1 from TB_UFID where FID = jv.FID and F_CLASS_ID = :fcId)";

        #region Errors

        /// <summary>
        /// Finds the error of type centroid without polygon
        /// </summary>
        /// <returns>Feature list of centroids</returns>
        public abstract FeatureList FindCentroidsWithoutPolygon();

        /// <summary>
        /// Finds the error of type centroid without parent centroid
        /// </summary>
        /// <returns>Feature list of centroids</returns>
        public abstract FeatureList FindCentroidsWithoutTcen();

        /// <summary>
        /// Finds the error of  type Lines without parent
        /// </summary>
        /// <returns>Feature list of lines</returns>
        public abstract FeatureList FindLinesWithoutTedg();

        /// <summary>
        /// Finds the error of hanging lines
        /// </summary>
        /// <returns>Feature list of lines</returns>
        public abstract FeatureList FindHangingLines();

        /// <summary>
        /// Finds the error of nullPolygon.
        /// </summary>
        public abstract FeatureList FindErrorPolygons();

        /// <summary>
        /// Finds the error of polygons without centroids
        /// </summary>
        /// <returns><see cref="FeatureList"/> Feature list of polygons</returns>
        public abstract FeatureList FindPolygonsWithoutCentroids();

        /// <summary>
        /// Finds the error of polygons with multiple centroids
        /// </summary>
        /// <returns><see cref="FeatureList"/> Feature list of polygons</returns>
        public abstract FeatureList FindPolygonsWithMultipleCentroids();

        public abstract InteractionFinder FindInteractingLines();

        [Serializable]
        public class FindModifiedPolygonOutsidePerimeterException : IndustryModelException
        {
            internal FindModifiedPolygonOutsidePerimeterException(string message) : base(message)
            {
            }

            protected FindModifiedPolygonOutsidePerimeterException(SerializationInfo info, StreamingContext context) : base(info, context)
            {
            }
        }
        /// <summary>
        /// Finds the error of polygons that have modifications from a previous public job state that are outside the previous public job perimeter
        /// </summary>
        /// <returns><see cref="FeatureList"/> Feature list of polygons</returns>
        public virtual FeatureList FindModifiedPolygonOutsidePerimeter()
        {
            var wjob = this.Connection.Jobs.Selected;

            //this check only makes sense for open edit sessions
            if (wjob.UseState != null || wjob.IsInFinalState)
            {
                return new FeatureList();
            }
            var wpolygonClass = this.Topology.PolygonClass;

            JobTopic wtopic = null;
            // The topic is the one owning the polygon class. Only the first match is used.
            foreach (var wt in wjob.JobTopics)
            {
                if (wpolygonClass.ParentTopicID == wt.TopicID)
                {
                    wtopic = wt;
                    break;
                }
            }
            // should never happen, but we should never assume...
            if (wtopic == null)
            {
                return new FeatureList();
            }

            //if we are in a editable state, the perimeter is stable and is more reliable, so we test that first.
            String wmessage;
            // Outside an editable state the perimeter may still change, so the check reports
            // nothing rather than test against it.
            if (!wtopic.IsInEditableState(out wmessage))
            {
                return new FeatureList();
            }

            var wjobs = this.Connection.Jobs;
            Job wprevVersionJob = null;
            long wstateId = -1;
            foreach (var wj in wjobs)
            {
                // Picks the job with the highest state ID that is still below the topic's current
                // job state, i.e. the latest state before the open job. Jobs without a state are
                // ignored.
                if ((wj.UseState != null) && (wj.UseState.ID > wstateId) && (wj.UseState.ID < wtopic.CurrentJobStateID))
                {
                    wprevVersionJob = wj;
                    wstateId = wprevVersionJob.UseState.ID;
                }
            }
            //no prior public versions
            if (wprevVersionJob == null)
            {
                // With no earlier state there are no previous areas to compare against.
                return new FeatureList();
            }

            Geometry wprevPerimeter = null;
            var wcount = 0;
            var wprevPerimQTable = new QTable("TB_JOB_PERIMETER");
            var wprevPerimQField = new QField(wprevPerimQTable, "GEOM");
            var wprevPerimIdField = new QField(wprevPerimQTable, "JOB_ID");
            var wprevPerimToposField = new QField(wprevPerimQTable, "TOPO_ID");
            // Perimeter rows are matched on the selected job and this topology and, when the line
            // class has a perimeter feature class, on that class as well.
            var wprevPerimWhere = wprevPerimIdField == wjob.ID & wprevPerimToposField == this.Topology.ID;
            if (this.Topology.LineClass.PerimeterFeatureClass != null)
            {
                wprevPerimWhere &= new QField(wprevPerimQTable, "F_CLASS_ID") == this.Topology.LineClass.PerimeterFeatureClassID;
            }
            var wprevPerimQuery = new Query();
            wprevPerimQuery.Select(wprevPerimQField).From(wprevPerimQTable).Where(wprevPerimWhere);
            foreach (var wgeom in wprevPerimQuery.Execute(this.Connection))
            {
                wprevPerimeter = wgeom.GetGeometry(0);
                wcount++;
            }
            // Exactly one perimeter row is required. None, several, or a null geometry make the
            // outside test ambiguous, so no errors are reported.
            if ((wcount != 1) || (wprevPerimeter == null))
            {
                return new FeatureList();
            }


            //get all inserted tsurs for the current (unpublished) job.
            var wmodifiedTsurFids = new BTreeSet<long>(Comparers.Int64Comparer.Instance);

            using (var wcommand = new Command(findModifiedTsurFids, this.Connection))
            {
                wcommand.Parameters.Add(new DataParameter(jobIdParameterName, DbDataType.Int64, wjob.ID, ParameterDirection.Input));
                wcommand.Parameters.Add(new DataParameter(fcIdParameterName, DbDataType.Int64, wpolygonClass.ID, ParameterDirection.Input));

                using (var wreader = wcommand.ExecuteReader())
                {
                    while (wreader.Read())
                    {
                        // The set removes duplicate FIDs when a polygon appears in several job
                        // version rows.
                        wmodifiedTsurFids.Put(wreader.GetInt64(0));
                    }
                }
            }
            if (wmodifiedTsurFids.Count == 0)
            {
                return new FeatureList();
            }

            var wpolyTable = new QTable(wpolygonClass);
            var wpolyIdField = new QField(wpolyTable, wpolygonClass.Attributes.PrimaryKey.Name);
            var wgeomField = new QField(wpolyTable, wpolygonClass.Attributes.Geometry.Name);
            // Any of these relations counts as lying within the perimeter; touching or crossing
            // its boundary does not.
            var wmask = new Spatial_Mask.Struct { Inside = true, Equal = true, CoveredBy = true };

            // Perform the operation over parts of the array
            foreach (var item in wpolyIdField.In(wmodifiedTsurFids.ToArray()).Split(this.Connection))
            {
                var wtsurQuery = new Query();
                wtsurQuery.Select(wpolyIdField, Expression.CaseWhen(Condition.SpatialRelates(wgeomField, wprevPerimeter, wmask),
                Expression.Constant(1, DbDataType.Int32)).Else(Expression.Constant(0, DbDataType.Int32)))
                .From(wpolyTable).Where(item);
                foreach (var wrecord in wtsurQuery.Execute(this.Connection))
                {
                    // Polygons inside, equal to or covered by the perimeter are dropped. Only
                    // those lying at least partly outside it remain in the set.
                    if (wrecord.GetInt32(1).GetValueOrDefault() != 0)
                    {
                        wmodifiedTsurFids.Remove(wrecord.GetInt64(0).Value);
                    }
                }
            }
            if (wmodifiedTsurFids.Count == 0)
            {
                return new FeatureList();
            }


            //get the area of the modified polygons in the current job and the area of the corresponding tcen for all modified polygons
            //that are outside the perimeter
            var wtsur_areaFidsAreas = new BTree<long, KeyValuePair<long, double>>(Comparers.Int64Comparer.Instance);
            // AREA is read as a stored column rather than computed from the geometry.
            var wtsurAreaField = new QField(wpolyTable, "AREA");
            // Yields 1 for deleted polygons with a null geometry and null otherwise. Readers test
            // this column for null.
            var wdeletedTsurField = Expression.CaseWhen(wgeomField.IsNull, Expression.Constant(1));
            var wmapperTable = new QTable(this.Topology.CentroidMappingClass);
            var wcFidMappingField = new QField(wmapperTable, "FID_CENTROID");
            var wtsurFidMappingField = new QField(wmapperTable, "FID_TSUR");
            var wcenClass = this.Topology.CentroidClass;
            var wcenTable = new QTable(wcenClass);
            var wcenIdField = new QField(wcenTable, wcenClass.Attributes.PrimaryKey.Name);

            // This uses the set that has already been reduced to polygons outside the perimeter.
            foreach (var item in wpolyIdField.In(wmodifiedTsurFids).Split(this.Connection))
            {
                var wtsurAreasQuery = new Query();
                wtsurAreasQuery.Select(wcenIdField, wpolyIdField, wtsurAreaField, wdeletedTsurField).From(wcenTable, wmapperTable, wpolyTable)
                    .Where(wcenIdField == wcFidMappingField & wtsurFidMappingField == wpolyIdField & item);

                foreach (var wtsur in wtsurAreasQuery.Execute(this.Connection))
                {
                    // A non-null value in column 3 means the polygon geometry is null, i.e. a
                    // deleted polygon, so it has no area to compare and is skipped.
                    if (wtsur.GetInt32(3) == null)
                    {
                        var wcFid = wtsur.GetInt64(0).Value;
                        var wtsurFid = wtsur.GetInt64(1).Value;
                        var workingTsurArea = wtsur.GetDouble(2, double.NaN);
                        // Entries are keyed by centroid FID because the previous-version query
                        // looks rows up by centroid. The centroid links a current polygon to its
                        // earlier counterpart, and the polygon FID is kept as the value for the
                        // final feature list.
                        wtsur_areaFidsAreas.Put(wcFid, new KeyValuePair<long, double>(wtsurFid, workingTsurArea));
                    }
                }
            }
            if (wtsur_areaFidsAreas.Count == 0)
            {
                return new FeatureList();
            }

            // Read the areas from the previous public version:
            var wcenFidAreaInPreviousVersion = new BTree<long, double>(Comparers.Int64Comparer.Instance);
            String wreason;
            // The previous-version areas are read while the connection is temporarily switched to
            // the previous published job. The lock must stay open for every chunked query below. A
            // null lock means the switch failed, and the reason is surfaced as this check's
            // exception.
            using (var wlock = JobLock.SetAndLockTemporaryJob(this.Connection, wprevVersionJob, out wreason))
            {
                if (wlock == null)
                {
                    throw new FindModifiedPolygonOutsidePerimeterException(wreason);
                }

                // Split in chunks to avoid database TNS error on long lists
                foreach (var item in wcenIdField.In(wtsur_areaFidsAreas.Keys).Split(this.Connection))
                {
                    var wprevVerQuery = new Query();
                    wprevVerQuery.Select(wcenIdField, wtsurAreaField, wdeletedTsurField).From(wcenTable, wmapperTable, wpolyTable)
                        .Where(wcenIdField == wcFidMappingField & wtsurFidMappingField == wpolyIdField & item);

                    foreach (var wtsur in wprevVerQuery.Execute(this.Connection))
                    {
                        // Same rule as the current-version read: polygons whose geometry is null
                        // in the previous version are skipped.
                        if (wtsur.GetInt32(2) == null)
                        {
                            var wFid = wtsur.GetInt64(0).Value;
                            var wtsurArea = wtsur.GetDouble(1, double.NaN);
                            wcenFidAreaInPreviousVersion.Put(wFid, wtsurArea);
                        }
                    }
                }
            }

            var wpolyFidsOks = new BTreeSet<long>(Comparers.Int64Comparer.Instance);
            // The tolerance is an absolute area difference, compared in either direction.
            var wallowanceTolerance = this.Topology.AreaModificationTolerance;
            foreach (var wi in wtsur_areaFidsAreas)
            {
                double wprevTsurArea;
                // Centroids with no live polygon in the previous version have no entry here, so
                // newly created parcels are never compared or reported.
                if (wcenFidAreaInPreviousVersion.TryGetValue(wi.Key, out wprevTsurArea))
                {
                    var wdeltaArea = Math.Abs(wi.Value.Value - wprevTsurArea);
                    // The negated comparison also flags a NaN delta, which arises when either area
                    // is null and read back as NaN. With a tolerance of 0.5, areas 100.2 and 99.5
                    // give a delta of 0.7, so the polygon is flagged; a delta of exactly 0.5 is
                    // not.
                    if (!(wdeltaArea <= wallowanceTolerance))
                    {
                        wpolyFidsOks.Put(wi.Value.Key);
                    }
                }
            }

            if (wpolyFidsOks.Count == 0)
            {
                return new FeatureList();
            }

            return wpolygonClass.GetFeatures(true, wpolyFidsOks);
        }

        #endregion Errors

        #region ctor

        /// <summary>
        /// Both arguments are required and are stored for the whole lifetime of the finder.
        /// </summary>
        protected ErrorFinder([NotNull] TBConnection connection, [NotNull] Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology topology)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }

            this.Connection = connection;
            this.Topology = topology;
        }

        #endregion ctor

        #region Properties By Derived Types

        /// <summary>
        /// Gets the TBConnection used for finding errors on topology. 
        /// </summary>
        protected TBConnection Connection { get; private set; }

        /// <summary>
        /// Gets the Topology containing the data that potentially contain errors that
        /// could prevent it from being published
        /// </summary>
        protected Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology Topology { get; private set; }

        #endregion Properties By Derived Types

        #region Utils

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // Derived finders release their resources by overriding Dispose(bool).
            Dispose(true);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion Utils
    }
}
