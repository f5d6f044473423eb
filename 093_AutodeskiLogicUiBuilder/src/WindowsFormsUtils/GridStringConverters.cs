using System.ComponentModel;
using Autodesk.iLogic.UiBuilder;

namespace WindowsFormsUtils
{
    /// <summary>
    /// A fixed drop-down of the two truth names that <see cref="TrueOrFalse"/> reads back.
    /// </summary>
    public class TrueOrFalseStringConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { TrueOrFalse.ToString(true), TrueOrFalse.ToString(false) });
        }
    }

    /// <summary>
    /// A fixed drop-down of the caption places that <see cref="TextLocationName"/> reads back.
    /// </summary>
    public class TextLocationStringConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(TextLocationName.Names);
        }
    }

    /// <summary>
    /// A fixed drop-down of the visual styles and skins a form can take.
    /// </summary>
    public class StyleAndSkinStringConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(StyleOrSkin.AvailableNames());
        }
    }
}
