using System;
using System.IO;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class Images
    {
        /// <summary>
        /// Whether GetImage finds an image of this name: an existing file or one of the program's
        /// images (with or without an extension).
        /// </summary>
        public static bool ImageExists(string name, bool dpiAware)
        {
            if (File.Exists(name))
                return true;
            ImageNames imageName;
            return Enum.TryParse(Path.GetFileNameWithoutExtension(name), true, out imageName) && Enum.IsDefined(typeof(ImageNames), imageName);
        }
    }
}
