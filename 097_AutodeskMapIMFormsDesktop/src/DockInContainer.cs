/*
 * DockInContainer hosts forms that implement IDockable as tab pages of one TabControl, and DockIns
 * tracks which items are docked. Docking moves an item's hosted control from its form onto a new
 * tab page and hides the form; docking out moves the control back and shows or hides the form.
 * DockOutMarker watches left-button drags on the tab control and raises DockOut when the drag ends
 * far enough away, which the container turns into DockIns.DockOut for the selected tab's item.
 * Each TabPage.Tag holds its IDockable, and DockIns, the marker handler and Selected all find
 * items through that Tag. The owning form's Closed and Activated events are hooked on Load,
 * because ParentForm is unknown during construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// DockIn Container is a powerful control to help user to organize dockable items.
    /// </summary>
    /// <remarks>To use this class, add a DockIn Container to a form and call DockIns.DockIn
    /// to add a dockable form to the container.
    /// </remarks>
    public class DockInContainer : UserControl
    {


        #region Constructors and Destructor

        /// <summary>
        /// DockIns is created first, and InitializeComponent must run before Init, because the
        /// marker attaches its mouse handlers to ParentTabControl, which is null until then.
        /// </summary>
        public DockInContainer() : base()
        {
            mDockIns = new DockIns(this);
            this.Load += DockInContainer_Load;
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Overrides dispose to clean up the component list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaching these handlers removes the parent form's references to this control, and
            // disposing the marker unsubscribes its mouse handlers from the tab control.
            if (disposing)
            {
                if (mDockOutMarker != null)
                {
                    mDockOutMarker.Dispose();
                }
                if (this.ParentForm != null)
                {
                    this.ParentForm.Closed -= ParentFormClosed;
                    this.ParentForm.Activated -= ParentFormActivated;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required by the Windows Form Designer
        /// </summary>
        private IContainer components;		

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.ParentTabControl = new TabControl();
            this.ParentTabControl.SelectedIndexChanged += ParentTabControl_SelectedIndexChanged;
            this.PanelOutter = new Panel();
            this.LabelFiller = new Label();
            this.PanelOutter.SuspendLayout();
            this.SuspendLayout();
            //
            //ParentTabControl
            //
            this.ParentTabControl.Alignment = TabAlignment.Bottom;
            this.ParentTabControl.Dock = DockStyle.Fill;
            this.ParentTabControl.Location = new Point(0, 0);
            this.ParentTabControl.Multiline = true;
            this.ParentTabControl.Name = "ParentTabControl";
            this.ParentTabControl.SelectedIndex = 0;
            this.ParentTabControl.Size = new Size(600, 424);
            this.ParentTabControl.TabIndex = 1;
            //
            //PanelOutter
            //
            this.PanelOutter.Controls.Add(this.LabelFiller);
            this.PanelOutter.Controls.Add(this.ParentTabControl);
            this.PanelOutter.Dock = DockStyle.Fill;
            this.PanelOutter.Location = new Point(0, 0);
            this.PanelOutter.Name = "PanelOutter";
            this.PanelOutter.Size = new Size(600, 424);
            this.PanelOutter.TabIndex = 2;
            //
            //LabelFiller
            //
            this.LabelFiller.Dock = DockStyle.Top;
            this.LabelFiller.Location = new Point(0, 0);
            this.LabelFiller.Name = "LabelFiller";
            this.LabelFiller.Size = new Size(600, 16);
            this.LabelFiller.TabIndex = 2;
            this.LabelFiller.Visible = false;
            //
            //DockInContainer
            //
            this.Controls.Add(this.PanelOutter);
            this.Name = "DockInContainer";
            this.Size = new Size(600, 424);
            this.PanelOutter.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// These are internal so DockIns can add, remove and select pages on ParentTabControl
        /// directly.
        /// </summary>
        internal TabControl ParentTabControl;
        internal Panel PanelOutter;
        internal Label LabelFiller;
        #endregion

        #region Public Properties
        private bool mShowTabs = true;

        private bool mAllowDockOut = true;
        #endregion

        private DockIns mDockIns;


        private DockOutMarker mDockOutMarker;

        /// <summary>
        /// When true, DockIn orders pages by each item's first-docking position in DockIns' sort
        /// list rather than appending them.
        /// </summary>
        private bool mAutoPageOrder;

        /// <summary>
        /// DockIns.DockIn sets this while it rearranges pages, so SelectedIndexChanged neither
        /// raises TabPageChanged nor activates an item partway through an insert.
        /// </summary>
        private bool mDisableEvents;
        /// <summary>
        /// All three events are raised with null EventArgs.
        /// </summary>
        public event System.EventHandler AllDockinItemsRemoved;
        public event System.EventHandler FirstDockinItemAdded;
        public event System.EventHandler TabPageChanged;
        #region "Events and Properties"
        internal bool DisableEvents
        {
            get { return mDisableEvents; }
            set { mDisableEvents = value; }
        }

        /// <summary>
        /// If the control is not yet inside a form, ParentForm is null and no form events are
        /// hooked.
        /// </summary>
        private void DockInContainer_Load(object sender, System.EventArgs e)
        {
            var ContainerForm = this.ParentForm;
            if ((ContainerForm != null))
            {
                ContainerForm.Closed += ParentFormClosed;
                ContainerForm.Activated += ParentFormActivated;
            }
        }

        internal void Init()
        {
            // The tab control is passed as both the drag source and the size source, so the drag
            // frame takes the tab control's size; the current AllowDockOut is copied across.
            mDockOutMarker = new DockOutMarker(this.ParentTabControl, this.ParentTabControl);
            mDockOutMarker.DockOut += mDockOutMarker_DockOut;
            mDockOutMarker.AllowDockOut = this.AllowDockOut;
        }

        /// <summary>
        /// Closing the owning form closes every docked item, and each one receives OnDockInClosed.
        /// </summary>
        private void ParentFormClosed(object sender, System.EventArgs e)
        {
            DockIns.CloseAll();
        }

        /// <summary>
        /// Activating the owning form passes the activation on to whichever docked item is
        /// currently selected.
        /// </summary>
        private void ParentFormActivated(object sender, System.EventArgs e)
        {
            if ((DockIns.Count > 0) && (DockIns.Selected != null))
            {
                DockIns.Selected.OnDockInActivated();
            }
        }

        internal void OnAllDockinItemsRemoved()
        {
            if (AllDockinItemsRemoved != null)
            {
                AllDockinItemsRemoved(this, null);
            }
        }

        internal void OnFirstDockinItemAdded()
        {
            if (FirstDockinItemAdded != null)
            {
                FirstDockinItemAdded(this, null);
            }
        }
        #endregion

        #region "Properties"
        public TabAlignment Alignment
        {
            get { return this.ParentTabControl.Alignment; }
            // While tabs are hidden, any value is ignored and Top is forced, matching the layout
            // ShowTabs sets up.
            set
            {
                if (this.ShowTabs)
                {
                    this.ParentTabControl.Alignment = value;
                }
                else
                {
                    this.ParentTabControl.Alignment = TabAlignment.Top;
                }
            }
        }


        public bool AllowDockOut
        {
            get { return mAllowDockOut; }
            // The value is stored and forwarded to the marker, which checks it on every mouse
            // event.
            set
            {
                mAllowDockOut = value;
                if ((mDockOutMarker != null))
                {
                    mDockOutMarker.AllowDockOut = value;
                }
            }
        }


        public bool ShowTabs
        {
            get { return mShowTabs; }
            // Hiding tabs keeps the pages but shrinks the tab strip to 1 pixel high, using flat
            // buttons at the top, with a 5-pixel filler label shown above it. Showing tabs
            // restores an 18-pixel strip with normal appearance.
            set
            {
                mShowTabs = value;
                if (value)
                {
                    this.LabelFiller.Visible = false;
                    this.ParentTabControl.ItemSize = new System.Drawing.Size(0, 18);
                    this.ParentTabControl.Appearance = TabAppearance.Normal;
                }
                else
                {
                    this.LabelFiller.Visible = true;
                    this.LabelFiller.Height = 5;
                    this.ParentTabControl.ItemSize = new System.Drawing.Size(0, 1);
                    this.ParentTabControl.Alignment = TabAlignment.Top;
                    this.ParentTabControl.Appearance = TabAppearance.FlatButtons;
                }
            }
        }

        [Browsable(false)]
        public DockIns DockIns
        {
            get { return mDockIns; }
        }

        public BorderStyle BorderStyle
        {
            get { return this.PanelOutter.BorderStyle; }
            set { this.PanelOutter.BorderStyle = value; }
        }

        public bool AutoPageOrder
        {
            get { return mAutoPageOrder; }
            // Changes are silently ignored once any item is docked, because the ordering in DockIn
            // assumes the existing pages are already in sort order.
            set
            {
                if (DockIns.Count == 0)
                {
                    mAutoPageOrder = value;
                }
            }
        }
        #endregion

        #region "Private UI Handlers"

        /// <summary>
        /// The tab Tag gives the IDockable; DockOut simply returns if that item is not in this
        /// container.
        /// </summary>
        private void mDockOutMarker_DockOut(object sender, System.EventArgs e)
        {
            IDockable dockin = (IDockable)ParentTabControl.SelectedTab.Tag;
            DockIns.DockOut(dockin);
        }

        private void ParentTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DisableEvents)
                return;

            if (TabPageChanged != null)
            {
                TabPageChanged(this, null);
            }

            if ((DockIns.Count > 0) && (DockIns.Selected != null))
            {
                DockIns.Selected.OnDockInActivated();
            }
        }
        #endregion

    }

    /// <summary>
    /// mItems holds the currently docked items in docking order. mSortItems records every item ever
    /// docked here, in first-dock order, and is never shrunk; it ranks pages when AutoPageOrder is
    /// on.
    /// </summary>
    public class DockIns : IEnumerable
    {
        private DockInContainer mParent;
        private List<IDockable> mItems= new List<IDockable>();
        private List<IDockable> mSortItems= new List<IDockable>();

        internal DockIns(DockInContainer parent)
        {
            mParent = parent;
        }


        /// <summary>
        /// The List indexer throws ArgumentOutOfRangeException for an index outside 0..Count-1.
        /// </summary>
        public IDockable Item(int index)
        {
            return mItems[index];
        }

        public bool Contains(IDockable item)
        {
            return mItems.Contains(item);
        }

        /// <summary>
        /// A copy is taken first, because Close removes items from mItems and changing it inside
        /// its own foreach would throw InvalidOperationException.
        /// </summary>
        public void CloseAll()
        {
            List<IDockable> tempItems=new List<IDockable>();
            foreach (IDockable item in mItems)
            {
                tempItems.Add(item);
            }
            foreach (IDockable item in tempItems)
                Close(item);
        }

        /// <summary>
        /// The list is copied for the same reason as in CloseAll; each item's form is made visible
        /// again.
        /// </summary>
        public void DockOutAll()
        {
            List<IDockable> tempItems = new List<IDockable>();
            IDockable tempItem;
            foreach (IDockable item in mItems)
            {
                tempItem = item;
                tempItems.Add(tempItem);
            }
            foreach (IDockable item in tempItems)
            {
                tempItem = item;
                DockOut(tempItem);
            }
        }

        /// <summary>
        /// The item is docked out with its form kept hidden, and only then told to close.
        /// </summary>
        public void Close(IDockable item)
        {
            DockOut(item, false);
            item.OnDockInClosed();
        }

        public void DockOut(IDockable item)
        {
            DockOut(item, true);
        }

        /// <summary>
        /// This does nothing if the item is not docked here or no page carries it.
        /// AllDockinItemsRemoved fires before the control is returned to its form.
        /// </summary>
        public void DockOut(IDockable item, bool isVisible)
        {
            if (!mItems.Contains(item))
                return;

            TabPage page = null;
            // The match compares the Tag with the item by reference.
            foreach (TabPage tempLoopVar_page in mParent.ParentTabControl.TabPages)
            {
                if ((tempLoopVar_page.Tag == item))
                {
                    page = tempLoopVar_page;
                    break;
                }
            }
            if (page == null)
                return;

            mParent.ParentTabControl.TabPages.Remove(page);
            mItems.Remove(item);

            if ((mItems.Count == 0))
            {
                mParent.OnAllDockinItemsRemoved();
            }

            // Show it again
            item.DockInForm.Controls.Add(item.DockInControl);
            item.DockInForm.Visible = isVisible;
            item.OnDockOut();
        }

        /// <summary>
        /// The getter returns null when nothing is docked or no tab is selected; otherwise it
        /// returns the selected tab's Tag.
        /// </summary>
        public IDockable Selected
        {
            get
            {
                IDockable item = null;
                if ((this.Count == 0))
                {
                    item = null;
                }
                else if ((mParent.ParentTabControl.SelectedTab == null))
                {
                    item = null;
                }
                else
                {
                    item = (IDockable)mParent.ParentTabControl.SelectedTab.Tag;
                }
                return item;
            }
            // The setter selects the first page tagged with the value, and leaves the selection
            // unchanged if no page matches.
            set
            {
                    foreach (TabPage page in mParent.ParentTabControl.TabPages)
                {
                    if ((page.Tag == value))
                    {
                        mParent.ParentTabControl.SelectedTab = page;
                        break;
                    }
                }
            }
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public void DockIn(IDockable item)
        {
            // An empty caption makes the page take the form's Text.
            DockIn(item, "");
        }

        public void DockIn(IDockable item, string caption)
        {
            // Docking an item that is already docked here is a no-op.
            if (mItems.Contains(item))
            {
                return;
            }

            // Only the first docking is recorded, so a later re-dock keeps its original rank.
            if (!mSortItems.Contains(item))
                mSortItems.Add(item);

            //' Already docked somewhere. remove it away...
            if ((!(item.DockInContainer == null)) && (item.DockInContainer.IsDisposed == false) && (!(item.DockInContainer == mParent)))
            {
                // An item still docked in another live container is docked out there first. That
                // makes its form visible, until it is hidden again near the end of this method.
                item.DockInContainer.DockIns.DockOut(item);
            }

            item.DockInContainer = mParent;

            TabPage page = new TabPage();

             //  'Add page
            if (string.IsNullOrEmpty(caption))
            {
                page.Text = item.DockInForm.Text;
            }
            else
            {
                page.Text = caption;
            }
            // The Tag is what links this page back to its item for DockOut, Selected and the
            // marker handler.
            page.Tag = item;
            // Adding the control to the page reparents it, which removes it from the form's
            // Controls.
            page.Controls.Add(item.DockInControl);
            item.DockInControl.Dock = DockStyle.Fill;

            mParent.DisableEvents = true;
            if (mParent.AutoPageOrder)
            {
                int index = 0;
                int j = 0;
                int oldindex = 0;
                List<TabPage> oldtabitems = new List<TabPage>();

                // The loop walks pages from the end and collects those ranked after the new item,
                // stopping at the first one ranked before it. For example, with sort order A,B,C,D
                // and pages A,C,D, docking B collects D and then C, and stops at A. D and C are
                // removed, B is added, and C and D are re-added in that order, giving A,B,C,D. The
                // pages are indexed by mItems.Count, which relies on one page per item.
                index = mSortItems.IndexOf(item);
                for (j = mItems.Count - 1; j >= 0; j += -1)
                {
                    oldindex = mSortItems.IndexOf((IDockable)mParent.ParentTabControl.TabPages[j].Tag);
                    if (index < oldindex)
                    {
                        TabPage oldtabitem = mParent.ParentTabControl.TabPages[j];
                        oldtabitems.Add(oldtabitem);
                    }
                    else
                    {
                        break;
                    }
                }
                foreach (TabPage temp in oldtabitems)
                {
                    mParent.ParentTabControl.TabPages.Remove(temp);
                }
                mParent.ParentTabControl.TabPages.Add(page);
                for (j = oldtabitems.Count - 1; j >= 0; j += -1)
                {
                    mParent.ParentTabControl.TabPages.Add(oldtabitems[j]);
                }
            }
            else
            {
                mParent.ParentTabControl.TabPages.Add(page);
            }
            mItems.Add(item);
            // Events are still disabled, so selecting the new page raises no TabPageChanged and
            // activates nothing.
            mParent.ParentTabControl.SelectedTab = page;
            mParent.DisableEvents = false;
            // The first item is activated explicitly, because the selection change that would
            // normally do this was suppressed; later items receive no activation call here.
            if (mItems.Count == 1)
            {
                mParent.OnFirstDockinItemAdded();
                item.OnDockInActivated();
            }

            // The form is hidden because its control now lives on the tab page.
            item.DockInForm.Visible = false;
            item.OnDockIn();
        }

        public IEnumerator GetEnumerator()
        {
            // This enumerates the live list, so docking in or out during a foreach throws.
            return mItems.GetEnumerator();
        }
    }

            /// <summary>
    /// This is the interface for converting forms to be dockin Forms
    /// </summary>
    public interface IDockable
    {
                    /// <summary>
            /// Returns the dockin container 
            /// </summary>
            /// <value>DockInContainer class</value>
            /// <returns>DockInContainer class</returns>
            DockInContainer DockInContainer
            {
                get;
                set;
            }
            /// <summary>
            /// Returns the hosted control
            /// </summary>
            /// <value>Control Object</value>
            /// <returns>Control Object</returns>
            Control DockInControl
            {
                get;
                set;
            }
            /// <summary>
            /// Returns the Dockable form
            /// </summary>
            /// <value>Form Object</value>
            /// <returns>Form Object</returns>
            Form DockInForm
            {
                get;
            }


            /// <summary>
            /// DockIns calls OnDockIn after hosting and OnDockOut after returning the control. It
            /// calls OnDockInClosed after a hidden dock out, and OnDockInActivated on selection
            /// changes, on parent form activation and on the first dock.
            /// </summary>
            void OnDockIn();
            void OnDockOut();
            void OnDockInClosed();
            void OnDockInActivated();
    }

        /// <summary>
    /// Mark the downstream control to be the Marker of Dragging
    /// </summary>
    public class DockOutMarker : IDisposable
    {
        /// <summary>
        /// mRect is drawn in screen coordinates with reversible drawing, so drawing the same
        /// rectangle a second time erases it; every draw is paired with a later one at the same
        /// place.
        /// </summary>
        Rectangle mRect;
        bool mMouseDown;

        /// <summary>
        /// mOldLocation is the screen origin when the button was pressed; mMouseX and mMouseY are
        /// the client coordinates of the press.
        /// </summary>
        Point mOldLocation;
        int mMouseX, mMouseY;
        Control mControl;
        Control mSizeControl;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dragControl">Specify drag control</param>
        /// <param name="sizeControl">Downstream control</param>
        public DockOutMarker(Control dragControl, Control sizeControl)
        {
            this.mControl = dragControl;
            this.mSizeControl = sizeControl;
            this.mControl.MouseDown += new System.Windows.Forms.MouseEventHandler(MouseDown);
            this.mControl.MouseUp += new System.Windows.Forms.MouseEventHandler(MouseUp);
            this.mControl.MouseMove += new System.Windows.Forms.MouseEventHandler(MouseMove);
        }

        private bool mAllowDockOut = true;
        /// <summary>
        /// Specify or return the Marker
        /// </summary>
        public bool AllowDockOut
        {
            get { return mAllowDockOut; }
            set { mAllowDockOut = value; }
        }
        /// <summary>
        /// Provides the marker for drag
        /// </summary>
        public event System.EventHandler DockOut;

        void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!AllowDockOut)
                return;

            if (e.Button != MouseButtons.Left)
                return;
            mMouseDown = true;
            mMouseX = e.X;
            mMouseY = e.Y;
            // e.X - mMouseX is zero here, so both points are the control's client origin in screen
            // coordinates. The zero-size frame gives the first erase in MouseMove or MouseUp
            // something to pair with.
            mRect.Location = mControl.PointToScreen(new System.Drawing.Point(e.X - mMouseX, e.Y - mMouseY));
            mOldLocation = mControl.PointToScreen(new System.Drawing.Point(e.X - mMouseX, e.Y - mMouseY));
            mRect.Width = 0;
            mRect.Height = 0;
            ControlPaint.DrawReversibleFrame(mRect, Color.DarkGray, FrameStyle.Thick);
        }

        void MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!AllowDockOut)
                return;
            if (!mMouseDown)
                return;
            mMouseDown = false;
            ControlPaint.DrawReversibleFrame(mRect, Color.DarkGray, FrameStyle.Thick);
            // A DockOut is raised if the frame ended more than 50 pixels from the start on either
            // axis. For example, a start Left of 100 and a final Left of 160 gives 60 and fires
            // the event. If the mouse never moved more than 2 pixels, the frame stays at the start
            // and nothing fires.
            if ((Math.Abs(mRect.Left - mOldLocation.X) > 50) | (Math.Abs(mRect.Top - mOldLocation.Y) > 50))
            {
                //DockOut window
                if (DockOut != null)
                    DockOut(this, null);
            }

            mRect.Width = 0;
            mRect.Height = 0;
        }

        void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!AllowDockOut)
                return;
            if (mMouseDown)
            {
                // The distance is measured from the press point, not the last move, so once the
                // drag exceeds 2 pixels every later move redraws the frame. The old frame is
                // erased, then the frame is moved by the drag offset, shifted by the control's
                // Left and Top, and sized to mSizeControl.
                if ((Math.Abs(mMouseX - e.X) > 2) | (Math.Abs(mMouseY - e.Y) > 2))
                {
                    ControlPaint.DrawReversibleFrame(mRect, Color.DarkGray, FrameStyle.Thick); //draw rect 
                    mRect.Location = mControl.PointToScreen(new System.Drawing.Point(e.X - mMouseX + mControl.Left, e.Y - mMouseY + mControl.Top));
                    mRect.Width = mSizeControl.Width;
                    mRect.Height = mSizeControl.Height;
                    ControlPaint.DrawReversibleFrame(mRect, Color.DarkGray, FrameStyle.Thick); //draw rect 
                }
            }
        }

        bool mDisposedValue = false;// To detect redundant calls

        /// <summary>
        /// Clean up resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reclaim Object
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Removing freshly created delegates works because delegate equality compares target
            // and method. The flag is set even when disposing is false.
            if (!mDisposedValue)
            {
                if (disposing)
                {
                    if (mControl != null)
                    {
                        mControl.MouseDown -= new System.Windows.Forms.MouseEventHandler(MouseDown);
                        mControl.MouseUp -= new System.Windows.Forms.MouseEventHandler(MouseUp);
                        mControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(MouseMove);
                    }
                    mControl = null;
                    mSizeControl = null;
                }
            }
            mDisposedValue = true;
        }
    }
}
