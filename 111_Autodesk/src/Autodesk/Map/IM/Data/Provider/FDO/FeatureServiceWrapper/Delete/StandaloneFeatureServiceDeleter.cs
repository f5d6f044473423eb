/*
 * Deletes features directly through an FDO connection's IDelete command, following the same single
 * and bulk flow as the feature-service deleter: parameters are resolved into the condition, a
 * command is created per delete and its returned count is summed. FDO errors become
 * FeatureServiceWrapperException; in bulk mode each row's failure is collected and all are thrown
 * after the owned transaction is committed.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Delete;

using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;

internal class StandaloneFeatureServiceDeleter : StandaloneFeatureServiceCommand, IFeatureServiceDeleter
{
    public StandaloneFeatureServiceDeleter(CommonConnection commonConnection, IFdoBasedDbConnection adoNetConnection)
        : base(commonConnection, adoNetConnection)
    {
    }

    /// <summary>
    /// Returns the count reported by the IDelete command; unlike the feature-service path, a null
    /// condition sets no filter at all.
    /// </summary>
    public long Execute(CommonTable table, string condition, ICollection<DataParameter> parameters)
    {
        // An owned transaction (autoCommit true) is committed only after a successful delete and
        // disposed in finally in every case.
        EnsureTransaction(out var autoTransaction, out var autoCommit);
        try
        {
            ResolveParameters(ref condition, parameters, table);
            var fdoConnection = FdoConnection;
            // The command is created per call and disposed by the using block, also when Execute
            // throws.
            using (var command = (IDelete) fdoConnection.CreateCommand(CommandType.CommandType_Delete))
            {
                command.SetFeatureClassName(GetTableClassName(table));
                if (condition != null)
                {
                    command.SetFilter(condition);
                }

                var result = command.Execute();

                if (autoCommit)
                {
                    autoTransaction.Commit();
                }

                return result;
            }
        }
        catch (OSGeo.FDO.Common.Exception fe)
        {
            throw new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "FDO delete command from " + table.Name + " - " + fe.Message, fdoBasedDbConnection.ProviderName, fe.Message, fe);
        }
        finally
        {
            if (autoCommit)
            {
                autoTransaction.Dispose();
            }
        }
    }

    /// <summary>
    /// Each parameter's Value must be an array; row i takes element i of every array, and the first
    /// array's length sets how many deletes run. Without parameters the condition runs once.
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
                allParams[i] = (System.Array)param[i].Value;
            }
        }

        long executed = 0;

        List<KeyValuePair<int, System.Exception>> exceptions = null;

        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            var tableName = GetTableClassName(table);
            // Built once; ResolveParameters fills it with each row's values inside the loop.
            var template = this.BuildConditionTemplate(condition, param);

            var fdoConnection = FdoConnection;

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

                var actCondition = param == null || param.Length == 0 ? condition : ResolveParameters(table, template, param);

                try
                {
                    using (var command = (IDelete)fdoConnection.CreateCommand(CommandType.CommandType_Delete))
                    {
                        command.SetFeatureClassName(tableName);
                        // The filter is set from the resolved actCondition, but whether one is set
                        // at all depends on the original condition being non-null.
                        if (condition != null)
                        {
                            command.SetFilter(actCondition);
                        }

                        executed += command.Execute();
                    }
                }
                catch (OSGeo.FDO.Common.Exception fe)
                {
                    var ex = new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "FDO delete command from " + table.Name + " - " + fe.Message, fdoBasedDbConnection.ProviderName, fe.Message, fe);
                    // HandleBulkException receives the loop index, execute flag and error list by
                    // reference and may change them, rather than the error leaving the loop here.
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
            }
        }
        finally
        {
            // Puts each full array back into its parameter's Value after the loop overwrote it
            // with single values.
            if (param != null)
            {
                for (int i = 0; i < param.Length; i++)
                {
                    param[i].Value = allParams[i];
                }
            }

            // Committed once after the loop, so rows that succeeded are kept even when other rows
            // failed.
            if (autoCommit)
            {
                autoTransaction.Commit();
                autoTransaction.Dispose();
            }
        }

        if (exceptions != null)
        {
            throw new BulkFeatureServiceWrapperException(exceptions);
        }

        return executed;
    }
}
