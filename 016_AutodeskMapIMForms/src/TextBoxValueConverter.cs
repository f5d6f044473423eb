/*
 * Converts between database values and the text shown in a TextBox, using that box's format
 * specifier. Convert formats a value for display, ConvertBack parses text back only when a
 * DateTime is requested, and RoundTripConvert chains the two for date attributes so that typed
 * text is rewritten in the display format. A null culture means the current culture throughout.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.DialogControls;
using JetBrains.Annotations;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    internal class TextBoxValueConverter : ControlValueDefaultConverter
    {
        protected internal TextBoxValueConverter([NotNull] DialogControls.TextBox parentControl) : base(parentControl)
        {
        }

        public override object Convert([CanBeNull] object dbValue, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            object stringValue;
            // Both null and DBNull map to null, so an empty database field shows no text.
            if ((dbValue == null) || ReferenceEquals(RuntimeHelpers.GetObjectValue(dbValue), DBNull.Value))
            {
                stringValue = null;
            }
            else
            {
                string tBFormatString = ((DialogControls.TextBox)ParentControl).GetFormatSpecifier();
                bool IsFormat = !string.IsNullOrEmpty(tBFormatString);
                CultureInfo culInfo;
                if (culture == null)
                {
                    culInfo = CultureInfo.CurrentCulture;
                }
                else
                {
                    culInfo = culture;
                }
                try
                {
                    IFormattable formattable = dbValue as IFormattable;
                    // The specifier is applied only when the value is IFormattable and a specifier
                    // exists; for example 3.14159 with "F2" gives "3.14" in a culture using a
                    // period as decimal separator; otherwise plain ToString is used.
                    if ((formattable != null) && IsFormat)
                    {
                        stringValue = formattable.ToString(tBFormatString, culInfo);
                    }
                    else
                    {
                        stringValue = dbValue.ToString();
                    }
                }
                catch (System.Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    // A formatting failure, such as a specifier the value's type rejects, shows
                    // "#Error#" instead of passing the exception on.
                    stringValue = "#Error#";
                    ProjectData.ClearProjectError();
                }
            }
            return stringValue;
        }

        public override object ConvertBack([CanBeNull] object stringValue, Type targetType, object parameter, CultureInfo culture)
        {
            object DataValue;
            if (stringValue == null)
            {
                DataValue = null;
            }
            else
            {
                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }
                // Only DateTime targets are parsed; any other target type, and any text that
                // neither parse accepts, yields null.
                if (ReferenceEquals(typeof(DateTime), targetType))
                {
                    string tBFormatString = ((DialogControls.TextBox)ParentControl).GetFormatSpecifier();
                    bool IsFormat = !string.IsNullOrEmpty(tBFormatString);
                    DataValue = null;
                    try
                    {
                        DateTime value;
                        string strValue = Conversions.ToString(Operators.ConcatenateObject(stringValue, ""));
                        // The exact parse with the box's specifier is tried first and tolerates
                        // surrounding white space; failing that, the culture's general date parse
                        // is tried.
                        if (IsFormat && DateTime.TryParseExact(strValue, tBFormatString, culture, DateTimeStyles.AllowWhiteSpaces, out value))
                        {
                            DataValue = value;
                        }
                        else if (DateTime.TryParse(strValue, culture, DateTimeStyles.None, out value))
                        {
                            DataValue = value;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                else
                {
                    DataValue = null;
                }
            }
            return DataValue;
        }

        public override string RoundTripConvert(string stringValue, object parameter, CultureInfo culture)
        {
            // when we have a TextBox that should display dates convert the TextBox value to the date format
            string roundTripConvert;
            if (stringValue == null)
            {
                roundTripConvert = null;
            }
            else
            {
                Autodesk.Map.IM.Data.Attribute dRowAttribute = ParentControl.DataRowAttribute;
                if (dRowAttribute == null)
                {
                    roundTripConvert = stringValue;
                }
                else
                {
                    DataType dType = dRowAttribute.Type;
                    // Non-date attributes, like controls without a data row attribute, keep the
                    // text as typed.
                    if ((dType != DataType.DateTime) && (dType != DataType.Date))
                    {
                        roundTripConvert = stringValue;
                    }
                    else
                    {
                        // Passing a null culture makes both steps use the current culture; text
                        // that cannot be parsed comes back unchanged, otherwise it is reformatted
                        // with the box's specifier.
                        object dValue = RuntimeHelpers.GetObjectValue(ConvertBack(stringValue, typeof(DateTime), null, null));
                        if (dValue == null)
                        {
                            roundTripConvert = stringValue;
                        }
                        else
                        {
                            roundTripConvert = Conversions.ToString(Convert(RuntimeHelpers.GetObjectValue(dValue), typeof(string), null, null));
                        }
                    }
                }
            }
            return roundTripConvert;
        }
    }
}
