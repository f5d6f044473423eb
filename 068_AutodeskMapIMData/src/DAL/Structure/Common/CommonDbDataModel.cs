using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Data.DAL.Structure.Common
{
    /// <summary>
    /// Provides a default implementation of IDbDataModel that contains no data model requirements or updates.
    /// </summary>
    public class CommonDbDataModel : IDbDataModel
    {
        /// <summary>
        /// Checks the data model compatibility with the current assembly.
        /// </summary>
        /// <returns>
        /// The value is always true when using this class.
        /// </returns>
        public virtual bool CheckDataModelCompatibility()
        {
            // Discards the message and returns the same result as the overload.
            return CheckDataModelCompatibility(out var _);
        }

        /// <summary>
        /// Checks the data model compatibility with the assembly. 
        /// </summary>
        /// <param name="errorMessage">The error message to be returned.</param>
        /// <returns>
        /// The value is always true when using this class.
        /// </returns>
        public virtual bool CheckDataModelCompatibility(out string errorMessage)
        {
            // This default has no data model requirements, so it always reports compatibility with
            // no message.
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Checks whether there are some updates to be performed. 
        /// </summary>
        /// <returns>
        /// The value is always false when using this class.
        /// </returns>
        public virtual bool HasPendingUpdates()
        {
            return HasPendingUpdates(out var _);
        }

        /// <summary>
        /// Checks whether there are some updates to be performed. 
        /// </summary>
        /// <param name="updates">List of <see cref="KeyValuePair{TKey,TValue}"/> containing name of the update and <see cref="Action{T1,T2}"/> to be performed.</param>
        /// <returns>
        /// The value is always false when using this class.
        /// </returns>
        public virtual bool HasPendingUpdates(out List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> updates)
        {
            // Returns an empty list rather than null, so callers can iterate without checking.
            updates = new List<KeyValuePair<string, Action<Connection, IStatusDisplay>>>();
            return false;
        }
    }
}
