/*
 * Holds data files in memory so that FdoUtil can read, change and rewrite them. Read chooses the
 * shapefile reader or the SQLite reader by file extension, and both fill the same Classes list and
 * CoordSysWkt. Callers may replace feature geometries, but they must recompute each class's
 * GeometricTypes before Write or WriteSchema, because both output it as stored. Write rebuilds the
 * whole file inside one transaction. WriteSchema emits the XML that FdoUtil.ReadSchema parses back
 * into classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.Data.Sqlite;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// The features of one data file as the conversions handle them: one class per shapefile or per
    /// table of an SDF/SQLite file, with its attribute properties, its geometry and the coordinate
    /// system's WKT. SDF and SQLite files are SQLite databases in the provider's layout
    /// (spatial_ref_sys, geometry_columns, one table per class, WKB geometry); an SDF file records
    /// its format version as the database's user version.
    /// </summary>
    internal class FeatureStore
    {
        /// <summary>
        /// Reserved column name: ReadDatabase takes the geometry out of this column rather than
        /// treating it as a property, and Write always creates it as a BLOB.
        /// </summary>
        internal const string GeometryName = "Geometry";
        /// <summary>
        /// Reserved column name: ReadDatabase reads the feature id from this column, and Write
        /// makes it the INTEGER PRIMARY KEY.
        /// </summary>
        internal const string IdentityName = "FeatId";
        /// <summary>
        /// Written as the database's user_version for SDF output, where ReadVersion reads it back.
        /// </summary>
        internal const int SdfVersion = 3;

        // FDO geometric type flags
        internal const int PointType = 1;
        /// <summary>
        /// The flags combine by OR; for example, points and lines together give 1 | 2 = 3.
        /// </summary>
        internal const int CurveType = 2;
        internal const int SurfaceType = 4;

        /// <summary>
        /// Null when the source has no coordinate system; Write then stores an empty string.
        /// </summary>
        internal string CoordSysWkt;
        internal readonly List<StoreClass> Classes = new List<StoreClass>();

        internal class StoreProperty
        {
            internal string Name;
            /// <summary>
            /// Values read from a database are its uppercased declared column types, so other types
            /// such as BOOLEAN can also appear here.
            /// </summary>
            internal string SqlType; // TEXT, INTEGER, REAL
            /// <summary>
            /// The field width from the DBF file; it stays 0 for properties read from a database.
            /// </summary>
            internal int Length;
            /// <summary>
            /// When set, the column is written as BOOLEAN and described as xs:boolean, whatever
            /// SqlType holds.
            /// </summary>
            internal bool IsBoolean;
        }

        internal class StoreFeature
        {
            /// <summary>
            /// Written to the FeatId primary key, so ids must be unique within a class or the
            /// insert fails.
            /// </summary>
            internal long Id;
            /// <summary>
            /// Values line up by index with the class's Properties.
            /// </summary>
            internal object[] Values;
            internal Geometry Geometry;
        }

        internal class StoreClass
        {
            internal string Name;
            internal readonly List<StoreProperty> Properties = new List<StoreProperty>();
            internal readonly List<StoreFeature> Features = new List<StoreFeature>();
            /// <summary>
            /// OR of the type flags; the value goes unchanged into geometry_columns and the schema
            /// XML.
            /// </summary>
            internal int GeometricTypes;
        }

        /// <summary>
        /// A shapefile (by its .shp path) or an SDF/SQLite file.
        /// </summary>
        internal static FeatureStore Read(string path)
        {
            // The comparison ignores case; every other extension, .sqlite included, is opened as a
            // SQLite database.
            if (string.Equals(Path.GetExtension(path), ".shp", StringComparison.OrdinalIgnoreCase))
                return ReadShp(path);
            return ReadDatabase(path);
        }

        internal static FeatureStore ReadShp(string shpPath)
        {
            FeatureStore store = new FeatureStore();
            StoreClass cls = new StoreClass();
            // A shapefile holds one class, named after the file without its extension.
            cls.Name = Path.GetFileNameWithoutExtension(shpPath);
            store.Classes.Add(cls);
            using (var reader = Shapefile.OpenRead(shpPath))
            {
                // Projection text from the .prj file, trimmed; null when there is none.
                store.CoordSysWkt = string.IsNullOrEmpty(reader.Projection) ? null : reader.Projection.Trim();
                foreach (var field in reader.Fields)
                {
                    StoreProperty p = new StoreProperty { Name = field.Name, Length = field.Length };
                    switch (field.FieldType)
                    {
                        case DbfType.Numeric:
                            // A numeric field without decimals becomes INTEGER; one with decimals,
                            // such as N(10,2), becomes REAL.
                            p.SqlType = field.NumericScale == 0 ? "INTEGER" : "REAL";
                            break;
                        case DbfType.Float:
                            p.SqlType = "REAL";
                            break;
                        // Logical fields are stored as 0/1 integers but keep the boolean flag for
                        // Write and WriteSchema.
                        case DbfType.Logical:
                            p.SqlType = "INTEGER";
                            p.IsBoolean = true;
                            break;
                        default:
                            p.SqlType = "TEXT";
                            break;
                    }
                    cls.Properties.Add(p);
                }
                // Ids start at 1 and advance only for records that are kept, so deleted records
                // leave no gaps.
                long id = 1;
                while (reader.Read(out bool deleted))
                {
                    if (deleted)
                        continue;
                    StoreFeature f = new StoreFeature { Id = id++, Geometry = reader.Geometry, Values = new object[cls.Properties.Count] };
                    for (int i = 0; i < cls.Properties.Count; i++)
                        f.Values[i] = ToStoreValue(reader.Fields[i].Value, cls.Properties[i]);
                    cls.Features.Add(f);
                }
            }
            cls.GeometricTypes = GeometricTypesOf(cls.Features);
            return store;
        }

        private static object ToStoreValue(object value, StoreProperty p)
        {
            // Nulls stay null; Write turns them into DBNull.
            if (value == null)
                return null;
            // Booleans become 1 or 0 as longs, matching the INTEGER column.
            if (value is bool b)
                return b ? 1L : 0L;
            // Dates become "yyyy-MM-dd" text, which drops any time of day.
            if (value is DateTime d)
                return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (p.SqlType == "INTEGER")
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (p.SqlType == "REAL")
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            // Text is trimmed of trailing spaces, since DBF text fields are padded to their fixed
            // width.
            return Convert.ToString(value, CultureInfo.InvariantCulture).TrimEnd();
        }

        internal static SqliteConnection Open(string path, bool readOnly)
        {
            // With pooling off, the file is released as soon as the connection is disposed, so
            // Write can delete a file that was just read. ReadWriteCreate creates the file when it
            // is missing.
            var builder = new SqliteConnectionStringBuilder { DataSource = path, Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate, Pooling = false };
            SqliteConnection connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The format version an SDF file records; 0 for a SQLite file that records none.
        /// </summary>
        internal static int ReadVersion(string path)
        {
            using (SqliteConnection connection = Open(path, true))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "PRAGMA user_version";
                // SQLite reports 0 for a database whose user_version was never set.
                return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture);
            }
        }

        internal static FeatureStore ReadDatabase(string path)
        {
            // Checked first because a read-only open cannot create the file.
            if (!File.Exists(path))
                throw new FileNotFoundException(path);
            FeatureStore store = new FeatureStore();
            using (SqliteConnection connection = Open(path, true))
            {
                List<KeyValuePair<string, int>> tables = new List<KeyValuePair<string, int>>();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    // The LEFT JOIN keeps tables whose srid has no spatial_ref_sys row; their
                    // srtext is then null.
                    command.CommandText = "SELECT g.f_table_name, g.geometry_type, s.srtext FROM geometry_columns g LEFT JOIN spatial_ref_sys s ON s.srid = g.srid";
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A null geometry_type counts as 0, meaning no geometric types.
                            tables.Add(new KeyValuePair<string, int>(reader.GetString(0), reader.IsDBNull(1) ? 0 : reader.GetInt32(1)));
                            // The first non-empty WKT found is used for the whole store; WKTs of
                            // later tables are ignored.
                            if (store.CoordSysWkt == null && !reader.IsDBNull(2) && reader.GetString(2).Length > 0)
                                store.CoordSysWkt = reader.GetString(2);
                        }
                    }
                }
                WKBReader wkbReader = new WKBReader();
                foreach (var table in tables)
                {
                    StoreClass cls = new StoreClass { Name = table.Key, GeometricTypes = table.Value };
                    store.Classes.Add(cls);
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        // Quote escapes any double quotes in the table name.
                        command.CommandText = "SELECT * FROM " + Quote(cls.Name);
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            // Properties come from the reader's column metadata before any row is
                            // read, so each Values array is the right size.
                            DataTypesFromSchema(reader, cls);
                            while (reader.Read())
                            {
                                StoreFeature f = new StoreFeature { Values = new object[cls.Properties.Count] };
                                // p counts only attribute columns, in the same order
                                // DataTypesFromSchema used, which keeps Values aligned with
                                // Properties.
                                int p = 0;
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    string name = reader.GetName(i);
                                    // A table without a FeatId column leaves every Id at 0.
                                    if (name == IdentityName)
                                        f.Id = reader.GetInt64(i);
                                    else if (name == GeometryName)
                                        f.Geometry = reader.IsDBNull(i) ? null : wkbReader.Read((byte[])reader.GetValue(i));
                                    else
                                        f.Values[p++] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                                }
                                cls.Features.Add(f);
                            }
                        }
                    }
                }
            }
            return store;
        }

        private static void DataTypesFromSchema(SqliteDataReader reader, StoreClass cls)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (name == IdentityName || name == GeometryName)
                    continue;
                string type = reader.GetDataTypeName(i).ToUpperInvariant();
                // An empty declared type becomes TEXT; for example, a column declared "boolean"
                // becomes BOOLEAN and is flagged as boolean.
                cls.Properties.Add(new StoreProperty { Name = name, SqlType = type.Length == 0 ? "TEXT" : type, IsBoolean = type == "BOOLEAN" });
            }
        }

        /// <summary>
        /// Classifies by topological dimension, so multi-geometries count as their parts do; for
        /// example, a point feature and a polygon feature give 1 | 4 = 5, and no geometries give 0.
        /// </summary>
        internal static int GeometricTypesOf(IEnumerable<StoreFeature> features)
        {
            int types = 0;
            foreach (StoreFeature f in features)
            {
                if (f.Geometry == null)
                    continue;
                switch (f.Geometry.Dimension)
                {
                    case Dimension.Point: types |= PointType; break;
                    case Dimension.Curve: types |= CurveType; break;
                    case Dimension.Surface: types |= SurfaceType; break;
                }
            }
            return types;
        }

        /// <summary>
        /// Writes the store as a new file; an SDF file records its version.
        /// </summary>
        internal void Write(string path, bool sdf)
        {
            // The output is always built from scratch.
            if (File.Exists(path))
                File.Delete(path);
            using (SqliteConnection connection = Open(path, false))
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                Execute(connection, transaction, "CREATE TABLE spatial_ref_sys (srid INTEGER PRIMARY KEY, sr_name TEXT, srtext TEXT)");
                Execute(connection, transaction, "CREATE TABLE geometry_columns (f_table_name TEXT, f_geometry_column TEXT, geometry_type INTEGER, coord_dimension INTEGER, srid INTEGER, geometry_format TEXT)");
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    // The single spatial reference has srid 1, and every geometry_columns row
                    // below points to it.
                    command.CommandText = "INSERT INTO spatial_ref_sys (srid, sr_name, srtext) VALUES (1, 'Default', @wkt)";
                    // A null WKT is stored as an empty string, which ReadDatabase treats as no
                    // coordinate system.
                    command.Parameters.AddWithValue("@wkt", (object)CoordSysWkt ?? string.Empty);
                    command.ExecuteNonQuery();
                }
                WKBWriter wkbWriter = new WKBWriter();
                foreach (StoreClass cls in Classes)
                {
                    // The column order is id, the properties in list order, then geometry; the
                    // positional INSERT at 791 depends on this order.
                    StringBuilder create = new StringBuilder("CREATE TABLE " + Quote(cls.Name) + " (" + IdentityName + " INTEGER PRIMARY KEY");
                    foreach (StoreProperty p in cls.Properties)
                        create.Append(", " + Quote(p.Name) + " " + (p.IsBoolean ? "BOOLEAN" : p.SqlType));
                    create.Append(", " + GeometryName + " BLOB)");
                    Execute(connection, transaction, create.ToString());
                    using (SqliteCommand command = connection.CreateCommand())
                    {
                        command.Transaction = transaction;
                        // Each class is recorded with 2 coordinate dimensions, srid 1 and WKB
                        // format.
                        command.CommandText = "INSERT INTO geometry_columns VALUES (@table, @column, @type, 2, 1, 'WKB')";
                        command.Parameters.AddWithValue("@table", cls.Name);
                        command.Parameters.AddWithValue("@column", GeometryName);
                        command.Parameters.AddWithValue("@type", cls.GeometricTypes);
                        command.ExecuteNonQuery();
                    }
                    // The statement text is built once per class and reused for every feature.
                    StringBuilder insert = new StringBuilder("INSERT INTO " + Quote(cls.Name) + " VALUES (@id");
                    for (int i = 0; i < cls.Properties.Count; i++)
                        insert.Append(", @p" + i);
                    insert.Append(", @geometry)");
                    foreach (StoreFeature f in cls.Features)
                    {
                        using (SqliteCommand command = connection.CreateCommand())
                        {
                            command.Transaction = transaction;
                            command.CommandText = insert.ToString();
                            command.Parameters.AddWithValue("@id", f.Id);
                            for (int i = 0; i < cls.Properties.Count; i++)
                                command.Parameters.AddWithValue("@p" + i, f.Values[i] ?? DBNull.Value);
                            // A missing geometry is written as SQL NULL; any other geometry is
                            // written as WKB.
                            command.Parameters.AddWithValue("@geometry", f.Geometry == null ? (object)DBNull.Value : wkbWriter.Write(f.Geometry));
                            command.ExecuteNonQuery();
                        }
                    }
                }
                Execute(connection, transaction, "PRAGMA user_version = " + (sdf ? SdfVersion : 0).ToString(CultureInfo.InvariantCulture));
                transaction.Commit();
            }
        }

        private static void Execute(SqliteConnection connection, SqliteTransaction transaction, string sql)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.Transaction = transaction;
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static string Quote(string identifier)
        {
            // Embedded quotes are doubled, so a"b becomes "a""b".
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Writes the feature schema as the provider describes it: one schema "Default" whose
        /// feature classes carry an identity, the attribute properties and the geometry.
        /// </summary>
        internal void WriteSchema(string xmlPath)
        {
            const string xs = "http://www.w3.org/2001/XMLSchema";
            const string fdo = "http://fdo.osgeo.org/schemas";
            const string gml = "http://www.opengis.net/gml";
            // The last path segment, "Default", is the schema name that FdoUtil.SchemaName derives
            // from this namespace.
            const string target = "http://fdo.osgeo.org/schemas/feature/Default";
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter w = XmlWriter.Create(xmlPath, settings))
            {
                // The fdo:DataStore root wraps a single xs:schema.
                w.WriteStartElement("fdo", "DataStore", fdo);
                w.WriteAttributeString("xmlns", "xs", null, xs);
                w.WriteAttributeString("xmlns", "gml", null, gml);
                w.WriteStartElement("xs", "schema", xs);
                w.WriteAttributeString("targetNamespace", target);
                // Binds the "Default" prefix so that type references such as "Default:ParcelsType"
                // resolve to this schema.
                w.WriteAttributeString("xmlns", "Default", null, target);
                foreach (StoreClass cls in Classes)
                {
                    w.WriteStartElement("element", xs);
                    w.WriteAttributeString("name", cls.Name);
                    // ReadSchema strips the prefix to find the complexType written below with the
                    // same name.
                    w.WriteAttributeString("type", "Default:" + cls.Name + "Type");
                    w.WriteAttributeString("substitutionGroup", "gml:_Feature");
                    // The key's field names FeatId, which ReadSchema marks as the identity
                    // property.
                    w.WriteStartElement("key", xs);
                    w.WriteAttributeString("name", cls.Name + "Key");
                    w.WriteStartElement("selector", xs);
                    w.WriteAttributeString("xpath", ".//" + cls.Name);
                    w.WriteEndElement();
                    w.WriteStartElement("field", xs);
                    w.WriteAttributeString("xpath", IdentityName);
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();

                    w.WriteStartElement("complexType", xs);
                    w.WriteAttributeString("name", cls.Name + "Type");
                    // The geometryName attribute is what makes ReadSchema build a feature class
                    // instead of a plain class.
                    w.WriteAttributeString("geometryName", fdo, GeometryName);
                    w.WriteStartElement("complexContent", xs);
                    w.WriteStartElement("extension", xs);
                    w.WriteAttributeString("base", "gml:AbstractFeatureType");
                    w.WriteStartElement("sequence", xs);
                    w.WriteStartElement("element", xs);
                    w.WriteAttributeString("name", IdentityName);
                    w.WriteAttributeString("type", "xs:long");
                    w.WriteAttributeString("autogenerated", fdo, "true");
                    w.WriteEndElement();
                    w.WriteStartElement("element", xs);
                    w.WriteAttributeString("name", GeometryName);
                    w.WriteAttributeString("type", "gml:AbstractGeometryType");
                    // For example, flags 3 give "point curve"; flags 0 give an empty attribute.
                    w.WriteAttributeString("geometricTypes", fdo, GeometricTypesText(cls.GeometricTypes));
                    // Names the same "Default" spatial reference that Write inserts into
                    // spatial_ref_sys.
                    w.WriteAttributeString("srsName", fdo, "Default");
                    w.WriteEndElement();
                    foreach (StoreProperty p in cls.Properties)
                    {
                        w.WriteStartElement("element", xs);
                        w.WriteAttributeString("name", p.Name);
                        w.WriteAttributeString("minOccurs", "0");
                        // BOOLEAN becomes xs:boolean, INTEGER xs:long and REAL xs:double; every
                        // other SqlType becomes xs:string.
                        w.WriteAttributeString("type", p.IsBoolean ? "xs:boolean" : p.SqlType == "INTEGER" ? "xs:long" : p.SqlType == "REAL" ? "xs:double" : "xs:string");
                        w.WriteEndElement();
                    }
                    // Closes sequence, extension, complexContent and complexType, in that order.
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                // Closes xs:schema and then the fdo:DataStore root.
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        private static string GeometricTypesText(int types)
        {
            List<string> names = new List<string>();
            if ((types & PointType) != 0) names.Add("point");
            if ((types & CurveType) != 0) names.Add("curve");
            if ((types & SurfaceType) != 0) names.Add("surface");
            // Names are always listed in point, curve, surface order; 0 gives an empty string.
            return string.Join(" ", names.ToArray());
        }
    }
}
