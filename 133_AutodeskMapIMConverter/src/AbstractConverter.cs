using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Converter;

/// <summary>
///     Abstract converter class.
/// </summary>
public abstract class AbstractConverter
{
    /// <summary>
    ///     Holds the connection object.
    /// </summary>
    protected Connection conn;

    /// <summary>
    ///     The current Topobase Connection.
    /// </summary>
    protected TBConnection tbConn;

    /// <summary>
    ///     Reference to the connection to the TB System connection object.
    /// </summary>
    protected SysConnection sysConnection;

    /// <summary>
    ///     Holds the corresponding conversion job for every table, so it can be canceled or resolved
    /// </summary>
    protected Dictionary<string, AbstractTableConversionJob> tableConversionJobDictionary;

    /// <summary>
    ///     Holds the entries of the TB_CONVERTER system table.
    /// </summary>
    protected ConverterState converterState;

    /// <summary>
    ///     The SRID for the primary geometry column.
    /// </summary>
    protected int? primSRID;

    /// <summary>
    ///     Gets the Connection that was passed in the constructor.
    /// </summary>
    public Connection Connection => conn;

    /// <summary>
    ///     Gets the TB Connection.
    /// </summary>
    public TBConnection TBConnection => tbConn;

    /// <summary>
    ///     Gets the TB system connection object.
    /// </summary>
    public SysConnection TbSysConnection => sysConnection;

    /// <summary>
    ///     Gets the dictionary of table conversion jobs.
    /// </summary>
    public IDictionary<string, AbstractTableConversionJob> TableConversionJobs => tableConversionJobDictionary;


    /// <summary>
    ///     Gets the state of the converter.
    /// </summary>
    public ConverterState State => converterState;

    /// <summary>
    ///     The SRID to be used for the primary geometry columns during conversion.
    /// </summary>
    public int? PrimarySRID
    {
        get => primSRID;
        // An SRID of 0 is stored as null, so callers only ever see null or a non-zero SRID;
        // setting 0 and setting null behave the same.
        set => primSRID = value is 0 ? null : value;
    }

    /// <summary>
    ///     Constructor for the AbstractConverter
    /// </summary>
    /// <param name="connection">The connection to connect to.</param>
    /// <param name="sysConn">The connection to TB sys.</param>
    protected AbstractConverter(Connection connection, SysConnection sysConn)
    {
        // Both connections are checked before any field is assigned, so a failed check leaves no
        // half-built converter.
        if (connection == null) throw new ArgumentNullException("connection");
        if (sysConn == null) throw new ArgumentNullException("sysConn");

        sysConnection = sysConn;
        conn = connection;
        // The TB connection starts null and is not set in this base class, so TBConnection may
        // return null until something else assigns tbConn.
        tbConn = null;
        // The job dictionary is always created, so TableConversionJobs is empty rather than null
        // before any analysis.
        tableConversionJobDictionary = new Dictionary<string, AbstractTableConversionJob>();

        // open connections if necessary.
        if (!conn.IsOpen) conn.Open();
    }

    /// <summary>
    ///     Analyzes the foreign Geodatabase, generates AbstractConversionConflicts.
    /// </summary>
    public abstract void AnalyzeSchema(IStatusDisplay display, params object[] parameters);

    /// <summary>
    ///     Translates the foreign schema into the TB schema.
    /// </summary>
    public abstract void ConvertSchema(IStatusDisplay display, params object[] parameters);

    /// <summary>
    ///     Method used to release conversion objects. Should be called after converter operations,
    ///     like analysis and conversion are complete.
    /// </summary>
    public abstract void CleanupConverterObjects();

    /// <summary>
    ///     Method to count how many tables are not marked as converted
    /// </summary>
    /// <returns>Returns the number of tables not marked as converted</returns>
    public abstract int CountUnconvertedTables();
}
