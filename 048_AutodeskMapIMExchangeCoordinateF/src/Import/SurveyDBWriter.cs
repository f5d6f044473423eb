/*
 * Writes imported survey points into the feature classes that their field codes map to, holding
 * all inserts in one transaction per connection so the import is either committed as a whole or
 * rolled back. The constructor turns every SurveyDocumentDistribution into a FieldCodeProperties
 * entry keyed by field code. CheckDistribution gives each point one of those entries as its Target
 * and a pre-distribution status. It clones the point once for each further distribution of the
 * same field code. WriteToDB relies on those Targets: it groups points by them, opens a
 * transaction and draw burst per connection on first use, inserts each point, and finally commits
 * or rolls back every connection together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import
{
    /// <summary>
    /// Points, application, logMessage and the CreateFeature helpers are not declared here and come
    /// from DBWriter; this class adds only the field-code routing and the transaction handling.
    /// </summary>
    public class SurveyDBWriter : DBWriter
    {
        #region Fields

        /// <summary>
        /// Lists every FieldCodeProperties built for a field code. One field code can occur in
        /// several distributions, and each occurrence becomes its own entry in that field code's
        /// list.
        /// </summary>
        private readonly MultiHashMap<string, FieldCodeProperties, List<FieldCodeProperties>> availableFieldCodes;

        #endregion

        #region Class Methods

        /// <summary>
        /// Throws ArgumentNullException when distributions is null; points are handed to the base
        /// unchanged. Each distribution is resolved immediately, so warnings about missing
        /// documents or feature classes are logged while the writer is being constructed.
        /// </summary>
        public SurveyDBWriter(Application application, List<Point> points, IEnumerable<SurveyDocumentDistribution> distributions)
            : base(application, points)
        {
            if (distributions == null)
            {
                throw new ArgumentNullException("distributions");
            }

            availableFieldCodes = new MultiHashMap<string, FieldCodeProperties, List<FieldCodeProperties>>(
                ContainerManipulators.CollectingListManipulator<FieldCodeProperties>.Instance);
            
            foreach (SurveyDocumentDistribution dist in distributions)
            {
                FieldCodeProperties properties = ExtractFieldCodeProperties(dist);
                availableFieldCodes.PutValue(dist.FieldCode, properties);
            }
        }

        /// <summary>
        /// Returns the number of features inserted, or 0 when a cancel or an exception forced a
        /// rollback. Points are grouped so that each FieldCodeProperties is handled in one pass
        /// with its own status text and log lines.
        /// </summary>
        public override int WriteToDB(IStatusDisplay display)
        {
            int insertCount = 0;

            MultiHashMap<FieldCodeProperties, Point, List<Point>> targetPoints = new MultiHashMap<FieldCodeProperties, Point, List<Point>>(
                ContainerManipulators.CollectingListManipulator<Point>.Instance);

            // Group all points by field codes
            foreach (Point modelPoint in Points)
            {
                // A point whose Target is not a FieldCodeProperties, for example one
                // CheckDistribution never assigned, produces a null key, which the skip branch
                // below treats as invalid.
                targetPoints.PutValue(modelPoint.Target as FieldCodeProperties, modelPoint);
            }
            
            // Insert points (must be in transaction, because in case a database operation fails in a featureclass
            // the whole import should be canceled.
            bool connectionForceRollback = false;
            // Set only when the outer loop ends without an exception; together with
            // connectionForceRollback it decides in the finally block whether the transactions
            // commit or roll back.
            bool connectionCommited = false;
            // Holds one transaction and one map draw burst per distinct connection, so several
            // field codes whose feature classes share a database also share one transaction.
            Dictionary<TBConnection, KeyValuePair<Transaction, MapDrawBurst>> activeTransactions =
                new Dictionary<TBConnection, KeyValuePair<Transaction, MapDrawBurst>>();
            try
            {
                foreach (FieldCodeProperties field in targetPoints.Keys)
                {
                    int pointsInserted = 0, pointsNotInserted = 0;

                    // A cancel here, or a break out of the inner loop, marks the whole run for
                    // rollback; after an inner break the request is checked again here before the
                    // next field code.
                    if (display.IsCancelRequested())
                    {
                        connectionForceRollback = true;
                        break;
                    }

                    ICollection<Point> toInsert = targetPoints[field];

                    // Entries without a document, feature class or point distribution, and field
                    // codes missing from the map, are skipped without opening a transaction. Each
                    // point still advances the progress display so the step count matches the
                    // total.
                    if (field == null || !field.IsValid || !availableFieldCodes.ContainsKey(field.FieldCode))
                    {
                        display.Status = string.Format(CultureInfo.CurrentCulture,
                            Resources.ProgressTextSkippingNPoints, toInsert.Count);
                        foreach (Point point in toInsert)
                        {
                            display.PerformStep();
                            point.Distributed = false;
                            // The point keeps the message that CheckDistribution computed for it.
                            point.DistributionErrorMessage = point.PreDistributionMessage;
                            pointsNotInserted++;
                        }

                        logMessage(
                            string.Format(CultureInfo.CurrentCulture,
                                Resources.LogTextNPointsCouldNotBeDistributedCheckFieldCode, pointsNotInserted),
                            LogMessageType.Error);

                        continue;
                    }

                    display.Status = string.Format(CultureInfo.CurrentCulture,
                        Resources.ProgressTextWritingNPointsWithFieldCodeIntoFC, toInsert.Count, field.FieldCode,
                        field.Document, field.FeatureClass.Caption);

                    // When the factory returns an instance, features are built and inserted
                    // through the utility feature class; otherwise the plain FeatureClass path
                    // below is used.
                    UtilityFeatureClass utilFeatureClass = UtilityFeatureClassFactory.GetInstance(field.FeatureClass);

                    // Lazy initialization of transactions for the featureclass connections.
                    // Thereby the abort loop only processes really used connections.
                    TBConnection connection = field.FeatureClass.Connection;

                    // The first field code on a connection opens its transaction and draw burst;
                    // later field codes on the same connection reuse them.
                    if (!activeTransactions.ContainsKey(connection))
                    {
                        Transaction transaction = connection.BeginTransaction();
                        // The draw burst belongs to the map of the connection's document and is
                        // disposed in the finally block, after its transaction has ended.
                        MapDrawBurst drawBurst = connection.GetDocument().Map.InitiateDrawBurst(true);

                        activeTransactions.Add(connection,
                            new KeyValuePair<Transaction, MapDrawBurst>(transaction, drawBurst));
                    }

                    foreach (Point point in toInsert)
                    {
                        // Breaking here leaves the rest of this group unprocessed; the forced
                        // rollback later resets Distributed on every point anyway.
                        if (display.IsCancelRequested())
                        {
                            connectionForceRollback = true;
                            break;
                        }

                        display.PerformStep();

                        // A point that failed the pre-distribution check is counted as a failure
                        // but does not abort the transaction.
                        if (!point.CanBeDistributed)
                        {
                            point.Distributed = false;
                            point.DistributionErrorMessage = point.PreDistributionMessage;
                            pointsNotInserted++;
                            continue;
                        }

                        try
                        {
                            bool insert;
                            if (utilFeatureClass != null)
                            {
                                UtilityFeature feat = CreateFeature(utilFeatureClass, point, field.PointDistribution);
                                insert = utilFeatureClass.InsertFeature(feat);
                            }
                            else
                            {
                                Feature feat = CreateFeature(field.FeatureClass, point, field.PointDistribution);

                                // we want to remain in FME so forbid Undo-Session/History
                                insert = field.FeatureClass.InsertFeature(ref feat, false, false);
                            }

                            // A false return is a per-point failure with a generic message; the
                            // loop goes on with the remaining points.
                            if (insert)
                            {
                                point.Distributed = true;
                                pointsInserted += 1;
                            }
                            else
                            {
                                point.Distributed = false;
                                point.DistributionErrorMessage = Resources.DistributionUnknownError;
                                pointsNotInserted += 1;
                            }
                        }
                        catch (DatabaseException exc)
                        {
                            // Database errors are recorded on the failing point and counted, and
                            // the loop moves on to the next point.
                            point.Distributed = false;
                            point.DistributionErrorMessage = exc.Message;
                            pointsNotInserted += 1;
                        }
                        catch (IndustryModelException exc)
                        {
                            // Only exceptions classed as database operation errors are absorbed
                            // here. Any other IndustryModelException reaches the outer catch,
                            // which forces every connection to roll back.
                            if (IndustryModelException.IsDatabaseOperationException(exc))
                            {
                                point.Distributed = false;
                                point.DistributionErrorMessage = exc.Message;
                                pointsNotInserted += 1;
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }

                    // insertCount adds up across field codes but is reset to 0 in the finally
                    // block if the run does not commit, so the logged counts can be larger than
                    // the returned value.
                    if (pointsInserted > 0)
                    {
                        insertCount += pointsInserted;
                        logMessage(
                            string.Format(CultureInfo.CurrentCulture,
                                Resources.LogTextNFeaturesInsertedIntoFeatureClassWithFC, pointsInserted,
                                field.FieldCode, field.Document, field.FeatureClass.Caption),
                            LogMessageType.Log);
                    }

                    if (pointsNotInserted > 0)
                    {
                        logMessage(
                            string.Format(CultureInfo.CurrentCulture,
                                Resources.LogTextNPointsWithFieldCodeCouldNotBeDistributed, pointsNotInserted,
                                field.FieldCode, field.Document, field.FeatureClass.Caption),
                            LogMessageType.Error);
                    }
                }
                // Also reached after a cancel, because a cancel only breaks out of the loops; the
                // finally block clears this flag again when connectionForceRollback is set.
                connectionCommited = true;
            }
            catch
            {
                // Any exception, including one from BeginTransaction or InitiateDrawBurst, makes
                // every open transaction roll back before it is rethrown.
                connectionForceRollback = true;
                throw;
            }
            finally
            {
                // A cancel outweighs completion: a run that finished the loop but was cancelled
                // along the way is rolled back.
                if (connectionForceRollback == true && connectionCommited == true)
                {
                    connectionCommited = false;
                }

                // After a rollback no inserted feature remains. Every point, including clones
                // added by CheckDistribution, is therefore marked as not distributed, and the
                // return value becomes 0.
                if (!connectionCommited)
                {
                    insertCount = 0;
                    foreach (Point point in Points)
                    {
                        point.Distributed = false;
                    }
                }

                try
                {
                    // Each transaction is committed or rolled back by the same flag and disposed
                    // even if Commit or Rollback throws; its draw burst is disposed after it.
                    foreach (var item in activeTransactions)
                    {
                        Transaction trans = item.Value.Key;
                        if (trans != null)
                        {
                            try
                            {
                                if (connectionCommited)
                                {
                                    trans.Commit();
                                }
                                else
                                {
                                    trans.Rollback();
                                }
                            }
                            finally
                            {
                                trans.Dispose();
                            }
                        }

                        MapDrawBurst drawBurst = item.Value.Value;
                        if (drawBurst != null)
                        {
                            drawBurst.Dispose();
                        }
                    }
                }
                catch
                {
                    // An error while ending the transactions is rethrown only on the normal path.
                    // When a rollback was already forced it is swallowed, so it does not replace
                    // the original exception or the cancel.
                    if (!connectionForceRollback)
                    {
                        throw;
                    }
                }
            }
            return insertCount;
        }

        /// <summary>
        /// Sets PreDistributionStatus and Target on each point. For example, a point whose field
        /// code has three distributions keeps the first one and gets two clones, one for each of
        /// the other two. Three points are therefore written later.
        /// </summary>
        public override void CheckDistribution(IStatusDisplay display)
        {
            List<Point> additionalPoints = new List<Point>();
            foreach (Point point in Points)
            {
                // The Target of such a point is left as it was.
                if (!availableFieldCodes.ContainsKey(point.FieldCode))
                {
                    // field code not found in document
                    point.PreDistributionStatus = Common.Point.DistributionCheck.FieldCodeNotAvailable;
                    continue;
                }

                int cnt = 0;

                // SMDevBacklog 489: If a point should be copied into multiple distributions we create copy the point for every 
                // distribution and set the distribution separately
                foreach (FieldCodeProperties properties in availableFieldCodes[point.FieldCode])
                {
                    if (cnt > 0)
                    {
                        Point pointCopy = point.Clone() as Point;

                        // If Clone does not return a Point, that distribution gets no point.
                        if (pointCopy == null)
                        {
                            continue;
                        }

                        SetDistributionForPoint(pointCopy, properties);
                        additionalPoints.Add(pointCopy);
                    }
                    else
                    {
                        SetDistributionForPoint(point, properties);
                    }

                    cnt++;
                }
            }
            // Clones are appended after the loop so that Points is not changed while it is being
            // enumerated; the clones themselves are not checked again.
            foreach (Point point in additionalPoints)
            {
                Points.Add(point);
            }
        }

        /// <summary>
        /// The status is computed once per FieldCodeProperties and cached in DistributionStatus, so
        /// every point sharing that distribution reuses it without querying privileges again. The
        /// checks run in order, and the first one that fails decides the status.
        /// </summary>
        private static void SetDistributionForPoint(Point point, FieldCodeProperties properties)
        {
            if (!properties.DistributionStatus.HasValue)
            {
                Common.Point.DistributionCheck distribution = Common.Point.DistributionCheck.Valid;

                if (properties.Document == null)
                {
                    distribution = Common.Point.DistributionCheck.DocumentNotFound;
                }
                else if (properties.FeatureClass == null)
                {
                    distribution = Common.Point.DistributionCheck.FeatureClassNotFound;
                }
                else if (properties.FeatureClass.ReadOnly)
                {
                    distribution = Common.Point.DistributionCheck.FeatureClassReadOnly;
                }
                else if (!properties.FeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
                {
                    distribution = Common.Point.DistributionCheck.FeatureClassHasNoInsertPrivilege;
                }
                else if (!properties.FeatureClass.ModifiableInSelectedJob)
                {
                    distribution = Common.Point.DistributionCheck.FeatureClassNotModifiableInSelectedJob;
                }
                // PointDistribution is not checked here: an entry without it can still be Valid,
                // and WriteToDB filters it out through IsValid.
                properties.DistributionStatus = distribution;
            }

            // DistributionStatus always has a value here, because the branch above fills it when
            // it is empty.
            point.PreDistributionStatus = properties.DistributionStatus.GetValueOrDefault();
            point.Target = properties;
        }

        /// <summary>
        /// Fills the properties step by step, and at the first missing piece logs a warning and
        /// returns early. The partly filled result still goes into the map and later fails IsValid.
        /// PointDistribution is copied once the document and feature class name are present, even
        /// if the feature class lookup returned null.
        /// </summary>
        private FieldCodeProperties ExtractFieldCodeProperties(SurveyDocumentDistribution dist)
        {
            FieldCodeProperties result = new FieldCodeProperties(dist.FieldCode);

            // Preselect document
            // if DocumentName is empty the "import" point type should be used.
            if (dist.DocumentName == null)
            {
                logMessage(string.Format(CultureInfo.CurrentCulture,
                        Resources.NoTargetDocumentAssignedInTheFieldCode, dist.FieldCode), LogMessageType.Warning);
                return result;
            }

            // A null result from the lookup by name means the document was not found or is not
            // accessible.
            result.Document = application.Documents[dist.DocumentName];
            if (result.Document == null)
            {
                logMessage(
                    string.Format(CultureInfo.CurrentCulture, Resources.DocumentNotFoundOrNotAccessible,
                        dist.DocumentName), LogMessageType.Warning);
                return result;
            }

            // Preselect feature class
            if (dist.FeatureClassName == null)
            {
                logMessage(
                    string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNotSetInDistribution,
                        dist.FieldCode), LogMessageType.Warning);
                return result;
            }

            TBConnection connection = result.Document.Connection;

            // The feature class is resolved by name through the document's own connection.
            result.FeatureClass = connection.FeatureClasses[dist.FeatureClassName];
            if (result.FeatureClass == null)
            {
                logMessage(
                    string.Format(CultureInfo.CurrentCulture, Resources.FeatureClassNotFoundInDocument,
                        dist.FeatureClassName, result.Document.Name), LogMessageType.Warning);
            }

            result.PointDistribution = dist.PointDistributionObject;

            return result;
        }

        #endregion

        #region Inner Types

        /// <summary>
        /// Resolved target of one distribution for a field code. WriteToDB uses instances both as
        /// grouping keys and as point Target, and since Equals and GetHashCode are not overridden,
        /// object identity decides which points share a group.
        /// </summary>
        public class FieldCodeProperties
        {
            internal FieldCodeProperties(string fieldCode)
            {
                FieldCode = fieldCode;
            }

            #region Properties

            internal string FieldCode { get; set; }
            internal Document Document { get; set; }
            internal FeatureClass FeatureClass { get; set; }
            internal SurveyPointDistribution PointDistribution { get; set; }
            /// <summary>
            /// Null until SetDistributionForPoint first evaluates this entry; after that it holds
            /// the cached result of the check.
            /// </summary>
            internal Common.Point.DistributionCheck? DistributionStatus { get; set; }

            /// <summary>
            /// True only when document, feature class and point distribution are all resolved.
            /// </summary>
            internal bool IsValid
            {
                get { return Document != null && FeatureClass != null && PointDistribution != null; }
            }

            #endregion

            #region Overrides of Object

            /// <summary>
            /// Returns the feature class's own text, or null when no feature class was resolved.
            /// </summary>
            public override string ToString()
            {
                return FeatureClass != null ? ((object)FeatureClass).ToString() : null;
            }

            #endregion
        }

        #endregion
    }
}
