// Stands in for the DevExpress WinForms suite: DevExpress.XtraLayout groups (LayoutGroup, LayoutControlGroup, TabbedGroup,
// TabbedControlGroup), laid out in rows by the LayoutControl stand-in on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraLayout.ViewInfo;
using DevExpress.XtraTab;

namespace DevExpress.XtraLayout
{
    /// <summary>The items of a group, in layout order.</summary>
    public class LayoutGroupItemCollection : IEnumerable<BaseLayoutItem>, IEnumerable
    {
        private readonly List<BaseLayoutItem> m_items = new List<BaseLayoutItem>();

        public int Count { get { return m_items.Count; } }
        public void AddRange(BaseLayoutItem[] items) { m_items.AddRange(items); }
        public BaseLayoutItem this[int index] { get { return m_items[index]; } }
        public int IndexOf(BaseLayoutItem item) { return m_items.IndexOf(item); }
        public bool Contains(BaseLayoutItem item) { return m_items.Contains(item); }
        internal void Insert(int index, BaseLayoutItem item) { m_items.Insert(index, item); }
        internal bool Remove(BaseLayoutItem item) { return m_items.Remove(item); }
        public IEnumerator<BaseLayoutItem> GetEnumerator() { return m_items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>An item that holds other items, with the look of its group caption.</summary>
    public abstract partial class LayoutItemContainer : BaseLayoutItem
    {
        protected LayoutItemContainer()
        {
            AppearanceGroup = new AppearanceObject();
        }

        public AppearanceObject AppearanceGroup { get; private set; }
        public override bool IsGroup { get { return true; } }
    }

    /// <summary>A group of items laid out in rows: an item added to the right of another joins its row.</summary>
    public abstract partial class LayoutGroup : LayoutItemContainer
    {
        // Items that start a new row; the others follow the item before them in the same row.
        private readonly HashSet<BaseLayoutItem> m_rowStarts = new HashSet<BaseLayoutItem>();

        protected LayoutGroup()
        {
            Items = new LayoutGroupItemCollection();
            GroupBordersVisible = true;
            Expanded = true;
        }

        public LayoutGroupItemCollection Items { get; private set; }
        public bool GroupBordersVisible { get; set; }
        public bool Expanded { get; set; }
        public bool ExpandButtonVisible { get; set; }

        /// <summary>The tabbed group whose page this group is, if it is one.</summary>
        public TabbedGroup ParentTabbedGroup { get; internal set; }
        public bool IsInTabbedGroup { get { return ParentTabbedGroup != null; } }

        public LayoutControlItem AddItem()
        {
            LayoutControlItem item = new LayoutControlItem();
            AddItem(item);
            return item;
        }

        public LayoutControlItem AddItem(BaseLayoutItem baseItem, InsertType insertType)
        {
            LayoutControlItem item = new LayoutControlItem();
            AddItem(item, baseItem, insertType);
            return item;
        }

        public BaseLayoutItem AddItem(BaseLayoutItem newItem)
        {
            return AddItem(newItem, null, InsertType.Bottom);
        }

        /// <summary>Adds the item beside baseItem (to its right it joins baseItem's row), or at the end.</summary>
        public BaseLayoutItem AddItem(BaseLayoutItem newItem, BaseLayoutItem baseItem, InsertType insertType)
        {
            if (newItem.Parent != null)
            {
                newItem.Parent.Remove(newItem);
            }
            int index = baseItem != null && Items.Contains(baseItem) ? Items.IndexOf(baseItem) : -1;
            if (index < 0)
            {
                Items.Insert(Items.Count, newItem);
                m_rowStarts.Add(newItem);
            }
            else if (insertType == InsertType.Right || insertType == InsertType.Bottom)
            {
                int position = index + 1;
                if (insertType == InsertType.Bottom)
                {
                    // Below the whole row of the base item.
                    while (position < Items.Count && !m_rowStarts.Contains(Items[position]))
                    {
                        position++;
                    }
                    m_rowStarts.Add(newItem);
                }
                Items.Insert(position, newItem);
            }
            else
            {
                Items.Insert(index, newItem);
                if (insertType == InsertType.Left && m_rowStarts.Contains(baseItem))
                {
                    m_rowStarts.Remove(baseItem);
                }
                m_rowStarts.Add(newItem);
                if (insertType == InsertType.Top)
                {
                    m_rowStarts.Add(baseItem);
                }
            }
            newItem.Parent = this;
            newItem.SetOwner(Owner);
            if (Owner != null)
            {
                Owner.PerformItemsLayout();
            }
            return newItem;
        }

        public TabbedControlGroup AddTabbedGroup()
        {
            TabbedControlGroup group = new TabbedControlGroup();
            AddItem(group);
            return group;
        }

        public TabbedControlGroup AddTabbedGroup(BaseLayoutItem baseItem, InsertType insertType)
        {
            TabbedControlGroup group = new TabbedControlGroup();
            AddItem(group, baseItem, insertType);
            return group;
        }

        public LayoutControlGroup AddGroup()
        {
            LayoutControlGroup group = new LayoutControlGroup();
            AddItem(group);
            return group;
        }

        /// <summary>Takes the item out of the group; the next item of its row starts the row.</summary>
        public void Remove(BaseLayoutItem item)
        {
            int index = Items.IndexOf(item);
            if (index < 0)
            {
                return;
            }
            if (m_rowStarts.Remove(item) && index + 1 < Items.Count)
            {
                m_rowStarts.Add(Items[index + 1]);
            }
            Items.Remove(item);
            item.Detach();
            item.Parent = null;
            if (Owner != null)
            {
                Owner.PerformItemsLayout();
            }
        }

        internal override void SetOwner(LayoutControl owner)
        {
            base.SetOwner(owner);
            foreach (BaseLayoutItem item in Items)
            {
                item.SetOwner(owner);
            }
        }

        internal override void Detach()
        {
            foreach (BaseLayoutItem item in Items)
            {
                item.Detach();
            }
        }

        protected int CaptionHeight
        {
            get
            {
                return GroupBordersVisible && TextVisible && !string.IsNullOrEmpty(Text)
                    ? TextRenderer.MeasureText(Text, AppearanceGroup.Font).Height + 4 : 0;
            }
        }

        private List<List<BaseLayoutItem>> Rows()
        {
            List<List<BaseLayoutItem>> rows = new List<List<BaseLayoutItem>>();
            foreach (BaseLayoutItem item in Items)
            {
                if (rows.Count == 0 || m_rowStarts.Contains(item))
                {
                    rows.Add(new List<BaseLayoutItem>());
                }
                rows[rows.Count - 1].Add(item);
            }
            return rows;
        }

        internal override Size PreferredSize()
        {
            int width = 0;
            int height = 0;
            foreach (List<BaseLayoutItem> row in Rows())
            {
                int rowWidth = 0;
                int rowHeight = 0;
                foreach (BaseLayoutItem item in row)
                {
                    Size size = item.PreferredSize();
                    rowWidth += size.Width;
                    rowHeight = Math.Max(rowHeight, size.Height);
                }
                width = Math.Max(width, rowWidth);
                height += rowHeight;
            }
            return new Size(width + Padding.Horizontal, height + Padding.Vertical + CaptionHeight);
        }

        /// <summary>Rows get their asked height; the items of a row share its width in proportion to what they ask.</summary>
        internal override void Arrange(Rectangle bounds)
        {
            base.Arrange(bounds);
            int x0 = bounds.X + Padding.Left;
            int y = bounds.Y + Padding.Top + CaptionHeight;
            int width = Math.Max(0, bounds.Width - Padding.Horizontal);
            foreach (List<BaseLayoutItem> row in Rows())
            {
                int asked = 0;
                int rowHeight = 0;
                List<Size> sizes = new List<Size>();
                foreach (BaseLayoutItem item in row)
                {
                    Size size = item.PreferredSize();
                    sizes.Add(size);
                    asked += Math.Max(1, size.Width);
                    rowHeight = Math.Max(rowHeight, size.Height);
                }
                int x = x0;
                for (int i = 0; i < row.Count; i++)
                {
                    int itemWidth = i == row.Count - 1 ? x0 + width - x : width * Math.Max(1, sizes[i].Width) / asked;
                    row[i].Arrange(new Rectangle(x, y, Math.Max(0, itemWidth), rowHeight));
                    x += itemWidth;
                }
                y += rowHeight;
            }
        }
    }

    public partial class LayoutControlGroup : LayoutGroup
    {
    }

    public class ItemCustomDrawEventArgs : EventArgs
    {
        private readonly Action m_defaultDraw;

        public ItemCustomDrawEventArgs(GraphicsCache cache, BaseLayoutItemViewInfo viewInfo, Action defaultDraw)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            m_defaultDraw = defaultDraw;
        }

        public GraphicsCache Cache { get; private set; }
        public BaseLayoutItemViewInfo ViewInfo { get; private set; }
        public bool Handled { get; set; }

        public void DefaultDraw()
        {
            if (m_defaultDraw != null)
            {
                m_defaultDraw();
            }
        }
    }

