/*
 * A type converter that lets a property grid show SizeConstraintsForEditor as expandable text and
 * parse edited text back into it.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.iLogic.UiBuilder
{
    // Converts the SizeConstraintsForEditor class into string and back again.
    // Used by the property selector to determine how to represent the SizeConstraintsForEditor class.
    internal class SizeConstraintsConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// Shared between calls: ConvertTo records whether the element uses height, and ConvertFrom
        /// parses with the last recorded value, which stays true until a conversion to string has
        /// happened.
        /// </summary>
        private bool includeHeight = true;

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(SizeConstraintsForEditor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is SizeConstraintsForEditor)
            {
                SizeConstraintsForEditor sizeConstraints = (SizeConstraintsForEditor)value;
                // Captured here so that parsing text edited from this string knows whether a
                // height part is expected.
                includeHeight = sizeConstraints.UiElement.UiElementSpec.SizeConstraintsUseHeight;
                return sizeConstraints.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only strings are parsed here; any other input goes to the base converter.
            if (value is string)
            {
                return SizeConstraintsForEditor.Parse((string)value, includeHeight);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
