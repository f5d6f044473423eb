using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.CommonUI.Utility
{
    /// <summary>Sizes drawn things to the font they stand beside.</summary>
    public static class SizeFromFont
    {
        /// <summary>
        /// Makes the list's images as tall as the font's line (scaled by zoomPercent when it is
        /// above 0), keeping them square.
        /// </summary>
        public static void SetImageListHeightFromFont(ImageList imageList, Font font, int zoomPercent)
        {
            int height = font.Height;
            if (zoomPercent > 0)
                height = (int)Math.Round(height * zoomPercent / 100.0);
            height = Math.Max(8, Math.Min(256, height));
            imageList.ImageSize = new Size(height, height);
        }
    }
}
