using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Schema.Common
{
    /// <remarks>
    /// This class provides a common basis for an implementing class
    /// that specializes to work with an <see cref="Autodesk.Map.IM.Data.Provider.Connection"/> implementation for a
    /// specific RDBMS.
    /// </remarks>
    public abstract class CommonAttributeValidator : IAttributeValidator
    {
        protected CommonAttributeValidator( [JetBrains.Annotations.NotNull] Connection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
            var factory = Factory.GetInstance(connection);
            this.databaseInfo = factory.CreateDatabaseInfo(connection);
            this.sqlBuilder = factory.CreateSqlBuilder(connection);
        }

        #region Implementation of IAttributeValidator

        public virtual AttributeValidationResult IsValueValid(IAttribute attribute, object value)
        {
            // This deals with Nullability. Underlying method expects null to mean null.
            var realValue = this.sqlBuilder.GetParameterBindingValue(value, attribute.DbDataType, () => attribute);
            // The value is first converted to its binding form so DBNull, null and a null geometry
            // all count as empty; an empty value passes only when the column is nullable.
            if (realValue == System.DBNull.Value  || realValue == null || 
                (realValue is Graphic.DatabaseValues && ((Graphic.DatabaseValues)realValue).IsNullGeometry))
            {
                if (!attribute.Nullable)
                    return AttributeValidationResult.NullableError;
                return AttributeValidationResult.Succeed;
            }
            // Only string and number types are checked here; Long, NClob and any other type always
            // succeed.
            switch (attribute.TopobaseDataType)
            { 
                // fixed length string
                case DataType.Char:
                case DataType.Varchar2:        // variable length string
                    return ValidateStringValue(attribute, realValue, this.GetDatabaseByteCountDelegate());
                // national character data
                // fixed-length NCHAR string
                case DataType.NChar: 
                // variable length national character sting  
                case DataType.NVarchar2: return ValidateStringValue(attribute, realValue, this.GetNationalDatabaseByteCountDelegate());
                case DataType.Number: return ValidateNumbericValue(attribute, realValue);
                case DataType.Long:              // items below do not have a restriction. Object length judgement would be carried out in Column / Attribute object.
                case DataType.NClob:             // incomplete support for Long, NClob and other.
                default:
                    break;
            }
            return AttributeValidationResult.Succeed;
        }
        #endregion

        #region Database defaults
        protected abstract int DefaultPrecision { get; }
        protected abstract int DefaultScale { get; }
        #endregion

        #region Predefined Function Pointers
        protected delegate int ByteCountDelegate(string stringValue);
        protected abstract ByteCountDelegate GetDatabaseByteCountDelegate();
        protected abstract ByteCountDelegate GetNationalDatabaseByteCountDelegate();

        #endregion

        #region Virtual Validate methods


        /// <summary>
        /// A non-string value is formatted with the invariant culture before measuring, so numbers
        /// and dates are checked by their text length.
        /// </summary>
        protected virtual AttributeValidationResult ValidateStringValue(IAttribute attribute, object value, ByteCountDelegate byteCountDelegate)
        {
            string strValue = value as string;
            if (strValue == null)
                strValue = String.Format(CultureInfo.InvariantCulture, "{0}", value);

            /*
             * No value 
             */
            if (!attribute.Nullable && strValue.Length == 0)
                return AttributeValidationResult.NullableError;

            // Without both a size and a size unit there is no limit to check, so the value passes.
            if (!attribute.Size.HasValue) 
                return AttributeValidationResult.Succeed;

            if (!attribute.SizeUnit.HasValue) 
                return AttributeValidationResult.Succeed;
            // The database-wide byte limit for the type also caps the check, even when the column
            // size is larger.
            var allowed = this.DatabaseInfo.MaxAllowedSizeInBytes(attribute.TopobaseDataType);
            switch (attribute.SizeUnit.Value)
            {
                case AttributeLengthUnit.Byte:
                    {
                        // Theoretically, in String type, one char will be 4 bytes. For some database that 
                        //     has large length limitation, we can have fast checking for this.
                        long attributeSize = Math.Min(attribute.Size.Value, allowed);
                        // Four bytes per char is the worst case, so a string within limit at that
                        // rate needs no exact byte count; e.g. 10 chars against a 40-byte limit
                        // passes at once.
                        if (strValue.Length * 4 <= attributeSize)
                            break;
                        // For situation that default length unit of session/database is character.
                        if (byteCountDelegate(strValue) > attributeSize)
                            return AttributeValidationResult.LengthError;
                        break;
                    }
                case AttributeLengthUnit.Character:

                    // Character limits are checked on the char count first, then on the byte limit
                    // the database allows.
                    if (strValue.Length > attribute.Size.Value)
                        return AttributeValidationResult.LengthError;
                    // Theoretically, in String type, one char will be 4 bytes. 
                    //     For some database that has large length limitation, we can have fast checking for this.
                    if (strValue.Length * 4 <= allowed)        
                        break;
                    if (byteCountDelegate(strValue) > allowed)
                        return AttributeValidationResult.LengthError;
                    break;
                default:
                    // Any unit other than Byte or Character throws rather than passing silently.
                    throw new NotImplementedException(
                        String.Format("Case for enum {0} is not implemented", attribute.SizeUnit.Value));
            }
            return AttributeValidationResult.Succeed;
        }

        /// <summary>
        /// A string is always rejected as non-numeric, even if it holds digits; other values are
        /// converted to double and checked against the precision range.
        /// </summary>
        protected virtual AttributeValidationResult ValidateNumbericValue(IAttribute attribute, object value)
        {
            // number format 
            int? acturalPrecision = attribute.Precision;
            int? acturalScale = attribute.Scale;

            // in case Precision is unavailable.
            if (!acturalPrecision.HasValue)
            {
                // With no precision on the attribute, both precision and scale come from the
                // database defaults, and any scale the attribute has is ignored.
                acturalPrecision = this.DefaultPrecision;
                acturalScale = this.DefaultScale;
            }
            var decimalVal = value as string;
            if (decimalVal != null)
                return AttributeValidationResult.NumericExpectedError;
            try
            {

                double doubleVal = Convert.ToDouble(value);
                // -10^(p-s) < num < 10^(p-s)
                double valueRange = GetDoubleValidRange(acturalPrecision.Value, acturalScale.GetValueOrDefault(0));
                // Both bounds are exclusive; e.g. precision 5, scale 2 gives range 1000, so 999.99
                // passes and 1000 fails.
                if (-valueRange < doubleVal && doubleVal < valueRange)
                {
                    return AttributeValidationResult.Succeed;
                }
                return AttributeValidationResult.NumericRangeError;
            }
            catch (System.Exception ex)
            {
                // Only conversion failures become NumericExpectedError; any other exception is
                // rethrown.
                if (ex is InvalidCastException || ex is OverflowException || ex is FormatException ||
                    ex is ArgumentNullException)
                {
                    return AttributeValidationResult.NumericExpectedError;
                }
                throw;
            }
        }

        /// <summary>
        /// Returns 10 raised to the count of integer digits; a scale larger than precision gives a
        /// range below 1.
        /// </summary>
        private static double GetDoubleValidRange(int precision, int scale)
        {
            int digitsOfPrecisionSection = precision - scale;
            return Math.Pow(10d, digitsOfPrecisionSection);
        }
        #endregion



        #region Instance fields and their accessors
        private readonly Connection connection;

        protected Connection Connection
        {
            get { return this.connection; }
        }

        private readonly IDatabaseInfo databaseInfo;
        protected IDatabaseInfo DatabaseInfo
        {
            get { return this.databaseInfo; }
        }
        private readonly ISqlBuilder sqlBuilder;
        protected ISqlBuilder SqlBuilder
        {
            get { return this.sqlBuilder; }
        }

        #endregion
    }
}
