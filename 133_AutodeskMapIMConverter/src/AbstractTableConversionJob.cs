using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Abstract class holding information on a Tablename, its type, and all encapsulated TableConversionConflicts.
/// </summary>
public abstract class AbstractTableConversionJob
{
    /// <summary>
    ///     Describes the ERROR state
    /// </summary>
    public const string TABLE_STATE_ERROR = "ERROR";

    /// <summary>
    ///     Describes the READY state.
    /// </summary>
    public const string TABLE_STATE_READY = "READY";

    /// <summary>
    ///     Describes the CONVERTED state
    /// </summary>
    public const string TABLE_STATE_CONVERTED = "CONVERTED";

    /// <summary>
    ///     Array of all geometry column values for TB_CONVERTER
    /// </summary>
    public string[] TB_F_CLASS_TYPES = { "T", "P", "L", "O", "C", "D", "X" };

    /// <summary>
    ///     Holds the connection object.
    /// </summary>
    protected Connection conn;

    /// <summary>
    ///     Holds the source table name.
    /// </summary>
    protected string tName;

    /// <summary>
    ///     Holds the type of the table.
    /// </summary>
    protected TableType tType;

    /// <summary>
    ///     List of all geometry columns.
    /// </summary>
    private List<string> geomColumnNames;

    /// <summary>
    ///     Holds the primary geometry columns if none was previously selected. Might be null.
    /// </summary>
    protected string primGeomColumn;

    /// <summary>
    ///     Holds whether the primary geometry column contains geometries, not just empty informations
    /// </summary>
    protected bool primGeomColumnContainsGeometries;

    /// <summary>
    ///     A list of SRIDs occuring within the column
    /// </summary>
    private List<int?> listOfSRID;

    /// <summary>
    ///     List of all conversion conflicts for this table.
    /// </summary>
    private List<TableConversionConflict> conversionConflicts;

    /// <summary>
    ///     The underlying sql-statement for the Job.
    /// </summary>
    private string actionText;

    /// <summary>
    ///     Flag, so we can check if the conversion is done.
    /// </summary>
    private bool conversionSucceeded;

    /// <summary>
    ///     Gets the Connection.
    /// </summary>
    public Connection Connection => conn;

    /// <summary>
    ///     Gets the tablename of the currently parsed table.
    /// </summary>
    public string TableName => tName;

    /// <summary>
    ///     Gets or sets the type of the table.
    /// </summary>
    public TableType TableType
    {
        // Assigning this directly skips DetectTableType, unlike setting PrimaryGeomColumn, which
        // also recomputes the type.
        get => tType;
        set => tType = value;
    }

    /// <summary>
    ///     Gets a list of all geometry columns.
    /// </summary>
    public List<string> GeomColumns => geomColumnNames;

    /// <summary>
    ///     Sets or returns the selected geometry columns if there are multiple.
    /// </summary>
    public string PrimaryGeomColumn
    {
        get => primGeomColumn;
        // Order matters: TableType is detected from the candidate column first, and the column is
        // only stored when that type is known.
        set
        {
            // detect table type
            TableType = DetectTableType(value);

            // When detection gives Unknown, the column is cleared to null instead of keeping the
            // rejected value, and TableType stays Unknown.
            if (TableType == TableType.Unknown)
                primGeomColumn = null;
            else
                primGeomColumn = value;
        }
    }

    /// <summary>
    ///     Gets whether the primary geometry column contains geometries, not just empty informations
    /// </summary>
    public bool PrimaryGeomColumnContainsGeometries => primGeomColumnContainsGeometries;

    /// <summary>
    ///     Returns a List of SRIDs within the primary geometry columns
    /// </summary>
    public List<int?> SRIDs => listOfSRID;

    /// <summary>
    ///     Returns a List of Conflicts happened within the Job
    /// </summary>
    public List<TableConversionConflict> ConversionConflicts => conversionConflicts;

    /// <summary>
    ///     Some actiontext to be displayed to the user.
    /// </summary>
    public string ActionText
    {
        get => actionText;
        set => actionText = value;
    }

    /// <summary>
    ///     Reports whether the conversion was succeeded.
    /// </summary>
    public bool ConversionSucceeded
    {
        get => conversionSucceeded;
        set => conversionSucceeded = value;
    }

    /// <summary>
    ///     Generic constructor
    /// </summary>
    /// <param name="connection">The database connection used to retrieve table and feature class info.</param>
    /// <param name="tableName">The name of the table/feature class/domain table which is being analyzed.</param>
    protected AbstractTableConversionJob(Connection connection, string tableName)
    {
        conn = connection;
        // Table names are kept upper-case, so a lookup or comparison against TableName must use
        // upper-case text; a null tableName throws here.
        tName = tableName.ToUpper();
        // A new job starts with an Unknown type, no primary column, no action text, not succeeded,
        // and empty lists for geometry columns, SRIDs and conflicts.
        tType = TableType.Unknown;
        geomColumnNames = new List<string>();
        primGeomColumn = null;
        actionText = null;
        conversionSucceeded = false;

        conversionConflicts = new List<TableConversionConflict>();

        listOfSRID = new List<int?>();
    }

    /// <summary>
    ///     Clears and recreates all related TriggerNames
    /// </summary>
    public abstract void ClearAndAddTriggerNameConflicts();

    /// <summary>
    ///     Clears and adds multiple unique column name conflicts
    /// </summary>
    public abstract void ClearAndAddColumnNameConflicts();

    /// <summary>
    ///     Resolves all name conflicts related to this table.
    /// </summary>
    /// <param name="newTableName">The new table name for the selected table.</param>
    public abstract void RenameTable(string newTableName);

    /// <summary>
    ///     Using this method, the informations within the database and their TB_CONVERTER entries can be updated.
    /// </summary>
    public abstract void UpdateEntryInTB_CONVERTER();

    /// <summary>
    ///     Deletes this instance from the TB_CONVERTER.
    /// </summary>
    public abstract void DeleteFromTB_CONVERTER();

    /// <summary>
    ///     Returns true when still there are unresolved conflicts
    /// </summary>
    /// <returns>True when there are still unresolved conflicts</returns>
    public abstract bool HasUnresovedConflicts();

    /// <summary>
    ///     Detects the table type.
    /// </summary>
    /// <param name="geomColumnName">The name of the optional geometry column being analyzed.</param>
    /// <returns>The table type.</returns>
    protected abstract TableType DetectTableType(string geomColumnName);
}
