/*
 * Draws a small rotatable marker for a longitudinal observation on a pipe, then sizes, clips and
 * positions itself to fit it. SetParams is the entry point. It stores the diameter, angle, length
 * and style and derives the clock position. It then builds a rectangular strip in gPath, rotates
 * it by the angle, uses it as the control's Region, and sets Size and Location. The Paint handler
 * reads the same fields and applies the same rotation about the same pivot, so the arrowheads,
 * lines and dot land inside the clipped strip. Until SetParams runs, every geometry field is zero.
 */
using Autodesk.Map.IM.Modules.WasteWater.API;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Drawing.Drawing2D;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public partial class LongitudinalObservationControl : UserControl, IObservationControl
    {
        /// <summary>
        /// Selects what Paint draws: Arrow draws only the inner arrowhead, Start the inner
        /// arrowhead and the centre dot, End the outer arrowhead and the dot, and Normal all three;
        /// Arrow also gets a shorter clipping strip in SetParams.
        /// </summary>
        public enum LongitudinalObservationStyle
        {
            Arrow = 0,
            Start = 1,
            End = 2,
            Normal = 3,
        }
        private int diameter = 0;
        private int angle = 0;
        private int length = 0;
        private int clock = 0;//Number represents the time on clock
        /// <summary>
        /// Clock-face hour computed in SetParams; it stays 0 until that runs.
        /// </summary>
        public int Clock
        {
            get
            {
                return clock;
            }
        }
        private bool active = false;
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }
        /// <summary>
        /// Outline reused for the Region; SetParams resets it first so rectangles from earlier
        /// calls don't pile up.
        /// </summary>
        private GraphicsPath gPath = new GraphicsPath();       
        private Pen distancePen = new Pen(Color.Red);       
        public LongitudinalObservationControl()
        {
            InitializeComponent();
            this.Load += LongitudinalObservationControl_Load;
            Paint += LongitudinalObservationControl_Paint;
            DoubleBuffered = true;
        }
        private void LongitudinalObservationControl_Load(object sender, EventArgs e)
        {
            distancePen.Color = base.ForeColor;
            distancePen.Width = 1;           
        }
        private void LongitudinalObservationControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.HighSpeed;
            // Re-read on every paint so a ForeColor change made after Load still shows.
            distancePen.Color = base.ForeColor;
            Matrix m = new Matrix();
            // The pivot must match the one in SetParams or the drawing drifts out of the clipped
            // Region; for example, diameter 40 and length 60 pivot at (50,50).
            m.RotateAt((float)angle, new PointF(diameter / 2 + length / 2, diameter / 2 + length / 2), MatrixOrder.Append);
            e.Graphics.Transform = m;
            if (style == LongitudinalObservationStyle.Arrow || style == LongitudinalObservationStyle.Normal || style == LongitudinalObservationStyle.Start)
            {
                // Inner arrowhead with its tip at x = diameter, 5 px deep and 6 px wide; its line
                // ends 8 px short of the midpoint, leaving room for the 10 px dot.
                Point[] points ={
                    new Point(diameter , diameter/2+length/2),
                    new Point(diameter+5, diameter/2+length/2+3),
                    new Point(diameter+5, diameter/2+length/2-3),
                    new Point(diameter , diameter/2+length/2)
                };
                e.Graphics.FillPolygon(distancePen.Brush, points);
                e.Graphics.DrawLine(distancePen, diameter + length / 2 - 8, diameter / 2 + length / 2, diameter, diameter / 2 + length / 2);
            }
            if (style == LongitudinalObservationStyle.Normal || style == LongitudinalObservationStyle.End)
            {
                // Mirror of the inner arrowhead at x = diameter + length, with its line starting 8
                // px past the midpoint.
                Point[] points ={
                    new Point(diameter+length , diameter/2+length/2),
                    new Point(diameter+length-5, diameter/2+length/2+3),
                    new Point(diameter+length-5, diameter/2+length/2-3),
                    new Point(diameter+length , diameter/2+length/2)
                };
                e.Graphics.FillPolygon(distancePen.Brush, points);
                e.Graphics.DrawLine(distancePen, diameter + length / 2 + 8, diameter / 2 + length / 2, diameter + length, diameter / 2 + length / 2);
            }
            if (style == LongitudinalObservationStyle.Normal || style == LongitudinalObservationStyle.Start || style == LongitudinalObservationStyle.End)
            {
                e.Graphics.FillEllipse(distancePen.Brush, diameter + length / 2 - 5, diameter / 2 + length / 2 - 5, 10, 10);
            }            
        }
        private LongitudinalObservationStyle style = LongitudinalObservationStyle.Arrow;
        /// <summary>
        /// Set the parameter of this control
        /// </summary>
        /// <param name="diameter">The pipe diameter</param>
        /// <param name="angle">The angle of this control</param>
        /// <param name="length">The length of this control</param>
        public void SetParams(Point topLeft, int diameter, int angle, int length,LongitudinalObservationStyle style)
        {
            gPath.Reset();
            this.diameter = diameter;
            this.angle = angle;
            this.length = length;
            this.style = style;//为标志方便，此处从-90度开始计算
            // Adds 90 so -90 maps to 0, then counts clockwise in 30-degree hours and wraps from
            // 390; integer division truncates, so angle 0 gives 3, 270 and 299 give 12, and 300
            // gives 1.
            clock = angle + 90 >= 390 ? ((angle - 270) / 30) : ((angle + 90) / 30);//顺时针方向计算
            // Arrow covers only the inner half (length/2 + 5); other styles cover the full span
            // with a 5 px margin at each end (length + 10).
            int additionLength = (style == LongitudinalObservationStyle.Arrow) ? length / 2 + 5 : length + 10;//判断是否是箭头型的
            // The strip is 20 px tall, centred on y = diameter/2 + length/2, and starts 5 px
            // before the inner arrowhead tip.
            Rectangle bodyRect = new Rectangle(new Point(diameter - 5, diameter / 2 + length / 2 - 10), new Size(additionLength, 20));
            gPath.AddRectangle(bodyRect);           
            Matrix m = new Matrix();
            m.RotateAt((float)angle, new PointF(diameter / 2 + length / 2, diameter / 2 + length / 2), MatrixOrder.Append);
            gPath.Transform(m);
            this.Size = new Size(diameter + length, diameter + length);
            // The Region clips both painting and mouse hits to the rotated strip.
            this.Region = new Region(gPath);
            // Moves the control up and left by half the length; for example, topLeft (100,100)
            // with length 60 places it at (70,70).
            this.Location = new Point(topLeft.X - length / 2, topLeft.Y - length / 2);
        }
        /// <summary>
        /// Observation linked to this marker; it is only stored and returned here.
        /// </summary>
        private SectionObservation sectionObservation = null;
        public SectionObservation SectionObservation
        {
            get { return sectionObservation; }
            set { sectionObservation = value; }
        }        
    }
}    
