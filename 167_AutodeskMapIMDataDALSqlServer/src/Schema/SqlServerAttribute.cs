/*
 * Describes one SQL Server column and turns its type into four forms: the SQL type text, a .NET
 * type, a provider DbDataType and a Topobase DataType. The source is either the catalog's type
 * name and sizes or an abstract Topobase type given through the API. The default is kept as
 * trimmed SQL expression text and parsed into a typed value on the first GetDefaultValue call,
 * then cached. Alter and Drop gather DDL statements in a fixed order, run them through
 * ExecuteNonQueries (in one transaction when there is more than one) and then reset the owning
 * table. Attributes built without a table act only as templates, and the table-bound operations
 * throw InvalidOperationException for them. Spatial metadata is read from the table on first use
 * and cached per instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data.Provider;

using DbDataType = Autodesk.Map.IM.Data.Provider.DbDataType;
using TopobaseType = Autodesk.Map.IM.Data.DataType;
using SuppressMessageAttribute = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.SqlServer.Query;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Delegates;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
  /// <summary>
  /// Represents an attribute in a SQL Server database.
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("Attribute: {Table.Name,nq}.{Name,nq}, Type = {TopobaseDataType}")]
  public class SqlServerAttribute : IAttribute
  {
    /// <summary>
    /// Contains spatial meta data of a SQL Server attribute (column).
    /// </summary>
    public class SqlServerSpatialMetaData
    {
      /// <summary>
      /// Holds information about the absence of spatial meta data.
      /// </summary>
      public static readonly SqlServerSpatialMetaData NoSpatialMetaData = new SqlServerSpatialMetaData();

      /// <summary>
      /// Number of dimensions for the geometry objects stored in this attribute.
      /// </summary>
      public readonly int? NumberOfDimensions;

      /// <summary>
      /// Coordinate system in which the geometry objects stored in this attribute are expressed.
      /// </summary>
      public readonly ICsDescription CoordinateSystem;

      /// <summary>
      /// Tolerance for the geometry objects stored in this attribute.
      /// </summary>
      public readonly decimal? Tolerance;

      /// <summary>
      /// Fills all three values, so a null in any of them can only come from the private
      /// constructor below.
      /// </summary>
      public SqlServerSpatialMetaData(int numberOfDimensions, ICsDescription coordinateSystem, decimal tolerance)
      {
        this.NumberOfDimensions = numberOfDimensions;
        this.CoordinateSystem = coordinateSystem;
        this.Tolerance = tolerance;
      }
      /// <summary>
      /// Leaves every field null. Within this nested class only the NoSpatialMetaData sentinel uses
      /// it, so all-null values mean "no spatial metadata".
      /// </summary>
      private SqlServerSpatialMetaData()
      {
      }
    }

    /// <summary>
    /// Owning table. It is null for attributes made by the API constructors, which then serve only
    /// as templates: Position returns -1, and Alter, Drop and ToSqlString throw
    /// InvalidOperationException.
    /// </summary>
    private readonly SqlServerTable table;
    /// <summary>
    /// Catalog column id, bound as the :columnId parameter of the constraint queries. It stays 0
    /// for API-built attributes and is carried over by the copy constructor.
    /// </summary>
    private readonly int columnId;
    private readonly string name;
    private readonly bool nullable;
    private readonly bool isIdentity;
    /// <summary>
    /// SQL type text in lower case, with any length or precision suffix, e.g. "varchar(50)" or
    /// "decimal(10,2)". Alter writes it verbatim into "alter column" and compares it ordinally to
    /// decide whether the type changed, so both mapping methods must produce the same spelling for
    /// the same type.
    /// </summary>
    private string dataType;
    private Type dotNetType;
    private DbDataType dbDataType;
    private DataType topobaseDataType;
    private int? precision;
    private int? scale;
    /// <summary>
    /// Length in the unit held by sizeUnit, bytes or characters; for datetime2, datetimeoffset and
    /// the API TimeStamp case it holds the fractional-second digits instead.
    /// </summary>
    private int? size;
    private AttributeLengthUnit? sizeUnit;
    /// <summary>
    /// Default as SQL text, with whitespace and outer parentheses stripped; null when the column
    /// has no default or the value constructor was used.
    /// </summary>
    private string defaultExpression;
    /// <summary>
    /// Typed default, filled lazily from defaultExpression by GetDefaultValue or given directly by
    /// the value constructor.
    /// </summary>
    private object defaultValue;
    /// <summary>
    /// True once defaultValue is final. It is set even when parsing fails, so a failure is logged
    /// only once and later calls return the cached null.
    /// </summary>
    private bool defaultValueParsed;
    /// <summary>
    /// Cache for the SpatialMetaData getter; null means not read yet.
    /// </summary>
    private SqlServerSpatialMetaData spatialMetaData;

    /* MSSQL 2000/2005
     *    When queering view from Mssql 2000 or 2005 we got error:
     *    "Arithmetic overflow error converting numeric to data type numeric." Exception
     *    we changed precision from 38 to 28
     *    also, we have to observe that old Mssql alloved for precision max=38,
     *    but when you try to create table (committed) with such type, you
     *    got the above error. So we set 28 instead of 38
     */
    private const int MssqlDecimalVarcharMax = 28;
    /// <summary>
    /// Names matching the :objectId and :columnId placeholders in the three constraint queries
    /// below.
    /// </summary>
    private const string parameterObjectId = "objectId";
    private const string parameterColumnId = "columnId";
    /// <summary>
    /// Names of foreign keys that use this column. {0} receives the table's sys prefix in Drop;
    /// distinct collapses a key that matches through several rows into one name.
    /// </summary>
    private const string selectForeignConstraints =
      @"select distinct f.name 
from {0}sys.foreign_keys f 
inner join {0}sys.foreign_key_columns k on (f.object_id = k.constraint_object_id) 
inner join {0}sys.columns c on (c.object_id = f.parent_object_id and c.column_id = k.constraint_column_id) 
where f.parent_object_id = :objectId 
and c.column_id = :columnId";
    /// <summary>
    /// Names of check constraints that depend on this column through sys.sql_dependencies; {0} is
    /// the same sys prefix.
    /// </summary>
    private const string selectCheckConstraints = 
      @"select distinct co.name 
from {0}sys.check_constraints co 
inner join {0}sys.sql_dependencies d on (co.object_id = d.object_id) 
inner join {0}sys.columns c on (d.referenced_major_id = c.object_id and d.referenced_minor_id = c.column_id) 
where d.referenced_major_id = :objectId 
and c.column_id = :columnId";
    /// <summary>
    /// Name of the default constraint on this column. It has no {0} placeholder, so string.Format
    /// in Drop leaves it unchanged and BuildDropDefaultStatement can use it as is.
    /// </summary>
    private const string selectDefaultConstraints = 
      @"select co.name 
