using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical tab control: shows one of its tab pages at a time and raises TabChanged when the
    /// shown page changes.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("TabChanged")]
    public class TabControl : ContainerControl
    {
        private readonly ITabControl mGui;

        public event EventHandler TabChanged;

        public TabControl()
        {
            // The web half (Ui/Web/TabControl.cs) waits for Events.WebEvent; until it is built
            // only the desktop half is created.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.TabControl(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.TabControl Desktop => (Ui.Desktop.TabControl)base.Desktop;

        /// <summary>
        /// The pages are the control's children: a page added here is shown as a tab.
        /// </summary>
        [Browsable(false)]
        public ControlCollection TabPages => Controls;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get { return mGui.SelectedIndex; }
            set { mGui.SelectedIndex = value; }
        }

        /// <summary>
        /// The page shown, or null without pages; setting a page that is not in TabPages selects
        /// none.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TabPage SelectedTab
        {
            get
            {
                int index = SelectedIndex;
                return index >= 0 && index < TabPages.Count ? (TabPage)TabPages[index] : null;
            }
            set { SelectedIndex = TabPages.IndexOf(value); }
        }

        internal bool SupportsTabChangedEvent => TabChanged != null;

        internal void PerformTabChanged()
        {
            if (SupportsTabChangedEvent)
            {
                RaiseEv(TabChanged, this, EventArgs.Empty);
            }
        }
    }
}
