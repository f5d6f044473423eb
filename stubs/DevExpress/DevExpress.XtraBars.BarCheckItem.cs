// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.BarCheckItem, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>An item with a check state.</summary>
    public partial class BarCheckItem : BarItem
    {
        public BarCheckItem(BarManager manager)
            : base(manager, null)
        {
        }

        public bool Checked { get; set; }
    }

    public enum BarButtonStyle
    {
        Default,
        Check,
        DropDown,
        CheckDropDown
    }

    /// <summary>A button item, with an optional drop-down.</summary>
    public partial class BarButtonItem : BarItem
    {
        public BarButtonItem(BarManager manager, string caption)
            : base(manager, caption)
        {
        }

        public Component DropDownControl { get; set; }
        public BarButtonStyle ButtonStyle { get; set; }
        public bool DropDownEnabled { get; set; }
    }

    /// <summary>An item that opens a sub menu of its <see cref="ItemLinks"/>.</summary>
    public partial class BarSubItem : BarItem
    {
        public BarSubItem(BarManager manager, string caption)
            : base(manager, caption)
        {
            ItemLinks = new BarItemLinkCollection();
        }

        public BarItemLinkCollection ItemLinks { get; private set; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }

        protected internal override BarItemLink CreateLink()
        {
            BarSubItemLink link = new BarSubItemLink(this);
            AddLink(link);
            return link;
        }
    }

    public partial class BarSubItemLink : BarItemLink
    {
        public BarSubItemLink(BarSubItem item)
            : base(item)
        {
        }

        public new BarSubItem Item { get { return (BarSubItem)base.Item; } }
    }

    /// <summary>A context menu of bar items.</summary>
    public partial class PopupMenu : Component
    {
        public PopupMenu(BarManager manager)
        {
            Manager = manager;
            ItemLinks = new BarItemLinkCollection();
        }

        public BarManager Manager { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }

        public BarItemLink AddItem(BarItem item)
        {
            return ItemLinks.Add(item);
        }
    }
}
