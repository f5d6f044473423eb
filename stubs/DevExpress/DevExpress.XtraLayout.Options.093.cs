// Stands in for the DevExpress WinForms suite: the alignment and sizing options of DevExpress.XtraLayout items and groups that
// part 093 calls, read by the LayoutControl stand-in when it places controls.
using System;
using System.Drawing;

namespace DevExpress.XtraLayout
{
    public abstract partial class BaseLayoutItem
    {
        private int m_initCount;

        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0)
            {
                m_initCount--;
            }
            if (m_initCount == 0 && Owner != null)
            {
                Owner.PerformItemsLayout();
            }
        }
    }

    public partial class LayoutControlItem
    {
        /// <summary>Where the control sits in its area when it does not fill it.</summary>
        public ContentAlignment ControlAlignment { get; set; }

        /// <summary>When false, the control keeps its own size inside the item's area.</summary>
        public bool FillControlToClientArea { get; set; } = true;

        /// <summary>When set, the item's area shrinks to the control's size.</summary>
        public bool TrimClientAreaToControl { get; set; }
    }

    public abstract partial class LayoutGroup
    {
        private bool m_enabled = true;

        public Image CaptionImage { get; set; }

        /// <summary>Raised when the group's page is shown in its tabbed group.</summary>
        public event EventHandler Shown;

        /// <summary>The name of the tabbed group this group is a page of; empty when it is none.</summary>
        public string TabbedGroupParentName
        {
            get { return ParentTabbedGroup == null ? string.Empty : ParentTabbedGroup.Name; }
        }

        internal void RaiseShown()
        {
            EventHandler handler = Shown;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Enables or disables the controls of every item in the group.</summary>
        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                foreach (BaseLayoutItem item in Items)
                {
                    LayoutControlItem controlItem = item as LayoutControlItem;
                    if (controlItem != null && controlItem.Control != null)
                    {
                        controlItem.Control.Enabled = value;
                    }
                    LayoutGroup group = item as LayoutGroup;
                    if (group != null)
                    {
                        group.Enabled = value;
                    }
                }
            }
        }

        /// <summary>Adds the item at the end of the group.</summary>
        public void Add(BaseLayoutItem item)
        {
            AddItem(item);
        }
    }

    /// <summary>Thrown when a layout can't be written or read.</summary>
    public class LayoutControlInternalException : Exception
    {
        public LayoutControlInternalException(string message) : base(message) { }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class XtraForm
    {
        private readonly DevExpress.Utils.AppearanceObject m_appearance = new DevExpress.Utils.AppearanceObject();

        public DevExpress.Utils.AppearanceObject Appearance { get { return m_appearance; } }
    }
}
