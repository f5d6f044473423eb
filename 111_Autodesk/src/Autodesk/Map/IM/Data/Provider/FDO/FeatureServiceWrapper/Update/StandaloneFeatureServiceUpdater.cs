/*
 * Performs the same updates directly through an FDO IUpdate command on the wrapped FDO connection
 * instead of a feature service. Execute runs one update over the resolved condition. ExecuteBulk
 * runs a fresh update per row, filling a condition template from that row's parameter values and
 * recording per-row failures. Values become FDO property values through the base class's
 * CreateProperties, and the transaction is joined or created by EnsureTransaction.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;
using OSGeo.FDO.Connections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Update
{
    /// <summary>
    /// Implements the IFeatureServiceUpdater interface. This class utilizes the FDO API 
    /// explicitly to perform an Update command.
    /// </summary>
    class StandaloneFeatureServiceUpdater : StandaloneFeatureServiceCommand, IFeatureServiceUpdater
    {
        /// <summary>
        /// Need to pass over the connection and adoNetConnection to the base class
        /// </summary>
        /// <param name="commonConnection"></param>
        /// <param name="adoNetConnection"></param>
        public StandaloneFeatureServiceUpdater(CommonConnection commonConnection, IFdoBasedDbConnection adoNetConnection)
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
            IDbTransaction transaction;
            bool transactionCreated;
            // An open connection transaction is joined, and only one started here is committed and
            // disposed by this method.
            EnsureTransaction(out transaction, out transactionCreated);

            try
            {
                //Resolve the parameters.
                ResolveParameters(ref condition, parameters, table);

                var conn = FdoConnection;

                // The command is disposed by the using block on every path, including when Execute
                // throws.
                using (IUpdate update = (IUpdate)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_Update))
                {
                    update.SetFeatureClassName(GetTableClassName(table));
                    // The command's PropertyValues collection is filled directly, one entry per
                    // attribute in attribute order.
                    CreateProperties(table, update.PropertyValues, attributes, values);

                    // A null condition sets no filter, so the update applies to every feature of
                    // the class.
                    if (condition != null)
                        update.SetFilter(condition);

                    // FDO returns the number of features updated, which becomes the method's
                    // result.
                    var rows = update.Execute();

                    if (transactionCreated) transaction.Commit();

                    return rows;
                }
            }
            catch (OSGeo.FDO.Common.Exception fEx) //Wrap the FDO exception into a FeatureServiceWrapperException.
            {
                // Only FDO exceptions are wrapped, keeping the native error code; any other
                // exception passes through unchanged.
                throw new FeatureServiceWrapperException(fEx.GetNativeErrorCode(), "FDO update command " + table.Name + " - " + fEx.Message,
                    fdoBasedDbConnection.ProviderName, fEx.Message, fEx);
            }
            finally
            {
                // A created transaction is disposed whether or not it was committed.
                if (transactionCreated) transaction.Dispose();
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
            // Each parameter holds an array of per-row values; the originals are saved so the
            // finally block can put them back.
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

            long rows = 0;
            List<KeyValuePair<int, System.Exception>> failedRows = null;
            IDbTransaction transaction;
            bool transactionCreated;
            EnsureTransaction(out transaction, out transactionCreated);

            try
            {
                string className = GetTableClassName(table);

                //Build a template for the condition that can be resolved later. 
                List<KeyValuePair<string, int>> condTemplate = BuildConditionTemplate(condition, dparams);

                var conn = FdoConnection;

                bool contErrors = true;
                object[] firstRow = new object[values.Length];
                // As in the feature service version, values[i][j] is attribute i in row j, and the
                // first attribute's length sets the number of rows.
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
                            dparams[i].Value = values_params[i].GetValue(j);
                        }
                    }
                    // Without parameters every row uses the same condition; otherwise the template
                    // is resolved with the scalars written for row j.
                    string filter = dparams == null || dparams.Length == 0 ? condition : ResolveParameters((ITable)table, condTemplate, dparams);
                    try
                    {
                        // A new IUpdate is created per row, since each row needs its own property
                        // values and filter.
                        using (IUpdate update = (IUpdate)conn.CreateCommand(OSGeo.FDO.Commands.CommandType.CommandType_Update))
                        {
                            update.SetFeatureClassName(className);
                            CreateProperties(table, update.PropertyValues, attributes, firstRow);
                            // The check is on the original condition, so the resolved filter is
                            // applied only when a condition was given at all.
                            if (condition != null)
                                update.SetFilter(filter);
                            rows = rows + update.Execute();
                        }
                    }
                    catch (OSGeo.FDO.Common.Exception fEx)
                    {
                        FeatureServiceWrapperException provExc = new FeatureServiceWrapperException(fEx.GetNativeErrorCode(),
                        "FDO update command " + table.Name + " - " + fEx.Message, fdoBasedDbConnection.ProviderName,
                        fEx.Message, fEx);
                        // A failed row is handed to HandleBulkException with the loop index and
                        // continue flag by reference, so it may change either.
                        HandleBulkException(ref contErrors, ref j, ref failedRows, provExc, table);
                    }
                }
            }
            finally
            {
                // Parameter values are restored to their arrays in all cases, including when the
                // loop throws.
                if (dparams != null)
                {
                    for (int i = 0; i < dparams.Length; i++)
                    {
                        dparams[i].Value = values_params[i];
                    }
                }
                // A created transaction is committed once, after all rows, then disposed.
                if (transactionCreated)
                {
                    transaction.Commit();
                    transaction.Dispose();
                }
            }
            // Collected row failures are raised together after cleanup; otherwise the summed count
            // of updated rows is returned.
            if (failedRows != null)
                throw new BulkFeatureServiceWrapperException(failedRows);
            return rows;
        }

        #endregion

    }
}
