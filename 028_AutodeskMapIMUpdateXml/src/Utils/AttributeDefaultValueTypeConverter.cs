/*
 * Converts the default value of a table attribute between editor text and a typed value chosen
 * from the attribute's data type. ConvertFrom needs a descriptor context whose instance is a
 * TableAttributeNode. Empty text becomes null, text starting with "SELECT " stays a string, and
 * anything else goes through the public static ConvertValueToAttributeType, which
 * CellNodeValueTypeConverter also calls. When no target type applies or conversion fails, the base
 * TypeConverter handles the value. ConvertTo turns values into text with the given culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils;

public class AttributeDefaultValueTypeConverter : TypeConverter
{
    public override Boolean CanConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] Type sourceType)
    {
        if (sourceType == typeof(String))
        {
            return true;
        }
        return base.CanConvertFrom(context, sourceType);
    }

    public override Boolean CanConvertTo([CanBeNull] ITypeDescriptorContext context, [NotNull] Type destinationType)
    {
        TypeCode typeCode = Type.GetTypeCode(destinationType);
        // Only destination types whose TypeCode is Object are refused, so String, the numeric
        // types, Boolean and DateTime are all accepted.
        return typeCode != TypeCode.Object;
    }

    [CanBeNull]
    public override Object ConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] CultureInfo culture, [CanBeNull] Object value)
    {
        TableAttributeNode attrNode;
        if (context == null)
        {
            return base.ConvertFrom(context, culture, value);
        }
        String str = value as String;
        // The empty check runs before the instance check, so "" yields null whenever a context is
        // given, even if the instance is not an attribute node.
        if (value is String && String.IsNullOrEmpty(str))
        {
            return null;
        }
        if ((attrNode = context.Instance as TableAttributeNode) == null)
        {
            return base.ConvertFrom(context, culture, value);
        }
        // Text beginning with "SELECT " in any case, trailing space included, is kept as text
        // instead of being converted. For example, "select max(x) from t" survives as-is for a
        // Number attribute.
        if (str != null && str.StartsWith("SELECT ", StringComparison.InvariantCultureIgnoreCase))
        {
            return Convert.ChangeType(value, TypeCode.String, culture);
        }
        Object convertedValue;
        if (ConvertValueToAttributeType(attrNode, value, culture, out convertedValue))
        {
            return convertedValue;
        }
        // The base TypeConverter throws NotSupportedException here, so unconvertible input
        // surfaces as an exception rather than a null.
        return base.ConvertFrom(context, culture, value);
    }

    [CanBeNull]
    public override Object ConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, [CanBeNull] Object value, [NotNull] Type destinationType)
    {
        if (context == null)
        {
            return base.ConvertTo(context, culture, value, destinationType);
        }
        if (destinationType == typeof(String))
        {
            return Convert.ToString(value, culture);
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }

    public static Boolean ConvertValueToAttributeType([NotNull] TableAttributeNode attrNode, [CanBeNull] Object value, [NotNull] CultureInfo culture, [CanBeNull] out Object convertedValue)
    {
        TypeCode? typeCode;
        switch (attrNode.Type)
        {
            case DataType.Null:
            case DataType.Blob:
            case DataType.Clob:
            case DataType.Json:
                {
                    typeCode = new TypeCode?(TypeCode.String);
                    break;
                }
            case DataType.Number:
                {
                    // Precision 0 or a non-zero Scale gives Double. Otherwise Precision up to 8
                    // gives Int32 and anything larger gives Int64: Precision 8 with Scale 0
                    // becomes Int32, and Precision 9 with Scale 0 becomes Int64.
                    typeCode = new TypeCode?((attrNode.Precision <= 0 || attrNode.Scale != 0 ? TypeCode.Double : attrNode.Precision <= 8 ? TypeCode.Int32 : TypeCode.Int64));
                    break;
                }
            case DataType.DateTime:
            case DataType.Date:
                {
                    typeCode = new TypeCode?(TypeCode.DateTime);
                    break;
                }
            // Other data types get no target type, so the method returns false with a null result
            // and callers fall back to the base converter.
            default:
                {
                    typeCode = null;
                    break;
                }
        }
        if (typeCode.HasValue)
        {
            try
            {
                // A null value converted to a number or date throws InvalidCastException, which
                // the filter below catches; with the String type code, null passes through.
                convertedValue = Convert.ChangeType(value, typeCode.Value, culture);
                return true;
            }
            catch (System.Exception ex) when (ex is InvalidCastException || ex is FormatException)
            {
                // Only InvalidCastException and FormatException are caught here; any other conversion exception reaches
                // the caller. For a date type, a non-empty string is then parsed
                // case-insensitively as a TimeStampType name.
                if (typeCode.Value == TypeCode.DateTime)
                {
                    try
                    {
                        String str = value as String;
                        if (!String.IsNullOrEmpty(str))
                        {
                            convertedValue = (TimeStampType)Enum.Parse(typeof(TimeStampType), str, true);
                            return true;
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }
        // Reached when there is no target type, the conversion failed for a non-date type, or the
        // date text matched no TimeStampType name.
        convertedValue = null;
        return false;
    }
}