    /// <summary>A group of pages of which one shows at a time.</summary>
    public abstract partial class TabbedGroup : LayoutItemContainer
    {
        private LayoutGroup m_selected;

        protected TabbedGroup()
        {
            TabPages = new TabbedGroupPageCollection();
            AppearanceTabPage = new PageAppearance();
        }

        public TabbedGroupPageCollection TabPages { get; private set; }
        public PageAppearance AppearanceTabPage { get; private set; }

        public event EventHandler<ItemCustomDrawEventArgs> CustomDraw;

        public LayoutGroup SelectedTabPage
        {
            get { return m_selected ?? (TabPages.Count > 0 ? TabPages[0] : null); }
            set
            {
                m_selected = value;
                ShowSelectedPage();
                if (value != null)
                {
                    value.RaiseShown();
                }
            }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedTabPage == null ? -1 : TabPages.IndexOf(SelectedTabPage); }
            set { SelectedTabPage = value >= 0 && value < TabPages.Count ? TabPages[value] : null; }
        }

        protected void AddPage(LayoutGroup page)
        {
            TabPages.Add(page);
            page.Parent = null;
            page.ParentTabbedGroup = this;
            page.SetOwner(Owner);
            if (Owner != null)
            {
                Owner.PerformItemsLayout();
            }
        }

