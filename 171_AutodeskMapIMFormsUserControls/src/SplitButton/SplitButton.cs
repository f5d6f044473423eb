/*
 * A Windows Forms button that can split into a main area and a narrow drop-down strip on the
 * right, where pressing the strip or the Down key opens the control's ContextMenuStrip. Mouse, key
 * and focus handlers update a PushButtonState used for system-style drawing and, when theming is
 * on, separate per-part hover and pressed states that switch border and strip colours taken from
 * AcMapThemeUtilMgd.AcMapCurrentTheme. OnPaint recomputes the strip and main-area rectangles on
 * every paint, and the mouse handlers hit-test against the rectangles from the last paint. When
 * ShowSplit is false, most handlers defer to the base button and only the caption is drawn by this
 * code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Autodesk.Map.IM.Forms.UserControls.SplitButton
{
    [System.ComponentModel.DesignerCategory("code")]
    public class SplitButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Per-part state for the themed look, tracked separately for the main area and the
        /// drop-down strip; it drives colours only, while PushButtonState drives the system
        /// renderer.
        /// </summary>
        private enum ButtonState { Normal, Hover, Pressed }
        // State to track whether the main button area is hovered or pressed
        private PushButtonState _state;
        #region private constants

        /// <summary>
        /// Width of the drop-down strip, passed through ControlHiPPIHelper.ReCalcValueUnderHiPPI;
        /// it is used both for the strip rectangle and for the split line position.
        /// </summary>
        private static readonly int PushButtonWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(14);
        /// <summary>
        /// Unscaled strip width, added only by GetPreferredSize when the caption does not fit.
        /// </summary>
        private const int DefaultPushButtonWidth = 14; // square button

        #endregion

        #region fields

        // Padding
        private static int BorderSize = SystemInformation.Border3DSize.Width * 2;

        /// <summary>
        /// Set when the menu closed because the user clicked the strip itself, so the mouse-down
        /// that caused the close does not reopen it; the next ShowContextMenuStrip call clears it
        /// and returns.
        /// </summary>
        private bool skipNextOpen;
        private bool showSplit = true;
        private bool isThemeSupportable;
        /// <summary>
        /// Strip and main-area rectangles in client coordinates, rebuilt in OnPaint; before the
        /// first paint both are empty, so no point hit-tests inside them.
        /// </summary>
        private Rectangle dropDownRectangle;
        private Rectangle leftButtonRect;
        /// <summary>
        /// Pen width for themed outlines and the inset subtracted so that lines stay inside the
        /// client area.
        /// </summary>
        private readonly int splitBorderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
        private TextFormatFlags formatText = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
        /// <summary>
        /// Initial colours read from the current theme at construction; RefreshForTheme re-reads
        /// them.
        /// </summary>
        private Color borderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
        private Color dropdownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
        private ButtonState dropdownButtonState;
        private ButtonState leftButtonState;

        #endregion fields

        #region constructors
        /// <summary>
        /// AutoSize is on, so the layout engine sizes the control through GetPreferredSize.
        /// </summary>
        public SplitButton()
        {
            ForeColor = SystemColors.ControlText;
            AutoSize = true;
        }

        #endregion constructors

        #region properties
        /// <summary>
        /// True if button supports theme changing.
        /// </summary>
        public bool IsThemeSupportable
        {
            get { return isThemeSupportable; }
            // FlatStyle is switched only when the value actually changes; colours are not
            // reapplied here, which is left to RefreshForTheme.
            set
            {
                if (!isThemeSupportable.Equals(value))
                {
                    isThemeSupportable = value;
                    UpdateFlatStyle();
                }
            }
        }

        /// <summary>
        /// Caption used by all drawing in this class; OnPaint and the Draw helpers read this
        /// property rather than the base button text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show DropDownButton.
        /// </summary>
        /// <value>
        /// @if showSplit is true
        ///     @code
        ///     <c>true</c> if show drop down button; otherwise, <c>false</c>.
        ///     @endcode
        /// @else
        ///     @code
        ///     <c>false</c> if show drop down button;.
        ///     @endcode
        /// @endif
        /// </value>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowSplit
        {
            get { return showSplit; }
            // Relayout is requested from the parent because the preferred width depends on whether
            // the strip is shown.
            set
            {
                if (value != showSplit)
                {
                    showSplit = value;
                    Invalidate();
                    if (Parent != null)
                        Parent.PerformLayout();
                }
            }
        }
        private PushButtonState State
        {
            get
            {
                return this._state;
            }
            // Invalidation only happens on a real change, so handlers can assign the same state
            // repeatedly without forcing repaints.
            set
            {
                if (!this._state.Equals(value))
                {
                    this._state = value;
                    this.Invalidate();
                }
            }
        }

        private ButtonState DropdownButtonState
        {
            get { return dropdownButtonState; }
            // Each change reselects the strip background through UpdateDropDownColor, which in
            // turn invalidates if the colour differs.
            set
            {
                if (!DropdownButtonState.Equals(value))
                {
                    dropdownButtonState = value;
                    UpdateDropDownColor();
                }
            }
        }

        private ButtonState LeftButtonState
        {
            get { return leftButtonState; }
            // Each change reselects BorderColor through UpdateLeftButtonColor.
            set
            {
                if (!leftButtonState.Equals(value))
                {
                    leftButtonState = value;
                    UpdateLeftButtonColor();
                }
            }
        }

        private Color DropdownBackColor
        {
            get { return dropdownBackColor; }
            set
            {
                if (!dropdownBackColor.Equals(value))
                {
                    dropdownBackColor = value;
                    Invalidate();
                }
            }
        }

        private Color BorderColor
        {
            get { return borderColor; }
            set
            {
                if (!borderColor.Equals(value))
                {
                    borderColor = value;
                    Invalidate();
                }
            }
        }
        #endregion properties

        #region overrides
        /// <summary>
        /// Determines the size of the button control.
        /// </summary>
        /// <param name="proposedSize">The proposed size.</param>
        /// <returns>
        /// Size containing the height and width of the control.
        /// </returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            // The strip width is only added when the split is shown, there is a caption, and the
            // measured caption plus PushButtonWidth exceeds the rescaled base width; for example,
            // a caption 80 wide with a base width that rescales to 90 and a strip of 14 gives 94,
            // so DefaultPushButtonWidth plus twice the 3D border width is added.
            Size preferredSize = base.GetPreferredSize(proposedSize);
            if (showSplit && !string.IsNullOrEmpty(Text))
            {
                if (TextRenderer.MeasureText(Text, Font).Width + PushButtonWidth > ControlHiPPIHelper.ReCalcValueUnderHiPPI(preferredSize.Width))
                {
                    return (preferredSize + new Size(DefaultPushButtonWidth + (SystemInformation.Border3DSize.Width * 2), 0));
                }
            }
            return preferredSize;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Marking Down as an input key stops the form treating it as navigation, so it reaches
            // OnKeyDown and can open the menu.
            if (keyData.Equals(Keys.Down) && showSplit)
                return true;
            else
                return base.IsInputKey(keyData);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // With the split shown, the base handler is bypassed and only the draw state changes;
            // Pressed and Disabled are kept so focus changes do not cancel a press.
            if (!showSplit)
            {
                base.OnGotFocus(e);
                return;
            }
            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
                State = PushButtonState.Default;
        }

        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            if (showSplit)
            {
                // Down opens the menu; Space with no modifiers shows the pressed look. The base
                // handler still runs afterwards in every case.
                if (kevent.KeyCode.Equals(Keys.Down))
                    ShowContextMenuStrip();
                else if (kevent.KeyCode.Equals(Keys.Space) && (kevent.Modifiers == 0))
                {
                    State = PushButtonState.Pressed;
                    LeftButtonState = ButtonState.Pressed;
                }
            }
            base.OnKeyDown(kevent);
        }

        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            //There's no mouse event, so we must check if the mouse is over the drop down button
            if (kevent.KeyCode.Equals(Keys.Space) && (MouseButtons == MouseButtons.None))
                State = PushButtonState.Normal;
            // Runs for every key; releasing Space with no mouse button held returns the look to
            // Normal.
            base.OnKeyUp(kevent);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnLostFocus(e);
                return;
            }
            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
                State = PushButtonState.Normal;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The themed border colour is set before the ShowSplit check, so it applies in both
            // modes.
            if (IsThemeSupportable)
            {
                FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonPressedBorderColor;
            }

            if (!showSplit)
            {
                base.OnMouseDown(e);
                return;
            }

            // Pressing inside the strip opens the menu rather than pressing the button; the base
            // handler is skipped in split mode, so no base press handling happens here.
            if (dropDownRectangle.Contains(e.Location))
            {
                DropdownButtonState = ButtonState.Pressed;
                ShowContextMenuStrip();
            }
            else
            {
                LeftButtonState = ButtonState.Pressed;
                State = PushButtonState.Pressed;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (IsThemeSupportable)
            {
                FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonHoverBorderColor;
            }

            if (!showSplit)
            {
                base.OnMouseEnter(e);
                return;
            }

            // Hover is only applied when not already pressed or disabled. In themed mode the strip
            // is tested first and returns, so only one part gets the hover state.
            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Hot;
                if (IsThemeSupportable)
                {
                    if (HitTest(dropDownRectangle))
                    {
                        DropdownButtonState = ButtonState.Hover;
                        return;
                    }

                    if (HitTest(leftButtonRect))
                    {
                        LeftButtonState = ButtonState.Hover;
                    }
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (IsThemeSupportable)
            {
                FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
            }

            if (!showSplit)
            {
                base.OnMouseLeave(e);
                return;
            }

            // Leaving restores Default when focused and Normal otherwise, and in themed mode
            // resets both parts to Normal.
            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
            {
                if (this.Focused)
                    State = PushButtonState.Default;
                else
                    State = PushButtonState.Normal;
                if (IsThemeSupportable)
                {
                    DropdownButtonState = ButtonState.Normal;
                    LeftButtonState = ButtonState.Normal;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (IsThemeSupportable)
            {
                FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
            }

            if (!showSplit)
            {
                base.OnMouseUp(mevent);
                return;
            }

            // While the menu is open, nothing changes here; the menu's Closing handler restores
            // the state instead.
            if (ContextMenuStrip == null || (ContextMenuStrip.Visible == false))
            {
                SetButtonDrawState();
                // The base mouse-up is skipped in split mode, so the click is raised here, and
                // only when the cursor is still over the button (tested in parent coordinates, so
                // Parent must be set) and the release point is outside the strip.
                if (Bounds.Contains(Parent.PointToClient(Cursor.Position)) &&
                    !dropDownRectangle.Contains(mevent.Location))
                {
                    OnClick(new EventArgs());
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            // Without the split, the base paint is followed by drawing the caption across the
            // whole control. In themed mode the base text is cleared first so later base paints
            // draw no caption of their own.
            if (!showSplit)
            {
                if (IsThemeSupportable)
                {
                    base.Text = string.Empty;
                    ForeColor = Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
                }
                else
                {
                    ForeColor = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
                }
                TextRenderer.DrawText(pevent.Graphics, Text, Font, new Rectangle(0, 0, Width, Height), ForeColor, formatText);
                return;
            }

            int internalBorder = BorderSize;
            Rectangle rect = ClientRectangle;

            // For a client area 100 wide and 30 high with a strip width of 14, the strip is X 86
            // to 100 and the main area is X 0 to 86; focusRect starts at BorderSize, is 100 - 14 -
            // BorderSize wide and is 30 - 2 x BorderSize high.
            dropDownRectangle = new Rectangle(rect.Right - PushButtonWidth, 0, PushButtonWidth, rect.Height);
            leftButtonRect = new Rectangle(0, 0, rect.Width - dropDownRectangle.Width, rect.Height);

            Rectangle focusRect = new Rectangle(internalBorder, internalBorder,
                                                rect.Width - dropDownRectangle.Width - internalBorder,
                                                rect.Height - (internalBorder * 2));

            if (!Enabled)
            {
                DrawDisabledSplitButton(pevent.Graphics, focusRect);
            }
            else
            {
                // The order matters: background first, then split line, arrow and text on top, and
                // the focus cue last.
                DrawSplitButtonBackground(pevent.Graphics, leftButtonRect, dropDownRectangle);

                DrawSpitLine(pevent.Graphics, focusRect);

                //arrow
                PaintArrow(pevent.Graphics, dropDownRectangle);

                DrawText(pevent.Graphics, focusRect);

                //Focus Rectangle
                if ((State != PushButtonState.Pressed) && Focused)
                {
                    ControlPaint.DrawFocusRectangle(pevent.Graphics, focusRect);
                }
            }
        }

        #endregion overrides
        /// <summary>
        ///     Refresh for theme.
        /// </summary>
        public void RefreshForTheme()
        {
            // Border and background colours held in fields are refreshed only here, so this must
            // be called after the current theme changes; it does nothing when theming is off.
            if (!IsThemeSupportable)
            {
                return;
            }

            BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
            ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
            BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
            DropdownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
            FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
            FlatAppearance.MouseOverBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
            FlatAppearance.MouseDownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
        }

        private void UpdateFlatStyle()
        {
            if (IsThemeSupportable)
            {
                FlatStyle = FlatStyle.Flat;
            }
            else
            {
                FlatStyle = FlatStyle.Standard;
            }
        }

        private void UpdateLeftButtonColor()
        {
            // Hover and Pressed pick their theme border and return; Normal and any other value
            // fall through to the default border colour.
            switch (LeftButtonState)
            {
                case ButtonState.Normal:
                    break;
                case ButtonState.Hover:
                    BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonHoverBorderColor;
                    return;
                case ButtonState.Pressed:
                    BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonPressedBorderColor;
                    return;
                default:
                    break;
            }

            BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor;
        }

        private void UpdateDropDownColor()
        {
            // Same pattern as UpdateLeftButtonColor, but it changes the strip background instead
            // of the border.
            switch (DropdownButtonState)
            {
                case ButtonState.Normal:
                    break;

                case ButtonState.Hover:
                    DropdownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonHoverDropdownColor;
                    return;

                case ButtonState.Pressed:
                    DropdownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonPressedDropdownColor;
                    return;

                default:
                    break;
            }

            DropdownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBackgroundColor;
        }

        private bool HitTest(Rectangle rect)
        {
            // Uses the live cursor position, not an event location, so it works in OnMouseEnter
            // and after the menu closes, where no mouse coordinates are passed.
            return rect.Contains(PointToClient(MousePosition));
        }

        private void DrawDisabledSplitButton(Graphics g, Rectangle textArea)
        {
            Rectangle buttonRect = this.ClientRectangle;
            if (IsThemeSupportable)
            {
                using (Brush brush = new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonDisabledBackgroundColor))
                {
                    g.FillRectangle(brush, buttonRect);
                }
                using (Pen pen = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonDisabledBorderColor, splitBorderSize))
                {
                    // Subtracting the pen width keeps the right and bottom edges inside the client
                    // area.
                    g.DrawRectangle(pen, 0, 0, this.Width - splitBorderSize, this.Height - splitBorderSize);
                }
            }
            else
            {
                ButtonRenderer.DrawButton(g, buttonRect, PushButtonState.Disabled);
            }

            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(g, Text, Font, textArea, IsThemeSupportable ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor : SystemColors.GrayText, formatText);
            }
        }

        private void DrawSplitButtonBackground(Graphics g, Rectangle buttonRect, Rectangle dropdownArea)
        {
            // The themed path fills only the strip area; the main area keeps the background
            // painted by the base flat button. The strip gets an open outline along its top, right
            // and bottom in the default theme border, and the main area gets an outline along its
            // bottom, left and top in BorderColor, which changes with hover and press.
            if (IsThemeSupportable)
            {
                //main button
                using (Brush brushMainBackground = new SolidBrush(DropdownBackColor))
                {
                    g.FillRectangle(brushMainBackground, dropdownArea.X, dropdownArea.Y, dropdownArea.Width, dropdownArea.Height - splitBorderSize);
                }

                #region dropdown button

                using (Pen penDropDown = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.SplitButtonBorderColor, splitBorderSize))
                {
                    PointF[] pointsDropDown = new[] {
                                                        new PointF(dropdownArea.X, dropdownArea.Y),
                                                        new PointF(dropdownArea.X + dropdownArea.Width - splitBorderSize,dropdownArea.Y),
                                                        new PointF(dropdownArea.X + dropdownArea.Width - splitBorderSize,dropdownArea.Y + dropdownArea.Height - splitBorderSize),
                                                        new Point (dropdownArea.X, dropdownArea.Y + dropdownArea.Height - splitBorderSize)
                                                    };
                    g.DrawLines(penDropDown, pointsDropDown);
                }

                #endregion dropdown button
                #region main button
                using (Pen penMainButton = new Pen(BorderColor, splitBorderSize))
                {
                    PointF[] pointMainButton = new[] {
                                                        new PointF(buttonRect.Width, buttonRect.Height - splitBorderSize),
                                                        new PointF(0,  buttonRect.Height - splitBorderSize),
                                                        new PointF(0, 0),
                                                        new PointF(buttonRect.Width, 0)
                                                    };
                    g.DrawLines(penMainButton, pointMainButton);
                }
                #endregion main button
            }
            else
            {
                Rectangle rect = ClientRectangle;
                // The default-button frame is only drawn by hand without visual styles and when
                // not pressed: the face is inset by one pixel and a WindowFrame rectangle is drawn
                // around it.
                bool drawDefaulted = ((State != PushButtonState.Pressed) && IsDefault && !System.Windows.Forms.Application.RenderWithVisualStyles);
                if (drawDefaulted)
                {
                    rect.Inflate(-1, -1);
                    ButtonRenderer.DrawButton(g, rect, State);
                    g.DrawRectangle(SystemPens.WindowFrame, 0, 0, rect.Width - splitBorderSize, rect.Height - splitBorderSize);
                }
                else
                {
                    ButtonRenderer.DrawButton(g, rect, State);
                }
            }
        }

        private void DrawText(Graphics g, Rectangle textArea)
        {
            // UseMnemonic off turns off & handling entirely, while ShowKeyboardCues off keeps & as
            // a mnemonic but hides the underline.
            TextFormatFlags fmt = formatText;
            // If the button is default and hidden by focus cue, the text will show an underline. Thus remove it.
            if (!UseMnemonic)
            {
                fmt = fmt | TextFormatFlags.NoPrefix;
            }
            else if (!ShowKeyboardCues)// Do not show the underline always.
            {
                fmt = fmt | TextFormatFlags.HidePrefix;
            }

            //text
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(g, Text, Font, textArea, ForeColor, fmt);
            }
        }

        private void DrawSpitLine(Graphics g, Rectangle textArea)
        {
            Rectangle rect = ClientRectangle;
            // In unthemed mode the two-pixel split line only appears when hot or pressed, or
            // always when visual styles are off.
            bool drawSplitLine = ((State == PushButtonState.Hot || State == PushButtonState.Pressed) || !System.Windows.Forms.Application.RenderWithVisualStyles);

            // Right-to-left moves the strip rectangle to the left edge, so later hit tests in the
            // mouse handlers use the left strip, and the line is drawn at Left + PushButtonWidth.
            if (RightToLeft == RightToLeft.Yes)
            {
                dropDownRectangle.X = rect.Left + 1;
                textArea.X = dropDownRectangle.Right;
                if (IsThemeSupportable)
                {
                    using (Pen shadowPen = new Pen(BorderColor))
                    {
                        g.DrawLine(shadowPen, rect.Left + PushButtonWidth, 0, rect.Left + PushButtonWidth, rect.Bottom);
                    }
                }
                else if (drawSplitLine)
                {
                    g.DrawLine(SystemPens.ButtonShadow, rect.Left + PushButtonWidth, BorderSize, rect.Left + PushButtonWidth, (rect.Bottom - BorderSize));
                    g.DrawLine(SystemPens.ButtonFace, rect.Left + PushButtonWidth + 1, BorderSize, rect.Left + PushButtonWidth + 1, (rect.Bottom - BorderSize));
                }
            }
            else
            {
                if (IsThemeSupportable)
                {
                    using (Pen shadowPen = new Pen(BorderColor))
                    {
                        g.DrawLine(shadowPen, rect.Right - PushButtonWidth, 0, rect.Right - PushButtonWidth, rect.Bottom);
                    }
                }
                else if (drawSplitLine)
                {
                    g.DrawLine(SystemPens.ButtonShadow, rect.Right - PushButtonWidth, BorderSize, rect.Right - PushButtonWidth, (rect.Bottom - BorderSize));
                    g.DrawLine(SystemPens.ButtonFace, rect.Right - PushButtonWidth - 1, BorderSize, rect.Right - PushButtonWidth - 1, (rect.Bottom - BorderSize));
                }
            }
        }

        private void PaintArrow(Graphics g, Rectangle dropDownRect)
        {
            // Integer division puts the centre at half the width and height, and odd widths move
            // it one pixel right; the three points form a small downward triangle whose offsets
            // are rescaled by ControlHiPPIHelper.
            Point point = new Point(Convert.ToInt32(dropDownRect.Left + dropDownRect.Width / 2), Convert.ToInt32(dropDownRect.Top + dropDownRect.Height / 2));

            // if the width is odd - favor pushing it over one pixel right.
            point.X += (dropDownRect.Width % 2);

            var topPointIncreaseBy = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
            var middlePointIncreaseBy = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
            var bottomPointIncreaseBy = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);

            Point[] arrow = new[] { new Point(point.X - middlePointIncreaseBy, point.Y - topPointIncreaseBy), new Point(point.X + bottomPointIncreaseBy, point.Y - topPointIncreaseBy), new Point(point.X, point.Y + middlePointIncreaseBy) };
            if (IsThemeSupportable)
            {
                using (Brush brush = new SolidBrush(ForeColor))
                {
                    g.FillPolygon(brush, arrow);
                }
            }
            else
            {
                g.FillPolygon(SystemBrushes.ControlText, arrow);
            }
        }

        private void ShowContextMenuStrip()
        {
            // Consumes the flag set by ContextMenuStrip_Closing, so a click on the strip that
            // closes the menu does not open it again.
            if (skipNextOpen)
            {
                // we were called because we're closing the context menu strip
                // when clicking the dropdown button.
                skipNextOpen = false;
                return;
            }
            // The pressed look is set even when no ContextMenuStrip is assigned.
            State = PushButtonState.Pressed;
            if (ContextMenuStrip != null)
            {
                // The handler is added on each show and removed in ContextMenuStrip_Closing, so
                // one handler is attached per open menu.
                ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
                // The menu is shown at the bottom-left corner of the button, opening down and to
                // the right.
                ContextMenuStrip.Show(this, new Point(0, Height), ToolStripDropDownDirection.BelowRight);
            }
        }

        private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null)
            {
                cms.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
            }

            SetButtonDrawState();

            //didn't auto close, so user must have clicked the parent DropDownButtom
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                // AppClicked means the menu closed because of a click elsewhere in the
                // application; if that click was inside the strip, the flag is set so the
                // mouse-down that follows is skipped.
                skipNextOpen = dropDownRectangle.Contains(PointToClient(Cursor.Position));
            }
        }

        private void SetButtonDrawState()
        {
            // Bounds is in parent coordinates, so the cursor is converted through Parent, which
            // must not be null.
            if (this.Bounds.Contains(Parent.PointToClient(Cursor.Position)))
            {
                State = PushButtonState.Hot;
            }
            else if (Focused)
            {
                State = PushButtonState.Default;
            }
            else
            {
                State = PushButtonState.Normal;
            }

            if (IsThemeSupportable)
            {
                // Only the strip part is updated here; it becomes Hover when the cursor is over it
                // and Normal otherwise.
                if (HitTest(dropDownRectangle))
                {
                    DropdownButtonState = ButtonState.Hover;
                    return;
                }

                DropdownButtonState = ButtonState.Normal;
            }
        }
    }
}
