using System;
using System.Drawing;
using System.Drawing.Imaging;
using Autodesk.MisaLor.Studio.Fdo;

namespace Autodesk.MisaLor.Studio.ImageEngine
{
    /// <summary>
    /// How an image's pixels carry colour.
    /// </summary>
    public enum ColorType
    {
        Bitonal,
        Gray,
        Palette,
        Rgb,
        Rgba
    }

    /// <summary>
    /// How one pixel is stored.
    /// </summary>
    public enum PixelType
    {
        Indexed,
        Gray,
        Rgb,
        Rgba
    }

    /// <summary>
    /// The storage size of one pixel.
    /// </summary>
    public enum BitsPerPixel
    {
        Bits1 = 1,
        Bits4 = 4,
        Bits8 = 8,
        Bits16 = 16,
        Bits24 = 24,
        Bits32 = 32,
        Bits48 = 48,
        Bits64 = 64
    }

    /// <summary>
    /// An image read by the image engine; Release frees it.
    /// </summary>
    public class AtilImage
    {
        internal AtilImage(Bitmap bitmap, ImageFormat format)
        {
            Bitmap = bitmap;
            Format = format;
        }

        internal Bitmap Bitmap { get; private set; }

        internal ImageFormat Format { get; private set; }

        /// <summary>
        /// The georeference the image file itself carries; this engine reads none from the file,
        /// so it is null (a world file beside the image is read by the raster load procedure).
        /// </summary>
        public GeoReference GeoReference
        {
            get { return null; }
        }

        public void Release()
        {
            if (Bitmap != null)
                Bitmap.Dispose();
            Bitmap = null;
        }
    }

    /// <summary>
    /// Reads raster image files and describes them: size, tiling, pixel and colour layout.
    /// Images are read whole through System.Drawing, so an image is one tile.
    /// </summary>
    public class AtilImageEngine
    {
        private static readonly AtilImageEngine instance = new AtilImageEngine();

        private AtilImageEngine()
        {
        }

        public static AtilImageEngine GetIEInstance()
        {
            return instance;
        }

        /// <summary>
        /// Returns null when the file is not an image this engine can read.
        /// </summary>
        public AtilImage ReadImageFile(string filePath)
        {
            try
            {
                Bitmap bitmap = new Bitmap(filePath);
                return new AtilImage(bitmap, bitmap.RawFormat);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ reports a file it cannot decode this way.
                return null;
            }
        }

        public int GetWidth(AtilImage image)
        {
            return image.Bitmap.Width;
        }

        public int GetHeight(AtilImage image)
        {
            return image.Bitmap.Height;
        }

        public int GetTileWidth(AtilImage image)
        {
            return image.Bitmap.Width;
        }

        public int GetTileHeight(AtilImage image)
        {
            return image.Bitmap.Height;
        }

        public string GetImageFormat(AtilImage image)
        {
            ImageFormat format = image.Format;
            foreach (ImageFormat known in new[] { ImageFormat.Tiff, ImageFormat.Png, ImageFormat.Jpeg, ImageFormat.Bmp, ImageFormat.Gif })
            {
                if (known.Guid == format.Guid)
                    return known.ToString().ToUpperInvariant();
            }
            return format.ToString();
        }

        public BitsPerPixel GetBitsPerPixel(AtilImage image)
        {
            return (BitsPerPixel)Image.GetPixelFormatSize(image.Bitmap.PixelFormat);
        }

        /// <summary>
        /// The bits that carry data: a 32-bit pixel without alpha uses 24 of them.
        /// </summary>
        public int GetBitsUsedPerPixel(AtilImage image)
        {
            PixelFormat format = image.Bitmap.PixelFormat;
            if (format == PixelFormat.Format32bppRgb)
                return 24;
            if (format == PixelFormat.Format16bppRgb555)
                return 15;
            return Image.GetPixelFormatSize(format);
        }

        public PixelType GetPixelType(AtilImage image)
        {
            PixelFormat format = image.Bitmap.PixelFormat;
            if ((format & PixelFormat.Indexed) != 0)
                return PixelType.Indexed;
            if (format == PixelFormat.Format16bppGrayScale)
                return PixelType.Gray;
            return (format & PixelFormat.Alpha) != 0 ? PixelType.Rgba : PixelType.Rgb;
        }

        public ColorType GetColorType(AtilImage image)
        {
            PixelFormat format = image.Bitmap.PixelFormat;
            if (format == PixelFormat.Format1bppIndexed)
                return ColorType.Bitonal;
            if ((format & PixelFormat.Indexed) != 0)
                return ColorType.Palette;
            if (format == PixelFormat.Format16bppGrayScale)
                return ColorType.Gray;
            return (format & PixelFormat.Alpha) != 0 ? ColorType.Rgba : ColorType.Rgb;
        }
    }
}