        internal override void SetOwner(LayoutControl owner)
        {
            base.SetOwner(owner);
            foreach (LayoutGroup page in TabPages)
            {
                page.SetOwner(owner);
            }
        }

        internal override void Detach()
        {
            foreach (LayoutGroup page in TabPages)
            {
                page.Detach();
            }
        }

        private int HeaderHeight
        {
            get { return TextRenderer.MeasureText("Tg", AppearanceTabPage.Header.Font).Height + 8; }
        }

        internal override Size PreferredSize()
        {
            int width = 0;
            int height = 0;
            foreach (LayoutGroup page in TabPages)
            {
                Size size = page.PreferredSize();
                width = Math.Max(width, size.Width);
                height = Math.Max(height, size.Height);
            }
            return new Size(width, height + HeaderHeight);
        }

        internal override void Arrange(Rectangle bounds)
        {
            base.Arrange(bounds);
            Rectangle pageBounds = new Rectangle(bounds.X, bounds.Y + HeaderHeight, bounds.Width, Math.Max(0, bounds.Height - HeaderHeight));
            foreach (LayoutGroup page in TabPages)
            {
                page.Arrange(pageBounds);
            }
            ShowSelectedPage();
            EventHandler<ItemCustomDrawEventArgs> handler = CustomDraw;
            if (handler != null && Owner != null && Owner.IsHandleCreated)
            {
                using (Graphics graphics = Owner.CreateGraphics())
                {
                    TabbedGroupViewInfo viewInfo = new TabbedGroupViewInfo(bounds, new Rectangle(bounds.X, bounds.Y, bounds.Width, HeaderHeight));
                    // The stub raises CustomDraw during layout, on a graphics object made just for
                    // that call. It passes no default drawing, so DefaultDraw does nothing.
                    // DevExpress raises CustomDraw while painting the tabbed group, and there
                    // DefaultDraw paints the standard look.
                    handler(this, new ItemCustomDrawEventArgs(new GraphicsCache(graphics), viewInfo, null));
                }
            }
        }

