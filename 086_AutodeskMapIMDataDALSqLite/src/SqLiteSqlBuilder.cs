/*
 * Converts .NET values into SQLite SQL text (GetSqlLiteral) and into values for bound parameters
 * (GetParameterBindingValue). It also builds SQLite-specific fragments such as LIMIT, a CASE-based
 * decode, ifnull and column definitions. Both converters switch on the same DbDataType. Null and
 * DBNull become SQL null, numbers and booleans are first normalised by PrepareNumericalValue, and
 * strings and blobs are quoted or encoded. Geometries are wrapped into FGF database values; their
 * dimension and coordinate system come from the attribute, then from another geometry attribute of
 * the same table, then from the connection's document settings. Column definitions render model
 * defaults through GetSqlLiteralOrFunctionName, which falls back to GetSqlLiteral, and
 * GetParameterName keeps names unique and at most 30 characters by recording them in the caller's
 * set.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite
{
    #region Namespaces
    using System;
    using System.IO;
    using System.Text;
    using System.Collections.Generic;
    using System.Globalization;

    using JetBrains.Annotations;

    using Tools.Delegates;
    using Data.Provider;
    using Collections.Generic;
    using Autodesk.Map.IM.Data.DAL.Common;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Schema;
    using Autodesk.Map.IM.Graphic;
    using Spatial;
    using Exception;
    using Sys;
    #endregion

    /// <summary>
    /// SqLite implementation of <see cref="DAL.Sql.ISqlBuilder"/>.
    /// </summary>
    public class SqLiteSqlBuilder : CommonSqlBuilder
    {
        /// <summary>
        /// Limit handed out through the MaxInConditionLength override near the end of the class.
        /// </summary>
        private const int MAX_IN_CONDITION_LENGTH = 400;
        public SqLiteSqlBuilder([NotNull] Provider.Connection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Names SQLite's built-in row identifier column; GetParameterName renames a proposed
        /// parameter called ROWID (any case) to ROW_ID for the same reason.
        /// </summary>
        public override string RowIdPseudoColumn
        {
            get { return "ROWID"; }
        }

        /// <summary>
        /// Throws on a null attribute, returns null when the attribute carries no DataType text so
        /// no select type is imposed, and otherwise defers to the base rule.
        /// </summary>
        [CanBeNull]
        protected override Type GetDefaultSelectTypeFor([NotNull] IAttribute attribute)
        {
            if (attribute == null)
            {
                throw new ArgumentNullException("attribute");
            }

            // If the data type is null (e.g. the created expression attribute)
            // the result should be null too.
            if (string.IsNullOrEmpty(attribute.DataType))
            {
                return null;
            }

            return base.GetDefaultSelectTypeFor(attribute);
        }

        /// <summary>
        /// Builds SQL literal text for a value of the given type; the lazy attribute delegate is
        /// evaluated only in the Geometry branch, and only after the value has turned out to be
        /// non-null.
        /// </summary>
        [NotNull]
        public override string GetSqlLiteral(object value, DbDataType type, Tools.Delegates.Lazy<IAttribute> attribute)
        {
            switch (type)
            {
                // DataType.Blob
                case DbDataType.BLOB:
                    {
                        // Null and DBNull are written as the unquoted keyword null rather than as
                        // an empty blob.
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return "null";
                        }

                        // Anything that is not already a byte array is turned into text with
                        // ToString and encoded as UTF-8 without a byte order mark, so the string
                        // "AB" becomes the bytes 0x41 0x42.
                        if ((value is byte[]) == false)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
                                {
                                    writer.Write(value.ToString());
                                }

                                value = stream.ToArray();
                            }
                        }

                        // Emits SQLite's blob literal form x'...' with two lowercase hex digits
                        // per byte, so the bytes {0x0F, 0xA0} become x'0fa0'.
                        StringBuilder builder = new StringBuilder();
                        builder.Append("x'");

                        foreach (byte current in (byte[])value)
                        {
                            // High nibble first: for 0xA0, (0xA0 >> 4) & 15 = 10 selects 'a', then
                            // 0xA0 & 15 = 0 selects '0'.
                            int nibble = (current >> 4) & 15;
                            builder.Append("0123456789abcdef"[nibble]);

                            nibble = current & 15;
                            builder.Append("0123456789abcdef"[nibble]);
                        }

                        builder.Append('\'');
                        return builder.ToString();
                    }
                // DataType.Boolean
                case DbDataType.Boolean:
                    {
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return "null";
                        }

                        // A real bool is written directly as the keyword true or false without
                        // going through numeric preparation.
                        if (value is bool)
                        {
                            return ((bool)value) ? "true" : "false";
                        }

                        // Other inputs are normalised first (NaN becomes null, an enum becomes its
                        // underlying number), then Convert.ToBoolean maps nonzero to true, so 0
                        // gives false and 5 gives true.
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return "null";
                        }

                        return Convert.ToBoolean(value) ? "true" : "false";
                    }
                // DataType.Byte
                case DbDataType.Byte:
                // DataType.Double
                case DbDataType.Double:
                // DataType.Integer
                case DbDataType.Int16:
                // All numeric types share one path, and the prepared value is formatted in its own
                // runtime type rather than converted to the column type; a bool true here becomes
                // 1.
                case DbDataType.Int32:
                case DbDataType.Int64:
                // DataType.Single
                case DbDataType.Single:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return "null";
                        }

                        // Invariant formatting keeps the decimal point, so 1.5 stays 1.5 even
                        // under a culture that writes 1,5.
                        return string.Format(NumberFormatInfo.InvariantInfo, "{0}", value);
                    }
                // DataType.Char
                case DbDataType.CLOB:
                case DbDataType.String:
                    {
                        // Guid.Empty is treated like a missing value for text columns and written
                        // as null.
                        if ((value == null) ||
                            (DBNull.Value == value) ||
                            (Guid.Empty.Equals(value)))
                        {
                            return "null";
                        }

                        // first convert value to string
                        string text = value as string;

                        // Non-string values are formatted with the invariant culture before
                        // quoting, so numbers and Guids keep culture-independent text.
                        if (text == null)
                        {
                            text = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0}",
                                value);
                        }

                        StringBuilder builder = new StringBuilder();

                        builder.Append('\'');

                        // Each embedded single quote is doubled, the standard SQL escape, so
                        // O'Brien becomes 'O''Brien'.
                        foreach (char character in text)
                        {
                            if (character == '\'')
                            {
                                builder.Append("''");
                            }
                            else
                            {
                                builder.Append(character);
                            }
                        }

                        builder.Append('\'');

                        return builder.ToString();
                    }

                // DataType.DateTime
                case DbDataType.DateTime:
                    {
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return "null";
                        }

                        // Only values whose type code is DateTime get the formatted branch; any
                        // other value falls through to its ToString text, unquoted.
                        IConvertible convertible = value as IConvertible;

                        // The quoted segments of the format string yield literal single quotes, so
                        // the result is yyyy-MM-dd HH:mm:ss.fffffff (seven fractional digits)
                        // enclosed in single quotes.
                        if ((convertible != null) &&
                            (convertible.GetTypeCode() == TypeCode.DateTime))
                        {
                            // NOTE: The double quotes and the single quotes are
                            //       here because of the SqLite time string function.
                            //       Refer to http://www.sqlite.org/lang_datefunc.html
                            return convertible.ToDateTime(null).ToString(
                                "\"'\"yyyy-MM-dd HH:mm:ss.fffffff\"'\"",
                                CultureInfo.InvariantCulture);
                        }

                        // Default conversion.
                        return value.ToString();
                    }

                // DataType.Geometry
                case DbDataType.Geometry:
                    {
                        // The Geometry branch requires the attribute delegate up front, even for
                        // values that later turn out to be null.
                        if (attribute == null)
                        {
                            throw new ArgumentNullException("attribute");
                        }

                        // Incoming DatabaseValues are rebuilt into a Geometry first, so raw
                        // database values and geometries are re-encoded through the same path
                        // below.
                        DatabaseValues databaseValues = value as DatabaseValues;

                        if (databaseValues != null)
                        {
                            value = databaseValues.BuildGeometry();
                        }

                        if ((value == null) || (DBNull.Value == value))
                        {
                            return "null";
                        }

                        // Resolution order for dimension and coordinate system starts with the
                        // target attribute itself; both stay null if the delegate yields no
                        // attribute.
                        IAttribute evaluatedAttribute = attribute();
                        ICsDescription csDescription = (evaluatedAttribute == null ? null : evaluatedAttribute.CoordinateSystem);
                        int? dimension = (evaluatedAttribute == null ? null : evaluatedAttribute.NumberOfDimensions);

                        // Without its own dimension, the first other attribute of the same table
                        // (compared by ordinal name) that has one supplies both dimension and
                        // coordinate system; the loop casts every table attribute to
                        // SqLiteAttribute, so the table must hold only that type.
                        if (!dimension.HasValue && evaluatedAttribute != null)
                        {
                            foreach (SqLiteAttribute otherAttribute in evaluatedAttribute.Table.Attributes)
                            {
                                if (string.Equals(otherAttribute.Name, evaluatedAttribute.Name, StringComparison.Ordinal))
                                {
                                    continue;
                                }

                                if (otherAttribute.NumberOfDimensions.HasValue)
                                {
                                    csDescription = otherAttribute.CoordinateSystem;
                                    dimension = otherAttribute.NumberOfDimensions;
                                    break;
                                }
                            }
                        }

                        // Last resort is the connection's document settings: with no spatial
                        // settings stored the dimension defaults to 2 and the coordinate system
                        // stays as found, otherwise both come from the settings.
                        if (!dimension.HasValue)
                        {
                            SqLiteDocumentSettings documentSettings = this.Connection.ReadDocumentSettings();

                            if (documentSettings.SqLiteSpatialSettings.NoSpatialSettingsFound)
                            {
                                dimension = 2;
                            }
                            else
                            {
                                dimension = documentSettings.SpatialSettings.Dimension;
                                csDescription = documentSettings.SpatialSettings.CoordinateSystem;
                            }
                        }

                        // The value is passed with an as-cast, so a non-Geometry object reaches
                        // the factory as null; the resulting FGF values are then rendered by the
                        // DatabaseValues overload below.
                        DatabaseValues internalValues = SqLiteFgfGeomFactory.Instance.CreateDatabaseValues(
                            csDescription,
                            dimension.Value,
                            value as Geometry);

                        return this.GetSqlLiteral(internalValues);
                    }

                // Unlike GetParameterBindingValue, which passes Other values through unchanged, a
                // literal cannot be produced for them.
                case DbDataType.Other:
                    {
                        throw new NotSupportedException();
                    }

                // Any DbDataType without a branch above throws.
                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        /// <summary>
        /// Renders database values as SQL: null gives the keyword null, only
        /// SqLiteFgfDatabaseValues are accepted (anything else throws ArgumentOutOfRangeException),
        /// and the text itself comes from ConvertToSqlString.
        /// </summary>
        [DelegationMethod]
        [NotNull]
        public override string GetSqlLiteral(DatabaseValues values)
        {
            if (values == null)
            {
                return "null";
            }

            SqLiteFgfDatabaseValues spatialValues = values as SqLiteFgfDatabaseValues;

            if (spatialValues == null)
            {
                throw new ArgumentOutOfRangeException("values");
            }

            return spatialValues.ConvertToSqlString();
        }

        [DelegationMethod]
        [NotNull]
        public override string GetSqlLiteral(DateTime value)
        {
            // Uses a T separator and millisecond precision, unlike the seven-digit,
            // space-separated form of the DbDataType.DateTime branch above; a time of
            // 13:05:09.1234567 is written as ...T13:05:09.123 inside single quotes.
            return "'" + value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>
        /// Mirrors GetSqlLiteral but returns typed .NET objects for the provider to bind instead of
        /// SQL text, so no quoting or escaping happens; null inputs map to a null reference except
        /// in the Geometry branch.
        /// </summary>
        public override object GetParameterBindingValue(
            object value,
            DbDataType type,
            Tools.Delegates.Lazy<IAttribute> attribute)
        {
            switch (type)
            {
                // DataType.Blob
                case DbDataType.BLOB:
                    {
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return null;
                        }

                        // Same UTF-8 conversion as the literal path; a byte array is returned as
                        // the very same instance.
                        if ((value is byte[]) == false)
                        {
                            using (MemoryStream stream = new MemoryStream())
                            {
                                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
                                {
                                    writer.Write(value.ToString());
                                }

                                return stream.ToArray();
                            }
                        }

                        return value;
                    }

                // DataType.Boolean
                case DbDataType.Boolean:
                    {
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return null;
                        }

                        if (value is bool)
                        {
                            // A bool is returned unchanged; other values are normalised and then
                            // converted with Convert.ToBoolean.
                            return value;
                        }

                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        return Convert.ToBoolean(value);
                    }
                // DataType.Byte
                case DbDataType.Byte:
                    {
                        // Convert.ToByte throws OverflowException outside 0..255, so 300 fails
                        // here instead of being truncated.
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        return Convert.ToByte(value);
                    }
                // DataType.Char
                case DbDataType.CLOB:
                case DbDataType.String:
                    {
                        if ((value == null) || (DBNull.Value == value) || (Guid.Empty.Equals(value)))
                        {
                            return null;
                        }

                        // Any non-null value becomes invariant-culture text; quotes are left as
                        // they are because the value is bound, not spliced into SQL.
                        return string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}",
                            value);
                    }
                // DataType.DateTime
                case DbDataType.DateTime:
                    {
                        if ((value == null) || (DBNull.Value == value))
                        {
                            return null;
                        }

                        IConvertible convertible = value as IConvertible;

                        if ((convertible != null) &&
                            (convertible.GetTypeCode() == TypeCode.DateTime))
                        {
                            // DateTime values are bound as DateTime; anything else is bound as its
                            // ToString text.
                            return convertible.ToDateTime(null);
                        }

                        return value.ToString();
                    }
                // DataType.Double
                case DbDataType.Double:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        return Convert.ToDouble(value);
                    }
                // DataType.Geometry
                case DbDataType.Geometry:
                    {
                        if (attribute == null)
                        {
                            throw new ArgumentNullException("attribute");
                        }

                        DatabaseValues databaseValues = value as DatabaseValues;

                        if (databaseValues != null)
                        {
                            value = databaseValues.BuildGeometry();
                        }

                        if ((value == null) || (DBNull.Value == value))
                        {
                            // Unlike the other branches, a null geometry binds as an
                            // SqLiteFgfDatabaseValues wrapping null rather than as a null
                            // reference.
                            return new SqLiteFgfDatabaseValues(null);
                        }


                        // Same dimension and coordinate system resolution as in GetSqlLiteral; a
                        // change to one branch has to be made in the other too, or literals and
                        // bound parameters will encode geometries differently.
                        IAttribute evaluatedAttribute = attribute();
                        ICsDescription csDescription = (evaluatedAttribute == null ? null : evaluatedAttribute.CoordinateSystem);
                        int? dimension = (evaluatedAttribute == null ? null : evaluatedAttribute.NumberOfDimensions);

                        if (!dimension.HasValue && evaluatedAttribute != null)
                        {
                            foreach (SqLiteAttribute otherAttribute in evaluatedAttribute.Table.Attributes)
                            {
                                if (string.Equals(otherAttribute.Name, evaluatedAttribute.Name, StringComparison.Ordinal))
                                {
                                    continue;
                                }

                                if (otherAttribute.NumberOfDimensions.HasValue)
                                {
                                    csDescription = otherAttribute.CoordinateSystem;
                                    dimension = otherAttribute.NumberOfDimensions;
                                    break;
                                }
                            }
                        }

                        if (!dimension.HasValue)
                        {
                            SqLiteDocumentSettings documentSettings = this.Connection.ReadDocumentSettings();

                            if (documentSettings.SqLiteSpatialSettings.NoSpatialSettingsFound)
                            {
                                dimension = 2;
                            }
                            else
                            {
                                dimension = documentSettings.SpatialSettings.Dimension;
                                csDescription = documentSettings.SpatialSettings.CoordinateSystem;
                            }
                        }

                        DatabaseValues internalValues = SqLiteFgfGeomFactory.Instance.CreateDatabaseValues(
                            csDescription,
                            dimension.Value,
                            value as Geometry);

                        // The DatabaseValues object itself is returned for the provider to bind,
                        // instead of being rendered to text.
                        return internalValues;
                    }
                // DataType.Int16
                case DbDataType.Int16:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        // Convert.ToInt16 throws OverflowException above 32767, so 40000 fails
                        // here.
                        return Convert.ToInt16(value);
                    }
                // DataType.Int32
                case DbDataType.Int32:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        // Convert.ToInt32 rounds fractional input half to even, so 2.5 binds as 2
                        // and 3.5 as 4.
                        return Convert.ToInt32(value);
                    }
                // DataType.Int64
                case DbDataType.Int64:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        // Same conversion rules as the Int32 branch, with the 64-bit range.
                        return Convert.ToInt64(value);
                    }
                // DataType.Objectid
                case DbDataType.Other:
                    {
                        // Other values skip all null and DBNull handling and are bound exactly as
                        // given.
                        return value;
                    }
                // DataType.Single
                case DbDataType.Single:
                    {
                        value = this.PrepareNumericalValue(value);

                        if (value == null)
                        {
                            return null;
                        }

                        // Convert.ToSingle can lose precision from a double, so 0.1 binds as the
                        // nearest float value.
                        return Convert.ToSingle(value);
                    }

                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }
        /// <summary>
        /// Returns the proposed name as-is when it is non-empty, at most 30 characters, a valid
        /// identifier, not ROWID, and accepted by usedNames.Put. Otherwise it derives a
        /// 30-character identifier and appends numeric suffixes until Put accepts one.
        /// </summary>
        public override string GetParameterName(string proposedName, ITbSet<string> usedNames)
        {
            if ((string.IsNullOrEmpty(proposedName) == false) &&
                (proposedName.Length <= 30) &&
                this.IsSqlLanguageIdentifier(proposedName))
            {
                // '[ROWID]' results in a SQL syntax error!
                if (string.Equals("ROWID", proposedName, StringComparison.OrdinalIgnoreCase))
                {
                    // The replacement name ROW_ID goes through the same checks, so it can still
                    // receive a suffix if already used.
                    return this.GetParameterName("ROW_ID", usedNames);
                }

                // Passing null for usedNames turns off uniqueness tracking entirely.
                if ((usedNames == null) || (usedNames.Put(proposedName)))
                {
                    return proposedName;
                }
            }

            // Also reached for a valid but already used name, which then goes through the same
            // conversion and suffix loop.
            StringBuilder builder = this.ConvertToSqlLanguageIdentifier(
                proposedName, 30);
            string parameterName = builder.ToString();

            if ((usedNames != null) && (usedNames.Put(parameterName) == false))
            {
                // Suffixes start at 2 and are appended to the converted base; when base plus
                // suffix would exceed 30 characters the base is cut so the total is exactly 30,
                // e.g. a 30-character base becomes its first 29 characters plus "2".
                int defaultLength = builder.Length;
                int suffixNumber = 2;

                while (true)
                {
                    string suffix = suffixNumber.ToString(CultureInfo.InvariantCulture);

                    int totalLength = defaultLength + suffix.Length;
                    if (totalLength > 30)
                    {
                        defaultLength = 30 - suffix.Length;
                        builder.Length = defaultLength;
                    }

                    builder.Append(suffix);

                    parameterName = builder.ToString();

                    if (usedNames.Put(parameterName))
                    {
                        break;
                    }

                    ++suffixNumber;
                    // The base is restored before the next attempt so suffixes replace each other
                    // rather than accumulate; when 9 becomes 10 the check above shortens the base
                    // by one more character.
                    builder.Length = defaultLength;
                }
            }

            return parameterName;
        }
        /// <summary>
        /// Negative counts throw; 0 is allowed, and 10 yields "LIMIT 10" with invariant digits.
        /// </summary>
        public override string BuildLimitCondition(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            StringBuilder builder = new StringBuilder();

            builder.Append("LIMIT ");
            builder.Append(count.ToString(CultureInfo.InvariantCulture));

            return builder.ToString();
        }

        public override string BuildDecodeCondition(string expression,
            Dictionary<string, string> keyValueList, string defaultValue)
        {
            // There is no decode function for SqLite, so we use the case function instead
            // DECODE(expression, key1, value1, key2, value2, ... , defaultvalue)
            // CASE when dg_desc = ‘Test’    => decode(DG_DESC, 'Test', 'is Test', 'NOT Test','is Wrong!','N/A')
            //      when expression = key1   => when x='a' => case
            //                                               when x then 1
            //                                               when not x then 2
            //                                               else 3 end
            bool keyNullExist = false;
            // A single key spelling NULL (trimmed, any case) switches the whole expression to the
            // searched CASE form, because a simple CASE compares with = and never matches a null
            // expression.
            foreach (KeyValuePair<string, string> o in keyValueList)
            {
                if (o.Key.Trim().ToUpper() == "NULL")
                {
                    keyNullExist = true;
                    break;
                }
            }

            // Simple form: (case expr when k1 then v1 ... else d end). Searched form: (case when
            // expr is null then v1 when expr=k2 then v2 ... else d end).
            StringBuilder builder = new StringBuilder();
            builder.Append("(case ");
            if (keyNullExist == false)
            {
                builder.Append(expression);
            }
            foreach (KeyValuePair<string, string> o in keyValueList)
            {
                builder.Append(" when ");
                if (keyNullExist == false)
                {
                    // Keys, values, expression and default are inserted verbatim, so callers must
                    // pass them as ready SQL text, with string keys already quoted.
                    builder.Append(o.Key);
                }
                else
                {
                    builder.Append(expression);    // when attr is null
                    if (o.Key.Trim().ToUpper() == "NULL")
                    {
                        builder.Append(" is null");
                    }
                    else
                    {
                        builder.Append("=");
                        builder.Append(o.Key);
                    }
                }
                builder.Append(" then ");
                builder.Append(o.Value);
            }
            builder.Append(" else ");
            // A null defaultValue appends nothing here, so the caller supplies the else value.
            builder.Append(defaultValue);
            builder.Append(" end)");
            return builder.ToString();
        }

        /// <summary>
        /// Only geometry attributes get the shared FGF factory instance; every other data type
        /// returns null, and the attribute must not be null.
        /// </summary>
        public override GeomFactory GetGeomFactory(IAttribute attribute)
        {
            if (attribute.TopobaseDataType == DataType.Geometry)
            {
                return SqLiteFgfGeomFactory.Instance;
            }

            return null;
        }

        public override string BuildIfNullCondition(string expression, string defaultValue)
        {
            if (expression == null)
            {
                // Null arguments become the SQL keyword null; the result is padded with spaces for
                // concatenation, so ("a", "0") gives " ifnull(a, 0) ".
                expression = "null";
            }

            if (defaultValue == null)
            {
                defaultValue = "null";
            }

            return " ifnull(" + expression + ", " + defaultValue + ") ";
        }
        //methods

        internal void AppendColumnRepresentation(StringBuilder builder, IAttribute attribute)
        {
            // Produces "name type [default ...] [not null]", the column form used in table
            // definitions.
            builder.Append(attribute.Name);
            builder.Append(' ');
            this.AppendColumnDefinition(builder, attribute);
        }

        internal void AppendColumnDefinition(StringBuilder builder, IAttribute attribute)
        {
            // Attributes of another class are wrapped into a SqLiteAttribute so that the SQLite
            // DataType and DbDataType are available below.
            SqLiteAttribute dbAttribute = attribute as SqLiteAttribute;

            if (dbAttribute == null)
            {
                // NOTE: This is for compatibility. Attributes of a
                //       table should be SqLiteAttributes.
                dbAttribute = new SqLiteAttribute(
                    attribute.Name,
                    attribute.Nullable,
                    attribute.TopobaseDataType,
                    attribute.Precision,
                    attribute.Scale,
                    attribute.Size,
                    attribute.SizeUnit,
                    attribute.GetDefaultValue());
            }

            builder.Append(dbAttribute.DataType);

            // Raw Default text is written as given and takes priority; otherwise the model default
            // is rendered through GetSqlLiteralOrFunctionName, so an Int32 default of 0 gives "
            // default 0" and a server timestamp gives its function name.
            string defaultValue = attribute.Default;
            object modelDefaultValue = attribute.GetDefaultValue();

            if ((defaultValue != null)
                || (modelDefaultValue != null))
            {
                builder.Append(" default ");

                if (defaultValue != null)
                {
                    builder.Append(defaultValue);
                }
                else
                {
                    builder.Append(
                        this.GetSqlLiteralOrFunctionName(
                            modelDefaultValue, dbAttribute.DbDataType, () => dbAttribute));
                }
            }

            if (dbAttribute.Nullable == false)
            {
                // The not-null constraint is always written last, after any default clause.
                builder.Append(" not null");
            }
        }

        /// <summary>
        /// Writes attribute names separated by ", ", optionally in parentheses; the trailing
        /// separator is removed by shortening the builder by two characters, so the sequence needs
        /// at least one attribute.
        /// </summary>
        internal void AppendAttributeNameList(
            StringBuilder builder, IEnumerable<IAttribute> attributes, bool appendBrackets)
        {
            if (appendBrackets)
            {
                builder.Append('(');
            }

            foreach (IAttribute attribute in attributes)
            {
                if (attribute == null)
                {
                    // A null entry aborts the list with an exception, leaving the builder partly
                    // written.
                    throw new ArgumentOutOfRangeException("attributes");
                }

                this.AppendAttributeName(builder, attribute);
                builder.Append(", ");
            }

            builder.Length -= 2;

            if (appendBrackets)
            {
                builder.Append(')');
            }
        }
        internal void AppendTableName(StringBuilder builder, SqLiteTable table)
        {
            // Delegates to the base implementation with the SQLite table.
            base.AppendTableName(builder, table);
        }

        [NotNull]
        internal string GetSqlLiteralOrFunctionName(
            [CanBeNull] object value,
            DbDataType type,
            [NotNull] Tools.Delegates.Lazy<IAttribute> attribute)
        {
            // Server timestamps are written as a SQL function name instead of a literal value; a
            // timestamp from another source is first replaced by this connection's timestamp for
            // the same function type.
            if (value is IServerTimeStamp)
            {
                IServerTimeStamp timeStamp = (IServerTimeStamp)value;

                if (!(timeStamp is SqLiteServerTimeStamp))
                {
                    // we need a server time stamp associated with the connection
                    timeStamp = this.Connection.GetSchemaInfo().GetServerTimeStamp(timeStamp.FunctionType);
                }

                return timeStamp.FunctionName;
            }
            else
            {
                // Any other value is rendered as an ordinary literal of the given type.
                return this.GetSqlLiteral(value, type, attribute);
            }
        }
        protected override int MaxInConditionLength
        {
            // Returns the MAX_IN_CONDITION_LENGTH constant of 400.
            get { return MAX_IN_CONDITION_LENGTH; }
        }
        /// <summary>
        /// Shared numeric normaliser: null, DBNull and NaN (double or float) become null, a bool
        /// becomes int 1 or 0, an enum becomes its underlying value, and everything else is
        /// returned untouched; so double.NaN ends up as the literal null.
        /// </summary>
        private object PrepareNumericalValue(object value)
        {
            if ((value == null) ||
                (DBNull.Value == value) ||
                (((value is double) && double.IsNaN((double)value)) ||
                 ((value is float) && float.IsNaN((float)value))))
            {
                return null;
            }

            if (value is bool)
            {
                return (((bool)value) ? 1 : 0);
            }

            if (value is Enum)
            {
                return this.ConvertToUnderlyingValue((Enum)value);
            }

            return value;
        }
    }
}
