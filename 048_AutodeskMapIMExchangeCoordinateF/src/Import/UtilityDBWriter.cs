/*
 * Writes imported points into a single utility feature class, one feature per point.
 * CheckDistribution derives one status from the attribute and geometry feature classes and applies
 * it to every point, with the attribute feature class as Target. WriteToDB then inserts each point
 * whose status allows it and logs the totals. No transaction is opened here, so a cancel stops the
 * loop but keeps the features already inserted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import
{
    public class UtilityDBWriter : DBWriter
    {
        #region Fields

        /// <summary>
        /// Target of every point; the constructor rejects null.
        /// </summary>
        private readonly UtilityFeatureClass utilFClass;

        #endregion

        #region Class Methods

        public UtilityDBWriter(Forms.Application application, List<Point> points, UtilityFeatureClass utilFClass)
            : base(application, points)
        {
            if (utilFClass == null)
            {
                throw new ArgumentNullException("utilFClass");
            }
            
            this.utilFClass = utilFClass;
        }

        /// <summary>
        /// Returns the number of features inserted before the loop ended or was cancelled. Points
        /// not reached after a cancel keep their previous Distributed value and are not counted as
        /// failures.
        /// </summary>
        public override int WriteToDB(IStatusDisplay display)
        {
            int insertCount = 0, notInsertedCount = 0;

            // The progress text reports all points, including those that will be skipped.
            display.Status = string.Format(CultureInfo.CurrentCulture, Resources.ProgressTextWritingNPointsIntoFC,
                Points.Count, utilFClass.AttrFeatureClass.Caption);

            // Insert points
            foreach (Point modelPoint in Points)
            {
                if (display.IsCancelRequested())
                {
                    break;
                }

                display.PerformStep();

                // A point that failed the pre-distribution check is counted as not inserted and
                // keeps its check message.
                if (!modelPoint.CanBeDistributed)
                {
                    modelPoint.Distributed = false;
                    modelPoint.DistributionErrorMessage = modelPoint.PreDistributionMessage;
                    notInsertedCount++;
                    continue;
                }

                try
                {
                    // CreateFeature is called here with no point distribution object.
                    UtilityFeature feat = CreateFeature(utilFClass, modelPoint, null);
                    // A false return counts as a failure with a generic message.
                    if (utilFClass.InsertFeature(feat))
                    {
                        modelPoint.Distributed = true;
                        insertCount++;
                    }
                    else
                    {
                        modelPoint.Distributed = false;
                        modelPoint.DistributionErrorMessage = Resources.DistributionUnknownError;
                        notInsertedCount++;
                    }
                }
                catch (DatabaseException exc)
                {
                    modelPoint.Distributed = false;
                    modelPoint.DistributionErrorMessage = exc.Message;
                    notInsertedCount++;
                }
                catch (IndustryModelException exc)
                {
                    // Only database operation errors are recorded per point; any other
                    // IndustryModelException leaves the method before the totals are logged.
                    if (IndustryModelException.IsDatabaseOperationException(exc))
                    {
                        modelPoint.Distributed = false;
                        modelPoint.DistributionErrorMessage = exc.Message;
                        notInsertedCount++;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            if (insertCount > 0)
            {
                logMessage(
                    string.Format(CultureInfo.CurrentCulture, Resources.LogTextNFeaturesInsertedIntoFeatureClass,
                        insertCount, utilFClass.AttrFeatureClass.Caption), LogMessageType.Log);
            }

            if (notInsertedCount > 0)
            {
                logMessage(
                    string.Format(CultureInfo.CurrentCulture, Resources.LogTextNPointsCouldNotBeDistributed,
                        notInsertedCount), LogMessageType.Error);
            }

            return insertCount;
        }

        /// <summary>
        /// Every point gets the same status because all of them go to one feature class. Both the
        /// attribute and the geometry feature class must pass each check, and the first check that
        /// fails decides the status.
        /// </summary>
        public override void CheckDistribution(IStatusDisplay display)
        {
            if (utilFClass == null)
            {
                return;
            }
            
            Common.Point.DistributionCheck distribution = Common.Point.DistributionCheck.Valid;

            if (utilFClass.AttrFeatureClass == null || utilFClass.GeomFeatureClass == null)
            {
                distribution = Common.Point.DistributionCheck.FeatureClassNotFound;
            }
            else if (utilFClass.AttrFeatureClass.ReadOnly || utilFClass.GeomFeatureClass.ReadOnly)
            {
                distribution = Common.Point.DistributionCheck.FeatureClassReadOnly;
            }
            else if (!utilFClass.AttrFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert) ||
                     !utilFClass.GeomFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
            {
                distribution = Common.Point.DistributionCheck.FeatureClassHasNoInsertPrivilege;
            }
            else if (!utilFClass.AttrFeatureClass.ModifiableInSelectedJob ||
                     !utilFClass.GeomFeatureClass.ModifiableInSelectedJob)
            {
                distribution = Common.Point.DistributionCheck.FeatureClassNotModifiableInSelectedJob;
            }
            else if (CheckMaintenanceJob(utilFClass.Connection))
            {
                distribution = Common.Point.DistributionCheck.MaintenanceJobSelected;
            }

            foreach (Point point in Points)
            {
                point.PreDistributionStatus = distribution;
                // SMDevBacklog 489: As we already have an utility feature class at this point we put that feature class into the
                // target property to keep match between point and feature class.
                point.Target = utilFClass.AttrFeatureClass;
            }
        }

        #endregion
    }
}
