/*
 * Runs a spatial intersection between a primary and a secondary feature class and writes one
 * result feature per storable intersection piece into the intersection feature class through a
 * bulk inserter. The constructor picks a geometry strategy from the intersection type.
 * DoIntersection then looks at which features were preselected and either walks a
 * primary-to-secondary feature map or scans every primary row of the class. Each primary geometry
 * is paired with its interacting secondary features; the code stores the results and runs optional
 * per-feature update statements, and per-pair errors are logged or rethrown depending on the
 * connection's response. Job locking, job switching and the perimeter lookups are virtual hooks
 * that do nothing in this class or throw, and the bulkInserter field only exists between the start
 * and end of a DoIntersection call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Intersection.ResultSet;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Intersection.DAL
{
    /// <summary>
    /// DefaultIntersection
    /// </summary>
    class DefaultIntersection : IIntersection
    {
        /// <summary>
        /// Replaced at the start of each DoIntersection call and disposed in its finally block;
        /// StoreGeometry writes every result through it, so storing only works while a run is in
        /// progress.
        /// </summary>
        private BulkInserter bulkInserter;

        #region Definitions

        /// <summary>
        /// The settings thema
        /// </summary>
        protected const string SETTINGS_THEMA = "JOB_DELETE";

        /// <summary>
        /// The settings key
        /// </summary>
        protected const string SETTINGS_KEY = "LAST_DELETE_JOB";

        /// <summary>
        /// The document
        /// </summary>
        [NotNull]
        protected readonly Document document;

        /// <summary>
        /// The intersection
        /// </summary>
        [NotNull]
        protected readonly Data.Intersection intersection;

        /// <summary>
        /// The current job
        /// </summary>
        [NotNull]
        protected readonly Data.Jobs3.Job currentJob;

        /// <summary>
        /// The logger
        /// </summary>
        protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The geometry intersection
        /// </summary>
        protected readonly BaseGeometryIntersection geometryIntersection;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultIntersection" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="intersection">The intersection.</param>
        /// <param name="currentJob">The current job.</param>
        /// <exception cref="System.ArgumentNullException">document
        /// or
        /// intersection</exception>
        /// <exception cref="System.NotImplementedException">Unknown intersection Type: + intersection.Type.ToString()</exception>
        public DefaultIntersection([NotNull] Document document, [NotNull] Data.Intersection intersection, [NotNull] Data.Jobs3.Job currentJob)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (intersection == null)
            {
                throw new ArgumentNullException("intersection");
            }

            if (currentJob == null)
            {
                throw new ArgumentNullException("currentJob");
            }

            this.document = document;
            this.intersection = intersection;
            this.currentJob = currentJob;

            // The strategy is chosen once per instance. Only the polygon-polygon strategy receives
            // the document and the whole intersection, the polygon-line and line-line strategies
            // receive just the tolerance, and the two point strategies take no arguments. Any
            // other type value throws here, so a bad configuration fails at construction before
            // any data is touched.
            switch (intersection.Type)
            {
                case IntersectionType.PolygonPolygon:
                    geometryIntersection = new PolygonPolygon(document, intersection);
                    break;
                case IntersectionType.PolygonLine:
                    geometryIntersection = new PolygonLine(intersection.Tolerance);
                    break;
                case IntersectionType.LineLine:
                    geometryIntersection = new LineLine(intersection.Tolerance);
                    break;
                case IntersectionType.LinePoint:
                    geometryIntersection = new LinePoint();
                    break;
                case IntersectionType.PolygonPoint:
                    geometryIntersection = new PolygonPoint();
                    break;
                default:
                    throw new NotImplementedException("Unknown intersection Type: " + intersection.Type.ToString());
            }
        }

        /// <summary>
        /// Does the intersection.
        /// </summary>
        /// <param name="form">Status form for status bar.</param>
        /// <exception cref="System.ArgumentNullException">form</exception>
        public void DoIntersection([NotNull] IStatusDisplay form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // The draw burst spans the whole run, including the cleanup in the finally block, and
            // is disposed even when the run throws or is cancelled.
            using (document.Map.InitiateDrawBurst())
            {
                try
                {
                    // Locking sits inside the try so that RemovePermanentLock in the finally block
                    // runs even if locking or anything after it throws.
                    PermanentLockCurrentJob();

                    // SQL is the default insert method. For example, with UpdateStatementPrimFC
                    // empty but UpdateStatementSecFC set, the test below fails and SQL is kept;
                    // only two empty statements switch to Direct.
                    var insertMethod = BulkInserter.InsertMethod.SQL;

                    // If the update statements are used, we need parallel execution and inserts.
                    // The CopyFrom functionality inserts the records too quickly and can not be used.
                    if (string.IsNullOrEmpty(intersection.UpdateStatementPrimFC) && string.IsNullOrEmpty(intersection.UpdateStatementSecFC))
                    {
                        insertMethod = BulkInserter.InsertMethod.Direct;
                    }

                    // The inserter is bound to the intersection's own connection, not to
                    // document.Connection, which the update statements and cleanup queries use.
                    bulkInserter = BulkInserter.Create(intersection.TBConnection, insertMethod);

                    // The branches are tested in order: only primaries selected, only secondaries,
                    // both, neither but a job perimeter exists, and finally the delete-perimeter
                    // hook or a full class scan. Every branch except the last one ends in
                    // IntersectOverFeatures, which reads the pairs from PrimSecFeatureHashMap.
                    if (intersection.PrimFeatures.Count > 0 && intersection.SecFeatures.Count == 0)
                    {
                        // ID selection
                        intersection.PrimSecFeatureHashMap = GetInteractingSecondaryFeatures(intersection.PrimFeatures);
                        IntersectOverFeatures(form);
                    }
                    else if (intersection.PrimFeatures.Count == 0 && intersection.SecFeatures.Count > 0)
                    {
                        // With only secondaries selected, the existing PrimSecFeatureHashMap is
                        // filled in place. Every primary that interacts with a selected secondary
                        // becomes a key whose list gains that secondary.
                        GetInteractingPrimaryFeatures(intersection.PrimSecFeatureHashMap);
                        IntersectOverFeatures(form);
                    }
                    else if (intersection.PrimFeatures.Count > 0 && intersection.SecFeatures.Count > 0)
                    {
                        // With both sides selected, the selected primaries are first mapped to
                        // their interacting secondaries. The selected secondaries then add their
                        // interacting primaries to the same map, so pairs found from either side
                        // are intersected, and the merged map replaces the stored one.
                        var featureTuples = GetInteractingSecondaryFeatures(intersection.PrimFeatures);
                        GetInteractingPrimaryFeatures(featureTuples);
                        intersection.PrimSecFeatureHashMap = featureTuples;
                        IntersectOverFeatures(form);
                    }
                    else if (intersection.PrimFeatures.Count == 0 && intersection.SecFeatures.Count == 0 && document.Connection.Jobs.Selected.GetJobPerimeter(Data.Jobs3.PerimeterType.Default) != null)
                    {
                        // GetFeaturesInJobPerimeter throws InvalidOperationException in this
                        // class, so this branch ends the run unless a derived class overrides it;
                        // the finally block still cleans up.
                        var jobPerimeterFeatures = GetFeaturesInJobPerimeter();
                        intersection.PrimSecFeatureHashMap = GetInteractingSecondaryFeatures(jobPerimeterFeatures);
                        IntersectOverFeatures(form);
                    }
                    else
                    {
                        IList<Feature> primaryFeatures;
                        // HasDeletePerimeter returns false here, so this class always falls
                        // through to the full scan of the primary class.
                        if (HasDeletePerimeter(out primaryFeatures))
                        {
                            intersection.PrimSecFeatureHashMap = GetInteractingSecondaryFeatures(primaryFeatures);
                            IntersectOverFeatures(form);
                        }
                        else
                        {
                            IntersectOverFeatureClass(form);
                        }
                    }

                    // Both intersect methods also wait for the inserter, but their early returns
                    // (cancel, no primary rows, a failed SetJob) skip that wait. This call makes
                    // sure pending inserts finish before the finally block disposes the inserter.
                    bulkInserter.WaitForCompletion();
                }
                finally
                {
                    // Cleanup runs whether the run succeeded, was cancelled or threw: the lock is
                    // removed, the inserter is disposed and all three selection collections are
                    // cleared, so the next run starts with no preselected features.
                    RemovePermanentLock();
                    bulkInserter.Dispose();
                    intersection.PrimFeatures.Clear();
                    intersection.SecFeatures.Clear();
                    intersection.PrimSecFeatureHashMap.Clear();
                }
            }
        }

        /// <summary>
        /// Intersections the over feature class.
        /// </summary>
        /// <param name="form">The form.</param>
        protected virtual void IntersectOverFeatureClass(IStatusDisplay form)
        {
            // A stored job ID of 0 means the current job. For example, PrimJobID 0 with current
            // job 42 gives 42, while PrimJobID 7 stays 7; the same rule applies to the secondary
            // side.
            var primaryJobID = intersection.PrimJobID == 0 ? currentJob.ID : intersection.PrimJobID;
            var secondaryJobID = intersection.SecJobID == 0 ? currentJob.ID : intersection.SecJobID;

            // SetJob always returns true in this class; a derived class can stop the scan here,
            // before the existing results are emptied.
            if (!SetJob(primaryJobID))
            {
                // The query expression to select the primary features contain an known error.
                return;
            }

            // The type of intersection datasource is Feature class.

            DeleteAllEntries();

            // The stored primary filter is raw SQL that gets a leading where keyword, so "STATUS =
            // 1" becomes " where STATUS = 1". An empty filter leaves both queries below
            // unfiltered.
            var where = intersection.WhereClausePrimFC;

            if (!string.IsNullOrEmpty(where))
            {
                where = " where " + where;
            }

            var builder = Factory.GetInstance(document.Connection).CreateSqlBuilder(document.Connection);
            var primaryFcTable = document.Connection.GetSchemaInfo().GetTable(intersection.PrimaryFeatureClass.Name);

            var sql = new System.Text.StringBuilder();
            // The matching primary rows are counted first to size the progress display. The row
            // query below reuses the same table and filter, so the count and the rows read match
            // unless the data changes in between.
            sql.Append("select count(fid) from ");
            builder.AppendTableName(sql, primaryFcTable);
            sql.Append(" ");
            sql.Append(where);

            int count;
            using (var cmd = new Command(sql.ToString(), document.Connection))
            {
                count = Convert.ToInt32(cmd.ExecuteScalar());
            }

            // This return happens after DeleteAllEntries has already emptied the result and error
            // classes, so a filter that matches nothing leaves both classes empty.
            if (count <= 0)
            {
                // No primary features found; nothing to do.
                return;
            }

            // The maximum is one above the row count so the PerformStep after the loop has room;
            // for example, 250 rows give a maximum of 251.
            form.Maximum = count + 1;
            form.Status = string.Format(Properties.Resources.Intersecting, intersection.Caption);

            int primeCounter = 0;

            sql.Clear();

            sql.Append("select fid, geom from ");
            builder.AppendTableName(sql, primaryFcTable);
            sql.Append(" ");
            sql.Append(where);

            using (var cmdPrimary = new Command(sql.ToString(), document.Connection))
            {
                using (var rdr = cmdPrimary.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        primeCounter++;
                        // Progress is pushed only on every tenth row (10, 20, 30 and so on) to
                        // limit UI updates; the exact final count is set after the loop.
                        if (primeCounter % 10 == 0)
                        {
                            form.Value = primeCounter;
                        }

                        var featureID = rdr.GetInt64(0);
                        var geometry = rdr.GetGeometry(1);
                        // Candidates are fetched with one query per primary row, using the
                        // resolved secondary job ID and the secondary filter.
                        FeatureList fl = GetAnyinteractFeatureList(geometry, intersection.SecondaryFeatureClass, secondaryJobID, intersection.WhereClauseSecFC);

                        foreach (Feature secondaryFeature in fl)
                        {
                            // Failures while intersecting, storing or running the update
                            // statements are handled per pair. HandleException either logs the
                            // failure and moves on to the next secondary or rethrows, which ends
                            // the whole run.
                            try
                            {
                                var result = geometryIntersection.IntersectFeatures(geometry, secondaryFeature.Geometry);
                                foreach (var resultSet in result)
                                {
                                    StoreGeometry(featureID, secondaryFeature.FID, resultSet);
                                }

                                // The update statements run once per pair that intersected without
                                // throwing, even if the strategy produced no storable result for
                                // it.
                                UpdateStatements(featureID, secondaryFeature.FID, primaryJobID, secondaryJobID);
                            }
                            catch (System.Exception exception)
                            {
                                HandleException(featureID, secondaryFeature.FID, exception);
                            }
                        }

                        // Cancellation is checked only after all secondaries of a row are done, so
                        // a row is never left half processed. Returning here skips the
                        // finalization below, and DoIntersection waits for pending inserts
                        // instead.
                        if (form.CancelRequested)
                        {
                            return;
                        }
                    }
                }
            }

            form.Value = primeCounter;
            form.Status = string.Format(Properties.Resources.FinalizingIntersection, intersection.Caption);
            // Pending inserts must finish before AfterIntersection runs the strategy's
            // post-processing.
            bulkInserter.WaitForCompletion();
            geometryIntersection.AfterIntersection();
            form.PerformStep();
        }

        /// <summary>
        /// Intersects over features.
        /// </summary>
        /// <param name="form">The form.</param>
        protected virtual void IntersectOverFeatures(IStatusDisplay form)
        {
            // The key count includes primaries mapped to null, so they take part in the progress
            // count even though the loop skips them.
            var primaryFeaturesCount = intersection.PrimSecFeatureHashMap.Keys.Count;
            // The next free FID of the result class is read before any new result is inserted.
            // DeleteOldEntriesInPerimeter uses it as a cutoff, so it only removes rows whose FIDs
            // are below this value.
            var maxFID = intersection.IntersectionFeatureClass.GetNextFID();
            var primaryJobID = intersection.PrimJobID == 0 ? currentJob.ID : intersection.PrimJobID;
            var secondaryJobID = intersection.SecJobID == 0 ? currentJob.ID : intersection.SecJobID;

            form.Maximum = primaryFeaturesCount + 1;
            form.Status = string.Format(Properties.Resources.Intersecting, intersection.Caption);

            int primeCounter = 0;
            foreach (var featureTuple in intersection.PrimSecFeatureHashMap)
            {
                primeCounter++;
                if (primeCounter % 10 == 0)
                {
                    form.Value = primeCounter;
                }

                // GetInteractingSecondaryFeatures stores null for a primary with no interacting
                // secondaries, and GetInteractingPrimaryFeatures can leave such an entry
                // untouched, so these keys have nothing to intersect.
                if (featureTuple.Value == null)
                {
                    continue;
                }

                var pFID = featureTuple.Key.FID;
                var primaryGeom = featureTuple.Key.Geometry;

                foreach (Feature secondaryFeature in featureTuple.Value)
                {
                    try
                    {
                        var result = geometryIntersection.IntersectFeatures(primaryGeom, secondaryFeature.Geometry);
                        foreach (var resultSet in result)
                        {
                            StoreGeometry(pFID, secondaryFeature.FID, resultSet);
                        }

                        UpdateStatements(pFID, secondaryFeature.FID, primaryJobID, secondaryJobID);
                    }
                    catch (System.Exception exception)
                    {
                        HandleException(pFID, secondaryFeature.FID, exception);
                    }
                }

                if (form.CancelRequested)
                {
                    return;
                }
            }

            form.Value = primeCounter;
            form.Status = string.Format(Properties.Resources.FinalizingIntersection, intersection.Caption);

            // Stale results are removed after the loop but before the wait for pending inserts.
            // Because the delete only covers FIDs below the maxFID read at the start, it works on
            // rows that existed before this call.
            DeleteOldEntriesInPerimeter(maxFID);

            bulkInserter.WaitForCompletion();
            geometryIntersection.AfterIntersection();
            form.PerformStep();
        }

        /// <summary>
        /// Gets the anyinteract feature list.
        /// </summary>
        /// <param name="featureGeom">The feature geom.</param>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="jobID">The job ID.</param>
        /// <param name="whereClause">The where clause.</param>
        /// <returns>A list of features.</returns>
        protected virtual FeatureList GetAnyinteractFeatureList(Geometry featureGeom, FeatureClass featureClass, long jobID, string whereClause)
        {
            // A null geometry yields an empty list, so the caller treats the feature as having no
            // partners instead of querying with a null geometry.
            if (featureGeom == null)
            {
                return new FeatureList();
            }

            Condition condition;

            // The exact any-interact test is used only when both the connection's default
            // dimension and the feature class are 2D. Otherwise only the bounding box of the
            // geometry filters the rows, so candidates may not really touch, and the strategy's
            // own test decides.
            if (intersection.TBConnection.DefaultDimension == 2 && featureClass.Dimensions == 2)
            {
                condition = Condition.AnyInteract(new QField(featureClass.Attributes.Geometry), featureGeom);
            }
            else
            {
                condition = Condition.SpatialFilter(new QField(featureClass.Attributes.Geometry), featureGeom.Bounds);
            }

            if (!string.IsNullOrEmpty(whereClause))
            {
                // The extra SQL filter is combined with the spatial condition by AND, so it can
                // only narrow the candidates.
                condition &= Condition.FromSql(whereClause);
            }

            return featureClass.GetFeatures(true, condition).ToFeatureList();
        }

        /// <summary>
        /// Gets the features in job perimeter.
        /// </summary>
        /// <returns>A list of features.</returns>
        protected virtual List<Feature> GetFeaturesInJobPerimeter()
        {
            // Derived classes that support job perimeters override this; in this class, reaching
            // the perimeter branch of DoIntersection always throws.
            throw new InvalidOperationException("The default intersection implementation does not support job and perimeter handling.");
        }

        /// <summary>
        /// Determines whether this instance has a delete perimeter.
        /// </summary>
        /// <param name="primaryFeatures">The primary features.</param>
        /// <returns>A value indicating whether the operation has a perimeter.</returns>
        protected virtual bool HasDeletePerimeter([CanBeNull] out IList<Feature> primaryFeatures)
        {
            // This class has no delete perimeter; the out value is null and must not be used when
            // the result is false.
            primaryFeatures = null;
            return false;
        }

        /// <summary>
        /// Sets the job.
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <returns>A value indicating whether the job has been set.</returns>
        protected virtual bool SetJob(long jobID)
        {
            // This class never switches jobs, so callers always carry on.
            return true;
        }

        /// <summary>
        /// Sets the job and logs a warning message if the specified job ID does not exist (anymore).
        /// </summary>
        /// <param name="jobID">The job ID.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>A value indicating whether the job has been set.</returns>
        protected virtual bool SetJob(long jobID, out string errorMessage)
        {
            // An empty message tells UpdateStatements there is nothing to log.
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Permanents the lock current job.
        /// </summary>
        protected virtual void PermanentLockCurrentJob()
        {
        }

        /// <summary>
        /// Removes the permanent lock.
        /// </summary>
        protected virtual void RemovePermanentLock()
        {
        }

        #region Helpers

        /// <summary>
        /// Gets the primary features from the specified feature list.
        /// </summary>
        /// <param name="intersectionFeatures">The intersection features.</param>
        private void GetInteractingPrimaryFeatures(IDictionary<Feature, FeatureList> intersectionFeatures)
        {
            // Each selected secondary queries the primary class with the stored PrimJobID and the
            // primary filter. No zero-to-current-job mapping is done here.
            foreach (var secondaryFeature in intersection.SecFeatures)
            {
                var primaryFeatures = GetAnyinteractFeatureList(secondaryFeature.Geometry, intersection.PrimaryFeatureClass,
                                                                intersection.PrimJobID, intersection.WhereClausePrimFC);

                foreach (Feature primaryFeature in primaryFeatures)
                {
                    // There are three cases. If the primary already has a list, the secondary is
                    // added once (the Contains check prevents duplicates). If the primary maps to
                    // null, it gets a new one-element list. If the primary is missing, it is
                    // added. For example, a primary P stored with null and hit by secondary S1
                    // ends up mapped to a list holding S1.
                    if (intersectionFeatures.ContainsKey(primaryFeature))
                    {
                        var primaryFeatureList = intersectionFeatures[primaryFeature];
                        if (primaryFeatureList != null)
                        {
                            if (!primaryFeatureList.Contains(secondaryFeature))
                            {
                                primaryFeatureList.Add(secondaryFeature);
                            }
                        }
                        else
                        {
                            intersectionFeatures[primaryFeature] = new FeatureList(secondaryFeature);
                        }
                    }
                    else
                    {
                        intersectionFeatures.Add(primaryFeature, new FeatureList(secondaryFeature));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the secondary features from the specified feature list.
        /// </summary>
        /// <param name="primaryFeatures">The primary features.</param>
        /// <returns>The intersecting secondary features in a collection of primary features.</returns>
        private HashMap<Feature, FeatureList> GetInteractingSecondaryFeatures(IEnumerable<Feature> primaryFeatures)
        {
            var intersectionFeatures = new HashMap<Feature, FeatureList>();

            // For all primary selected features, get their secondary features

            foreach (var pFeature in primaryFeatures)
            {
                var secondaryFeatures = GetAnyinteractFeatureList(pFeature.Geometry, intersection.SecondaryFeatureClass,
                    intersection.SecJobID, intersection.WhereClauseSecFC);

                // Primaries without hits still get a key, with null as the value. They are counted
                // in progress but skipped by IntersectOverFeatures and left out of the retained
                // FID sets in DeleteOldEntriesInPerimeter.
                if (secondaryFeatures != null && secondaryFeatures.Count > 0)
                {
                    intersectionFeatures.Add(pFeature, secondaryFeatures);
                }
                else
                {
                    intersectionFeatures.Add(pFeature, null);
                }
            }

            return intersectionFeatures;
        }

        /// <summary>
        /// Stores the geometry.
        /// </summary>
        /// <param name="primFID">The prim FID.</param>
        /// <param name="secFID">The sec FID.</param>
        /// <param name="resultSet">The result set.</param>
        private void StoreGeometry(long primFID, long secFID, IIntersectionResultSet resultSet)
        {
            // A handled exception in the result set is only logged. Storing still goes ahead when
            // the result set reports that it can be stored.
            if (resultSet.HasException())
            {
                LogException(primFID, secFID, resultSet.GetHandledException());
            }

            if (!resultSet.CanBeStored())
            {
                return;
            }

            var feature = intersection.IntersectionFeatureClass.CreateFeature();

            // With geometry storage off, the result row still records the FID pair, the job and
            // the result attribute, just without a shape.
            if (intersection.IsStoreGeometry)
            {
                feature.Geometry = resultSet.GetResultGeometry();
            }

            // The result class is expected to have FID_PRIM, FID_SEC and JOB_ID attributes. JOB_ID
            // always gets the current job, even when the primary or secondary job IDs differ.
            var fpAttribute = feature.Attributes["FID_PRIM"];
            fpAttribute.Value = primFID;

            var fsAttribute = feature.Attributes["FID_SEC"];
            fsAttribute.Value = secFID;

            var jobAttribute = feature.Attributes["JOB_ID"];
            jobAttribute.Value = currentJob.ID;

            var resultAttribute = resultSet.GetAttribute();

            // The strategy's result attribute is copied only when the result class has an
            // attribute of that name; otherwise its value is silently dropped.
            if (feature.Attributes.Contains(resultAttribute.Name))
            {
                feature.Attributes[resultAttribute.Name].Value = resultAttribute.Value;
            }

            try
            {
                bulkInserter.HandleFeature(feature);
            }
            catch (IMException exception)
            {
                // When an insert fails, the error is logged (with the vertex count if the result
                // is a polygon) and the row is inserted again without geometry, so the pair still
                // appears in the results. If that second insert also fails, the exception reaches
                // the caller's catch and HandleException.
                System.Exception e = new IntersectionInsertException(exception);
                var polygon = resultSet.GetResultGeometry() as Polygon;

                if (polygon != null)
                {
                    var message = Properties.Resources.errorInsertResult + " - " + Properties.Resources.numbVertices + polygon.Count.ToString();
                    e = new IntersectionInsertException(message, exception);
                }

                LogException(primFID, secFID, e);

                feature.Geometry = null;
                bulkInserter.HandleFeature(feature);
            }
        }

        /// <summary>
        /// Updates the statements.
        /// </summary>
        /// <param name="primFID">The prim FID.</param>
        /// <param name="secFID">The sec FID.</param>
        /// <param name="primJobID">The prim job ID.</param>
        /// <param name="secJobID">The sec job ID.</param>
        private void UpdateStatements(long primFID, long secFID, long primJobID, long secJobID)
        {
            string warningMessage = string.Empty;
            // Every "?" is replaced by the FID as text. For example, "update T set X = 1 where fid
            // = ?" with FID 15 becomes "update T set X = 1 where fid = 15".
            string updateStatement = intersection.UpdateStatementPrimFC.Replace("?", primFID.ToString());

            // SetJob is only called when there is a primary statement to run; otherwise
            // warningMessage stays empty and nothing is logged.
            if (!string.IsNullOrEmpty(updateStatement) && SetJob(primJobID, out warningMessage))
            {
                using (var cmd = new Command(updateStatement, document.Connection))
                {
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (IMException exception)
                    {
                        // A primary update failure is reported with 0 as the secondary FID and
                        // wrapped in PrimaryFeatureUpdateException, which makes LogException
                        // repeat the primary FID.
                        HandleException(primFID, 0, new PrimaryFeatureUpdateException(exception));
                    }
                }
            }

            // The warning from the primary job switch is logged whether or not the switch
            // succeeded.
            if (!string.IsNullOrEmpty(warningMessage))
            {
                logger.Warn(warningMessage);
            }

            updateStatement = intersection.UpdateStatementSecFC.Replace("?", secFID.ToString());

            if (string.IsNullOrEmpty(updateStatement))
            {
                return;
            }

            // A failed switch to the secondary job is logged, and the secondary statement is
            // skipped for this pair.
            if (!SetJob(secJobID, out warningMessage))
            {
                logger.Warn(warningMessage);

                // No use in checking this second update statement, as it relies on the same job ID.
                return;
            }

            using (var cmd = new Command(updateStatement, document.Connection))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (IMException exception)
                {
                    // A secondary update failure is reported with 0 as the primary FID and wrapped
                    // in SecondaryFeatureUpdateException, which makes LogException repeat the
                    // secondary FID.
                    HandleException(0, secFID, new SecondaryFeatureUpdateException(exception));
                }
            }
        }

        /// <summary>
        /// If the operation should throw an exception, this method throws an exception.
        /// If the operation should continue, this method logs the specified representing
        /// exception.
        /// </summary>
        /// <param name="primFID">The primary FID.</param>
        /// <param name="secFID">The secondary FID.</param>
        /// <param name="exception">The exception.</param>
        /// <exception cref="System.Exception">The specified <paramref name="exception" />.</exception>
        private void HandleException(long primFID, long secFID, System.Exception exception)
        {
            // The connection decides per exception whether to skip or abort. Anything that does
            // not allow Ignore is rethrown and ends the whole run.
            var canHandleResult = exception.CanHandleException(this.document.Connection);

            // Only a response that includes Ignore lets the run continue; any other response
            // rethrows to the intersect loop's caller and ends DoIntersection.
            if (!canHandleResult.Response.Test(Response.Ignore))
            {
                throw exception;
            }

            this.LogException(primFID, secFID, exception);
        }

        /// <summary>
        /// Logs the exceptions.
        /// </summary>
        /// <param name="primFid">The prim fid.</param>
        /// <param name="secFid">The sec fid.</param>
        /// <param name="exception">The exception.</param>
        private void LogException(long primFid, long secFid, [NotNull] System.Exception exception)
        {
            // The message lists the caption, the primary and secondary FID lines, type-specific
            // notes, the source, the message, the inner message, and coordinates for the geometry
            // exceptions that carry them.
            var message = new System.Text.StringBuilder(string.Format(CultureInfo.CurrentCulture, intersection.Caption));

            message.AppendLine();
            message.AppendFormat(CultureInfo.CurrentCulture, Properties.Resources.FIDPrim, primFid);
            message.AppendLine();
            message.AppendFormat(CultureInfo.CurrentCulture, Properties.Resources.FIDSec, secFid);
            message.AppendLine();

            if (exception is IntersectionCreateLedaException)
            {
                message.AppendLine(Properties.Resources.errorBuildLeda);
            }

            if (exception is IntersectionLedaIntersectException)
            {
                message.AppendLine(Properties.Resources.errorIntersection);
            }

            // Update failures repeat the FID of the feature whose statement failed after a blank
            // line, because the other FID was passed as 0.
            if (exception is PrimaryFeatureUpdateException)
            {
                message.AppendLine();
                message.AppendFormat(CultureInfo.CurrentCulture, Properties.Resources.FIDPrim, primFid);
                message.AppendLine();
            }

            if (exception is SecondaryFeatureUpdateException)
            {
                message.AppendLine();
                message.AppendFormat(CultureInfo.CurrentCulture, Properties.Resources.FIDSec, secFid);
                message.AppendLine();
            }

            message.AppendLine(exception.Source);
            message.AppendLine(exception.Message);
            if (exception.InnerException != null)
            {
                message.AppendLine(exception.InnerException.Message);
            }

            // Coordinates are written only for a regular point, because a non-regular point has no
            // usable X and Y.
            if (exception is PlaneGeometry.PointsEqualException)
            {
                var point = (exception as PlaneGeometry.PointsEqualException).Point;
                if (point.IsRegular)
                {
                    message.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                     Properties.Resources.msgPointCoordinates,
                                                     point.X, point.Y));
                }
            }

            if (exception is PlaneGeometry.PointsCollinearException)
            {
                // Only the first of the collinear points is printed, and only when the list is not
                // empty and that point is regular.
                var points = (exception as PlaneGeometry.PointsCollinearException).Points;
                if (points.Count > 0)
                {
                    if (points.First().IsRegular)
                    {
                        message.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                         Properties.Resources.msgPointCoordinates,
                                                         points.First().X, points.First().Y));
                    }
                }
            }

            if (exception is PlaneGeometry.LinesNotConsecutiveException)
            {
                // The segment message uses the end point of the first line and the start point of
                // the last line in the exception's list.
                var lines = (exception as PlaneGeometry.LinesNotConsecutiveException).Lines;
                if (lines.Count > 0)
                {
                    message.AppendLine(Properties.Resources.msgOneSegmentPointCoordinates);
                    message.AppendLine(
                        string.Format(CultureInfo.CurrentCulture,
                            Properties.Resources.msgSegmentCoordinates,
                            lines.First().End.X, lines.First().End.Y,
                            lines.Last().Start.X, lines.Last().Start.Y));
                }
            }

            if (exception is PlaneGeometry.LineNotClosedException)
            {
                var point = (exception as PlaneGeometry.LineNotClosedException).Point;
                if (point.IsRegular)
                {
                    message.AppendLine(string.Format(CultureInfo.CurrentCulture,
                                                     Properties.Resources.msgPointCoordinates,
                                                     point.X,
                                                     point.Y));
                }
            }

            // The message is logged at error level and the exception is never rethrown from here;
            // HandleException decides about rethrowing.
            logger.Error(message);
        }

        /// <summary>
        /// Deletes all entries.
        /// </summary>
        private void DeleteAllEntries()
        {
            // Empties both the result class and the error class. Only the full-class scan calls
            // this, and it rebuilds every result.
            intersection.IntersectionFeatureClass.Empty();
            intersection.IntersectionErrorFeatureClass.Empty();
        }

        /// <summary>
        /// Deletes the old entries in perimeter.
        /// </summary>
        /// <param name="maxFid">The max FID.</param>
        private void DeleteOldEntriesInPerimeter(long maxFid)
        {
            // Selects the FIDs recorded in tb_job_version for the current job with operation id 3
            // that belong to the primary class, found through their class ID in tb_ufid. The
            // secondary query below does the same for the secondary class.
            string primaryJobQuery =
                string.Format(
                    "SELECT fid FROM tb_job_version v WHERE v.job_operation_id = 3 AND v.job_id = {0} " +
                    "AND EXISTS (SELECT 'X' FROM tb_ufid WHERE f_class_id = {1} AND fid = v.fid)", currentJob.ID, intersection.PrimaryFeatureClass.ID);

            string secondaryJobQuery =
                string.Format(
                    "SELECT fid FROM tb_job_version v WHERE v.job_operation_id = 3 AND v.job_id = {0} " +
                    "AND EXISTS (SELECT 'X' FROM tb_ufid WHERE f_class_id = {1} AND fid = v.fid)", currentJob.ID, intersection.SecondaryFeatureClass.ID);

            // "1=0" is always false in SQL, so when no primary has partners, the first group of
            // the delete never matches and only the job-based subqueries can select rows.
            string primaryFID = "1=0";
            string secondaryFID = "1=0";

            if (intersection.PrimSecFeatureHashMap.Keys.Count > 0)
            {
                // Collect all primary and secondary features that point to the primary and secondary features which are NOT
                // being deleted. We need to retain the corresponding intersection features as well.

                var primaryFeatures = new FeatureList();
                var secondaryFeatures = new FeatureList();

                var builder = Factory.GetInstance(document.Connection).CreateSqlBuilder(document.Connection);

                // Only primaries with at least one secondary are collected, together with all of
                // their secondaries; a secondary shared by several primaries is added once per
                // primary.
                foreach (var tuple in intersection.PrimSecFeatureHashMap)
                {
                    if (tuple.Value != null && tuple.Value.Count > 0)
                    {
                        primaryFeatures.Add(tuple.Key);
                        secondaryFeatures.AddRange(tuple.Value);
                    }
                }

                // The IN conditions are built over FID_PRIM and FID_SEC using the result class's
                // own attribute definitions for type handling.
                if (primaryFeatures.Count > 0)
                {
                    primaryFID = builder.BuildInCondition("FID_PRIM", DbDataType.Int64, primaryFeatures.FIDs,
                                                      document.Connection.GetSchemaInfo().GetLazyAttribute(
                                                      intersection.IntersectionFeatureClass.Attributes.Get("FID_PRIM")));
                    secondaryFID = builder.BuildInCondition("FID_SEC", DbDataType.Int64, secondaryFeatures.FIDs,
                                                           document.Connection.GetSchemaInfo().GetLazyAttribute(
                                                           intersection.IntersectionFeatureClass.Attributes.Get("FID_SEC")));
                }
            }

            // Deletes result rows older than this run (FID below maxFid) when the primary is in
            // the processed set and the secondary is either in the set or no longer exists, or
            // when either FID is in the job subqueries. For example, with maxFid 500, a row with
            // FID 120, FID_PRIM 7 and FID_SEC 9 is deleted if both 7 and 9 were processed, because
            // this run has just created a new row for that pair.
            string deleteOldEntriesSqlStmt =
                string.Format(
                    "delete from {0} where FID < {1} and ((({2}) and (({3}) or not exists (select 1 from {4} where {0}.FID_SEC = {4}.FID))) or FID_PRIM in ({5}) or FID_SEC in ({6}))",
                    intersection.IntersectionFeatureClass.Name,
                    maxFid,
                    primaryFID,
                    secondaryFID,
                    intersection.SecondaryFeatureClassName,
                    primaryJobQuery,
                    secondaryJobQuery);

            using (var cmdOldIntersections = new Command(deleteOldEntriesSqlStmt, document.Connection))
            {
                cmdOldIntersections.ExecuteNonQuery();
            }

            // With jobs enabled, a second pass on the job connection finds result rows whose
            // primary or secondary feature no longer exists there and deletes them through the
            // feature class instead of plain SQL.
            if (document.Connection.IsJobEnabled)
            {
                deleteOldEntriesSqlStmt =
                    string.Format("select unique FID from {0} where not exists (select 1 from {1} p where p.FID = FID_PRIM) or not exists (select 1 from {2} s where s.FID = FID_SEC)",
                    intersection.IntersectionFeatureClassName,
                    intersection.PrimaryFeatureClass.Name,
                    intersection.SecondaryFeatureClass.Name);
                var fids = new List<long>();

                using (var cmdOldIntersections = new Command(deleteOldEntriesSqlStmt, document.Connection.Jobs.JobConnection))
                {
                    using (var rdr = cmdOldIntersections.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            fids.Add(rdr.GetInt64(0));
                        }
                    }
                }

                // The feature class delete is only called when at least one orphaned result row
                // was found.
                if (fids.Count > 0)
                {
                    intersection.IntersectionFeatureClass.DeleteFeatures(fids);
                }
            }
        }
        #endregion
    }
}
