using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    /// <summary>
    /// Trimmed down version of a normal tabcontrol.  Only one set of buttons is painted, at the upper
    /// right of the first control regardless of what tab is selected.  They allow for switching between
    /// tabs and closing the current one.
    /// </summary>
    public class CustomTabControl : TabControl
    {
        /// <summary>
        /// The buttons are added to this control's parent, not to the tab control, so they sit over
        /// the tab strip corner.
        /// </summary>
        private CustomTabControlButtons customTabControlButtons;
        private ArrayList recentPages;
        private int lastScrollValue;

        /// <summary>
        /// initializes to canned responses
        /// </summary>
        public CustomTabControl()
        {
            InitializeComponent();
            this.ParentChanged += new EventHandler(this_ParentChanged);
            this.ControlAdded += new ControlEventHandler(this_ControlAddedOrRemoved);
            this.ControlRemoved += new ControlEventHandler(this_ControlAddedOrRemoved);
			SelectedIndexChanged += new EventHandler(this_SelectedIndexChanged);
            this.Resize += new EventHandler(this_Resize);
            customTabControlButtons.CloseButton.Click += new EventHandler(buttonClose_Click);
            customTabControlButtons.LeftRightButtons.Scroll += new ScrollEventHandler(LeftRightButtons_Scroll);
            // The scroll control's value is only used as a direction cue; the last value tells
            // back from forward.
            lastScrollValue = customTabControlButtons.LeftRightButtons.Value = 0;
            recentPages = new ArrayList();
        } /*end CustomTabControl() */

        /// <summary>
        /// init custom buttons
        /// </summary>
        private void InitializeComponent()
        {
            this.customTabControlButtons = new CustomTabControlButtons();
            this.customTabControlButtons.Location = new System.Drawing.Point(122, 17);
            this.customTabControlButtons.Name = "customTabControlButtons";
            this.customTabControlButtons.Size = new System.Drawing.Size(48, 24);
            this.customTabControlButtons.TabIndex = 0;
        } /*end InitializeComponent() */

        /// <summary>
        /// The button that closes the tab
        /// </summary>
        public event EventHandler CloseButtonClick;

        /// <summary>
        /// The tablist for this control in order of most recent selction
        /// It should not be modified.
        /// </summary>
        public ArrayList RecentTabPages
        {
            // A copy is returned so callers cannot reorder or change the internal list.
            get { return recentPages.Clone() as ArrayList; }
        } /*end RecentTabPages */

        //allocate custombuttons in the upper-right hand corner
        private void this_ParentChanged(object sender, System.EventArgs e)
        {
            if (this.Parent != null)
            {
                // Pinned to the top-right corner of this control in the parent's coordinates, but
                // never to the left of this control's left edge.
                customTabControlButtons.Location = new System.Drawing.Point(
                    Math.Max(this.Location.X, this.Location.X + this.Size.Width - customTabControlButtons.Size.Width),
                    this.Location.Y + 1);
                customTabControlButtons.Visible = this.Controls.Count > 0;
                // Each parent change adds the buttons to the new parent; BringToFront keeps them
                // above the tab headers.
                this.Parent.Controls.Add(customTabControlButtons);
                customTabControlButtons.BringToFront();
                customTabControlButtons.Size = new Size(customTabControlButtons.Size.Width, customTabControlButtons.TheHeight);
            }
        } /*end this_ParentChanged() */

        //reposition the custombuttons after resize
        private void this_Resize(object sender, System.EventArgs e)
        {
            if (customTabControlButtons != null)
            {
                customTabControlButtons.Location = new System.Drawing.Point(Math.Max(this.Location.X, this.Location.X + this.Size.Width - customTabControlButtons.Size.Width),
                    this.Location.Y + 1);
            }
        } /*end this_Resize() */

        //keeping track of the last tab used 
        private void this_ControlAddedOrRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            customTabControlButtons.Visible = this.Controls.Count > 0;
            // One handler serves add and remove: a page not in the list is taken as added and put
            // first, a page already in the list is taken as removed.
            int index = recentPages.IndexOf(e.Control);
            if (index == -1)
                recentPages.Insert(0, e.Control);
            else
                recentPages.RemoveAt(index);
        } /*end this_ControlAddedOrRemoved() */

		private void this_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Move the newly selected page to the front; Remove does nothing if it is not in the
			// list.
			if (SelectedIndex >= 0 && SelectedIndex < TabPages.Count)
			{
				recentPages.Remove(SelectedTab);
				recentPages.Insert(0, SelectedTab);
			}
		} /*end this_SelectedIndexChanged() */

        //for closing the selected page
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The control does not close the tab itself; a subscriber must remove the page.
            if (CloseButtonClick != null)
                CloseButtonClick(this, EventArgs.Empty);
        } /*end buttonClose_Click() */

        //switch the container to the previous or next tab page, depending on the scroll direction from the last time
        private void LeftRightButtons_Scroll(object sender, ScrollEventArgs e)
        {
            // Only the direction relative to the previous value matters; selection stops at the
            // first and last tab instead of wrapping.
            if (e.NewValue < lastScrollValue)
            {
                if (SelectedIndex > 0)
                    SelectedIndex -= 1;
            }
            else if (e.NewValue > lastScrollValue)
            {
                if (SelectedIndex < TabCount - 1)
                    SelectedIndex += 1;
            }
            lastScrollValue = e.NewValue;
        } /*end LeftRightButtons_Scroll() */

    } /*end CustomTabControl */
}
