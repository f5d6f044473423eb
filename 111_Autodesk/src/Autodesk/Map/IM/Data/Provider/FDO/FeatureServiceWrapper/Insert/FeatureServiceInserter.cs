/*
 * Inserts features into a table through the feature service, keeping one
 * MgFeatureCommandCollection and the table's property types on the instance for reuse across
 * inserts. PrepareInsert creates the collection; ExecutePrepared and ExecuteBulk keep a single
 * MgInsertFeatures at index 0, building its property collection on the first insert and only
 * updating values afterwards, then run the collection and count inserted features with the
 * overridden UnpackReturnValue. Errors become FeatureServiceWrapperException; bulk runs collect
 * them per row and throw them together. Dispose releases the shared collection.
 */
using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Insert;

using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;

internal class FeatureServiceInserter : FeatureServiceCommand, IFeatureServiceInserter
{
    /// <summary>
    /// Shared across calls; when non-empty, element 0 is the insert command whose property values
    /// are overwritten for each new insert.
    /// </summary>
    private OSGeo.MisaLor.MgFeatureCommandCollection mgCommands;
    /// <summary>
    /// Cached from GetPropertyTypes on first use and never refreshed, so later calls for another
    /// table still see the first table's types.
    /// </summary>
    private Dictionary<string, int> propertyTypes;

