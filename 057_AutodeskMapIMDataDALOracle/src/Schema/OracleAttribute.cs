/*
 * Describes one column of an Oracle table and maps its type to a normalized SQL type text, a .NET
 * type, a DbDataType and a DataType, along with precision, scale and size. The type comes either
 * from Oracle dictionary metadata (table-bound constructor) or from an API DataType (name-only
 * constructors, which build table-less template attributes). Default values are kept as raw SQL
 * text and turned into typed values lazily, on the first GetDefaultValue call. Alter and Drop
 * build ALTER TABLE statements, reset the owning table's cached definition and run them on the
 * table's connection. Spatial metadata (dimension info, coordinate system) is loaded on first use
 * through the owning table, and members that need the table throw InvalidOperationException when
 * there is none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;

using log4net;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Schema
{
  [DebuggerDisplay("Attribute: {Table.Name,nq}.{Name,nq}, Type = {TopobaseDataType}")]
  public class OracleAttribute : IAttribute
  {
    /// <summary>
    /// Owning table, or null for attributes built by the name-only constructors; those serve as
    /// templates only, and Alter, Drop, ToSqlString and the spatial members throw
    /// InvalidOperationException for them.
    /// </summary>
    private readonly OracleTable table;
    private readonly int position;

    private readonly string name;
    private readonly bool nullable;

    /// <summary>
    /// SQL type text as used in DDL, e.g. "VARCHAR2(20 CHAR)" or "NUMBER(10)"; Alter compares it
    /// ordinally against the template's text to decide whether a modify is needed.
    /// </summary>
    private string dataType;
    private Type dotNetType;
    private DbDataType dbDataType;
    private DataType topobaseDataType;
    private int? precision;
    private int? scale;
    private int? size;
    private AttributeLengthUnit? sizeUnit;

    /// <summary>
    /// Raw default text as the database or caller supplied it; it is null when there is no default
    /// or when the default is the literal null.
    /// </summary>
    private string defaultExpression;
    /// <summary>
    /// Typed default, valid only once defaultValueParsed is true; the typed-default constructor
    /// sets both directly, while other instances fill it lazily in GetDefaultValue.
    /// </summary>
    private object defaultValue;
    private bool defaultValueParsed;

    private CoordinateSystemDetails coordinateSystemDetails;
    /// <summary>
    /// Null means spatial metadata has not been read yet; an empty array means it was read and no
    /// dimensions exist, because the Diminfo setter substitutes an empty array for null.
    /// </summary>
    private DimensionalInfo[] diminfo;

    /// <summary>
    /// Builds a column from dictionary metadata: charLength and charLengthUnit apply to character
    /// types, precision and scale to NUMBER, length to RAW and unrecognised types, and dataDefault
    /// is the raw default text.
    /// </summary>
    internal OracleAttribute(OracleTable table, int position, string attributeName, bool nullable, string dataType, int? charLength, AttributeLengthUnit? charLengthUnit, int? precision, int? scale, int? length, string dataDefault)
    {
      this.table = table;
      this.position = position;

      this.name = attributeName;
      this.nullable = nullable;

      SetDataTypesFromMetaData(dataType, charLength, charLengthUnit, precision, scale, length);
      // Only stores the text; parsing waits for GetDefaultValue, which by then can rely on
      // dbDataType set just above.
      SetDefaultExpression(dataDefault);
    }

    /// <summary>
    /// Template with a typed default: the parsed flag is set so GetDefaultValue returns the object
    /// unchanged, and Default stays null, so Alter renders the value as an SQL literal through
    /// OracleSqlBuilder. Unsupported types or a missing size make SetDataTypeFromApi throw.
    /// </summary>
    internal OracleAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit, object defaultValue)
    {
      if (name == null) throw new ArgumentNullException("name");

      this.name = name;
      this.nullable = nullable;

      this.defaultValue = defaultValue;
      defaultValueParsed = true;

      SetDataTypeFromApi(dataType, precision, scale, size, sizeUnit);
    }

    /// <summary>
    /// Template with a default given as SQL text; null, empty or "null" in any case leaves the
    /// attribute without a default.
    /// </summary>
    internal OracleAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit, string defaultExpression)
    {
      if (name == null) throw new ArgumentNullException("name");

      this.name = name;
      this.nullable = nullable;

      SetDefaultExpression(defaultExpression);

      SetDataTypeFromApi(dataType, precision, scale, size, sizeUnit);
    }

    /// <summary>
    /// Binds a template's name, type and default to a new table and position. Spatial fields are
    /// not copied, so diminfo starts null and is read from the new table on first use.
    /// </summary>
    internal OracleAttribute(OracleTable table, int position, OracleAttribute template)
    {
      this.table = table;
      this.position = position;

      name = template.name;
      nullable = template.nullable;

      dataType = template.dataType;
      dotNetType = template.dotNetType;
      dbDataType = template.dbDataType;
      topobaseDataType = template.topobaseDataType;

      precision = template.precision;
      scale = template.scale;
      size = template.size;
      sizeUnit = template.sizeUnit;

      defaultExpression = template.defaultExpression;
      defaultValue = template.defaultValue;
      defaultValueParsed = template.defaultValueParsed;
    }

    /// <summary>
    /// Turns an Oracle type name into the four type fields plus size details. Example: "NUMBER"
    /// with precision 8 and scale 0 gives "NUMBER(8)", int and Int32; "VARCHAR2" with length 20 and
    /// unit Character gives "VARCHAR2(20 CHAR)" with Size 20.
    /// </summary>
    private void SetDataTypesFromMetaData(string type, int? charLength, AttributeLengthUnit? charLengthUnit, int? numericPrecision, int? numericScale, int? dataLength)
    {
      switch (type)
      {
        case "BFILE":
          {
            dataType = "BFILE";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.BFile;

            break;
          }

        case "BINARY_DOUBLE":
          {
            dataType = "BINARY_DOUBLE";
            dotNetType = typeof(double);
            dbDataType = DbDataType.Double;
            topobaseDataType = Data.DataType.Number;

            break;
          }

        case "BINARY_FLOAT":
          {
            dataType = "BINARY_FLOAT";
            dotNetType = typeof(float);
            dbDataType = DbDataType.Single;
            topobaseDataType = Data.DataType.Number;

            break;
          }

        case "BLOB":
          {
            dataType = "BLOB";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.Blob;

            break;
          }

        case "CHAR":
          {
            // With a null unit the helper returns an empty string, so a length of 10 yields
            // "CHAR(10 )".
            dataType = string.Format(CultureInfo.InvariantCulture, "CHAR({0} {1})", charLength, GetAttributeLengthUnitString(charLengthUnit));
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.Char;

            size = charLength;
            sizeUnit = charLengthUnit;
            break;
          }

        case "CLOB":
          {
            dataType = "CLOB";
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.Clob;
            break;
          }

        case "DATE":
          {
            dataType = "DATE";
            dotNetType = typeof(DateTime);
            dbDataType = DbDataType.DateTime;
            topobaseDataType = Data.DataType.Date;
            break;
          }

        case "FLOAT":
          {
            dataType = "FLOAT";
            dotNetType = typeof(double);
            dbDataType = DbDataType.Double;
            topobaseDataType = Data.DataType.Number;
            break;
          }

        case "LONG":
          {
            dataType = "LONG";
            dotNetType = typeof(string);
            dbDataType = DbDataType.CLOB;
            topobaseDataType = Data.DataType.Long;
            break;
          }

        case "LONG RAW":
          {
            dataType = "LONG RAW";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.Blob;
            break;
          }

        case "MLSLABEL":
          {
            dataType = "MLSLABEL";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.UnknownAttribute;
            // Size is fixed at 5 for this type regardless of the metadata passed in.
            size = 5;
            break;
          }

        case "NCHAR":
          {
            // National character types always record their size in characters, whatever unit was
            // supplied.
            dataType = string.Format(CultureInfo.InvariantCulture, "NCHAR({0})", charLength);
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.NChar;
            size = charLength;
            sizeUnit = AttributeLengthUnit.Character;
            break;
          }

        case "NCLOB":
          {
            dataType = "NCLOB";
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.NClob;
            break;
          }

        case "NUMBER":
          {
            // A missing or zero precision is treated as an unconstrained NUMBER: the type becomes
            // double and Precision and Scale stay null.
            if (numericPrecision.HasValue && numericPrecision.Value != 0)
            {
              if (numericScale.HasValue && numericScale.Value != 0)
              {
                // Any nonzero scale, e.g. NUMBER(10,2), needs fractions and therefore maps to
                // double.
                dataType = string.Format(CultureInfo.InvariantCulture, "NUMBER({0},{1})", numericPrecision, numericScale);
                dotNetType = typeof(double);
                dbDataType = DbDataType.Double;
                precision = numericPrecision;
                scale = numericScale;
              }
              else
              {
                dataType = string.Format(CultureInfo.InvariantCulture, "NUMBER({0})", numericPrecision);
                // The integer type is the narrowest one that holds every value of that many
                // digits: up to 4 digits fits short, up to 9 fits int, up to 18 fits long, and 19
                // or more falls back to double. Example: NUMBER(12) becomes long and Int64.
                if (numericPrecision <= 4)
                {
                  dotNetType = typeof(short);
                  dbDataType = DbDataType.Int16;
                }
                else if (numericPrecision <= 9)
                {
                  dotNetType = typeof(int);
                  dbDataType = DbDataType.Int32;
                }
                else if (numericPrecision <= 18)
                {
                  dotNetType = typeof(long);
                  dbDataType = DbDataType.Int64;
                }
                else
                {
                  dotNetType = typeof(double);
                  dbDataType = DbDataType.Double;
                }

                precision = numericPrecision;
                scale = 0;
              }
            }
            else
            {
              dataType = "NUMBER";
              dotNetType = typeof(double);
              dbDataType = DbDataType.Double;
            }

            topobaseDataType = Data.DataType.Number;
            break;
          }

        case "NVARCHAR2":
          {
            dataType = string.Format(CultureInfo.InvariantCulture, "NVARCHAR2({0})", charLength);
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.NVarchar2;
            size = charLength;
            sizeUnit = AttributeLengthUnit.Character;
            break;
          }

        case "RAW":
          {
            // RAW sizes come from the byte length argument rather than the character length.
            dataType = string.Format(CultureInfo.InvariantCulture, "RAW({0})", dataLength);
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.Raw;
            size = dataLength;
            sizeUnit = AttributeLengthUnit.Byte;
            break;
          }

        case "ROWID":
          {
            dataType = "ROWID";
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.RowID;
            break;
          }

        // Both spellings are stored as "SDO_GEOMETRY"; the API path in SetDataTypeFromApi writes
        // "MDSYS.SDO_GEOMETRY".
        case "GEOMETRY":
        case "MDSYS.SDO_GEOMETRY":
          {
            dataType = "SDO_GEOMETRY";
            dotNetType = typeof(Geometry);
            dbDataType = DbDataType.Geometry;
            topobaseDataType = Data.DataType.Geometry;
            break;
          }

        case "UROWID":
          {
            dataType = "UROWID";
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.RowID;
            break;
          }

        case "VARCHAR2":
          {
            dataType = string.Format(CultureInfo.InvariantCulture, "VARCHAR2({0} {1})", charLength, GetAttributeLengthUnitString(charLengthUnit));
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.Varchar2;
            size = charLength;
            sizeUnit = charLengthUnit;
            break;
          }

        default:
          {
            // Unrecognised names are kept verbatim as the type text.
            dataType = type;
            // Prefix tests are needed because the dictionary name carries its qualifiers, e.g.
            // "TIMESTAMP(6) WITH TIME ZONE"; for these the scale argument is stored as Size.
            if (type.StartsWith("TIMESTAMP", StringComparison.Ordinal))
            {
              dotNetType = typeof(DateTime);
              dbDataType = DbDataType.DateTime;
              topobaseDataType = Data.DataType.TimeStamp;
              size = numericScale;
            }
            else if (type.StartsWith("INTERVAL", StringComparison.Ordinal))
            {
              dotNetType = typeof(TimeSpan);
              dbDataType = DbDataType.Interval;
              topobaseDataType = Data.DataType.UnknownAttribute;
            }
            else if (string.Equals("UNDEFINED", type, StringComparison.Ordinal))
            {
              // object data types has only attributes, no data
              dotNetType = typeof(object);
              dbDataType = DbDataType.Interval;
              topobaseDataType = Data.DataType.UnknownAttribute;
            }
            else
            {
              // Types nobody recognises keep every numeric detail that was passed in, so callers
              // can still inspect them.
              dotNetType = typeof(object);
              dbDataType = DbDataType.Interval;
              topobaseDataType = Data.DataType.UnknownAttribute;
              scale = numericScale;
              precision = numericPrecision;
              size = dataLength;
            }

            break;
          }
      }
    }

    /// <summary>
    /// Builds the type fields from an API DataType. It throws ArgumentOutOfRangeException for
    /// UnknownAttribute, UnknownTable, RowID, Table and any unlisted value, and
    /// ArgumentNullException when Char, NChar, NVarchar2, Raw or Varchar2 come without a size.
    /// </summary>
    [BlameCallerForException(typeof(ArgumentException), MatchInheriting = true)]
    private void SetDataTypeFromApi(DataType dataType, int? precision, int? scale, int? size, AttributeLengthUnit? sizeUnit)
    {
      switch (dataType)
      {
        case Data.DataType.UnknownAttribute:
          throw new ArgumentOutOfRangeException("dataType");

        case Data.DataType.BFile:
          {
            this.dataType = "BFILE";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.BFile;
            break;
          }

        case Data.DataType.Blob:
          {
            this.dataType = "BLOB";
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.Blob;
            break;
          }

        case Data.DataType.UnknownTable:
          throw new ArgumentOutOfRangeException("dataType");

        case Data.DataType.Char:
          {
            if (!size.HasValue)
              throw new ArgumentNullException("size");

            // The unit is written into the text, so the same size with Byte and with Character
            // gives different type strings, and Alter sees them as a type change.
            this.dataType = string.Format(CultureInfo.InvariantCulture, "CHAR({0} {1})", size, GetAttributeLengthUnitString(sizeUnit));
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.Char;
            this.size = size;
            this.sizeUnit = sizeUnit;
            break;
          }

        case Data.DataType.Clob:
          {
            this.dataType = "CLOB";
            dotNetType = typeof(string);
            // Unlike the metadata path, which uses String for CLOB, this path maps Clob to
            // DbDataType.CLOB; GetDefaultValue handles both values in the same branch.
            dbDataType = DbDataType.CLOB;
            topobaseDataType = Data.DataType.Clob;
            break;
          }

        case Data.DataType.Date:
          {
            this.dataType = "DATE";
            dotNetType = typeof(DateTime);
            dbDataType = DbDataType.DateTime;
            topobaseDataType = Data.DataType.Date;
            break;
          }

        case Data.DataType.Geometry:
          {
            this.dataType = "MDSYS.SDO_GEOMETRY";
            dotNetType = typeof(Geometry);
            dbDataType = DbDataType.Geometry;
            topobaseDataType = Data.DataType.Geometry;
            break;
          }

        case Data.DataType.Long:
          {
            this.dataType = "LONG";
            dotNetType = typeof(string);
            dbDataType = DbDataType.CLOB;
            topobaseDataType = Data.DataType.Long;
            break;
          }

        case Data.DataType.NChar:
          {
            if (!size.HasValue)
              throw new ArgumentNullException("size");

            this.dataType = string.Format(CultureInfo.InvariantCulture, "NCHAR({0})", size);
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.NChar;
            this.size = size;
            this.sizeUnit = AttributeLengthUnit.Character;
            break;
          }

        case Data.DataType.NClob:
          {
            this.dataType = "NCLOB";
            dotNetType = typeof(string);
            dbDataType = DbDataType.CLOB;
            topobaseDataType = Data.DataType.NClob;
            break;
          }

        case Data.DataType.Number:
          {
            // Uses the same precision and scale rules as the metadata path, so equal inputs give
            // equal type text and Alter does not see a false difference.
            if (precision.HasValue && precision.Value != 0)
            {
              if (scale.HasValue && scale.Value != 0)
              {
                this.dataType = string.Format(CultureInfo.InvariantCulture, "NUMBER({0},{1})", precision, scale);
                dotNetType = typeof(double);
                dbDataType = DbDataType.Double;
                this.precision = precision;
                this.scale = scale;
              }
              else
              {
                this.dataType = string.Format(CultureInfo.InvariantCulture, "NUMBER({0})", precision);
                if (precision <= 4)
                {
                  dbDataType = DbDataType.Int16;
                  dotNetType = typeof(short);
                }
                else if (precision <= 9)
                {
                  dbDataType = DbDataType.Int32;
                  dotNetType = typeof(int);
                }
                else if (precision <= 18)
                {
                  dbDataType = DbDataType.Int64;
                  dotNetType = typeof(long);
                }
                else
                {
                  dbDataType = DbDataType.Double;
                  dotNetType = typeof(double);
                }

                this.precision = precision;
                this.scale = 0;
              }
            }
            else
            {
              this.dataType = "NUMBER";
              dotNetType = typeof(double);
              dbDataType = DbDataType.Double;
            }

            topobaseDataType = Data.DataType.Number;
            break;
          }

        case Data.DataType.NVarchar2:
          {
            if (!size.HasValue)
              throw new ArgumentNullException("size");

            this.dataType = string.Format(CultureInfo.InvariantCulture, "NVARCHAR2({0})", size);
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.NVarchar2;
            this.size = size;
            this.sizeUnit = AttributeLengthUnit.Character;
            break;
          }

        case Data.DataType.Raw:
          {
            if (!size.HasValue)
              throw new ArgumentNullException("size");

            this.dataType = string.Format(CultureInfo.InvariantCulture, "RAW({0})", size);
            dotNetType = typeof(byte[]);
            dbDataType = DbDataType.BLOB;
            topobaseDataType = Data.DataType.Raw;
            this.size = size;
            this.sizeUnit = AttributeLengthUnit.Byte;
            break;
          }

        case Data.DataType.RowID:
          throw new ArgumentOutOfRangeException("dataType");

        case Data.DataType.Table:
          throw new ArgumentOutOfRangeException("dataType");

        case Data.DataType.TimeStamp:
          {
            // A missing size defaults to 6, giving "TIMESTAMP (6)"; the value only goes into the
            // type text.
            if (!size.HasValue)
              size = 6;

            this.dataType = string.Format(CultureInfo.InvariantCulture, "TIMESTAMP ({0})", size);
            dotNetType = typeof(DateTime);
            dbDataType = DbDataType.DateTime;
            topobaseDataType = Data.DataType.TimeStamp;
            break;
          }

        case Data.DataType.Varchar2:
          {
            if (!size.HasValue)
              throw new ArgumentNullException("size");

            this.dataType = string.Format(CultureInfo.InvariantCulture, "VARCHAR2({0} {1})", size, GetAttributeLengthUnitString(sizeUnit));
            dotNetType = typeof(string);
            dbDataType = DbDataType.String;
            topobaseDataType = Data.DataType.Varchar2;
            this.size = size;
            this.sizeUnit = sizeUnit;
            break;
          }

        default:
          throw new ArgumentOutOfRangeException("dataType");
      }
    }

    /// <summary>
    /// Stores the untrimmed text; only the check for a bare null trims it. Example: " NULL " leaves
    /// no default, while " 5 " is stored with its spaces.
    /// </summary>
    private void SetDefaultExpression(string dataDefault)
    {
      if (!string.IsNullOrEmpty(dataDefault))
      {
        string trimmed = dataDefault.Trim();
        if (!string.Equals("null", trimmed, StringComparison.OrdinalIgnoreCase))
          defaultExpression = dataDefault;
      }
    }

    public OracleTable Table
    {
      get { return table; }
    }

    public int Position
    {
      get { return position; }
    }

    public string Name
    {
      get { return name; }
    }

    public bool Nullable
    {
      get { return nullable; }
    }

    public string DataType
    {
      get { return dataType; }
    }

    public Type DotNetType
    {
      get { return dotNetType; }
    }

    [Obsolete("ParameterType is obsolere, use DbDataType instead.", false)]
    public ParameterType ParameterType
    {
      // Derived on each call from dbDataType, so it always matches DbDataType.
      get { return dbDataType.ToParameterType(); }
    }

    public DbDataType DbDataType
    {
      get { return dbDataType; }
    }

    public DataType TopobaseDataType
    {
      get { return topobaseDataType; }
    }

    public int? Precision
    {
      get { return precision; }
    }

    public int? Scale
    {
      get { return scale; }
    }

    public int? Size
    {
      get { return size; }
    }

    public AttributeLengthUnit? SizeUnit
    {
      get { return sizeUnit; }
    }

    public string Default
    {
      get { return defaultExpression; }
    }

    /// <summary>
    /// Parses defaultExpression once according to dbDataType and caches the result. A failed parse
    /// also sets the flag, so the warning is logged once and later calls return null.
    /// </summary>
    public object GetDefaultValue()
    {
      if (!defaultValueParsed)
      {
        if (defaultExpression != null)
        {
          switch (dbDataType)
          {
            // Defaults for geometry and interval columns are never converted, so they return null.
            case DbDataType.Geometry:
            case DbDataType.Interval:
              break;

            case DbDataType.Boolean:
              {
                // A Boolean default must be integer text, and any nonzero value means true: "1"
                // gives true and "0" gives false.
                long value;
                if (long.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                  defaultValue = (value != 0);
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            case DbDataType.Byte:
              {
                byte value;
                if (byte.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            // Keeps only characters inside single quotes; characters outside quotes are dropped,
            // and a doubled quote inside a literal becomes one quote. Trace for 'it''s': the first
            // quote opens, "it" is kept, the next quote closes and sets quoted, the following
            // quote reopens and, because quoted is set, appends one quote, then "s" is kept,
            // giving it's.
            case DbDataType.CLOB:
            case DbDataType.String:
              {
                // remove quotes
                StringBuilder sb = new StringBuilder();
                bool inQuotes = false;
                bool quoted = false;
                foreach (char c in defaultExpression)
                {
                  if (inQuotes)
                  {
                    if (c == '\'')
                    {
                      inQuotes = false;
                      quoted = true;
                    }
                    else
                    {
                      sb.Append(c);
                    }
                  }
                  else
                  {
                    if (c == '\'')
                    {
                      inQuotes = true;
                      if (quoted)
                      {
                        sb.Append('\'');
                      }
                    }
                    // Resetting after every character outside quotes means only a quote that
                    // directly follows a closing quote counts as an escaped quote.
                    quoted = false;
                  }
                }

                defaultValue = sb.ToString();
                break;
              }

            case DbDataType.DateTime:
              {
                // Three forms are recognised: TO_DATE or TO_TIMESTAMP calls, the current-time
                // keywords, and a quoted day-month-year literal.
                string str = defaultExpression.Trim();
                if (str.StartsWith("TO_DATE(", StringComparison.OrdinalIgnoreCase)
                    || str.StartsWith("TO_TIMESTAMP(", StringComparison.OrdinalIgnoreCase))
                {
                  // remove quotes
                  List<string> arguments = new List<string>(3);
                  StringBuilder sb = new StringBuilder();
                  bool inQuotes = false;
                  bool quoted = false;
                  foreach (char c in str)
                  {
                    if (inQuotes)
                    {
                      if (c == '\'')
                      {
                        inQuotes = false;
                        quoted = true;
                      }
                      else
                      {
                        sb.Append(c);
                      }
                    }
                    else
                    {
                      if (c == '\'')
                      {
                        inQuotes = true;
                        if (quoted)
                        {
                          sb.Append('\'');
                        }
                      }
                      else if (c == ',')
                      {
                        arguments.Add(sb.ToString());
                        sb = new StringBuilder();
                      }

                      quoted = false;
                    }
                  }

                  // The last argument is added only when it is non-empty, because a trailing comma
                  // or closing parenthesis leaves the builder empty.
                  if (sb.Length > 0)
                  {
                    arguments.Add(sb.ToString());
                  }

                  // Only the first two arguments, the value text and its format, are passed on;
                  // any further argument is ignored.
                  if (arguments.Count >= 2)
                  {
                    DateTime timeStamp;
                    if (OracleDateHelper.TryParse(arguments[0], arguments[1], out timeStamp))
                      defaultValue = timeStamp;
                  }
                }
                else if (string.Equals("sysdate", str, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("systimestamp", str, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("current_date", str, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("current_timestamp", str, StringComparison.OrdinalIgnoreCase))
                {
                  // The current-time keywords become a server timestamp object rather than a fixed
                  // DateTime. Without a table or connection it is built from the keyword alone;
                  // otherwise the connection's schema info supplies it.
                  Autodesk.Map.IM.Data.Provider.Connection connection = table == null ? null : table.Connection;
                  if (connection == null)
                  {
                    defaultValue = new OracleServerTimeStamp(null, str);
                  }
                  else
                  {
                    OracleSchemaInfo schemaInfo = (OracleSchemaInfo)connection.GetSchemaInfo();
                    defaultValue = schemaInfo.GetServerTimeStamp(str);
                  }
                }
                else if (DateTime.TryParseExact(str, "\"'\"dd-MMM-yy\"'\"", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime timestampDMY)
                         || DateTime.TryParseExact(str, "\"'\"dd-MMM-yy hh.mm.ss tt\"'\"", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out timestampDMY))
                {
                  defaultValue = timestampDMY;
                }

                // defaultValue is assigned only on a successful match above, so null here means
                // none of the forms applied.
                if (defaultValue == null)
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to DataType.", defaultExpression));

                break;
              }

            case DbDataType.Double:
              {
                double value;
                if (double.TryParse(defaultExpression, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            case DbDataType.Int16:
              {
                short value;
                if (short.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            case DbDataType.Int32:
              {
                int value;
                if (int.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            case DbDataType.Int64:
              {
                long value;
                if (long.TryParse(defaultExpression, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }

            case DbDataType.Single:
              {
                float value;
                if (float.TryParse(defaultExpression, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                  defaultValue = value;
                else
                  LogManager.GetLogger(typeof(Data.Attributes)).Warn(string.Format(CultureInfo.InvariantCulture, "Can not convert default value '{0}' to number.", defaultExpression));

                break;
              }
          }
        }

        // Set even when nothing parsed or there was no default, so this work runs at most once per
        // instance.
        defaultValueParsed = true;
      }

      return defaultValue;
    }

    /// <summary>
    /// Changes this column to match a template and issues up to two statements: a rename, then one
    /// modify for the type, default and nullability. Each requested change is first narrowed to
    /// what actually differs.
    /// </summary>
    public void Alter(IAttribute template, bool changeName, bool changeDataType, bool changeDefaultValue)
    {
      if (template == null)
        throw new ArgumentNullException("template");

      if (table == null)
        throw new System.InvalidOperationException();

      OracleAttribute oracleTemplate = template as OracleAttribute;
      // A non-Oracle template is converted with its typed default, so its Default text is null and
      // the default is written as a literal produced by OracleSqlBuilder.
      if (oracleTemplate == null)
      oracleTemplate = new OracleAttribute(template.Name, template.Nullable, template.TopobaseDataType, template.Precision, template.Scale, template.Size, template.SizeUnit, template.GetDefaultValue());

      // Renaming is skipped when the names differ only in case; the names are appended to the SQL
      // exactly as given.
      if (changeName && !string.Equals(Name, oracleTemplate.Name, StringComparison.OrdinalIgnoreCase))
      {
        StringBuilder commandText = new StringBuilder();
        commandText.Append("alter table ");
        table.AppendFullName(commandText);
        commandText.Append(" rename column ");
        commandText.Append(name);
        commandText.Append(" to ");
        commandText.Append(oracleTemplate.Name);
        using (Command cmd = new Command(commandText.ToString(), table.Connection))
        {
          // The table's cached definition is cleared before the statement runs, so later reads
          // through the table reload the column list.
          table.Reset(); // need to reset the table to clear cached table definition
          cmd.ExecuteNonQuery();
        }
      }

      // Narrowed to a real difference in nullability or in the type text, e.g. "VARCHAR2(20 CHAR)"
      // against "VARCHAR2(20 BYTE)" counts as a change.
      if (changeDataType)
      {
        // if type will not change, remove the detection flag
        changeDataType = this.Nullable != oracleTemplate.Nullable
                         || !string.Equals(this.DataType, oracleTemplate.DataType, StringComparison.Ordinal);
      }

      if (changeDefaultValue)
      {
        // With an existing default, the raw text is compared with the template's text, or with the
        // literal made from its typed value; without one, a change is needed only if the template
        // has any default.
        if (this.Default != null)
        {
          string fixedDefault = oracleTemplate.Default;
          if (fixedDefault == null)
          {
            OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(table.Connection);
            fixedDefault = sqlBuilder.GetSqlLiteralOrFunctionName(oracleTemplate.GetDefaultValue(), oracleTemplate.DbDataType, new Tools.Delegates.Lazy<IAttribute>(() => oracleTemplate));
          }

          changeDefaultValue = !string.Equals(this.Default, fixedDefault, StringComparison.Ordinal);
        }
        else
        {
          changeDefaultValue = (oracleTemplate.Default != null || oracleTemplate.GetDefaultValue() != null);
        }
      }

      if (changeDataType || changeDefaultValue)
      {
        StringBuilder commandText = new StringBuilder();
        commandText.Append("alter table ");
        table.AppendFullName(commandText);
        commandText.Append(" modify (");
        // When a rename was requested, the modify targets the new name; if the rename was skipped
        // because only the case differed, the unquoted name still refers to the same column.
        commandText.Append(changeName ? oracleTemplate.Name : Name);
        if (changeDataType)
        {
          commandText.Append(' ');
          commandText.Append(oracleTemplate.DataType);
        }

        if (changeDefaultValue)
        {
          // An existing default that the template lacks is cleared by writing "default null"; if
          // neither side has a default, no default clause is written.
          bool drop = this.defaultExpression != null;
          string fixedDefault = oracleTemplate.Default;
          object defaultValue = oracleTemplate.GetDefaultValue();
          bool add = (fixedDefault != null || defaultValue != null);

          if (drop || add)
          {
            commandText.Append(" default ");
            if (!add)
            {
              commandText.Append("null");
            }
            else if (fixedDefault != null)
            {
              commandText.Append(fixedDefault);
            }
            else
            {
              OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(table.Connection);
              commandText.Append(sqlBuilder.GetSqlLiteralOrFunctionName(defaultValue, oracleTemplate.DbDataType, new Tools.Delegates.Lazy<IAttribute>(() => oracleTemplate)));
            }
          }
        }

        // Nullability is written only when it differs, and the narrowing step above guarantees
        // changeDataType is set in that case. A full result looks like: alter table T modify (COL
        // VARCHAR2(40 CHAR) default 'x' not null).
        if (changeDataType && oracleTemplate.Nullable != this.Nullable)
        {
          if (!oracleTemplate.Nullable)
            commandText.Append(" not");

          commandText.Append(" null");
        }

        commandText.Append(')');
        using (Command cmd = new Command(commandText.ToString(), table.Connection))
        {
          table.Reset(); // need to reset the table to clear cached table definition
          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Drops the column with "alter table T drop (COL)", adding "cascade constraints" when force is
    /// true so dependent constraints are dropped with it.
    /// </summary>
    [DelegationMethod]
    public void Drop(bool force)
    {
      if (table == null)
        throw new System.InvalidOperationException();

      StringBuilder commandText = new StringBuilder();
      commandText.Append("alter table ");
      table.AppendFullName(commandText);
      commandText.Append(" drop (");
      commandText.Append(name);
      commandText.Append(')');
      if (force)
        commandText.Append(" cascade constraints");

      using (Command cmd = new Command(commandText.ToString(), table.Connection))
      {
        table.Reset(); // need to reset the table to clear cached table definition
        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Returns null when the dimension array is empty, otherwise its element count; the first
    /// access triggers ReadSpatialMetaData.
    /// </summary>
    public int? NumberOfDimensions
    {
      get
      {
        DimensionalInfo[] di = diminfo;
        if (di == null)
        {
          ReadSpatialMetaData();
          di = diminfo;
        }

        if (di.Length == 0)
          return null;

        return di.Length;
      }
    }

    public ICsDescription CoordinateSystem
    {
      get
      {
        CoordinateSystemDetails csd = CoordinateSystemDetails;
        return csd == null ? null : csd.CoordinateSystem;
      }
    }

    /// <summary>
    /// Returns the smallest tolerance over all dimensions, e.g. 0.005 and 0.001 give 0.001, or null
    /// when there are no dimensions.
    /// </summary>
    public decimal? Tolerance
    {
      get
      {
        DimensionalInfo[] di = diminfo;
        if (di == null)
        {
          ReadSpatialMetaData();
          di = diminfo;
        }

        if (di.Length == 0)
          return null;

        decimal tolerance = di[0].Tolerance;
        for (int i = 1; i < di.Length; i++)
        {
          decimal newTolerance = di[i].Tolerance;
          if (newTolerance < tolerance)
            tolerance = newTolerance;
        }

        return tolerance;
      }
    }

    /// <summary>
    /// Needs both a table and a connection, because OracleSqlBuilder is built from the connection
    /// and writes the column definition.
    /// </summary>
    public string ToSqlString()
    {
      if (table == null)
        throw new System.InvalidOperationException();

      if (table.Connection == null)
        throw new System.InvalidOperationException();

      StringBuilder sb = new StringBuilder();
      OracleSqlBuilder sqlBuilder = new OracleSqlBuilder(table.Connection);
      sqlBuilder.AppendColumnRepresentation(sb, this);
      return sb.ToString();
    }

    /// <summary>
    /// The coordinate system's Id is cast to int; the result is null when no coordinate system is
    /// known.
    /// </summary>
    public int? SRID
    {
      get
      {
        ICsDescription csd = CoordinateSystem;
        return csd == null ? null : new int?((int)csd.Id);
      }
    }

    public DimensionalInfo[] Diminfo
    {
      get
      {
        DimensionalInfo[] di = diminfo;
        if (di == null)
        {
          ReadSpatialMetaData();
          di = diminfo;
        }

        // Returns a shallow copy, so callers cannot replace entries in the cached array, although
        // the element objects are shared.
        return (DimensionalInfo[])di.Clone();
      }
      internal set
      {
        // Null is stored as an empty array so the attribute counts as read, and later access does
        // not reload.
        diminfo = value ?? new DimensionalInfo[0];
      }
    }

    internal CoordinateSystemDetails CoordinateSystemDetails
    {
      get
      {
        // The check uses diminfo, not coordinateSystemDetails, so after a read a null result means
        // no coordinate system was found, and it is not read again.
        if (diminfo == null)
        {
          ReadSpatialMetaData();
        }

        return coordinateSystemDetails;
      }
      set { coordinateSystemDetails = value; }
    }

    internal bool SpatialMetaDataSet
    {
      // True once dimension info has been read or assigned, even if it is empty.
      get { return diminfo != null; }
    }

    /// <summary>
    /// Loads spatial metadata through the table's own instance of this column, found by name. If
    /// this object is that instance, the table is asked to read its spatial metadata; otherwise the
    /// values are copied from it, and reading its properties triggers its own load. It throws when
    /// there is no table or the table has no column with this name.
    /// </summary>
    [BlameCallerForException(typeof(System.InvalidOperationException))]
    private void ReadSpatialMetaData()
    {
      if (table == null)
        throw new System.InvalidOperationException();

      OracleAttribute attribute;
      if (!table.TryGetAttribute(name, out attribute))
        throw new System.InvalidOperationException();

      if (ReferenceEquals(this, attribute))
      {
        table.ReadSpatialMetaData();
        return;
      }

      Diminfo = attribute.Diminfo;
      CoordinateSystemDetails = attribute.CoordinateSystemDetails;
    }

    /// <summary>
    /// Gives the unit suffix used in CHAR and VARCHAR2 type text: null gives an empty string, and
    /// units other than Byte and Character throw NotImplementedException.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private static string GetAttributeLengthUnitString(AttributeLengthUnit? attributeLengthUnit)
    {
      if (!attributeLengthUnit.HasValue)
        return string.Empty;

      switch (attributeLengthUnit.Value)
      {
        case AttributeLengthUnit.Byte:
          return "BYTE";

        case AttributeLengthUnit.Character:
          return "CHAR";

        default:
          throw new NotImplementedException(string.Format("Case for enum {0} is not implemented", attributeLengthUnit));
      }
    }

    /// <summary>
    /// Explicit interface member that exposes the same table as an ITable, while the public Table
    /// property keeps the OracleTable type.
    /// </summary>
    ITable IAttribute.Table
    {
      get { return table; }
    }
  }
}
