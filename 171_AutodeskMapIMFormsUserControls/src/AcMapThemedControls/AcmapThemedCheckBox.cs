/*
 * Owner-painted check box that draws a rounded box, then either a two-segment tick or a filled
 * inner square, and then its text, all in colors from the current theme. Five color properties
 * hold the colors read at paint time, and each setter invalidates, so a color change triggers a
 * repaint. The constructor applies theme colors and subscribes to the theme reactor, whose
 * OnThemeChanged callback applies them again; Dispose removes the subscription. Mouse hover,
 * press, release and leave swap only the box background and border colors, while OnEnabledChanged
 * resets all five to the enabled or disabled set. OnPaint lets the base class paint first and then
 * clears and repaints over it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcmapThemedCheckBox
    /// </summary>
    public class AcmapThemedCheckBox : System.Windows.Forms.CheckBox, IThemeChange, IDisposable
    {
        #region --- Property ---

        /// <summary>
        /// BackColor of rectangular.
        /// </summary>
        public Color RectBackColor
        {
            // Every color setter below stores the value and invalidates, so assigning a color is
            // enough to get it on screen.
            get
            {
                return rectBackColor;
            }
            set
            {
                rectBackColor = value;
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
        /// BorderColor of rectangular.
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

        /// <summary>
        /// ForeColor of indeterminate.
        /// </summary>
        public Color IndeterminateColor
        {
            get
            {
                return indeterminateColor;
            }
            set
            {
                indeterminateColor = value;
                Invalidate();
            }
        }
        #endregion

        #region --- Member variable ---

        /// <summary>
        /// Sizes and geometry here are written for standard scaling and converted by the high-DPI
        /// helper once, when the instance is created; being readonly, they are not recomputed
        /// afterwards.
        /// </summary>
        private readonly int borderWeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

        private readonly int tickWeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);

        private readonly int radius = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);

        private readonly int textOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);

        /// <summary>
        /// The 14x14 box sits at the control's top-left corner, and the text is drawn to its right.
        /// </summary>
        private readonly Rectangle boxRect = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(new Rectangle(0, 0, 14, 14));

        /// <summary>
        /// The inner square for the indeterminate state starts at 3,3 and is 8 wide, leaving a
        /// 3-unit margin on each side of the 14-unit box (3 + 8 + 3 = 14).
        /// </summary>
        private readonly Rectangle indeterminateBoxRect = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(new Rectangle(3, 3, 8, 8));

        /// <summary>
        /// The tick is drawn in the box's own units: a short stroke down from (3,6) to (6,10), then
        /// a longer stroke up to (11,4), all inside the 14x14 box.
        /// </summary>
        private readonly Point tickFirstPoint = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(3, 6));

        private readonly Point tickSecondPoint = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(6, 10));

        private readonly Point tickThirdPoint = ControlHiPPIHelper.ReCalcPositionUnderHiPPI(new Point(11, 4));

        /// <summary>
        /// Starting values are the enabled theme colors; the constructor assigns them again through
        /// SetThemeColor, which also invalidates.
        /// </summary>
        private Color rectBackColor = AcMapCurrentTheme.CheckBoxBackgroundColor;

        private Color textColor = AcMapCurrentTheme.ControlTextColor;

        private Color borderColor = AcMapCurrentTheme.CheckBoxBorderColor;

        private Color checkColor = AcMapCurrentTheme.CheckBoxCheckColor;

        /// <summary>
        /// The indeterminate square starts with the same theme entry as the tick.
        /// </summary>
        private Color indeterminateColor = AcMapCurrentTheme.CheckBoxCheckColor;
        #endregion

        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        public AcmapThemedCheckBox()
        {
            // Colors are applied first, and then the instance subscribes so that later theme
            // switches reach OnThemeChanged.
            RefreshForTheme();
            Register();
        }
        #endregion

        #region --- Private Method ---

        /// <summary>
        /// The shared helper applies its theme settings to the control first, then the five drawing
        /// colors are set for the current Enabled state.
        /// </summary>
        private void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this);
            SetThemeColor();
        }

        private void SetThemeColor()
        {
            // Each assignment goes through a property setter that invalidates, so up to five
            // invalidations are queued; Windows merges them into one pending repaint.
            if (Enabled)
            {
                RectBackColor = AcMapCurrentTheme.CheckBoxBackgroundColor;
                TextColor = AcMapCurrentTheme.ControlTextColor;
                BorderColor = AcMapCurrentTheme.CheckBoxBorderColor;
                CheckColor = AcMapCurrentTheme.CheckBoxCheckColor;
                IndeterminateColor = AcMapCurrentTheme.CheckBoxCheckColor;
            }
            else
            {
                RectBackColor = AcMapCurrentTheme.CheckBoxDisabledBackgroundColor;
                TextColor = AcMapCurrentTheme.ControlDisabledTextColor;
                BorderColor = AcMapCurrentTheme.CheckBoxDisabledBorderColor;
                CheckColor = AcMapCurrentTheme.CheckBoxDisabledCheckColor;
                IndeterminateColor = AcMapCurrentTheme.CheckBoxDisabledCheckColor;
            }
        }

        private void DrawCheckBox(Graphics g)
        {
            // Clearing with BackColor covers whatever the base CheckBox painting left in the clip
            // region.
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            using (GraphicsPath path = AcMapRectangleHelper.RoundedRectangle(boxRect, radius))
            {
                using (SolidBrush brush = new SolidBrush(RectBackColor))
                {
                    using (Pen pen = new Pen(BorderColor, borderWeight))
                    {
                        // The box is filled before it is outlined, so the border stays on top of
                        // the fill.
                        g.FillPath(brush, path);
                        g.DrawPath(pen, path);
                        // Unchecked draws nothing inside the box, Checked draws the two tick
                        // segments, and Indeterminate fills the inner square.
                        if (CheckState == CheckState.Checked)
                        {
                            using (SolidBrush checkBrush = new SolidBrush(CheckColor))
                            {
                                using (Pen checkPen = new Pen(checkBrush, tickWeight))
                                {
                                    g.DrawLine(checkPen, tickFirstPoint, tickSecondPoint);
                                    g.DrawLine(checkPen, tickSecondPoint, tickThirdPoint);
                                }
                            }
                        }
                        else if (CheckState == CheckState.Indeterminate)
                        {
                            using (SolidBrush indeterminateBrush = new SolidBrush(IndeterminateColor))
                            {
                                g.FillRectangle(indeterminateBrush, indeterminateBoxRect);
                            }
                        }
                    }
                }
            }
            // The text starts at x = box width + text offset, which is 14 + 2 = 16 at standard
            // scaling, and at y = 0.
            TextRenderer.DrawText(g, Text, Font, new Point(boxRect.Width + textOffset, 0), TextColor);
        }
        #endregion

        #region --- Event ---

        ///<inheritdoc/>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Hover and press change only the box background and border; the text and check colors
            // stay as SetThemeColor left them.
            RectBackColor = AcMapCurrentTheme.CheckBoxHoverBackgroundColor;
            BorderColor = AcMapCurrentTheme.CheckBoxHoverBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            RectBackColor = AcMapCurrentTheme.CheckBoxPressedBackgroundColor;
            BorderColor = AcMapCurrentTheme.CheckBoxPressedBorderColor;
        }

        ///<inheritdoc/>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            // Releasing the button returns to the hover colors, not the normal ones; OnMouseLeave
            // is what restores the normal colors.
            RectBackColor = AcMapCurrentTheme.CheckBoxHoverBackgroundColor;
            BorderColor = AcMapCurrentTheme.CheckBoxHoverBorderColor;
        }
        
        ///<inheritdoc/>
        protected override void OnMouseLeave(EventArgs eventargs)
        {
            base.OnMouseLeave(eventargs);
            RectBackColor = AcMapCurrentTheme.CheckBoxBackgroundColor;
            BorderColor = AcMapCurrentTheme.CheckBoxBorderColor;
        }
        
        ///<inheritdoc/>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // A change of Enabled replaces all five colors, including any hover or pressed colors
            // that were showing.
            SetThemeColor();
        }

        ///<inheritdoc/>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            DrawCheckBox(pevent.Graphics);
        }

        ///<inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The subscription is removed on managed disposal, so the reactor no longer calls
            // OnThemeChanged on this instance.
            if (disposing)
            {
                Unregister();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region --- Implement interface ---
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
            // A theme switch repeats the refresh done at construction, so helper settings and the
            // color set for the current Enabled state are applied again.
            RefreshForTheme();
        }
        #endregion
    }
}
