/*
 * Turns values, names and clauses into Oracle SQL text for one connection, building on
 * CommonSqlBuilder. Values take two parallel paths. GetSqlLiteral renders a value of a given
 * DbDataType as inline SQL text, and GetParameterBindingValue converts the same value into the
 * object bound to a command parameter. Both send numbers, enums and NaN through
 * PrepareNumericalValue, and both resolve geometry dimension, tolerance and coordinate system in
 * the same order: the column itself, then the table's other columns, then document settings, then
 * fixed defaults. GetParameterName and BuildInsertAndReturnCommand share a set of used names so
 * that the parameters of one command stay distinct and at most 30 characters long.
 */
namespace Autodesk.Map.IM.Data.DAL.Oracle {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL;
    using Autodesk.Map.IM.Data.DAL.Common;
    using Autodesk.Map.IM.Data.DAL.Schema;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.Tools.Delegates;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL.Oracle.Schema;
    using Autodesk.Map.IM.Data.DAL.Oracle.Spatial;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Tools;
    using Autodesk.Map.IM.Data.DAL.Oracle.Sys;

    /// <summary>
    /// Has no instance fields of its own; every method reads state only through the inherited
    /// Connection, so an instance reflects whatever schema and document settings that connection
    /// reports.
    /// </summary>
    public class OracleSqlBuilder : CommonSqlBuilder {
        public OracleSqlBuilder([NotNull()] Autodesk.Map.IM.Data.Provider.Connection connection) : 
                base(connection) {
        }

        /// <summary>
        /// Writes the table name, prefixed with the owner and a dot only when the table has an
        /// owner that differs, ignoring case, from the connection's schema name. For example, owner
        /// GIS on a connection whose schema is gis yields just the bare name. The schema info must
        /// be an OracleSchemaInfo, or the cast throws InvalidCastException.
        /// </summary>
        public override void AppendTableName(System.Text.StringBuilder builder, ITable table) {
            string tableOwner = table.Owner;
            if (!string.IsNullOrEmpty(tableOwner)) {
                string schemaOwner = ((OracleSchemaInfo)(this.Connection.GetSchemaInfo())).SchemaName;
                if (!string.Equals(tableOwner, schemaOwner, System.StringComparison.OrdinalIgnoreCase)) {
                    builder.Append(tableOwner);
                    builder.Append('.');
                }
            }
            builder.Append(table.Name);
        }

        /// <summary>
        /// Oracle's built-in row address column; GetParameterBindingValue passes DbDataType.RowId
        /// values through unchanged.
        /// </summary>
        public override string RowIdPseudoColumn => "ROWID";

