/*
 * Inserts features through an FDO connection with one IInsert command kept on the instance.
 * PrepareInsert creates it for the table's class name; each insert fills its property values on
 * first use or updates them afterwards, runs the command and counts the rows its reader returns.
 * Bulk inserts take column-major values, collect per-row FDO errors and throw them together after
 * committing the owned transaction.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Insert;

using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using OSGeo.FDO.Commands;
using OSGeo.FDO.Commands.Feature;

internal class StandaloneFeatureServiceInserter : StandaloneFeatureServiceCommand, IFeatureServiceInserter
{
    /// <summary>
    /// Created once by PrepareInsert and reused, so its feature class name stays that of the first
    /// table until Dispose clears it.
    /// </summary>
    private IInsert fdoInsert;

    public StandaloneFeatureServiceInserter(CommonConnection commonConnection, IFdoBasedDbConnection adoNetConnection)
        : base(commonConnection, adoNetConnection)
    {
    }

    public void Dispose()
    {
        Dispose(true);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // IInsert is cast to IDisposable to release the command; nulling the field lets
            // PrepareInsert build a new one.
            if (fdoInsert != null)
            {
                ((System.IDisposable)fdoInsert).Dispose();
                fdoInsert = null;
            }
        }
    }

    public void PrepareInsert(CommonTable table)
    {
        if (fdoInsert == null)
        {
            fdoInsert = (IInsert) FdoConnection.CreateCommand(CommandType.CommandType_Insert);
            fdoInsert.SetFeatureClassName(GetTableClassName(table));
        }
    }

    private long ExecutePrepared(CommonTable table, IAttribute[] attributes, object[] values)
    {
        if (fdoInsert == null)
        {
            PrepareInsert(table);
        }

        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            // An empty property collection marks the first insert on this command; afterwards
            // values are only updated in place.
            if (fdoInsert.PropertyValues.Count == 0)
            {
                CreateProperties(table, fdoInsert.PropertyValues, attributes, values);
            }
            else
            {
                UpdateSetProperties(table, fdoInsert.PropertyValues, attributes, values);
            }

            long result = 0;
            // Each row the reader returns counts as one inserted feature; the using block disposes
            // the reader after Close.
            using (var reader = fdoInsert.Execute())
            {
                while (reader.ReadNext())
                {
                    result++;
                }

                reader.Close();
            }

            if (autoCommit)
            {
                autoTransaction.Commit();
            }

            return result;
        }
        catch (OSGeo.FDO.Common.Exception fe)
        {
            throw new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "FDO insert command into " + table.Name + " - " + fe.Message, fdoBasedDbConnection.ProviderName, fe.Message, fe);
        }
        finally
        {
            if (autoCommit)
            {
                autoTransaction.Dispose();
            }
        }
    }

    public long Execute(CommonTable table, IAttribute[] attributes, object[] values)
    {
        PrepareInsert(table);
        return ExecutePrepared(table, attributes, values);
    }

    /// <summary>
    /// values[j] holds attribute j's values for every row and values[0].Length gives the row count.
    /// Example: two columns of three values each give three inserts, row 2 using values[0][2] and
    /// values[1][2].
    /// </summary>
    public long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values)
    {
        long executed = 0;

        List<KeyValuePair<int, System.Exception>> exceptions = null;

        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            if (fdoInsert == null)
            {
                PrepareInsert(table);
            }
            bool execute = true;

            var vals = new object[values.Length];
            for (int i = 0; i < values[0].Length; i++)
            {
                for (int j = 0; j < values.Length; j++)
                {
                    vals[j] = values[j][i];
                }

                try
                {
                    // Properties are created only for row 0 of a command that has none yet; every
                    // other row updates the existing ones.
                    if (i == 0 && fdoInsert.PropertyValues.Count == 0)
                    {
                        CreateProperties(table, fdoInsert.PropertyValues, attributes, vals);
                    }
                    else
                    {
                        UpdateSetProperties(table, fdoInsert.PropertyValues, attributes, vals);
                    }

                    using (var reader = fdoInsert.Execute())
                    {
                        while (reader.ReadNext())
                        {
                            executed++;
                        }

                        reader.Close();
                    }
                }
                catch (OSGeo.FDO.Common.Exception fe)
                {
                    var ex = new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "FDO insert command into " + table.Name + " - " + fe.Message, fdoBasedDbConnection.ProviderName, fe.Message, fe);
                    // The failure is recorded through HandleBulkException, which gets the loop
                    // index, execute flag and error list by reference, rather than leaving the
                    // loop here.
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
            }
        }
        finally
        {
            // Committed once after the loop, keeping the rows that succeeded even if others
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
