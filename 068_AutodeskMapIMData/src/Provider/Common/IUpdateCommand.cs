using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.Common;

/// <summary>
/// Interface for update commands.
/// </summary>
public interface IUpdateCommand
{
    /// <summary>
    /// Determines if update oparation can be executed on the given table.
    /// </summary>
    /// <param name="table">The table to update.</param>
    /// <returns>True if operation can be executed; otherwise false.</returns>
    bool CanExecute(CommonTable table);

    /// <summary>
    /// Executes update on the given table.
    /// </summary>
    /// <param name="table">The table to update.</param>
    /// <param name="attributes">The attribute to update.</param>
    /// <param name="values">The values to update.</param>
    /// <param name="condition">The where conition.</param>
    /// <param name="parameters">Command parameters.</param>
    /// <returns>Number of rows affected.</returns>
    long Execute(CommonTable table, IAttribute[] attributes, object[] values, string condition, ICollection<DataParameter> parameters);

    /// <summary>
    /// Executes bulk update on the given table.
    /// </summary>
    /// <param name="table">The table to update.</param>
    /// <param name="attributes">The attributes to update.</param>
    /// <param name="values">The values to update.</param>
    /// <param name="condition">The where conition.</param>
    /// <param name="parameters">Command parameters.</param>
    /// <returns>Number of rows affected.</returns>
    long ExecuteBulk(CommonTable table, IAttribute[] attributes, object[][] values, string condition, ICollection<DataParameter> parameters);
}
