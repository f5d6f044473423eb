using System.Drawing;
using System.Drawing.Drawing2D;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    public static partial class Images
    {
        /// <summary>
        /// The chevron that a collapsed panel shows: an arrow pointing down.
        /// </summary>
        public static Bitmap ChevronDown
        {
            get { return Chevron(true); }
        }

        /// <summary>
        /// The chevron that an expanded panel shows: an arrow pointing up.
        /// </summary>
        public static Bitmap ChevronUp
        {
            get { return Chevron(false); }
        }

        private static Bitmap Chevron(bool down)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.Black, 2f))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                int tip = down ? 11 : 5;
                int wings = down ? 5 : 11;
                g.DrawLines(pen, new[] { new Point(3, wings), new Point(8, tip), new Point(13, wings) });
            }
            return bitmap;
        }
    }
}
