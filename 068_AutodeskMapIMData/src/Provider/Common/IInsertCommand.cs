using System;
using Autodesk.Map.IM.Data.DAL.Schema.Common;

namespace Autodesk.Map.IM.Data.Provider.Common;

/// <summary>
/// Interface for commands performing insert operations.
/// </summary>
public interface IInsertCommand : IDisposable
{
    /// <summary>
    /// Determines if insert oparation can be executed on the given table.
    /// </summary>
    /// <param name="table">The table to insert into.</param>
    /// <returns>True if operation can be executed; otherwise false.</returns>
    bool CanExecute(CommonTable table);

    /// <summary>
    /// Prepares command for insert by building command text if needed.
    /// </summary>
    /// <param name="table">The table to insert into.</param>
    void PrepareInsert(CommonTable table);

    /// <summary>
    /// Executes insert operation on the given table for attributes with given names and values.
    /// </summary>
    /// <param name="table">The table to insert into.</param>
    /// <param name="attributes">The attributes to insert.</param>
    /// <param name="values">The values to insert.</param>
    /// <returns>Number of rows affected.</returns>
    long Execute(CommonTable table, DAL.Schema.IAttribute[] attributes, object[] values);

    /// <summary>
    /// Executes insert operation on the given table for attributes with given names and values.
    /// </summary>
    /// <param name="table">The table to insert into.</param>
    /// <param name="attributes">The attributes to insert.</param>
    /// <param name="values">The values to insert.</param>
    /// <returns>Number of rows affected.</returns>
    long ExecuteBulk(CommonTable table, DAL.Schema.IAttribute[] attributes, object[][] values);
}
