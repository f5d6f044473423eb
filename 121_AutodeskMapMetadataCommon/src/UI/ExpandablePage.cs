/*
 * Panel with a custom-painted header tab showing a bold title, a collapse/expand toggle and a row
 * of tool-button items, above content placed in DisplayRectangle. OnPaint lays out the header on
 * every run: it stores the toggle's hit rectangle and assigns each tool item its bounds. The mouse
 * handlers test against those stored rectangles, so hit testing follows the last paint. Collapsing
 * shrinks the panel to the tab height and remembers the previous height for expanding. Tool-item
 * clicks and hovers are passed on through events, with the item as sender.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class ExpandablePage:Panel
    {
        /// <summary>
        /// Height before the last collapse, restored when Expanded becomes true again.
        /// </summary>
        private int _restoreHeight;
        private IList<IMenuStripItem> _toolButtons;

        /// <summary>
        /// Set during OnPaint. It is empty until the first paint, so a click before then cannot
        /// toggle the page.
        /// </summary>
        private Rectangle _collapseButtonBounds;
        private Rectangle _tabBounds;

        //event while click the tool buttons
        public event MouseEventHandler ToolButtonMouseClick;
        public event MouseEventHandler ToolButtonMouseMove;

        // size related define
        private int topRowGap = 5;   // space between page top edge 
        /// <summary>
        /// The dark header shape starts topRowGap below the page top, and its upper corners are cut
        /// in by tabOffset.
        /// </summary>
        private int tabOffset = 4;  // tab top adage offset

        // there are some offst and size while drawing a tab
        // collapseOffsetX，collapseOffsetY, collaooseSize for the outer square (expanded icon) when DpiScalingValue bigger than 100%
        private int collapseOffsetX = 16;
        private int collapseOffsetY = 3;
        private int collaoseSize = 9;

        // textOffsetX, textOffsetY for the texts and buttons which shown in the tab part when DpiScalingValue bigger than 100%
        private int textOffsetX = 6;
        private int textOffsetY = 2;

        private int buttonSize = 16;         // the size of button in the tab while when DpiScalingValue bigger than 100%
        private int textButtonGap = 12;      // gap between texts and buttons while when DpiScalingValue bigger than 100%
        /// <summary>
        /// At 96 DPI this is a 16 px button plus a 2 px gap, so successive tool items start 18 px
        /// apart.
        /// </summary>
        private int buttonOffset = 18;       // the size of button in the tab +the space between two buttons while DpiScalingValue bigger than 100%

        /// <summary>
        /// Width of the border for the current style, subtracted from the sides and bottom in
        /// DisplayRectangle.
        /// </summary>
        private int _borderWidth = 2;

        protected int _tabHeight = 22;
        protected BorderStyle _borderStyle = BorderStyle.Fixed3D;

        private bool _expanded = true;


        public ExpandablePage()
        {
            // Double buffering, with all painting done in WM_PAINT by user code, lets OnPaint draw
            // the whole header in one buffered pass.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            _toolButtons = new List<IMenuStripItem>();
            _collapseButtonBounds = Rectangle.Empty;
            _tabBounds = new Rectangle(0, 0, Width, _tabHeight);

            // modify the size related data as ZoomScale
            if (Gis.Map.HiPPI.HiDpi.IsHiPPIMode())
            {
                double ZoomScale = Gis.Map.HiPPI.HiDpi.GetDpiScalingValue();

                topRowGap = Convert.ToInt32(topRowGap * ZoomScale);
                tabOffset = Convert.ToInt32(tabOffset * ZoomScale);

                collapseOffsetX = Convert.ToInt32(collapseOffsetX * ZoomScale);
                collapseOffsetY = Convert.ToInt32(collapseOffsetY * ZoomScale);
                collaoseSize = Convert.ToInt32(collaoseSize * ZoomScale);

                textOffsetX = Convert.ToInt32(textOffsetX * ZoomScale);
                textOffsetY = Convert.ToInt32(textOffsetY * ZoomScale);

                buttonSize = Convert.ToInt32(buttonSize * ZoomScale);
                textButtonGap = Convert.ToInt32(textButtonGap * ZoomScale);
                buttonOffset = Convert.ToInt32(buttonOffset * ZoomScale);

                _tabHeight = Convert.ToInt32(_tabHeight * ZoomScale);
            }

        }

        //Set the tabheight
        public int TabHeight
        {
            get
            {
                return _tabHeight;
            }
            set
            {
                // Non-positive heights are ignored. The tab bounds are rebuilt at once, so the
                // next paint and hit tests use the new height.
                if (value > 0)
                {
                    _tabHeight = value;

                    _tabBounds = new Rectangle(0, 0, Width, _tabHeight);
                }
            }
        }

        public BorderStyle BorderStyle
        {
            get
            {
                return _borderStyle;

            }
            set
            {
                _borderStyle = value;

                // Each of the three styles maps to a border width (Fixed3D 2, FixedSingle 1, None
                // 0). The width feeds DisplayRectangle, and the stored style chooses the border
                // drawn in OnPaint.
                switch (value)
                {
                    case BorderStyle.Fixed3D:
                        _borderWidth = 2;
                        break;

                    case BorderStyle.FixedSingle:
                        _borderWidth = 1;
                        break;

                    case BorderStyle.None:
                        _borderWidth = 0;
                        break;

                }
            }
        }

        public Rectangle TabBounds
        {
            get
            {
                return _tabBounds;
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {

                // Content starts below the tab and inside the side borders and padding; no top
                // border is subtracted because the tab sits there. With border 2, no padding, a
                // 300 by 200 page and a 22 px tab, this gives (2, 22, 296, 176).
                Rectangle rect = new Rectangle(_borderWidth + Padding.Left, TabHeight + Padding.Top, Width - 2 * _borderWidth - Padding.Horizontal, Height - TabHeight - _borderWidth - Padding.Vertical);
                return rect;
            }
        }

        public bool Expanded
        {
            get
            {
                return _expanded;
            }
            set
            {
                // Only an actual change acts, so setting the same value twice cannot overwrite the
                // remembered height with the collapsed one. Invalidating the tab redraws the
                // toggle with the other icon.
                if (_expanded != value)
                {
                    _expanded = value;
                    if (!value)  //collapse
                    {
                        _restoreHeight = Height;
                        Height = TabHeight;
                    }
                    else
                    {
                        Height = _restoreHeight;
                    }

                    Invalidate(TabBounds);
                }
            }
        }

        public void AddToolButton(IMenuStripItem item)
        {
            // Null and duplicate items are ignored. Items get no position until the next paint, so
            // invalidating the tab is what gives a new item its bounds.
            if (item != null && !_toolButtons.Contains(item))
            {
                _toolButtons.Add(item);
                Invalidate(TabBounds);
            }
        }

        public void RemoveToolButton(IMenuStripItem item)
        {
            if (item != null && _toolButtons.Contains(item))
            {
                _toolButtons.Remove(item);
                Invalidate(TabBounds);
            }
        }

        public void RemoveAllToolButton()
        {
            _toolButtons.Clear();
            Invalidate(TabBounds);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The tab width follows the panel width, so the toggle stays at the right edge.
            _tabBounds = new Rectangle(0, 0, Width, _tabHeight);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // The toggle takes precedence over tool items, and only the first item containing the
            // point raises ToolButtonMouseClick.
            if (_collapseButtonBounds.Contains(e.Location))
                Expanded = !Expanded;
            else
            {
                foreach (IMenuStripItem item in _toolButtons)
                {
                    if (item.Bounds.Contains(e.Location))
                    { 

                        ToolButtonMouseClick?.Invoke(item, e);
                        break;
                    }
                }
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
                base.OnMouseMove(e);
                
                // Every item's hover flag is updated on each move. ToolButtonMouseMove fires for
                // the item under the pointer on every move, not only on entry.
                foreach (IMenuStripItem item in _toolButtons)
                {
                    if (item.Bounds.Contains(e.Location))
                    {       //For the DropDownArrowButton should have hover effect
                            item.IsMouseOver = true;
                            ToolButtonMouseMove?.Invoke(item, e);
                    }
                    else
                    {       //mouse not over 
                       item.IsMouseOver = false;
                    }
                }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    //fill tab background
                    e.Graphics.FillRectangle(brush, _tabBounds);

                }
                //fill tab foreground
                Point topLeft = new Point(_tabBounds.X, _tabBounds.Y + topRowGap + tabOffset);
                Point bottomLeft = new Point(_tabBounds.X, _tabBounds.Y + _tabBounds.Height);
                Point bottomRight = new Point(_tabBounds.X + _tabBounds.Width, _tabBounds.Y + _tabBounds.Height);
                Point topRight = new Point(_tabBounds.X + _tabBounds.Width, _tabBounds.Y + topRowGap + tabOffset);
                Point topRightCorner = new Point(_tabBounds.X + _tabBounds.Width - tabOffset, _tabBounds.Y + topRowGap);
                Point topLeftCorner = new Point(_tabBounds.X + tabOffset, _tabBounds.Y + topRowGap);

                // At 96 DPI, on a 300 px wide page with a 22 px tab, the outline points are (0,
                // 9), (0, 22), (300, 22), (300, 9), (296, 5) and (4, 5), giving chamfered top
                // corners.
                using (Brush brush = new SolidBrush(SystemColors.ControlDark))
                {
                    e.Graphics.FillPolygon(brush, new Point[] { topLeft, bottomLeft, bottomRight, topRight, topRightCorner, topLeftCorner, topLeft });
                }

                // The toggle sits collapseOffsetX from the right edge and below the top gap: at 96
                // DPI on a 300 px tab, that is (284, 8), 9 px square. Its rectangle is saved for
                // OnMouseClick.
                int x = _tabBounds.X + _tabBounds.Width - collapseOffsetX;
                int y = _tabBounds.Y + topRowGap + collapseOffsetY;

                _collapseButtonBounds = new Rectangle(x, y, collaoseSize, collaoseSize);

                // Expanded pages show the collapse icon and collapsed pages the expand icon.
                if (Expanded)
                    GraphicUtility.DrawCollapseIcon(e.Graphics, new Point(x, y), Color.White);
                else
                    GraphicUtility.DrawExpandIcon(e.Graphics, new Point(x, y), Color.White);

                int labelWidth = 0;
                using (Brush brush = new SolidBrush(Color.White))
                using (Font font = new Font(Font, FontStyle.Bold))
                {
                    e.Graphics.DrawString(Text, font, brush, _tabBounds.X + textOffsetX, _tabBounds.Y + textOffsetY + topRowGap, StringFormat.GenericDefault);
                    // The measured title width decides where the first tool item goes.
                    labelWidth = (int)e.Graphics.MeasureString(Text, font).Width;
                }
                int xOffset = 0;

                // Tool items start textButtonGap after the title width, measured from the tab's
                // left edge, and each one is placed buttonOffset further right: a 60 px title
                // gives items at x 72, 90 and 108 at 96 DPI. The bounds assigned here are what
                // OnMouseClick and OnMouseMove test.
                int xPos = _tabBounds.X + labelWidth + textButtonGap;
                y = _tabBounds.Y + topRowGap;
                foreach (IMenuStripItem item in _toolButtons)
                {
                    item.Bounds = new Rectangle(xPos + xOffset, y, buttonSize, buttonSize);
                    item.DrawGlyph(e.Graphics);
                    xOffset += buttonOffset;

                }

                // draw border
                
                if (Expanded)
                {
                    // The border is drawn only when expanded and starts at TabHeight, leaving the
                    // top open under the tab. Fixed3D draws a white outline at x 1 out to the last
                    // pixel column and row, then a gray outline at x 0 and two pixels in from the
                    // right and bottom. FixedSingle draws one gray outline, and None draws
                    // nothing.
                    switch (BorderStyle)
                    {
                        case BorderStyle.Fixed3D:
                            {
                                Point higherleft = new Point(1, TabHeight);
                                Point higherbottom = new Point(1, Height - 1);
                                Point highrightbottom = new Point(Width - 1, Height - 1);
                                Point highrighttop = new Point(Width - 1, TabHeight);
                                e.Graphics.DrawLines(Pens.White, new Point[] { higherleft, higherbottom, highrightbottom, highrighttop });
                                Point lowerleft = new Point(0, TabHeight);
                                Point lowerbottom = new Point(0, Height - 2);
                                Point lowerrightbottom = new Point(Width - 2, Height - 2);
                                Point lowerrighttop = new Point(Width - 2, TabHeight);
                                e.Graphics.DrawLines(Pens.Gray, new Point[] { lowerleft, lowerbottom, lowerrightbottom, lowerrighttop });
                            }
                            break;
                        case BorderStyle.FixedSingle:
                            {
                                Point topleft = new Point(0, TabHeight);
                                Point bottomleft = new Point(0, Height - 1);
                                Point bottomright = new Point(Width - 1, Height - 1);
                                Point topright = new Point(Width - 1, TabHeight);
                                e.Graphics.DrawLines(Pens.Gray, new Point[] { topleft, bottomleft, bottomright, topright });
                            }
                            break;
                        default:
                            break;
                    }
                }
        }
    }
}