    public FeatureServiceInserter(CommonConnection commonConnection, IFeatureServiceBasedDbConnection adoNetConnection)
        : base(commonConnection, adoNetConnection)
    {
    }

    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Releases the command collection and nulls it so PrepareInsert creates a new one if the
    /// instance is used again.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (mgCommands != null)
            {
                mgCommands.Dispose();
                mgCommands = null;
            }
        }
    }

    /// <summary>
    /// Creates the collection only when missing, so repeated calls keep the existing insert
    /// command.
    /// </summary>
    public void PrepareInsert(CommonTable table)
    {
        if (mgCommands == null)
        {
            mgCommands = new OSGeo.MisaLor.MgFeatureCommandCollection();
        }
    }

    /// <summary>
    /// Returns the number of features the insert reported. Property types are looked up with the
    /// feature source identifier, so they are fetched only after it is resolved.
    /// </summary>
    public long ExecutePrepared(CommonTable table, IAttribute[] attributes, object[] values)
    {
        if (mgCommands == null)
        {
            this.PrepareInsert(table);
        }

        OSGeo.MisaLor.MgResourceIdentifier idFeatSrc = null;
        OSGeo.MisaLor.MgPropertyCollection mgInsertProperties = null;
        OSGeo.MisaLor.MgPropertyCollection mgResultProperties = null;
        OSGeo.MisaLor.MgInsertFeatures mgInsert = null;

        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            OSGeo.MisaLor.MgFeatureService featureService = cmdFeatureService.FeatureService;
            idFeatSrc = GetFeatureSourceIdentifer(table);

            if (propertyTypes == null)
            {
                propertyTypes = GetPropertyTypes(idFeatSrc, table);
            }

            // The first insert builds the property collection from the attributes and values;
            // later inserts reuse command 0 and overwrite its values through UpdateSetProperties,
            // keeping the property layout of the first call.
            if (mgCommands.Count == 0)
            {
                mgInsertProperties = CreateProperties(propertyTypes, table, attributes, values);
                mgInsert = new OSGeo.MisaLor.MgInsertFeatures(GetTableClassName(table), mgInsertProperties);
                mgCommands.Add(mgInsert);
            }
            else
            {
                mgInsert = (OSGeo.MisaLor.MgInsertFeatures)mgCommands[0];
                mgInsertProperties = mgInsert.PropertyValues;
                UpdateSetProperties(propertyTypes, table, mgInsertProperties, attributes, values);
            }

            mgResultProperties = Execute(featureService, idFeatSrc, mgCommands);
            var result = UnpackReturnValue(mgResultProperties);

            // Committed only when both the insert and the count succeeded; the owned transaction
            // is disposed in finally either way.
            if (autoCommit)
            {
                autoTransaction.Commit();
            }

            return (long)result;
        }
        catch (OSGeo.MisaLor.MgFdoException fe)
        {
            throw new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "Feature Service insert command into " + table.Name + " - " + fe.Message, featureServiceBasedDbConnection.ProviderName, fe.Message, fe);
        }
        catch (OSGeo.MisaLor.MgException e)
        {
            throw new FeatureServiceWrapperException(0, "Feature Service insert command into " + table.Name + " - " + e.Message, featureServiceBasedDbConnection.ProviderName, e.Message, e);
        }
        finally
        {
            if (autoCommit)
            {
                autoTransaction.Dispose();
            }
            if (mgResultProperties != null)
            {
                mgResultProperties.Dispose();
            }
            if (mgInsert != null)
            {
                mgInsert.Dispose();
            }
            if (mgInsertProperties != null)
            {
                mgInsertProperties.Dispose();
            }

            if (null != idFeatSrc)
            {
                idFeatSrc.Dispose();
            }
        }
    }

    public long Execute(CommonTable table, IAttribute[] attributes, object[] values)
    {
        PrepareInsert(table);
        return ExecutePrepared(table, attributes, values);
    }

    /// <summary>
    /// Inserts one feature per row and returns the summed count. values is column-major: values[j]
    /// holds attribute j's value for every row and values[0].Length is the row count, so at least
    /// one column is required. Example: attributes A, B with values {{1, 2, 3}, {x, y, z}} give
    /// three inserts, the second with A = 2 and B = y.
    /// </summary>
    public long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values)
    {
        long executed = 0;

        List<KeyValuePair<int, System.Exception>> exceptions = null;
        OSGeo.MisaLor.MgResourceIdentifier idFeatSrc = null;
        OSGeo.MisaLor.MgPropertyCollection mgInsertProperties = null;
        OSGeo.MisaLor.MgInsertFeatures mgInsert = null;

        EnsureTransaction(out var autoTransaction, out var autoCommit);

        try
        {
            idFeatSrc = GetFeatureSourceIdentifer(table);
            if (mgCommands == null)
            {
                PrepareInsert(table);
            }

            if (propertyTypes == null)
            {
                propertyTypes = GetPropertyTypes(idFeatSrc, table);
            }

            var featureService = cmdFeatureService.FeatureService;
            bool execute = true;

            // One buffer is reused for every row and refilled from each column at row i before the
            // insert.
            var vals = new object[values.Length];
            for (int i = 0; i < values[0].Length; i++)
            {
                for (int j = 0; j < values.Length; j++)
                {
                    vals[j] = values[j][i];
                }

                OSGeo.MisaLor.MgPropertyCollection mgResultProperties = null;

                try
                {
                    // Row 0 creates or takes over the insert command and its properties; later
                    // rows only update the properties held since row 0.
                    if (i == 0)
                    {
                        if (mgCommands.Count == 0)
                        {
                            mgInsertProperties = CreateProperties(propertyTypes, table, attributes, vals);
                            mgInsert = new OSGeo.MisaLor.MgInsertFeatures(GetTableClassName(table), mgInsertProperties);
                            mgCommands.Add(mgInsert);
                        }
                        else
                        {
                            mgInsert = (OSGeo.MisaLor.MgInsertFeatures)mgCommands[0];
                            mgInsertProperties = mgInsert.PropertyValues;
                            UpdateSetProperties(propertyTypes, table, mgInsertProperties, attributes, vals);
                        }
                    }
                    else
                    {
                        UpdateSetProperties(propertyTypes, table, mgInsertProperties, attributes, vals);
                    }

                    mgResultProperties = Execute(featureService, idFeatSrc, mgCommands);
                    executed += UnpackReturnValue(mgResultProperties);
                }
                catch (OSGeo.MisaLor.MgFdoException fe)
                {
                    var ex = new FeatureServiceWrapperException(fe.GetNativeErrorCode(), "Feature Service insert command into " + table.Name + " - " + fe.Message, featureServiceBasedDbConnection.ProviderName, fe.Message, fe);
                    // A failed row goes to HandleBulkException instead of ending the loop here; it
                    // receives the index, execute flag and error list by reference and may change
                    // them.
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
                catch (OSGeo.MisaLor.MgException e)
                {
                    var ex = new FeatureServiceWrapperException(0, "Feature Service insert command into " + table.Name + " - " + e.Message, featureServiceBasedDbConnection.ProviderName, e.Message, e);
                    HandleBulkException(ref execute, ref i, ref exceptions, ex, table);
                }
                finally
                {
                    if (mgResultProperties != null)
                    {
                        mgResultProperties.Dispose();
                    }
                }
            }
        }
        finally
        {
            // The owned transaction is committed after the loop whether or not some rows failed,
            // so successful rows are kept.
            if (autoCommit)
            {
                autoTransaction.Commit();
                autoTransaction.Dispose();
            }

            if (mgInsert != null)
            {
                mgInsert.Dispose();
            }

            if (mgInsertProperties != null)
            {
                mgInsertProperties.Dispose();
            }

            if (null != idFeatSrc)
            {
                idFeatSrc.Dispose();
            }
        }

        if (exceptions != null)
        {
            throw new BulkFeatureServiceWrapperException(exceptions);
        }

        return executed;
    }

    /// <summary>
    /// Counts inserted features by reading each MgFeatureProperty's reader to the end; other
    /// properties add nothing. Example: one feature property whose reader yields one row returns 1.
    /// Every reader and item is disposed after use.
    /// </summary>
    protected override long UnpackReturnValue(OSGeo.MisaLor.MgPropertyCollection coll)
    {
        int retVal = 0;
        int count = coll.GetCount();
        for (int i = 0; i < count; i++)
        {
            var item = coll.GetItem(i);
            OSGeo.MisaLor.MgFeatureProperty featProp = item as OSGeo.MisaLor.MgFeatureProperty;
            if (featProp != null)
            {
                OSGeo.MisaLor.MgFeatureReader reader = featProp.Value;
                while (reader.ReadNext())
                {
                    retVal++;
                }

                reader.Close();
                reader.Dispose();
            }

            item.Dispose();
        }

        return retVal;
    }
}
