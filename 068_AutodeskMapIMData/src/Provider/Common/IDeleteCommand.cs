using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.Common;

/// <summary>
/// Interface for delete operations.
/// </summary>
public interface IDeleteCommand
{
    /// <summary>
    /// Determines if delete oparation can be executed on the given table.
    /// </summary>
    /// <param name="table">The table to delete from.</param>
    /// <returns>True if operation can be executed; otherwise false.</returns>
    bool CanExecute(CommonTable table);

    /// <summary>
    /// Executes delete operation on the given table on rows that meet specified conditions.
    /// </summary>
    /// <param name="table">The table to delete from.</param>
    /// <param name="condition">The where conitition.</param>
    /// <param name="parameters">Command parameters.</param>
    /// <returns>Number of rows affected.</returns>
    long Execute(CommonTable table, string condition, ICollection<DataParameter> parameters);

    /// <summary>
    /// Executes bulk delete operation on the given table on rows that meet specified conditions.
    /// </summary>
    /// <param name="table">The table to delete from.</param>
    /// <param name="condition">The where conitition.</param>
    /// <param name="parameters">Command parameters.</param>
    /// <returns>Number of rows affected.</returns>
    long ExecuteBulk(CommonTable table, string condition, ICollection<DataParameter> parameters);
}
