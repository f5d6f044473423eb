/*
 * Answers database-level questions for a SQL Server connection. It lists other sessions on a
 * catalog from master.dbo.sysprocesses and checks a catalog name against sys.databases. It builds
 * the list of usable coordinate systems by merging the server's spatial_reference_systems with the
 * coordinate system factory, giving SRIDs to entries that lack one. It also parses the server's
 * version strings into a SqlServerDatabaseVersion. The coordinate system list is built once per
 * instance and then cached in validCsDetails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerDatabaseInfo : IDatabaseInfo
    {
        /// <summary>
        /// {0} is filled with the schema info's sys prefix; the second column keeps the authorized
        /// id only when the authority is EPSG, otherwise it is null.
        /// </summary>
        private const string readCoordinateSystems = "select spatial_reference_id, " +
                                                    "case when authority_name = 'EPSG' then authorized_spatial_reference_id else null end, " +
                                                    "well_known_text, unit_of_measure " +
                                                    "from {0}sys.spatial_reference_systems";

        private readonly Connection connection;

        /// <summary>
        /// Null until ValidCoordinateSystems is first read, then holds the finished list for the
        /// life of this instance.
        /// </summary>
        private List<CoordinateSystemDetails> validCsDetails;

        public SqlServerDatabaseInfo(Connection connection)
        {
            this.connection = connection;
        }

        #region IDatabaseInfo Member

        /// <summary>
        /// Returns one entry per distinct host and program pair of other processes on the
        /// identifier's catalog, excluding the calling host process and blank host names. An
        /// identifier that is not a SqlServer identifier makes the cast throw InvalidCastException.
        /// </summary>
        public ICollection<string> ReadOpenConnections(ConnectionIdentifier identifier)
        {
            if (identifier == null)
                throw new ArgumentNullException("identifier");
            string catalog = ((ConnectionIdentifier.SqlServer) identifier).InitialCatalog;
            ICollection<string> result = new List<string>();

            using (Command command =
                new Command(
                    "SELECT distinct hostname, program_name FROM master.dbo.sysprocesses WITH (nolock) WHERE DB_NAME(dbid) = :dbName AND hostprocess != HOST_ID() AND hostname != ''",
                    connection))
            {
                command.Parameters.Add(new DataParameter("dbName", DbDataType.String, catalog, System.Data.ParameterDirection.Input));

                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string hostname = null;
                        string applicationName = null;

                        // Trailing blanks are trimmed so a blank host name counts as empty below.
                        if (!reader.IsDBNull(0))
                            hostname = reader.GetString(0).TrimEnd();

                        if (string.IsNullOrEmpty(hostname))
                        {
                            // it seems that host name is not always available
                            // however connection was reported as concurrent, so add some message
                            result.Add(Resources.UnableToFindNameOfConcurrentConnection);
                            continue;
                        }

                        if (!reader.IsDBNull(1))
                            applicationName = reader.GetString(1).TrimEnd();

                        // For host "WS1" and program "App", the entry is "WS1: App"; without a
                        // program name, just "WS1".
                        if (string.IsNullOrEmpty(applicationName))
                            result.Add(hostname);
                        else
                            result.Add(string.Format("{0}: {1}", hostname, applicationName));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Despite its name, this only checks whether sys.databases has a row whose name equals the
        /// identifier's catalog; any row found gives true.
        /// </summary>
        public bool UserExists(ConnectionIdentifier userIdentifier)
        {
            ConnectionIdentifier.SqlServer sqlServerId = userIdentifier as ConnectionIdentifier.SqlServer;

            if (sqlServerId == null)
                throw new ArgumentException("Only SQLServer Identifier allowed", "userIdentifier");

            string catalog = sqlServerId.InitialCatalog;

            const string sql = "select database_id from sys.databases where name = :databaseName";

            using (Command command = new Command(sql, connection))
            {
                command.Parameters.Add(new DataParameter("databaseName", DbDataType.String, catalog, System.Data.ParameterDirection.Input));

                using (DataReader reader = command.ExecuteReader())
                {
                    return reader.Read();
                }
            }
        }

        /// <summary>
        /// Built in three passes: database rows become CsData entries, then factory systems refine
        /// entries with a matching EPSG code or add unmatched cartesian ones, and finally entries
        /// without an SRID get a free one from 100000 upward.
        /// </summary>
        public IEnumerable<CoordinateSystemDetails> ValidCoordinateSystems
        {
            get
            {
                if (validCsDetails == null)
                {
                    List<CsData> csDatas = new List<CsData>();
                    // Records every SRID already in use; its Put returns false for one seen
                    // before, which both drops duplicate database rows and drives the free SRID
                    // search.
                    Autodesk.Map.IM.Collections.Generic.HashSet<long> takenSrids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
                    // Lets the factory pass find the database entry for an EPSG code in one
                    // lookup.
                    HashMap<long, CsData> csdataOfEpsgId = new HashMap<long, CsData>();
                    SqlServerSchemaInfo sm = (SqlServerSchemaInfo)connection.GetSchemaInfo();

                    using (Command command = new Command(string.Format(readCoordinateSystems, sm.GetSysPrefix()), connection))
                    {
                        using (DataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows lacking an SRID or WKT, with SRID 0, with empty WKT, or
                                // repeating an SRID are skipped.
                                if (!reader.IsDBNull(0) && !reader.IsDBNull(2))
                                {
                                    int srid = reader.GetInt32(0);
                                    string wkt = reader.GetString(2);
                                    if (srid != 0 && !string.IsNullOrEmpty(wkt) && takenSrids.Put(srid))
                                    {
                                        int? epsgId = reader.IsDBNull(1) ? (int?)null : reader.GetInt32(1);
                                        string unit = reader.GetString(3);
                                        MeasuringUnit measuringUnit = GetMeasuringUnit(unit);
                                        // Name and cartesian flag are derived from the WKT text
                                        // here; a matching factory system may still replace the
                                        // name and unit.
                                        string name = GetName(wkt);
                                        bool isCarthesian = GetIsCarthesian(wkt);
                                        CsData csData = new CsData(srid, epsgId, measuringUnit, name, wkt, isCarthesian);
                                        csDatas.Add(csData);

                                        if (epsgId != null)
                                            csdataOfEpsgId.Put(epsgId.Value, csData);
                                    }
                                }
                            }
                        }
                    }

                    CoordinateSystemFactory factory = new CoordinateSystemFactory();

                    using (ICoordinateSystems cosys = factory.CoordinateSystems())
                    {
                        foreach (var coordinateSystem in cosys)
                        {
                            int? epsgCode = coordinateSystem.EpsgID;

                            CsData csData;
                            // A factory system whose EPSG code matches a database row only refines
                            // that row; no new entry is added for it.
                            if (epsgCode.HasValue && csdataOfEpsgId.TryGetValue(epsgCode.Value, out csData))
                            {
                                // name from factory is guaranted to be nonempty
                                csData.Name = coordinateSystem.Name;

                                MeasuringUnit unit = coordinateSystem.Unit;
                                // The factory unit replaces the database unit only when it is a
                                // known length unit, so a database unit survives an unsuitable
                                // factory one.
                                if (unit != MeasuringUnit.Unknown
                                    && UnitDefinitions.UnitDef(unit).UnitType == MeasuringUnitType.Length)
                                {
                                    // use factory only if its unit definition is suitable for coordinate system
                                    csData.Unit = coordinateSystem.Unit;
                                }
                            }
                            else if (coordinateSystem.IsCartesian)
                            {
                                int? oracleSrid = null;
                                int? oracleSridValue = coordinateSystem.OracleSRID;
                                // The factory's Oracle SRID is reused only if it is free;
                                // otherwise Srid stays null and a number is assigned in the last
                                // pass.
                                if (oracleSridValue.HasValue && takenSrids.Put(oracleSridValue.Value))
                                {
                                    oracleSrid = coordinateSystem.OracleSRID;
                                }

                                MeasuringUnit unit = coordinateSystem.Unit;
                                if (unit != MeasuringUnit.Unknown
                                    && UnitDefinitions.UnitDef(unit).UnitType != MeasuringUnitType.Length)
                                {
                                    // if known unit has not Length or Default unit type, use Default
                                    unit = MeasuringUnit.Unknown;
                                }

                                // No WKT is given here, so the last pass creates it from the
                                // factory by name when it is first needed.
                                csDatas.Add(new CsData(oracleSrid, unit, coordinateSystem.Name, true));
                            }
                        }
                    }

                    // Each call opens a fresh collection and creates the system from the given
                    // code, which is the entry's name here.
                    Func<string, string> getWkt = delegate(string code)
                        {
                            using (ICoordinateSystems cosys = factory.CoordinateSystems())
                            {
                                using (ICoordinateSystem csd = cosys.CreateFromCode(code))
                                    return csd.WKT;
                            }
                        };

                    // The maximal SRID in SQL Server is Int32.MaxValue
                    // However, this range is too big for automatically assigned SRIDs.
                    // We use a smaller part of the range in
                    // the hope that conflicts with given SRIDs (if any) will be fairly exotic.
                    const int sridStart = 100000;

                    List<CoordinateSystemDetails> result = new List<CoordinateSystemDetails>();

                    // Example: if 100000 is already taken and 100001 is free, Put fails for
                    // 100000, succeeds for 100001, the entry gets 100001, and lastUsedSrid becomes
                    // 100002 for the next one.
                    int lastUsedSrid = sridStart;
                    foreach (var csData in csDatas)
                    {
                        long? sridToUse = csData.Srid;

                        if (sridToUse == null)
                        {
                            // find some free srid
                            while (!takenSrids.Put(lastUsedSrid))
                                lastUsedSrid++;

                            // NOTE: No one is going to have 2^32 different coordinates systems,
                            // so functionality for overflow is left out now
                            sridToUse = lastUsedSrid++;
                        }

                        // Copied into a per-iteration local so each lambda below captures its own
                        // name rather than the loop variable.
                        string name = csData.Name;

                        // GetCached wraps the factory lookup so the WKT is built at most once per
                        // description, and only if Wkt is read.
                        if (string.IsNullOrEmpty(csData.Wkt))
                        {
                            // WKT is absent in database, we'll try to make up it

                            Autodesk.Map.IM.Tools.Delegates.Lazy<string> wkt =
                                new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => getWkt.Invoke(name)).GetCached();

                            SqlServerCsDescription csDescription = new SqlServerCsDescription(sridToUse.Value, name, wkt);
                            result.Add(new CoordinateSystemDetails(csDescription, csData.Unit, csData.IsCarthesian));
                        }
                        else
                        {
                            // Copied into a local so the lambda returns this entry's WKT string.
                            string wkt = csData.Wkt;
                            // WKT is present in database, so we lazily reuse it
                            SqlServerCsDescription csDescription = new SqlServerCsDescription(sridToUse.Value, name,
                                                                                               new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => wkt));
                            result.Add(new CoordinateSystemDetails(csDescription, csData.Unit, csData.IsCarthesian));
                        }
                    }

                    // The barrier makes the list fully written before it is published; two threads
                    // racing on first access may both build a list, and whichever assignment lands
                    // last is kept.
                    Thread.MemoryBarrier();
                    validCsDetails = result;
                }

                return validCsDetails;
            }
        }

        /// <summary>
        /// No size limit is reported for any data type.
        /// </summary>
        public long MaxAllowedSizeInBytes(DataType dataType)
        {
            return long.MaxValue;
        }

        /// <summary>
        /// Runs the version query on this connection, copying each row into an object array, and
        /// hands the rows to the parsing overload.
        /// </summary>
        public SqlServerDatabaseVersion GetDatabaseVersion()
        {
            return GetDatabaseVersion(delegate(string sql)
                {
                    List<object[]> result = new List<object[]>();
                    Command command = new Command(sql, connection);
                    using (DataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            object[] row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            result.Add(row);
                        }
                    }
                    return result;
                });
        }

        IDatabaseVersion IDatabaseInfo.GetDatabaseVersion()
        {
            return GetDatabaseVersion();
        }

        /// <summary>
        /// Only the first row is parsed, because the loop returns on its first pass; a query
        /// yielding no rows falls through to an unknown version result.
        /// </summary>
        public SqlServerDatabaseVersion GetDatabaseVersion(Func<string, IEnumerable<object[]>> executeQuery)
        {
            const string sql = "select @@version, convert(nvarchar(128), serverproperty('ProductLevel')), convert(nvarchar(128), serverproperty('Edition')), convert(nvarchar(128), serverproperty('ProductVersion'))";

            foreach (var line in executeQuery(sql))
            {
                string fullVersion = string.Format(CultureInfo.InvariantCulture, "{0}", line[0]);
                string edition = string.Format(CultureInfo.InvariantCulture, "{0}", line[1]);
                string level = string.Format(CultureInfo.InvariantCulture, "{0}", line[2]);
                string productVersion = string.Format(CultureInfo.InvariantCulture, "{0}", line[3]);

                // The search accepts the second column's text only as a whole word, with no letter
                // directly before or after it; position then marks the start of that word.
                int position = fullVersion.IndexOf(edition, StringComparison.OrdinalIgnoreCase);
                while (position != -1)
                {
                    char? nextCharacter = position > 0 ? fullVersion[position - 1] : (char?)null;
                    int endOfOccurrence = position + edition.Length;
                    char? prevCharacter = endOfOccurrence < fullVersion.Length ? fullVersion[endOfOccurrence] : (char?)null;
                    if ((nextCharacter == null || !char.IsLetter(nextCharacter.Value)) &&
                        (prevCharacter == null || !char.IsLetter(prevCharacter.Value)))
                        break;
                    position = fullVersion.IndexOf(edition, position + 1, StringComparison.Ordinal);
                }
                // Position 0 or -1 means no usable text before the match, so the short version is
                // sought next to the product version instead.
                if (position < 1)
                {
                    // Example: "Server 2008 - 10.0.1600.22" with product version "10.0.1600.22"
                    // steps back over the space, the dash and the next space, reads "2008", and
                    // since it parses as an integer position becomes 11.
                    int index = fullVersion.IndexOf(productVersion, StringComparison.OrdinalIgnoreCase);
                    if (index != -1)
                    {
                        // try extract word before productVersion or separatove by "-" or "(R2)" etc ...
                        index--;

                        // move to end of previous word (skip spases)
                        while (index > 0 && fullVersion[index] == ' ')
                            index--;

                        if (index > 0 && fullVersion[index] == '-')
                        {
                            // skip dash
                            index--;

                            // move to end of previous word (skip spaces)
                            while (index > 0 && fullVersion[index] == ' ')
                                index--;
                        }

                        // The word is read backwards up to the previous space; index ends at its
                        // first character and length counts its characters.
                        if (index > 0)
                        {
                            // read separate word

                            int length = 1;
                            while (index > 0 && fullVersion[index - 1] != ' ')
                            {
                                index--;
                                length++;
                            }

                            position = index;
                            string word = fullVersion.Substring(index, length);
                            int value;
                            // A numeric word stays inside the short version, while a non-numeric
                            // one such as "(R2)" becomes the edition with its brackets trimmed,
                            // and the short version ends before it.
                            if (int.TryParse(word, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                            {
                                // suppose that this is version number
                                position += length;
                            }
                            else
                            {
                                // trim brackets
                                edition = word;
                                edition = edition.Trim('\t', '\n', '\r', '(', ')', '[', ']', '{', '}', '<', '>');
                            }
                        }
                    }
                }
                string short_version;
                // Without a usable position the short version falls back to the fixed product
                // name.
                if (position < 1)
                {
                    short_version = "Microsoft SQL Server";
                }
                else
                {
                    short_version = fullVersion.Substring(0, position).Trim(' ', '\t', '\n', '\r', '(', ')', '[', ']', '{', '}', '<', '>');
                }

                // The result reads "short (edition) level - productVersion", for example "Server
                // 2008 (X) Y - 10.0.1600.22".
                string versionString = string.Format("{0} ({1}) {2} - {3}", short_version, edition, level, productVersion);

                return new SqlServerDatabaseVersion(versionString, short_version, productVersion);
            }

            return new SqlServerDatabaseVersion("Microsoft SQL Server, unknown version.", "Microsoft SQL Server",
                                                 "unknown");
        }

        IDatabaseVersion IDatabaseInfo.GetDatabaseVersion(Func<string, IEnumerable<object[]>> executeQuery)
        {
            return GetDatabaseVersion(executeQuery);
        }

        #endregion

        /// <summary>
        /// Text starting with PROJCS or LOCAL_CS counts as cartesian and GEOGCS as not; empty text
        /// or any other start also counts as cartesian.
        /// </summary>
        internal static bool GetIsCarthesian(string wkt)
        {
            if (string.IsNullOrEmpty(wkt))
                return true;

            if (wkt.StartsWith("PROJCS", StringComparison.OrdinalIgnoreCase)
               || wkt.StartsWith("LOCAL_CS", StringComparison.OrdinalIgnoreCase))
                return true;

            if (wkt.StartsWith("GEOGCS", StringComparison.OrdinalIgnoreCase))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the text between the first two double quotes, so 'PROJCS["Foo",...]' gives
        /// "Foo"; no quotes, a single quote mark or an empty name give an empty string.
        /// </summary>
        internal static string GetName(string wkt)
        {
            if (string.IsNullOrEmpty(wkt))
                return string.Empty;

            // The name of the coordinate system is the first argument in the WKT
            // Wkt = 'PROJCS["name",...]', though the Projection definition is using another syntax
            int first = wkt.IndexOf('"') + 1;
            if (first > 0)
            {
                int last = wkt.IndexOf('"', first);
                if (last > first)
                    return wkt.Substring(first, last - first);
            }
            return string.Empty;
        }

        /// <summary>
        /// Matching ignores case; "german legal metre", any unlisted name, and null or empty input
        /// all map to Unknown.
        /// </summary>
        private static MeasuringUnit GetMeasuringUnit(string unit)
        {
            if (string.IsNullOrEmpty(unit))
                return MeasuringUnit.Unknown;

            //see explanation for wkt unit of measurement
            //http://technet.microsoft.com/en-us/library/bb933965.aspx
            switch (unit.ToLowerInvariant())
            {
                case "clarke's foot": return MeasuringUnit.ClarkeFoot;
                case "foot": return MeasuringUnit.Foot;
                case "german legal metre": return MeasuringUnit.Unknown;
                case "indian foot": return MeasuringUnit.IndianFoot;
                case "metre": return MeasuringUnit.Meter;
                case "us survey foot": return MeasuringUnit.SurveyFoot;
                default: return MeasuringUnit.Unknown;
            }
        }

        /// <summary>
        /// Mutable working record for one coordinate system during the build. A null Srid means a
        /// number is assigned in the last pass, and a null Wkt means the WKT is built from the
        /// factory by name.
        /// </summary>
        private class CsData
        {
            public int? Srid;
            public int? EpsgId;
            public MeasuringUnit Unit;
            public string Name;
            public string Wkt;
            public bool IsCarthesian;

            public CsData(int srid, int? epsgId, MeasuringUnit unit, string name, string wkt, bool IsCarthesian)
            {
                Srid = srid;
                EpsgId = epsgId;
                Unit = unit;
                Name = name;
                Wkt = wkt;
                this.IsCarthesian = IsCarthesian;
            }

            /// <summary>
            /// Leaves EpsgId and Wkt at their defaults, which sends the entry down the factory WKT
            /// path later.
            /// </summary>
            public CsData(int? srid, MeasuringUnit unit, string name, bool IsCarthesian)
            {
                Srid = srid;
                Unit = unit;
                Name = name;
                this.IsCarthesian = true;
            }
        }
    }
}
