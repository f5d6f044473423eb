/*
 * Models one column of an SQLite table and derives its model type, .NET type, precision, scale and
 * size from the declared type text. Columns read from the database keep their table and position.
 * Columns built from a model type get their type text from BuildDeclaredType and have no table, so
 * Alter, Drop and ToSqlString refuse them. SetTypesFromDeclaredType parses that text back, mapping
 * several model types onto one: Int32 comes back as Number, CaselessChar as Char and Json as Clob.
 * Defaults are held either as an SQL expression or as a given value, and GetDefaultValue and
 * DefaultAsSql convert between them.
 */
using System;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Spatial;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Schema
{
    /// <summary>
    /// A column of an SQLite table. SQLite keeps the declared type text of a column as written, so
    /// the model's type, precision, scale and size are read back from that text, e.g.
    /// "NUMBER(10)" is an integer, "VARCHAR2(50)" a string of at most 50 characters.
    /// </summary>
    public class SqLiteAttribute : IAttribute
    {
        private readonly SqLiteTable table;
        private readonly int position;
        private readonly string name;
        private readonly bool nullable;
        /// <summary>
        /// The declared type text as written, never null. A missing type is stored as "", which
        /// reads as a binary column.
        /// </summary>
        private readonly string dataType;
        private readonly string defaultExpression;
        /// <summary>
        /// The model's default value, used only when defaultValueGiven is set.
        /// </summary>
        private readonly object defaultValue;
        /// <summary>
        /// Marks a model column whose default is a value, so that even a given null value wins over
        /// parsing defaultExpression.
        /// </summary>
        private readonly bool defaultValueGiven;
        private DbDataType dbDataType;
        private DataType topobaseDataType;
        private Type dotNetType;
        /// <summary>
        /// Filled from the first bracketed number; each type branch then clears the ones that do
        /// not apply to it.
        /// </summary>
        private int? precision;
        private int? scale;
        private int? size;

        /// <summary>
        /// A column as SQLite describes it: its declared type text and its default expression.
        /// </summary>
        internal SqLiteAttribute(SqLiteTable table, int position, string name, bool nullable, string dataType,
            string defaultExpression)
        {
            // An empty name is rejected with the same exception as a null one.
            if (String.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            this.table = table;
            this.position = position;
            this.name = name;
            this.nullable = nullable;
            this.dataType = dataType ?? String.Empty;
            this.defaultExpression = defaultExpression;
            // Types are worked out once, here, from the text. Every typed property reads the
            // fields this sets.
            this.SetTypesFromDeclaredType(this.dataType);
        }

        /// <summary>
        /// A column as the model defines it; its SQLite type text is built from the model type.
        /// </summary>
        internal SqLiteAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size,
            AttributeLengthUnit? sizeUnit, object defaultValue)
            : this(null, -1, name, nullable, BuildDeclaredType(dataType, precision, scale, size), null)
        {
            // Set after the chained constructor so that GetDefaultValue returns this object as it
            // is.
            this.defaultValue = defaultValue;
            this.defaultValueGiven = true;
        }

        /// <summary>
        /// A column as the model defines it, whose default is an SQL expression of the database.
        /// </summary>
        internal SqLiteAttribute(string name, bool nullable, DataType dataType, int? precision, int? scale, int? size,
            AttributeLengthUnit? sizeUnit, string defaultExpression)
            : this(null, -1, name, nullable, BuildDeclaredType(dataType, precision, scale, size), defaultExpression)
        {
        }

        public SqLiteTable Table
        {
            get { return this.table; }
        }

        ITable IAttribute.Table
        {
            get { return this.table; }
        }

        /// <summary>The position of the column in its table, starting at 0.</summary>
        public int Position
        {
            get { return this.position; }
        }

        public bool IsPartOfPrimaryKey { get; internal set; }

        /// <summary>The coordinate system and tolerance of a geometry column, when recorded.</summary>
        public SpatialMetaData SpatialMetaData { get; internal set; }

        public string Name
        {
            get { return this.name; }
        }

        public bool Nullable
        {
            get { return this.nullable; }
        }

        public string DataType
        {
            get { return this.dataType; }
        }

        public Type DotNetType
        {
            get { return this.dotNetType; }
        }

        [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
        public ParameterType ParameterType
        {
            get { return this.dbDataType.ToParameterType(); }
        }

        public DbDataType DbDataType
        {
            get { return this.dbDataType; }
        }

        public DataType TopobaseDataType
        {
            get { return this.topobaseDataType; }
        }

        public int? Precision
        {
            get { return this.precision; }
        }

        public int? Scale
        {
            get { return this.scale; }
        }

        public int? Size
        {
            get { return this.size; }
        }

        public AttributeLengthUnit? SizeUnit
        {
            // Sizes are always counted in characters. No size means no unit.
            get { return this.size.HasValue ? AttributeLengthUnit.Character : (AttributeLengthUnit?)null; }
        }

        public string Default
        {
            get { return this.defaultExpression; }
        }

        public int? NumberOfDimensions
        {
            get { return null; }
        }

        public ICsDescription CoordinateSystem
        {
            // Null unless metadata has been attached to the column.
            get { return this.SpatialMetaData == null ? null : this.SpatialMetaData.CoordinateSystem; }
        }

        public decimal? Tolerance
        {
            get { return this.SpatialMetaData == null ? null : this.SpatialMetaData.SpatialTolerance; }
        }

        /// <summary>
        /// The value of the default: a quoted text, a number, or the server time stamp that
        /// CURRENT_TIMESTAMP, CURRENT_DATE or CURRENT_TIME name. NULL and other expressions give null.
        /// </summary>
        public object GetDefaultValue()
        {
            // A model value is returned unchanged and never parsed.
            if (this.defaultValueGiven)
            {
                return this.defaultValue;
            }
            if (this.defaultExpression == null)
            {
                return null;
            }

            string expression = this.defaultExpression.Trim();
            // Removes outer brackets repeatedly, e.g. "((0))" becomes "0". The Length > 1 test
            // keeps a lone "(" from being cut.
            while (expression.Length > 1 && expression[0] == '(' && expression[expression.Length - 1] == ')')
            {
                expression = expression.Substring(1, expression.Length - 2).Trim();
            }
            // A quoted text loses its outer quotes and has doubled quotes undone: 'it''s' gives
            // it's.
            if (expression.Length > 1 && expression[0] == '\'' && expression[expression.Length - 1] == '\'')
            {
                return expression.Substring(1, expression.Length - 2).Replace("''", "'");
            }
            switch (expression.ToUpperInvariant())
            {
                case "NULL":
                    return null;
                case "CURRENT_TIMESTAMP":
                case "CURRENT_DATE":
                case "CURRENT_TIME":
                    // Without a table there is no connection, so the time stamp is null. The
                    // keyword keeps the case it had in the expression.
                    return this.table == null ? null : new SqLiteServerTimeStamp(this.table.Connection, expression);
            }

            long integer;
            // Double columns skip the integer parse, so a default of 5 is returned as 5.0 and not
            // as a long.
            if (this.dbDataType != DbDataType.Double &&
                Int64.TryParse(expression, NumberStyles.Integer, CultureInfo.InvariantCulture, out integer))
            {
                // For a Boolean column, 0 gives false and any other integer gives true.
                return this.dbDataType == DbDataType.Boolean ? (object)(integer != 0) : integer;
            }
            double real;
            if (Double.TryParse(expression, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
            {
                return real;
            }
            // Any other expression, such as a function call, has no value that can be worked out
            // here.
            return null;
        }

        /// <summary>
        /// SQLite cannot alter a column, so the table is built anew with the changed column and its
        /// rows are copied over.
        /// </summary>
        public void Alter(IAttribute template, bool changeName, bool changeDataType, bool changeDefaultValue)
        {
            // template is checked first, so a null template throws ArgumentNullException even when
            // the column has no table.
            if (template == null) throw new ArgumentNullException("template");
            if (this.table == null) throw new InvalidOperationException();

            // A template from another provider is rebuilt as an SQLite column to get its type text
            // and SQL default. GetDefaultValue returns object, so the value overload is chosen.
            SqLiteAttribute typed = template as SqLiteAttribute ?? new SqLiteAttribute(template.Name, template.Nullable,
                template.TopobaseDataType, template.Precision, template.Scale, template.Size, template.SizeUnit,
                template.GetDefaultValue());
            // The altered column keeps this table and position. Nullability always follows the
            // template, whatever the three flags say.
            SqLiteAttribute altered = new SqLiteAttribute(this.table, this.position,
                changeName ? template.Name : this.name, template.Nullable,
                changeDataType ? typed.DataType : this.dataType,
                changeDefaultValue ? typed.DefaultAsSql() : this.defaultExpression);
            // The table carries out the change, with this column and its replacement.
            this.table.AlterAttributeWorkaround(true, this, altered);
        }

        public void Drop(bool force)
        {
            if (this.table == null) throw new InvalidOperationException();
            this.table.DropAttributesWorkaround(true, force, this);
        }

        public string ToSqlString()
        {
            if (this.table == null) throw new InvalidOperationException();
            StringBuilder builder = new StringBuilder();
            new SqLiteSqlBuilder(this.table.Connection).AppendColumnRepresentation(builder, this);
            return builder.ToString();
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// The default as SQL text: the expression SQLite holds, or the model's value as a literal.
        /// </summary>
        private string DefaultAsSql()
        {
            // An SQL expression is returned as it is. It is also returned, possibly null, when no
            // value was given or the value is null.
            if (this.defaultExpression != null || !this.defaultValueGiven || this.defaultValue == null)
            {
                return this.defaultExpression;
            }
            if (this.defaultValue is string)
            {
                // Quotes are doubled so the text survives as one literal: it's becomes 'it''s',
                // which GetDefaultValue turns back into it's.
                return "'" + ((string)this.defaultValue).Replace("'", "''") + "'";
            }
            if (this.defaultValue is bool)
            {
                // Booleans become 1 or 0, which GetDefaultValue reads back as true or false on a
                // Boolean column.
                return (bool)this.defaultValue ? "1" : "0";
            }
            // Invariant culture writes 1.5 as "1.5", so the literal parses the same whatever the
            // current culture.
            return Convert.ToString(this.defaultValue, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The SQLite type text for a model type; the numbers in brackets keep precision, scale and size.
        /// </summary>
        private static string BuildDeclaredType(DataType dataType, int? precision, int? scale, int? size)
        {
            switch (dataType)
            {
                case Data.DataType.Number:
                case Data.DataType.Int32:
                case Data.DataType.IntegerSixBytes:
                    // Number with precision 10 and scale 2 gives "NUMBER(10,2)". Precision 10 with
                    // scale 0 or none gives "NUMBER(10)", which reads back as a whole number.
                    if (precision.HasValue && precision.Value > 0)
                    {
                        return scale.HasValue && scale.Value != 0
                            ? String.Format(CultureInfo.InvariantCulture, "NUMBER({0},{1})", precision.Value, scale.Value)
                            : String.Format(CultureInfo.InvariantCulture, "NUMBER({0})", precision.Value);
                    }
                    // Without a precision, scale 0 gives "INTEGER", read back as Int64, and no
                    // scale gives "NUMBER", read back as Double.
                    return scale.HasValue && scale.Value == 0 ? "INTEGER" : "NUMBER";
                case Data.DataType.Float:
                case Data.DataType.Double:
                    return "FLOAT";
                case Data.DataType.Char:
                case Data.DataType.CaselessChar:
                    return WithSize("CHAR", size);
                case Data.DataType.NChar:
                    return WithSize("NCHAR", size);
                case Data.DataType.Varchar2:
                    return WithSize("VARCHAR2", size);
                case Data.DataType.NVarchar2:
                    return WithSize("NVARCHAR2", size);
                case Data.DataType.Clob:
                case Data.DataType.Long:
                case Data.DataType.Json:
                    return "CLOB";
                case Data.DataType.NClob:
                    return "NCLOB";
                case Data.DataType.Blob:
                case Data.DataType.Raw:
                case Data.DataType.BFile:
                    return "BLOB";
                case Data.DataType.Boolean:
                    return "BOOLEAN";
                case Data.DataType.Date:
                    return "DATE";
                case Data.DataType.DateTime:
                    return "DATETIME";
                case Data.DataType.TimeStamp:
                    return "TIMESTAMP";
                case Data.DataType.Geometry:
                    return "GEOMETRY";
                case Data.DataType.RowID:
                    return "ROWID";
                default:
                    // Model types with no SQLite text here are rejected, so both model
                    // constructors throw for them.
                    throw new ArgumentOutOfRangeException("dataType");
            }
        }

        private static string WithSize(string type, int? size)
        {
            // A missing or non-positive size leaves the type bare, e.g. "CHAR" and not "CHAR(0)".
            return size.HasValue && size.Value > 0
                ? String.Format(CultureInfo.InvariantCulture, "{0}({1})", type, size.Value)
                : type;
        }

        /// <summary>
        /// Reads the model type from the declared type text, following SQLite's own affinity rules
        /// (INT gives an integer; CHAR, CLOB and TEXT a string; BLOB or no type binary; REAL, FLOA
        /// and DOUB a real) after the type names of the model that SQLite files carry.
        /// </summary>
        private void SetTypesFromDeclaredType(string declaredType)
        {
            // Matching is done on the trimmed, upper-case text, so "varchar2(50)" and
            // "VARCHAR2(50)" give the same result.
            string type = declaredType.Trim().ToUpperInvariant();
            int bracket = type.IndexOf('(');
            string baseName = (bracket < 0 ? type : type.Substring(0, bracket)).Trim();
            if (bracket >= 0)
            {
                int end = type.IndexOf(')', bracket);
                // Takes the text between the brackets. Without a closing bracket it runs to the
                // end, so "NUMBER(10,2)" yields "10" and "2".
                string[] numbers = type.Substring(bracket + 1, (end < 0 ? type.Length : end) - bracket - 1).Split(',');
                int first, second;
                if (Int32.TryParse(numbers[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out first))
                {
                    // The first number serves as precision for numbers and as size for strings.
                    // The branch below that applies keeps one and clears the other.
                    this.precision = first;
                    this.size = first;
                }
                if (numbers.Length > 1 &&
                    Int32.TryParse(numbers[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out second))
                {
                    this.scale = second;
                }
            }

            // The INT test runs first, so any name containing it, such as "BIGINT" or "INTEGER",
            // is an Int64 with scale 0 whatever its brackets held.
            if (baseName == "ROWID" || baseName.Contains("INT"))
            {
                this.Set(DbDataType.Int64, typeof(long), Data.DataType.Number);
                this.scale = 0;
                this.size = null;
            }
            else if (baseName.Contains("GEOM") || baseName == "POINT" || baseName == "LINESTRING" || baseName == "POLYGON")
            {
                this.Set(DbDataType.Geometry, typeof(Geometry), Data.DataType.Geometry);
                this.precision = this.scale = this.size = null;
            }
            else if (baseName.Contains("CHAR") || baseName.Contains("CLOB") || baseName.Contains("TEXT"))
            {
                bool isClob = baseName.Contains("CLOB");
                // NCLOB is tested before the other CLOBs. Any other name containing CHAR or TEXT
                // falls to Varchar2, e.g. "TEXT" or "VARCHAR(20)".
                DataType topobaseType = baseName == "NCLOB" ? Data.DataType.NClob
                    : isClob ? Data.DataType.Clob
                    : baseName.StartsWith("NVARCHAR", StringComparison.Ordinal) ? Data.DataType.NVarchar2
                    : baseName.StartsWith("NCHAR", StringComparison.Ordinal) ? Data.DataType.NChar
                    : baseName == "CHAR" || baseName == "CHARACTER" ? Data.DataType.Char
                    : Data.DataType.Varchar2;
                this.Set(isClob ? DbDataType.CLOB : DbDataType.String, typeof(string), topobaseType);
                this.precision = this.scale = null;
                // Strings keep their size, e.g. 50 from "VARCHAR2(50)"; CLOB types have none.
                if (isClob) this.size = null;
            }
            else if (baseName.Length == 0 || baseName.Contains("BLOB") || baseName == "RAW")
            {
                this.Set(DbDataType.BLOB, typeof(byte[]), Data.DataType.Blob);
                this.precision = this.scale = this.size = null;
            }
            else if (baseName.Contains("BOOL"))
            {
                this.Set(DbDataType.Boolean, typeof(bool), Data.DataType.Boolean);
                this.precision = this.scale = this.size = null;
            }
            else if (baseName.Contains("DATE") || baseName.Contains("TIME"))
            {
                // Only the exact names DATE and TIMESTAMP get their own model types. Other names,
                // such as "DATETIME" or "TIME", map to DateTime.
                this.Set(DbDataType.DateTime, typeof(DateTime),
                    baseName == "DATE" ? Data.DataType.Date : baseName == "TIMESTAMP" ? Data.DataType.TimeStamp : Data.DataType.DateTime);
                this.precision = this.scale = this.size = null;
            }
            else if (!baseName.Contains("REAL") && !baseName.Contains("FLOA") && !baseName.Contains("DOUB") &&
                     this.precision.HasValue && this.precision.Value <= 18 && (!this.scale.HasValue || this.scale.Value == 0))
            {
                // NUMBER(10), NUMERIC(18,0): whole numbers
                this.Set(DbDataType.Int64, typeof(long), Data.DataType.Number);
                // A whole number has scale 0 and no size. Its precision stays, e.g. 10 for
                // "NUMBER(10)".
                this.scale = 0;
                this.size = null;
            }
            else
            {
                // Everything left is a real number: "FLOAT", "NUMBER" without precision,
                // "NUMBER(10,2)" or "NUMBER(20)". Precision and scale stay as parsed.
                this.Set(DbDataType.Double, typeof(double), Data.DataType.Number);
                this.size = null;
            }
        }

        /// <summary>
        /// The three type fields are always set together so they stay consistent with one another.
        /// </summary>
        private void Set(DbDataType dbType, Type netType, DataType topobaseType)
        {
            this.dbDataType = dbType;
            this.dotNetType = netType;
            this.topobaseDataType = topobaseType;
        }
    }
}
