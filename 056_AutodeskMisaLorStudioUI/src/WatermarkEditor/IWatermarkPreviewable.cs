/*
 * Defines the read-only data a watermark preview draws from: an image or text with its styling,
 * plus rotation, transparency, position mode and tile size.
 */
using System.ComponentModel;
using System.Windows;
using System.Drawing;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Horizontal placement choices for watermark text in the preview.
    /// </summary>
    public enum TextHorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public interface IWatermarkPreviewable : INotifyPropertyChanged
    {
        /// <summary>
        /// Flag that goes with both the image and the text members.
        /// </summary>
        bool IsTextContent { get; }
        Image Image { get; }
        string Text { get; }
        bool IsBold { get;}
        bool IsItalic { get;}
        bool IsUnderlined { get;}
        TextHorizontalAlignment TextAlignment { get;}
        Font TextFont { get;}
        Color TextColor { get;}
        int Rotation { get; }
        int Transparency { get; }
        bool IsXYPosition { get; }
        int TileSize { get; }
    }
}