        /// <summary>
        /// The stub draws no tab headers and has no tab strip, so pages switch only when code sets
        /// SelectedTabPage or SelectedTabPageIndex. DevExpress shows tab headers that the user can
        /// click to switch pages.
        /// </summary>
        private void ShowSelectedPage()
        {
            LayoutGroup selected = SelectedTabPage;
            foreach (LayoutGroup page in TabPages)
            {
                SetControlsVisible(page, page == selected);
            }
        }

        private static void SetControlsVisible(BaseLayoutItem item, bool visible)
        {
            LayoutControlItem controlItem = item as LayoutControlItem;
            if (controlItem != null && controlItem.Control != null)
            {
                controlItem.Control.Visible = visible;
            }
            LayoutGroup group = item as LayoutGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                {
                    SetControlsVisible(child, visible);
                }
            }
            TabbedGroup tabbed = item as TabbedGroup;
            if (tabbed != null)
            {
                foreach (LayoutGroup page in tabbed.TabPages)
                {
                    SetControlsVisible(page, visible && page == tabbed.SelectedTabPage);
                }
            }
        }
    }

    public class TabbedGroupPageCollection : IEnumerable<LayoutGroup>, IEnumerable
    {
        private readonly List<LayoutGroup> m_pages = new List<LayoutGroup>();

        public int Count { get { return m_pages.Count; } }
        public LayoutGroup this[int index] { get { return m_pages[index]; } }
        public int IndexOf(LayoutGroup page) { return m_pages.IndexOf(page); }
        internal void Add(LayoutGroup page) { m_pages.Add(page); }
        public IEnumerator<LayoutGroup> GetEnumerator() { return m_pages.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return m_pages.GetEnumerator(); }
    }

    public partial class TabbedControlGroup : TabbedGroup
    {
        public LayoutControlGroup AddTabPage()
        {
            LayoutControlGroup page = new LayoutControlGroup();
            AddPage(page);
            return page;
        }

        public LayoutControlGroup AddTabPage(string text)
        {
            LayoutControlGroup page = AddTabPage();
            page.Text = text;
            return page;
        }
    }
}

namespace DevExpress.XtraLayout.ViewInfo
{
    public class BaseLayoutItemViewInfo
    {
        public BaseLayoutItemViewInfo(Rectangle boundsRelativeToControl)
        {
            BoundsRelativeToControl = boundsRelativeToControl;
        }

        public Rectangle BoundsRelativeToControl { get; private set; }
    }

    public class TabbedGroupViewInfo : BaseLayoutItemViewInfo
    {
        public TabbedGroupViewInfo(Rectangle bounds, Rectangle tabsCaptionArea)
            : base(bounds)
        {
            TabsCaptionArea = tabsCaptionArea;
        }

        public Rectangle TabsCaptionArea { get; private set; }
    }
}

namespace DevExpress.XtraTab
{
    /// <summary>The looks of a tab page's header.</summary>
    public class PageAppearance
    {
        public PageAppearance()
        {
            Header = new AppearanceObject();
            HeaderHotTracked = new AppearanceObject();
        }

        public AppearanceObject Header { get; private set; }
        public AppearanceObject HeaderHotTracked { get; private set; }
    }
}

namespace DevExpress.Utils
{
    /// <summary>Draws through one graphics object with the suite's color shorthands.</summary>
    public class GraphicsCache
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        public void FillRectangle(Color color, Rectangle rectangle)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                Graphics.FillRectangle(brush, rectangle);
            }
        }
    }
}
