/*
 * Converts property-grid input into a control position, accepting only numeric values that round
 * to an integer from -40000 to 40000 and throwing an exception with the resource message for
 * anything else.
 */
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Report.Definition.Ctrls.Validators
{
    public class PositionValidator : Int32Converter
    {
        public PositionValidator() : base()
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(value)))
            {
                // Val parses the number and Math.Round rounds halves to even, so "12.6" gives 13
                // and "40000.5" gives 40000, which is accepted; the checked cast throws on values
                // beyond the Int32 range.
                var position = checked((int)Math.Round(Conversion.Val(RuntimeHelpers.GetObjectValue(value))));
                if (position < 40001 & position > -40001)
                {
                    return position;
                }
                else
                {
                    throw new System.Exception(Resources.PositionValidationMessage);
                }
            }
            else
            {
                throw new System.Exception(Resources.PositionValidationMessage);
            }
        }
    }
}
