using System.Drawing;
using System.IO;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// The program's icons as images, for buttons, menus and pictures.
    /// </summary>
    public static partial class IconAsImage
    {
        /// <summary>
        /// Gets the icon of the given name ("Save" or "Save.ico") as an image.
        /// </summary>
        public static Image GetIconAsImage(string name)
        {
            using (Icon icon = Icons.GetWindowIcon(Path.GetFileNameWithoutExtension(name)))
            {
                return icon.ToBitmap();
            }
        }
    }
}
