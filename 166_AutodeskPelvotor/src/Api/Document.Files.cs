using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// The file members of Document that ApplicationAutomation calls: opening, appending and saving
    /// the document's model files through the host, and rendering the view to an image.
    /// </summary>
    public partial class Document
    {
        /// <summary>
        /// Opens the file as the document's model, in place of what the document held.
        /// </summary>
        public void OpenFile(string fileName)
        {
            LoadFile(fileName, false);
        }

        /// <summary>
        /// Adds the file's model to the document.
        /// </summary>
        public void AppendFile(string fileName)
        {
            LoadFile(fileName, true);
        }

        /// <summary>
        /// Adds each file's model to the document, in order; a file that fails stops the rest.
        /// </summary>
        public void AppendFiles(IEnumerable<string> fileNames)
        {
            if (null == fileNames)
            {
                throw new ArgumentNullException("fileNames");
            }
            foreach (string fileName in fileNames)
            {
                AppendFile(fileName);
            }
        }

        /// <summary>
        /// Saves the document to the file.
        /// </summary>
        public unsafe void SaveFile(string fileName)
        {
            CheckFileName(fileName);
            bool saved;
            fixed (char* path = fileName)
            {
                saved = NativeMethods.DocumentSaveFile(path);
            }
            if (!saved)
            {
                throw new DocumentFileException("Cannot save the document to " + fileName);
            }
        }

        /// <summary>
        /// Renders the view in the style at the size in pixels; the flag asks the renderer to show
        /// its progress.
        /// </summary>
        public unsafe Image GenerateImage(ImageGenerationStyle style, int width, int height, bool showProgress)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentOutOfRangeException(width <= 0 ? "width" : "height");
            }
            var image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                int[] pixels = new int[width * height];
                fixed (int* buffer = pixels)
                {
                    NativeMethods.DocumentRenderImage((int)style, width, height, showProgress, buffer);
                }
                for (int row = 0; row < height; row++)
                {
                    Marshal.Copy(pixels, row * width, data.Scan0 + row * data.Stride, width);
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            return image;
        }

        private static unsafe void LoadFile(string fileName, bool append)
        {
            CheckFileName(fileName);
            bool loaded;
            fixed (char* path = fileName)
            {
                loaded = NativeMethods.DocumentLoadFile(path, append);
            }
            if (!loaded)
            {
                throw new DocumentFileException("Cannot open " + fileName);
            }
        }

        private static void CheckFileName(string fileName)
        {
            if (null == fileName)
            {
                throw new ArgumentNullException("fileName");
            }
            if (0 == fileName.Length)
            {
                throw new ArgumentException("The file name is empty", "fileName");
            }
        }
    }
}
