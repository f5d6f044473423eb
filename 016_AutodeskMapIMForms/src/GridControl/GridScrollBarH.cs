/*
 * Implements a horizontal scroll bar as a user control with left and right arrow buttons, a
 * draggable roller button and a background picture box. It keeps a 1-based position against Max,
 * places the roller proportionally between the arrows, and reports changes the user makes through
 * Scrolled. Dragging the roller raises ShowInfo with text such as "3 / 10" while it moves, then
 * HideInfo and Scrolled on release. The child-control properties wire their handlers when
 * InitializeComponent assigns them, so the children exist before any resize or layout code runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Map.IM.ImageResources.Desktop;
using System.Resources;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.GridControl
{
    using Button = System.Windows.Forms.Button;
    using Control = System.Windows.Forms.Control;
    using PictureBox = System.Windows.Forms.PictureBox;
    internal partial class GridScrollBarH : UserControl
    {
        private IContainer components;
        /// <summary>
        /// Mouse X relative to the roller, recorded on mouse down; each move measures the drag from
        /// it.
        /// </summary>
        private double vmdo_LayoutMouseDownX;
        /// <summary>
        /// True between roller mouse down and mouse up; MouseMove ignores the pointer otherwise.
        /// </summary>
        private bool vmbo_LayoutMouseDown;
        /// <summary>
        /// Current position; PlaceRoller clamps it into 1..vmlo_Count only when computing the
        /// roller location.
        /// </summary>
        private long vmlo_Value;
        /// <summary>
        /// Number of positions, set through Max; 0 or 1 keeps the roller at the start of the track.
        /// </summary>
        private long vmlo_Count;

        /// <summary>
        /// Raised with the position after arrow clicks, background presses and drag release, but
        /// never when Value is set from outside.
        /// </summary>
        public event ScrolledEventHandler Scrolled
        {
            add
            {
                this.ScrolledEvent = (ScrolledEventHandler)Delegate.Combine(this.ScrolledEvent, value);
            }
            remove
            {
                this.ScrolledEvent = (ScrolledEventHandler)Delegate.Remove(this.ScrolledEvent, value);
            }
        }
        public delegate void ScrolledEventHandler(long Value);
        private ScrolledEventHandler ScrolledEvent;

        /// <summary>
        /// Raised at drag start and on every move while dragging, with the position and its "value
        /// / count" text.
        /// </summary>
        public event ShowInfoEventHandler ShowInfo
        {
            add
            {
                this.ShowInfoEvent = (ShowInfoEventHandler)Delegate.Combine(this.ShowInfoEvent, value);
            }
            remove
            {
                this.ShowInfoEvent = (ShowInfoEventHandler)Delegate.Remove(this.ShowInfoEvent, value);
            }
        }
        public delegate void ShowInfoEventHandler(long Value, string Info);
        private ShowInfoEventHandler ShowInfoEvent;

        /// <summary>
        /// Raised on roller mouse up, before Scrolled.
        /// </summary>
        public event HideInfoEventHandler HideInfo
        {
            add
            {
                this.HideInfoEvent = (HideInfoEventHandler)Delegate.Combine(this.HideInfoEvent, value);
            }
            remove
            {
                this.HideInfoEvent = (HideInfoEventHandler)Delegate.Remove(this.HideInfoEvent, value);
            }
        }
        public delegate void HideInfoEventHandler();
        private HideInfoEventHandler HideInfoEvent;

        public GridScrollBarH()
        {
            // Subscribed before InitializeComponent, so the size set there already runs the layout
            // handler and places the arrows at the ends.
            this.SizeChanged += new EventHandler(CtrlScrollBar_SizeChanged);
            this.Load += new EventHandler(CTLScrollBarH_Load);
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base class disposes the child
        /// controls.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        [AccessedThroughProperty("cmb_Down")]
        private Button _cmb_Down;
        [AccessedThroughProperty("cmb_Up")]
        private Button _cmb_Up;
        [AccessedThroughProperty("cmb_Roller")]
        private Button _cmb_Roller;
        [AccessedThroughProperty("ctl_Back")]
        private PictureBox _ctl_Back;
        /// <summary>
        /// The setter moves the click handler from the old button to the new one, so reassigning
        /// the button leaves no duplicate subscription; the other three child properties follow the
        /// same pattern.
        /// </summary>
        internal virtual Button cmb_Down
        {
            get
            {
                return this._cmb_Down;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.cmb_Down_Click);
                Button button = this._cmb_Down;
                if (button != null)
                {
                    button.Click -= handler;
                }
                this._cmb_Down = value;
                button = this._cmb_Down;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }
        internal virtual Button cmb_Up
        {
            get
            {
                return this._cmb_Up;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.cmb_Up_Click);
                Button button = this._cmb_Up;
                if (button != null)
                {
                    button.Click -= handler;
                }
                this._cmb_Up = value;
                button = this._cmb_Up;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }
        internal virtual Button cmb_Roller
        {
            get
            {
                return this._cmb_Roller;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                MouseEventHandler moveHandler = new MouseEventHandler(this.cmb_Roller_MouseMove);
                MouseEventHandler upHandler = new MouseEventHandler(this.cmb_Roller_MouseUp);
                MouseEventHandler downHandler = new MouseEventHandler(this.cmb_Roller_MouseDown);
                Button button = this._cmb_Roller;
                if (button != null)
                {
                    button.MouseMove -= moveHandler;
                    button.MouseUp -= upHandler;
                    button.MouseDown -= downHandler;
                }
                this._cmb_Roller = value;
                button = this._cmb_Roller;
                if (button != null)
                {
                    button.MouseMove += moveHandler;
                    button.MouseUp += upHandler;
                    button.MouseDown += downHandler;
                }
            }
        }
        internal virtual PictureBox ctl_Back
        {
            get
            {
                return this._ctl_Back;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = new EventHandler(this.ctl_Back_Click);
                MouseEventHandler mouseDownHandler = new MouseEventHandler(this.ctl_Back_MouseDown);
                PictureBox box = this._ctl_Back;
                if (box != null)
                {
                    box.Click -= clickHandler;
                    box.MouseDown -= mouseDownHandler;
                }
                this._ctl_Back = value;
                box = this._ctl_Back;
                if (box != null)
                {
                    box.Click += clickHandler;
                    box.MouseDown += mouseDownHandler;
                }
            }
        }

        /// <summary>
        /// Creates the four children through their properties, which wires their handlers, then
        /// gives them fixed sizes and positions; the SizeChanged handler later moves the arrows to
        /// match the real width.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(GridScrollBarH));
            this.cmb_Down = new Button();
            this.cmb_Up = new Button();
            this.cmb_Roller = new Button();
            this.ctl_Back = new PictureBox();
            this.SuspendLayout();
         
            this.cmb_Down.BackColor = SystemColors.Control;
            this.cmb_Down.FlatStyle = FlatStyle.Popup;
            this.cmb_Down.Image = IconAsImage.Left;
            this.cmb_Down.Name = "cmb_Down";
            this.cmb_Down.Size = new Size(0x16, 20);
            this.cmb_Down.TabIndex = 0x11;
            this.cmb_Up.BackColor = SystemColors.Control;
            this.cmb_Up.FlatStyle = FlatStyle.Popup;
            this.cmb_Up.Image = IconAsImage.Right;
            this.cmb_Up.Location = new Point(0x1d0, 0);
            this.cmb_Up.Name = "cmb_Up";
            this.cmb_Up.Size = new Size(0x16, 20);
            this.cmb_Up.TabIndex = 0x10;
            this.cmb_Roller.BackColor = SystemColors.Control;
            this.cmb_Roller.FlatStyle = FlatStyle.Popup;
            this.cmb_Roller.Location = new Point(0x20, 0);
            this.cmb_Roller.Name = "cmb_Roller";
            this.cmb_Roller.Size = new Size(0x40, 20);
            this.cmb_Roller.TabIndex = 0x12;
            this.ctl_Back.BackColor = Color.Gainsboro;
            this.ctl_Back.Dock = DockStyle.Top;
            this.ctl_Back.Name = "ctl_Back";
            this.ctl_Back.Size = new Size(0x1f8, 40);
            this.ctl_Back.TabIndex = 15;
            this.ctl_Back.TabStop = false;
            Control[] controls = new Control[] { this.cmb_Down, this.cmb_Up, this.cmb_Roller, this.ctl_Back };
            this.Controls.AddRange(controls);
            this.Name = "GridScrollBarH";
            this.Size = new Size(0x1f8, 120);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// It changes through the arrow buttons and background presses, each by one step, and by
        /// dragging the roller. Setting it (the grid does) only moves the roller; it raises no
        /// Scrolled.
        /// </summary>
        public long Value
        {
            get
            {
                long value = this.vmlo_Value;
                return value;
            }
            set
            {
                this.vmlo_Value = value;
                PlaceRoller();
            }
        }

        // The roller runs between the left (down) button and the right (up) button; column 1 puts
        // it at the left, the last column at the right.
        private int TrackStart => this.cmb_Down.Right;

        /// <summary>
        /// Free travel for the roller's left edge: the gap between the arrows minus the roller's
        /// own width. Example: width 500, arrows 20 wide, roller 60: right arrow left 480, so 480 -
        /// 20 - 60 = 400.
        /// </summary>
        private int TrackLength => this.cmb_Up.Left - this.cmb_Down.Right - this.cmb_Roller.Width;

        /// <summary>
        /// Maps the clamped position linearly onto the track, with position 1 at TrackStart and
        /// vmlo_Count at its far end. Example: TrackStart 20, length 400, count 5, value 3 gives 20
        /// + 2 * 400 / 4 = 220.
        /// </summary>
        private void PlaceRoller()
        {
            int length = TrackLength;
            // With no room for the roller to travel, the roller keeps its current location.
            if (length <= 0)
            {
                return;
            }
            // Clamping keeps the offset inside the track even when vmlo_Value lies outside
            // 1..vmlo_Count.
            long value = Math.Max(1L, Math.Min(this.vmlo_Value, this.vmlo_Count));
            // The product is formed in long before dividing; checked makes an int overflow throw
            // instead of wrapping.
            this.cmb_Roller.Left = TrackStart + (this.vmlo_Count > 1 ? checked((int)((value - 1) * length / (this.vmlo_Count - 1))) : 0);
        }

        /// <summary>
        /// Pins the arrows to both ends, which changes the track length, so the roller is placed
        /// again for the new width.
        /// </summary>
        private void CtrlScrollBar_SizeChanged(object sender, EventArgs e)
        {
            this.cmb_Down.Left = 0;
            this.cmb_Up.Left = this.Width - this.cmb_Up.Width;
            PlaceRoller();
        }

        /// <summary>
        /// Because e.X is relative to the roller, which moves with the pointer, e.X minus the
        /// mouse-down X is the movement since the last event. The new left edge is clamped to the
        /// track and turned back into a position. Example: TrackStart 20, length 400, count 5, left
        /// 130: 1 + round(110 * 4 / 400) = 1 + round(1.1) = 2.
        /// </summary>
        private void cmb_Roller_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.vmbo_LayoutMouseDown)
            {
                return;
            }
            int length = Math.Max(TrackLength, 0);
            int left = Math.Max(TrackStart, Math.Min(TrackStart + length, this.cmb_Roller.Left + (int)(e.X - this.vmdo_LayoutMouseDownX)));
            this.cmb_Roller.Left = left;
            // Math.Round rounds half to even, so an exact midpoint between two positions goes to
            // the even one.
            this.vmlo_Value = (length > 0 && this.vmlo_Count > 1) ? 1 + (long)Math.Round((double)(left - TrackStart) * (this.vmlo_Count - 1) / length) : 1;
            // Only ShowInfo fires while dragging; Scrolled waits for mouse up, so listeners hear
            // about a drag once.
            this.ShowInfoEvent?.Invoke(this.vmlo_Value, this.vmlo_Value + " / " + this.vmlo_Count);
        }

        /// <summary>
        /// Setting Max does not move the roller; it moves on the next Value set or resize.
        /// </summary>
        public long Max
        {
            get
            {
                long count = this.vmlo_Count;
                return count;
            }
            set
            {
                this.vmlo_Count = value;
            }
        }

        /// <summary>
        /// Ends the drag; HideInfo is raised before Scrolled, and Scrolled fires even if the roller
        /// did not move.
        /// </summary>
        private void cmb_Roller_MouseUp(object sender, MouseEventArgs e)
        {
            this.vmbo_LayoutMouseDown = false;
            HideInfoEventHandler handler = this.HideInfoEvent;
            if (handler != null)
            {
                handler();
            }
            ScrolledEventHandler handler2 = this.ScrolledEvent;
            if (handler2 != null)
            {
                handler2(this.vmlo_Value);
            }
        }

        /// <summary>
        /// Records the grab point and shows the current position before any movement.
        /// </summary>
        private void cmb_Roller_MouseDown(object sender, MouseEventArgs e)
        {
            this.vmdo_LayoutMouseDownX = e.X;
            this.vmbo_LayoutMouseDown = true;
            ShowInfoEventHandler handler = this.ShowInfoEvent;
            if (handler != null)
            {
                handler(this.vmlo_Value, this.vmlo_Value + " / " + this.vmlo_Count);
            }
        }

        /// <summary>
        /// Steps forward only while below vmlo_Count, yet raises Scrolled even at the end, with the
        /// unchanged value. This handler does not move the roller itself; PlaceRoller runs only
        /// from the Value setter and resizing.
        /// </summary>
        private void cmb_Up_Click(object sender, EventArgs e)
        {
            if (this.vmlo_Value < this.vmlo_Count)
            {
                this.vmlo_Value += 1L;
            }
            ScrolledEventHandler handler = this.ScrolledEvent;
            if (handler != null)
            {
                handler(this.vmlo_Value);
            }
        }

        /// <summary>
        /// Steps back one position and raises Scrolled with the new value.
        /// </summary>
        private void cmb_Down_Click(object sender, EventArgs e)
        {
            this.vmlo_Value -= 1L;
            ScrolledEventHandler handler = this.ScrolledEvent;
            if (handler != null)
            {
                handler(this.vmlo_Value);
            }
        }

        private void ctl_Back_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A press right of the roller's centre steps forward one position, any other press steps
        /// back one. Example: roller left 100 and width 60 give centre 130, so X 131 steps forward
        /// and X 130 steps back.
        /// </summary>
        private void ctl_Back_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.X > (this.cmb_Roller.Left + (((double)this.cmb_Roller.Width) / 2.0)))
            {
                this.vmlo_Value += 1L;
            }
            else
            {
                this.vmlo_Value -= 1L;
            }
            ScrolledEventHandler handler = this.ScrolledEvent;
            if (handler != null)
            {
                handler(this.vmlo_Value);
            }
        }

        /// <summary>
        /// Disabling hides the three buttons instead of greying them out; the background stays
        /// visible but stops receiving mouse presses.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            this.cmb_Down.Visible = base.Enabled;
            this.cmb_Roller.Visible = base.Enabled;
            this.cmb_Up.Visible = base.Enabled;
            this.ctl_Back.Enabled = base.Enabled;
        }

        private void CTLScrollBarH_Load(object sender, EventArgs e)
        {
        }
    }
}
