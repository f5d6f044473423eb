/*
 * Draws a grid checkbox cell as a rounded, theme-coloured box over what the base cell paints, with
 * a tick for checked values and a filled square for indeterminate ones. The three colours live in
 * fields initialised from the current theme. They are exposed through properties whose setters
 * repaint the cell when it belongs to a grid. The constructor subscribes the cell to the theme
 * reactor, whose OnThemeChanged callback reapplies the enabled or disabled colours, and Dispose
 * unsubscribes it. All sizes pass through the high-DPI helper once, when the cell is created.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using log4net;

using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Logging;

namespace Autodesk.Map.IM.Forms.UserControls.GridView {
    public class AcMapThemedTBCheckBoxCell : TBCheckBoxCell, IThemeChange, IDisposable {
        public AcMapThemedTBCheckBoxCell() {
            // A new cell is not yet in a grid, so SetThemedColor returns early here and the field
            // initialisers supply the starting colours. Register must follow so that later theme
            // changes reach the cell.
            RefreshForTheme();
            Register();
        }
        public Color RectBackColor {
            get {
                return rectBackColor;
            }

            set {
                rectBackColor = value;
                // Invalidating only when attached lets colours be set on a detached cell or
                // template that has no grid.
                if (DataGridView != null) {
                    DataGridView.InvalidateCell(this);
                }
            }
        }
        public Color BorderColor {
            get {
                return borderColor;
            }

            set {
                borderColor = value;
                if (DataGridView != null) {
                    DataGridView.InvalidateCell(this);
                }
            }
        }
        public Color CheckColor {
            get {
                return checkColor;
            }

            set {
                checkColor = value;
                if (DataGridView != null) {
                    DataGridView.InvalidateCell(this);
                }
            }
        }

        /// <summary>
        /// Pen widths, corner radius and tick offsets are scaled for high DPI once per cell. The
        /// tick points are offsets from the box's top left corner, (2,5), (5,9) and (10,3) before
        /// scaling.
        /// </summary>
        private readonly int borderWeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
        private readonly int tickWeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
        private readonly int radius = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
        private readonly Size tickFirstSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new(2, 5));
        private readonly Size tickSecondSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new(5, 9));
        private readonly Size tickThirdSize = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new(10, 3));
        /// <summary>
        /// The indeterminate marker is an 8 by 8 square before scaling, inset 3 from the box's top
        /// left corner.
        /// </summary>
        private readonly Rectangle indeterminateBoxRect = ControlHiPPIHelper.ReCalcRectangleUnderHiPPI(new(3, 3, 8, 8));
        private Color rectBackColor = AcMapCurrentTheme.CheckBoxBackgroundColor;
        private Color borderColor = AcMapCurrentTheme.CheckBoxBorderColor;
        private Color checkColor = AcMapCurrentTheme.CheckBoxCheckColor;

        protected override void Paint(
            Graphics graphics,
            Rectangle clipBounds,
            Rectangle cellBounds,
            int rowIndex,
            DataGridViewElementStates elementState,
            object value,
            object formattedValue,
            string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts) {
            // Paint all other parts
            base.Paint(
                graphics,
                clipBounds,
                cellBounds,
                rowIndex,
                elementState,
                value,
                formattedValue,
                errorText,
                cellStyle,
                advancedBorderStyle,
                paintParts);

            // Draw checkbox
            CheckState curCheckState;
            // Content bounds are relative to the cell, so they are shifted by the cell's position
            // to place the box in the coordinates of the Graphics being painted.
            Rectangle contentBounds = GetContentBounds(rowIndex);
            Rectangle curContentBounds = new Rectangle(
                cellBounds.X + contentBounds.X,
                cellBounds.Y + contentBounds.Y,
                contentBounds.Width,
                contentBounds.Height);
            using (var rect = AcMapRectangleHelper.RoundedRectangle(curContentBounds, radius))
            using (var backBrush = new SolidBrush(RectBackColor))
            using (var pen = new Pen(BorderColor, borderWeight)) {
                // Fill rectangle for checkbox
                graphics.FillPath(backBrush, rect);

                // Draw edge for checkbox
                pen.Alignment = PenAlignment.Inset;
                // With the inset alignment set just above, the border stroke stays inside the path
                // instead of spilling past the filled box.
                graphics.DrawPath(pen, rect);

                // Draw check / Indeterminate block
                if (formattedValue != null && formattedValue is bool) {
                    // A bool maps to checked or unchecked and a CheckState is used as is. Null or
                    // any other type is drawn as unchecked.
                    curCheckState = (bool)formattedValue ? CheckState.Checked : CheckState.Unchecked;
                }
                else if (formattedValue != null && formattedValue is CheckState) {
                    curCheckState = (CheckState)formattedValue;
                }
                else {
                    curCheckState = CheckState.Unchecked;
                }

                if (curCheckState == CheckState.Checked) {
                    using (var checkBrush = new SolidBrush(CheckColor))
                    using (var penBtm = new Pen(checkBrush, tickWeight)) {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        // The tick is two anti-aliased strokes joined at the second offset: down
                        // from the first point, then up to the third.
                        graphics.DrawLine(
                            penBtm,
                            new Point((Size)curContentBounds.Location + tickFirstSize),
                            new Point((Size)curContentBounds.Location + tickSecondSize));
                        graphics.DrawLine(
                            penBtm,
                            new Point((Size)curContentBounds.Location + tickSecondSize),
                            new Point((Size)curContentBounds.Location + tickThirdSize));
                    }
                }
                else if (curCheckState == CheckState.Indeterminate) {
                    using (var checkBrush = new SolidBrush(CheckColor)) {
                        graphics.FillRectangle(
                            checkBrush,
                            new Rectangle(
                                new Point((Size)curContentBounds.Location + (Size)indeterminateBoxRect.Location),
                                indeterminateBoxRect.Size));
                    }
                }
                // Switches off the anti-aliasing turned on for the tick, so later drawing on the
                // same Graphics is not smoothed.
                graphics.SmoothingMode = SmoothingMode.None;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Unsubscribing stops theme callbacks from reaching a disposed cell.
                Unregister();
            }

            base.Dispose(disposing);
        }

        #region IThemeChange implementation

        private void SetThemedColor() {
            if (DataGridView == null) {
                return;
            }

            // Disabled grids get the disabled palette. This choice is made only when this method
            // runs, which is on construction and on a theme change.
            if (DataGridView.Enabled) {
                RectBackColor = AcMapCurrentTheme.CheckBoxBackgroundColor;
                BorderColor = AcMapCurrentTheme.CheckBoxBorderColor;
                CheckColor = AcMapCurrentTheme.CheckBoxCheckColor;
            } 
            else {
                RectBackColor = AcMapCurrentTheme.CheckBoxDisabledBackgroundColor;
                BorderColor = AcMapCurrentTheme.CheckBoxDisabledBorderColor;
                CheckColor = AcMapCurrentTheme.CheckBoxDisabledCheckColor;
            }
        }

        private void RefreshForTheme() {
            SetThemedColor();
        }

        public void Register() {
            AcMapThemeReactor.Instance.AddSubscriber(this);
        }

        public void Unregister() {
            AcMapThemeReactor.Instance.RemoveSubscriber(this);
        }

        public void OnThemeChanged() {
            RefreshForTheme();
        }

        #endregion
    }
}
