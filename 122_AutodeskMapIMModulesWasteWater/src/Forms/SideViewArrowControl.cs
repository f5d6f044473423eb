/*
 * Draws a short horizontal arrow that ends just left of a given point. SetParams shapes and places
 * the control, and Paint, hooked up on Load, draws the arrow path.
 */
#region using

using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Autodesk.Map.IM.Forms;
#endregion

#pragma warning disable 1591

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    using UserControl = System.Windows.Forms.UserControl;

    public partial class SideViewArrowControl : UserControl
    {
        #region constructor
        public SideViewArrowControl()
        {
            gPath = new GraphicsPath();
            arrowPen = new Pen(Color.Red, 3);
            arrowPen.EndCap = LineCap.ArrowAnchor;

            InitializeComponent();
        }
        #endregion

        #region fields
        GraphicsPath gPath;
        Pen arrowPen;

        int regionWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(10);
        int arrowLen = ControlHiPPIHelper.ReCalcValueUnderHiPPI(15);
        #endregion

        #region methods
        /// <summary>
        /// sets the parameters for this control
        /// </summary>
        /// <param name="topLeft"></param>
        public void SetParams(Point topLeft)
        {
            Size = new Size(arrowLen + regionWidth, regionWidth);
            gPath.Reset();
            // The path first shapes the clipping region as the whole control rectangle. It is then
            // reset and reused for the line that Paint draws.
            gPath.AddRectangle(new Rectangle(0, 0, regionWidth + arrowLen, regionWidth));

            Region = new Region(gPath);

            gPath.Reset();
            // The line runs along the vertical middle of the control, and the pen's arrow cap sits
            // at its right end.
            gPath.AddLine(regionWidth / 2, regionWidth / 2, arrowLen + regionWidth / 2, regionWidth / 2);

            // The line's end then lands at topLeft.X - 5 and topLeft.Y in parent coordinates, so
            // the tip stops five pixels short of the point.
            Location = new Point(topLeft.X - regionWidth / 2 - arrowLen - 5, topLeft.Y - regionWidth / 2);
        }

        private void SideViewArrowControl_Load(object sender, System.EventArgs e)
        {
            // Painting starts only once the control has loaded.
            Paint += SideViewArrowControl_Paint;
        }

        private void SideViewArrowControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawPath(arrowPen, gPath);
        }

        #endregion
    }
}
