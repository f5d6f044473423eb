using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Converts device-independent pixels (96 to the inch) to the pixels of the screen that a control is on.
    /// </summary>
    public class DpiConverter
    {
        public DpiConverter(Control control)
        {
            using (Graphics graphics = control.CreateGraphics())
            {
                DipToPixelsConversionFactors = new double[] { graphics.DpiX / 96.0, graphics.DpiY / 96.0 };
            }
        }

        /// <summary>Index 0 holds the width factor and index 1 the height factor.</summary>
        /// <summary>The factors of the primary screen.</summary>
        public DpiConverter()
        {
            using (Graphics graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                DipToPixelsConversionFactors = new double[] { graphics.DpiX / 96.0, graphics.DpiY / 96.0 };
            }
        }

        /// <summary>Given factors, such as the ones a stored form state was recorded with.</summary>
        public DpiConverter(double[] dipToPixelsConversionFactors)
        {
            DipToPixelsConversionFactors = new double[] { dipToPixelsConversionFactors[0], dipToPixelsConversionFactors[1] };
        }

        public double[] DipToPixelsConversionFactors { get; }

        public int DipToPixelsInX(int dip) => (int)System.Math.Round(dip * DipToPixelsConversionFactors[0]);
        public int DipToPixelsInY(int dip) => (int)System.Math.Round(dip * DipToPixelsConversionFactors[1]);
        public int PixelsToDipInX(int pixels) => (int)System.Math.Round(pixels / DipToPixelsConversionFactors[0]);
        public int PixelsToDipInY(int pixels) => (int)System.Math.Round(pixels / DipToPixelsConversionFactors[1]);

        public Size SizeFromDip(Size dip) => new Size(DipToPixelsInX(dip.Width), DipToPixelsInY(dip.Height));
        public Point PointFromDip(Point dip) => new Point(DipToPixelsInX(dip.X), DipToPixelsInY(dip.Y));
        public Size SizeToDip(Size pixels) => new Size(PixelsToDipInX(pixels.Width), PixelsToDipInY(pixels.Height));
        public Point PointToDip(Point pixels) => new Point(PixelsToDipInX(pixels.X), PixelsToDipInY(pixels.Y));
    }
}
