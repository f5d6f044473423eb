/*
 * A user control that can be hidden, hosted in a panel docked at the top of its container, or
 * floated in a separate tool window. The constructor builds the panel, window, knob, header,
 * splitter and divider, and `Init` lays them out. Setting `FlyInMode` moves the control between
 * panel and window, checks or unchecks its container menu item, updates splitter visibility, asks
 * the container to recompute its height and raises `FlyInModeChanged`. The menu item only exists
 * once `FlyInContainer` has been assigned, and the `FlyInMode` setter uses both it and the
 * container, so assign the container before changing the mode.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using System.Drawing;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public class FlyIn : UserControl
    {
        /// <summary>
        /// Hosts this control while in fly-in mode; docked at the top and hidden in the other
        /// modes.
        /// </summary>
        internal Panel FlyInPanel;
        internal Form FlyInWindow;
        internal FlyInKnob FlyInKnob;
        internal FlyInHeader FlyInHeader;
        internal Splitter FlyInSplitter;
        /// <summary>
        /// One-pixel line along the bottom of the fly-in panel, recoloured by `SetThemedColor`.
        /// </summary>
        private Panel mFlyInDivider;

        public event EventHandler FlyInModeChanged;

        private FlyInContainer mFlyInContainer;

        private FlyInMode mFlyInMode;
        /// <summary>
        /// Holds the mode that was left on the most recent real mode change.
        /// </summary>
        private FlyInMode mLastFlyInMode;

        /// <summary>
        /// Entry in the container's menu; created at most once, when a container is first assigned.
        /// </summary>
        private ToolStripMenuItem mnuContext;

        private System.ComponentModel.IContainer components;

        private Boolean mCloseable = true;
        private Boolean mSplitterVisible = true;
        private Boolean mAutoSize = false;
        private Boolean mFill = false;
        private Boolean mDockable = true;

        /// <summary>
        /// The child controls are created before `InitializeComponent` and `Init` because `Init`
        /// configures them, and the header's FlyIn and Close events are routed into `FlyInMode`
        /// changes.
        /// </summary>
        public FlyIn()
        {
            FlyInPanel = new Panel();
            FlyInPanel.SizeChanged += new EventHandler(FlyInPanel_SizeChanged);
            FlyInWindow = new Form();
            this.FlyInKnob = new FlyInKnob();
            
            this.FlyInHeader = new FlyInHeader();
            this.FlyInHeader.FlyIn += new FlyInHeader.FlyInEventHandler(FlyInHeader_FlyIn);
            this.FlyInHeader.Close += new FlyInHeader.CloseEventHandler(FlyInHeader_Close);
            FlyInSplitter = new Splitter();
            mFlyInDivider = new Panel();
            InitializeComponent();
            Init();
            SetFont();
        }

        /// <summary>
        /// Unhooks the click handler and removes the item from the container's drop-down, so the
        /// container menu does not keep an item for a disposed control. Setting `FlyInContainer` to
        /// null afterwards creates nothing, since item creation needs a non-null container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.FlyInKnob != null) this.FlyInKnob.Dispose();
                if (this.FlyInHeader != null) this.FlyInHeader.Dispose();
                if (mnuContext != null)
                {
                    mnuContext.Click -= new EventHandler(mnuContext_Click);
                    if (mFlyInContainer != null) mFlyInContainer.MenuItem.DropDownItems.Remove(mnuContext);
                    mnuContext.Dispose();
                }
                this.FlyInContainer = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.Name = "FlyIn";
            this.Size = new System.Drawing.Size(256, 168);
        }

        /// <summary>
        /// Sets the font to segoe UI 9pt and if that fails sets it to default.
        /// </summary>
        private void SetFont()
        {
            try
            {
                this.Font = new System.Drawing.Font("Segoe UI", 9);
            }
            catch (System.Exception)
            {
                this.Font = System.Drawing.SystemFonts.DefaultFont; // Go with the default font because this has failed for some reason.
            }
        }

        /// <summary>
        /// The panel stays invisible until fly-in mode is entered, and the knob is an 8-pixel strip
        /// down its left edge.
        /// </summary>
        private void Init()
        {
            FlyInPanel.Dock = DockStyle.Top;
            FlyInPanel.Controls.Add(this.FlyInKnob);
            FlyInPanel.Visible = false;

            this.FlyInKnob.Width = 8;
            this.FlyInKnob.Dock = DockStyle.Left;
            this.FlyInKnob.BringToFront();

            this.FlyInKnob.Init(this);

            mFlyInDivider.Height = 1;
            mFlyInDivider.BackColor = System.Drawing.Color.DarkGray;
            FlyInPanel.Controls.Add(mFlyInDivider);
            mFlyInDivider.Dock = DockStyle.Bottom;
            // WinForms docks controls from the back of the z-order first, so the divider takes the
            // bottom edge before any fill control docks.
            mFlyInDivider.SendToBack();

            FlyInSplitter.Dock = DockStyle.Top;

            FlyInWindow.Controls.Add(this.FlyInHeader);
            this.FlyInHeader.Dock = DockStyle.Top;
            FlyInWindow.Text = "";
            // The window has no control box and no taskbar entry; closing and docking back go
            // through the header's events instead.
            FlyInWindow.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            FlyInWindow.ShowInTaskbar = false;
            FlyInWindow.ControlBox = false;
            this.FlyInHeader.Init(FlyInWindow);
        }

        /// <summary>
        /// The menu item's text and enabled state are copied from `Text` and `Closeable` when it is
        /// created; later changes reach it through those setters. No item is made if `IsAvailable`
        /// returns false.
        /// </summary>
        internal FlyInContainer FlyInContainer
        {
            get
            {
                return mFlyInContainer;
            }
            set
            {
                mFlyInContainer = value;

                if (mFlyInContainer != null && mnuContext == null && this.IsAvailable)
                {
                    mnuContext = new ToolStripMenuItem();
                    mnuContext.Click += new EventHandler(mnuContext_Click);
                    mnuContext.Text = this.Text;
                    mnuContext.Enabled = this.Closeable;
                    mFlyInContainer.MenuItem.DropDownItems.Add(mnuContext);
                }
            }
        }

        public virtual FlyInMode FlyInMode
        {
            get
            {
                return mFlyInMode;
            }
            set
            {
                // An unchanged value returns early, so no event fires and `LastFlyInMode` keeps
                // the mode from the previous real change.
                if (mFlyInMode == value) return;

                // Example: switching from FlyIn to Window leaves `LastFlyInMode` as FlyIn.
                LastFlyInMode = mFlyInMode;
                mFlyInMode = value;
                switch (value)
                {
                    case FlyInMode.Hidden:
                        // The control is removed from both hosts, so hiding works whichever one
                        // currently holds it.
                        FlyInPanel.Controls.Remove(this);
                        FlyInWindow.Controls.Remove(this);

                        FlyInWindow.Hide();
                        FlyInPanel.Visible = false;
                        mnuContext.Checked = false;

                        break;
                    case FlyInMode.Window:
                        FlyInPanel.Visible = false;
                        // A WinForms control has a single parent, so adding it here also takes it
                        // out of the panel.
                        FlyInWindow.Controls.Add(this);
                        base.Dock = DockStyle.Fill;
                        // Brought to the front so it docks last and fills only the space left by
                        // the knob and divider.
                        this.BringToFront();
                        FlyInWindow.Show();
                        FlyInWindow.TopMost = AllwaysOnTop;
                        mnuContext.Checked = true;
                        break;
                    case FlyInMode.FlyIn:
                        FlyInWindow.Hide();
                        FlyInPanel.Visible = true;
                        FlyInPanel.Controls.Add(this);
                        base.Dock = DockStyle.Fill;
                        this.BringToFront();
                        // The panel height is reset to `IdealHeight` every time fly-in mode is
                        // entered, discarding any earlier manual height.
                        FlyInPanel.Height = IdealHeight;
                        mnuContext.Checked = true;
                        break;

                }
                RefreshSplitterVisibility();
                mFlyInContainer.RefreshAutoHeight();

                // Subscribers receive null event args.
                if (FlyInModeChanged != null) FlyInModeChanged(this, null);
            }
        }

        public virtual FlyInMode LastFlyInMode
        {
            get
            {
                return mLastFlyInMode;
            }
            protected set
            {
                mLastFlyInMode = value;
            }
        }

        public Int32 FlyInHeight
        {
            get
            {
                return FlyInPanel.Height;
            }
            set
            {
                FlyInPanel.Height = value;
            }
        }

        /// <summary>
        /// With the panel docked Fill, returns its current height. Otherwise returns the lowest
        /// bottom edge among child controls docked None, Top or Bottom; Left, Right and Fill
        /// children are ignored. Example: children at Top 0 with height 30 and at Top 30 with
        /// height 50 give 80, plus 5 because there is more than one control, so 85. With no
        /// qualifying child the base is 20.
        /// </summary>
        public Int32 IdealHeight
        {
            get
            {
                if (FlyInPanel.Dock == DockStyle.Fill) return FlyInPanel.Height;

                Int32 lintHeight = 0;
                foreach (Control lctlControl in this.Controls)
                {
                    switch (lctlControl.Dock)
                    {
                        case DockStyle.None:
                        case DockStyle.Top:
                        case DockStyle.Bottom:
                            if (lctlControl.Top + lctlControl.Height > lintHeight) lintHeight = lctlControl.Top + lctlControl.Height;
                            break;
                    }
                }

                if (lintHeight == 0) lintHeight = 20;
                if (this.Controls.Count > 1) lintHeight += 5;    // Knob just seems a bit close to the top

                return lintHeight;
            }
        }
                
        /// <summary>
        /// Keeps the header caption, the menu item (once it exists) and the knob showing the same
        /// caption.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.FlyInHeader.LabelCaption.Text = value;
                if (mnuContext != null)
                    mnuContext.Text = value;
                this.FlyInKnob.Text = value;
            }
        }

        private void FlyInHeader_FlyIn(object sender, EventArgs e)
        {
            this.FlyInMode = FlyInMode.FlyIn;
        }

        private void FlyInHeader_Close(object sender, EventArgs e)
        {
            this.FlyInMode = FlyInMode.Hidden;
        }

        /// <summary>
        /// Only acts when `AutoSize` is on; the panel height is then always forced back to
        /// `IdealHeight`.
        /// </summary>
        private void FlyInPanel_SizeChanged(object sender, EventArgs e)
        {
            if (this.AutoSize)
            {
                AutoSize = false; // Prevents self-triggering of SizeChanged
                FlyInPanel.Height = IdealHeight;
                AutoSize = true;
            }
        }

        /// <summary>
        /// Toggles between FlyIn and Hidden; in Window mode it only shows the window and raises it,
        /// without changing the mode.
        /// </summary>
        private void mnuContext_Click(object sender, EventArgs e)
        {
            switch (this.FlyInMode)
            {
                case FlyInMode.FlyIn:
                    this.FlyInMode = FlyInMode.Hidden;
                    break;
                case FlyInMode.Hidden:
                    this.FlyInMode = FlyInMode.FlyIn;
                    break;
                case FlyInMode.Window:
                    FlyInWindow.Show();
                    FlyInWindow.BringToFront();
                    break;
            }
        }

        /// <summary>
        /// The setter discards every value; docking is set through `base.Dock` inside the
        /// `FlyInMode` setter.
        /// </summary>
        public override DockStyle Dock
        {
            get
            {
                return base.Dock;
            }

            set
            {
                // Ignoring the user cause we need to control this
            }
        }

        /// <summary>
        /// Hiding the knob is the only side effect of this setting.
        /// </summary>
        public Boolean Dockable
        {
            get
            {
                return mDockable;
            }
            set
            {
                mDockable = value;
                this.FlyInKnob.Visible = value;
            }
        }

        /// <summary>
        /// Stored on the header; the window's TopMost is set from it each time Window mode is
        /// entered.
        /// </summary>
        public Boolean AllwaysOnTop
        {
            get
            {
                return this.FlyInHeader.AlwaysOnTop;
            }
            set
            {
                this.FlyInHeader.AlwaysOnTop = value;
            }
        }

        public Boolean Closeable
        {
            get
            {
                return mCloseable;
            }
            set
            {
                mCloseable = value;
                if (mnuContext != null)
                    mnuContext.Enabled = value;
            }
        }

        /// <summary>
        /// Setting it re-evaluates splitter visibility.
        /// </summary>
        public Boolean Fill
        {
            get
            {
                return mFill;
            }
            set
            {
                mFill = value;
                RefreshSplitterVisibility();
            }
        }

        /// <summary>
        /// `WindowLeft`, `WindowTop`, `WindowHeight` and `WindowWidth` read and write the floating
        /// window's geometry directly, in any mode.
        /// </summary>
        public Int32 WindowLeft
        {
            get
            {
                return FlyInWindow.Left;
            }
            set
            {
                FlyInWindow.Left = value;
            }
        }

        public Int32 WindowTop
        {
            get
            {
                return FlyInWindow.Top;
            }
            set
            {
                FlyInWindow.Top = value;
            }
        }

        public Int32 WindowHeight
        {
            get
            {
                return FlyInWindow.Height;
            }
            set
            {
                FlyInWindow.Height = value;
            }
        }

        public Int32 WindowWidth
        {
            get
            {
                return FlyInWindow.Width;
            }
            set
            {
                FlyInWindow.Width = value;
            }
        }

        /// <summary>
        /// Derived classes can return false so that no container menu item is created.
        /// </summary>
        public virtual Boolean IsAvailable
        {
            get
            {
                return true;
            }
        }

        public Boolean AutoSize
        {
            get
            {
                return mAutoSize;
            }
            set
            {
                mAutoSize = value;
                RefreshSplitterVisibility();
            }
        }

        /// <summary>
        /// The splitter is shown only when `SplitterVisible` is on, `AutoSize` is off and the mode
        /// is FlyIn; in every other case it is hidden.
        /// </summary>
        private void RefreshSplitterVisibility()
        {
            this.FlyInSplitter.Visible = false;

            if (mSplitterVisible && !mAutoSize && this.FlyInMode == FlyInMode.FlyIn)
                this.FlyInSplitter.Visible = true;
        }

        /// <summary>
        /// Empty hook that derived controls can override.
        /// </summary>
        public virtual void UpdateData()
        {
        }

        public Boolean SplitterVisible
        {
            get
            {
                return mSplitterVisible;
            }
            set
            {
                // The splitter is set directly, without the mode and `AutoSize` checks, so a later
                // `RefreshSplitterVisibility` call may hide it again.
                mSplitterVisible = value;
                this.FlyInSplitter.Visible = value;
            }
        }

        /// <summary>
        /// Applies the current theme's colours to the divider line and the floating window
        /// background.
        /// </summary>
        public void SetThemedColor()
        {
            mFlyInDivider.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxSeparatorColor;
            FlyInWindow.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PaletteTabBackgroundColor;
        }
    }
}
