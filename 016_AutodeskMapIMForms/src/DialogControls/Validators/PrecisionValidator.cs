/*
 * Validates a precision entry, accepting only whole numbers from 0 to 20 and returning them as
 * text; an empty string passes through as an empty string, and anything else throws.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Validators
{
    public class PrecisionValidator : StringConverter
    {
        public PrecisionValidator()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object result;
            if (Operators.ConditionalCompareObjectEqual(value, "", false))
            {
                result = "";
            }
            else if (Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(value)))
            {
                // Val parses the number and Math.Round rounds halves to even, so "3.7" gives "4",
                // "2.5" gives "2" and "20.4" gives "20"; a value beyond the long range throws from
                // the checked cast.
                long precision = checked((long)Math.Round(Conversion.Val(RuntimeHelpers.GetObjectValue(value))));
                if (precision >= 0L & precision < 21L)
                {
                    result = precision.ToString();
                }
                else
                {
                    throw new System.Exception(Resources.PrecisionValidationMessage);
                }
            }
            else
            {
                throw new System.Exception(Resources.PrecisionValidationMessage);
            }
            return result;
        }
    }
}
