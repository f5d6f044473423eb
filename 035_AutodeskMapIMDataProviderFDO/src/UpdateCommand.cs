/*
 * Wraps an IFeatureServiceUpdater as an update command, passing the condition and parameters
 * through unchanged and replacing failures with the exception the connection's factory translates
 * them into. Unlike InsertCommand it is not disposable and never disposes the updater it is given.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Update;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;

using Autodesk.Map.IM.Data.DAL.Schema;

using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    internal class UpdateCommand : IUpdateCommand
    {
        public UpdateCommand(CommonConnection connection, IFeatureServiceUpdater updater)
        {
            this.connection = connection;
            this.updater = updater;
        }

        public Boolean CanExecute(CommonTable table)
        {
            return updater.CanExecute(table);
        }

        public Int64 Execute(CommonTable table, IAttribute[] attributes, Object[] values,
            String condition, ICollection<DataParameter> parameters)
        {
            try
            {
                return updater.Execute(table, attributes, values, condition, parameters);
            }
            catch (System.Exception ex)
            {
                // A null translation leads to a bare throw, which keeps the updater's original
                // exception and stack trace.
                System.Exception translatedException = connection.Identifier.Factory.GetSpecificException(
                    ex, connection);

                if (null != translatedException)
                { throw translatedException; }
                else
                { throw; }
            }
        }

        public Int64 ExecuteBulk(CommonTable table, IAttribute[] attributes, Object[][] values,
            String condition, ICollection<DataParameter> parameters)
        {
            try
            {
                return updater.ExecuteBulk(table, attributes, values, condition, parameters);
            }
            catch (System.Exception ex)
            {
                // Only a bulk wrapper exception is split up; anything else is translated as one
                // exception.
                BulkFeatureServiceWrapperException bfsw = ex as BulkFeatureServiceWrapperException;
                if (null != bfsw)
                {
                    // Modify the exception
                    BulkStatementFailedException bulkException =
                        new BulkStatementFailedException(bfsw)
                        {
                            BindSize = bfsw.Exceptions.Count
                        };

                    // Each inner exception is translated and stored under its original Int32 key,
                    // while BindSize counts these exceptions rather than the rows in values.
                    foreach (KeyValuePair<Int32, System.Exception> kvp in bfsw.Exceptions)
                    {
                        System.Exception translatedException = connection.Identifier.Factory.
                            GetSpecificException(kvp.Value, connection);
                        // One untranslatable inner exception makes the catch rethrow the original
                        // bulk exception, discarding the translations already gathered.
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

        private readonly IFeatureServiceUpdater updater;
        private readonly CommonConnection connection;
    }
}
