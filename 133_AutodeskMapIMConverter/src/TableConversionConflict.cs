using System;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     This base class represents a boilerplate code to resolve conflicts.
/// </summary>
public abstract class TableConversionConflict : AbstractConversionConflict
{
    /// <summary>
    ///     Holds the associated table name.
    /// </summary>
    public string TableName { get; }

    /// <summary>
    ///     Gets the associated table conversion job which represents the conversion of a table.
    /// </summary>
    public AbstractTableConversionJob TableConversionJob { get; }

    /// <summary>
    ///     Constructs an instance with some informations about a tablename and its conversion job.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="job">The table conversion job.</param>
    protected TableConversionConflict([NotNull] Connection connection, [NotNull] AbstractTableConversionJob job) :
        base(connection)
    {
        // The base constructor has already thrown on a null connection, so in practice only the
        // job check below can fail here.
        if (connection == null) throw new ArgumentNullException("connection");
        if (job == null) throw new ArgumentNullException("job");

        TableConversionJob = job;
        // The table name is copied once, so a later rename of the job is not reflected in
        // TableName; TableConversionJob.TableName gives the current name.
        TableName = job.TableName;
    }

    /// <summary>
    ///     Gets the formatted conversion exception message.
    /// </summary>
    public override string Message => FormatMessage();

    /// <summary>
    ///     Formats the message of the conflict.
    /// </summary>
    /// <returns>The formatted conflict message.</returns>
    protected abstract string FormatMessage();
}