from sys.default_constraints co 
where parent_object_id =  :objectId 
and parent_column_id = :columnId";

    /// <summary>
    /// Builds an attribute from catalog metadata. The type mapping runs first and the default text
    /// is only trimmed here; it is parsed into a typed value on demand.
    /// </summary>
    internal SqlServerAttribute(SqlServerTable table,
      int columnId, string name, string dataType, int? precision, int? scale, int? size,
      bool nullable, bool isIdentity, string dataDefault)
    {
      this.table=table;
      this.columnId=columnId;
      this.name = name;
      this.nullable=nullable;
      this.isIdentity = isIdentity;

      this.SetDataTypesFromMetaData(dataType, precision, scale, size);
      this.SetDefaultExpression(dataDefault);
    }

    /// <summary>
    /// API constructor with a ready default value. The value is stored as is and marked parsed, so
    /// GetDefaultValue returns it without looking at an expression, and Default stays null. No
    /// table is set.
    /// </summary>
    internal SqlServerAttribute(string name, bool nullable,
      DataType dataType, bool useGeography,
      int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit,
      object defaultValue)
    {
      // A null name throws at once, because Position, Alter and rename all compare names.
      if (name == null) throw new ArgumentNullException("name");
      this.name = name;
      this.nullable = nullable;
      this.defaultValue = defaultValue;
      defaultValueParsed = true;
      this.SetDataTypeFromApi(dataType, useGeography, precision, scale, size, sizeUnit);
    }

    /// <summary>
    /// API constructor with a default given as SQL text. The text is trimmed like catalog defaults
    /// and parsed into a value only when GetDefaultValue is called.
    /// </summary>
    internal SqlServerAttribute(string name, bool nullable,
      DataType dataType, bool useGeography,
      int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit,
      string defaultExpression)
    {
      if (name == null) throw new ArgumentNullException("name");
      this.name = name;
      this.nullable = nullable;
      this.SetDataTypeFromApi(dataType, useGeography, precision, scale, size, sizeUnit);
      this.SetDefaultExpression(defaultExpression);
    }

    /// <summary>
    /// Copies a template into another table. Every field except spatialMetaData is taken over, so
    /// the new instance reads its spatial metadata through its own table on first access.
    /// </summary>
    internal SqlServerAttribute(SqlServerTable table, SqlServerAttribute template)
    {
      this.table=table;
      this.columnId = template.columnId;
      this.name=template.Name;
      this.nullable = template.nullable;
      this.isIdentity = template.isIdentity;
      this.dataType = template.dataType;
      this.dotNetType = template.dotNetType;
      this.dbDataType = template.dbDataType;
      this.topobaseDataType = template.topobaseDataType;
      this.precision = template.precision;
      this.scale = template.scale;
      this.size = template.size;
      this.sizeUnit = template.sizeUnit;
      this.defaultExpression = template.defaultExpression;
      this.defaultValue = template.defaultValue;
      this.defaultValueParsed = template.defaultValueParsed;
    }
    
    /// <summary>
    /// Maps a catalog type name to the four type forms. Cases that do not assign precision, scale
    /// or size leave those fields null, since only the metadata constructor calls this. sizeUnit
    /// starts as Byte and is switched to Character only for nchar, ntext and nvarchar.
    /// </summary>
    private void SetDataTypesFromMetaData(string type, int? precision, int? scale, int? size)
    {
      // Lower-casing makes the switch independent of how the catalog spells the name; types
      // without a suffix, e.g. "int", keep this text as their dataType.
      string originalTypeLC = type.ToLowerInvariant();

      this.dataType = originalTypeLC;
      this.sizeUnit = AttributeLengthUnit.Byte;
        switch (originalTypeLC)
        {
          case "bigint":
            this.dotNetType = typeof(long);
            this.dbDataType = DbDataType.Int64;
            this.topobaseDataType = TopobaseType.Long;
            // The precisions 4, 9 and 18 given to smallint, int and bigint match the thresholds in
            // the API Long case. A read bigint (precision 18, scale 0) therefore maps back to
            // "bigint" when Alter rebuilds it from its Topobase type, and no type change is
            // detected.
            this.precision = 18;
            this.scale = 0;
            break;
          case "binary":
            // Keeps the length in the type text, e.g. size 16 gives "binary(16)".
            this.dataType = string.Format(CultureInfo.InvariantCulture, "{0}({1})", originalTypeLC, size);
            this.dotNetType = typeof(byte[]);
            this.dbDataType = DbDataType.BLOB;
            this.topobaseDataType = TopobaseType.Blob;
            this.precision = null;
            this.scale = null;
            this.size = size;
            break;
          case "bit":
            this.dotNetType = typeof(bool);
            this.dbDataType = DbDataType.Boolean;
            // bit is exposed as Topobase Long with precision 1, which is the same mapping the API
            // Boolean case produces.
            this.topobaseDataType = TopobaseType.Long;
            this.precision = 1;
            this.scale = 0;
            break;
          case "decimal":
          case "numeric":
            // The two-argument form is used only when scale is positive. For example, precision 10
            // and scale 2 give "decimal(10,2)", while a scale of 0 or null gives "decimal(10)".
            if (scale>0)
              this.dataType = string.Format(CultureInfo.InvariantCulture,"{0}({1},{2})", originalTypeLC, precision, scale);
            else
              this.dataType = string.Format(CultureInfo.InvariantCulture,"{0}({1})", originalTypeLC, precision);
            // The .NET type is decimal up to 28 digits and double above that, e.g. precision 30
            // gives double. A null precision fails the comparison and also yields double; the
            // provider type is Double either way.
            this.dotNetType = precision <= MssqlDecimalVarcharMax ? typeof(decimal) : typeof(double);
            this.dbDataType = DbDataType.Double;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = precision;
            this.scale = scale;
            break;
          case "int":
          case "integer":
            this.dotNetType = typeof(int);
            this.dbDataType =  DbDataType.Int32;
            this.topobaseDataType =  TopobaseType.Long;
            this.precision = 9;
            this.scale = 0;
            break;
          case "tinyint":
            this.dotNetType = typeof(byte);
            this.dbDataType =  DbDataType.Byte;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = 3;
            this.scale = 0;
            break;
          case "varchar":
            // A null size and -1 both mean max. For example, -1 gives "varchar(max)", CLOB, Clob
            // and a null size, while 50 gives "varchar(50)", String, Varchar2 and size 50.
            size = size??-1;
            this.dataType = string.Format(CultureInfo.InvariantCulture,"varchar({0})", size == -1?"max":size.ToString());
            this.dotNetType = typeof(string);
            this.dbDataType = size == -1 ? DbDataType.CLOB : DbDataType.String;
            this.topobaseDataType = size == -1 ? TopobaseType.Clob : TopobaseType.Varchar2;
            this.size = size == -1 ? null : size;
            this.precision = null;
            this.scale = null;
            break;
          case "float":
            // The float precision goes only into the type text and the precision field is cleared.
            // The API Long case without precision produces the matching "float(53)".
            this.dataType = string.Format(CultureInfo.InvariantCulture,"float({0})", precision);
            this.dotNetType = typeof(double);
            this.dbDataType = DbDataType.Double;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = null;
            this.scale = null;
            break;
          case "money":
            this.dotNetType = typeof(decimal);
            this.dbDataType = DbDataType.Double;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = 18;
            this.scale = 4;
            break;
          case "smallmoney":
            this.dotNetType = typeof(decimal);
            this.dbDataType = DbDataType.Double;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = 9;
            this.scale = 4;
            break;
          case "nchar":
            // The catalog size is halved to get characters: a size of 20 gives "nchar(10)" with
            // size 10 measured in characters.
            this.dataType = string.Format(CultureInfo.InvariantCulture, "nchar({0})", size == null ? null : size / 2);
            this.dotNetType = typeof(string);
            this.dbDataType =  DbDataType.String;
            this.topobaseDataType = TopobaseType.NChar;
            this.precision = null;
            this.scale = null;
            this.size = size == null ? null : size / 2;
            this.sizeUnit = AttributeLengthUnit.Character;
            break;
          case "ntext":
            this.dotNetType = typeof(string);
            this.dbDataType = DbDataType.CLOB;
            this.topobaseDataType =  TopobaseType.NClob;
            this.precision = null;
            this.scale = null;
            this.size = null;
            this.sizeUnit = AttributeLengthUnit.Character;
            break;
          case "image":
            this.dotNetType = typeof(byte[]);
            this.dbDataType =  DbDataType.BLOB;
            this.topobaseDataType = TopobaseType.Blob;
            this.precision = null;
            this.scale = null;
            this.size = null;
            break;
          case "real":
            this.dotNetType = typeof(float);
            this.dbDataType = DbDataType.Single;
            this.topobaseDataType = TopobaseType.Long;
            this.precision = null;
            this.scale = null;
            break;
          // date and smalldatetime carry no suffix and leave precision, scale and size null.
          case "date":
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            this.topobaseDataType = TopobaseType.Date;
            break;
          case "smalldatetime":
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            this.topobaseDataType = TopobaseType.Date;
            break;
          case "time":
            // Scale goes into the type text, e.g. scale 7 gives "time(7)", and precision, scale
            // and size are kept as reported.
            this.dataType = string.Format(CultureInfo.InvariantCulture,"time({0})", scale);
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            this.topobaseDataType = TopobaseType.TimeStamp;
            this.precision = precision;
            this.scale = scale;
            this.size = size;
            break;
          case "text":
            this.dotNetType = typeof(string);
            this.dbDataType = DbDataType.CLOB;
            this.topobaseDataType = TopobaseType.Clob;
            this.precision = null;
            this.scale = null;
            this.size = null;
            break;
          case "char":
            this.dataType = string.Format(CultureInfo.InvariantCulture,"{0}({1})", originalTypeLC, size);
            this.dotNetType = typeof(string);
            this.dbDataType = DbDataType.String;
            this.topobaseDataType = TopobaseType.Char;
            this.precision = null;
            this.scale = null;
            this.size = size;
            break;
          case "smallint":
            this.dotNetType = typeof(short);
            this.dbDataType = DbDataType.Int16;
            this.topobaseDataType =  TopobaseType.Long;
            this.precision = 4;
            this.scale = 0;
            break;
          case "datetime":
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            this.topobaseDataType = TopobaseType.TimeStamp;
            this.size=3;
            break;
          case "nvarchar":
            size = size??-1;
            // Like varchar, but a finite byte size is halved to characters: 100 gives
            // "nvarchar(50)" and size 50. Null or -1 gives "nvarchar(max)" with NClob.
            this.dataType = string.Format(CultureInfo.InvariantCulture,"nvarchar({0})", size == -1?"max":(size / 2).ToString());
            this.dotNetType = typeof(string);
            this.dbDataType = size == -1 ? DbDataType.CLOB : DbDataType.String;
            this.topobaseDataType = size == -1 ? TopobaseType.NClob : TopobaseType.NVarchar2;
            this.size = size == -1 ? null : size / 2;
            this.precision = null;
            this.scale = null;
            this.sizeUnit = AttributeLengthUnit.Character;
            break;
          // Both spatial types map to the same values. dataType keeps the original name, which
          // Alter uses to decide whether a rebuilt template should use geography.
          case "geometry":
          case "geography":
            this.dotNetType = typeof(Geometry);
            this.dbDataType = DbDataType.Geometry;
            this.topobaseDataType = TopobaseType.Geometry;
            break;
          case "datetime2":
            // A scale of 0 or null maps to Date; any other scale maps to TimeStamp with size equal
            // to the scale, e.g. datetime2(3) gives TimeStamp with size 3. The API Date case
            // writes "datetime2(0)", so Date survives a round trip.
            this.dataType = string.Format(CultureInfo.InvariantCulture,"datetime2({0})", scale);
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            if(scale == null || scale.Value == 0)
              this.topobaseDataType = TopobaseType.Date;
            else 
            {
              this.topobaseDataType = TopobaseType.TimeStamp;
              this.size=scale;
            }
            break;
          case "datetimeoffset":
            // Same split as datetime2, but the .NET type is DateTimeOffset.
            this.dataType = string.Format(CultureInfo.InvariantCulture,"datetimeoffset({0})", scale);
            this.dotNetType = typeof(DateTimeOffset);
            this.dbDataType = DbDataType.DateTime;
            if(scale == null || scale.Value == 0)
              this.topobaseDataType = TopobaseType.Date;
            else 
            {
              this.topobaseDataType = TopobaseType.TimeStamp;
              this.size=scale;
            }
            break;
          case "varbinary":
            // The same max handling as varchar, for binary data.
            size = size??-1;
            this.dataType = string.Format(CultureInfo.InvariantCulture,"varbinary({0})", size == -1?"max":size.ToString());
            this.dotNetType = typeof(byte[]);
            this.dbDataType = DbDataType.BLOB;
            this.topobaseDataType = TopobaseType.Blob;
            this.precision = null;
            this.scale = null;
            this.size = size == -1 ? null : (int?)size;
            break;
          case "timestamp":
            this.dotNetType = typeof(DateTime);
            this.dbDataType = DbDataType.DateTime;
            this.topobaseDataType = TopobaseType.TimeStamp;
            this.precision = precision;
            this.scale = scale;
            this.size = size;
            break;
          case "hierarchyid":
            this.dotNetType = typeof(byte[]);
            this.dbDataType = DbDataType.BLOB;
            this.topobaseDataType = TopobaseType.Hierarchy;
            this.precision = null;
            this.scale = null;
            this.size = 892;
            break;
          case "sql_variant":
            this.dotNetType = typeof(string);
            this.dbDataType = DbDataType.BLOB;
            this.topobaseDataType = TopobaseType.Varchar2;
            this.precision = null;
            this.scale = null;
            this.size = null;
            break;
          case "uniqueidentifier":
            this.dotNetType = typeof(Guid);
            this.dbDataType = DbDataType.String;
            this.topobaseDataType = TopobaseType.Blob;
            this.precision = null;
            this.scale = null;
            this.size = 16;
            break;
          default:
            // Names starting with "xml(" map to string. Any other unknown name becomes object with
            // DbDataType.Other, which GetDefaultValue skips, and keeps the reported precision,
            // scale and size.
            if (originalTypeLC.StartsWith("xml(", StringComparison.Ordinal))
            {
              this.dotNetType = typeof(string);
              this.dbDataType = DbDataType.String;
              this.topobaseDataType = TopobaseType.NVarchar2;
              this.precision = null;
              this.scale = null;
              this.size = null;
            }
            else
            {
              this.dotNetType = typeof(object);
              this.dbDataType = DbDataType.Other;
              this.topobaseDataType =  TopobaseType.Hierarchy;
              this.precision = precision;
              this.scale = scale;
              this.size=size;
            }
          break;
        }
    }

    /// <summary>
    /// Builds the SQL type text from an abstract Topobase type. Some types are normalized: Boolean
    /// becomes Long, Object becomes Clob and Hierarchy becomes Blob, so TopobaseDataType afterwards
    /// can differ from the argument. An unsupported type throws ArgumentOutOfRangeException.
    /// </summary>
    [BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
    private void SetDataTypeFromApi(DataType dataType, bool useGeography, int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit)
    {
      this.sizeUnit = AttributeLengthUnit.Byte;
      switch (dataType)
      {
        case TopobaseType.Blob:
        case TopobaseType.Hierarchy:
          // For Hierarchy the size is forced into 1..2000: null, 0, -5 and 3000 all become 2000.
          // For Blob a non-positive size becomes null, which gives "varbinary(max)", while 100
          // gives "varbinary(100)".
          if (dataType == TopobaseType.Hierarchy && (size == null || size > 2000 || size <= 0))
            size = 2000;
          else if(size != null && size<=0)
            size = null;
          if (size == null)
            this.dataType = "varbinary(max)";
          else
            this.dataType = string.Format(CultureInfo.InvariantCulture, "varbinary({0})", size.Value);
          this.dotNetType = typeof(byte[]);
          this.dbDataType = DbDataType.BLOB;
          this.topobaseDataType = TopobaseType.Blob;
          this.size = size;
          break;

        // Stored as bit and exposed as Long, which is the same result the catalog path gives for
        // bit.
        case TopobaseType.Boolean:
          this.dataType = "bit";
          this.dotNetType = typeof(bool);
          this.dbDataType = DbDataType.Boolean;
          this.topobaseDataType = TopobaseType.Long;
          this.precision = 1;
          this.scale = 0;
          this.size = 1;
          break;
        
        // A missing or non-positive size falls back to "varchar(max)". The Topobase type depends
        // only on whether size has a value: null gives Varchar2, and any value, even 0, keeps
        // Char.
        case TopobaseType.Char:
          if (size == null || size.Value <= 0)
          {
            this.dataType = "varchar(max)";
            dbDataType = DbDataType.CLOB;
          }
          else
          {
            this.dataType = string.Format(CultureInfo.InvariantCulture, "char({0})", size.Value);
            dbDataType = DbDataType.String;
          }
          this.dotNetType = typeof(string);
          // size.HasValue is tested here, not the sign, so this branch and the one above use
          // different rules.
          topobaseDataType = size.HasValue ? TopobaseType.Char : TopobaseType.Varchar2;
          this.size = size;
          break;

        case TopobaseType.Clob:
          this.dataType = "varchar(max)";
          this.dotNetType = typeof(string);
          this.dbDataType = DbDataType.CLOB;
          this.topobaseDataType = TopobaseType.Clob;
          break;

        // Date is written as datetime2(0), which the catalog path maps back to Date.
        case TopobaseType.Date:
          this.dataType = "datetime2(0)";
          this.dotNetType = typeof(DateTime);
          this.dbDataType = DbDataType.DateTime;
          this.topobaseDataType = TopobaseType.Date;
          break;

        case TopobaseType.Geometry:
          // The caller decides between geography and geometry; Alter derives that flag from the
          // current column or the document settings.
          this.dataType = useGeography ? "geography" : "geometry";
          this.dotNetType = typeof(Geometry);
          this.dbDataType = DbDataType.Geometry;
          this.topobaseDataType = TopobaseType.Geometry;
          break;

        // Object values are stored as unbounded varchar text and exposed as Clob.
        case TopobaseType.Object:
          this.dataType = "varchar(max)";
          this.dotNetType = typeof(string);
          this.dbDataType = DbDataType.CLOB;
          this.topobaseDataType = TopobaseType.Clob;
          break;

        // API sizes are already in characters, so 10 gives "nchar(10)" without the halving used on
        // catalog sizes. A missing or non-positive size falls back to "nvarchar(max)".
        case TopobaseType.NChar:
          if (size == null || size.Value <= 0)
          {
            this.dataType = "nvarchar(max)";
            dbDataType = DbDataType.CLOB;
          }
          else
          {
            this.dataType = string.Format(CultureInfo.InvariantCulture, "nchar({0})", size.Value);
            dbDataType = DbDataType.String;
          }
          this.dotNetType = typeof(string);
          topobaseDataType = size.HasValue ? TopobaseType.NChar : TopobaseType.NVarchar2;
          this.size = size;
          this.sizeUnit = AttributeLengthUnit.Character;
          break;

        // Unbounded Unicode text, measured in characters.
        case TopobaseType.NClob:
          this.dataType = "nvarchar(max)";
          this.dotNetType = typeof(string);
          this.dbDataType = DbDataType.CLOB;
          this.topobaseDataType = TopobaseType.NClob;

          this.sizeUnit = AttributeLengthUnit.Character;
          break;

        // Positive precision picks the narrowest type. Traces: precision 3 gives smallint with
        // precision stored as 4; 7 gives int (9); 12 gives bigint (18); 20 gives "decimal(20)"; 30
        // gives "numeric(30)" as double; precision 10 with scale 2 gives "decimal(10,2)". A null
        // or non-positive precision gives "float(53)" and leaves precision and scale null.
        case TopobaseType.Long:
          if (precision != null && precision > 0)
          {
            if (scale != null && scale.Value > 0)
            {
              // With a scale, 28 is again the split between .NET decimal (decimal) and double
              // (numeric).
              if (precision <= MssqlDecimalVarcharMax)
              {
                this.dataType = string.Format(CultureInfo.InvariantCulture, "decimal({0},{1})", precision, scale);
                this.dotNetType = typeof(decimal);
                this.dbDataType = DbDataType.Double;
              }
              else
              {
                this.dataType = string.Format(CultureInfo.InvariantCulture, "numeric({0},{1})", precision, scale);
                this.dotNetType = typeof(double);
                this.dbDataType = DbDataType.Double;
              }
            }
            else if (precision <= 4)
            {
              this.dataType = "smallint";
              this.dotNetType = typeof(short);
              this.dbDataType = DbDataType.Int16;
              precision = 4;
            }
            else if (precision <= 9)
            {
              this.dataType = "int";
              this.dotNetType = typeof(int);
              this.dbDataType = DbDataType.Int32;
              precision = 9;
            }
            else if (precision <= 18)
            {
              this.dataType = "bigint";
              this.dotNetType = typeof(long);
              this.dbDataType = DbDataType.Int64;
              precision = 18;
            }
            else if(precision <= MssqlDecimalVarcharMax)
            {
              this.dataType = string.Format(CultureInfo.InvariantCulture, "decimal({0})", precision);
              this.dotNetType = typeof(decimal);
              this.dbDataType = DbDataType.Double;
            }
            else
            {
              this.dataType = string.Format(CultureInfo.InvariantCulture, "numeric({0})", precision);
              this.dotNetType = typeof(double);
              this.dbDataType = DbDataType.Double;
            }

            this.precision = precision;
            // A null or non-positive scale is stored as 0, which matches the scale 0 that the
            // catalog path gives integer types.
            this.scale = scale > 0 ? scale : 0;
          }
          else
          {
            this.dataType = "float(53)";
            this.dotNetType = typeof(double);
            this.dbDataType = DbDataType.Double;
          }

          this.topobaseDataType = TopobaseType.Long;
          break;


        // The size is in characters and used directly: 50 gives "nvarchar(50)". A null or
        // non-positive size gives "nvarchar(max)" as CLOB, but the size field keeps the value
        // passed in.
        case TopobaseType.NVarchar2:
          if (size != null && size.Value > 0)
          {
            this.dataType = string.Format(CultureInfo.InvariantCulture,"nvarchar({0})", size.Value);
            dbDataType = DbDataType.String;
          }
          else
          {
            this.dataType = "nvarchar(max)";
            dbDataType = DbDataType.CLOB;
          }
          this.dotNetType = typeof(string);
          topobaseDataType = TopobaseType.NVarchar2;
          this.size = size;
          this.sizeUnit = AttributeLengthUnit.Character;
          break;

        // The size is the number of fractional-second digits. Null becomes 6 and anything outside
        // 0..7 becomes 7, e.g. 9 gives "datetime2(7)". The catalog path reads datetime2 with a
        // non-zero scale back as TimeStamp with that size.
        case TopobaseType.TimeStamp:
          if (size == null)
            size = 6;
          else if (size.Value > 7 || size.Value < 0)
            size = 7;
          this.dataType = string.Format(CultureInfo.InvariantCulture, "datetime2({0})", size.Value);
          this.dotNetType = typeof(DateTime);
          this.dbDataType = DbDataType.DateTime;
          this.topobaseDataType = TopobaseType.TimeStamp;
          this.size = size;
          break;

        // The same rules as NVarchar2 for single-byte text, but sizeUnit stays Byte.
        case TopobaseType.Varchar2:
          if (size != null && size.Value > 0)
          {
            this.dataType = string.Format(CultureInfo.InvariantCulture,"varchar({0})", size.Value);
            dbDataType = DbDataType.String;
          }
          else
          {
            this.dataType = "varchar(max)";
            dbDataType = DbDataType.CLOB;
          }
          this.dotNetType = typeof(string);
          topobaseDataType = TopobaseType.Varchar2;
          this.size = size;
          break;

        default:
          // Any Topobase type not listed above cannot be stored by this provider.
          throw new ArgumentOutOfRangeException("dataType");
      }
    }

    /// <summary>
    /// A null or empty default leaves defaultExpression null. Otherwise outer parentheses are
    /// stripped, e.g. "((0))" becomes "0", so GetDefaultValue and Alter see the bare expression.
    /// </summary>
    private void SetDefaultExpression(string dataDefault)
    {
      if (!string.IsNullOrEmpty(dataDefault))
      {
        //sys.default_constraints returns '((N'last_revision')'
        string trimmedDataDefault = TrimDefaultExpression(dataDefault);
        this.defaultExpression = trimmedDataDefault;
      }
    }

    /// <summary>
    /// Gets the table which this attribute is part of.
    /// </summary>
    public SqlServerTable Table { get { return table; } }

    /// <summary>
    /// Linear search of the table's attribute list, comparing names ordinally rather than
    /// instances, so a copy of a column still finds its slot. It returns -1 when there is no table
    /// or no name matches.
    /// </summary>
    int IAttribute.Position //in SqlServerTable index of this element    or -1
    {
      get
      {
        if (table != null)
        {
          List<SqlServerAttribute> tableAttributes = table.Attributes;
          for (int i = 0; i < tableAttributes.Count; ++i)
            if (string.Equals(this.Name, tableAttributes[i].Name, StringComparison.Ordinal))
              return i;
        }
        return -1;
      }
    }

    #region IAttribute Members

    /// <summary>
    /// Gets the name of this attribute.
    /// </summary>
    public string Name { get { return name; } }

    /// <summary>
    /// Gets a value indicating whether this attribute may contain NULL values.
    /// </summary>
    public bool Nullable { get { return nullable; } }

    /// <summary>
    /// Gets the name of the SQL data type of this attribute.
    /// </summary>
    public string DataType { get { return dataType; } }

    /// <summary>
    /// Gets the corresponding .NET type of this attribute.
    /// </summary>
    public Type DotNetType { get { return dotNetType; } }

    /// <summary>
    /// Gets the corresponding .NET DB  provider type of this attribute.
    /// </summary>
    public DbDataType DbDataType { get { return dbDataType; } }

    /// <summary>
    /// Gets the corresponding parameter type of this attribute.
    /// </summary>
    [Obsolete("ParameterTypeis obsolete, use DbDataType instead.", false)]
    public ParameterType ParameterType { get { return Autodesk.Map.IM.Data.Provider.Extensions.ToParameterType(dbDataType); } }

    /// <summary>
    /// Gets the corresponding Topobase DataType of this attribute.
    /// </summary>
    public DataType TopobaseDataType { get { return topobaseDataType; } }

    /// <summary>
    /// Gets the precision of the data type of this attribute.
    /// </summary>
    public int? Precision { get { return precision; } }

    /// <summary>
    /// Gets the scale of the data type of this attribute.
    /// </summary>
    public int? Scale { get { return scale; } }

    /// <summary>
    /// Gets the size of the data type of this attribute.
    /// </summary>
    public int? Size { get { return size; } }

    /// <summary>
    /// Gets the unit of the size.
    /// </summary>
    public AttributeLengthUnit? SizeUnit { get { return sizeUnit; } }

    /// <summary>
    /// Gets the expression used to generate the default value of this attribute.
    /// </summary>
    public string Default { get { return defaultExpression; } }

    /// <summary>
    /// Gets the default value of the attribute.
    /// </summary>
    /// <returns>The default value or <code>null</code>.</returns>
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Single.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Single@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Double.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Double@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int16.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int16@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int32.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int32@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Int64.TryParse(System.String,System.Globalization.NumberStyles,System.IFormatProvider,System.Int64@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.DateTimeOffset.TryParseExact(System.String,System.String,System.IFormatProvider,System.Globalization.DateTimeStyles,System.DateTimeOffset@)")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.DateTime.TryParseExact(System.String,System.String,System.IFormatProvider,System.Globalization.DateTimeStyles,System.DateTime@)")]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
    public object GetDefaultValue()
    {
      // Parses once and caches the result. Whatever happens, including an unparseable expression,
      // the flag is set at the end, so later calls skip this block.
      if (!defaultValueParsed)
      {
        // No expression, or the literal null in any letter case, leaves the value null.
        if ((defaultExpression != null) && !string.Equals("null", defaultExpression, StringComparison.OrdinalIgnoreCase))
        {
          switch (dbDataType)
          {
            // Spatial and unrecognized types get no parsed default.
            case DbDataType.Other:
            case DbDataType.Geometry:
              break; //ignore

            case DbDataType.BLOB:
              #region parse as binary
              {
                // Only hexadecimal literals are read, e.g. "0x0A1F" gives the bytes 0x0A and 0x1F.
                // Any other form, an odd digit count or a non-hex character leaves the value null.
                if (defaultExpression.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                  List<byte> bytes = new List<byte>();
                  // i advances inside the inner loop, two characters per byte.
                  for (int i = 2; i < defaultExpression.Length; )
                  {
                    // A single digit left at the end cannot form a byte, so "0x0A1" yields no
                    // value.
                    if (i == defaultExpression.Length - 1)
                    {
                      bytes = null; //cannot be valid
                      break;
                    }
                    byte b = 0;
                    bool high = true;
                    char digit;
                    // The first digit is ORed in and shifted into the high nibble; the second is
                    // ORed into the low nibble and ends the loop. For "A1": 10 is shifted to 0xA0,
                    // then OR 1 gives 0xA1.
                    do
                    {
                      digit = defaultExpression[i++];
                      if ('0' <= digit && digit <= '9')
                        b |= (byte)(digit - '0');
                      else if ('A' <= digit && digit <= 'F')
                        b |= (byte)(digit - 'A' + 10);
                      else if ('a' <= digit && digit <= 'f')
                        b |= (byte)(digit - 'a' + 10);
                      else
                      {
                        bytes = null; //cannot be valid
                        break;
                      }
                      if (high)
                        b <<= 4;
                      else
                        break;
                      high = false;
                    } while (true);
                    if (bytes == null)
                      break;
                    bytes.Add(b);
                  }
                  if (bytes != null)
                    this.defaultValue = bytes.ToArray();
                }
              }
              #endregion
              break;

            // Any nonzero integer gives true and "0" gives false. Text that is not an integer logs
            // a warning and leaves the value null.
            case DbDataType.Boolean:
              #region parse as boolean
              {
                long v;
                if (long.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                  defaultValue = (v != 0);
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            case DbDataType.Byte:
              #region parse as byte
              {
                byte v;
                if (byte.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            case DbDataType.CLOB:
            case DbDataType.String:
              #region parse as string
              {
                // Keeps only the characters inside single quotes and drops anything outside, such
                // as an N prefix. Trace for N'it''s': "it" is collected, the quote closes, the
                // next quote reopens right away with dirty set and appends a quote, then "s"
                // follows, giving it's. An expression without quotes yields an empty string.
                StringBuilder stringBuilder = new StringBuilder();
                bool insideString = false;
                bool dirty = false;
                foreach (char c in defaultExpression)
                {
                  if (insideString)
                  {
                    if (c == '\'')
                    {
                      insideString = false;
                      dirty = true;
                    }
                    else
                    {
                      stringBuilder.Append(c);
                    }
                  }
                  else
                  {
                    if (c == '\'')
                    {
                      insideString = true;
                      if (dirty)
                        stringBuilder.Append('\'');
                    }
                    // Any character outside quotes, including the reopening quote itself, clears
                    // dirty. Only two directly adjacent quotes count as an escaped quote; quoted
                    // pieces separated by other characters are simply joined.
                    dirty = false;
                  }
                }
                defaultValue = stringBuilder.ToString();
              }
              #endregion
              break;

            case DbDataType.DateTime:
              #region parse as DateTime
              {
                // Handles convert(type,'value',style). The value is taken from after the first
                // comma up to the next comma or, when there is none, the first ')' in the text. It
                // is then trimmed and must be a quoted literal.
                if (defaultExpression.StartsWith("convert(", StringComparison.OrdinalIgnoreCase)
                  && defaultExpression.EndsWith(")", StringComparison.Ordinal))
                {
                  int paramBegin = defaultExpression.IndexOf(',') + 1;
                  if (paramBegin > 0)
                  {
                    int paramEnd = defaultExpression.IndexOf(',', paramBegin);
                    if (paramEnd < 0)
                      paramEnd = defaultExpression.IndexOf(')');
                    if (paramEnd >= 0)
                    {
                      string valueExpression = defaultExpression.Substring(paramBegin, paramEnd - paramBegin);
                      valueExpression = TrimDefaultExpression(valueExpression);
                      // After the quotes are removed, the literal is parsed as a date and time
                      // with a T separator and up to seven optional fraction digits. If that
                      // fails, the same pattern with a zone designator is tried as a
                      // DateTimeOffset; a further failure leaves the value null without a log
                      // entry.
                      if (!string.IsNullOrEmpty(valueExpression)
                        && valueExpression[0] == '\'' && valueExpression[valueExpression.Length - 1] == '\'')
                      {
                        valueExpression = valueExpression.Substring(1, valueExpression.Length - 2);

                        const string dateTimeFormat = "yyyy-MM-dd\\THH:mm:ss.FFFFFFF";
                        DateTime date;
                        if (DateTime.TryParseExact(valueExpression, dateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                          this.defaultValue = date;
                        else
                        {
                          const string dateTimeOffsetFormat = "yyyy-MM-dd\\THH:mm:ss.FFFFFFFK";
                          DateTimeOffset dateTimeOffset;
                          if (DateTimeOffset.TryParseExact(valueExpression, dateTimeOffsetFormat, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dateTimeOffset))
                            this.defaultValue = dateTimeOffset;
                        }
                      }
                    }
                  }
                }
                else if (string.Equals("sysdatetimeoffset()", defaultExpression, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("sysdatetime()", defaultExpression, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("getdate()", defaultExpression, StringComparison.OrdinalIgnoreCase))
                {
                  // Server time functions are not fixed values, so a timestamp object is returned
                  // that refers to the function and the table's connection, when there is a table.
                  if (this.table != null)
                    this.defaultValue = new SqlServerTimeStamp(this.table.Connection, defaultExpression);
                }
              }
              #endregion
              break;

            // decimal, numeric, money and float columns all have DbDataType Double, so their
            // defaults come back as double even when DotNetType is decimal. Invariant culture
            // makes "1.5" parse the same in any locale.
            case DbDataType.Double:
              #region parse as double
              {
                double v;
                if (double.TryParse(defaultExpression, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            // TryParse also rejects values out of range, e.g. "70000" for a smallint column, which
            // is logged and leaves the value null; the Int32, Int64 and Single cases below follow
            // the same pattern.
            case DbDataType.Int16:
              #region parse as short
              {
                short v;
                if (short.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            case DbDataType.Int32:
              #region parse as int
              {
                int v;
                if (int.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            case DbDataType.Int64:
              #region parse as long
              {
                long v;
                if (long.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;

            case DbDataType.Single:
              #region parse as float
              {
                float v;
                if (float.TryParse(defaultExpression, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                  defaultValue = v;
                else
                  LogManager.GetLogger(typeof(Attributes)).Warn(string.Format(CultureInfo.InvariantCulture,
                    "Can not convert default value '{0}' to number.", defaultExpression));
              }
              #endregion
              break;
          }
        }

        // Marked parsed whether or not a value was produced.
        this.defaultValueParsed = true;
      }

      return this.defaultValue;
    }

    /// <summary>
    /// Alters this attribute.
    /// </summary>
    /// <param name="template">The template describing the desired state.</param>
    /// <param name="changeName">A value indicating whether the name of this attribute should be changed.</param>
    /// <param name="changeDataType">A value indicating whether the data type of this attribute should be altered.</param>
    /// <param name="changeDefaultValue">A value indicating whether the default value of this attribute should be changed.</param>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
    public void Alter(IAttribute template, bool changeName, bool changeDataType, bool changeDefaultValue)
    {
      // The template is required, and this attribute must belong to a table, because statements
      // are built against its table and connection.
      if (template == null) throw new ArgumentNullException("template");
      if (this.table == null) throw new InvalidOperationException();
      SqlServerAttribute sqlServerTemplate = template as SqlServerAttribute;
      // A template of another provider is rebuilt as a SqlServerAttribute so that its DataType
      // text can be compared with this one. The geography flag comes from this column when it is
      // already spatial; otherwise it comes from the document settings, if there are any.
      if (sqlServerTemplate == null)
      {
        bool useGeography = false;
        if (this.dbDataType == DbDataType.Geometry)
          useGeography = string.Equals(this.dataType, "geography", StringComparison.OrdinalIgnoreCase);
        else
        {
          SqlServerDocumentSettings documentSettings = Extensions.ReadDocumentSettings(this.table.Connection);
          if (!documentSettings.SqlServerSpatialSettings.NoSpatialSettingsFound)
            useGeography = documentSettings.SqlServerSpatialSettings.UseGeography;
        }
        sqlServerTemplate = new SqlServerAttribute(template.Name, template.Nullable, template.TopobaseDataType,
          useGeography, template.Precision, template.Scale, template.Size, template.SizeUnit, template.GetDefaultValue());
      }

      List<string> nonQueries = new List<string>();

      // The requested type change is kept only if nullability or the type text actually differs
      // (ordinal compare), e.g. "varchar(50)" against "varchar(60)".
      if (changeDataType)
        changeDataType = (Nullable != sqlServerTemplate.Nullable)
          || !string.Equals(this.DataType, sqlServerTemplate.DataType, StringComparison.Ordinal);
      if (changeDefaultValue)
      {
        // With a current default, the template's expression, or its value rendered as a SQL
        // literal, is compared ordinally with it. Without one, a change is needed only if the
        // template has an expression or a value.
        if (this.Default != null)
        {
          string templateDefaultExpression = sqlServerTemplate.Default;
          if (templateDefaultExpression == null)
          {
            SqlServerSqlBuilder sqlBuilder = new SqlServerSqlBuilder(this.table.Connection);
            templateDefaultExpression = sqlBuilder.GetSqlLiteralOrFunctionName(
              sqlServerTemplate.GetDefaultValue(), sqlServerTemplate.DbDataType,
              () => sqlServerTemplate);
          }
          changeDefaultValue = !string.Equals(this.Default,
            templateDefaultExpression, StringComparison.Ordinal);
        }
        else
          changeDefaultValue = (sqlServerTemplate.Default != null)
            || (sqlServerTemplate.GetDefaultValue() != null);
      }
      // Holds the current default when a type change has to drop it, so it can be recreated
      // afterwards.
      string newDefaultExpression = null;
      // Statement order: drop the default, drop the covering indexes, alter the column, recreate
      // those indexes, then handle defaults, then rename. Nothing runs until ExecuteNonQueries at
      // the end.
      if (changeDataType)
      {
        /* The default have to be deleted since SQL Server refuses
         * to change the data type of a column
         * until the default is deleted.
         */
        if (this.defaultExpression != null)
        {
          nonQueries.Add(this.BuildDropDefaultStatement());
          // Remembering the old expression lets the default block recreate it even when the caller
          // did not ask to change the default.
          newDefaultExpression = this.defaultExpression;
        }

        /* All indices on this attribute need to be deleted,
         * since SQL Server refuses to change the data type of this column.
         */
        IList<SqlServerIndex> recreateIndexes = new List<SqlServerIndex>();
        foreach (SqlServerIndex sqlServerIndex in this.table.Indexes)
        {
          if (sqlServerIndex.Attributes.Contains(this))
          {
            recreateIndexes.Add(sqlServerIndex);
            nonQueries.Add(sqlServerIndex.BuildDropStatement());
          }
        }

        StringBuilder queryBuilder = new StringBuilder();
        queryBuilder.Append("alter table ");
        queryBuilder.Append(this.table.ObjectName.ToString());
        queryBuilder.Append(" alter column ");
        SqlServerObjectName.AppendIdentifier(this.name, queryBuilder);
        queryBuilder.Append(' ');
        queryBuilder.Append(sqlServerTemplate.DataType);
        // Produces e.g. "alter table T alter column [c] varchar(60) not null"; a nullable template
        // omits "not".
        if (!sqlServerTemplate.Nullable)
          queryBuilder.Append(" not");
        queryBuilder.Append(" null");
        nonQueries.Add(queryBuilder.ToString());

        foreach (SqlServerIndex sqlServerIndex in recreateIndexes)
          nonQueries.Add(sqlServerIndex.BuildCreateStatement());
      }
      // Runs when the default changes, or when a type change dropped the old default and it must
      // be put back.
      if (changeDefaultValue || newDefaultExpression!=null)
      {
        string expression;
        object value;
        bool needsDefault;
        if (changeDefaultValue)
        {
          // The template's expression is preferred; its value is used only when there is no
          // expression, and no new default is added if both are null.
          expression = sqlServerTemplate.Default;
          value = expression != null ? null : sqlServerTemplate.GetDefaultValue();
          needsDefault = (expression != null) || (value != null);

          // The old default is dropped here only if the type-change path has not already dropped
          // it, i.e. when newDefaultExpression is still null.
          if ((this.defaultExpression != null) && (newDefaultExpression==null))
            nonQueries.Add(this.BuildDropDefaultStatement());
        }
        else
        {
          // Puts the default dropped for the type change back unchanged.
          expression = newDefaultExpression;
          value = null;
          needsDefault = true;
        }

        if (needsDefault)
        {
          // A template value without expression text is rendered as a SQL literal or function name
          // for the template's provider type.
          if (expression == null)
          {
            SqlServerSqlBuilder sqlBuilder = new SqlServerSqlBuilder(this.table.Connection);
            expression = sqlBuilder.GetSqlLiteralOrFunctionName(
              value, sqlServerTemplate.DbDataType, () => sqlServerTemplate);
          }
          nonQueries.Add(this.BuildCreateDefaultStatement(expression));
        }
      }
      // The name comparison ignores case, so a rename that changes only letter case produces no
      // statement.
      if (changeName && !string.Equals(this.Name, sqlServerTemplate.Name, StringComparison.OrdinalIgnoreCase))
      {
        StringBuilder queryBuilder = new StringBuilder();
        if (!string.IsNullOrEmpty(this.table.ObjectName.Schema))
        {
          SqlServerObjectName.AppendIdentifier(this.table.ObjectName.Schema, queryBuilder);
          queryBuilder.Append('.');
        }
        SqlServerObjectName.AppendIdentifier(this.table.ObjectName.Name, queryBuilder);
        queryBuilder.Append('.');
        SqlServerObjectName.AppendIdentifier(this.name, queryBuilder);
        SqlServerSqlBuilder sqlBuilder = new SqlServerSqlBuilder(this.table.Connection);
        // Calls sp_rename with the schema-qualified "table.column" path and the new name, both
        // passed as quoted string literals.
        string statement = string.Format("exec sp_rename {0}, {1}, 'COLUMN'",
          sqlBuilder.GetSqlLiteral(queryBuilder.ToString(), DbDataType.String, null), sqlBuilder.GetSqlLiteral(sqlServerTemplate.Name, DbDataType.String, null));
        nonQueries.Add(statement);
      }

      // Everything gathered above runs as one batch. The table is reset afterwards; this
      // instance's own fields keep their old values.
      this.ExecuteNonQueries(nonQueries);
      this.table.Reset();
    }

    /// <summary>
    /// Drops this attribute from the table it belongs to.
    /// </summary>
    /// <param name="force">A value indicating whether related objects (like indexes) should be dropped as well.</param>
    [DelegationMethodAttribute]
    [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
    public void Drop(bool force)
    {
      // A table is required, because the statements use its name, object id and connection.
      if (this.table == null) throw new InvalidOperationException();
      List<string> nonQueries = new List<string>();
      // With force, every foreign key, check and default constraint on the column and every index
      // that contains it is dropped first, since the column drop must come after them.
      if (force)
      {
        SqlServerTable sqlServerTable = this.table;
        foreach (string statementText in new string[]
          {
          selectForeignConstraints,
          selectCheckConstraints,
          selectDefaultConstraints
          })
        {
          // The sys prefix fills {0} in the first two queries; the default query has no
          // placeholder and passes through unchanged.
          using (Command command = new Command(string.Format(statementText, sqlServerTable.GetSysPrefix()), sqlServerTable.Connection))
          {
            {
              command.Parameters.Add(new DataParameter(parameterObjectId, DbDataType.Int32,
                sqlServerTable.ObjectId, System.Data.ParameterDirection.Input));
              command.Parameters.Add(new DataParameter(parameterColumnId, DbDataType.Int32,
                this.columnId, System.Data.ParameterDirection.Input));
            }
            // Each row returned is a constraint name, which becomes its own drop statement.
            using (DataReader reader = command.ExecuteReader())
            {
              while (reader.Read())
              {
                string constraintName = reader.GetString(0);
                StringBuilder queryBuilder = new StringBuilder();
                queryBuilder.Append("alter table ");
                queryBuilder.Append(sqlServerTable.ObjectName.ToString());
                queryBuilder.Append(" drop constraint ");
                SqlServerObjectName.AppendIdentifier(constraintName, queryBuilder);
                nonQueries.Add(queryBuilder.ToString());
              }
            }
          }
        }
        foreach (SqlServerIndex sqlServerIndex in this.table.Indexes)
          if (sqlServerIndex.Attributes.Contains(this))
            nonQueries.Add(sqlServerIndex.BuildDropStatement());
      }
      // The column drop is always the last statement in the list.
      StringBuilder queryBuilderForDrop = new StringBuilder();
      queryBuilderForDrop.Append("alter table ");
      queryBuilderForDrop.Append(this.table.ObjectName.ToString());
      queryBuilderForDrop.Append(" drop column ");
      SqlServerObjectName.AppendIdentifier(this.name, queryBuilderForDrop);
      nonQueries.Add(queryBuilderForDrop.ToString());
      this.ExecuteNonQueries(nonQueries);
      this.table.Reset();
    }

    #endregion

    #region IPhysicalAttribute Members

    /// <summary>
    /// Gets the number of dimensions for geometry objects stored in this attribute.
    /// </summary>
    public int? NumberOfDimensions
    {
      get
      {
        // Reading any of these three properties may query the database the first time; table-less
        // and virtual-table attributes return nulls through the sentinel.
        return this.SpatialMetaData.NumberOfDimensions;
      }
    }

    /// <summary>
    /// Gets the coodinate system of geometry objects stored in this attribute.
    /// </summary>
    public ICsDescription CoordinateSystem
    {
      get
      {
        return this.SpatialMetaData.CoordinateSystem;
      }
    }

    /// <summary>
    /// Gets the tolerance of geometry objects stored in this attribute.
    /// </summary>
    public decimal? Tolerance
    {
      get
      {
        return this.SpatialMetaData.Tolerance;
      }
    }

    #endregion

    #region IDataAttribute Members

    /// <summary>
    /// Converts this <see cref="IDataAttribute">DataAttribute</see> to SQL.
    /// </summary>
    /// <returns>The SQL representation of this <see cref="IDataAttribute">DataAttribute</see>.</returns>
    /// <exception cref="System.InvalidOperationException">The underlying <see cref="IDataTable">DataTable</see> or <see cref="IDataSource">DataSource</see>
    /// have been disposed.</exception>
    [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "this")]
    public string ToSqlString()
    {
      // Both the table and its connection are needed to build the column text.
      if (this.table == null) throw new InvalidOperationException();
      if (this.table.Connection == null) throw new InvalidOperationException();
      StringBuilder queryBuilder = new StringBuilder();
      SqlServerSqlBuilder sqlBuilder = new SqlServerSqlBuilder(this.table.Connection);
      sqlBuilder.AppendColumnRepresentation(queryBuilder, this);
      return queryBuilder.ToString();
    }

    #endregion
    #region internal stuff

    /// <summary>
    /// The column id of the attribute, as reported by the system catalog.
    /// </summary>
    public int ColumnId { get { return columnId; } }

    /// <summary>
    /// Gets a value indicating whether this column is an identity column.
    /// </summary>
    public bool IsIdentity { get { return isIdentity; } }

    /// <summary>
    /// Gets the spatial meta data for this attribute, if it is a spatial attribute.
    /// </summary>
    [NotNull]
    public SqlServerSpatialMetaData SpatialMetaData
    {
      // Table-less and virtual-table attributes get the shared sentinel, which is not cached.
      // Otherwise the metadata is read from the table by column name and stored for later calls.
      get
      {
        SqlServerSpatialMetaData metaData = this.spatialMetaData;
        if (metaData == null)
        {
          if (this.table == null || this.table.IsVirtual)
            return SqlServerSpatialMetaData.NoSpatialMetaData;
          metaData = this.table.ReadSpatialMetaData(this.name);
          if (metaData != this.spatialMetaData)
            this.spatialMetaData = metaData;
        }
        return metaData;
      }
      // Lets other code in this assembly put metadata in place, so that no database read is needed
      // later.
      internal set
      {
        this.spatialMetaData = value;
      }
    }

    #region internal stuff
    [CanBeNull]
    public BoundingCube CalculateLayerBounds(out int numberOfGeometries)
    {
      // Only spatial columns have layer bounds; any other type throws.
      if (DbDataType != DbDataType.Geometry)
        throw new InvalidOperationException("Cannot calculate layer bounds af attribute with type " + DbDataType + ".");

      BoundingCube layerBounds = new BoundingCube();
      // The count covers only geometries that could be built; invalid ones are skipped silently.
      numberOfGeometries = 0;

      StringBuilder queryBuilder = new StringBuilder();
      // Builds the filter "[name] is not null" so that only rows with a geometry are read.
      SqlServerObjectName.AppendIdentifier(name, queryBuilder);
      queryBuilder.Append(" is not null");

      foreach (object[] values in this.Table.Select(
        new[] { new KeyValuePair<IAttribute, Type>(this, typeof(DatabaseValues)) }, queryBuilder.ToString(),
        null, CommandRewriter.OptimizationLevel.High))
      {
        DatabaseValues databaseValues = (DatabaseValues)values[0];
        if (databaseValues != null && !databaseValues.IsNullGeometry)
          try
          {
            Geometry geometry = databaseValues.BuildGeometry();
            BoundingCube bounds = geometry.Bounds;
            layerBounds.UpdateBounds(bounds);
            ++numberOfGeometries;
          }
          catch (Graphic.Exceptions.InvalidGeometryException)
          {
          }
      }

      // use the layer bounds only when it is valid in 2D, otherwise return null.
      if (!layerBounds.IsValid2D)
      {
        // No valid 2D extent, for example when no geometry was counted, gives null;
        // numberOfGeometries is still set.
        return null;
      }
      return layerBounds;
    }
    #endregion

    /// <summary>
    /// Trims whitespace, then repeatedly removes one pair of parentheses while the text both starts
    /// with '(' and ends with ')', e.g. " ((N'x')) " becomes N'x'. Null or empty input is returned
    /// unchanged.
    /// </summary>
    [CanBeNull]
    private string TrimDefaultExpression(string expression)
    {
      if (!string.IsNullOrEmpty(expression))
      {
        string trimmedDefaultExpression = expression.Trim();
        while (trimmedDefaultExpression.Length > 0
          && trimmedDefaultExpression[0] == '('
          && trimmedDefaultExpression[trimmedDefaultExpression.Length - 1] == ')')
        {
          trimmedDefaultExpression = trimmedDefaultExpression.Substring(1, trimmedDefaultExpression.Length - 2);
          trimmedDefaultExpression = trimmedDefaultExpression.Trim();
        }
        return trimmedDefaultExpression;
      }
      return expression;
    }

    /// <summary>
    /// Queries the default constraint right away and returns a drop statement for the first name
    /// found, or null when the column has no default constraint.
    /// </summary>
    [CanBeNull]
    private string BuildDropDefaultStatement()
    {
      using (Command command = new Command(selectDefaultConstraints, this.table.Connection))
      {
        {
          command.Parameters.Add(new DataParameter(parameterObjectId, DbDataType.Int32,
            this.table.ObjectId, System.Data.ParameterDirection.Input));
          command.Parameters.Add(new DataParameter(parameterColumnId, DbDataType.Int32,
            this.columnId, System.Data.ParameterDirection.Input));
        }
        using (DataReader reader = command.ExecuteReader())
        {
          if (reader.Read())
          {
            string constraintName = reader.GetString(0);
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("alter table ");
            queryBuilder.Append(this.table.ObjectName.ToString());
            queryBuilder.Append(" drop constraint ");
            SqlServerObjectName.AppendIdentifier(constraintName, queryBuilder);
            return queryBuilder.ToString();
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Builds "alter table T add default &lt;expression&gt; for [column]"; the statement does not
    /// name the constraint.
    /// </summary>
    private string BuildCreateDefaultStatement(string expression)
    {
      StringBuilder queryBuilder = new StringBuilder();
      queryBuilder.Append("alter table ");
      queryBuilder.Append(this.table.ObjectName.ToString());
      queryBuilder.Append(" add default ");
      queryBuilder.Append(expression);
      queryBuilder.Append(" for ");
      SqlServerObjectName.AppendIdentifier(this.name, queryBuilder);
      return queryBuilder.ToString();
    }

    /// <summary>
    /// An empty list does nothing and a single statement runs directly. Several statements run
    /// inside one transaction that is committed only after the last one succeeds, so an exception
    /// skips the commit.
    /// </summary>
    private void ExecuteNonQueries(List<string> sqls)
    {
      int count = sqls.Count;
      if (count > 0)
      {
        if (count == 1)
        {
          using (Command command = new Command(sqls[0], this.table.Connection))
          {
            command.ExecuteNonQuery();
          }
        }
        else
        {
          Connection connection = this.table.Connection;
          using (Transaction transaction = connection.BeginTransaction())
          {
            for (int i = 0; i < count; ++i)
              using(Command command = new Command(sqls[i], this.table.Connection))
                command.ExecuteNonQuery();
            transaction.Commit();
          }
        }
      }
    }
    #endregion
    #region IAttribute Members

    /// <summary>
    /// The interface view returns the same owning table as the public property, or null for
    /// API-built attributes.
    /// </summary>
    ITable IAttribute.Table { get { return table; } }

    #endregion
  }
}
