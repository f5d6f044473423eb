using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using DbDataType = Autodesk.Map.IM.Data.Provider.DbDataType;
using Job = Autodesk.Map.IM.Data.Jobs3.Job;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.Observations
{
    /// <summary>
    /// Class to update the Observations of WasteWater features
    /// </summary>
    /// <example>ObservationUpdateManhole updateWwObservations = new ObservationUpdateManhole(tbConnection);</example>
    internal abstract class ObservationUpdate
    {
        internal const string IsLatestAttrName = "IS_LATEST";
        protected readonly TBConnection tbConnection;
        protected IAttribute isLatestAttr;
        protected ISqlBuilder sqlBuilder;
        protected ISchemaInfo schemaInfo;
        protected QTable tObservation;
        protected readonly bool useFid;
        // Specific entities store the primary key in different columns
        protected readonly string primaryKeyColumn = "FID";
        internal abstract FeatureClass GetFeatureClass();

        /// <summary>
        /// Pass a Key Value Dictionary of FID of WasteWater features and the PKs of their
        ///  latest inspections' observations(This is acheived by iterating the features)
        /// </summary>
        /// <param name="featureIdList"></param>
        /// <returns>Dictionary of PKs of the Observations of the latest inspections</returns>
        internal abstract Dictionary<long, List<long>> GetLatestObservationPKs(List<long> featureIdList);

        /// <summary>
        /// Get the column name of the reference to the feature in the observation table.
        /// </summary>
        /// <returns>The column name of the reference to the feature in the observation table.</returns>
        internal abstract string GetObservationFeatureColumnName();

        /// <summary>
        /// Get the <see cref="ITable"/> of the Observation feature class
        /// </summary>
        /// <returns>The <see cref="ITable"/> of the Observation feature class</returns>
        protected abstract ITable GetObservationFcTable();

        /// <summary>
        /// Gets a list of primary keys to the latest inspection observations of a WasteWater feature
        /// </summary>
        /// <returns>List of integers</returns>
        protected abstract List<long> GetObservePksOfLatestInspection(FeatureItem featureItem);

        /// <summary>
        /// Gets the attributename of the specific feature which identifies the latest available inspection
        /// </summary>
        /// <returns>String of attribute name</returns>
        internal abstract string GetAttributeInspection();

        /// <summary>
        /// Gets the tablename of the observation tables
        /// </summary>
        /// <returns>String of table name</returns>
        internal abstract string GetObservationTableName();

        /// <summary>
        /// Constructor of the class <see cref="ObservationUpdate"/>
        /// </summary>
        /// <param name="tbConn">The <see cref="TBConnection"/></param>
        protected ObservationUpdate([NotNull] TBConnection tbConn)
        {
            tbConnection = tbConn;
            schemaInfo = tbConnection.GetSchemaInfo();
            if (tbConnection.IsJobEnabled)
            {
                // With jobs every row version has its own JOB_VERSION, so updates target exact
                // versions.
                primaryKeyColumn = "JOB_VERSION";
            }
        }

        /// <summary>
        /// Alternative constructor of the class <see cref="ObservationUpdate"/>
        ///  To use for golden curves <param name="forceUseFid"></param> should always be <see langword="true" />
        /// </summary>
        /// <param name="tbConn">The <see cref="TBConnection"/></param>
        /// <param name="forceUseFid">Indicates the object has to use just FID.</param>
        protected ObservationUpdate([NotNull] TBConnection tbConn, bool forceUseFid)
        {
            tbConnection = tbConn;
            schemaInfo = tbConnection.GetSchemaInfo();
            useFid = forceUseFid;
            // Only this constructor fills isLatestAttr; with the other one it stays null until
            // VerifyColumnExist is called, and UpdateObservations writes through it.
            VerifyColumnExist();
        }

        /// <summary>
        /// Updates the specified observations.
        /// </summary>
        /// <param name="observePKs">A list of PKs for observations to be changed</param>
        /// <param name="isLatestValue">The chosen value</param>
        internal void UpdateObservations(Dictionary<long, List<long>>.ValueCollection observePKs, int isLatestValue)
        {
            var collectionOfListObserValues = new List<long>();
            foreach (var item in observePKs)
            {
                collectionOfListObserValues.AddRange(item);
            }

            UpdateObservations(collectionOfListObserValues, isLatestValue);
        }

        /// <summary>
        /// Updates the specified observations.
        /// </summary>
        /// <param name="observePKs">A list of PKs for observations to be changed</param>
        /// <param name="isLatestValue">The chosen value</param>
        internal void UpdateObservations(IEnumerable<long> observePKs, int isLatestValue)
        {
            // An empty list returns before any job switch or SQL is issued.
            if (observePKs.Count() == 0)
            {
                return;
            }

            Job job = null;

            // The selected job is swapped to the maintenance job for the write and always restored
            // in finally, even if the update throws.
            if (tbConnection.IsJobEnabled && !useFid)
            {
                job = tbConnection.Jobs.Selected;
                tbConnection.Jobs.Selected = tbConnection.Jobs.MaintenanceJob;
            }

            try
            {
                sqlBuilder = Factory.GetInstance(tbConnection).CreateSqlBuilder(tbConnection);
                // The keys are split into several IN conditions, each paired with its parameters,
                // so one statement per chunk is run.
                var tableUpdateParameterDictionary = sqlBuilder.BuildMultipleInConditionsEnumerable(primaryKeyColumn,
                    DbDataType.Int64, observePKs, "PK", schemaInfo.GetLazyAttribute(GetFeatureClass().Name, primaryKeyColumn));

                foreach (var item in tableUpdateParameterDictionary)
                {
                    GetObservationFcTable().Update(new[] {isLatestAttr}, new object[] {isLatestValue},
                        item.Key, item.Value);
                }
            }
            finally
            {
                if (tbConnection.IsJobEnabled && !useFid)
                {
                    tbConnection.Jobs.Selected = job;
                }
            }
        }

        /// <summary>
        /// verify the "IS_LATEST" column exist in the observation table.
        /// </summary>
        /// <remarks>
        /// The CDDH can't update the table.
        /// </remarks>
        internal bool VerifyColumnExist()
        {
            // if column don't exist, return
            if (GetObservationFcTable().TryGetAttribute(IsLatestAttrName, out isLatestAttr))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// TRUE if there are attribute with IS_LATEST value high
        /// </summary>
        internal bool UpdateNeeded()
        {
            Job job = null;
            try
            {
                if (tbConnection.IsJobEnabled)
                {
                    job = tbConnection.Jobs.Selected;
                    tbConnection.Jobs.Selected = tbConnection.Jobs.MaintenanceJob;
                }

                sqlBuilder = Factory.GetInstance(tbConnection).CreateSqlBuilder(tbConnection);
                var IsLatestCondition = sqlBuilder.BuildSingleCondition(IsLatestAttrName, DbDataType.Int32,
                    1, schemaInfo.GetLazyAttribute(GetFeatureClass().Name, IsLatestAttrName));

                // Counts rows whose IS_LATEST equals 1 under the maintenance job.
                long countOfTable = GetObservationFcTable().Count(IsLatestCondition, null);

                // Any flagged row means the flags were set before, so a fresh update is not
                // needed.
                if (countOfTable > 0)
                {
                    //if the CDDH tab (OBSERVATION SET) is opened again, no update is needed
                    return false;
                }

                return true;
            }
            finally
            {
                if (tbConnection.IsJobEnabled)
                {
                    tbConnection.Jobs.Selected = job;
                }
            }
        }

        /// <summary>
        /// Pass a Key Value Dictionary of FID of WW_<POINT/LINE/POLYGON> and the PKs of the
        ///  latest inspections' observations
        /// </summary>
        /// <param name="latestObservations"></param>
        /// <returns>Dictionary of PKs of "Old" observations which currently have IS_LATEST > 0</returns>
        internal Dictionary<long, long> GetOldLatestObservationPKs(Dictionary<long, List<long>> latestObservations)
        {
            // Key is the observation's primary key value, value is its FID; Put keeps one entry
            // per key.
            var oldLatestObservationPks = new Dictionary<long, long>();
            // Limit query scope to containing feature PK and WasteWater points without latest inspection
            foreach (var item in latestObservations)
            {
                // One query per feature, limited to that feature's rows that are flagged but not
                // in its new latest list.
                SelectFromWhereQuery selectQuery = GetOldObservationsQuery(item.Key, item.Value);

                var records = selectQuery.Execute(tbConnection);
                foreach (var record in records)
                {
                    // Column 0 is the primaryKeyColumn value, column 1 the FID.
                    oldLatestObservationPks.Put(record.GetInt64(0).Value, record.GetInt64(1).Value);
                }
            }

            return oldLatestObservationPks;
        }

        /// <summary>
        /// Checks if there are any features currently locked in the version and if they correspond to a WW feature.
        /// Returns 'true' if the Observation PKs were updated.
        /// </summary>
        /// <param name="oldActiveObservationPKs">A list of versionnumbers of WWPoints with currently active edits</param> 
        /// <param name="newActiveObservationPKs">A list of fids of features to be updated</param>
        /// <param name="stringBuilder">A stringbuilder which contains the error message to be displayed in the calling function</param>
        internal bool TryUpdateActiveObservations(Dictionary<long, long> oldActiveObservationPKs,
            Dictionary<long, List<long>> newActiveObservationPKs, out StringBuilder stringBuilder)
        {
            stringBuilder = new StringBuilder();
            // With no flagged old rows there is nothing another job could hold, so the new rows
            // are flagged directly.
            if (oldActiveObservationPKs.Count > 0)
            {
                // Check the locked versions to determine if the update process can start.
                IDictionary<long, long> fidsIdsLocks;
                // Locks are checked on the FIDs of the old rows against the selected job; any lock
                // aborts the whole update.
                if (!GetFeatureClass().CheckFeaturesLocked(tbConnection.Jobs.Selected.ID,
                    oldActiveObservationPKs.Values, out fidsIdsLocks))
                {
                    // update the new "IS_LATEST" values
                    UpdateObservations(newActiveObservationPKs.Values, 1);

                    // reset the old values to 0
                    UpdateObservations(oldActiveObservationPKs.Keys, 0);

                    return true; //observations have been updated successfully.
                }
                // The lock holders are listed once each, separated by ";" lines, for the caller's
                // message.
                if (fidsIdsLocks != null)
                {
                    // return the conflict job names, separated by ";"
                    var jobsEnum = fidsIdsLocks.Values.Distinct().GetEnumerator();
                    jobsEnum.MoveNext();
                    stringBuilder.AppendLine(tbConnection.Jobs[jobsEnum.Current].Name);
                    while (jobsEnum.MoveNext())
                    {
                        stringBuilder.AppendLine(";");
                        stringBuilder.AppendLine(tbConnection.Jobs[jobsEnum.Current].Name);
                    }
                }
                // Nothing is written when another job holds a lock.
                return false;
            }
            else //if the feature doesnt have any pre-existing IS_LATEST = 1, we can simply update the PK.
            {
                UpdateObservations(newActiveObservationPKs.Values, 1);
                return true;
            }
        }

        /// <summary>
        /// The <see cref="SelectFromWhereQuery"/> to retrieve the ISLATEST = 1 PKs
        /// </summary>
        /// <param name="featureId">The FID of a feature</param>
        /// <param name="latestObservations">Already known "latest" inspections</param>
        protected SelectFromWhereQuery GetOldObservationsQuery(long featureId, List<long> latestObservations)
        {
            var qerg = new QField(this.tObservation, primaryKeyColumn);
            return new Query()
                .Select(new[] { qerg, new QField(this.tObservation, "FID") })
                .From(new[] { new QTable(GetObservationFcTable()) })
                .Where(new QField(this.tObservation, GetObservationFeatureColumnName()) == featureId &
                       new QField(this.tObservation, IsLatestAttrName) == 1 &
                       Condition.Not(Condition.In(qerg, latestObservations)));
        }
    }
}
