// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars.BarItem, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A command of a bar or menu; each place it shows in is one of its <see cref="Links"/>.</summary>
    public partial class BarItem : Component
    {
        private readonly List<BarItemLink> m_links = new List<BarItemLink>();

        protected BarItem()
        {
            Visibility = BarItemVisibility.Always;
            Enabled = true;
        }

        protected BarItem(BarManager manager, string caption)
            : this()
        {
            Caption = caption;
            Manager = manager;
            if (manager != null)
            {
                manager.Items.Add(this);
            }
        }

        public BarManager Manager { get; private set; }
        public string Caption { get; set; }
        public Image Glyph { get; set; }
        public object Tag { get; set; }
        public BarItemVisibility Visibility { get; set; }
        public bool Enabled { get; set; }

        public IList<BarItemLink> Links { get { return m_links.AsReadOnly(); } }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Makes the link that shows this item in a menu or bar.</summary>
        protected internal virtual BarItemLink CreateLink()
        {
            BarItemLink link = new BarItemLink(this);
            m_links.Add(link);
            return link;
        }

        protected void AddLink(BarItemLink link)
        {
            m_links.Add(link);
        }
    }

    /// <summary>One place an item shows in.</summary>
    public partial class BarItemLink
    {
        public BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
        public string Caption { get { return Item.Caption; } }
        public Image Glyph { get { return Item.Glyph; } }
        public bool BeginGroup { get; set; }
    }

    /// <summary>The links of a menu or sub menu.</summary>
    public partial class BarItemLinkCollection : IEnumerable
    {
        private readonly List<BarItemLink> m_links = new List<BarItemLink>();

        public int Count { get { return m_links.Count; } }
        public BarItemLink this[int index] { get { return m_links[index]; } }

        public BarItemLink Add(BarItem item)
        {
            BarItemLink link = item.CreateLink();
            m_links.Add(link);
            return link;
        }

        /// <summary>
        /// Clear only empties this collection, and the cleared links stay in each item's Links; in
        /// DevExpress, removing links from a collection also takes them out of their items' Links.
        /// </summary>
        public void Clear()
        {
            m_links.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_links.GetEnumerator();
        }
    }

    public enum BarItemVisibility
    {
        Always,
        Never,
        OnlyInCustomizing,
        OnlyInRuntime
    }

    public partial class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; private set; }
        public BarItemLink Link { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
}
