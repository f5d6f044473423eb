/*
 * Draws a straight line across the whole control in one of four directions, with a text label at
 * the left edge centred on the vertical middle. Orientation, width and colour live in fields,
 * while the text and its colour live on the inner label. Each setter repaints at once, and OnPaint
 * works out the line ends from the current size and moves the label on every paint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls
{
    public partial class LineLabel : UserControl
    {
        public enum LineOrientation
        {
            Horizontal = 0,
            Vertical = 1,
            NorthWestSouthEast = 2,
            NorthEastSouthWest = 3
        }

        public LineLabel()
        {
            InitializeComponent();
        }

        #region Private Fields

        /// <summary>
        /// Left at its default, this is Horizontal, the enum value 0.
        /// </summary>
        private LineOrientation _Orientation;

        private Color _LineColor = Color.Black;

        private float _LineWidth = 1F;

        #endregion

        #region Public Properties

        public LineOrientation Orientation
        {
            get
            {
                return _Orientation;
            }
            set
            {
                _Orientation = value;
                // Refresh repaints at once, so a new orientation shows without waiting for another
                // paint.
                this.Refresh();
            }
        }

        public float LineWidth
        {
            get
            {
                return _LineWidth;
            }
            set
            {
                _LineWidth = value;
                this.Refresh();
            }
        }

        public Color LineColor
        {
            get
            {
                return _LineColor;
            }
            set
            {
                _LineColor = value;
                this.Refresh();
            }
        }

        public Color TextColor
        {
            get
            {
                return labelInfo.ForeColor;
            }
            set
            {
                labelInfo.ForeColor = value;
                this.Refresh();
            }
        }
        
        #endregion

        #region Overridden Properties

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Bindable(true)]
        public override string Text
        {
            set
            {
                // The text is kept both on the base control and on the label, but the getter reads
                // it back from the label.
                base.Text = value;
                labelInfo.Text = value;
                this.Refresh();
            }
            get
            {
                return labelInfo.Text;
            }
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            float x1 = 0;
            float y1 = 0;
            float x2 = 0;
            float y2 = 0;

            // The ends span the full size; on a 330 by 239 control Horizontal runs from (0, 119.5)
            // to (330, 119.5).
            switch (Orientation)
            {
                case LineOrientation.Horizontal:
                    x1 = 0;
                    y1 = this.Height / 2f;
                    x2 = this.Width;
                    y2 = y1;
                    break;
                case LineOrientation.Vertical:
                    x1 = this.Width / 2f;
                    y1 = 0;
                    x2 = x1;
                    y2 = this.Height;
                    break;
                // Since y grows downward, this starts at the bottom left and ends at the top
                // right.
                case LineOrientation.NorthEastSouthWest:
                    x1 = 0;
                    y1 = this.Height;
                    x2 = this.Width;
                    y2 = 0;
                    break;
                // Runs from the top left corner to the bottom right corner.
                case LineOrientation.NorthWestSouthEast:
                    x1 = 0;
                    y1 = 0;
                    x2 = this.Width;
                    y2 = this.Height;
                    break;
            }

            // A new pen is made and disposed on every paint, taking the current colour and width.
            Pen pen = new Pen(LineColor, LineWidth);
            e.Graphics.DrawLine(pen, x1, y1, x2, y2);
            pen.Dispose();

            labelInfo.Left = 0;
            // Integer division: with height 239 and a 13 pixel label, Top = 119 - 6 - 1 = 112,
            // placing the label on the line's middle.
            labelInfo.Top = (this.Height / 2) - (labelInfo.Height / 2) - 1;
            
            base.OnPaint(e);
        }
    }
}
