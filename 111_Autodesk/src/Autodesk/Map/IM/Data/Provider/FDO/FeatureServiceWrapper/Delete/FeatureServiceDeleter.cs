/*
 * Deletes features from a table through the feature service, either once with a single condition
 * or once per row of parameter values. Both paths get a transaction from EnsureTransaction,
 * resolve the feature source identifier and class name, wrap one MgDeleteFeatures in a command
 * collection, run it through the base Execute and count the result with UnpackReturnValue. Errors
 * become FeatureServiceWrapperException with the table and provider name; in bulk mode they are
 * collected per row and thrown together at the end.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Delete;

using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.MisaLor;

internal class FeatureServiceDeleter : FeatureServiceCommand, IFeatureServiceDeleter
{
    public FeatureServiceDeleter(CommonConnection commonConnection, IFeatureServiceBasedDbConnection adoNetConnection)
        : base(commonConnection, adoNetConnection)
    {
    }

    /// <summary>
    /// Returns the count UnpackReturnValue derives from the delete result; the parameter values are
    /// resolved into the condition text before the command is built.
    /// </summary>
    public long Execute(CommonTable table, string condition, ICollection<DataParameter> parameters)
    {
        OSGeo.MisaLor.MgResourceIdentifier idFeatSrc = null;
        OSGeo.MisaLor.MgFeatureCommandCollection mgCommands = null;
        OSGeo.MisaLor.MgDeleteFeatures mgDelete = null;
        OSGeo.MisaLor.MgPropertyCollection mgResultProperties = null;

        // When autoCommit is true this method owns autoTransaction: it commits only after a
        // successful delete and disposes it in finally either way.
        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            // Rewrites condition in place through ref, using the parameter values for this table.
            ResolveParameters(ref condition, parameters, table);
            OSGeo.MisaLor.MgFeatureService featureService = cmdFeatureService.FeatureService;
            idFeatSrc = GetFeatureSourceIdentifer(table);

            mgCommands = new OSGeo.MisaLor.MgFeatureCommandCollection();
            // A null condition is passed as an empty filter string.
            mgDelete = new OSGeo.MisaLor.MgDeleteFeatures(GetTableClassName(table), condition ?? string.Empty);
            mgCommands.Add(mgDelete);

            mgResultProperties = Execute(featureService, idFeatSrc, mgCommands);

            var result = UnpackReturnValue(mgResultProperties);

            if (autoCommit)
            {
                autoTransaction.Commit();
            }

            return result;
        }
        catch (OSGeo.MisaLor.MgFdoException fe)
        {
            // The FDO-specific catch comes first so its native error code is kept; any other
            // MgException is reported with code 0.
            throw new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "Feature Service delete command from " + table.Name + " - " + fe.Message, featureServiceBasedDbConnection.ProviderName, fe.Message, fe);
        }
        catch (OSGeo.MisaLor.MgException e)
        {
            throw new FeatureServiceWrapperException(0, "Feature Service delete command from " + table.Name + " - " + e.Message, featureServiceBasedDbConnection.ProviderName, e.Message, e);
        }
        finally
        {
            if (autoCommit)
            {
                autoTransaction.Dispose();
            }

            // Native objects are released in reverse order of creation, and each null check covers
            // a failure before that object existed.
            if (mgResultProperties != null)
            {
                mgResultProperties.Dispose();
            }

            if (mgDelete != null)
            {
                mgDelete.Dispose();
            }

            if (mgCommands != null)
            {
                mgCommands.Dispose();
            }

            if (null != idFeatSrc)
            {
                idFeatSrc.Dispose();
            }
        }
    }

    /// <summary>
    /// Runs one delete per row and returns the summed count. Each parameter's Value must hold an
    /// array; element i of every array forms row i, and the first array's length sets the row
    /// count. Example: p1 = {10, 20, 30} and p2 = {a, b, c} give three deletes, the second with p1
    /// = 20 and p2 = b. Without parameters the condition runs once as given.
    /// </summary>
    public long ExecuteBulk(CommonTable table, string condition, ICollection<DataParameter> parameters)
    {
        DataParameter[] param = null;
        System.Array[] allParams = null;
        if (parameters != null)
        {
            param = System.Linq.Enumerable.ToArray(parameters);
            allParams = new System.Array[param.Length];
            for (int i = 0; i < param.Length; i++)
            {
                // The original arrays are kept so the finally block can restore them after Value
                // is overwritten with single row values.
                allParams[i] = (System.Array)param[i].Value;
            }
        }

        long executed = 0;

        List<KeyValuePair<int, System.Exception>> exceptions = null;
        OSGeo.MisaLor.MgResourceIdentifier idFeatSrc = null;

        // The owned transaction is committed in the finally block, so rows that succeeded are
        // committed after the loop even when others failed.
        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            idFeatSrc = GetFeatureSourceIdentifer(table);
            var tableName = GetTableClassName(table);
            // Built once from the condition and filled with each row's values inside the loop.
            var template = this.BuildConditionTemplate(condition, param);

            OSGeo.MisaLor.MgFeatureService featureService = cmdFeatureService.FeatureService;
            bool execute = true;

            var loops = allParams == null || allParams.Length == 0 ? 1 : allParams[0].Length;
            for (int i = 0; i < loops; i++)
            {
                if (param != null)
                {
                    for (int j = 0; j < param.Length; j++)
                    {
                        param[j].Value = allParams[j].GetValue(i);
                    }
                }

                // Without parameters the raw condition is used; otherwise the template is resolved
                // with the values just copied into param.
                var actCondition = param == null || param.Length == 0 ? condition : ResolveParameters(table, template, param);

                OSGeo.MisaLor.MgFeatureCommandCollection mgCommands = null;
                OSGeo.MisaLor.MgDeleteFeatures mgDelete = null;
                OSGeo.MisaLor.MgPropertyCollection mgResultProperties = null;

                try
                {
                    mgCommands = new OSGeo.MisaLor.MgFeatureCommandCollection();
                    mgDelete = new OSGeo.MisaLor.MgDeleteFeatures(tableName, actCondition ?? string.Empty);
                    mgCommands.Add(mgDelete);

                    mgResultProperties = Execute(featureService, idFeatSrc, mgCommands);

                    executed += UnpackReturnValue(mgResultProperties);
                }
                catch (OSGeo.MisaLor.MgFdoException fe)
                {
                    var ex = new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "Feature Service delete command from " + table.Name + " - " + fe.Message, featureServiceBasedDbConnection.ProviderName, fe.Message, fe);
                    // The row's error goes to HandleBulkException instead of leaving the loop
                    // here; the loop index, execute flag and error list are passed by reference,
                    // so it can change them.
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
                catch (OSGeo.MisaLor.MgException e)
                {
                    var ex = new FeatureServiceWrapperException(0, "Feature Service delete command from " + table.Name + " - " + e.Message, featureServiceBasedDbConnection.ProviderName, e.Message, e);
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
                finally
                {
                    if (mgResultProperties != null)
                    {
                        mgResultProperties.Dispose();
                    }

                    if (mgDelete != null)
                    {
                        mgDelete.Dispose();
                    }

                    if (mgCommands != null)
                    {
                        mgCommands.Dispose();
                    }
                }
            }
        }
        finally
        {
            // Puts each full array back into its parameter's Value so the caller's parameters look
            // as before the call.
            if (param != null)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    param[i].Value = allParams[i];
                }
            }

            if (autoCommit)
            {
                autoTransaction.Commit();
                autoTransaction.Dispose();
            }

            if (null != idFeatSrc)
            {
                idFeatSrc.Dispose();
            }
        }

        // Collected row errors are thrown after cleanup, and the count is then not returned.
        if (exceptions != null)
        {
            throw new BulkFeatureServiceWrapperException(exceptions);
        }

        return executed;
    }
}
