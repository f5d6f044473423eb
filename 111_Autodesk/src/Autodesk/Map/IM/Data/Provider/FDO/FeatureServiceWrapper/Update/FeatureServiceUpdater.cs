/*
 * Runs attribute updates through a feature service by sending update command collections against
 * the table's feature source. Execute sends one update for a whole condition. ExecuteBulk sends
 * one update per row, resolving a prebuilt condition template against that row's parameter values.
 * Both join or start a transaction through EnsureTransaction and commit only a transaction they
 * began. Service errors are wrapped in FeatureServiceWrapperException, and in bulk mode they are
 * passed to HandleBulkException, which collects failed rows.
 */
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.MisaLor;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Update
{
    /// <summary>
    /// Implements the IFeatureServiceUpdater interface. This class utilizes the Feature Service via a
    /// MgFeatureCommandCollection to perform an update command. The intent is to replicate the 
    /// FDO Update command;
    /// </summary>
    class FeatureServiceUpdater : FeatureServiceCommand, IFeatureServiceUpdater
    {
        /// <summary>
        /// Need to pass over the connection and adoNetConnection to the base class
        /// </summary>
        /// <param name="commonConnection"></param>
        /// <param name="adoNetConnection"></param>
        public FeatureServiceUpdater(CommonConnection commonConnection, IFeatureServiceBasedDbConnection adoNetConnection)
            : base(commonConnection, adoNetConnection)
        {
        }

        #region IFeatureServiceUpdater Members

        /// <summary>
        /// Updates the features of the table that match the condition
        /// </summary>
        /// <param name="table"></param>
        /// <param name="attributes"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public long Execute(CommonTable table, IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters)
        {
            // Every native wrapper starts null so the finally block disposes only what was
            // actually created.
            MgResourceIdentifier resourceIdentifier = null;
            MgFeatureCommandCollection mgFeatCommands = null;
            MgPropertyCollection mgProperties = null;
            MgUpdateFeatures mgUpdateFeaturesCmd = null;
            MgPropertyCollection returnValue = null;

            IFeatureServiceBasedDbTransaction transaction;
            bool transactionCreated;
            // When a transaction already exists it is only joined, so the commit below is skipped
            // and the owner decides its outcome.
            EnsureTransaction(out transaction, out transactionCreated);
            try
            {
                //Resolve the parameters.
                ResolveParameters(ref condition, parameters, table);

                //Grab the feature service
                MgFeatureService svc = cmdFeatureService.FeatureService;

                //
                // ResourceIdentifier
                //
                resourceIdentifier = GetFeatureSourceIdentifer(table);

                //
                // FeatureCommands
                //
                mgFeatCommands = new MgFeatureCommandCollection();

                //
                // Properties
                //
                Dictionary<string, int> propertyTypes = GetPropertyTypes(resourceIdentifier, table);
                // The property types read from the feature source drive how each value is
                // converted into a service property.
                mgProperties = CreateProperties(propertyTypes, table, attributes, values);

                //
                // UpdateFeatures
                //
                mgUpdateFeaturesCmd = new MgUpdateFeatures(GetTableClassName(table), mgProperties, condition ?? string.Empty);
                // The collection holds a single update command; a null condition is sent as an
                // empty filter string.
                mgFeatCommands.Add(mgUpdateFeaturesCmd);

                //
                // Execute the command
                //
                returnValue = Execute(svc, resourceIdentifier, mgFeatCommands);
                // The affected-row count is read from the service's returned property collection.
                long rows = UnpackReturnValue(returnValue);
                // Commit happens only after the count is unpacked, so an exception before this
                // point leaves a created transaction uncommitted when it is disposed below.
                if (transactionCreated) transaction.Commit();
                return rows;
            }
            catch (MgFdoException fdoEx)
            {
                //Wrap exception
                throw new FeatureServiceWrapperException(fdoEx.GetNativeErrorCode(), "Feature Service update command " + table.Name + " - " + fdoEx.Message,
                    featureServiceBasedDbConnection.ProviderName, fdoEx.Message, fdoEx);
            }
            catch (MgException ex)
            {
                //Wrap exception
                throw new FeatureServiceWrapperException(0, "Feature Service update command " + table.Name + " - " + ex.Message,
                    featureServiceBasedDbConnection.ProviderName, ex.Message, ex);
            }
            finally
            {
                // A created transaction is always disposed, committed or not; the wrappers are
                // released in roughly the reverse order of creation.
                if (transactionCreated) transaction.Dispose();
                if (returnValue != null) returnValue.Dispose();
                if (mgUpdateFeaturesCmd != null) mgUpdateFeaturesCmd.Dispose();
                if (mgProperties != null) mgProperties.Dispose();
                if (mgFeatCommands != null) mgFeatCommands.Dispose();
                if (null != resourceIdentifier) resourceIdentifier.Dispose();
            }
        }

        /// <summary>
        /// Updates the features of the table row by row, one row per set of values
        /// </summary>
        /// <param name="table"></param>
        /// <param name="attributes"></param>
        /// <param name="values"></param>
        /// <param name="condition"></param>
        /// <param name="parameters"></param>
        public long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters)
        {
            // In bulk mode each parameter's Value holds an array with one element per row, and the
            // originals are kept so they can be restored afterwards.
            DataParameter[] dparams = null;
            Array[] values_params = null;
            if (parameters != null)
            {
                dparams = parameters.ToArray();
                values_params = new Array[dparams.Length];
                for (int i = 0; i < dparams.Length; i++)
                {
                    values_params[i] = (Array)dparams[i].Value;
                }
            }

            // rows accumulates affected counts across all per-row commands; failedRows stays null
            // until a row fails.
            long rows = 0;
            List<KeyValuePair<int, System.Exception>> failedRows = null;
            MgResourceIdentifier resourceIdentifier = null;

            IFeatureServiceBasedDbTransaction transaction;
            bool transactionCreated;
            EnsureTransaction(out transaction, out transactionCreated);
            try
            {
                //
                // ResourceIdentifier
                //
                resourceIdentifier = GetFeatureSourceIdentifer(table);

                //
                // PropertyTypes
                //
                Dictionary<string, int> propertyTypes = GetPropertyTypes(resourceIdentifier, table);
                string className = GetTableClassName(table);

                //Build a template for the condition that can be resolved later. 
                List<KeyValuePair<string, int>> condTemplate = BuildConditionTemplate(condition, dparams);
                MgFeatureService svc = cmdFeatureService.FeatureService;

                bool contErrors = true;
                // values is indexed by attribute, then row: values[i][j] is attribute i in row j.
                // firstRow is one buffer reused to hold row j, so the row count comes from the
                // first column. Example: attributes A and B with values {{1,2},{"x","y"}} give row
                // 0 as A=1, B="x".
                object[] firstRow = new object[values.Length];
                for (int j = 0; j < values[0].Length; j++)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        firstRow[i] = values[i][j];
                    }
                    if (dparams != null)
                    {
                        //Write the first parameters and scalar value arrays back first
                        for (int i = 0; i < dparams.Length; i++)
                        {
                            // Each parameter temporarily gets its scalar for row j; with @id
                            // holding {10,20,30}, row 1 sets @id to 20 before the filter is
                            // resolved.
                            dparams[i].Value = values_params[i].GetValue(j);
                        }
                    }
                    // Without parameters the raw condition is reused for every row; otherwise the
                    // template built once outside the loop is filled with the current scalars.
                    string filter = dparams == null || dparams.Length == 0 ? condition : ResolveParameters((ITable)table, condTemplate, dparams);

                    MgFeatureCommandCollection mgFeatCommands = null;
                    MgPropertyCollection mgProperties = null;
                    MgUpdateFeatures mgUpdateFeaturesCmd = null;
                    MgPropertyCollection returnValue = null;
                    try
                    {
                        mgFeatCommands = new MgFeatureCommandCollection();

                        //
                        // Properties
                        //
                        mgProperties = CreateProperties(propertyTypes, table, attributes, firstRow);

                        //
                        // UpdateFeatures
                        //
                        mgUpdateFeaturesCmd = new MgUpdateFeatures(className, mgProperties, filter ?? string.Empty);
                        // A new single-command collection is built and disposed for every row, so
                        // one row's failure does not leave state behind for the next.
                        mgFeatCommands.Add(mgUpdateFeaturesCmd);

                        //
                        // Execute the command
                        //
                        returnValue = Execute(svc, resourceIdentifier, mgFeatCommands);
                        // Row counts add up only for rows that succeed.
                        rows = rows + UnpackReturnValue(returnValue);
                    }
                    catch (MgFdoException fdoEx)
                    {
                        FeatureServiceWrapperException provExc = new FeatureServiceWrapperException(fdoEx.GetNativeErrorCode(),
                            "Feature Service update command " + table.Name + " - " + fdoEx.Message, featureServiceBasedDbConnection.ProviderName,
                            fdoEx.Message, fdoEx);
                        // HandleBulkException receives the loop index and the continue flag by
                        // reference, so it may change both and record the failure in failedRows.
                        HandleBulkException(ref contErrors, ref j, ref failedRows, provExc, table);
                    }
                    catch (MgException ex)
                    {
                        FeatureServiceWrapperException provExc = new FeatureServiceWrapperException(0,
                            "Feature Service update command " + table.Name + " - " + ex.Message, featureServiceBasedDbConnection.ProviderName,
                            ex.Message, ex);
                        HandleBulkException(ref contErrors, ref j, ref failedRows, provExc, table);
                    }
                    finally
                    {
                        if (returnValue != null) returnValue.Dispose();
                        if (mgUpdateFeaturesCmd != null) mgUpdateFeaturesCmd.Dispose();
                        if (mgProperties != null) mgProperties.Dispose();
                        if (mgFeatCommands != null) mgFeatCommands.Dispose();
                    }
                }
            }
            finally
            {
                if (dparams != null)
                {
                    for (int i = 0; i < dparams.Length; i++)
                    {
                        // Each parameter gets its original array back, even when the loop throws,
                        // so the caller's DataParameters are unchanged afterwards.
                        dparams[i].Value = values_params[i];
                    }
                }
                // A created transaction is committed once after all rows, so every per-row update
                // runs inside it.
                if (transactionCreated)
                {
                    transaction.Commit();
                    transaction.Dispose();
                }
                if (null != resourceIdentifier) resourceIdentifier.Dispose();
            }

            // Recorded row failures are raised together only after the loop, the commit and the
            // cleanup.
            if (failedRows != null)
                throw new BulkFeatureServiceWrapperException(failedRows);

            return rows;
        }

        #endregion
    }
}
