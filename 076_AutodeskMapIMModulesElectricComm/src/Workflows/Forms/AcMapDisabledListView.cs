using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;
/// <summary>
/// Class AcMapDisabledListView.
/// Implements the <see cref="ListView" />
/// </summary>
/// <seealso cref="ListView" />
class AcMapDisabledListView : ListView
{
    /// <summary>
    /// Only the paint message is intercepted; the default painting always runs first and the
    /// disabled fill is drawn over it.
    /// </summary>
    private const int WM_PAINT = 0x000F;
    /// <summary>
    /// Gets the window dc.
    /// </summary>
    /// <param name="hwnd">The HWND.</param>
    /// <returns>IntPtr.</returns>
    [DllImport("user32.dll")]
    static extern IntPtr GetWindowDC(IntPtr hwnd);
    /// <summary>
    /// Releases the dc.
    /// </summary>
    /// <param name="hWnd">The h WND.</param>
    /// <param name="hDC">The h dc.</param>
    /// <returns>System.Int32.</returns>
    [DllImport("user32.dll")]
    static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    /// <summary>
    /// The offset
    /// </summary>
    private readonly int offset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
    /// <summary>
    /// Initializes a new instance of the <see cref="AcMapDisabledListView"/> class.
    /// </summary>
    public AcMapDisabledListView()
    {
        // Double buffering reduces flicker between the default paint and the overlay fill.
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }
    /// <summary>
    /// Overrides WD procedure
    /// </summary>
    /// <param name="m"></param>
    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        // An enabled control keeps its normal look; only a disabled one gets the themed
        // background.
        if ((m.Msg == WM_PAINT) && !Enabled)
        {
            // The window DC covers the whole window including the border, so coordinates start at
            // the outer edge.
            IntPtr hWnd = GetWindowDC(this.Handle);
            try
            {
                using (Graphics g = Graphics.FromHdc(hWnd))
                {
                    using (SolidBrush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.ListViewDisabledBackgroundColor))
                    {
                        if (this.BorderStyle == BorderStyle.None)
                        {
                            g.FillRectangle(brush, new Rectangle(0, 0, this.Width, this.Height));
                        }
                        else
                        {
                            // With a border, the fill is inset by the scaled offset on each side
                            // so the border stays visible; e.g. offset 2 on a 100x50 control fills
                            // 96x46 at (2,2).
                            g.FillRectangle(brush, new Rectangle(offset, offset, this.Width - 2 * offset, this.Height - 2 * offset));
                        }
                    }
                }

            }
            finally
            {
                // The DC from GetWindowDC must be released even if drawing throws, otherwise a
                // device context leaks on every paint.
                ReleaseDC(this.Handle, hWnd);
            }
        }
    }
}
