/*
 * String converter that turns a property into a fixed drop-down of the fonts that ReportHelper
 * reports as registered; the exclusive setting stops the grid from accepting typed names outside
 * that list.
 */
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms.Report
{
    public class PdfFontNames : StringConverter
    {
        public PdfFontNames()
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(System.Linq.Enumerable.ToArray(ReportHelper.GetRegisteredFonts()));
        }
    }
}
