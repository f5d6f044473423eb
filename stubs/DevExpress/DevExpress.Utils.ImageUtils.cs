// Stands in for the DevExpress WinForms suite: DevExpress.Utils.ImageUtils, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public static partial class ImageUtils
    {
        /// <summary>True when every pixel of the image is fully transparent.</summary>
        public static bool IsTransparentImage(Image image)
        {
            if (image == null)
            {
                return true;
            }
            using (Bitmap bitmap = new Bitmap(image))
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        if (bitmap.GetPixel(x, y).A != 0)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }
    }
}
