/*
 * Produces SQL Server flavoured SQL text for the shared builder. It turns values into T-SQL
 * literals or into values bound to command parameters, quotes table and column names, builds case,
 * coalesce and concatenation expressions, picks unique parameter names and writes column
 * definitions. GetSqlLiteral and GetParameterBindingValue branch on DbDataType in matching ways. A
 * geometry literal is made by first getting FGF database values from GetParameterBindingValue and
 * then passing them to the DatabaseValues overload of GetSqlLiteral. The connection's schema info
 * supplies the current server and database names, and its document settings supply fallback
 * spatial settings and the geography choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Spatial;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
  using Autodesk.Map.IM.Tools.Delegates;

  public class SqlServerSqlBuilder : CommonSqlBuilder
  {
    /// <summary>
    /// Exposed through MaxInConditionLength as the limit this dialect reports to the base builder.
    /// </summary>
    private const int MAX_IN_CONDITION_LENGTH = 400;

    public SqlServerSqlBuilder([NotNull] Connection connection)
      : base(connection)
    {
    }

    /// <summary>
    /// Writes only the quoted column name, with no table or alias prefix.
    /// </summary>
    public override void AppendAttributeName(StringBuilder builder, IAttribute attribute)
    {
      SqlServerObjectName.AppendIdentifier(attribute.Name, builder);
    }

    /// <summary>
    /// Qualifies the name only as far as it leaves the connection's context. A different server
    /// gives server.database.schema.name, a different database on the same server gives
    /// database.schema.name, and otherwise it is schema.name. The comparisons are ordinal, so a
    /// name differing only in case counts as different and is written out.
    /// </summary>
    public override void AppendTableName(StringBuilder builder, ITable table)
    {
      SqlServerObjectName objectName = ((SqlServerTable)table).ObjectName;
      SqlServerSchemaInfo schemaInfo = (SqlServerSchemaInfo)Connection.GetSchemaInfo();
      if (!string.IsNullOrEmpty(objectName.Server) && !string.Equals(schemaInfo.ServerName, objectName.Server, StringComparison.Ordinal))
      {
        SqlServerObjectName.AppendIdentifier(objectName.Server, builder);
        builder.Append('.');
        SqlServerObjectName.AppendIdentifier(objectName.Database, builder);
        builder.Append('.');
      }
      else if (!string.IsNullOrEmpty(objectName.Database) && !string.Equals(schemaInfo.DatabaseName, objectName.Database, StringComparison.Ordinal))
      {
        SqlServerObjectName.AppendIdentifier(objectName.Database, builder);
        builder.Append('.');
      }
      SqlServerObjectName.AppendIdentifier(objectName.Schema, builder);
      builder.Append('.');
      SqlServerObjectName.AppendIdentifier(objectName.Name, builder);
    }

    /// <summary>
    /// No row-id pseudo column is offered for this dialect.
    /// </summary>
    public override string RowIdPseudoColumn => null;

    /// <summary>
    /// Renders a value as inline SQL text. Null and DBNull become the keyword null for every
    /// supported type. Other throws NotSupportedException and unlisted types throw
    /// NotImplementedException.
    /// </summary>
    [NotNull]
    public override string GetSqlLiteral(object value, DbDataType type, Lazy<IAttribute> attribute)
    {
      switch (type)
      {
        case DbDataType.BLOB:
          byte[] bytes;
          if (value == null || DBNull.Value == value)
            return "null";
          // Non-byte values are written as UTF-8 text without a byte order mark, so the literal
          // holds only the text's bytes.
          if (!(value is byte[]))
          {
            using (MemoryStream memoryStream = new MemoryStream())
            {
              using (StreamWriter streamWriter = new StreamWriter((Stream)memoryStream, new UTF8Encoding(false)))
                streamWriter.Write(value.ToString());
              bytes = memoryStream.ToArray();
            }
          }
          else
            bytes = (byte[])value;
          // Each byte becomes two lowercase hex digits, high nibble first. For example byte 165
          // gives 165>>4 = 10 → 'a' and 165&15 = 5 → '5', so the text is "a5". An empty array
          // yields just "0x".
          StringBuilder hexLiteral = new StringBuilder();
          hexLiteral.Append("0x");
          foreach (byte byteValue in bytes)
          {
            int index = (int)byteValue >> 4 & 15;
            hexLiteral.Append("0123456789abcdef"[index]);
            index = (int)byteValue & 15;
            hexLiteral.Append("0123456789abcdef"[index]);
          }
          return hexLiteral.ToString();
        case DbDataType.Boolean:
          if (value == null || DBNull.Value == value)
            return "null";
          if (value is bool)
            return !(bool)value ? "0" : "1";
          // Non-bool values go through PrepareNumericalValue, so NaN becomes null, an enum becomes
          // its underlying number, and any nonzero number becomes "1".
          object boolValue = this.PrepareNumericalValue(value);
          if (boolValue == null)
            return "null";
          return !Convert.ToBoolean(boolValue) ? "0" : "1";
        case DbDataType.Byte:
        case DbDataType.Int32:
        case DbDataType.Double:
        case DbDataType.Int64:
        case DbDataType.Single:
        case DbDataType.Int16:
          object numericValue = this.PrepareNumericalValue(value);
          if (numericValue == null)
            return "null";
          // Invariant formatting keeps '.' as the decimal separator, so 1.5 is written "1.5" even
          // under a culture that uses a comma.
          return string.Format((IFormatProvider)NumberFormatInfo.InvariantInfo, "{0}", numericValue);
        case DbDataType.String:
        case DbDataType.CLOB:
          // Guid.Empty is treated as a missing value, the same as null.
          if (value == null || DBNull.Value == value || Guid.Empty.Equals(value))
            return "null";
          string str = value as string ?? string.Format((IFormatProvider)CultureInfo.InvariantCulture, "{0}", value);
          // The N prefix makes a Unicode literal, and each single quote is doubled so the text
          // cannot end the literal early: it's becomes N'it''s'.
          StringBuilder unicodeLiteral = new StringBuilder();
          unicodeLiteral.Append('N');
          unicodeLiteral.Append('\'');
          foreach (char ch in str)
          {
            if (ch == '\'')
              unicodeLiteral.Append("''");
            else
              unicodeLiteral.Append(ch);
          }
          unicodeLiteral.Append('\'');
          return unicodeLiteral.ToString();
        case DbDataType.DateTime:
          if (value == null || DBNull.Value == value)
            return "null";
          // The target type comes from the column's declared SQL type when the attribute resolves
          // to a SqlServerAttribute of DateTime type. Otherwise datetime2 is used.
          string dateType = string.Empty;
          if (attribute != null)
          {
            SqlServerAttribute sqlServerAttribute = attribute.Invoke() as SqlServerAttribute;
            if (sqlServerAttribute != null && sqlServerAttribute.DbDataType == DbDataType.DateTime)
              dateType = sqlServerAttribute.DataType;
          }
          if (string.IsNullOrEmpty(dateType))
            dateType = "datetime2";
          // A DateTimeOffset headed for a datetimeoffset column keeps its offset. The K specifier
          // writes it, and convert style 127 reads the ISO 8601 text with the zone.
          if (value is DateTimeOffset && (string.IsNullOrEmpty(dateType) || dateType.StartsWith("datetimeoffset", StringComparison.Ordinal)))
          {
            DateTimeOffset dateTimeOffset = (DateTimeOffset)value;
            string newValue = dateTimeOffset.ToString("yyyy-MM-dd\\THH:mm:ss.FFFFFFFK", (IFormatProvider)CultureInfo.InvariantCulture);
            return string.Format("convert(datetimeoffset(7),'{0}',127)", (object)newValue);
          }
          else
          {
            // A DateTimeOffset drops its offset; other non-DateTime values are emitted as quoted
            // text for the server to convert.
            DateTime dateTime;
            if (value is DateTimeOffset offsetValue)
              dateTime = offsetValue.DateTime;
            else if (value is IConvertible convertible && convertible.GetTypeCode() == TypeCode.DateTime)
              dateTime = convertible.ToDateTime((IFormatProvider)null);
            else
              return this.GetSqlLiteral((object)value.ToString(), DbDataType.String, null);
            // Any type name ending in "datetime" gets three fractional digits, and other types get
            // seven. F trims trailing zeros, so half a second prints as ".5" and a whole second
            // prints no fraction.
            string dateFormat = dateType.EndsWith("datetime", StringComparison.OrdinalIgnoreCase) ? "yyyy-MM-dd\\THH:mm:ss.FFF" : "yyyy-MM-dd\\THH:mm:ss.FFFFFFF";
            string newValue = dateTime.ToString(dateFormat, (IFormatProvider)CultureInfo.InvariantCulture);
            // Style 126 tells convert to read the ISO 8601 text, so parsing does not depend on the
            // server's language or date format settings.
            return string.Format("convert({0},'{1}',126)", (object)dateType, (object)newValue);
          }
        case DbDataType.Geometry:
          // A DatabaseValues that reports a null geometry is also written as null.
          if (value == null || DBNull.Value == value || value is DatabaseValues databaseValues && databaseValues.IsNullGeometry)
            return "null";
          // Encoding goes through the binding path, so the same dimension, tolerance and
          // coordinate system fallbacks apply. That path throws when attribute is null.
          DatabaseValues parameterBindingValue = (DatabaseValues)this.GetParameterBindingValue(value, type, attribute);
          return this.GetSqlLiteral(parameterBindingValue);
        case DbDataType.Other:
          throw new NotSupportedException();
        default:
          throw new NotImplementedException();
      }
    }

    [DelegationMethod]
    [NotNull]
    public override string GetSqlLiteral(DatabaseValues values)
    {
      // Only SqlServerFgfDatabaseValues can render themselves as SQL text. Any other
      // DatabaseValues type throws.
      if (values == null)
        return "null";
      if (values is SqlServerFgfDatabaseValues fgfDatabaseValues)
        return fgfDatabaseValues.ConvertToSqlString();
      throw new ArgumentOutOfRangeException(nameof (values));
    }

    [DelegationMethod]
    [NotNull]
    public override string GetSqlLiteral(DateTime value)
    {
      // Writes seven fractional digits with trailing zeros trimmed. The DateTime's Kind is not
      // written.
      string newValue = value.ToString("yyyy-MM-dd\\THH:mm:ss.FFFFFFF", (IFormatProvider)CultureInfo.InvariantCulture);
      return string.Format("convert(datetime2,'{0}',126)", (object)newValue);
    }

    /// <summary>
    /// Converts a value into the .NET object bound to a command parameter for the given type. Null,
    /// DBNull and NaN numbers become null, and every numeric type is converted with Convert, which
    /// throws on values outside the target range.
    /// </summary>
    public override object GetParameterBindingValue(
      object value,
      DbDataType type,
      Lazy<IAttribute> attribute)
    {
      switch (type)
      {
        case DbDataType.BLOB:
          if (value == null || DBNull.Value == value)
            return (object)null;
          byte[] numArray;
          // A byte[] is handed back as the same instance. Any other value is encoded as UTF-8 text
          // without a byte order mark, as in GetSqlLiteral.
          if (!(value is byte[]))
          {
            using (MemoryStream memoryStream = new MemoryStream())
            {
              using (StreamWriter streamWriter = new StreamWriter((Stream)memoryStream, new UTF8Encoding(false)))
                streamWriter.Write(value.ToString());
              numArray = memoryStream.ToArray();
            }
          }
          else
            return value;
          return (object)numArray;
        case DbDataType.Boolean:
          if (value == null || DBNull.Value == value)
            return (object)null;
          if (value is bool)
            return value;
          object boolValue = this.PrepareNumericalValue(value);
          if (boolValue == null)
            return (object)null;
          return (object)Convert.ToBoolean(boolValue);
        case DbDataType.Byte:
          object byteValue = this.PrepareNumericalValue(value);
          if (byteValue == null)
            return (object)null;
          // Convert.ToByte accepts only 0 to 255. A value such as 300 throws OverflowException.
          return (object)Convert.ToByte(byteValue);
        case DbDataType.String:
        case DbDataType.CLOB:
          if (value == null || DBNull.Value == value || Guid.Empty.Equals(value))
            return (object)null;
          return (object)string.Format((IFormatProvider)CultureInfo.InvariantCulture, "{0}", value);
        case DbDataType.DateTime:
          if (value == null || DBNull.Value == value)
            return (object)null;
          // Unlike the literal path, a DateTimeOffset is bound with its offset intact. A value
          // that is not a DateTime is bound as its string for the server to convert.
          if (value is DateTimeOffset)
            return value;
          if (!(value is IConvertible convertible) || convertible.GetTypeCode() != TypeCode.DateTime)
            return (object)value.ToString();
          return (object)convertible.ToDateTime((IFormatProvider)null);
        case DbDataType.Double:
          object doubleValue = this.PrepareNumericalValue(value);
          if (doubleValue == null)
            return (object)null;
          return (object)Convert.ToDouble(doubleValue);
        case DbDataType.Geometry:
          // The lazy attribute is required here because it is invoked to find the geometry
          // column's settings.
          if (attribute == null)
            throw new ArgumentNullException(nameof (attribute));
          // Database values are turned back into a geometry so they can be encoded again with the
          // settings resolved below.
          if (value is DatabaseValues)
            value = (object)((DatabaseValues)value).BuildGeometry();
          IAttribute geometryAttribute = attribute();
          ICsDescription coordinateSystem;
          int? dimensions;
          double? tolerance;
          if (geometryAttribute == null)
          {
            coordinateSystem = (ICsDescription)null;
            dimensions = new int?();
            tolerance = new double?();
          }
          else
          {
            coordinateSystem = geometryAttribute.CoordinateSystem;
            dimensions = geometryAttribute.NumberOfDimensions;
            tolerance = geometryAttribute.Tolerance.HasValue ? new double?(decimal.ToDouble(geometryAttribute.Tolerance.Value)) : new double?();
          }
          // Missing dimensions or tolerance are looked up on the other columns of the same table.
          // The coordinate system is taken together with the dimensions from the first column that
          // has them. The loop stops as soon as both values are known.
          if (!dimensions.HasValue || !tolerance.HasValue)
          {
            if (geometryAttribute != null)
            {
              foreach (SqlServerAttribute otherAttribute in (IEnumerable<IAttribute>)geometryAttribute.Table.Attributes)
              {
                if (!string.Equals(otherAttribute.Name, geometryAttribute.Name, StringComparison.Ordinal))
                {
                  if (!dimensions.HasValue && otherAttribute.NumberOfDimensions.HasValue)
                  {
                    coordinateSystem = otherAttribute.CoordinateSystem;
                    dimensions = otherAttribute.NumberOfDimensions;
                    if (tolerance.HasValue)
                      break;
                  }
                  if (!tolerance.HasValue && otherAttribute.Tolerance.HasValue)
                  {
                    tolerance = new double?(decimal.ToDouble(otherAttribute.Tolerance.Value));
                    if (dimensions.HasValue)
                      break;
                  }
                }
              }
            }
          }
          // The last fallback is the document's spatial settings. With no settings found, 2
          // dimensions and a tolerance of 0.01 are used, and the coordinate system found so far is
          // kept.
          if (!dimensions.HasValue || !tolerance.HasValue)
          {
            SqlServerDocumentSettings documentSettings = this.Connection.ReadDocumentSettings();
            if (documentSettings.SqlServerSpatialSettings.NoSpatialSettingsFound)
            {
              dimensions = new int?(2);
              tolerance = new double?(0.01);
            }
            else
            {
              dimensions = new int?(documentSettings.SqlServerSpatialSettings.Dimension);
              coordinateSystem = documentSettings.SqlServerSpatialSettings.CoordinateSystem;
              tolerance = new double?(documentSettings.SqlServerSpatialSettings.SpatialTolerance);
            }
          }
          // Three-dimensional bounding cubes are not supported.
          if (dimensions.Value == 3 && value is BoundingCube)
            throw new NotImplementedException();
          // When the schema's data model uses the default version, arcs are linearized in 2D using
          // the resolved tolerance before encoding. 3D geometries throw in that mode.
          if (this.Connection.GetSchemaInfo() is SqlServerSchemaInfo schemaInfo && schemaInfo.DbDataModel.VersionToUse == default)
          {
            if (value is Geometry geometry)
            {
              if (dimensions.Value == 3)
                throw new NotImplementedException();
              geometry.LinearizeArcs2D(tolerance.Value);
            }
          }
          if (geometryAttribute != null)
          {
            // The column is encoded as geography when its declared type is "geography", compared
            // without regard to case.
            bool useGeography = string.Equals("geography", geometryAttribute.DataType, StringComparison.OrdinalIgnoreCase);
            return (object)SqlServerFgfGeomFactory.Instance.CreateDatabaseValues(coordinateSystem, dimensions.Value, value as Geometry, useGeography);
          }
          return (object)SqlServerFgfGeomFactory.Instance.CreateDatabaseValues(coordinateSystem, dimensions.Value, value as Geometry);
        case DbDataType.Int32:
          object int32Value = this.PrepareNumericalValue(value);
          if (int32Value == null)
            return (object)null;
          return (object)Convert.ToInt32(int32Value);
        case DbDataType.Int16:
          object int16Value = this.PrepareNumericalValue(value);
          if (int16Value == null)
            return (object)null;
          return (object)Convert.ToInt16(int16Value);
        case DbDataType.Int64:
          object int64Value = this.PrepareNumericalValue(value);
          if (int64Value == null)
            return (object)null;
          return (object)Convert.ToInt64(int64Value);
        case DbDataType.Other:
          // Values of type Other are passed through untouched.
          return value;
        case DbDataType.Single:
          object singleValue = this.PrepareNumericalValue(value);
          if (singleValue == null)
            return (object)null;
          return (object)Convert.ToSingle(singleValue);
        default:
          throw new NotImplementedException();
      }
    }

    /// <summary>
    /// Returns a parameter name of at most 30 characters that is not yet in usedNames and registers
    /// it there. Put runs last in the condition, so a name is registered only once it has passed
    /// the other checks.
    /// </summary>
    public override string GetParameterName(string proposedName, ITbSet<string> usedNames)
    {
      if (!string.IsNullOrEmpty(proposedName) && proposedName.Length <= 30 && this.IsSqlLanguageIdentifier(proposedName) && (usedNames == null || usedNames.Put(proposedName)))
        return proposedName;
      // Unusable names are converted to a valid identifier cut to 30 characters. On a clash,
      // numeric suffixes from 2 upward are tried, and keywords are skipped as well. If "name" is
      // taken, the next try is "name2", then "name3".
      StringBuilder sqlLanguageIdentifier = this.ConvertToSqlLanguageIdentifier(proposedName, 30);
      string parameterName = sqlLanguageIdentifier.ToString();
      if (usedNames != null && !usedNames.Put(parameterName))
      {
        int baseLength = sqlLanguageIdentifier.Length;
        int suffix = 2;
        while (true)
        {
          string suffixText = suffix.ToString((IFormatProvider)CultureInfo.InvariantCulture);
          if (baseLength + suffixText.Length > 30)
          {
            // The base is cut so the base and suffix fit in 30 characters. A 30-character base
            // with suffix "2" keeps 29 characters, and when the suffix grows to "10" it is cut to
            // 28.
            baseLength = 30 - suffixText.Length;
            sqlLanguageIdentifier.Length = baseLength;
          }
          sqlLanguageIdentifier.Append(suffixText);
          parameterName = sqlLanguageIdentifier.ToString();
          if (SqlServerSqlParser.IsKeyword(parameterName) || !usedNames.Put(parameterName))
          {
            ++suffix;
            sqlLanguageIdentifier.Length = baseLength;
          }
          else
            break;
        }
      }
      return parameterName;
    }

    /// <summary>
    /// Row limits are not built by this dialect, and any call throws.
    /// </summary>
    public override string BuildLimitCondition(int count) => throw new NotImplementedException();

    /// <summary>
    /// Builds a simple CASE over the expression. Keys, values and the default are appended as raw
    /// SQL, so callers must pass literals already rendered. For example, x with {1 → 'a'} and
    /// default 'z' gives "select case x when 1 then 'a' else 'z' end". Branch order follows the
    /// dictionary's enumeration order.
    /// </summary>
    public override string BuildDecodeCondition(
      string expression,
      Dictionary<string, string> keyValueList,
      string defaultValue)
    {
      if (string.IsNullOrEmpty(expression))
        throw new ArgumentNullException(nameof (expression));
      if (keyValueList == null)
        throw new ArgumentNullException(nameof (keyValueList));
      if (keyValueList.Count == 0)
        throw new ArgumentException("collection must not be empty", nameof (keyValueList));
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append("select case ");
      stringBuilder.Append(expression);
      foreach (KeyValuePair<string, string> keyValue in keyValueList)
      {
        stringBuilder.Append(" when ");
        stringBuilder.Append(keyValue.Key);
        stringBuilder.Append(" then ");
        stringBuilder.Append(keyValue.Value);
      }
      if (!string.IsNullOrEmpty(defaultValue))
      {
        stringBuilder.Append(" else ");
        stringBuilder.Append(defaultValue);
      }
      stringBuilder.Append(" end");
      return stringBuilder.ToString();
    }

    /// <summary>
    /// The FGF factory is returned only for geometry columns, and null for every other type.
    /// </summary>
    public override GeomFactory GetGeomFactory(IAttribute attribute)
    {
      if (attribute.DbDataType == DbDataType.Geometry)
        return (GeomFactory)SqlServerFgfGeomFactory.Instance;
      return (GeomFactory)null;
    }

    /// <summary>
    /// Both arguments are required. An empty default throws rather than producing coalesce(x, ).
    /// </summary>
    public override string BuildIfNullCondition(string expression, string defaultValue)
    {
      if (string.IsNullOrEmpty(expression))
        throw new ArgumentNullException(nameof (expression));
      if (string.IsNullOrEmpty(defaultValue))
        throw new ArgumentNullException(nameof (defaultValue));
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append("coalesce(");
      stringBuilder.Append(expression);
      stringBuilder.Append(", ");
      stringBuilder.Append(defaultValue);
      stringBuilder.Append(')');
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Joins the non-empty parts with SQL Server's + operator. ("a", "", "b") gives "a + b", and
    /// all empty parts give an empty string.
    /// </summary>
    public override string BuildConcatExpression([NotNull] params string[] values)
    {
      if (values == null)
        throw new ArgumentNullException(nameof (values));
      StringBuilder stringBuilder = new StringBuilder();
      foreach (string str in values)
      {
        if (!string.IsNullOrEmpty(str))
        {
          stringBuilder.Append(str);
          stringBuilder.Append(" + ");
        }
      }
      // Removes the trailing " + " left after the last part.
      if (stringBuilder.Length > 3)
        stringBuilder.Length -= 3;
      return stringBuilder.ToString();
    }

    protected override int MaxInConditionLength => MAX_IN_CONDITION_LENGTH;

    /// <summary>
    /// Normalises numeric input. Null, DBNull and NaN doubles or floats become null, a bool becomes
    /// 0 or 1, an enum becomes its underlying value, and anything else is returned unchanged.
    /// </summary>
    private object PrepareNumericalValue(object value)
    {
      if (value == null || DBNull.Value == value || (value is double && double.IsNaN((double)value) || value is float && float.IsNaN((float)value)))
        return (object)null;
      if (value is bool)
        return !(bool)value ? (object)0 : (object)1;
      return !(value is Enum enumValue) ? value : this.ConvertToUnderlyingValue(enumValue);
    }

    /// <summary>
    /// Writes the quoted column name, a space and then the column definition, as used where a
    /// column is declared.
    /// </summary>
    internal void AppendColumnRepresentation(StringBuilder builder, IAttribute attribute)
    {
      this.AppendAttributeName(builder, attribute);
      builder.Append(' ');
      this.AppendColumnDefinition(builder, attribute);
    }

    /// <summary>
    /// Writes the SQL type, " not null" when needed and an optional default. An attribute that is
    /// not a SqlServerAttribute is copied into one, and it uses geography only when the document
    /// settings exist and ask for it.
    /// </summary>
    internal void AppendColumnDefinition(StringBuilder builder, IAttribute attribute)
    {
      if (!(attribute is SqlServerAttribute sqlServerAttribute))
      {
        bool useGeography = false;
        SqlServerDocumentSettings documentSettings = this.Connection.ReadDocumentSettings();
        if (!documentSettings.SqlServerSpatialSettings.NoSpatialSettingsFound)
          useGeography = documentSettings.SqlServerSpatialSettings.UseGeography;
        sqlServerAttribute = new SqlServerAttribute(attribute.Name, attribute.Nullable, attribute.TopobaseDataType, useGeography, attribute.Precision, attribute.Scale, attribute.Size, attribute.SizeUnit, attribute.GetDefaultValue());
      }
      builder.Append(sqlServerAttribute.DataType);
      if (!sqlServerAttribute.Nullable)
        builder.Append(" not null");
      // Explicit default text on the column wins. Otherwise a non-null default value is rendered
      // as a literal or a server function name, and nothing is written when both are empty.
      string str = sqlServerAttribute.Default;
      object defaultValue = sqlServerAttribute.GetDefaultValue();
      if (string.IsNullOrEmpty(str) && defaultValue != null)
        str = this.GetSqlLiteralOrFunctionName(defaultValue, sqlServerAttribute.DbDataType, new Lazy<IAttribute>(() => (IAttribute) sqlServerAttribute));
      if (string.IsNullOrEmpty(str))
        return;
      builder.Append(" default ");
      builder.Append(str);
    }

    /// <summary>
    /// Server timestamp defaults become the name of a SQL Server function rather than a literal. A
    /// timestamp that is not a SqlServerTimeStamp is first looked up in the schema info by its
    /// function type.
    /// </summary>
    [NotNull]
    internal string GetSqlLiteralOrFunctionName(
      [CanBeNull] object value,
      DbDataType type,
      [NotNull] Lazy<IAttribute> attribute)
    {
      if (value is IServerTimeStamp serverTimeStamp)
      {
        if (!(serverTimeStamp is SqlServerTimeStamp))
          serverTimeStamp = this.Connection.GetSchemaInfo().GetServerTimeStamp(serverTimeStamp.FunctionType);
        return serverTimeStamp.FunctionName;
      }
      return this.GetSqlLiteral(value, type, attribute);
    }

    /// <summary>
    /// Writes the quoted names as a parenthesised, comma-separated list. A null entry in the
    /// sequence throws.
    /// </summary>
    internal static void AppendAttributeNameList(StringBuilder builder, IEnumerable<IAttribute> attributes)
    {
      builder.Append('(');
      foreach (IAttribute attribute in attributes)
      {
        if (attribute == null)
          throw new ArgumentOutOfRangeException(nameof (attributes));
        SqlServerObjectName.AppendIdentifier(attribute.Name, builder);
        builder.Append(", ");
      }
      // Removes the ", " left after the last name before the closing parenthesis.
      builder.Length -= 2;
      builder.Append(')');
    }
  }
}
