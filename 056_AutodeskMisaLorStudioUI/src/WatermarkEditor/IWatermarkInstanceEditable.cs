/*
 * Combines the appearance, position and preview contracts into one editable watermark instance,
 * adding a settable name, a read-only resource identifier and a usage value.
 */
using ODM = Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public interface IWatermarkInstanceEditable : IAppearanceEditable
                                            , IPositionEditable
                                            , IWatermarkPreviewable
    {
        string Name { get; set; }
        string ResourceID { get; }
        ODM.Usage Usage { get; }

        void RemoveDuplicateOverride();
    }
}
