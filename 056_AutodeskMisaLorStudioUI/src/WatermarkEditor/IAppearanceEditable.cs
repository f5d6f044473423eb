/*
 * Exposes a watermark's rotation and transparency as editable values that raise change
 * notifications.
 */
using System.ComponentModel;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public interface IAppearanceEditable : INotifyPropertyChanged
    {
        int Rotation { get; set; }
        int Transparency { get; set; }
    }
}
