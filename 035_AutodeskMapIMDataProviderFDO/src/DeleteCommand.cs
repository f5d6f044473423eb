using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Delete;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    /// <summary>
    /// Deletes a table or a portion of a table.
    /// </summary>
    internal class DeleteCommand : IDeleteCommand
    {
        #region Fields
        /// <summary>
        /// Every operation is delegated to this deleter; the command itself only translates
        /// failures through the connection's factory.
        /// </summary>
        private readonly IFeatureServiceDeleter deleter;
        private readonly CommonConnection connection;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a delete command that uses the given deleter.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="deleter"></param>
        public DeleteCommand(CommonConnection connection, IFeatureServiceDeleter deleter)
        {
            this.connection = connection;
            this.deleter = deleter;
        }
        #endregion

        #region IDeleteCommand Members

        /// <summary>
        /// Checks if command can be executed.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public bool CanExecute(CommonTable table)
        {
            // Passed straight through, so exceptions from this check are not translated.
            return deleter.CanExecute(table);
        }

        /// <summary>
        /// Returns the number of rows affected.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="condition"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public long Execute(CommonTable table, string condition, ICollection<DataParameter> parameters)
        {
            try
            {
                return deleter.Execute(table, condition, parameters);
            }
            catch (System.Exception ex)
            {
                // The factory maps a low-level error to a specific database exception, or returns
                // null when it has no mapping.
                System.Exception specEx = connection.Identifier.Factory.GetSpecificException(ex, connection);
                if (specEx != null)
                {
                    throw specEx;
                }
                // No mapping: the bare throw rethrows the original exception with its stack trace
                // intact.
                throw;
            }
        }

        /// <summary>
        /// Returns the number of rows affected.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="condition"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public long ExecuteBulk(CommonTable table, string condition, ICollection<DataParameter> parameters)
        {
            try
            {
                // Same translation path as Execute, so callers can handle both delete modes the
                // same way.
                return deleter.ExecuteBulk(table, condition, parameters);
            }
            catch (System.Exception ex)
            {
                System.Exception specEx = connection.Identifier.Factory.GetSpecificException(ex, connection);
                if (specEx != null)
                {
                    throw specEx;
                }
                throw;
            }
        }

        #endregion
    }
}
