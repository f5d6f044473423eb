using System.Globalization;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    /// <summary>
    /// The legend label of a range class, which the grid colour rules also write for the ranges no
    /// rule colours (the dialog itself is in GisGridThemingDialog.cs).
    /// </summary>
    public partial class GisGridThemingDialog
    {
        public static string CreateRangeLegendLabel(double min, double max, string lengendName, int legendFormat)
        {
            string retval = "";
            // The prompt text counts as no name, so a field the user left untouched adds nothing
            // to the label.
            string name = lengendName == LocalizedStringsS.GetString("GisGridThemingDialog.LegendLabelPrompt") ? "" : lengendName;

            switch (legendFormat)
            {
                case 0:
                    // Numbers use the invariant culture, so labels show a dot as the decimal
                    // separator whatever the user's locale.
                    retval = name + " " + min.ToString(NumberFormatInfo.InvariantInfo) +
                                 " to " + max.ToString(NumberFormatInfo.InvariantInfo);
                    break;
                case 1:
                    retval = name + " " + min.ToString(NumberFormatInfo.InvariantInfo) +
                                 " - " + max.ToString(NumberFormatInfo.InvariantInfo);
                    break;
                case 2:
                    // The mathematical format writes the class as half-open, min <= name < max,
                    // even for the top class, whose filter uses <=.
                    retval = min.ToString(NumberFormatInfo.InvariantInfo) + " <= " + name + " < " + max.ToString(NumberFormatInfo.InvariantInfo);
                    break;
            }

            return retval;
        }
    }
}
