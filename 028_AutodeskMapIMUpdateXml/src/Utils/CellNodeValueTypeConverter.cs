/*
 * Converts the value of a CellNode between editor text and either a localized ResourceElement or a
 * value typed by the cell's table attribute. ConvertFrom branches on the cell's GlobalizedValue
 * flag. Globalized cells get a ResourceElement with new Text. Other cells are unwrapped to text
 * and typed through AttributeDefaultValueTypeConverter.ConvertValueToAttributeType, using the
 * attribute from GetTableAttributeNode. The held attribute converter decides which extra
 * destination types CanConvertTo accepts, and anything unhandled falls to the base TypeConverter.
 */
using System;
using System.ComponentModel;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    public partial class CellNodeValueTypeConverter : TypeConverter
    {
        /// <summary>
        /// Used only by CanConvertTo; ConvertFrom calls the static conversion method directly.
        /// </summary>
        private AttributeDefaultValueTypeConverter attributeTypeConverter;

        public CellNodeValueTypeConverter()
        {
            this.attributeTypeConverter = new AttributeDefaultValueTypeConverter();
        }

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
            // Accepts ResourceElement plus every type the attribute converter accepts, which is
            // any type whose TypeCode is not Object.
            if (destinationType == typeof(ResourceElement)
                || this.attributeTypeConverter.CanConvertTo(context, destinationType))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        [CanBeNull]
        public override Object ConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] System.Globalization.CultureInfo culture, [CanBeNull] Object value)
        {
            if (context == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            CellNode cellNode = context.Instance as CellNode;
            if (cellNode != null)
            {
                if (cellNode.GlobalizedValue)
                {
                    if (value is String)
                    {
                        // Starts from a clone of the element the cell currently holds, read
                        // through the property descriptor, then overwrites its Text. A cell
                        // without a value gets a new ResourceElement instead.
                        ResourceElement cellValue = (ResourceElement)context.PropertyDescriptor.GetValue(context.Instance);
                        ResourceElement newValue = cellValue != null ? cellValue.Clone() : new ResourceElement();
                        newValue.Text = (String)value;
                        return newValue;
                    }
                    else if (value is ResourceElement)
                    {
                        // A ResourceElement passed in for a globalized cell is returned unchanged.
                        return value;
                    }
                }
                else
                {
                    if (value is ResourceElement)
                    {
                        // A non-globalized cell reduces a ResourceElement to its Text before
                        // typing it by the attribute.
                        value = ((ResourceElement)value).Text;
                    }
                    TableAttributeNode attrNode = cellNode.GetTableAttributeNode();
                    Object convertedValue;
                    // A cell without an attribute node, or a failed conversion, falls through to
                    // the base converter, which throws NotSupportedException.
                    if (attrNode != null
                        && AttributeDefaultValueTypeConverter.ConvertValueToAttributeType(attrNode, value, culture, out convertedValue))
                    {
                        return convertedValue;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        [CanBeNull]
        public override Object ConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] System.Globalization.CultureInfo culture, [CanBeNull] Object value, [NotNull] Type destinationType)
        {
            if (context == null)
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // String output uses Convert.ToString with the culture, so a null value gives an empty
            // string.
            if (destinationType == typeof(String))
            {
                return Convert.ToString(value, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
