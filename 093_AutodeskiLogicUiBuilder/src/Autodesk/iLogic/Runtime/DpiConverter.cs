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
        public double[] DipToPixelsConversionFactors { get; }
    }
}
