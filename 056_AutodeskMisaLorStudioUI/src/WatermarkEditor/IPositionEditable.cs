/*
 * Exposes editable watermark placement settings (a position-mode flag, unit, offsets, alignments
 * and tile size), each settable and reported through property-change notifications.
 */
using System.ComponentModel;
using ODM = Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public interface IPositionEditable : INotifyPropertyChanged
    {
        bool IsXYPosition { get; set; }
        ODM.Unit Unit { get; set; }
        double XOffset { get; set; }
        double YOffset { get; set; }
        ODM.WatermarkHorizontalAlignment HorizontalAlignment { get; set; }
        ODM.WatermarkVerticalAlignment VerticalAlignment { get; set; }
        int TileSize { get; set; }
    }
}
