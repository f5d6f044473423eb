// Stands in for the CAD host's themed image loader (AcMapThemeUtilMgd.AcMapTifImage): reads the named
// image from the resources; a name the resources lack gives a blank 16x16 image.
using System.Drawing;
using System.Resources;

namespace AcMapThemeUtilMgd
{
    public static partial class AcMapTifImage
    {
        public static Image LoadFromResourceThemeAware(ResourceManager resources, string name)
        {
            return LoadFromResourceThemeAware(resources, name, null, true);
        }

        public static Image LoadFromResourceThemeAware(ResourceManager resources, string name, string themeSuffix, bool scaleForDpi)
        {
            Image image = null;
            try
            {
                image = resources.GetObject(name + (themeSuffix ?? string.Empty)) as Image;
            }
            catch (MissingManifestResourceException)
            {
            }
            return image ?? new Bitmap(16, 16);
        }
    }
}
