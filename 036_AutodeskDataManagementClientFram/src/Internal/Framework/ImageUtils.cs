using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Conversions between images and the bytes that properties and thumbnails hold.
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// The image as PNG bytes; null for no image.
        /// </summary>
        public static byte[] ImageToBytes(this Image image)
        {
            if (image == null)
            { return null; }
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image the bytes hold; null when there are none or they are no image.
        /// </summary>
        public static Image BytesToImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            { return null; }
            try
            {
                using (var stream = new MemoryStream(bytes))
                using (var image = Image.FromStream(stream))
                {
                    return new Bitmap(image);
                }
            }
            catch (ArgumentException)
            { return null; }
        }

        /// <summary>
        /// The icon's image at the given size; null for no icon.
        /// </summary>
        public static Image GetImageFromIcon(Icon icon, int width, int height)
        {
            if (icon == null)
            { return null; }
            using (var sized = new Icon(icon, width, height))
            {
                return sized.ToBitmap();
            }
        }

        /// <summary>
        /// A thumbnail the server keeps as a metafile, in a compressed raster format (PNG). Bytes
        /// that hold no readable image are handed back as they are.
        /// </summary>
        public static byte[] MetafileToCompressedFormat(byte[] thumbnail)
        {
            Image image = BytesToImage(thumbnail);
            if (image == null)
            { return thumbnail; }
            using (image)
            {
                return ImageToBytes(image);
            }
        }
    }
}
