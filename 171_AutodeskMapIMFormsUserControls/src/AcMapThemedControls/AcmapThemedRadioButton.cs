/*
 * Owner-painted radio button that draws a theme-colored circle, an inner dot when checked, and its
 * text. Four color properties invalidate on set. The constructor applies theme colors and
 * subscribes to theme changes, mouse events swap the circle background and border colors, and
 * OnEnabledChanged restores the enabled or disabled set. The positions of the circle and the text
 * are kept in changeable copies of the scaled base geometry, which OnPaddingChanged moves by the
 * control's Padding. To draw the dot, the shared circle rectangle is shrunk and then restored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcMapThemedRadioButton
    /// </summary>
    public class AcMapThemedRadioButton : System.Windows.Forms.RadioButton, IThemeChange, IDisposable
    {
        #region --- Property ---

        /// <summary>
        /// BackColor of border.
        /// </summary>
        public Color CircleBackColor
        {
            // Every color setter stores the value and invalidates, so assigning a color triggers a
            // repaint.
            get
            {
                return circleBackColor;
            }
            set
            {
                circleBackColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// ForeColor of text.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// ForeColor of border.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// ForeColor of check.
        /// </summary>
        public Color CheckColor
        {
            get
            {
                return checkColor;
            }
            set
            {
                checkColor = value;
                Invalidate();
            }
        }
        #endregion

        #region --- Member variable ---
        /// <summary>
        /// At standard scaling the circle sits at (0,2) and is 12 units wide, so with the text at x
        /// = 16 there is a 4-unit gap between them.
        /// </summary>
        private readonly Rectangle radioButtonBaseRect = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(new Rectangle(0, 2, 12, 12));

        /// <summary>
        /// The checked dot is the circle shrunk by 3 on every side, which gives 12 - 2 * 3 = 6
        /// units across at standard scaling.
        /// </summary>
        private readonly int inflateAmountX = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);

        private readonly int inflateAmountY = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);

        private readonly int borderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

        private readonly Point textBasePoint = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(16, 2));

        /// <summary>
        /// These are working copies of the base positions with Padding added; the base values stay
        /// fixed, so repeated padding changes do not add up.
        /// </summary>
        private Point textPoint;

        private Rectangle radioButtonRect;

        private Color circleBackColor = AcMapCurrentTheme.RadioButtonBackgroundColor;

        private Color textColor = AcMapCurrentTheme.ControlTextColor;

        private Color borderColor = AcMapCurrentTheme.RadioButtonBorderColor;

        private Color checkColor = AcMapCurrentTheme.RadioButtonCheckColor;
        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapThemedRadioButton()
        {
            // The copies start without any padding offset; OnPaddingChanged moves them later.
            textPoint = textBasePoint;
            radioButtonRect = radioButtonBaseRect;
            RefreshForTheme();
            Register();
        }
        #endregion

        #region --- Private Method ---

        /// <summary>
        /// Draw AcMapThemedRadioButton
        /// </summary>
        /// <param name="g">current graphics</param>
        private void DrawRadioButton(Graphics g)
        {
            // Clearing with BackColor covers whatever the base RadioButton painting left.
            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            using (SolidBrush bkBrush = new SolidBrush(CircleBackColor))
            {
                g.FillEllipse(bkBrush, radioButtonRect);
            }

            using (Pen outlinePen = new Pen(BorderColor, borderSize))
            {
                g.DrawEllipse(outlinePen, radioButtonRect);
            }

            if (Checked)
            {
                // Inflating by negative amounts shrinks the rectangle in place, and the positive
                // inflate after drawing undoes it, so the rectangle keeps its normal size between
                // paints; for example, (0,2,12,12) becomes (3,5,6,6) for the dot.
                radioButtonRect.Inflate(-inflateAmountX, -inflateAmountY);
                using (SolidBrush checkBrush = new SolidBrush(CheckColor))
                {
                    g.FillEllipse(checkBrush, radioButtonRect);
                }
                radioButtonRect.Inflate(inflateAmountX, inflateAmountY);
            }

            // The text is drawn at textPoint, which includes any padding offset.
            TextRenderer.DrawText(g, Text, Font, textPoint, TextColor);
        }

        private void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
            SetThemeColor();
        }

        private void SetThemeColor()
        {
            // Each assignment goes through an invalidating setter; the disabled branch also covers
            // the check color, so a checked, disabled button shows the disabled dot.
            if (Enabled)
            {
                CircleBackColor = AcMapCurrentTheme.RadioButtonBackgroundColor;
                TextColor = AcMapCurrentTheme.ControlTextColor;
                BorderColor = AcMapCurrentTheme.RadioButtonBorderColor;
                CheckColor = AcMapCurrentTheme.RadioButtonCheckColor;
            }
            else
            {
                CircleBackColor = AcMapCurrentTheme.RadioButtonDisabledBackgroundColor;
                TextColor = AcMapCurrentTheme.ControlDisabledTextColor;
                BorderColor = AcMapCurrentTheme.RadioButtonDisabledBorderColor;
                CheckColor = AcMapCurrentTheme.RadioButtonDisabledCheckColor;
            }
        }
        #endregion

        #region --- Event ---

        ///<inheritdoc/>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Hover and press change only the circle background and border; text and check colors
            // stay as they are.
            CircleBackColor = AcMapCurrentTheme.RadioButtonHoverBackgroundColor;
            BorderColor = AcMapCurrentTheme.RadioButtonHoverBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            CircleBackColor = AcMapCurrentTheme.RadioButtonPressedBackgroundColor;
            BorderColor = AcMapCurrentTheme.RadioButtonPressedBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Releasing the button returns to the hover colors; OnMouseLeave is what restores the
            // normal ones.
            CircleBackColor = AcMapCurrentTheme.RadioButtonHoverBackgroundColor;
            BorderColor = AcMapCurrentTheme.RadioButtonHoverBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            base.OnMouseLeave(eventargs);
            CircleBackColor = AcMapCurrentTheme.RadioButtonBackgroundColor;
            BorderColor = AcMapCurrentTheme.RadioButtonBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            SetThemeColor();
        }

        ///<inheritdoc/>
        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            // Positions are computed from the base geometry plus padding, not from the current
            // values, so setting Padding twice does not double the shift; for example,
            // Padding.Left = 5 moves the circle to x = 5 and the text to x = 21.
            radioButtonRect.X = radioButtonBaseRect.X + Padding.Left;
            radioButtonRect.Y = radioButtonBaseRect.Y + Padding.Top;
            textPoint.X = textBasePoint.X + Padding.Left;
            textPoint.Y = textBasePoint.Y + Padding.Top;
        }

        ///<inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base class paints first, and DrawRadioButton then clears and repaints over it.
            base.OnPaint(e);
            DrawRadioButton(e.Graphics);
        }

        ///<inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The subscription is removed on managed disposal, so the reactor stops calling
                // OnThemeChanged on this instance.
                Unregister();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region --- Implement Interface ---
        ///<inheritdoc/>
        public void Register()
        {
            // Adds this control to the singleton theme reactor; the constructor calls it once.
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        ///<inheritdoc/>
        public void Unregister()
        {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

        ///<inheritdoc/>
        public void OnThemeChanged()
        {
            // A theme switch repeats the refresh done at construction, so the helper settings and
            // the colors for the current Enabled state are applied again.
            RefreshForTheme();
        }
        #endregion
    }
}
