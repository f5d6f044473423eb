using System;

using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// This Panel contains a panel inside, that is automatically created
    /// The panel adds scrollbars when the inner panel extends beyond
    /// the bounds of the outer panel
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CustomScrollPanel : Panel
    {
        /// <summary>
        /// Space kept for the opposite scroll bar when it is visible; bars are placed with these
        /// constants, not with their actual sizes.
        /// </summary>
        private const int HSCROLLBAR_HEIGHT = 16;
        private const int VSCROLLBAR_WIDTH = 16;

        /// <summary>
        /// Win32 mouse wheel message, handled in WndProc instead of by the base panel.
        /// </summary>
        private const int WM_SCROLLWHEEL = 0x020A; //522 

        private System.ComponentModel.Container components = null;

        private Panel panelInner;
        /// <summary>
        /// Content size that makes a scroll bar appear; at 0 no bar is shown and the inner panel
        /// follows the outer size.
        /// </summary>
        private int minCustomScrollHeight = 0;
        private int minCustomScrollWidth = 0;

        /// <summary>
        /// Size at the last adjustment, used to pull the scroll position back when the panel grows.
        /// </summary>
        private int oldHeight, oldWidth;

        private VScrollBar vScrollBarCustomScrollPanel;
        private HScrollBar hScrollBarCustomScrollPanel;

        #region Constructor and Dispose

        public CustomScrollPanel()
        {
            InitializeComponent();
            // Seeds the previous size so the first resize has something to compare with.
            oldHeight = this.Height;
            oldWidth = this.Width;

            // Hooks focus and ControlAdded on this panel and every current descendant; later
            // children are hooked through ControlAdded.
            SetEventHandlers(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Constructor and Dispose

        /// <summary>
        /// Compare InnerPanel width and height with CustomScrollPanel width and height
        /// and show/hide scrollbars as needed
        /// </summary>
        private void AdjustCustomScrollBars()
        {
            // Horizontal runs twice: showing the vertical bar takes 16 pixels from the visible
            // width, which can make a horizontal bar necessary that the first pass did not need.
            AdjustHorizontalScrollBar();
            AdjustVerticalScrollBar();

            AdjustHorizontalScrollBar();

            // Recorded only after both passes so the next resize compares against the settled
            // size.
            oldHeight = this.Height;
            oldWidth = this.Width;
        }

        private void AdjustHorizontalScrollBar()
        {
            // Suspended so the anchor, size and value changes below settle in one layout pass.
            PanelInner.SuspendLayout();
            this.SuspendLayout();
            
            // Clamped at 0 so a panel narrower than the vertical bar never gives a negative width.
            int horizontalScrollVisibleWidth = Math.Max(0, this.Width - (vScrollBarCustomScrollPanel.Visible ? VSCROLLBAR_WIDTH : 0));
            // A zero-width panel never shows a bar, whatever the minimum width.
            if (MinCustomScrollWidth > horizontalScrollVisibleWidth && this.Width > 0)
            {
                hScrollBarCustomScrollPanel.Visible = true;

                // While scrolling, the inner panel keeps its own width instead of stretching with
                // the right edge.
                PanelInner.Anchor &= ~(AnchorStyles.Right);

                // Left is minus the scroll position, so this means blank space shows past the
                // content's right edge; the position is pulled back by the growth and capped at
                // the last reachable value, Maximum - LargeChange + 1.
                if (horizontalScrollVisibleWidth - PanelInner.Left > this.MinCustomScrollWidth)
                {
                    int newHorizontalScrollPos = Math.Max(0, hScrollBarCustomScrollPanel.Value - (this.Width - oldWidth));
                    hScrollBarCustomScrollPanel.Value = Math.Min(newHorizontalScrollPos, hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange + 1);
                }

                // The bar runs along the bottom and stops short of the vertical bar's column.
                hScrollBarCustomScrollPanel.Left = 0;
                hScrollBarCustomScrollPanel.Top = this.Height - HSCROLLBAR_HEIGHT;
                hScrollBarCustomScrollPanel.Width = horizontalScrollVisibleWidth;

                // With Maximum as content width and LargeChange as visible width, Value runs from
                // 0 to Maximum - LargeChange + 1; 800 content and 300 visible gives 0 to 501.
                hScrollBarCustomScrollPanel.Maximum = MinCustomScrollWidth;
                hScrollBarCustomScrollPanel.LargeChange = horizontalScrollVisibleWidth;
                // A tenth of a page, at least 1: 300 visible gives 30, 4 visible gives 1.
                hScrollBarCustomScrollPanel.SmallChange = Math.Max(1, (int)Math.Round(hScrollBarCustomScrollPanel.LargeChange / 10.0));
            }
            else
            {
                // No scrolling needed: offset goes back to 0 and the inner panel stretches with
                // the right edge again.
                hScrollBarCustomScrollPanel.Visible = false;

                PanelInner.Anchor |= AnchorStyles.Right;
                hScrollBarCustomScrollPanel.Value = 0;
                PanelInner.Width = horizontalScrollVisibleWidth;
            }
            PanelInner.ResumeLayout();
            this.ResumeLayout();
        }

        private void AdjustVerticalScrollBar()
        {
            PanelInner.SuspendLayout();
            this.SuspendLayout();
            // Reads the horizontal bar's visibility as set by the pass just before.
            int verticalScrollVisibleHeight = Math.Max(0, this.Height - (hScrollBarCustomScrollPanel.Visible ? HSCROLLBAR_HEIGHT : 0));
                      
            if (MinCustomScrollHeight > verticalScrollVisibleHeight && this.Height > 0)
            {
                vScrollBarCustomScrollPanel.Visible = true;

                // While scrolling, the inner panel keeps its own height instead of following the
                // bottom edge.
                PanelInner.Anchor &= ~(AnchorStyles.Bottom);

                if (verticalScrollVisibleHeight - PanelInner.Top > this.MinCustomScrollHeight)
                {
                    // Pulls the position back by the visible height minus the previous panel
                    // height, capped at Maximum - LargeChange + 1.
                    int newVerticalScrollPos = Math.Max(0, vScrollBarCustomScrollPanel.Value - (verticalScrollVisibleHeight - oldHeight));
                    vScrollBarCustomScrollPanel.Value = Math.Min(newVerticalScrollPos, vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange + 1);
                }

                vScrollBarCustomScrollPanel.Left = this.Width - VSCROLLBAR_WIDTH;
                vScrollBarCustomScrollPanel.Top = 0;
                vScrollBarCustomScrollPanel.Height = verticalScrollVisibleHeight;

                vScrollBarCustomScrollPanel.Maximum = MinCustomScrollHeight;
                vScrollBarCustomScrollPanel.LargeChange = verticalScrollVisibleHeight;
                vScrollBarCustomScrollPanel.SmallChange = Math.Max(1, (int)Math.Round(vScrollBarCustomScrollPanel.LargeChange / 10.0));
            }
            else
            {
                // No scrolling needed: offset goes back to 0 and the inner panel follows the
                // bottom edge again.
                vScrollBarCustomScrollPanel.Visible = false;

                PanelInner.Anchor |= AnchorStyles.Bottom;
                vScrollBarCustomScrollPanel.Value = 0;
                PanelInner.Height = verticalScrollVisibleHeight;
            }
            PanelInner.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Runs whenever a hooked control gets focus, so tabbing to a control brings it into view.
        /// </summary>
        private void CustomScrollControlIntoView(Control control)
        {
            // Starting from the inner panel's offset, which is minus the scroll position, gives
            // the location in this panel's client coordinates; if the control is not found it
            // stays at that offset.
            Control innerPanel = PanelInner;
            // CustomScrollPanel coordinates.
            int xCustomScrollPanel = innerPanel.Left;
            int yCustomScrollPanel = innerPanel.Top;

            // locate our target control
            FindControlLocation(innerPanel, ref xCustomScrollPanel, ref yCustomScrollPanel, control);
            int horizChange = 0;
            int vertChange = 0;
            bool retVal = false;
            //in the case of a collapsible panel, we want to scroll as close to the top left as possible in order
            //to best display all of the child controls
            //in the case of the custom scroll panel, we are assuming that the child custom scroll panel will handle its own scroll
            if (control is CollapsiblePanel)
            {
                // A CollapsiblePanel that fits is scrolled so its right and bottom edges meet this
                // panel's; otherwise its left and top go to 0. Height 400, control 100 tall at y
                // 600 gives a change of 300, putting it at 300 to 400.
                horizChange = (control.Width < this.Width) ? xCustomScrollPanel - (this.Width - control.Width) : xCustomScrollPanel;
                vertChange = (control.Height < this.Height) ? yCustomScrollPanel-(this.Height - control.Height) : yCustomScrollPanel;
            }
            else if (control is CustomScrollPanel)
            {
                // do nothing
            }
            else
            {
                // Other controls move only when no part of them is visible.
                retVal = IsControlInView(control, xCustomScrollPanel, yCustomScrollPanel, out horizChange, out vertChange);
            }
            if (!retVal)
            {
                if (horizChange != 0)
                {
                    // Kept within Minimum and Maximum because setting Value outside them throws
                    // ArgumentOutOfRangeException.
                    int horizPos = hScrollBarCustomScrollPanel.Value + horizChange;
                    horizPos = Math.Max((hScrollBarCustomScrollPanel.Value + horizChange), hScrollBarCustomScrollPanel.Minimum);
                    horizPos = Math.Min(horizPos, hScrollBarCustomScrollPanel.Maximum);
                    hScrollBarCustomScrollPanel.Value = horizPos;
                }
                if (vertChange != 0)
                {
                    int vertPos = vScrollBarCustomScrollPanel.Value + vertChange;
                    vertPos = Math.Max((vScrollBarCustomScrollPanel.Value + vertChange), vScrollBarCustomScrollPanel.Minimum);
                    vertPos = Math.Min(vertPos, vScrollBarCustomScrollPanel.Maximum);
                    vScrollBarCustomScrollPanel.Value = vertPos;
                }
            }
        }

        /// <summary>
        /// Lowest bottom edge among the inner panel's direct children, in inner panel coordinates;
        /// 0 when it has none.
        /// </summary>
        private int GetYExtent()
        {
            int maxExt = 0;
            foreach (Control ctrl in PanelInner.Controls)
            {
                maxExt = Math.Max(ctrl.Bottom, maxExt);
            }
            return maxExt;
        }

        /// <summary>
        /// Scrolls so the control's top sits at the top of the view, but not so far that the view
        /// passes the bottom of the content.
        /// </summary>
        public void ScrollControlToTop(Control control)
        {
            Control innerPanel = PanelInner;
            // CustomScrollPanel coordinates.
            int xCustomScrollPanel = innerPanel.Left;
            int yCustomScrollPanel = innerPanel.Top;

            // locate our target control
            FindControlLocation(innerPanel, ref xCustomScrollPanel, ref yCustomScrollPanel, control);
            //the control position is relative to the top of the Custom Scroll Panel at its current scroll position
            //so we need to add the vertical position of the Custom scroll panel to get the 
            //control's location within the InnerPanel's full extent
            int controlYExtent = vScrollBarCustomScrollPanel.Value + yCustomScrollPanel + this.DisplayRectangle.Height - 1;
            // Value 100, control at y 50 and view height 300 give 449; with content ending at 400,
            // y drops by 49 to 1 and the new position is 101.
            int panelYExtent = GetYExtent();
            if (panelYExtent < controlYExtent)
            {
                //reset the location of the control within the innerpanel such that the top of the control
                //falls as close to the top of the custom scroll panel as possible
                yCustomScrollPanel -= controlYExtent - panelYExtent;
            }
            int newScrollPos = vScrollBarCustomScrollPanel.Value + yCustomScrollPanel;
            vScrollBarCustomScrollPanel.Value = (newScrollPos < 0 ? 0 : newScrollPos);
        }

        /// <summary>
        /// Depth-first search below parentControl. On success x and y hold the control's location,
        /// adding each ancestor's Left and Top on the way down; on failure they are restored to the
        /// values passed in.
        /// </summary>
        private bool FindControlLocation(Control parentControl, ref int x, ref int y, Control control)
        {
            bool foundFlag = false;
            int currX = x;
            int currY = y;
            foreach (Control ctrl in parentControl.Controls)
            {
                //we have found the control we are looking for, calculate the
                //rest of the coordinates before we return
                if (ctrl == control)
                {
                    foundFlag = true;
                    x = currX + ctrl.Left;
                    y = currY + ctrl.Top;
                    break;
                }
                // this isn't the control we are looking for, but
                // it has child controls we want to look in for our control
                // adjust the X, Y coordinates so their are relative to
                // this child control
                if (ctrl.Controls.Count > 0 && !foundFlag)
                {
                    x = currX + ctrl.Left;
                    y = currY + ctrl.Top;
                    foundFlag = FindControlLocation(ctrl, ref x, ref y, control);
                }
                // if the control is found, exit the for loop
                if (foundFlag)
                    break;
                // not found, reset the X,Y variables
                x = currX;
                y = currY;
            }
            return foundFlag;
        }

        /// <summary>
        /// True when any part of the control overlaps this panel. Otherwise the outputs bring it
        /// in: off the top or left, its edge goes to 0; off the bottom or right, one that fits is
        /// moved until its far edge meets the view's edge. Height 400, control 100 tall at y 500
        /// gives 200, ending at 300 to 400.
        /// </summary>
        private bool IsControlInView(Control control, int x, int y, out int horizChange, out int vertChange)
        {
            horizChange = 0;
            vertChange = 0;
            bool visibleFlag = false;
            // at least a portion of the control is visible
            if ((control.Height + y) > 0 && y < this.Height && (control.Width + x) > 0 && x < this.Width)
            {
                visibleFlag = true;
            }
            // the control is off the top of the viewable area
            else
            {
                if ((control.Height + y) <= 0)
                    vertChange = y;
                // the control is off the bottom of the viewable area
                else if (y >= this.Height)
                {
                    if (control.Height < this.Height)
                        vertChange = (y - this.Height) + control.Height;
                    else
                        vertChange = y;
                }
                // the control is off the left of the viewable area
                if ((control.Width + x) <= 0)
                    horizChange = x;
                // the control is off the right of the viewable area
                else if (x >= this.Width)
                {
                    if (control.Width < this.Width)
                        horizChange = (x - this.Width) + control.Width;
                    else
                        horizChange = x;
                }
            }
            return visibleFlag;
        }

        /// <summary>
        /// This function is reponsible for forcing appropriate event handlers
        /// on all controls within this Panel.
        /// </summary>
        /// <param name="control"></param>
        private void SetEventHandlers(Control control)
        {
            // GotFocus is not hooked twice for the same control here, but a control added again
            // would be hooked again.
            control.GotFocus += new EventHandler(Control_GotFocus);
            control.ControlAdded += new ControlEventHandler(CustomScrollPanel_ControlAdded);

            foreach (Control child in control.Controls)
                SetEventHandlers(child);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomScrollPanel));
            this.vScrollBarCustomScrollPanel = new System.Windows.Forms.VScrollBar();
            this.hScrollBarCustomScrollPanel = new System.Windows.Forms.HScrollBar();
            this.SuspendLayout();
            // 
            // vScrollBarCustomScrollPanel
            // 
            resources.ApplyResources(this.vScrollBarCustomScrollPanel, "vScrollBarCustomScrollPanel");
            this.vScrollBarCustomScrollPanel.Maximum = 20;
            this.vScrollBarCustomScrollPanel.Name = "vScrollBarCustomScrollPanel";
            this.vScrollBarCustomScrollPanel.ValueChanged += new System.EventHandler(this.vScrollBarCustomScrollPanel_ValueChanged);
            this.vScrollBarCustomScrollPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarCustomScrollPanel_Scroll);
            // 
            // hScrollBarCustomScrollPanel
            // 
            resources.ApplyResources(this.hScrollBarCustomScrollPanel, "hScrollBarCustomScrollPanel");
            this.hScrollBarCustomScrollPanel.Name = "hScrollBarCustomScrollPanel";
            this.hScrollBarCustomScrollPanel.ValueChanged += new System.EventHandler(this.hScrollBarCustomScrollPanel_ValueChanged);
            this.hScrollBarCustomScrollPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBarCustomScrollPanel_Scroll);
            // 
            // CustomScrollPanel
            // 
            this.Controls.Add(this.hScrollBarCustomScrollPanel);
            this.Controls.Add(this.vScrollBarCustomScrollPanel);
            resources.ApplyResources(this, "$this");
            this.Click += new System.EventHandler(this.CustomScrollPanel_Click);
            this.Resize += new System.EventHandler(this.CustomScrollPanel_Resize);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// The wheel moves the vertical bar if shown, else the horizontal one, by one SmallChange,
        /// kept within Minimum to Maximum - LargeChange + 1.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SCROLLWHEEL)
            {
                int change = 0;
                if (vScrollBarCustomScrollPanel.Visible)
                {
                    // scroll up
                    if ((int)m.WParam > 0)
                        change = -vScrollBarCustomScrollPanel.SmallChange;
                    // scroll down
                    else
                        change = vScrollBarCustomScrollPanel.SmallChange;
                    //HACK: the vscroll bar component at the control level allows 
                    // you to set the value outside of the max value of the bar
                    // this has no effect when the user drags the bar, but when
                    // we manually set it here, we can exceed the max value
                    if ((vScrollBarCustomScrollPanel.Value + change) < vScrollBarCustomScrollPanel.Minimum)
                        change = (vScrollBarCustomScrollPanel.Minimum - vScrollBarCustomScrollPanel.Value);
                    else if ((vScrollBarCustomScrollPanel.Value + change) > ((vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange) + 1))
                        change = ((vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange) + 1)-vScrollBarCustomScrollPanel.Value;
                    // Maximum 800, LargeChange 300, Value 495 and a step of 30 cut the change to
                    // 6, ending at 501.
                    vScrollBarCustomScrollPanel.Value += change;
                }
                else if (hScrollBarCustomScrollPanel.Visible)
                {
                    // scroll up
                    if ((int)m.WParam > 0)
                        change = -hScrollBarCustomScrollPanel.SmallChange;
                    // scroll down
                    else
                        change = hScrollBarCustomScrollPanel.SmallChange;

                    if ((hScrollBarCustomScrollPanel.Value + change) < hScrollBarCustomScrollPanel.Minimum)
                        change = (hScrollBarCustomScrollPanel.Minimum - hScrollBarCustomScrollPanel.Value);
                    else if ((hScrollBarCustomScrollPanel.Value + change) > ((hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange) + 1))
                        change = ((hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange) + 1) - hScrollBarCustomScrollPanel.Value;
                    hScrollBarCustomScrollPanel.Value += change;
                }
                // A zero result marks the message handled; base is not called, so the default
                // wheel handling does not also run.
                m.Result = IntPtr.Zero;
            }
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Both events move the inner panel: Scroll gives the new value during a drag, ValueChanged
        /// covers values set in code.
        /// </summary>
        private void vScrollBarCustomScrollPanel_ValueChanged(object sender, EventArgs e)
        {
            HandleVerticalScroll(vScrollBarCustomScrollPanel.Value);
        }

        private void hScrollBarCustomScrollPanel_ValueChanged(object sender, EventArgs e)
        {
            HandleHorizontalScroll(hScrollBarCustomScrollPanel.Value);
        }

        private void vScrollBarCustomScrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            HandleVerticalScroll(e.NewValue);
        }

        private void hScrollBarCustomScrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            HandleHorizontalScroll(e.NewValue);
        }

        private void HandleVerticalScroll(int scrollPos)
        {
            // The inner panel moves opposite the position; Value 120 puts its top at -120.
            PanelInner.Top = -scrollPos;
        }

        private void HandleHorizontalScroll(int scrollPos)
        {
            PanelInner.Left = -scrollPos;
        }

        private void CustomScrollPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            // Hooks controls added later along with their existing children.
            SetEventHandlers(e.Control);
        }

        private void CustomScrollPanel_Click(object sender, EventArgs e)
        {
            this.Focus();
        }

        private void CustomScrollPanel_Resize(object sender, EventArgs e)
        {
            AdjustCustomScrollBars();
        }

        private void Control_GotFocus(object sender, EventArgs e)
        {
            // When this panel itself gets focus, the CustomScrollPanel branch leaves the scroll
            // unchanged.
            CustomScrollControlIntoView(sender as Control);
        }

        /// <summary>
        /// Found once and cached as the last Panel among direct children; the scroll bars are not
        /// Panels. Every layout and scroll method needs it, so a resize before a Panel child exists
        /// throws.
        /// </summary>
        private Panel PanelInner
        {
            get
            {
                if (null == panelInner)
                {
                    foreach (Control ctrl in this.Controls)
                    {
                        if (ctrl is Panel)
                        {
                            panelInner = ctrl as Panel;
                        }
                    }
                    if (null == panelInner)
                    {
                        throw new Exception("Inner Panel not found. CustomScrollPanel must contain a Panel child control.");
                    }
                }
                return panelInner;
            }
        }

        public int MinCustomScrollHeight
        {
            get { return minCustomScrollHeight; }
            // Bars are adjusted against the new minimum first, then the inner panel is grown to
            // it.
            set
            {
                minCustomScrollHeight = value;
                AdjustCustomScrollBars();
                EnforcePanelInnerSize();
            }
        }

        public int MinCustomScrollWidth
        {
            get { return minCustomScrollWidth; }
            set
            {
                minCustomScrollWidth = value;
                AdjustCustomScrollBars();
                EnforcePanelInnerSize();
            }
        }

        /// <summary>
        /// Only grows the inner panel; one already larger is left as it is.
        /// </summary>
        public void EnforcePanelInnerSize()
        {
            if (PanelInner.Width < MinCustomScrollWidth)
            {
                PanelInner.Width = MinCustomScrollWidth;
            }
            if (PanelInner.Height < MinCustomScrollHeight)
            {
                PanelInner.Height = MinCustomScrollHeight;
            }
        }

    }
}
