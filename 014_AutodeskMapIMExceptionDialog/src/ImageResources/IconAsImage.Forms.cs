/*
 * Adds a sized variant of GetIconAsImage and pictures for form controls; the variant takes the
 * nearest stored image of the requested square size, while each property builds a new unsized
 * application-icon bitmap.
 */
using System.Drawing;
using System.IO;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class IconAsImage
    {
        /// <summary>
        /// Gets the icon of the given name in the given size (for example 16 or 32) as an image.
        /// </summary>
        public static Image GetIconAsImage(string name, int size)
        {
            // Stripping the extension lets "Close.ico" and "Close" resolve alike; both icons are
            // disposed on return, but the bitmap is not.
            using (Icon icon = Icons.GetWindowIcon(Path.GetFileNameWithoutExtension(name)))
            using (Icon sized = new Icon(icon, size, size))
            {
                // new Icon(icon, size, size) picks the stored image nearest the size, so asking
                // for 24 may give a 16 or 32 bitmap rather than a rescaled one.
                return sized.ToBitmap();
            }
        }

        public static Image DropDown => GetIconAsImage("DropDown");
        public static Image ImgFid => GetIconAsImage("ImgFid");
        public static Image ImgHighlight => GetIconAsImage("ImgHighlight");
        public static Image ImgButtonEdit => GetIconAsImage("ImgButtonEdit");
        public static Image imgFileSelection => GetIconAsImage("imgFileSelection");
        public static Image ImgTabPageClose => GetIconAsImage("ImgTabPageClose");
        public static Image ImgTabPageFlyout => GetIconAsImage("ImgTabPageFlyout");
        public static Image ButtonDock => GetIconAsImage("ButtonDock");
        public static Image ButtonClose => GetIconAsImage("ButtonClose");
        public static Image ImgLeftBottom => GetIconAsImage("ImgLeftBottom");
        public static Image ImgLeftTop => GetIconAsImage("ImgLeftTop");
        public static Image Left => GetIconAsImage("Left");
        public static Image Right => GetIconAsImage("Right");

        /// <summary>A blank picture, shown where a picture could not be loaded.</summary>
        public static Image Empty => new Bitmap(16, 16);
    }
}
