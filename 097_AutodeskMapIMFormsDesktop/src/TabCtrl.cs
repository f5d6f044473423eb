/*
 * Provides a tab control whose page contents live outside the WinForms TabControl. TabControl1 is
 * docked at the top and used only for its header strip. Panel1, docked at the bottom, is sized in
 * Refresh to cover everything below the headers, and its PanelHost holds the selected TabCtrlPage.
 * TabCtrlPages owns the pages and mirrors each visible page's own header TabPage into TabControl1.
 * Clicking a header maps back to its page through ActivateTab. Changing a page's Visible flag
 * rebuilds the headers through RefreshTabHeaders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// Custom tab control
    /// </summary>
    /// <remarks>
    /// Uses an embedded TabControl for the tab headers to manage a custom TabPage collection.
    /// </remarks>
    public class TabCtrl : UserControl
    {
        private TabCtrlPages mTabPages;
        /// <summary>
        /// This is the page currently placed in PanelHost. It is null when nothing is selected or
        /// when a hidden page was assigned.
        /// </summary>
        private TabCtrlPage mSelectedTab;

        public TabCtrl()
        {
            InitializeComponent();
            // Created after InitializeComponent so that the collection can reach TabControl1
            // through WinTabControl.
            mTabPages = new TabCtrlPages(this);
            SizeChanged += TabControl_SizeChanged;
        }

        public TabCtrlPages TabPages
        {
            get { return mTabPages; }
        }

        /// <summary>
        /// Draws a one-pixel frame around Panel1, light on the left and dark on the right and
        /// bottom. Right and Bottom are exclusive, hence the -1.
        /// </summary>
        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rc = Panel1.ClientRectangle;

            Point pt1 = new Point(rc.Left, rc.Top);
            Point pt2 = new Point(rc.Right - 1, rc.Top);
            Point pt3 = new Point(rc.Left, rc.Bottom - 1);
            Point pt4 = new Point(rc.Right - 1, rc.Bottom - 1);
            Pen penLight = Pens.White;
            Pen penDark = Pens.Black;
            // The top edge is drawn only when the headers are hidden, because otherwise the header
            // strip sits directly above it.
            if (TabControl1.Visible == false)
            {
                g.DrawLine(penLight, pt1, pt2);
            }

            g.DrawLine(penLight, pt1, pt3);
            g.DrawLine(penDark, pt2, pt4);
            g.DrawLine(penDark, pt3, pt4);
        }

        private void TabControl_SizeChanged(object sender, System.EventArgs e)
        {
            Refresh();
        }

        internal TabControl WinTabControl
        {
            get { return TabControl1; }
        }

        /// <summary>
        /// Refreshes the display
        /// </summary>
        public override void Refresh()
        {
            // The header height is TabControl1's height minus its page area. For example, 75 - 49
            // = 26 for the header, so a control 305 high gives Panel1 a height of 279. Panel1's
            // top edge then sits right under the headers and covers the TabControl's own page
            // area.
            if (this.TabControl1.Visible && WinTabControl.TabPages.Count > 0)
            {
                int winTabHeaderHeight = 0;
                if (TabControl1.SelectedTab == null)
                {
                    // With no selected header, Panel1 takes the full height.
                    winTabHeaderHeight = 0;
                }
                else
                {
                    winTabHeaderHeight = TabControl1.Height - TabControl1.SelectedTab.Height;
                }
                Panel1.Height = this.Height - winTabHeaderHeight;
            }
            else
            {
                // Headers are hidden or there are none, so the content panel fills the whole
                // control.
                Panel1.Height = this.Height;
            }
            Panel1.Refresh();
            base.Refresh();
        }

        /// <summary>
        /// Gets or sets whether the tabs headers are shown
        /// </summary>
        public bool ShowHead
        {
            get { return TabControl1.Visible;}
            set
            {
                // Hiding the headers also changes Panel1's height and its top border, through
                // Refresh and Panel1_Paint.
                this.TabControl1.Visible = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the selected tab page
        /// </summary>
        public TabCtrlPage SelectedTab
        {
            get { return mSelectedTab; }
            set
            {
                mSelectedTab = value;
                // PanelHost holds at most one page, so the previous page is removed before the new
                // one is added.
                PanelHost.Controls.Clear();
                if (mSelectedTab != null)
                {
                    if (mSelectedTab.Visible)
                    {
                        PanelHost.Controls.Add(mSelectedTab);
                        mSelectedTab.Dock = DockStyle.Fill;
                        // This raises TabControl1_SelectedIndexChanged, which re-enters this
                        // setter with the same page. The second assignment of the same header does
                        // not change the index, so the recursion stops there.
                        WinTabControl.SelectedTab = mSelectedTab.WinTabPage;
                    }
                    else
                    {
                        // A hidden page cannot be shown, so the selection becomes null instead.
                        mSelectedTab = null;
                    }
                }
                // Raised on every assignment, including null or an unchanged page.
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, null);
                }
            }
        }

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            // Returns -1 when nothing is selected.
            get { return TabPages.IndexOf(SelectedTab); }
            set
            {
                // Values out of range are ignored. The index counts hidden pages too, so choosing
                // a hidden page leaves the selection null.
                if (value >= 0 && value < TabPages.Count)
                {
                    SelectedTab = TabPages.Item(value);
                }
            }
        }

        public bool Multiline
        {
            get { return WinTabControl.Multiline; }
            set { WinTabControl.Multiline = value; }
        }

        /// <summary>
        /// PanelHost is inset by one pixel on each side so that the frame drawn in Panel1_Paint
        /// stays visible.
        /// </summary>
        private void Panel1_SizeChanged(object sender, EventArgs e)
        {
            PanelHost.Top = 1;
            PanelHost.Left = 1;
            PanelHost.Width = Panel1.Width - 2;
            PanelHost.Height = Panel1.Height - 2;
        }

        private void TabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs when the user clicks a header; it also runs when code changes TabControl1's
            // selection.
            ActivateTab(WinTabControl.SelectedTab);
        }

        /// <summary>
        /// Finds the page that owns the given header. A null or unknown header matches no page and
        /// leaves the selection unchanged.
        /// </summary>
        private void ActivateTab(TabPage winTabPage)
        {
            TabCtrlPage tabPage = null;
            foreach (TabCtrlPage tabPageOn in TabPages)
            {
                tabPage = tabPageOn;
                if (tabPage.WinTabPage == winTabPage)
                {
                    SelectedTab = tabPage;
                }
            }
        }

        /// <summary>
        /// Rebuilds the header strip from the visible pages, in collection order. It keeps the
        /// previous selection if that page is still visible; otherwise it selects the first visible
        /// page, or null when none is visible.
        /// </summary>
        internal void RefreshTabHeaders()
        {
            // Saved before the headers are cleared, because clearing may change SelectedTab
            // through ActivateTab.
            var activeTab = SelectedTab;
            WinTabControl.TabPages.Clear();
            foreach (TabCtrlPage tabPageOn in TabPages)
            {
                TabCtrlPage tabPage = tabPageOn;
                //Set up the TabControl's TabPage items to mirror the TabCtrlPage items
                //which are visible
                if (tabPage.Visible)
                {
                    WinTabControl.TabPages.Add(tabPage.WinTabPage);
                }
            }

            if (activeTab != null)
            {
                if (activeTab.Visible)
                {
                    SelectedTab = activeTab;
                }
                else
                {
                    ActivateFirstVisibleTabPage();
                }
            }
            else
            {
                ActivateFirstVisibleTabPage();
            }
            Refresh();
        }

        /// <summary>
        /// Ends with SelectedTab null when no page is visible.
        /// </summary>
        private void ActivateFirstVisibleTabPage()
        {
            //If there is a visible item, activate the first one
            SelectedTab = null;
            TabCtrlPage tabPage = null;
            foreach (TabCtrlPage tabPageOn in TabPages)
            {
                tabPage = tabPageOn;
                if (tabPage.Visible)
                {
                    //First visible tabpage
                    SelectedTab = tabPage;
                    return;
                }
            }
        }

        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Panel1 = new System.Windows.Forms.Panel();
            PanelHost = new System.Windows.Forms.Panel();
            TabControl1 = new System.Windows.Forms.TabControl();
            Panel1.Paint += new System.Windows.Forms.PaintEventHandler(Panel1_Paint);
            Panel1.SizeChanged += new System.EventHandler(Panel1_SizeChanged);
            Panel1.SuspendLayout();
            SuspendLayout();
            //
            //Panel1
            //
            Panel1.Controls.Add(PanelHost);
            Panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            Panel1.Location = new System.Drawing.Point(0, 189);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(471, 116);
            Panel1.TabIndex = 0;
            //
            //PanelHost
            //
            PanelHost.BackColor = System.Drawing.SystemColors.Control;
            PanelHost.Location = new System.Drawing.Point(12, 13);
            PanelHost.Name = "PanelHost";
            PanelHost.Size = new System.Drawing.Size(428, 62);
            PanelHost.TabIndex = 0;
            //
            //TabControl1
            //
            TabControl1.SelectedIndexChanged += new System.EventHandler(TabControl1_SelectedIndexChanged);
            TabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            TabControl1.Location = new System.Drawing.Point(0, 0);
            TabControl1.Name = "TabControl1";
            TabControl1.Size = new System.Drawing.Size(471, 75);
            TabControl1.SelectedIndex = 0;
            TabControl1.TabIndex = 1;
            //
            //TabCtrl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(Panel1);
            Controls.Add(TabControl1);
            Name = "TabCtrl";
            Size = new System.Drawing.Size(471, 305);
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.TabControl TabControl1;
        internal System.Windows.Forms.Panel PanelHost;
    }

    /// <summary>
    /// The content of one tab, paired with its own header TabPage. The constructor is internal, so
    /// pages come only from TabCtrlPages.Add.
    /// </summary>
    public class TabCtrlPage : UserControl
    {
        private TabCtrl mTabControl;
        /// <summary>
        /// This is a separate flag that decides whether the page has a header. It does not change
        /// Control.Visible, which ControlVisible exposes.
        /// </summary>
        private bool mVisible = true;
        private TabPage mWinTabPage = new TabPage();
        private System.ComponentModel.IContainer components;

        internal TabCtrlPage(TabCtrl tabControl)
        {
            mTabControl = tabControl;
            InitializeComponent();
        }
        internal TabPage WinTabPage
        {
            get { return mWinTabPage; }
        }

        /// <summary>
        /// Hides the inherited Visible property. Only an actual change rebuilds the headers, so
        /// setting the same value again costs nothing.
        /// </summary>
        public bool Visible
        {
            get { return mVisible;}
            set
            {
                bool oldVisible = false;
                oldVisible = mVisible;
                mVisible = value;
                if (oldVisible != mVisible)
                {
                    mTabControl.RefreshTabHeaders();
                }
            }
        }

        internal bool ControlVisible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        /// <summary>
        /// Stored on the header TabPage, so the title shows on the tab strip.
        /// </summary>
        public override string Text
        {
            get { return mWinTabPage.Text; }
            set { mWinTabPage.Text = value; }
        }
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            SuspendLayout();
            //
            //TabPage
            //
            AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Name = "TabPage";
            ResumeLayout(false);
        }
    }

    /// <summary>
    /// Ordered list of pages that belong to one TabCtrl. The list order is also the header order.
    /// </summary>
    public class TabCtrlPages : IEnumerable
    {
        private TabCtrl mTabControl;

        internal TabCtrlPages(TabCtrl tabControl)
        {
            mTabControl = tabControl;
        }

        /// <summary>
        /// A new page always starts visible, so its header is always added here. The first page
        /// added while nothing is selected becomes the selected tab.
        /// </summary>
        public TabCtrlPage Add()
        {
            var newPage = new TabCtrlPage(mTabControl);
            mItems.Add(newPage);
            if (newPage.Visible)
            {
                //Must mirror the TabPage
                mTabControl.WinTabControl.TabPages.Add(newPage.WinTabPage);
                // Refresh runs before the selection is set, so Panel1 is resized for the new
                // header strip.
                mTabControl.Refresh();
                //First visible item sets the selected tab
                if (mTabControl.SelectedTab == null)
                {
                    mTabControl.SelectedTab = newPage;
                }
            }
            return newPage;
        }

        public int IndexOf(TabCtrlPage tabPage)
        {
            return mItems.IndexOf(tabPage);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// An invalid index throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public TabCtrlPage Item(int index)
        {
            return mItems[index];
        }

        /// <summary>
        /// Clearing the selection first empties PanelHost and raises SelectedIndexChanged. After
        /// that, the headers are removed.
        /// </summary>
        public void Clear()
        {
            mItems.Clear();
            mTabControl.SelectedTab = null;
            mTabControl.WinTabControl.TabPages.Clear();
        }

        #region Internal Members
        private List<TabCtrlPage> mItems = new List<TabCtrlPage>();
        #endregion

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
