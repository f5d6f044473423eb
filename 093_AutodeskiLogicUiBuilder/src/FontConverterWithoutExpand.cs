/*
 * A font converter that reports no sub-properties, so property grids don't expand fonts.
 */
using System.ComponentModel;
using System.Drawing;

#nullable disable
namespace Autodesk.iLogic.UiBuilder {
    public class FontConverterWithoutExpand : FontConverter {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return false;
        }
    }
}