        /// <summary>
        /// Returns inline SQL text for value as the given column type, writing the word null for
        /// null, DBNull and the empty cases of each type. Types the switch does not list reach the
        /// ArgumentOutOfRangeException at the end. The attribute is needed only for Geometry, and
        /// only there is it invoked.
        /// </summary>
        [NotNull()]
        public override string GetSqlLiteral(object value, DbDataType type, Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> attribute) {
            switch (type) {
                case DbDataType.BLOB: {
                        if ((value == null) || (DBNull.Value == value)) {
                            return "null";
                        }
                        // A non-binary value is turned into bytes by writing its ToString text as
                        // UTF-8 without a byte order mark, so the string A becomes a single byte
                        // whose hex form is emitted.
                        if (!(value is byte[])) {
                            using (MemoryStream stream = new MemoryStream()) {
                                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false))) {
                                    writer.Write(value.ToString());
                                }
                                value = stream.ToArray();
                            }
                        }
                        // Each byte becomes two lowercase hex digits, high nibble first, inside
                        // single quotes. Bytes 0x1F and 0xA0 give '1fa0': 0x1F shifted right by
                        // four is 1 and masked with 15 is 15, giving 1 then f. An empty array
                        // gives ''.
                        StringBuilder builder = new StringBuilder();
                        builder.Append("\'");
                        foreach (byte bytevalue in ((byte[])(value))) {
                            int halfbyte = ((bytevalue >> 4) & 15);
                            builder.Append("0123456789abcdef"[halfbyte]);
                            halfbyte = (bytevalue & 15);
                            builder.Append("0123456789abcdef"[halfbyte]);
                        }
                        builder.Append("\'");
                        return builder.ToString();
                    }
                case DbDataType.Boolean: {
                        if (((value == null) 
                                    || (DBNull.Value == value))) {
                            return "null";
                        }
                        // A real bool maps straight to 0 or 1 without the numeric preparation.
                        if ((value is bool)) {
                            if (!((bool)(value))) {
                                return "0";
                            }
                            return "1";
                        }
                        // Numbers, enums and NaN are routed through PrepareNumericalValue. NaN
                        // becomes null, and any non-zero number becomes 1.
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return "null";
                        }
                        // Convert.ToBoolean treats any non-zero number as true, so 2 or -0.5
                        // yields 1 and 0 yields 0.
                        if (!Convert.ToBoolean(value)) {
                            return "0";
                        }
                        return "1";
                    }
                case DbDataType.Byte:
                case DbDataType.Single:
                case DbDataType.Double:
                case DbDataType.Int16:
                case DbDataType.Int32:
                case DbDataType.Int64: {
                        // Byte, Single, Double and the integer types share one rendering. Null,
                        // DBNull and NaN come back as null, booleans as 1 or 0, and enums as their
                        // underlying number.
                        value = PrepareNumericalValue(value);
                        if (value == null) {
                            return "null";
                        }
                        // Invariant formatting keeps a dot as the decimal separator whatever the
                        // current culture, so 1.5 is written 1.5 and never 1,5.
                        return string.Format(NumberFormatInfo.InvariantInfo, "{0}", value);
                    }
                case DbDataType.String: {
                        if (((value == null) 
                                    || ((DBNull.Value == value) 
                                    || Guid.Empty.Equals(value)))) {
                            // null values or empty GUIDs
                            return "null";
                        }
                        string stringValue;
                        // Values that are not strings, such as numbers, are formatted with the
                        // invariant culture before quoting.
                        stringValue = value as string;
                        if (stringValue == null) {
                            stringValue = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                        }
                        if (string.IsNullOrEmpty(stringValue)) {
                            // empty strings
                            return "null";
                        }
                        StringBuilder builder = new StringBuilder();
                        builder.Append('\'');
                        // Only single quotes are doubled inside the literal, so it's becomes
                        // 'it''s'; every other character is copied as it is.
                        foreach (char currentChar in stringValue) {
                            if ((currentChar == '\'')) {
                                // escape single quotes
                                builder.Append("''");
                            }
                            else {
                                builder.Append(currentChar);
                            }
                        }
                        builder.Append('\'');
                        return builder.ToString();
                    }
                case DbDataType.DateTime: {
                        if ((value == null) || (DBNull.Value == value)) {
                            return "null";
                        }
                        // Only values whose IConvertible type code is DateTime are wrapped in
                        // TO_DATE with a day.month.year mask to the second. Anything else, such as
                        // a preformatted string, is emitted through ToString without quotes.
                        IConvertible convertible = (value as IConvertible);
                        if ((convertible != null) 
                                    && (convertible.GetTypeCode() == TypeCode.DateTime)) {
                            DateTime dateTime = convertible.ToDateTime(null);
                            return "TO_DATE('" 
                                        + (dateTime.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "','dd.mm.yyyy HH24:MI:SS')");
                        }
                        return value.ToString();
                    }
                case DbDataType.Geometry: {
                        // Geometry needs the attribute to find dimension, tolerance and coordinate
                        // system, so a missing lazy reference is rejected before the value is
                        // examined.
                        if ((attribute == null)) {
                            throw new System.ArgumentNullException("attribute");
                        }
                        // Values already in DatabaseValues form are rebuilt into a geometry object
                        // first, so they pass through the same defaulting and arc linearization as
                        // a plain geometry.
                        DatabaseValues databaseValues = (value as DatabaseValues);
                        if ((databaseValues != null)) {
                            value = databaseValues.BuildGeometry();
                        }
                        if (((value == null) || (DBNull.Value == value))) {
                            return "null";
                        }
                        // Get default values from the attribute
                        // The tolerance is the first value found in the other attributes within the table. If there is no tolerance given
                        // in the attributes, the tolerance will be read from document settings.
                        // In the same way the dimension and the coordinate system are determined
                        OracleAttribute attr = (attribute.Invoke() as OracleAttribute);
                        CoordinateSystemDetails coordinateSystemDetails;
                        int? dimension;
                        double? tolerance;
                        // A non-Oracle attribute, or none from the lazy call, leaves all three
                        // settings unknown and skips the table scan, so the document settings or
                        // defaults decide.
                        if ((attr == null)) {
                            coordinateSystemDetails = null;
                            dimension = null;
                            tolerance = null;
                        }
                        else {
                            coordinateSystemDetails = attr.CoordinateSystemDetails;
                            dimension = attr.NumberOfDimensions;
                            double? t;
                            if ((attr.Tolerance == null)) {
                                t = null;
                            }
                            else {
                                t = System.Convert.ToDouble(attr.Tolerance.Value);
                            }
                            tolerance = t;
                        }
                        // Other columns of the same table fill only the settings still missing.
                        // They are scanned in attribute order, and the scan stops as soon as both
                        // settings are known. A column that supplies the dimension also supplies
                        // its coordinate system. For example, if this column has dimension 2 but
                        // no tolerance and the first other column with a tolerance has 0.005, the
                        // literal uses 2 and 0.005 with this column's coordinate system.
                        if (((dimension == null) 
                                    || (tolerance == null))) {
                            if ((attr != null)) {
                                foreach (OracleAttribute current in attr.Table.Attributes) {
                                    // Skips the column being written, matched by exact name.
                                    if (!string.Equals(current.Name, attr.Name, StringComparison.Ordinal)) {
                                        if ((dimension == null)) {
                                            if ((current.NumberOfDimensions != null)) {
                                                coordinateSystemDetails = current.CoordinateSystemDetails;
                                                dimension = current.NumberOfDimensions;
                                                if ((tolerance != null)) {
                                                    break;
                                                }
                                            }
                                        }
                                        if ((tolerance == null)) {
                                            if ((current.Tolerance != null)) {
                                                tolerance = System.Convert.ToDouble(current.Tolerance.Value);
                                                if ((dimension != null)) {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // If either setting is still missing, all three are replaced from the
                        // document settings, even one already found. Only when those settings
                        // report nothing are the fixed defaults of two dimensions and tolerance
                        // 0.01 used, and then whatever coordinate system was found is kept.
                        if (((dimension == null) || (tolerance == null))) {
                            OracleDocumentSettings settings = Connection.ReadDocumentSettings();
                            if (settings.OracleSpatialSettings.NoSpatialSettingsFound) {
                                // use default
                                dimension = 2;
                                tolerance = 0.01;
                            }
                            else {
                                dimension = settings.OracleSpatialSettings.Dimension;
                                coordinateSystemDetails = settings.OracleSpatialSettings.CoordinateSystemDetails;
                                tolerance = settings.OracleSpatialSettings.SpatialTolerance;
                            }
                        }
                        // linearize arcs for non-cartesian coordinate systems
                        if (((dimension.Value == 2) 
                                    && (((coordinateSystemDetails != null) 
                                    && (coordinateSystemDetails.IsCarthesian == false)) 
                                    && (value is Geometry)))) {
                            ((Geometry)(value)).LinearizeArcs2D(tolerance.Value);
                        }
                        // The geometry is packed by the Oracle spatial factory and rendered
                        // through the DatabaseValues overload; a value that is not a Geometry
                        // reaches the factory as null.
                        DatabaseValues values = OracleSpatialGeomFactory.Instance.CreateDatabaseValues(
                            ((coordinateSystemDetails == null) ? null : coordinateSystemDetails.CoordinateSystem), dimension.Value, 
                            (value as Geometry));
                        return this.GetSqlLiteral(values);
                    }
            }
            throw new System.ArgumentOutOfRangeException(nameof(type));
        }

        /// <summary>
        /// Lets the concrete Oracle spatial or FGF value object produce its own SQL text. Null
        /// gives the word null, and any other DatabaseValues type throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [DelegationMethod()]
        [NotNull()]
        public override string GetSqlLiteral(DatabaseValues values) {
            if (((values == null))) {
                return "null";
            }
            OracleSpatialDatabaseValues oracleValues = (values as OracleSpatialDatabaseValues);
            if ((oracleValues != null)) {
                return oracleValues.ConvertToSqlString();
            }
            OracleFgfDatabaseValues fgfValues = (values as OracleFgfDatabaseValues);
            if ((fgfValues != null)) {
                return fgfValues.ConvertToSqlString();
            }
            throw new System.ArgumentOutOfRangeException(nameof(values));
        }

        /// <summary>
        /// Writes a DateTime as a TO_DATE call with day.month.year and 24-hour time to the second.
        /// The invariant culture keeps digits and separators independent of the current locale.
        /// Fractional seconds are dropped.
        /// </summary>
        [DelegationMethod()]
        [NotNull()]
        public override string GetSqlLiteral(DateTime value) {
            return "TO_DATE('" + value.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "','DD.MM.YYYY HH24:MI:SS')";
        }

        /// <summary>
        /// Converts value into the object bound to a parameter of the given type, with no quoting.
        /// Missing values bind as null, except for Geometry. Unlike the literal path, this one also
        /// accepts RowId. Numeric cases use Convert, so a value out of range for the target type,
        /// such as 300 for Byte, throws OverflowException.
        /// </summary>
        public override object GetParameterBindingValue(object value, DbDataType type, Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> attribute) {
            switch (type) {
                case DbDataType.BLOB: {
                        if ((value == null) || (DBNull.Value == value)) {
                            return null;
                        }
                        // Uses the same UTF-8 encoding without a byte order mark as the literal
                        // path, but returns the raw bytes instead of hex text.
                        if (!(value is byte[])) {
                            using (MemoryStream stream = new MemoryStream()) {
                                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false))) {
                                    writer.Write(value.ToString());
                                }
                                return stream.ToArray();
                            }
                        }
                        return value;
                    }
                case DbDataType.Boolean: {
                        if (((value == null) || 
                                    (DBNull.Value == value))) {
                            return null;
                        }
                        if ((value is bool)) {
                            return value;
                        }
                        // Numbers and enums become a bool through Convert.ToBoolean, so 0 binds
                        // false and any other number binds true; NaN binds null.
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToBoolean(value);
                    }
                case DbDataType.Byte: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToByte(value);
                    }
                case DbDataType.String: {
                        if (((value == null) 
                                    || ((DBNull.Value == value) 
                                    || Guid.Empty.Equals(value)))) {
                            return null;
                        }
                        // Every value, strings included, is formatted with the invariant culture
                        // and bound unquoted. An empty result binds null, just as an empty GUID
                        // does.
                        string stringValue = string.Format(CultureInfo.InvariantCulture, "{0}", value);
                        if (string.IsNullOrEmpty(stringValue)) {
                            return null;
                        }
                        return stringValue;
                    }
                case DbDataType.DateTime: {
                        if ((value == null) || (DBNull.Value == value)) {
                            return null;
                        }
                        // DateTime-coded values bind as DateTime; any other value binds as its
                        // ToString text.
                        IConvertible convertible = (value as IConvertible);
                        if ((convertible != null) 
                                    && (convertible.GetTypeCode() == TypeCode.DateTime)) {
                            return convertible.ToDateTime(null);
                        }
                        return value.ToString();
                    }
                case DbDataType.Double: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToDouble(value);
                    }
                case DbDataType.Geometry: {
                        if ((attribute == null)) {
                            throw new System.ArgumentNullException("attribute");
                        }
                        DatabaseValues databaseValues = (value as DatabaseValues);
                        if ((databaseValues != null)) {
                            value = databaseValues.BuildGeometry();
                        }
                        // A missing geometry still binds as an FGF value object with no coordinate
                        // system, no geometry and dimension zero, not as null.
                        if (((value == null) || (DBNull.Value == value))) {
                            return new OracleFgfDatabaseValues(null, null, 0);
                        }
                        // get default values from the attribute
                        // The tolerance is the first value found in the other attributes within the table. If there is no tolerance given
                        // in the attributes, the tolerance will be read from document settings.
                        // In the same way the dimension and the spatial reference are determined
                        OracleAttribute attr = (attribute.Invoke() as OracleAttribute);
                        CoordinateSystemDetails coordinateSystemDetails;
                        int? dimension;
                        double? tolerance;
                        if ((attr == null)) {
                            coordinateSystemDetails = null;
                            dimension = null;
                            tolerance = null;
                        }
                        else {
                            coordinateSystemDetails = attr.CoordinateSystemDetails;
                            dimension = attr.NumberOfDimensions;
                            double? t;
                            if ((attr.Tolerance == null)) {
                                t = null;
                            }
                            else {
                                t = Convert.ToDouble(attr.Tolerance.Value);
                            }
                            tolerance = t;
                        }
                        // Follows the same resolution as GetSqlLiteral: first this column, then
                        // the other columns of its table in order, then the document settings or
                        // the fixed defaults. Taking the dimension from another column also takes
                        // that column's coordinate system.
                        if (((dimension == null) 
                                    || (tolerance == null))) {
                            if ((attr != null)) {
                                foreach (OracleAttribute current in attr.Table.Attributes) {
                                    if (!string.Equals(current.Name, attr.Name, StringComparison.Ordinal)) {
                                        if ((dimension == null)) {
                                            if ((current.NumberOfDimensions != null)) {
                                                coordinateSystemDetails = current.CoordinateSystemDetails;
                                                dimension = current.NumberOfDimensions;
                                                if ((tolerance != null)) {
                                                    break;
                                                }
                                            }
                                        }
                                        if ((tolerance == null)) {
                                            if ((current.Tolerance != null)) {
                                                tolerance = Convert.ToDouble(current.Tolerance.Value);
                                                if ((dimension != null)) {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // As in the literal path, any setting still missing here causes all three
                        // to be replaced from the document settings, including one already found.
                        if (((dimension == null) || (tolerance == null))) {
                            OracleDocumentSettings settings = this.Connection.ReadDocumentSettings();
                            if (settings.OracleSpatialSettings.NoSpatialSettingsFound) {
                                // use default
                                dimension = 2;
                                tolerance = 0.01;
                            }
                            else {
                                dimension = settings.OracleSpatialSettings.Dimension;
                                coordinateSystemDetails = settings.OracleSpatialSettings.CoordinateSystemDetails;
                                tolerance = settings.OracleSpatialSettings.SpatialTolerance;
                            }
                        }
                        // Two-dimensional geometries in a non-Cartesian coordinate system have
                        // their arcs linearized with the resolved tolerance. A three-dimensional
                        // BoundingCube is packed by the Oracle spatial factory instead, and every
                        // other case falls through to the FGF factory.
                        switch (dimension.Value) {
                            case 2: {
                                    if (((coordinateSystemDetails != null) 
                                                    && (coordinateSystemDetails.IsCarthesian 
                                                    == false))) {
                                        if ((value is Geometry)) {
                                            ((Geometry)(value)).LinearizeArcs2D(tolerance.Value);
                                        }
                                    }
                                } break;
                            case 3: {
                                    if ((value is BoundingCube)) {
                                        return OracleSpatialGeomFactory.Instance.CreateDatabaseValues(
                                            ((coordinateSystemDetails == null) ? null : coordinateSystemDetails.CoordinateSystem), 3,
                                            (Geometry)((BoundingCube)value));
                                    }
                                } break;
                        }
                        // A value that is not a Geometry reaches the FGF factory as null.
                        return OracleFgfGeomFactory.Instance.CreateDatabaseValues(((coordinateSystemDetails == null) ? null : coordinateSystemDetails.CoordinateSystem), dimension.Value, (value as Geometry));
                    }
                case DbDataType.Int32: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToInt32(value);
                    }
                case DbDataType.Int64: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToInt64(value);
                    }
                case DbDataType.Int16: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToInt16(value);
                    }
                case DbDataType.Single: {
                        value = PrepareNumericalValue(value);
                        if ((value == null)) {
                            return null;
                        }
                        return Convert.ToSingle(value);
                    }
                // Row identifiers are bound exactly as received, with no conversion or null
                // handling.
                case DbDataType.RowId: {
                        return value;
                    }
            }
            throw new System.ArgumentOutOfRangeException(nameof(type));
        }

        /// <summary>
        /// Returns a parameter name that is unique within usedNames and at most 30 characters long.
        /// A proposed name that is already a valid identifier of that length is kept if usedNames
        /// is null or accepts it. ROWID, in any letter case, is renamed to ROW_ID first. Every
        /// other name is normalized by ConvertToSqlLanguageIdentifier and numbered when already
        /// taken.
        /// </summary>
        public override string GetParameterName(string proposedName, ITbSet<string> usedNames) {
            if ((!string.IsNullOrEmpty(proposedName) 
                        && ((proposedName.Length <= 30) 
                        && this.IsSqlLanguageIdentifier(proposedName)))) {
                if (string.Equals("ROWID", proposedName, StringComparison.OrdinalIgnoreCase)) {
                    // The recursive call runs the same checks, so ROW_ID itself gets a number if
                    // it is already used.
                    return this.GetParameterName("ROW_ID", usedNames);
                }
                if (((usedNames == null) || usedNames.Put(proposedName))) {
                    return proposedName;
                }
            }
            // normalize name
            System.Text.StringBuilder nameBuilder = this.ConvertToSqlLanguageIdentifier(proposedName, 30);
            string name = nameBuilder.ToString();
            if (((usedNames != null) && (usedNames.Put(name) == false))) {
                // duplicate name -> find new one
                int originalLength = nameBuilder.Length;
                int count = 2;
                while (true) {
                    string suffix = count.ToString(CultureInfo.InvariantCulture);
                    if (((originalLength + suffix.Length) > 30)) {
                        originalLength = (30 - suffix.Length);
                        nameBuilder.Length = originalLength;
                    }
                    nameBuilder.Append(suffix);
                    name = nameBuilder.ToString();
                    if (usedNames.Put(name)) {
                        break;
                    }
                    count++;
                    // Restores the base before the next try so suffixes replace each other instead
                    // of piling up, giving NAME3 and not NAME23.
                    nameBuilder.Length = originalLength;
                }
            }
            return name;
        }

        /// <summary>
        /// Produces a ROWNUM comparison: a count of 5 yields ROWNUM &lt;= 5, and zero yields ROWNUM
        /// &lt;= 0, which no row satisfies. Negative counts throw.
        /// </summary>
        public override string BuildLimitCondition(int count) {
            if ((count < 0)) {
                throw new System.ArgumentOutOfRangeException("count");
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("ROWNUM <= ");
            builder.Append(count.ToString(CultureInfo.InvariantCulture));
            return builder.ToString();
        }

        /// <summary>
        /// Builds a DECODE over expression, appending keys and values as given, so callers must
        /// pass them as SQL text such as quoted literals. Each DECODE call holds at most 125
        /// key/value pairs. The 126th pair opens a nested DECODE in the default position of the
        /// previous call. The final default closes the innermost call, followed by one closing
        /// parenthesis per call.
        /// </summary>
        public override string BuildDecodeCondition(string expression, Dictionary<string, string> keyValueList, string defaultValue) {
            StringBuilder values = new StringBuilder();
            values.Append("DECODE( ");
            values.Append(expression);
            int curCount = 0;
            int brCount = 1;
            foreach (KeyValuePair<string, string> item in keyValueList) {
                values.Append(",");
                curCount++;
                // With 126 pairs the result is DECODE( e,k1,v1,...,k125,v125,DECODE(
                // e,k126,v126,default)). The comma written just before this check becomes the
                // separator ahead of the nested call.
                if ((curCount > 125)) {
                    brCount++;
                    values.Append("DECODE( ");
                    values.Append(expression);
                    values.Append(",");
                    curCount = 1;
                }
                values.Append(item.Key);
                values.Append(",");
                values.Append(item.Value);
            }
            // With an empty dictionary only the expression and default remain, giving DECODE(
            // e,default).
            values.Append(",");
            values.Append(defaultValue);
            for (int i = 1; (i <= brCount); i++) {
                values.Append(")");
            }
            return values.ToString();
        }

        /// <summary>
        /// Only geometry attributes get a factory, the Oracle spatial one; every other data type
        /// gets null.
        /// </summary>
        public override GeomFactory GetGeomFactory(IAttribute attribute) {
            if ((attribute.TopobaseDataType == DataType.Geometry)) {
                return OracleSpatialGeomFactory.Instance;
            }
            return null;
        }

        /// <summary>
        /// Oracle ordering modifiers placed after a sort key; the one for nulls last follows.
        /// </summary>
        public override string BuildNullsFirstCondition() {
            return "NULLS FIRST";
        }

        public override string BuildNullsLastCondition() {
            return "NULLS LAST";
        }

        /// <summary>
        /// Wraps expression and default in NVL, writing the SQL word null for a null argument. The
        /// result carries a leading and a trailing space, so x with 0 gives " nvl(x, 0) ".
        /// </summary>
        public override string BuildIfNullCondition(string expression, string defaultValue) {
            if ((expression == null)) {
                expression = "null";
            }
            if ((defaultValue == null)) {
                defaultValue = "null";
            }
            return (" nvl(" + (expression + (", " 
                        + (defaultValue + ") "))));
        }

        /// <summary>
        /// Completes a select list that reads no table by appending FROM DUAL, Oracle's one-row
        /// table, so SELECT SYSDATE becomes SELECT SYSDATE FROM DUAL.
        /// </summary>
        [NotNull()]
        public override string BuildPseudoColumnQuery([NotNull()] string selectStatement) {
            if ((selectStatement == null)) {
                throw new System.ArgumentNullException(nameof(selectStatement));
            }
            return (selectStatement + " FROM DUAL");
        }

        /// <summary>
        /// Builds an INSERT with RETURNING and INTO clauses. The base BuildInsertCommand writes the
        /// insert and its input parameters. Each returning attribute is then listed and paired, in
        /// the same order, with a new output parameter named by GetParameterName. One usedNames
        /// set, created with ordinal comparison when none is passed, serves both steps, so output
        /// names are chosen against names already recorded. The out array holds the insert
        /// parameters first, then the output ones.
        /// </summary>
        public virtual string BuildInsertAndReturnCommand(ITable table, IAttribute[] attributes, IAttribute[] returning, ITbSet<string> usedNames, out DataParameter[] parameters) {
            if ((table == null)) {
                throw new System.ArgumentNullException(nameof(table));
            }
            if ((attributes == null)) {
                throw new System.ArgumentNullException(nameof(attributes));
            }
            if ((returning == null)) {
                throw new System.ArgumentNullException(nameof(returning));
            }
            int count = attributes.Length;
            // Both arrays must be non-empty, because each loop below trims a trailing ", " that
            // exists only after at least one entry.
            if ((count == 0)) {
                throw new System.ArgumentOutOfRangeException(nameof(attributes));
            }
            if ((returning.Length == 0)) {
                throw new System.ArgumentOutOfRangeException(nameof(returning));
            }
            if ((usedNames == null)) {
                usedNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.Ordinal);
            }
            StringBuilder builder = new StringBuilder();
            List<DataParameter> parametersList = new List<DataParameter>();
            // insert values into the table
            {
                DataParameter[] insertParameters;
                builder.Append(this.BuildInsertCommand(table, attributes, usedNames, out insertParameters));
                parametersList.AddRange(insertParameters);
            }
            // add returning clause
            builder.Append(" returning ");
            for (int i = 0; (i 
                        < returning.Length); i++) {
                this.AppendAttributeName(builder, returning[i]);
                builder.Append(", ");
            }
            // Removes the separator after the last returning column, so "returning A, B, " becomes
            // "returning A, B".
            builder.Length = (builder.Length - 2);
            // add into clause
            builder.Append(" into ");
            for (int i = 0; (i < returning.Length); i++) {
                IAttribute attribute = returning[i];
                string paramName = this.GetParameterName(attribute.Name, usedNames);
                DataParameter parameter = new DataParameter(paramName, attribute.DbDataType, System.Data.ParameterDirection.Output);
                parametersList.Add(parameter);
                this.AppendParameterName(builder, parameter);
                builder.Append(", ");
            }
            builder.Length = (builder.Length - 2);
            parameters = parametersList.ToArray();
            return builder.ToString();
        }

        /// <summary>
        /// Renders dimension bounds as an SDO_DIM_ARRAY constructor with one SDO_DIM_ELEMENT per
        /// entry. Each element holds a one-character name, then min, max and tolerance in the
        /// invariant culture. Only two to four entries are accepted. The first three are named by
        /// consecutive character codes starting at 88, and a fourth by code 77.
        /// </summary>
        public static string ConvertToString(DimensionalInfo[] dimInfo) {
            if ((dimInfo == null)) {
                throw new System.ArgumentNullException(nameof(dimInfo));
            }
            if (((dimInfo.Length < 2) 
                        || (dimInfo.Length > 4))) {
                throw new System.ArgumentOutOfRangeException(nameof(dimInfo));
            }
            StringBuilder cmd = new StringBuilder();
            cmd.Append("SDO_DIM_ARRAY(");
            for (int i = 0; (i < dimInfo.Length); i++) {
                int dimInfoIndex;
                if ((i > 2)) {
                    dimInfoIndex = 77;
                }
                else {
                    dimInfoIndex = ((ushort)((88 + i)));
                }
                // The code is cast to char, so a single character and not its number goes between
                // the quotes.
                char dimName = ((char)(dimInfoIndex));
                cmd.Append("SDO_DIM_ELEMENT(\'");
                cmd.Append(dimName);
                cmd.Append("\', ");
                cmd.Append(dimInfo[i].Min.ToString(CultureInfo.InvariantCulture));
                cmd.Append(", ");
                cmd.Append(dimInfo[i].Max.ToString(CultureInfo.InvariantCulture));
                cmd.Append(", ");
                cmd.Append(dimInfo[i].Tolerance.ToString(CultureInfo.InvariantCulture));
                cmd.Append("), ");
            }
            // Drops the ", " after the last element before the array is closed.
            cmd.Length = (cmd.Length - 2);
            cmd.Append(')');
            return cmd.ToString();
        }

        /// <summary>
        /// Writes a column as its name followed by a space and the type, default and nullability
        /// from AppendColumnDefinition.
        /// </summary>
        internal void AppendColumnRepresentation(StringBuilder builder, IAttribute attribute) {
            builder.Append(attribute.Name);
            builder.Append(' ');
            this.AppendColumnDefinition(builder, attribute);
        }

        /// <summary>
        /// A plain attribute is copied into an OracleAttribute so that its Oracle DataType text can
        /// be read. The textual Default wins over the constant from GetDefaultValue. That constant
        /// is rendered through GetSqlLiteralOrFunctionName with a lazy reference to the
        /// OracleAttribute. For example, a non-nullable attribute with default constant 5 ends with
        /// " default 5 not null" after its type.
        /// </summary>
        internal void AppendColumnDefinition(StringBuilder builder, IAttribute attribute) {
            OracleAttribute attr = (attribute as OracleAttribute);
            if ((attr == null)) {
                attr = new OracleAttribute(attribute.Name, attribute.Nullable, attribute.TopobaseDataType, attribute.Precision, attribute.Scale, attribute.Size, attribute.SizeUnit, attribute.GetDefaultValue());
            }
            builder.Append(attr.DataType);
            string defValue = attribute.Default;
            object defConstant = attribute.GetDefaultValue();
            if (((defValue != null) || (defConstant != null))) {
                builder.Append(" default ");
                if ((defValue != null)) {
                    builder.Append(defValue);
                }
                else {
                    builder.Append(this.GetSqlLiteralOrFunctionName(defConstant, attr.DbDataType, new Autodesk.Map.IM.Tools.Delegates.Lazy<Autodesk.Map.IM.Data.DAL.Schema.IAttribute>(() => attr)));
                }
            }
            if ((attr.Nullable == false)) {
                builder.Append(" not null");
            }
        }

        /// <summary>
        /// Writes the attribute names comma-separated inside parentheses; a null entry throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static void AppendAttributeNameList(StringBuilder builder, IEnumerable<IAttribute> attributes) {
            builder.Append('(');
            foreach (IAttribute attribute in attributes) {
                if ((attribute == null)) {
                    throw new System.ArgumentOutOfRangeException(nameof(attributes));
                }
                builder.Append(attribute.Name);
                builder.Append(", ");
            }
            // remove last delimiter
            builder.Length = (builder.Length - 2);
            builder.Append(')');
        }

        /// <summary>
        /// Server timestamps become the name of a database function instead of a literal. A
        /// timestamp that is not already an OracleServerTimeStamp is swapped for the schema's
        /// timestamp with the same FunctionType. Every other value goes through GetSqlLiteral.
        /// </summary>
        [NotNull()]
        internal string GetSqlLiteralOrFunctionName([CanBeNull()] object value, DbDataType type, [NotNull()] Autodesk.Map.IM.Tools.Delegates.Lazy<IAttribute> attribute) {
            if ((value is IServerTimeStamp)) {
                IServerTimeStamp timestamp = ((IServerTimeStamp)(value));
                if ((timestamp is OracleServerTimeStamp) == false) {
                    timestamp = (this.Connection.GetSchemaInfo().GetServerTimeStamp(timestamp.FunctionType));
                }
                return timestamp.FunctionName;
            }
            else {
                return this.GetSqlLiteral(value, type, attribute);
            }
        }

        /// <summary>
        /// Normalizes a value before numeric use. Null, DBNull and NaN in double or float become
        /// null; true and false become the ints 1 and 0; enums become their underlying value
        /// through ConvertToUnderlyingValue. Anything else, strings included, is returned
        /// unchanged.
        /// </summary>
        private object PrepareNumericalValue(object value) {
            if (((value == null) 
                        || ((DBNull.Value == value) 
                        || (((value is double) 
                        && double.IsNaN(((double)(value)))) 
                        || ((value is float) 
                        && float.IsNaN(((float)(value))))))))
            {
                return null;
            }
            if ((value is bool)) {
                return ((((bool)(value))) ? 1 : 0);
            }
            if ((value is Enum)) {
                return ConvertToUnderlyingValue(((Enum)(value)));
            }
            return value;
        }

        /// <summary>
        /// Upper bound on the items in one IN condition, which the base class reads through
        /// MaxInConditionLength.
        /// </summary>
        private const int MAX_IN_CONDITION_LENGTH = 999;
        
        protected override int MaxInConditionLength {
            get {
                return MAX_IN_CONDITION_LENGTH;
            }
        }
    }
}
