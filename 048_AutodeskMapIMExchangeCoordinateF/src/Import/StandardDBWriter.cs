/*
 * Writes parsed points into an ordinary feature class through a bulk inserter, and checks
 * beforehand whether that class accepts inserts. CheckDistribution works out one status for the
 * class and stamps it, with the target class, on every point. WriteToDB then skips points whose
 * CanBeDistributed is false and hands the rest to the inserter. It keys each inserted point by its
 * feature FID, so a database error reported later can be traced back to its point and undone. The
 * Importer calls CheckDistribution when it creates this writer and calls WriteToDB afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using IndustryModelException = Autodesk.Map.IM.Exception.IndustryModelException;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import
{
    public class StandardDBWriter : DBWriter
    {
        /// <summary>
        /// Target class for every point; the constructor rejects null.
        /// </summary>
        private readonly FeatureClass fClass;

        public StandardDBWriter(Application application,
                                List<Point> points,
                                FeatureClass fClass)
            : base(application, points)
        {

            if (fClass == null)
            {
                throw new ArgumentNullException(nameof(fClass));
            }

            this.fClass = fClass;
        }

        public override int WriteToDB(IStatusDisplay display)
        {
            // Maps the FID of each feature handed to the inserter to its point. Both the loop and
            // the error handler change it, so every access is locked.
            var distributed = new BTree<long, Point>(Comparers.Int64Comparer.Instance);
            // Updated with Interlocked because the error handler increments it as well as the
            // loop.
            var notDistributed = 0;
            //set status
            display.Status = string.Format(CultureInfo.CurrentCulture,
                                           Resources.ProgressTextWritingNPointsIntoFC,
                                           Points.Count,
                                           fClass.Caption);

            using (var bulkInserter = BulkInserter.Create(fClass.Connection, BulkInserter.InsertMethod.API))
            {
                bulkInserter.ErrorOccurred += (sender, e) =>
                {
                    // Only database errors are traced back to a point; any other exception leaves
                    // Handled unchanged.
                    if (e.Exception is DatabaseException ||
                        (e.Exception is IndustryModelException && IndustryModelException.IsDatabaseOperationException(e.Exception)))
                    {
                        Point point;
                        lock (distributed)
                        {
                            // An FID that is not in the tree cannot be traced to a point, so
                            // Handled is set to false.
                            if (!distributed.GetAndRemove(e.Feature.FID, out point))
                            {
                                e.Handled = false;
                                return;
                            }
                        }

                        point.Distributed = false;
                        point.DistributionErrorMessage = e.Exception.Message;
                        Interlocked.Increment(ref notDistributed);
                        e.Handled = true;
                    }
                };

                foreach (var point in Points)
                {
                    if (display.IsCancelRequested())
                    {
                        break;
                    }
                    // The step comes before the distributability test, so every visited point
                    // advances the display once.
                    display.PerformStep();

                    if (!point.CanBeDistributed)
                    {
                        point.Distributed = false;
                        point.DistributionErrorMessage = point.PreDistributionMessage;
                        Interlocked.Increment(ref notDistributed);
                    }
                    else
                    {
                        // A null distribution writes TB_POINTNUMBER from the identifier and sets
                        // no extra named attributes.
                        var feature = CreateFeature(fClass, point, null);
                        // Marked as distributed before insertion; the error handler reverts this
                        // if the database rejects the feature.
                        point.Distributed = true;
                        lock (distributed)
                        {
                            distributed.Add(feature.FID, point);
                        }
                        bulkInserter.HandleFeature(feature);
                    }
                }

                bulkInserter.FeatureClassFinished(fClass);
                // The counts below are read only after WaitForCompletion returns.
                bulkInserter.WaitForCompletion();
            }

            if (distributed.Count > 0)
            {
                logMessage(string.Format(CultureInfo.CurrentCulture, Resources.LogTextNFeaturesInsertedIntoFeatureClass, distributed.Count, fClass.Caption), LogMessageType.Log);
            }

            if (notDistributed > 0)
            {
                logMessage(string.Format(CultureInfo.CurrentCulture, Resources.LogTextNPointsCouldNotBeDistributed, notDistributed), LogMessageType.Warning);
            }

            // Points still in the tree, not counting those removed by errors. Example: 10 points,
            // 2 not distributable and 1 database error give 7 here and 3 in notDistributed.
            return distributed.Count;
        }


        public override void CheckDistribution(IStatusDisplay display)
        {
            // ATTENTION - This method should do the same as the utility writer
            var check = Point.DistributionCheck.Valid;

            // The checks run in this order, and only the first one that fails sets the status.
            if (fClass == null)
            {
                check = Point.DistributionCheck.FeatureClassNotFound;
            }
            else if (fClass.ReadOnly)
            {
                check = Point.DistributionCheck.FeatureClassReadOnly;
            }
            else if (!fClass.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
            {
                check = Point.DistributionCheck.FeatureClassHasNoInsertPrivilege;
            }
            else if (!fClass.ModifiableInSelectedJob)
            {
                check = Point.DistributionCheck.FeatureClassNotModifiableInSelectedJob;
            }
            else if (CheckMaintenanceJob(fClass.Connection))
            {
                check = Point.DistributionCheck.MaintenanceJobSelected;
            }
            
            // Every point gets the same class-wide status, and its Target is set even when the
            // status is not Valid.
            foreach (var point in Points)
            {
                point.PreDistributionStatus = check;
                point.Target = fClass;
            }
        }
    }
}
