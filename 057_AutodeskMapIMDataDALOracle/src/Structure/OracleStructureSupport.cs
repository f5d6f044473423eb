/*
 * Runs the IStructureSupport operations as SQL on the connection's own schema, binding every value
 * as a parameter. Table and column names are upper-cased before they are bound, so they match the
 * names in Oracle's dictionary views. Sequence work is delegated to OracleSchemaInfo, which is
 * fetched again on each use. The replace operations delete first and then insert or create, and
 * the overloads without explicit values take the extent, dimension, tolerance and coordinate
 * system from the document's OracleSpatialSettings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.Oracle.Schema;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Structure
{
    /// <summary>
    /// Sequences, spatial meta data (USER_SDO_GEOM_METADATA), spatial indexes, coordinate systems
    /// (MDSYS.CS_SRS) and grants of an Oracle schema.
    /// </summary>
    public class OracleStructureSupport : IStructureSupport
    {
        /// <summary>
        /// user_objects lists only objects of the connected user, so a count above zero means this
        /// user owns the object.
        /// </summary>
        private const string SelectOwnObject = "select count(*) from user_objects where object_name = :name";
        /// <summary>
        /// The union merges privileges granted directly and through roles, and drops the exact
        /// duplicates.
        /// </summary>
        private const string SelectGrantedPrivileges =
            "select privilege from user_tab_privs where table_name = :name" +
            " union select privilege from role_tab_privs where table_name = :name";
        private const string DeleteSpatialMetaDataOfTable = "delete from user_sdo_geom_metadata where table_name = :tableName";
        private const string DeleteSpatialMetaDataOfColumn = "delete from user_sdo_geom_metadata where table_name = :tableName and column_name = :columnName";
        /// <summary>
        /// {0} receives the dimension text built by OracleSqlBuilder; the table, column and SRID
        /// are bound as parameters.
        /// </summary>
        private const string InsertSpatialMetaData = "insert into user_sdo_geom_metadata (table_name, column_name, diminfo, srid) values (:tableName, :columnName, {0}, :srid)";
        private const string SelectSpatialIndexes = "select index_name from user_sdo_index_info where table_name = :tableName and column_name = :columnName";
        /// <summary>
        /// Index, table and column names are formatted into the DDL text, because identifiers
        /// cannot be bound as parameters.
        /// </summary>
        private const string CreateSpatialIndex = "create index {0} on {1} ({2}) indextype is mdsys.spatial_index";
        private const string SelectCoordinateSystem = "select CS_NAME, WKTEXT from MDSYS.CS_SRS where SRID = :srid";
        private const string SelectSridByWkt = "select SRID from MDSYS.CS_SRS where WKTEXT = :wkt";
        private const string GrantSystemPrivileges = "grant create session, create table, create view, create sequence, create procedure, create trigger, create synonym, create type to \"{0}\"";
        private const string SpatialIndexSuffix = "_S";

        private readonly Connection connection;

        public OracleStructureSupport(Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            this.connection = connection;
        }

        /// <summary>
        /// A cast on every access; nothing here caches the schema info.
        /// </summary>
        private OracleSchemaInfo SchemaInfo
        {
            get { return (OracleSchemaInfo)connection.GetSchemaInfo(); }
        }

        /// <summary>
        /// The owner of an object holds every privilege on it; on another user's object only what was granted
        /// to this user or to one of its roles.
        /// </summary>
        public ICollection<PrivilegeType> GetPrivileges(string objectName)
        {
            if (objectName == null)
                throw new ArgumentNullException("objectName");

            // Upper-casing lets a call with "parcel" match the dictionary entry PARCEL.
            string name = objectName.ToUpperInvariant();
            using (Command command = new Command(SelectOwnObject, connection))
            {
                command.Parameters.Add(new DataParameter("name", DbDataType.String, name, ParameterDirection.Input));
                // An owner gets every value defined in PrivilegeType.
                if (Convert.ToInt64(command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0)
                    return (PrivilegeType[])Enum.GetValues(typeof(PrivilegeType));
            }

            var result = new List<PrivilegeType>();
            using (Command command = new Command(SelectGrantedPrivileges, connection))
            {
                command.Parameters.Add(new DataParameter("name", DbDataType.String, name, ParameterDirection.Input));
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PrivilegeType privilege;
                        // Privileges with no mapping, such as REFERENCES, are skipped, and a
                        // privilege mapped twice is added only once.
                        if (TryGetPrivilegeType(reader.GetString(0), out privilege) && !result.Contains(privilege))
                            result.Add(privilege);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps an Oracle object privilege ("SELECT", "INSERT", ...) to its <see cref="PrivilegeType"/>.
        /// </summary>
        internal static bool TryGetPrivilegeType(string privilege, out PrivilegeType privilegeType)
        {
            // Null is treated as an empty string and so returns false; the trim and upper-casing
            // let " select " match.
            switch ((privilege ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "SELECT": privilegeType = PrivilegeType.Select; return true;
                case "INSERT": privilegeType = PrivilegeType.Insert; return true;
                case "UPDATE": privilegeType = PrivilegeType.Update; return true;
                case "DELETE": privilegeType = PrivilegeType.Delete; return true;
                case "ALTER": privilegeType = PrivilegeType.Alter; return true;
                case "EXECUTE": privilegeType = PrivilegeType.Execute; return true;
                default: privilegeType = default(PrivilegeType); return false;
            }
        }

        [DelegationMethod]
        public void CreateSequence(string name, long value)
        {
            SchemaInfo.CreateSequence(name, value);
        }

        public void DropSequence(string name)
        {
            OracleSequence sequence;
            // Dropping a sequence that does not exist does nothing.
            if (SchemaInfo.TryGetSequence(name, out sequence))
                sequence.Drop();
        }

        public bool ExistsSequence(string name)
        {
            OracleSequence sequence;
            return SchemaInfo.TryGetSequence(name, out sequence);
        }

        public ICollection<string> GetSequenceNames()
        {
            return SchemaInfo.GetAllSequences().Select(sequence => sequence.Name).ToList();
        }

        [DelegationMethod]
        public long GetSequenceValueAndIncrement(string name)
        {
            // Goes straight to the connection rather than through the schema info.
            return OracleSequence.GetNextValueAndIncrement(connection, name);
        }

        /// <summary>
        /// The sequence starts again at <paramref name="minValue"/>.
        /// </summary>
        public void ResetSequence(string name, long minValue)
        {
            // Because dropping a missing sequence is a no-op, resetting an unknown name simply
            // creates it.
            DropSequence(name);
            CreateSequence(name, minValue);
        }

        public bool HasSpatialMetaData
        {
            get { return true; }
        }

        /// <summary>
        /// Uses the document's spatial settings: dimension, extent, coordinate system and tolerance.
        /// </summary>
        public void CreateOrReplaceSpatialMetaData(IAttribute attribute)
        {
            OracleSpatialSettings settings = connection.ReadDocumentSettings().OracleSpatialSettings;
            // GetExtent always supplies three pairs, so the settings' Dimension may be at most 3.
            CreateOrReplaceSpatialMetaData(attribute, settings.Dimension, GetExtent(settings), settings.CoordinateSystem, (decimal)settings.SpatialTolerance);
        }

        public void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, KeyValuePair<double, double>[] minMaxValues, ICsDescription coordinateSystem, decimal tolerance)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");
            if (minMaxValues == null)
                throw new ArgumentNullException("minMaxValues");
            // Fewer dimensions than pairs are allowed, and only the leading ones are used. For
            // example, 2 writes X and Y from the three-pair extent, while 4 throws.
            if (numberOfDimensions > minMaxValues.Length)
                throw new ArgumentOutOfRangeException("numberOfDimensions");

            DimensionalInfo[] dimensions = new DimensionalInfo[numberOfDimensions];
            for (int i = 0; i < numberOfDimensions; i++)
            {
                // Every dimension gets the same tolerance.
                dimensions[i] = new DimensionalInfo { Min = minMaxValues[i].Key, Max = minMaxValues[i].Value, Tolerance = tolerance };
            }
            // the dimensions are checked before anything is deleted
            string diminfo = OracleSqlBuilder.ConvertToString(dimensions);

            // Only this column's row is deleted, so the metadata of other geometry columns in the
            // same table stays.
            DropSpatialMetaData(attribute);
            using (Command command = new Command(string.Format(CultureInfo.InvariantCulture, InsertSpatialMetaData, diminfo), connection))
            {
                command.Parameters.Add(new DataParameter("tableName", DbDataType.String, attribute.Table.Name.ToUpperInvariant(), ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("columnName", DbDataType.String, attribute.Name.ToUpperInvariant(), ParameterDirection.Input));
                // A null coordinate system is stored as SRID NULL. A description found by neither
                // id nor WKT passes through GetSrid and is stored as -1.
                command.Parameters.Add(new DataParameter("srid", DbDataType.Int64, coordinateSystem == null ? (object)DBNull.Value : GetSrid(coordinateSystem), ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }

        public void CreateOrReplaceSpatialMetaData(IAttribute attribute, int numberOfDimensions, ICsDescription coordinateSystem, decimal tolerance)
        {
            OracleSpatialSettings settings = connection.ReadDocumentSettings().OracleSpatialSettings;
            // The dimension, tolerance and coordinate system come from the caller, and only the
            // extent comes from the document settings.
            CreateOrReplaceSpatialMetaData(attribute, numberOfDimensions, GetExtent(settings), coordinateSystem, tolerance);
        }

        private static KeyValuePair<double, double>[] GetExtent(OracleSpatialSettings settings)
        {
            // The pair at index i is dimension i: X, then Y, then Z.
            return new[]
            {
                new KeyValuePair<double, double>(settings.MinX, settings.MaxX),
                new KeyValuePair<double, double>(settings.MinY, settings.MaxY),
                new KeyValuePair<double, double>(settings.MinZ, settings.MaxZ)
            };
        }

        /// <summary>
        /// Removes the rows of every geometry column of the table in one statement.
        /// </summary>
        public void DropSpatialMetaData(ITable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            using (Command command = new Command(DeleteSpatialMetaDataOfTable, connection))
            {
                command.Parameters.Add(new DataParameter("tableName", DbDataType.String, table.Name.ToUpperInvariant(), ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }

        public void DropSpatialMetaData(IAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            using (Command command = new Command(DeleteSpatialMetaDataOfColumn, connection))
            {
                command.Parameters.Add(new DataParameter("tableName", DbDataType.String, attribute.Table.Name.ToUpperInvariant(), ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("columnName", DbDataType.String, attribute.Name.ToUpperInvariant(), ParameterDirection.Input));
                command.ExecuteNonQuery();
            }
        }

        public bool HasSpatialIndex(IAttribute attribute)
        {
            return GetSpatialIndexNames(attribute).Count != 0;
        }

        /// <summary>
        /// The index is named after its table with the suffix "_S".
        /// </summary>
        public void CreateOrReplaceSpatialIndex(IAttribute attribute)
        {
            // Dropping first removes any existing spatial index on the column, whatever its name.
            // For table PARCEL the new index is PARCEL_S.
            DropSpatialIndex(attribute);
            string tableName = attribute.Table.Name;
            string sql = string.Format(CultureInfo.InvariantCulture, CreateSpatialIndex, tableName + SpatialIndexSuffix, tableName, attribute.Name);
            using (Command command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public void DropSpatialIndex(IAttribute attribute)
        {
            foreach (string indexName in GetSpatialIndexNames(attribute))
            {
                // The names come from the dictionary exactly as stored, so they are quoted to keep
                // their case, with any embedded quote doubled.
                using (Command command = new Command("drop index \"" + indexName.Replace("\"", "\"\"") + "\"", connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns an empty list when the column has no spatial index, which HasSpatialIndex reads
        /// as false.
        /// </summary>
        private IList<string> GetSpatialIndexNames(IAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");

            var names = new List<string>();
            using (Command command = new Command(SelectSpatialIndexes, connection))
            {
                command.Parameters.Add(new DataParameter("tableName", DbDataType.String, attribute.Table.Name.ToUpperInvariant(), ParameterDirection.Input));
                command.Parameters.Add(new DataParameter("columnName", DbDataType.String, attribute.Name.ToUpperInvariant(), ParameterDirection.Input));
                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                }
            }
            return names;
        }

        /// <summary>
        /// Reads the coordinate system from MDSYS.CS_SRS; null when the database does not know the SRID.
        /// </summary>
        public ICsDescription GetCoordinateSystem(long srid)
        {
            using (Command command = new Command(SelectCoordinateSystem, connection))
            {
                command.Parameters.Add(new DataParameter("srid", DbDataType.Int64, srid, ParameterDirection.Input));
                using (DataReader reader = command.ExecuteReader())
                {
                    // No row for the SRID gives null rather than an exception.
                    if (!reader.Read())
                        return null;
                    // A NULL name or WKT becomes a null string in the description.
                    return new OracleCsDescription(srid, reader.IsDBNull(0) ? null : reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetString(1));
                }
            }
        }

        /// <summary>
        /// A description with an id is its SRID; one without is looked up by its WKT, and -1 when none matches.
        /// </summary>
        public long GetSrid(ICsDescription coordinateSystem)
        {
            if (coordinateSystem == null)
                throw new ArgumentNullException("coordinateSystem");

            // A positive id is returned without asking the database; zero or a negative id falls
            // through to the WKT lookup.
            if (coordinateSystem.Id > 0)
                return coordinateSystem.Id;

            using (Command command = new Command(SelectSridByWkt, connection))
            {
                // The WKT must equal the stored text exactly to match.
                command.Parameters.Add(new DataParameter("wkt", DbDataType.String, coordinateSystem.Wkt, ParameterDirection.Input));
                object srid = command.ExecuteScalar();
                // No row makes ExecuteScalar return null and a NULL SRID gives DBNull; both become
                // -1.
                return srid == null || srid == DBNull.Value ? -1 : Convert.ToInt64(srid, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The coordinate system of the SRID with its length unit and whether it is Cartesian, both read
        /// from its WKT when first asked; null when the database does not know the SRID.
        /// </summary>
        public CoordinateSystemDetails GetCoordinateSystemDetails(long srid)
        {
            // A null from GetCoordinateSystem makes the as-cast yield null, and the method then
            // returns null.
            var coordinateSystem = GetCoordinateSystem(srid) as OracleCsDescription;
            if (coordinateSystem == null)
                return null;

            // Declares support for XY and XYZ. The Lazy wrappers delay reading the unit and the
            // Cartesian flag from the WKT until they are first used.
            return new CoordinateSystemDetails(
                coordinateSystem, CoordinateSystemDetails.SupportedDimensionality.XY | CoordinateSystemDetails.SupportedDimensionality.XYZ,
                new Autodesk.Map.IM.Tools.Delegates.Lazy<UnitSupport.UnitDefinition>(() => coordinateSystem.LengthUnit),
                new Autodesk.Map.IM.Tools.Delegates.Lazy<bool>(() => coordinateSystem.IsCarthesian));
        }

        public bool SupportJobs()
        {
            return true;
        }

        /// <summary>
        /// The administrator grants this connection's user the system privileges a document needs.
        /// Without an administrator connection nothing is granted.
        /// </summary>
        public void CreateGrants(Connection dbaConnection)
        {
            if (dbaConnection == null)
                return;

            // The user name is upper-cased and its quotes doubled before it goes inside the quoted
            // identifier, so the grant targets the name as Oracle stores an unquoted user.
            string userName = ((ConnectionIdentifier.Oracle)connection.Identifier).UserName;
            // Runs on the administrator connection; this user's own connection is used only to
            // read its name.
            using (Command command = new Command(string.Format(CultureInfo.InvariantCulture, GrantSystemPrivileges, userName.ToUpperInvariant().Replace("\"", "\"\"")), dbaConnection))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
