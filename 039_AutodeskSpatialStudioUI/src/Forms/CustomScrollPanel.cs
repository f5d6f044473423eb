using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// Container control that associates a control's bounds with the panel's minimum scroll size
    /// and automatically adjusts the scrollbars in response size changes and scroll wheel actions.  
    /// The control would be used in place of a Panel control.
    /// A single child panel is required for its operation.  It will be assumed to be the inner panel.  
    /// If the inner panel has multiple child controls, they should be placed on the inner panel 
    /// in the manner that they would be placed on any other Panel.
    /// </summary>
    public class CustomScrollPanel : Panel
    {
        /// <summary>
        /// Fixed scrollbar sizes used to reserve space and position the bars; these do not follow
        /// the system scrollbar metrics.
        /// </summary>
        private const int HSCROLLBAR_HEIGHT = 16;
        private const int VSCROLLBAR_WIDTH = 16;
        /// <summary>
        /// Message number of the mouse wheel message, intercepted in WndProc so the wheel drives
        /// the custom bars.
        /// </summary>
        private const int WM_SCROLLWHEEL = 522;

        /// <summary>
        /// Size before the latest adjustment, used to shift the scroll value by how much the panel
        /// grew or shrank.
        /// </summary>
        private int oldHeight;
        private int oldWidth;
        private VScrollBar vScrollBarCustomScrollPanel;
        private HScrollBar hScrollBarCustomScrollPanel;
        private Container components = null;
        private int minCustomScrollHeight = 0;
        private int minCustomScrollWidth = 0;
        /// <summary>
        /// Found lazily as the first Panel child; the scrollbars themselves are not Panels, so they
        /// are never picked.
        /// </summary>
        private Panel panelInner = null;

        /// <summary>
        /// Default construction function.  Initializes the control.
        /// </summary>
        public CustomScrollPanel()
        {
            InitializeComponent();

            oldHeight = this.Height;
            oldWidth = this.Width;

            // Subscribes this panel and every existing descendant to focus and control-added
            // events so focused controls get scrolled into view.
            SetEventHandlers(this);    
        }

        /// <summary>
        /// Clears the resources used by a CustomScrollPanel object.
        /// </summary>
        /// <param name="disposing">True disposes of managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles all custom scroll bar adjustments
        /// </summary>
        private void AdjustCustomScrollBars()
        {
            // Each bar's available length depends on whether the other bar is visible, so
            // horizontal is adjusted, then vertical, then horizontal again in case the vertical
            // bar just appeared and took away width.
            AdjustHorizontalScrollBar();
            AdjustVerticalScrollBar();

            //horizontal scrollbar may need to be adjusted again
            AdjustHorizontalScrollBar();

            // Recorded only after both bars are settled so the next resize compares against this
            // final size.
            oldHeight = this.Height;
            oldWidth = this.Width;
        }

        /// <summary>
        /// Handles the horizontal scroll bar
        /// </summary>
        private void AdjustHorizontalScrollBar()
        {
            //stop any visual updates
            PanelInner.SuspendLayout();
            this.SuspendLayout();

            // With the vertical bar showing, a 300 wide panel leaves 284 for content and for the
            // horizontal bar.
            int width = Math.Max(0, this.Width - ((vScrollBarCustomScrollPanel.Visible) ? VSCROLLBAR_WIDTH:0));
            // A zero width panel never shows a bar, which keeps LargeChange from being set to
            // zero.
            if (MinCustomScrollWidth > width && this.Width > 0)
            {
                hScrollBarCustomScrollPanel.Visible = true;
                // Dropping the right anchor stops the inner panel from stretching with the window
                // while it is being scrolled.
                PanelInner.Anchor &= (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);

                // When enlarging the window uncovers blank space past the content, the scroll
                // value is pulled back by the growth and capped at the largest reachable value,
                // Maximum - LargeChange + 1.
                if ((width - PanelInner.Left > MinCustomScrollWidth))
                {
                    //handle window sizing the adjust scrollbar
                    int scrollValue = Math.Max(0, hScrollBarCustomScrollPanel.Value - (this.Width - oldWidth));
                    hScrollBarCustomScrollPanel.Value = Math.Min(scrollValue, hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange + 1);
                }

                hScrollBarCustomScrollPanel.Left = 0;
                hScrollBarCustomScrollPanel.Top = this.Height - HSCROLLBAR_HEIGHT;
                hScrollBarCustomScrollPanel.Width = width;
                hScrollBarCustomScrollPanel.Maximum = MinCustomScrollWidth;
                // One page equals the visible width, so the thumb spans the visible fraction of
                // MinCustomScrollWidth.
                hScrollBarCustomScrollPanel.LargeChange = width;
                // A small step is a tenth of a page, at least 1; a 284 wide view gives a step of
                // 28.
                hScrollBarCustomScrollPanel.SmallChange = Math.Max(1, (int)Math.Round((double)hScrollBarCustomScrollPanel.LargeChange / 10));
            }
            else
            {
                hScrollBarCustomScrollPanel.Visible = false;
                // With no horizontal scrolling the inner panel stretches with the panel again and
                // fills the available width.
                PanelInner.Anchor |= AnchorStyles.Right;
                // Setting the value to zero raises ValueChanged, which moves the inner panel back
                // to Left = 0.
                hScrollBarCustomScrollPanel.Value = 0;
                PanelInner.Width = width;
            }
            
            PanelInner.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Handles the vertical scroll bar
        /// </summary>
        private void AdjustVerticalScrollBar()
        {
            //stop any visual updates
            PanelInner.SuspendLayout();
            this.SuspendLayout();

            int height = Math.Max(0, this.Height - ((hScrollBarCustomScrollPanel.Visible) ? HSCROLLBAR_HEIGHT:0));
            // A zero height panel never shows a bar, which keeps LargeChange from being set to
            // zero.
            if (MinCustomScrollHeight > height && this.Height > 0)
            {
                vScrollBarCustomScrollPanel.Visible = true;
                // Dropping the bottom anchor stops the inner panel from stretching vertically
                // while it is being scrolled.
                PanelInner.Anchor &= (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);

                // Unlike the horizontal case, the growth is measured from the available height
                // rather than the full height.
                if ((height - PanelInner.Top > MinCustomScrollHeight))
                {
                    //handle window sizing the adjust scrollbar
                    int scrollValue = Math.Max(0, vScrollBarCustomScrollPanel.Value - (height - oldHeight));
                    vScrollBarCustomScrollPanel.Value = Math.Min(scrollValue, vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange + 1);
                }

                vScrollBarCustomScrollPanel.Left = this.Width - VSCROLLBAR_WIDTH;
                vScrollBarCustomScrollPanel.Top = 0;
                vScrollBarCustomScrollPanel.Height = height;
                vScrollBarCustomScrollPanel.Maximum = MinCustomScrollHeight;
                vScrollBarCustomScrollPanel.LargeChange = height;
                // A small step is a tenth of a page, at least 1; a 384 high view gives 38.
                vScrollBarCustomScrollPanel.SmallChange = Math.Max(1, (int)Math.Round((double)vScrollBarCustomScrollPanel.LargeChange / 10));
            }
            else
            {
                vScrollBarCustomScrollPanel.Visible = false;
                // With no vertical scrolling the inner panel stretches with the panel again and
                // fills the available height.
                PanelInner.Anchor |= AnchorStyles.Bottom;
                vScrollBarCustomScrollPanel.Value = 0;
                PanelInner.Height = height;
            }

            //restore visual updates
            PanelInner.ResumeLayout();
            this.ResumeLayout();
        }

        /// <summary>
        /// Scroll the control into view.
        /// </summary>
        /// <param name="activeControl">The control that received focus to move into view</param>
        public void CustomScrollControlIntoView(Control activeControl)
        {
            // Coordinates start at the inner panel's current offset, which is negative while
            // scrolled, so x and y end up relative to this panel's visible area.
            Control control = PanelInner;
            int x = control.Left;
            int y = control.Top;

            //get control location
            bool findResult = FindActiveControlLocation(control, ref x, ref y, activeControl);
            int horizChange = 0;
            int vertChange = 0;
            bool viewableControl = false;

            //special case for collapse panel controls
            if (activeControl is CollapsiblePanel)
            {
                // A collapsible panel is scrolled so its far edge lines up with the visible edge
                // when it fits; otherwise its near edge goes to the top or left.
                horizChange = activeControl.Width < this.Width ? x - (this.Width - activeControl.Width) : x;
                vertChange = activeControl.Height < this.Height ? y - (this.Height - activeControl.Height) : y;
            }
            else if (!(activeControl is CustomScrollPanel)) //special case for panel controls 
            {
                // Nested CustomScrollPanels leave both changes at zero, so focusing one never
                // scrolls the outer panel.
                viewableControl = IsControlInView(activeControl, x, y, ref horizChange, ref vertChange);
            }
            
            //only scroll if the control is not viewable
            if (!viewableControl)
            {
                if (horizChange != 0)
                {
                    int scrollDestination = hScrollBarCustomScrollPanel.Value + horizChange;
                    // The sum is clamped to the bar's range; the upper clamp is Maximum rather
                    // than Maximum - LargeChange + 1, so the content can scroll past its end.
                    scrollDestination = Math.Max(hScrollBarCustomScrollPanel.Value + horizChange, hScrollBarCustomScrollPanel.Minimum);
                    scrollDestination = Math.Min(scrollDestination, hScrollBarCustomScrollPanel.Maximum);
                    hScrollBarCustomScrollPanel.Value = scrollDestination;
                }

                if (vertChange != 0)
                {
                    int scrollDestination = vScrollBarCustomScrollPanel.Value + vertChange;
                    scrollDestination = Math.Max(vScrollBarCustomScrollPanel.Value + vertChange, vScrollBarCustomScrollPanel.Minimum);
                    scrollDestination = Math.Min(scrollDestination, vScrollBarCustomScrollPanel.Maximum);
                    vScrollBarCustomScrollPanel.Value = scrollDestination;
                }
            }
        }

        /// <summary>
        /// Finds control location on scrollpanel
        /// </summary>
        /// <returns></returns>
        private bool FindActiveControlLocation(Control parentControl, ref int x, ref int y, Control activeControl)
        {
            // Depth-first search for activeControl; x and y gather each ancestor's offset along
            // the way.
            bool isControlFound = false;
            int tempX = x;
            int tempY = y;
            
            //loop through all controls
            foreach (Control control in parentControl.Controls)
            {
                //is this the activeControl
                if (control == activeControl)
                {
                    isControlFound = true;
                    x = tempX + control.Left;
                    y = tempY + control.Top;
                    break;
                }
                //does this control have child controls
                else if (control.Controls.Count > 0 && !isControlFound)
                {
                    x = tempX + control.Left;
                    y = tempY + control.Top;
                    isControlFound = FindActiveControlLocation(control, ref x, ref y, activeControl);
                }
                
                //this control location is verified, and not the control
                //being sought.
                if (isControlFound) break;
                // Offsets of a branch that did not contain the control are discarded before the
                // next sibling is tried.
                x = tempX;
                y = tempY;
            }

            return isControlFound;
        }


        /// <summary>
        /// Determines if a control is viewable within this control
        /// </summary>
        /// <returns></returns>
        private bool IsControlInView(Control control, int x, int y, ref int horizChange, ref int vertChange)
        {
            bool isInView = false;

            //completely in view
            if (((control.Height + y) > 0) && (y < this.Height) && ((control.Width + x) > 0) && (x < this.Width))
            {
                isInView = true;
            }
            //not in view
            else
            {
                if (!((control.Height + y) > 0)) 
                {
                    // The control lies wholly above the view; scroll by y, which is negative, to
                    // bring its top to the top edge.
                    vertChange = y;
                }
                else if (!(y < this.Height)) 
                {
                    if (control.Height < this.Height)
                        vertChange = y - this.Height + control.Height;
                    else
                        vertChange = y;
                }

                if (!((control.Width + x) > 0)) 
                {
                    horizChange = x;
                }
                else if (!(x < this.Width)) 
                {
                    if (control.Width < this.Width)
                        horizChange = x - this.Width + control.Width;
                    else
                        horizChange = x;
                }
            }

            return isInView;
        }


        /// <summary>
        /// Event to automatically add CustomScrollPanel as an event handler to  
        /// a control added after the initialization finishes
        /// </summary>
        private void CustomScrollPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            SetEventHandlers(e.Control);
        }

        /// <summary>
        /// Event to scroll control into view when the control has gained the focus
        /// </summary>
        private void Control_GotFocus(object sender, EventArgs e)
        {
            CustomScrollControlIntoView(sender as Control);
        }

        /// <summary>
        /// Add itself as event handler to CustomScrollPanel and all its controls
        /// </summary>
        private void SetEventHandlers(Control control)
        {   
            //set event handlers
            control.GotFocus += new EventHandler(Control_GotFocus);
            // Controls added later, at any depth, are hooked through this same handler.
            control.ControlAdded += new ControlEventHandler(CustomScrollPanel_ControlAdded);

            //recursively visit all controls
            foreach (Control ctrl in control.Controls) SetEventHandlers(ctrl);
        }

        /// <summary>
        /// Creates the scrollbars and wires up their events
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBarCustomScrollPanel = new VScrollBar();
            this.hScrollBarCustomScrollPanel = new HScrollBar();
            this.SuspendLayout();
            // 
            // vScrollBarCustomScrollPanel
            // 
            this.vScrollBarCustomScrollPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.vScrollBarCustomScrollPanel.Location = new Point(210, 17);
            this.vScrollBarCustomScrollPanel.Maximum = 20;
            this.vScrollBarCustomScrollPanel.Name = "vScrollBarCustomScrollPanel";
            this.vScrollBarCustomScrollPanel.Size = new Size(17, 400);
            this.vScrollBarCustomScrollPanel.TabIndex = 0;
            this.vScrollBarCustomScrollPanel.Visible = false;
            this.vScrollBarCustomScrollPanel.ValueChanged += new EventHandler(this.vScrollBarCustomScrollPanel_ValueChanged);
            this.vScrollBarCustomScrollPanel.Scroll += new ScrollEventHandler(this.vScrollBarCustomScrollPanel_Scroll);
            // 
            // hScrollBarCustomScrollPanel
            // 
            this.hScrollBarCustomScrollPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.hScrollBarCustomScrollPanel.Location = new Point(17, 17);
            this.hScrollBarCustomScrollPanel.Name = "hScrollBarCustomScrollPanel";
            this.hScrollBarCustomScrollPanel.Size = new Size(483, 17);
            this.hScrollBarCustomScrollPanel.TabIndex = 1;
            this.hScrollBarCustomScrollPanel.Visible = false;
            this.hScrollBarCustomScrollPanel.ValueChanged += new EventHandler(this.hScrollBarCustomScrollPanel_ValueChanged);
            this.hScrollBarCustomScrollPanel.Scroll += new ScrollEventHandler(this.hScrollBarCustomScrollPanel_Scroll);
            // 
            // CustomScrollPanel
            // 
            this.Controls.Add(this.hScrollBarCustomScrollPanel);
            this.Controls.Add(this.vScrollBarCustomScrollPanel);
            this.Size = new Size(500, 400);
            this.Click += new EventHandler(this.CustomScrollPanel_Click);
            this.Resize += new EventHandler(this.CustomScrollPanel_Resize);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// overrides WndProc and prevents control direct control of scrollbars.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            //this prevents the hscrollbar from receiving scrollwheel events
            if (m.Msg == WM_SCROLLWHEEL)
            {
                // Each wheel notch moves one SmallChange regardless of the wheel delta size; the
                // sign of WParam gives only the direction.
                int change = 0;
                //prefer the visible scrollbar over the hidden one
                if (vScrollBarCustomScrollPanel.Visible)
                {
                    //handle the wheel scroll and any bounds
                    if ((int)m.WParam > 0)
                    {
                        change = -vScrollBarCustomScrollPanel.SmallChange;
                    }
                    else
                    {
                        change = vScrollBarCustomScrollPanel.SmallChange;
                    }

                    // The step is clamped to Minimum .. Maximum - LargeChange + 1, the largest
                    // value a user can reach by dragging.
                    if ((vScrollBarCustomScrollPanel.Value + change) < vScrollBarCustomScrollPanel.Minimum)
                    {
                        change = (vScrollBarCustomScrollPanel.Minimum - vScrollBarCustomScrollPanel.Value);
                    }
                    else if ((vScrollBarCustomScrollPanel.Value + change) > (vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange + 1))
                    {
                        change = (vScrollBarCustomScrollPanel.Maximum - vScrollBarCustomScrollPanel.LargeChange + 1) - vScrollBarCustomScrollPanel.Value;
                    }

                    vScrollBarCustomScrollPanel.Value += change;
                }
                else if (hScrollBarCustomScrollPanel.Visible)
                {
                    //handle the wheel scroll and any bounds
                    if ((int)m.WParam > 0)
                    {
                        change = -hScrollBarCustomScrollPanel.SmallChange;
                    }
                    else
                    {
                        change = hScrollBarCustomScrollPanel.SmallChange;
                    }

                    if ((hScrollBarCustomScrollPanel.Value + change) < hScrollBarCustomScrollPanel.Minimum)
                    {
                        change = (hScrollBarCustomScrollPanel.Minimum - hScrollBarCustomScrollPanel.Value);
                    }
                    else if ((hScrollBarCustomScrollPanel.Value + change) > (hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange + 1))
                    {
                        change = (hScrollBarCustomScrollPanel.Maximum - hScrollBarCustomScrollPanel.LargeChange + 1) - hScrollBarCustomScrollPanel.Value;
                    }

                    hScrollBarCustomScrollPanel.Value += change;
                }

                // The message is consumed and never passed to the base, so child controls and the
                // default panel scrolling never see the wheel.
                m.Result = IntPtr.Zero;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Control scrolling when horizontal scrollbar moved
        /// </summary>
        private void hScrollBarCustomScrollPanel_ValueChanged(object sender, EventArgs e)
        {
            // Both ValueChanged and Scroll route here, so dragging positions the content before
            // the value is committed.
            HandleHorizontalScroll(hScrollBarCustomScrollPanel.Value);
        }

        /// <summary>
        /// Control scrolling when vertical scrollbar moved
        /// </summary>
        private void vScrollBarCustomScrollPanel_ValueChanged(object sender, EventArgs e)
        {
            HandleVerticalScroll(vScrollBarCustomScrollPanel.Value);
        }

        /// <summary>
        /// Control scrolling when vertical scrollbar scrolled
        /// </summary>
        private void vScrollBarCustomScrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            HandleVerticalScroll(e.NewValue);
        }

        /// <summary>
        /// Control scrolling when horizontal scrollbar scrolled
        /// </summary>
        private void hScrollBarCustomScrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            HandleHorizontalScroll(e.NewValue);
        }

        /// <summary>
        /// Scroll content when vertical scrollbar moved
        /// </summary>
        /// <param name="scrollPos">scroll position</param>
        private void HandleVerticalScroll(int scrollPos)
        {
            //move this controls top
            PanelInner.Top = -scrollPos;
        }

        /// <summary>
        /// Scroll content when horizontal scrollbar moved
        /// </summary>
        /// <param name="scrollPos">scroll position</param>
        private void HandleHorizontalScroll(int scrollPos)
        {
            //move this controls left
            PanelInner.Left = -scrollPos;
        }

        /// <summary>
        /// When a user clicks the control, the control needs to focus
        /// </summary>
        private void CustomScrollPanel_Click(object sender, EventArgs e)
        {
            //warning -- for derived controls this could be problematic


            this.Focus();
        }

        /// <summary>
        /// Each resize recomputes both bars.
        /// </summary>
        private void CustomScrollPanel_Resize(object sender, EventArgs e)
        {
            //size changed, adjust scroll bars
            AdjustCustomScrollBars();
        }

        /// <summary>
        /// Forces the inner panel to be at least large the enough to
        /// show all its controls
        /// </summary>
        public void EnforcePanelInnerSize()
        {
            // Only grows the inner panel; it is never shrunk here.
            if (PanelInner.Width < MinCustomScrollWidth) PanelInner.Width = MinCustomScrollWidth;
            if (PanelInner.Height < MinCustomScrollHeight) PanelInner.Height = MinCustomScrollHeight;
        }

        /// <summary>
        /// returns the panel that contains this control's content
        /// </summary>
        private Panel PanelInner
        {
            get
            {
                //if innner panel has not been set then set it to 1st 
                //panel type child
                if (panelInner == null)
                {
                    // If several Panels are children, the last one found wins.
                    foreach (Control child in this.Controls) 
                        if (child is Panel) panelInner = child as Panel;

                    //if panelInner is not found the there will be problems and an exception is thrown
                    if (panelInner == null)
                        throw new Exception("Inner Panel not found. CustomScrollPanel must contain a Panel child control.");
                }

                return panelInner;
            }
        }


        /// <summary>
        /// Minimum height for this control and thus its scrollbars
        /// </summary>
        public int MinCustomScrollHeight
        {
            get { return minCustomScrollHeight; }
            set 
            {
                minCustomScrollHeight = value;
                // Bars are recalculated before the inner panel is grown, so visibility is decided
                // from the new minimum.
                AdjustCustomScrollBars();
                EnforcePanelInnerSize();
            }
        }


        /// <summary>
        /// Minimum width for this control and thus its scrollbars
        /// </summary>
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

    }
}
