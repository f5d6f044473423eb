using System.Drawing;
using System.IO;

namespace Autodesk.Map.IM.ImageResources.Web
{
    /// <summary>
    /// The images the web client shows, looked up by name (115's explorer administration).
    /// </summary>
    public static class Images
    {
        /// <summary>
        /// Gets the image of the given name; throws FileNotFoundException when there is none.
        /// </summary>
        public static Bitmap GetImage(string name)
        {
            if (File.Exists(name))
                return new Bitmap(name);
            throw new FileNotFoundException("No image of this name.", name);
        }
    }
}
