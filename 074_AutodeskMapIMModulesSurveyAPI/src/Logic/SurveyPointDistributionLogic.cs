/*
 * Turns a calculation project's survey distributions into inserted or updated point features in
 * the documents those distributions name. DistributeUnits groups the enabled distributions by
 * upper-cased document and feature class name, and GetFeatureClass resolves and caches the target
 * class for each group. Distribute then walks those units, opens one transaction and draw burst
 * per connection, switches to each unit's job where needed and calls DistributePoint for every
 * distribution, counting inserts and updates. DistributePoint writes the geometry, height,
 * accuracy, reliability and up to ten extra fields, saves the feature and records the outcome in a
 * SurveyDistributed row. The transactions are committed together only when the run ends without a
 * cancel; otherwise they are rolled back, and in both cases changed job selections are restored
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;

using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    /// <summary>
    /// Logic.
    /// </summary>
    /// <remarks>
    /// Schicht:    Logic 
    /// Technology: C# 
    /// </remarks>
    public class SurveyPointDistributionLogic
    {
        /// <summary>
        /// The document whose connection stores the survey records (SurveyDistributed,
        /// SurveyMessage) and whose map gets the first draw burst in Distribute.
        /// </summary>
        private Autodesk.Map.IM.Forms.Document document = null;
        private TBConnection connection = null;
        private string topobaseUser = null;

        /// <summary>
        /// Maps each connection whose job SetJob changed to the job that was selected before the
        /// first change, so SetJobBack can restore it; emptied after every restore.
        /// </summary>
        private Dictionary<TBConnection, Job> documentOriJob = new Dictionary<TBConnection, Job>();
        /// <summary>
        /// Set by DistributeUnits and read again in its exception handler to save the calculation
        /// project.
        /// </summary>
        private SurveyDistributions surDistributions = null;
        /// <summary>
        /// Caches of resolved target classes keyed by "DOCUMENT,CLASS" in upper case, each paired
        /// with the document that holds the class; a key lives in at most one of the two maps,
        /// because GetFeatureClass returns on the first hit.
        /// </summary>
        private Dictionary<string, KeyValuePair<Autodesk.Map.IM.Forms.Document, FeatureClass>> featureClasses = null;
        private Dictionary<string, KeyValuePair<Autodesk.Map.IM.Forms.Document, UtilityFeatureClass>> utilityFeatureClasses = null;

        /// <summary>
        /// One time stamp per Distribute run, written to every SurveyDistributed record of that
        /// run.
        /// </summary>
        private DateTime currentTime;

        /// <summary>
        /// Codes written to the TB_POSITION_RELIABLE and TB_HEIGHT_RELIABLE attributes; the
        /// defaults 1 and 0 are replaced by the connection's settings at the start of Distribute.
        /// </summary>
        private Int32 trueValue = 1;
        private Int32 falseValue = 0;
        #region Constructor

        /// <summary>
        /// Requires a document whose connection is already open, because transactions and survey
        /// records are created on it later; a closed or missing connection is reported as an
        /// ArgumentNullException on "document".
        /// </summary>
        public SurveyPointDistributionLogic(Autodesk.Map.IM.Forms.Document document)
        {
            if (document == null)
                throw new System.ArgumentNullException("document");

            this.document = document;
            this.connection = document.Connection;
            if ((this.connection == null) || (this.connection.State != System.Data.ConnectionState.Open))
            {
                throw new System.ArgumentNullException(
                    "document", Resources.NullTBSurveyUserForConnecting);
            }

            // The application user name is stamped on every SurveyDistributed record written by
            // this instance.
            this.topobaseUser = document.ApplicationObject.Username;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Distributes the survey points into the specified features.
        /// </summary>
        /// <param name="distributionData">The distribution data.</param>
        public SurveyDistributionUnits DistributeUnits(SurveyDistributions distributionData)
        {
            // Builds the distribution units only and writes no features; the caller passes the
            // result to Distribute.
            if (distributionData == null)
            {
                throw new System.ArgumentNullException("distributionData");
            }
            this.surDistributions = distributionData;

            try
            {
                // The calculation project is prepared once before any distribution is grouped.
                distributionData.CalculationProject.ResetBeforeDistribute();

                SurveyDistributionUnits surDistributionUnits = new SurveyDistributionUnits();
                Int32 distributionCount = this.surDistributions.Count;
                for (Int32 i = 0; i < distributionCount; i++)
                {
                    SurveyDistribution surdistr = this.surDistributions[i];
                    // Distributions with the Distribute flag off, or lacking a document or feature
                    // class name, are skipped silently and never reach a unit.
                    if (!surdistr.Distribute)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(surdistr.Document) ||
                        string.IsNullOrEmpty(surdistr.FeatureClassName))
                    {
                        //Skip distributions with no document or no featureclass!
                        continue;
                    }

                    // Upper-casing makes the grouping case-insensitive: document "Doc1" with class
                    // "Points" and document "DOC1" with class "points" both give the key
                    // "DOC1,POINTS" and land in the same unit.
                    string documentNameUc = surdistr.Document.ToUpperInvariant();
                    string featureClassNameUc = surdistr.FeatureClassName.ToUpperInvariant();

                    string sDUNitKey = documentNameUc + "," + featureClassNameUc;
                    // The indexer yields null for a key that is not present yet, and only then is
                    // the target class resolved and a new unit created.
                    SurveyDistributionUnit sDunit = surDistributionUnits[sDUNitKey];
                    if (sDunit == null)
                    {
                        UtilityFeatureClass utilityFeatureClass = null;
                        Autodesk.Map.IM.Forms.Document tbDocument = null;
                        // GetFeatureClass returns null as the FeatureClass whenever it hands back
                        // a utility feature class, so exactly one of the two is set; unknown
                        // documents, unknown classes and non-point classes make it throw after
                        // adding an error message to the project.
                        FeatureClass featureClass = this.GetFeatureClass(documentNameUc, featureClassNameUc, distributionData.CalculationProject, surdistr, out utilityFeatureClass, out tbDocument);
                        if (utilityFeatureClass != null)
                        {
                            sDunit = new SurveyDistributionUnit(sDUNitKey, utilityFeatureClass, tbDocument);
                        }
                        else
                        {
                            sDunit = new SurveyDistributionUnit(sDUNitKey, featureClass, tbDocument);
                        }
                        surDistributionUnits.Add(sDunit);
                    }
                    // Every later distribution with the same key is appended to the existing unit,
                    // so each unit ends up holding all the points for one target class.
                    sDunit.AddSurveyDistribution(surdistr);
                }

                return surDistributionUnits;
            }
            catch (SurveyDataException)
            {
                // On a SurveyDataException the calculation project is saved before the rethrow; a
                // failure of that save is only logged, so the original exception is still the one
                // that propagates.
                try
                {
                    surDistributions.CalculationProject.Save();
                }
                catch (System.Exception ex)
                {
                    LogManager.GetLogger(typeof(SurveyPointDistributionLogic)).Error(
                        string.Format(Resources.LogSaveCalculationProjectAfterDistributePointsFailed,
                        surDistributions.CalculationProject.Name, surDistributions.CalculationProject.FID), ex);
                }
                // A bare throw keeps the original stack trace of the data exception.
                throw;
            }
        }
        /// <summary>
        /// Distributes initialized distribution units.
        /// </summary>
        /// <param name="surDistributionUnits">The sur distribution units.</param>
        /// <param name="progressForm">The progress form.</param>
        /// <returns>Infos about inserted and updated features.</returns>
        public SurveyPointDistributionInfo Distribute(SurveyDistributionUnits surDistributionUnits, IStatusDisplay progressForm)
        {
            // Counters start at zero; an empty unit list returns them unchanged and opens no
            // transaction.
            SurveyPointDistributionInfo spdi = new SurveyPointDistributionInfo();
            // The time stamp is taken here, and the next two lines replace the true/false codes
            // with the connection's settings, all before the empty check, so even an empty call
            // updates these fields.
            this.currentTime = System.DateTime.Now;

            //try to set the true/false value
            trueValue = this.connection.Settings().TrueValue;
            falseValue = this.connection.Settings().FalseValue;

            if (surDistributionUnits.Count == 0)
            {
                return spdi;
            }
            bool cancelRequested = false;
            bool traceCompleted = false;
            // Holds one transaction and one draw burst per connection; the finally block ends
            // every entry, so anything opened here is always committed or rolled back.
            Dictionary<TBConnection, KeyValuePair<Transaction, MapDrawBurst>> allConnTransBust = new Dictionary<TBConnection, KeyValuePair<Transaction, MapDrawBurst>>();
            try
            {
                {
                    // The main document's connection is enlisted first, even when no unit writes
                    // to it, because DistributePoint saves SurveyDistributed records on that
                    // connection.
                    Transaction transaction = this.connection.BeginTransaction();
                    MapDrawBurst drawBust = this.document.Map.InitiateDrawBurst(true);

                    allConnTransBust.Add(this.connection, new KeyValuePair<Transaction, MapDrawBurst>(transaction, drawBust));
                }

                foreach (SurveyDistributionUnit sDUnit in surDistributionUnits)
                {
                    // The cancel flag is checked before each unit and before each point, so a
                    // cancel stops the run at the next point.
                    if (progressForm.CancelRequested)
                    {
                        cancelRequested = true;
                        break;
                    }
                    TBConnection conn = sDUnit.FeatureClass.Connection;

                    // Other connections are enlisted lazily on the first unit that uses them; a
                    // unit on the main connection reuses the transaction opened above.
                    if (!allConnTransBust.ContainsKey(conn))
                    {
                        Transaction transaction = conn.BeginTransaction();
                        MapDrawBurst drawBust = sDUnit.Document.Map.InitiateDrawBurst(true);
                        allConnTransBust.Add(conn, new KeyValuePair<Transaction, MapDrawBurst>(transaction, drawBust));
                    }
                    // Job-enabled classes need the unit's job selected on their connection; the
                    // previous selection is remembered by SetJob and restored in the finally
                    // block.
                    if (sDUnit.FeatureClassIsJobEnabled)
                    {
                        this.SetJob(sDUnit.FeatureClass, sDUnit.SelectedJob);
                    }

                    // The target connection's length unit is the unit that DistributePoint
                    // converts coordinates and tolerances into.
                    MeasuringUnit lengthUnit = conn.GetUnit(MeasuringUnitType.Length);

                    foreach (SurveyDistribution surdistr in sDUnit.CollSurveyDistributions)
                    {
                        if (progressForm.CancelRequested)
                        {
                            cancelRequested = true;
                            break;
                        }
                        // Distributions still marked IsNew count as inserts and the others as
                        // updates; a false result means the failure was recorded on the point's
                        // SurveyDistributed record rather than thrown.
                        bool result = this.DistributePoint(sDUnit.FeatureClass, sDUnit.UtilityFeatureClass, surdistr, lengthUnit);
                        if (surdistr.IsNew)
                        {
                            if (result)
                            {
                                spdi.AddPointInsert();
                            }
                            else
                            {
                                spdi.AddPointInsertFailed();
                            }
                        }
                        else
                        {
                            if (result)
                            {
                                spdi.AddPointUpdate();
                            }
                            else
                            {
                                spdi.AddPointUpdateFailed();
                            }
                        }
                    }

                    // On cancel the counters are reset and the outer loop stops, so the returned
                    // info reports nothing even though some points were processed before the
                    // rollback.
                    if (cancelRequested)
                    {
                        spdi.Reset();
                        break;
                    }
                }
                // Set only when the loops end, cancelled or not; the finally block uses it
                // together with the cancel flag to choose commit or rollback.
                traceCompleted = true;
                return spdi;
            }
            catch (System.Exception e)
            {
                // Exceptions for which IsNoCritical returns false are rethrown unchanged; the
                // others are wrapped in DistributePointsException, and setting the cancel flag
                // makes the finally block swallow errors from the rollback.
                if (!e.IsNoCritical())
                {
                    throw;
                }
                cancelRequested = true;
                throw new DistributePointsException(e);
            }
            finally
            {
                //rolls back if cancel or commit if all was successfull:
                if (cancelRequested && traceCompleted)
                {
                    // A cancelled run reaches here with both flags true, and clearing
                    // traceCompleted turns it into a rollback; the outcomes are: completed without
                    // cancel leads to commit, cancelled leads to rollback, and an exception leads
                    // to rollback.
                    traceCompleted = false;
                }
                // Transactions are ended before their draw bursts are disposed, one connection
                // after the other.
                try
                {
                    foreach (KeyValuePair<TBConnection, KeyValuePair<Transaction, MapDrawBurst>> transactionBust in allConnTransBust)
                    {
                        Transaction transaction = transactionBust.Value.Key;
                        if (transaction != null)
                        {
                            try
                            {
                                // Committing is all or nothing per run in intent, but each
                                // connection commits on its own; if one commit throws, the loop
                                // stops and later entries are neither committed nor disposed.
                                if (traceCompleted)
                                {
                                    transaction.Commit();
                                }
                                else
                                {
                                    transaction.Rollback();
                                }
                            }
                            finally
                            {
                                // The transaction is disposed even when Commit or Rollback throws.
                                transaction.Dispose();
                            }
                        }

                        MapDrawBurst drawBurst = transactionBust.Value.Value;
                        if (drawBurst != null)
                        {
                            drawBurst.Dispose();
                        }
                    }
                }
                catch
                {
                    // Errors while ending transactions are swallowed only when the run was
                    // cancelled or failed with a wrapped exception, so they cannot hide that
                    // earlier outcome; after a normal run they propagate.
                    if (!cancelRequested)
                    {
                        throw;
                    }
                }
                finally
                {
                    // Job selections are restored after all transactions are ended, whether the
                    // run committed, rolled back or threw.
                    this.SetJobBack();
                }
            }
        }

        /// <summary>
        /// Distributes a survey point into the specified features.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <param name="utilityFeatureClass">The utility feature class or null.</param>
        /// <param name="surdistr">The surdistr.</param>
        /// <param name="lengthUnit">Unit of length.</param>
        /// <returns>True if the point was distributed successfully, otherwise False.</returns>
        private bool DistributePoint(FeatureClass featureClass, UtilityFeatureClass utilityFeatureClass, SurveyDistribution surdistr, MeasuringUnit lengthUnit)
        {
            // Kept outside the try so the catch block can still mark the record as failed when a
            // later step throws.
            SurveyDistributed surdistrd = null;

            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
            if (surdistr == null)
            {
                throw new ArgumentNullException("surdistr");
            }

            // Utility feature classes split a point into a geometry feature and an attribute
            // feature, which the code below switches between.
            bool isUtilityFeature = utilityFeatureClass != null;

            try
            {
                // A distribution keeps its SurveyDistributed record across runs; only the first
                // distribution of a point creates one on the main connection and links it back.
                surdistrd = surdistr.Distributed;
                if (surdistrd == null)
                {
                    surdistrd = SurveyDistributed.Create(this.connection);

                    //exception if SurveyDistributed is null:
                    if (surdistrd == null)
                    {
                        throw new CreateSurveyDistributedObjException();
                    }

                    surdistrd.FIDCalculationPoint = surdistr.FIDCalculationPoint;
                    surdistrd.FeatureClassName = surdistr.FeatureClassName;
                    surdistrd.DocumentName = surdistr.Document;
                    surdistr.Distributed = surdistrd;
                }
                // These fields are reset on every run, so a re-distributed point does not keep the
                // failure message or success flag of an earlier attempt.
                surdistrd.DistDateTime = this.currentTime;
                surdistrd.NewPoint = surdistr.IsNew;
                surdistrd.FailedMessage = null;
                surdistrd.TopobaseUser = topobaseUser;
                surdistrd.InsertSuccessful = false;
                surdistrd.DistributedPlanimetry = surdistr.DistributePlani;
                surdistrd.DistributedHeight = surdistr.DistributeHeight;

                //validate Distribute data:
                string FailedMessage = null;
                // Validation failures are stored on the record and saved, and the method returns
                // false without touching any feature.
                if (!this.ValidateDistributePoint(surdistr, ref FailedMessage))
                {
                    surdistrd.FailedMessage = FailedMessage;
                    surdistrd.Save();
                    return false;
                }

                //add or get feature:
                Feature feature = null;
                UtilityFeature uFeature = null;
                bool isNew = false;
                // IsNew decides between creating a feature and loading the existing one by
                // FIDPoint; for utility classes the geometry feature is loaded first and then
                // mapped to its utility feature.
                if (surdistr.IsNew)
                {
                    if (isUtilityFeature)
                    {
                        uFeature = utilityFeatureClass.Create();
                    }
                    else
                    {
                        feature = featureClass.CreateFeature();
                    }
                    isNew = true;
                }
                else
                {
                    if (isUtilityFeature)
                    {
                        // A missing geometry feature leaves uFeature null, which is caught by the
                        // check below together with a missing plain feature.
                        Feature geomFeat = utilityFeatureClass.GeomFeatureClass.GetFeature(surdistr.FIDPoint);
                        if (geomFeat != null)
                        {
                            uFeature = utilityFeatureClass.GetUtilityFeature(geomFeat);
                        }

                    }
                    else
                    {
                        feature = featureClass.GetFeature(surdistr.FIDPoint);
                    }
                    isNew = false;
                }
                // A point whose feature cannot be created or found is recorded with a message
                // naming its FID, class and document, and counts as failed.
                if (feature == null && uFeature == null)
                {
                    surdistrd.FailedMessage = string.Format(
                        Resources.CannotGetFeatureInFeatureclass,
                        surdistr.FIDPoint,
                        surdistrd.FeatureClassName,
                        surdistrd.DocumentName);
                    surdistrd.Save();
                    return false;
                }

                // The survey values are held in the main connection's length unit and are
                // converted into the target connection's lengthUnit before being written.
                MeasuringUnit surUnit = this.connection.GetUnit(MeasuringUnitType.Length);

                // Geometry, height, accuracy and reliability go to the geometry feature of a
                // utility feature.
                if (isUtilityFeature)
                {
                    feature = uFeature.GeomFeature;
                }

                //set point identifier:
                string pnId = "TB_POINTNUMBER";
                if (isNew)
                {
                    //only when inserting new point:
                    if (surdistr.UseIdentifier && pnId != null && feature.Attributes.Contains(pnId))
                    {
                        // The identifier is written only when inserting; updates keep the existing
                        // point number, which is read back after the save.
                        feature.Attributes[pnId].Value = surdistr.Identifier;
                    }
                }


                #region Set Position

                // Coordinates are written for new points, or for existing points only when
                // UpdateCoordinate is set.
                if (surdistr.DistributePlani)
                {
                    if (isNew || surdistr.UpdateCoordinate)
                    {
                        if (surdistr.E != double.MinValue && surdistr.N != double.MinValue)
                        {
                            // A 2D class, or a point with a missing H (MinValue), gets only E and
                            // N; otherwise H is also converted.
                            if (featureClass.Dimensions == 2 || surdistr.H == double.MinValue)
                            {
                                // double.MinValue marks a missing coordinate throughout this
                                // method.
                                feature.Geometry = new Point(Conversion.FromUnitToUnit(surdistr.E, surUnit, lengthUnit),
                                    Conversion.FromUnitToUnit(surdistr.N, surUnit, lengthUnit));
                            }
                            else
                            {
                                feature.Geometry = new Point(Conversion.FromUnitToUnit(surdistr.E, surUnit, lengthUnit),
                                    Conversion.FromUnitToUnit(surdistr.N, surUnit, lengthUnit),
                                    Conversion.FromUnitToUnit(surdistr.H, surUnit, lengthUnit));
                            }
                        }
                        else
                        {
                            // Missing E or N clears the geometry instead of leaving the old
                            // position in place.
                            feature.Geometry = null;
                        }
                    }
                }

                #endregion

                #region Set Height

                // The Z attribute is written separately from the point geometry, and only when the
                // class has a Z attribute and H is present.
                if (surdistr.DistributeHeight)
                {
                    if (isNew || surdistr.UpdateCoordinate)
                    {
                        //set heights:
                        if (surdistr.H != double.MinValue && feature.Attributes.Contains("Z"))
                        {
                            // When H is missing on a class with more than two dimensions, nothing
                            // is written and the height flags stay set.
                            feature.Attributes["Z"].Value = SurveyConvert.SurveyToDBValue(
                                Conversion.FromUnitToUnit(surdistr.H, surUnit, lengthUnit));
                        }
                        else if (featureClass.Dimensions == 2)
                        {
                            //no H coordinate for point feature class of 2 dimensions
                            surdistr.DistributeHeight = false;
                            // The record then shows that no height was distributed, and the height
                            // accuracy, reliability and flag blocks below are skipped for this
                            // point.
                            surdistrd.DistributedHeight = false;
                        }
                    }
                }

                #endregion


                #region Accuracy

                //set accuracy:
                pnId = "TB_ACCURACY_POSITION";
                // Each tolerance is converted into the unit declared on the attribute, or into
                // lengthUnit when that unit is Unknown, and missing values (MinValue) are skipped
                // so the stored value stays as it was.
                if (feature.Attributes.Contains(pnId) && surdistr.EMA != double.MinValue)
                {
                    Autodesk.Map.IM.Data.Attribute tfa = feature.Attributes[pnId];
                    MeasuringUnit measUnitValue;
                    if (tfa.Unit.Unit != MeasuringUnit.Unknown)
                    {
                        measUnitValue = tfa.Unit.Unit;
                    }
                    else
                    {
                        measUnitValue = lengthUnit;
                    }
                    // Infinite results are stored as DBNull through SurveyToDBValueIncInf, so a
                    // tolerance that cannot be bounded ends up empty in the database.
                    tfa.Value = this.SurveyToDBValueIncInf(Conversion.FromUnitToUnit(surdistr.EMA, surUnit, measUnitValue));
                }

                // Height accuracy and height reliability depend on DistributeHeight as it stands
                // now, which the block above may have switched off for two-dimensional classes.
                if (surdistr.DistributeHeight)
                {
                    pnId = "TB_ACCURACY_HEIGHT";
                    if (feature.Attributes.Contains(pnId) && surdistr.EMH != double.MinValue)
                    {
                        Autodesk.Map.IM.Data.Attribute tfa = feature.Attributes[pnId];
                        MeasuringUnit measUnitValue;
                        if (tfa.Unit.Unit != MeasuringUnit.Unknown)
                        {
                            measUnitValue = tfa.Unit.Unit;
                        }
                        else
                        {
                            measUnitValue = lengthUnit;
                        }
                        tfa.Value = this.SurveyToDBValueIncInf(Conversion.FromUnitToUnit(surdistr.EMH, surUnit, measUnitValue));
                    }
                }

                //set reliability:
                pnId = "TB_RELIABILITY_POSITION";
                // The position reliability is written whether or not the position itself was
                // distributed in this run.
                if (pnId != null && feature.Attributes.Contains(pnId) && surdistr.NA != double.MinValue)
                {
                    Autodesk.Map.IM.Data.Attribute tfa = feature.Attributes[pnId];
                    MeasuringUnit measUnitValue;
                    if (tfa.Unit.Unit != MeasuringUnit.Unknown)
                    {
                        measUnitValue = tfa.Unit.Unit;
                    }
                    else
                    {
                        measUnitValue = lengthUnit;
                    }
                    tfa.Value = this.SurveyToDBValueIncInf(Conversion.FromUnitToUnit(surdistr.NA, surUnit, measUnitValue));
                }

                if (surdistr.DistributeHeight)
                {
                    pnId = "TB_RELIABILITY_HEIGHT";
                    if (pnId != null && feature.Attributes.Contains(pnId) && surdistr.NH != double.MinValue)
                    {
                        Autodesk.Map.IM.Data.Attribute tfa = feature.Attributes[pnId];
                        MeasuringUnit measUnitValue;
                        if (tfa.Unit.Unit != MeasuringUnit.Unknown)
                        {
                            measUnitValue = tfa.Unit.Unit;
                        }
                        else
                        {
                            measUnitValue = lengthUnit;
                        }
                        tfa.Value = this.SurveyToDBValueIncInf(Conversion.FromUnitToUnit(surdistr.NH, surUnit, measUnitValue));
                    }
                }

                pnId = "TB_POSITION_RELIABLE";
                if (feature.Attributes.Contains(pnId) && surdistr.E != double.MinValue && surdistr.N != double.MinValue)
                {
                    // The boolean is written with the connection's own codes, loaded at the start
                    // of Distribute.
                    feature.Attributes[pnId].Value = surdistr.IsInToleranceReliabilityPosition ? trueValue : falseValue;
                }

                if (surdistr.DistributeHeight)
                {
                    pnId = "TB_HEIGHT_RELIABLE";
                    if (feature.Attributes.Contains(pnId) && surdistr.H != double.MinValue)
                    {
                        feature.Attributes[pnId].Value = surdistr.IsInToleranceReliabilityHeight ? trueValue : falseValue;
                    }
                }

                #endregion


                #region Additional fields

                // result stays false unless an insert or update succeeds; attributesSet becomes
                // false only when a numeric field check fails.
                bool result = false;
                bool attributesSet = true;
                try
                {
                    // User-defined fields belong to the attribute feature of a utility feature,
                    // and the geometry feature is selected again after they are set.
                    if (isUtilityFeature)
                    {
                        feature = uFeature.AttrFeature;
                    }

                    // Pairs are applied in order from 1 to 10 until the first pair with an empty
                    // name; that pair returns false and all later pairs are skipped, while an
                    // unknown attribute name is ignored and processing continues.
                    bool checkSuccess = true;
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName1, surdistr.AttributeValue1);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName2, surdistr.AttributeValue2);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName3, surdistr.AttributeValue3);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName4, surdistr.AttributeValue4);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName5, surdistr.AttributeValue5);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName6, surdistr.AttributeValue6);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName7, surdistr.AttributeValue7);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName8, surdistr.AttributeValue8);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName9, surdistr.AttributeValue9);
                    }
                    if (checkSuccess)
                    {
                        checkSuccess = AddAttributeToFeature(feature, surdistr.AttributeName10, surdistr.AttributeValue10);
                    }
                    if (isUtilityFeature)
                    {
                        feature = uFeature.GeomFeature;
                    }

                }
                catch (InvalidNumericAttributeValueException ex)
                {
                    // A non-numeric value for a numeric field fails the whole point: nothing is
                    // saved to the feature, and the message is kept for the record.
                    FailedMessage = (isNew ? Resources.FailedInsertingFeature : Resources.FailedUpdatingFeature) + " " + ex.Message;
                    LogManager.GetLogger(typeof(SurveyPointDistributionLogic)).Warn((isNew ? Resources.FailedInsertingFeature : Resources.FailedUpdatingFeature), ex);
                    attributesSet = false;
                }

                #endregion

                #region Save Feature

                // Only plain feature classes are written through a ref parameter, so feature may
                // refer to the saved instance afterwards.
                if (attributesSet)
                {
                    if (isNew)
                    {
                        try
                        {
                            if (isUtilityFeature)
                            {
                                result = utilityFeatureClass.InsertFeature(uFeature);
                            }
                            else
                            {
                                result = featureClass.InsertFeature(ref feature, false, true);
                            }
                            if (!result)
                            {
                                FailedMessage = Resources.FailedInsertingFeature;
                            }
                        }
                        catch (IndustryModelException ex)
                        {
                            string message = null;
                            // Feature data errors become a recorded failure for this point; any
                            // other IndustryModelException escapes to the outer catch and fails
                            // the whole run.
                            if (ex.IsFeatureDataException(out message))
                            {
                                FailedMessage = Resources.FailedInsertingFeature + " " + message;
                                result = false;
                                LogManager.GetLogger(typeof(SurveyPointDistributionLogic)).Warn(Resources.FailedInsertingFeature, ex);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (isUtilityFeature)
                            {
                                result = utilityFeatureClass.UpdateFeature(uFeature);
                            }
                            else
                            {
                                result = featureClass.UpdateFeature(ref feature, false, true);
                            }

                            if (!result)
                            {
                                FailedMessage = Resources.FailedUpdatingFeature;
                            }
                        }
                        catch (IndustryModelException ex)
                        {
                            string message = null;
                            if (ex.IsFeatureDataException(out message))
                            {
                                FailedMessage = Resources.FailedUpdatingFeature + " " + message;
                                result = false;
                                LogManager.GetLogger(typeof(SurveyPointDistributionLogic)).Warn(Resources.FailedUpdatingFeature, ex);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }

                // The point number is read back from the saved feature, so the record holds
                // whatever value the feature carries after the save, for updates as well as
                // inserts.
                if (result)
                {
                    pnId = "TB_POINTNUMBER";
                    if (pnId != null && feature.Attributes.Contains(pnId))
                    {
                        //set point id after insert and update, if point identifier is different from featur identifier:
                        surdistrd.PointNumber = feature.Attributes[pnId].ValueString;
                    }
                }
                // The record is saved with the outcome in every non-throwing path that reaches
                // this point, whether the save succeeded, failed or was skipped.
                surdistrd.FailedMessage = FailedMessage;
                surdistrd.InsertSuccessful = result;
                surdistrd.Save();

                #endregion

                //every Survey Distribution Point can only be distributed once!
                surdistr.DistributePlani = false;
                // The flags are cleared only on this path; the early returns for a failed
                // validation or a missing feature leave them set.
                surdistr.DistributeHeight = false;

                return result;
            }
            catch (System.Exception e)
            {
                // The same critical/non-critical split as in Distribute: critical exceptions pass
                // through untouched.
                if (!e.IsNoCritical())
                {
                    throw;
                }
                //save empty point:
                if (surdistrd != null)
                {
                    // A failure while saving the failed record is swallowed, so the caller
                    // receives the DistributePointException that wraps the original error.
                    try
                    {
                        surdistrd.InsertSuccessful = false;
                        surdistrd.Save();
                    }
                    catch
                    {
                    }
                }

                // The wrapped exception carries the identifier, class and document of the point,
                // and Distribute turns it into a rollback of the run.
                throw new DistributePointException(e, surdistr.Identifier,
                    surdistr.FeatureClassName, surdistr.Document);
            }
        }
        /// <summary>
        /// Maps the missing marker double.MinValue and both infinities to DBNull and returns any
        /// other value boxed, for example 0.005 stays 0.005.
        /// </summary>
        private object SurveyToDBValueIncInf(double surveyValue)
        {
            if (surveyValue == double.MinValue)
            {
                return System.DBNull.Value;
            }
            else
            {
                if (Double.IsInfinity(surveyValue))
                {
                    return System.DBNull.Value;
                }

                return surveyValue;
            }

        }
        /// <summary>
        /// Gets the feature class for a given document name and a given feature class name.
        /// </summary>
        /// <param name="documentName">Name of the document.</param>
        /// <param name="featureClassName">Name of the feature class.</param>
        /// <param name="surCalculationProject">SurveyCaculationProject for error message.</param>
        /// <param name="surDistribution">The survey distribution for error message.</param>
        /// <param name="utilityFeatureClass">The utility feature class, if the feature class is one.</param>
        /// <param name="tbDocument">The document holding the feature class.</param>
        /// <returns>FeatureClass object</returns>
        private FeatureClass GetFeatureClass(string documentName, string featureClassName,
            SurveyCalculationProject surCalculationProject, SurveyDistribution surDistribution,
            out UtilityFeatureClass utilityFeatureClass,
            out Autodesk.Map.IM.Forms.Document tbDocument)
        {
            // Names arrive already upper-cased from DistributeUnits and are joined into the same
            // "DOCUMENT,CLASS" key used for the units.
            if (string.IsNullOrEmpty(documentName))
            {
                throw new ArgumentNullException("documentName");
            }
            if (string.IsNullOrEmpty(featureClassName))
            {
                throw new ArgumentNullException("featureClassName");
            }

            string featureClassKey = documentName + "," + featureClassName;

            if (featureClasses == null)
            {
                featureClasses = new Dictionary<string, KeyValuePair<Autodesk.Map.IM.Forms.Document, FeatureClass>>();
            }
            if (utilityFeatureClasses == null)
            {
                utilityFeatureClasses = new Dictionary<string, KeyValuePair<Autodesk.Map.IM.Forms.Document, UtilityFeatureClass>>();
            }

            // A cached plain class is returned with a null utility class, and a cached utility
            // class with a null FeatureClass, so callers can tell the two apart by which out value
            // is set.
            if (featureClasses.ContainsKey(featureClassKey))
            {
                utilityFeatureClass = null;
                KeyValuePair<Autodesk.Map.IM.Forms.Document, FeatureClass> kvp = featureClasses[featureClassKey];
                tbDocument = kvp.Key;
                return kvp.Value;
            }

            if (utilityFeatureClasses.ContainsKey(featureClassKey))
            {
                KeyValuePair<Autodesk.Map.IM.Forms.Document, UtilityFeatureClass> val = utilityFeatureClasses[featureClassKey];
                tbDocument = val.Key;
                utilityFeatureClass = val.Value;
                return null;
            }

            // The document is looked up by name in the application's open documents.
            tbDocument = this.document.ApplicationObject.Documents[documentName];
            if (tbDocument == null)
            {
                // The message depends on whether the user changed the document name: an edited
                // name is reported as such, otherwise the field code that defined the name is
                // named.
                string msg = (surDistribution.IsDocumentNameModified ?
                    string.Format(Resources.NoTopobaseDocumentWithTheNameExists, documentName) :
                        string.Format(Resources.NoTopobaseDocumentWithTheNameDefinedForUsedFieldCodeDistributionExists, documentName, surDistribution.FieldCode));

                // Each failure adds an error message for the Distribute step to the calculation
                // project before throwing, so the messages stay attached to the project.
                SurveyMessage SM = SurveyMessage.Create(connection);
                SM.Message = msg;
                SM.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                SM.CalculationStep = CalculationSteps.Distribute;
                surCalculationProject.Messages.Add(SM);
                throw new Exceptions.DistributePointsDataException(msg);
            }

            // The class is resolved on the target document's connection, not on the main
            // connection.
            FeatureClass featureClass = tbDocument.Connection.FeatureClasses[featureClassName];
            if (featureClass == null)
            {
                string msg = (surDistribution.IsFeatureClassNameModified ? string.Format(Resources.FeatureClassDoesNotExistsInDocument, featureClassName, documentName) :
                        string.Format(Resources.FeatureClassDefinedForUsedFieldCodeDistributionDoesNotExistsInDocument, featureClassName, surDistribution.FieldCode, documentName));
                SurveyMessage SM = SurveyMessage.Create(connection);
                SM.Message = msg;
                SM.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                SM.CalculationStep = CalculationSteps.Distribute;
                surCalculationProject.Messages.Add(SM);
                throw new Exceptions.DistributePointsDataException(msg);
            }

            // The factory yields a utility feature class when the plain class is part of one,
            // otherwise null.
            utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);

            bool isUtilityFeature = utilityFeatureClass != null;
            if (isUtilityFeature)
            {
                // Only point classes are accepted: a utility class is checked by its GeometryType,
                // a plain class by its Type.
                if (utilityFeatureClass.GeometryType != FeatureClassType.Point)
                {
                    SurveyMessage SM = SurveyMessage.Create(connection);
                    SM.Message = string.Format(Resources.TypeOfUtilityFeatureClassDefinedForUsedFieldCodeDistributionIsNotSupported, featureClassName, surDistribution.FieldCode, documentName);
                    SM.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                    SM.CalculationStep = CalculationSteps.Distribute;
                    surCalculationProject.Messages.Add(SM);
                    throw new Exceptions.DistributePointsDataException(string.Format(Resources.TypeOfUtilityFeatureClassDefinedForUsedFieldCodeDistributionIsNotSupported, featureClassName, surDistribution.FieldCode, documentName));
                }
            }
            else if (featureClass.Type != FeatureClassType.Point)
            {
                SurveyMessage SM = SurveyMessage.Create(connection);
                SM.Message = string.Format(Resources.TypeOfFeatureClassDefinedForUsedFieldCodeDistributionIsNotSupported, featureClassName, surDistribution.FieldCode, documentName);
                SM.LevelMsg = SurveyMessage.SurveyMessageLevel.Error;
                SM.CalculationStep = CalculationSteps.Distribute;
                surCalculationProject.Messages.Add(SM);
                throw new Exceptions.DistributePointsDataException(string.Format(Resources.TypeOfFeatureClassDefinedForUsedFieldCodeDistributionIsNotSupported, featureClassName, surDistribution.FieldCode, documentName));
            }

            // Only validated classes are cached, so a failed lookup is retried and reported again
            // for each new key.
            if (isUtilityFeature)
            {
                utilityFeatureClasses.Add(featureClassKey, new KeyValuePair<Autodesk.Map.IM.Forms.Document, UtilityFeatureClass>(tbDocument, utilityFeatureClass));
                return null;
            }

            featureClasses.Add(featureClassKey, new KeyValuePair<Autodesk.Map.IM.Forms.Document, FeatureClass>(tbDocument, featureClass));
            return featureClass;
        }
        #endregion

        /// <summary>
        /// Validates the distribute point, if requirements ar met.
        /// </summary>
        /// <param name="surdistr">The surveydistribution data.</param>
        /// <param name="FailedMessage">The failed message.</param>
        /// <returns>True if the requirements are met, otherwise False.</returns>
        private bool ValidateDistributePoint(SurveyDistribution surdistr, ref string FailedMessage)
        {

            // Checks are made in a fixed order and only the first failing one sets the message.
            if (surdistr.Geometry == null)
            {
                FailedMessage = Resources.InvalidGeometry;
                return false;
            }

            if (string.IsNullOrEmpty(surdistr.Document))
            {
                FailedMessage = Resources.NoDocumentName;
                return false;
            }
            if (string.IsNullOrEmpty(surdistr.FeatureClassName))
            {
                FailedMessage = Resources.NoFeatureClassName;
                return false;
            }
            // An identifier is required only when UseIdentifier is set.
            if (surdistr.UseIdentifier && string.IsNullOrEmpty(surdistr.Identifier))
            {
                FailedMessage = Resources.NoIdentifier;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds the attribute to feature.
        /// </summary>
        /// <param name="f">The Feature.</param>
        /// <param name="attributname">The attributname.</param>
        /// <param name="attributvalue">The attributvalue.</param>
        /// <returns>True if the attribute was added to the feature successfully, otherwise False.</returns>
        private static bool AddAttributeToFeature(Feature f, string attributname, string attributvalue)
        {
            // Returns false only for an empty name, which stops the remaining pairs in
            // DistributePoint; an unknown name returns true without changing anything.
            if (!string.IsNullOrEmpty(attributname))
            {
                if (f.Attributes.Contains(attributname))
                {
                    // The numeric check runs before the assignment, so an invalid value throws and
                    // the attribute is never written.
                    CheckNumericAttribute(f, attributname, attributvalue);
                    f.Attributes[attributname].Value = attributvalue;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check numeric attribute, if the attribut is of numeric type. If not the method returns silently.
        /// If the attribut is not null and a numeric type and the value could not be parsed 
        /// to a decimal then a InvalidNumericAttributeValueException exception is thrown.
        /// </summary>
        /// <param name="feature">The feature object.</param>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <param name="attributeValue">The value of the attribute.</param>
        /// <exception cref="InvalidNumericAttributeValueException">Thrown if the attribute is not null and a numeric type and the value could not be parsed.</exception>
        private static void CheckNumericAttribute(Feature feature, string attributeName, string attributeValue)
        {
            // Applies only to attributes of type Number; a value such as "12.5" passes, while
            // "abc", an empty string or null fail decimal.TryParse and throw.
            Autodesk.Map.IM.Data.Attribute attribute = feature.Attributes[attributeName];
            if (null != attribute && attribute.Type == DataType.Number)
            {
                decimal n;
                if (!decimal.TryParse(attributeValue, out n))
                {
                    throw new InvalidNumericAttributeValueException(attributeName, attributeValue);
                }
            }
        }
        /// <summary>
        /// Only the first change per connection is remembered, so after several SetJob calls the
        /// connection is still restored to the job selected before the run.
        /// </summary>
        private void SetJob(FeatureClass fc, Job newJob)
        {
            try
            {
                // A null job is reported through the catch below as a SetJobToConnectionException.
                if (newJob == null)
                {
                    throw new ArgumentNullException("newJob", "Job can't be null.");
                }

                // Nothing is remembered when the requested job is already selected, so SetJobBack
                // leaves that connection alone.
                if (fc.Connection.Jobs.Selected != newJob)
                {
                    if (!documentOriJob.ContainsKey(fc.Connection))
                    {
                        documentOriJob.Add(fc.Connection, fc.Connection.Jobs.Selected);
                    }
                    fc.Connection.Jobs.Selected = newJob;

                }
            }
            catch (System.Exception e)
            {
                if (!e.IsNoCritical())
                {
                    throw;
                }

                // Non-critical failures are wrapped together with the feature class and the job
                // name.
                throw new SetJobToConnectionException(e, fc, newJob == null ? null : newJob.Name);
            }
        }
        private void SetJobBack()
        {
            try
            {
                foreach (KeyValuePair<TBConnection, Job> kvp in documentOriJob)
                {
                    // Restores only connections whose selection differs from the remembered job;
                    // the map is cleared afterwards, so a later call starts with no entries.
                    if (kvp.Key.Jobs.Selected != kvp.Value)
                    {
                        kvp.Key.Jobs.Selected = kvp.Value;
                    }
                }
                documentOriJob.Clear();
            }
            catch (System.Exception e)
            {
                if (!e.IsNoCritical())
                {
                    throw;
                }

                // Non-critical failures during the restore are wrapped; in that case the map is
                // not cleared, because Clear is never reached.
                throw new SetJobBackToConnectionException(e);
            }
        }
    }
}
