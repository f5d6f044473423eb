/*
 * Extends TabControl with a companion button strip and keeps a list of pages ordered by how
 * recently each was selected. The strip holds a close picture and a scroll bar used as left/right
 * arrows, and it is not a child of the tab control. Once a parent is set, the strip is added to
 * the parent's controls over the top-right corner and brought to front, and Resize keeps it
 * aligned there. Close clicks are raised again as CloseButtonClick with the tab control as sender.
 * Removing a page selects the most recently shown page that remains.
 */
namespace Autodesk.Gis.Forms
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.ComponentModel;

    // A CustomTabControl is a special TabControl with a close button and left/right buttons

    [ToolboxItem(false)]
    public class CustomTabControl : TabControl
    {
        private CustomTabControlButtons customTabControlButtons;
        /// <summary>
        /// Tab pages ordered newest-selected first, kept up to date by the Added, Removed and
        /// Selected handlers.
        /// </summary>
        private List<TabPage> recentPages;
        /// <summary>
        /// Scroll bar value at the previous Scroll event; only the direction of the change is used.
        /// </summary>
        private int lastScrollValue;

        [Description("Occurs when the Close button is clicked.")]
        public event EventHandler CloseButtonClick;

        // The tab pages, ordered by their recency in display history
        [Browsable(false)]
        public List<TabPage> RecentTabPages { get { return new List<TabPage>(recentPages); } }

        // Construct a CustomTabControl
        public CustomTabControl()
        {
            this.InitializeComponent();
            this.customTabControlButtons.CloseButton.Click += new EventHandler(this.buttonClose_Click);
            this.customTabControlButtons.LeftRightButtons.Scroll += new ScrollEventHandler(this.LeftRightButtons_Scroll);
            // The scroll bar and the remembered value both start at 0, so the first step is
            // compared against 0.
            this.lastScrollValue = this.customTabControlButtons.LeftRightButtons.Value = 0;
            this.recentPages = new List<TabPage>();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomTabControl));
            this.customTabControlButtons = new CustomTabControlButtons();
            this.SuspendLayout();
            resources.ApplyResources(this.customTabControlButtons, "customTabControlButtons");
            this.customTabControlButtons.Name = "customTabControlButtons";
            this.Selected += new TabControlEventHandler(this.CustomTabControl_Selected);
            this.ControlRemoved += new ControlEventHandler(this.CustomTabControl_ControlRemoved);
            this.ControlAdded += new ControlEventHandler(this.CustomTabControl_ControlAdded);
            this.Resize += new EventHandler(this.CustomTabControl_Resize);
            this.ParentChanged += new EventHandler(this.CustomTabControl_ParentChanged);
            this.ResumeLayout(false);
        }

        // Called when the CustomTabControl has moved to a new parent,
        // which occurs when the CustomTabControl is added to the parent's Controls collection
        private void CustomTabControl_ParentChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                // Aligns the strip's right edge with the control's, but never left of the
                // control's left edge when the control is narrower. Location is in parent
                // coordinates, which is why the strip joins the parent's Controls.
                var newX = Math.Max(this.Location.X, this.Location.X + this.Size.Width - this.customTabControlButtons.Size.Width);
                this.customTabControlButtons.Location = new System.Drawing.Point(newX, this.Location.Y + 1);
                // Hidden while there are no pages.
                this.customTabControlButtons.Visible = this.Controls.Count > 0;
                this.Parent.Controls.Add(this.customTabControlButtons);
                this.customTabControlButtons.BringToFront();
                this.customTabControlButtons.Size = new System.Drawing.Size(this.customTabControlButtons.Size.Width, this.customTabControlButtons.TheHeight);
            }
        }

        // Called when the CustomTabControl has been resized
        private void CustomTabControl_Resize(object sender, EventArgs e)
        {
            // Repeats the placement from ParentChanged, for example X 10, width 300 and strip
            // width 50 put the strip at X 260.
            if (this.customTabControlButtons != null)
            {
                var newX = Math.Max(this.Location.X, this.Location.X + this.Size.Width - this.customTabControlButtons.Size.Width);
                this.customTabControlButtons.Location = new System.Drawing.Point(newX, this.Location.Y + 1);
            }
        }

        // Called when the close button is clicked
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (this.CloseButtonClick != null)
            {
                this.CloseButtonClick(this, EventArgs.Empty);
            }
        }

        // Called when the left/right buttons are clicked
        private void LeftRightButtons_Scroll(object sender, ScrollEventArgs e)
        {
            // Each Scroll event moves the selection by one tab however far the value moved, and
            // stops at the first and last tab.
            if (e.NewValue < this.lastScrollValue)
            {
                if (this.SelectedIndex > 0)
                {
                    this.SelectedIndex--;
                }
            }
            else if (e.NewValue > this.lastScrollValue)
            {
                if (this.SelectedIndex < this.TabCount - 1)
                {
                    this.SelectedIndex++;
                }
            }
            this.lastScrollValue = e.NewValue;
        }

        // Called when a tab page is added to the tab list
        private void CustomTabControl_ControlAdded(object sender, ControlEventArgs e)
        {
            // Shown for any added control, not only tab pages.
            this.customTabControlButtons.Visible = true;
            if (e.Control is TabPage)
            {
                var tabPage = e.Control as TabPage;
                // A page already selected when added goes to the front of the recency list; any
                // other goes to the back.
                if (this.SelectedTab == tabPage) // becomes the newest of the recent
                {
                    this.recentPages.Insert(0, tabPage);
                }
                else    // become the oldest of the recents
                {
                    this.recentPages.Add(tabPage);
                }
            }
        }

        // Called when a tab page is removed from the tab list
        private void CustomTabControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            this.customTabControlButtons.Visible = this.Controls.Count > 0;
            if (e.Control is TabPage)
            {
                var tabPage = e.Control as TabPage;
                // The most recent remaining page becomes selected; with none left, selection is
                // left to TabControl.
                this.recentPages.Remove(tabPage);
                if (this.recentPages.Count > 0)
                {
                    this.SelectedTab = this.recentPages[0];
                }
            }
        }

        // Called when a tab page becomes selected
        private void CustomTabControl_Selected(object sender, TabControlEventArgs e)
        {
            var tabPage = this.SelectedTab;
            if (tabPage != null)
            {
                // Removing and then inserting moves the page to the front without a duplicate.
                this.recentPages.Remove(tabPage);
                this.recentPages.Insert(0, tabPage);
            }
        }
    }
}
