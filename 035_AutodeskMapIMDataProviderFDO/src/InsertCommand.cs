/*
 * Wraps an IFeatureServiceInserter as an insert command, forwarding each call and turning failures
 * into the provider-specific exception the connection's factory supplies. Execute translates one
 * exception; ExecuteBulk also unpacks a bulk wrapper exception into a BulkStatementFailedException
 * keyed like the original. The command owns the inserter and disposes it.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Insert;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

using Autodesk.Map.IM.Data.DAL.Schema;

using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    internal class InsertCommand : IInsertCommand, IDisposable
    {
        public InsertCommand(CommonConnection connection, IFeatureServiceInserter inserter)
        {
            this.connection = connection;
            this.inserter = inserter;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            // The field is cleared after disposal so a second Dispose call does nothing.
            if (disposing && null != inserter)
            {
                inserter.Dispose();
                inserter = null;
            }
        }

        public Boolean CanExecute(CommonTable table)
        {
            return inserter.CanExecute(table);
        }

        public void PrepareInsert(CommonTable table)
        {
            inserter.PrepareInsert(table);
        }

        public Int64 Execute(CommonTable table, IAttribute[] attributes, Object[] values)
        {
            try
            {
                return inserter.Execute(table, attributes, values);
            }
            catch (System.Exception ex)
            {
                System.Exception translatedException = connection.Identifier.Factory.
                    GetSpecificException(ex, connection);

                // When the factory has no translation, a bare throw rethrows the original
                // exception with its stack trace intact.
                if (null != translatedException)
                { throw translatedException; }
                else
                { throw; }
            }
        }

        public Int64 ExecuteBulk(CommonTable table, IAttribute[] attributes, Object[][] values)
        {
            try
            {
                return inserter.ExecuteBulk(table, attributes, values);
            }
            catch (System.Exception ex)
            {
                // A bulk wrapper exception holds separate exceptions keyed by Int32; any other
                // exception takes the single-exception path below.
                BulkFeatureServiceWrapperException bfsw = ex as BulkFeatureServiceWrapperException;
                if (null != bfsw)
                {
                    // Modify the exception
                    BulkStatementFailedException bulkException =
                        new BulkStatementFailedException(bfsw)
                        {
                            BindSize = bfsw.Exceptions.Count
                        };

                    // BindSize is the number of collected exceptions, not the number of rows sent,
                    // and each translated exception keeps its original key.
                    foreach (KeyValuePair<Int32, System.Exception> kvp in bfsw.Exceptions)
                    {
                        System.Exception translatedException = connection.Identifier.Factory.
                            GetSpecificException(kvp.Value, connection);
                        // If any one exception cannot be translated, the bare throw rethrows the
                        // whole original bulk exception and the partly filled one is dropped.
                        if (null != translatedException)
                        { bulkException.Add(kvp.Key, translatedException); }
                        else
                        { throw; }
                    }

                    throw bulkException;
                }
                else
                {
                    System.Exception translatedException = connection.Identifier.Factory.
                        GetSpecificException(ex, connection);

                    if (null != translatedException)
                    { throw translatedException; }
                    else
                    { throw; }
                }
            }
        }

        private IFeatureServiceInserter inserter;
        private readonly CommonConnection connection;
    }
}
