/*
 * Draws one observation point as a small filled dot on the rim of a circle at a given angle. The
 * control's clipping region is cut down to a rotated square around that dot. SetParams must run
 * first: it sizes and places the control, stores the angle, and derives a clock position and the
 * dot's center in parent coordinates. Paint then redraws the dot with the same rotation, and both
 * steps reset and reuse the shared path and matrix.
 */
using Autodesk.Map.IM.Modules.WasteWater.API;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#pragma warning disable 1591

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    internal partial class PointObservationControl : UserControl, IObservationControl
    {
        #region constructor
        public PointObservationControl()
        {
            InitializeComponent();
            DoubleBuffered = true;

            Paint += PointObservationControl_Paint;
        }
        #endregion

        #region fields
        GraphicsPath gPath = new GraphicsPath();
        Matrix matrix = new System.Drawing.Drawing2D.Matrix();
        Pen damagePen = new Pen(Color.Red);

        private int angle;

        private int regionWidth = 12;
        private int pointWidth = 10;
        private int diameter;

        private bool active = false;

        private int clock;

        Point centerPoint;

        #endregion

        #region methods

        internal int Angle
        {
            get { return this.angle; }
        }

        internal int Clock
        {
            get { return this.clock; }
        }

        internal Point CenterPoint
        {
            get { return this.centerPoint; }
        }

        internal bool Active
        {
            get { return this.active; }
            set { active = value; }
        }

        internal void SetParams(Point topLeft, int diameter, int angle)
        {
            gPath.Reset();
            matrix.Reset();

            // Diameters up to regionWidth become regionWidth. For example, with diameter 40 and
            // angle 0 the square is placed at (40,20), sized 12, rotated about (26,26), and the
            // control becomes 52x52.
            this.diameter = diameter <= regionWidth ? regionWidth : diameter;
            this.angle = angle;

            gPath.AddRectangle(new System.Drawing.Rectangle(this.diameter, this.diameter / 2, regionWidth, regionWidth));
            matrix.RotateAt(angle, new PointF(this.diameter / 2 + regionWidth / 2, this.diameter / 2 + regionWidth / 2), MatrixOrder.Append);
            gPath.Transform(matrix);

            // Maps the angle to a clock hour: angle 0 gives 90/30 = 3, and angle 300 gives
            // (300-270)/30 = 1.
            clock = angle + 90 >= 390 ? (angle - 270) / 30 : (angle + 90) / 30;

            this.Size = new Size(this.diameter + regionWidth, this.diameter + regionWidth);
            this.Region = new System.Drawing.Region(gPath);
            this.Location = new Point(topLeft.X - regionWidth / 2, topLeft.Y - regionWidth / 2);

            // Path points 0 and 2 are opposite corners of the rotated square, so their midpoint
            // plus Location is the dot's center in parent coordinates.
            centerPoint = new Point((int)(gPath.PathPoints[0].X + gPath.PathPoints[2].X) / 2 + Location.X,
                                     (int)(gPath.PathPoints[0].Y + gPath.PathPoints[2].Y) / 2 + Location.Y);
        }

        private void PointObservationControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;

            damagePen.Color = this.ForeColor;

            // SetParams left the matrix holding its rotation, and it is rebuilt here. The dot is
            // drawn at the center of the unrotated square, so the same rotation puts it inside the
            // rotated region.
            matrix.Reset();
            matrix.RotateAt(this.angle, new PointF(diameter / 2 + regionWidth / 2, diameter / 2 + regionWidth / 2), MatrixOrder.Append);
            e.Graphics.Transform = matrix;
            e.Graphics.FillEllipse(damagePen.Brush, diameter + regionWidth / 2 - pointWidth / 2, diameter / 2 + regionWidth / 2 - pointWidth / 2, pointWidth, pointWidth);
        }

        #endregion

        [Browsable(false)] //do not show this in the property explorer in the designer
        public API.SectionObservation SectionObservation { get; set; } = null;
    }
}
