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
            using (Icon icon = Icons.GetWindowIcon(Path.GetFileNameWithoutExtension(name)))
            using (Icon sized = new Icon(icon, size, size))
            {
                return sized.ToBitmap();
            }
        }
    }
}
