using System;
using System.Drawing;
using System.IO;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class Images
    {
        /// <summary>
        /// Gets an image by a file path, or by the name of one of the program's images (with or
        /// without an extension).
        /// </summary>
        public static Bitmap GetImage(string name, bool dpiAware)
        {
            if (File.Exists(name))
                return new Bitmap(name);
            ImageNames imageName;
            if (Enum.TryParse(Path.GetFileNameWithoutExtension(name), true, out imageName) && Enum.IsDefined(typeof(ImageNames), imageName))
                return GetDPIAwareImage(imageName, dpiAware);
            throw new FileNotFoundException("No image of this name.", name);
        }
    }
}
