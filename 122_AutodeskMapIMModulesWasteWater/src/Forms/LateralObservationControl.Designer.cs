using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Forms
{
    public class LateralObservationControl : UserControl, IObservationControl 
    {
        internal enum LateralObservationStyle
        {
            Arrow,
            Normal
        }

        private SectionObservation sectionObservation;

        #region fileds

        private int diameter = 12;
        private int regionWidth = 12;
        private int arcWidth = 4;
        private int startAngle;
        private int sweepAngle;
        private int startClock;
        private int endClock;

        private bool active;
        private LateralObservationStyle style ;

        System.Drawing.Drawing2D.GraphicsPath gPath = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Drawing2D.GraphicsPath gPath2 = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Drawing2D.GraphicsPath gPath3 = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
        System.Drawing.Pen damagePen = new System.Drawing.Pen(Color.Red);

        #endregion
        #region properties
        internal int StartClock
        {
            get
            {
                return startClock;
            }

        }
        internal int EndClock
        {
            get
            {
                return endClock;
            }

        }
        
        internal  bool Active
        {
            get
            {
                return active;
            }
            set
            {
                this.active = value;
            }
        }

        internal int ArcWidth
        {
            get
            {
                return arcWidth;
            }
            set
            {
                this.arcWidth = value;
            }
        }
        #endregion
        #region constructors
        public LateralObservationControl()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.Paint += this.LateralObservationControl_Paint;
        }
        #endregion
        #region methods
        internal void SetParams(Point topLeft, int diameter, int startAngle, int sweepAngle, LateralObservationControl.LateralObservationStyle style)
        {
            this.diameter = diameter < this.regionWidth ? this.regionWidth + 2 : diameter;
            this.startAngle = startAngle;
            this.sweepAngle = sweepAngle;
            this.style = style;
            int arcEndAngle =( startAngle + sweepAngle) % 360; // end angle of the arc
            this.startClock =startAngle+90>=390? (startAngle-270)/30: (startAngle + 90) / 30;
            this.endClock = arcEndAngle + 90 >= 390 ? (arcEndAngle - 270) / 30 : (arcEndAngle + 90) / 30;

            this.Size = new Size(this.diameter + this.regionWidth, this.diameter + this.regionWidth);
            this.SetCrackArc(this.regionWidth, 0);
            this.Region = new Region(this.gPath);
            this.Location = new Point(topLeft.X - regionWidth / 2, topLeft.Y - regionWidth / 2);
        }

        private void SetCrackArc(int width, int marginAngle)
        {
            this.gPath.Reset();
            this.gPath2.Reset();
            this.gPath3.Reset();
            this.matrix.Reset();

            PointF p1 = new PointF(diameter + (regionWidth + width) / 2, diameter / 2 + regionWidth / 2);
            PointF p2 = new PointF(diameter + (regionWidth - width) / 2, diameter / 2 + regionWidth / 2);

            PointF p3 = new PointF(diameter + regionWidth / 2 - 5, diameter / 2 + regionWidth / 2 + 10);
            PointF p4 = new PointF(diameter + regionWidth / 2 + 5, diameter / 2 + regionWidth / 2 + 10);
            PointF p5 = new PointF(diameter + regionWidth / 2 - 5, diameter / 2 + regionWidth / 2 - 10);
            PointF p6 = new PointF(diameter + regionWidth / 2 + 5, diameter / 2 + regionWidth / 2 - 10);

            this.gPath.AddLine(p1, p2);
            this.gPath2.AddLine(p3, p2);
            this.gPath2.AddLine(p2, p1);
            this.gPath2.AddLine(p1, p4);
            this.gPath2.AddLine(p4, p3);

            this.gPath3.AddLine(p5, p2);
            this.gPath3.AddLine(p2, p1);
            this.gPath3.AddLine(p1, p6);
            this.gPath3.AddLine(p6, p5);

            // gPath is for the arc
            // gPath2 is for the start
            // gPath3 is for the end

            this.matrix.RotateAt(startAngle - marginAngle, new PointF((float)(diameter / 2 + regionWidth / 2), (float)(diameter / 2 + regionWidth / 2)));
            this.gPath.Transform(this.matrix);
            this.gPath2.Transform(this.matrix);
            PointF start1 = this.gPath.PathPoints[0];
            PointF start2 = this.gPath.PathPoints[1];

            this.gPath.Reset();
            this.matrix.Reset();
            this.gPath.AddLine(p1, p2);
            this.matrix.RotateAt(startAngle + sweepAngle + marginAngle, new PointF((float)(diameter / 2 + regionWidth / 2), (float)(diameter / 2 + regionWidth / 2)));
            this.gPath.Transform(this.matrix);
            this.gPath3.Transform(this.matrix);

            PointF end1 = this.gPath.PathPoints[0];
            PointF end2 = this.gPath.PathPoints[1];

            this.gPath.Reset();
            this.gPath.AddArc((regionWidth - width) / 2, (regionWidth - width) / 2, diameter + width, diameter + width, startAngle - marginAngle, sweepAngle + 2 * marginAngle);
            this.gPath.AddLine(end1, end2);
            this.gPath.AddArc((regionWidth + width) / 2, (regionWidth + width) / 2, diameter - width, diameter - width, startAngle + sweepAngle + marginAngle, -(sweepAngle + 2 * marginAngle));
            this.gPath.AddLine(start2, start1);
        }

        private void LateralObservationControl_Paint(object sender, PaintEventArgs e)
        {
            this.damagePen.Color = this.ForeColor;

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
            this.SetCrackArc(arcWidth, 0);

            e.Graphics.FillPath(this.damagePen.Brush, this.gPath);

            if (style == LateralObservationStyle.Arrow)
            {
                e.Graphics.FillPath(this.damagePen.Brush, this.gPath2);
                e.Graphics.FillPath(this.damagePen.Brush, this.gPath3);
            }
        }
        #endregion
        #region interface implementation

        public SectionObservation SectionObservation
        {
            get
            {
                return sectionObservation;
            }
            set
            {
                sectionObservation = value;
            }

        }

        #endregion

        #region component designer
        private IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LateralObservationControl));
            this.SuspendLayout();
            // 
            // LateralObservationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "LateralObservationControl";
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
