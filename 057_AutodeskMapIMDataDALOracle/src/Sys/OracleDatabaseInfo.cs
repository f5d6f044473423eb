/*
 * Answers Oracle-specific questions about the database behind one open Connection. It reports
 * which other sessions are logged into a schema, whether a user exists, which coordinate systems
 * the server offers, how large a value of each data type may be, and which server version runs.
 * Queries use the connection given to the constructor, except that the GetDatabaseVersion overload
 * taking a delegate runs its SQL through that delegate. ValidCoordinateSystems calls
 * GetDatabaseVersion to choose one of three SQL texts, then caches the rows it turns into
 * CoordinateSystemDetails. Values put into SQL text go through EscapeLiteral, while UserExists
 * uses a bind parameter.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Threading;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Oracle.Properties;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Delegates;

#endregion

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    /// <summary>
    ///   Provides information about the database.
    /// </summary>
    public class OracleDatabaseInfo : IDatabaseInfo
    {
        #region Constants

        /// <summary>
        ///   SQL to select all coordinate systems.
        /// </summary>
        private const string SelectCoordinateSystemsOracle_10 =
            @"select SRID, CS_NAME, WKTEXT, 2 DIMENSIONS, null WKTEXT2D from MDSYS.CS_SRS";

        /// <summary>
        ///   SQL to select all coordinate systems.
        /// </summary>
        private const string SelectCoordinateSystemsOracle_11 =
           @"select cr.SRID SRID, cr.COORD_REF_SYS_NAME CS_NAME, sr.WKTEXT WKTEXT, case when cr.COORD_REF_SYS_KIND in ('GEOGRAPHIC3D', 'COMPOUND') then 3 else 2 end DIMENSIONS, case when sr2d.SRID is null then null else sr2d.WKTEXT end WKTEXT2D from MDSYS.SDO_COORD_REF_SYS cr inner join MDSYS.CS_SRS sr on cr.SRID = sr.SRID left outer join MDSYS.SDO_COORD_REF_SYS cr2d on (cr.CMPD_HORIZ_SRID = cr2d.srid) left outer join MDSYS.CS_SRS sr2d on (cr.CMPD_HORIZ_SRID = sr2d.srid) where not cr.COORD_REF_SYS_KIND in ('VERTICAL')";

        /// <summary>
        ///   SQL to select all coordinate systems column for 3d.
        /// </summary>
        /// <remarks>
        ///   The 3D well-known text is used where available, otherwise the 2D one.
        /// </remarks>
        private const string SelectCoordinateSystemsOracle_11_2 =
            @"select cr.SRID SRID, cr.COORD_REF_SYS_NAME CS_NAME, case when sr.WKTEXT3D is null or sr.WKTEXT3D = 'none' then sr.WKTEXT else sr.WKTEXT3D end WKTEXT, case when cr.COORD_REF_SYS_KIND in ('GEOGRAPHIC3D', 'COMPOUND') then 3 else 2 end DIMENSIONS, case when sr2d.SRID is null then null else (case when sr2d.WKTEXT3D is null or sr2d.WKTEXT3D = 'none' then sr2d.WKTEXT else sr2d.WKTEXT3D end) end WKTEXT2D from MDSYS.SDO_COORD_REF_SYS cr inner join MDSYS.CS_SRS sr on cr.SRID = sr.SRID left outer join MDSYS.SDO_COORD_REF_SYS cr2d on (cr.CMPD_HORIZ_SRID = cr2d.srid) left outer join MDSYS.CS_SRS sr2d on (cr.CMPD_HORIZ_SRID = sr2d.srid) where not cr.COORD_REF_SYS_KIND in ('VERTICAL')";

        #endregion Constants

        #region Members

        /// <summary>
        ///   The connection.
        /// </summary>
        private readonly Connection connection;

        /// <summary>
        ///   This field contains Listing of available CS.
        /// </summary>
        private List<CoordinateSystemDetails> validCsDetails;

        #endregion Members

        #region Constructor

        /// <summary>
        /// The members that query the database use this connection. A null argument is rejected
        /// here, so they can use the field without a check.
        /// </summary>
        public OracleDatabaseInfo(
            [NotNull] Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
        }

        #endregion Constructor

        #region Implementation of IDatabaseInfo

        /// <summary>
        ///   Reads open connections and returns them as string collection in the form of user name, source, program and process.
        /// </summary>
        /// <remarks>
        ///   Don't return active connection of the passed identifier.
        /// </remarks>
        /// <param name="identifier">
        ///   The identifier.
        /// </param>
        /// <returns>
        ///   Collection of open connections of the given identifier.
        /// </returns>
        public ICollection<string> ReadOpenConnections(ConnectionIdentifier identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }
            // Only TableViewNotExistsException is caught. In that case the result is a single line
            // built from the ErrorReadingConnectedUsers resource and the exception message, not a
            // session list. Any other failure propagates, including the cast of a non-Oracle
            // identifier below.
            try
            {
                // Both stay empty when the lookup of the calling session returns no row, and are
                // then used as they are in the restriction below.
                string activeProcess = string.Empty;
                string activeMachine = string.Empty;

                // Reads PROCESS and MACHINE of the calling session itself, found through its own
                // SID, so that this session can be left out of the result.
                using (var command = new Command(
                    "select PROCESS, MACHINE from v$session where SID = sys_context('userenv','sid')",
                    this.connection))
                {
                    using (DataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Split process string at the ':' character, because it means a session initialization overhead due to pooled datasources.
                            activeProcess = reader.GetString(0);
                            activeMachine = reader.GetString(1);
                        }
                    }
                }
                // Builds the filter that marks the caller's process. Without a colon only the
                // exact value counts: "4711" gives PROCESS != '4711'. With a colon, everything up
                // to and including the first colon is a prefix: "4711:22" gives not PROCESS like
                // '4711:%', so every session sharing that prefix counts as the caller's.
                int colonIndex = activeProcess.IndexOf(':');
                string processRestriction;
                if (colonIndex == -1)
                {
                    processRestriction = string.Format("PROCESS != '{0}'", EscapeLiteral(activeProcess));
                }
                else
                {
                    processRestriction = string.Format(
                        "not PROCESS like '{0}%'",
                        EscapeLiteral(activeProcess.Substring(0, colonIndex + 1)));
                }

                // Results are collected by their display text with a string comparer, so sessions
                // that format to equal text are reported once.
                var ret = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.StringEqualityComparer.Instance);

                // A direct cast: an identifier of another kind throws InvalidCastException, which
                // the catch below does not handle.
                var oracleIdentifier = (ConnectionIdentifier.Oracle)identifier;

                    // Selects sessions whose schema matches the user name case-insensitively. A
                    // row is kept when its process lies outside the caller's filter or its machine
                    // differs, so only rows with the caller's process on the caller's machine are
                    // dropped. Every inserted value has its quotes doubled.
                    using (var command = new Command(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "select OSUSER, MACHINE, PROGRAM, PROCESS from v$session where upper(SCHEMANAME) = upper('{0}') and ({1} or MACHINE != '{2}')",
                            EscapeLiteral(oracleIdentifier.UserName),
                            processRestriction,
                            EscapeLiteral(activeMachine)),
                        this.connection))
                    {
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string osName = reader.GetString(0);
                                string machine = reader.GetString(1);
                                string program = reader.GetString(2);
                                string process = reader.GetString(3);

                                // Only the ToString text reaches the result, and it is formatted
                                // from the OS user and machine name alone. Program and process are
                                // read but not shown.
                                var conUser = new ConnectedUser(osName, machine, program, process);

                                ret.Put(conUser.ToString());
                            }
                        }
                    }
                return ret;
            }
            catch (TableViewNotExistsException ex)
            {
                return new[] {string.Format(Resources.ErrorReadingConnectedUsers, ex.Message)};
            }
        }

        /// <summary>
        ///   Checks whether an user already exists in the database.
        /// </summary>
        /// <param name="userIdentifier">
        ///   The connection identifier of the user.
        /// </param>
        /// <returns>
        ///   <see langword="true"/> if user exists;
        ///   <see langword="false"/> otherwise.
        /// </returns>
        public bool UserExists([NotNull] ConnectionIdentifier userIdentifier)
        {
            if (userIdentifier == null)
            {
                throw new ArgumentNullException("userIdentifier");
            }
            // Only Oracle identifiers are accepted; any other kind leads to
            // ArgumentOutOfRangeException rather than a cast error.
            ConnectionIdentifier.Oracle oracleIdentifier = userIdentifier as ConnectionIdentifier.Oracle;
            if (oracleIdentifier == null)
            {
                throw new ArgumentOutOfRangeException("userIdentifier");
            }

            // Both sides are compared upper-cased, and the name is passed as a bind parameter, so
            // it needs no quoting. A null or empty name is bound as an empty string.
            using (var command = new Command("SELECT 1 from all_users where upper(username) = :username", this.connection))
            {
                string userName = string.IsNullOrEmpty(oracleIdentifier.UserName) ? "" : oracleIdentifier.UserName.ToUpperInvariant();
                command.Parameters.Add(new DataParameter("username", DbDataType.String, userName, System.Data.ParameterDirection.Input));
                object value = command.ExecuteScalar();
                // Any non-null scalar, meaning a row came back, counts as an existing user.
                return value != null;
            }
        }

        /// <summary>
        ///   Gets a list of currently available Coordinate Systems defined by the upgrade script.
        /// </summary>
        public IEnumerable<CoordinateSystemDetails> ValidCoordinateSystems
        {
            get
            {
                // The list is built once and then cached. While the connection is closed nothing
                // is cached and an empty array is returned, so a later read on an open connection
                // still loads it.
                if (this.validCsDetails == null && this.connection.IsOpen)
                {
                    var oracleVersion = this.GetDatabaseVersion();
                    string selectCoordinateSystems;
                    // Picks the query by server version. With no version numbers or a major below
                    // 11, the Oracle 10 text is used; it reports every system as 2-dimensional
                    // with no horizontal WKT. Major 11 with a minor below 2, or with no minor,
                    // uses the 11 text. It derives 3 dimensions from a GEOGRAPHIC3D or COMPOUND
                    // kind, excludes vertical systems and joins the horizontal component's WKT.
                    // All other versions use the 11.2 text, which also prefers WKTEXT3D unless it
                    // is null or 'none'. For example, {10,2} gives 10, {11,1} gives 11, and {11,2}
                    // or {12} gives 11.2.
                    if (oracleVersion.VersionNumbers.Length < 1 || oracleVersion.VersionNumbers[0] < 11)
                    {
                        selectCoordinateSystems = SelectCoordinateSystemsOracle_10;
                    }
                    else
                    {
                        if (oracleVersion.VersionNumbers[0] == 11 && (oracleVersion.VersionNumbers.Length < 2 || oracleVersion.VersionNumbers[1] < 2))
                            selectCoordinateSystems = SelectCoordinateSystemsOracle_11;
                        else
                            selectCoordinateSystems = SelectCoordinateSystemsOracle_11_2;
                    }

                    var validList = new List<CoordinateSystemDetails>();
                    using (var command = new Command(selectCoordinateSystems, this.connection))
                    {
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                //Read the values out
                                if (!reader.IsDBNull(0) && !reader.IsDBNull(1) && !reader.IsDBNull(2) && !reader.IsDBNull(3))
                                {
                                    long epsg = reader.GetInt64(0);
                                    string name = reader.GetString(1);
                                    string wkt = reader.GetString(2);
                                    int dims = reader.GetInt32(3);
                                    string wkt2d = reader.GetString(4);

                                    // A WKT starting with COMPD_CS, in any case, is replaced by
                                    // the horizontal WKT from column 4. If that text is empty, the
                                    // check below drops the row.
                                    if (!string.IsNullOrEmpty(wkt) && wkt.StartsWith("COMPD_CS", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // compound systems are defined by their horizontal 2D coordinate system.
                                        wkt = wkt2d;
                                    }

                                    // If we have all the data then we can process the CS
                                    if (epsg > 0 && !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(wkt))
                                    {
                                        // We only process 2d and 3d coordinate systems
                                        if (dims == 2 || dims == 3)
                                        {
                                            // The length unit and the cartesian flag are evaluated lazily.
                                            var description = new OracleCsDescription(epsg, name, wkt, wkt2d);
                                            // A count of 2 maps to XY and 3 maps to XYZ. Rows with
                                            // any other count, an SRID of zero or below, or an
                                            // empty name or WKT never reach this point.
                                            CoordinateSystemDetails.SupportedDimensionality supDim = dims == 2
                                                ? CoordinateSystemDetails.SupportedDimensionality.XY
                                                : CoordinateSystemDetails.SupportedDimensionality.XYZ;
                                            // Each wrapper captures the description of its own
                                            // row, so the unit and the cartesian flag are read
                                            // from that description only on first use.
                                            validList.Add(
                                                new CoordinateSystemDetails(
                                                    description,
                                                    supDim,
                                                    new Autodesk.Map.IM.Tools.Delegates.Lazy<UnitDefinition>(() => description.LengthUnit),
                                                    new Autodesk.Map.IM.Tools.Delegates.Lazy<bool>(() => description.IsCarthesian)));
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The full fence keeps the writes that fill the list ahead of the assignment
                    // below. A thread that sees the non-null field therefore sees the finished
                    // list. Two threads may still both run the query, and the last assignment
                    // wins.
                    Thread.MemoryBarrier();

                    this.validCsDetails = validList;
                }
                // Returns the cached list, or an empty array when nothing was loaded, so the
                // result is never null.
                return (IEnumerable<CoordinateSystemDetails>)this.validCsDetails ?? new CoordinateSystemDetails[0];
            }
        }

        /// <summary>
        ///   Gets the maximum size for a value that this database can store.
        /// </summary>
        public long MaxAllowedSizeInBytes(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.NClob:
                case DataType.Clob:
                    return 4000;
                case DataType.NVarchar2:
                case DataType.Char:
                case DataType.Varchar2:
                    return 2000;
                case DataType.NChar:
                    return 10;
                case DataType.Raster:
                case DataType.Thumbnail:
                case DataType.Blob:
                case DataType.BFile:
                    // The L suffix makes the product a long. The value 4 * 1024 * 1024 * 1024 =
                    // 4294967296 lies outside the Int32 range, so as an int constant expression it
                    // would not compile.
                    return 4L * 1024 * 1024 * 1024;
                default:
                    // Types without a listed limit report Int64.MaxValue, meaning this method sets
                    // no bound for them.
                    return Int64.MaxValue;
            }
        }

        /// <summary>
        ///   Gets database version information.
        /// </summary>
        public OracleDatabaseVersion GetDatabaseVersion()
        {
            // Runs SQL on this instance's connection and copies each row into its own object array
            // sized by FieldCount. The rows therefore stay usable after the reader is disposed.
            Func<string, IEnumerable<object[]>> executeQueryFunc =
                delegate(string sql)
                {
                    var objs = new List<object[]>();

                    var command = new Command(sql, this.connection);
                    using (DataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var obj = new object[reader.FieldCount];
                            reader.GetValues(obj);
                            objs.Add(obj);
                        }
                    }
                    return objs;
                };

            // The banner parsing lives in the delegate-taking overload, so a caller can also
            // supply rows from another source through that public method.
            return this.GetDatabaseVersion(executeQueryFunc);
        }

        /// <summary>
        ///   Gets database version information.
        /// </summary>
        [DelegationMethod]
        IDatabaseVersion IDatabaseInfo.GetDatabaseVersion()
        {
            // Explicit interface member that forwards to the public method, whose return type is
            // the more specific OracleDatabaseVersion.
            return this.GetDatabaseVersion();
        }

        /// <summary>
        ///   Gets database version information.
        /// </summary>
        public OracleDatabaseVersion GetDatabaseVersion(
            Func<string, IEnumerable<object[]>> executeQuery)
        {
            if (executeQuery == null)
            {
                throw new ArgumentNullException("executeQuery");
            }

            // Query at least : V$VERSION.BANNER not empty
            string sql = "SELECT banner FROM v$version WHERE banner LIKE 'Oracle%'";

            // Takes the first row whose first column is non-null and formats, in the invariant
            // culture, to non-empty text; later rows are ignored. For example, given rows {null}
            // and {a banner}, the second row's banner becomes the version.
            foreach (object[] version in executeQuery.Invoke(sql))
            {
                object versionObj = version[0];
                if (versionObj != null)
                {
                    var value = string.Format(CultureInfo.InvariantCulture, "{0}", versionObj);
                    if (!string.IsNullOrEmpty(value))
                    {
                        return new OracleDatabaseVersion(value);
                    }
                }
            }
            // do not return null even if version not detect
            return new OracleDatabaseVersion("Oracle, unknown version.");
        }

        /// <summary>
        ///   Gets database version information.
        /// </summary>
        [DelegationMethod]
        IDatabaseVersion IDatabaseInfo.GetDatabaseVersion(
            Func<string, IEnumerable<object[]>> executeQuery)
        {
            // Explicit interface member that forwards to the public overload with the same
            // delegate.
            return this.GetDatabaseVersion(executeQuery);
        }

        #endregion

        #region Helpers

        /// <summary>
        ///   Escapes a value for use inside a quoted SQL string literal.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            // Doubles each single quote so that a quote inside the value stays part of the
            // surrounding '...' literal: O'Neil becomes O''Neil. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion Helpers

        #region Nested Types

        /// <summary>
        ///   Object wrapper class to a connected user.
        ///   Properties:
        ///   - OS User Name
        ///   - PC Machine Name
        ///   - Program
        ///   - Process
        /// </summary>
        private class ConnectedUser
        {
            #region Members

            private readonly string osName;
            private readonly string machine;
            private readonly string program;
            private readonly string process;

            #endregion Members

            #region Constructor

            /// <summary>
            /// Holds the four values of one v$session row exactly as they were read.
            /// </summary>
            internal ConnectedUser(string osName, string machine, string program, string process)
            {
                this.osName = osName;
                this.machine = machine;
                this.program = program;
                this.process = process;
            }

            #endregion Constructor

            #region Properties

            internal string OsName
            {
                get { return this.osName; }
            }

            internal string MachineName
            {
                get { return this.machine; }
            }

            internal string Program
            {
                get { return this.program; }
            }

            internal string Process
            {
                get { return this.process; }
            }

            #endregion Properties

            #region Methods

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                var user = obj as ConnectedUser;
                if (user == null)
                {
                    return false;
                }
                // Two instances are equal only when all four values match under string.Equals,
                // which compares ordinally and case-sensitively.
                return user.OsName.Equals(this.OsName)
                       && user.MachineName.Equals(MachineName)
                       && user.Program.Equals(Program)
                       && user.Process.Equals(Process);
            }

            public override int GetHashCode()
            {
                // XOR of the four hash codes. Instances that Equals treats as equal have equal
                // fields and so produce equal hashes.
                return OsName.GetHashCode()
                       ^ MachineName.GetHashCode()
                       ^ Program.GetHashCode()
                       ^ Process.GetHashCode();
            }

            public override string ToString()
            {
                // Only the OS user and machine name are passed to the ConnectedUserName format,
                // using the current culture. Two sessions of one user on one machine can therefore
                // give the same text.
                return string.Format(
                    CultureInfo.CurrentCulture,
                    Resources.ConnectedUserName,
                    OsName,
                    MachineName);
            }

            #endregion Methods
        }

        #endregion Nested Types
    }
}
