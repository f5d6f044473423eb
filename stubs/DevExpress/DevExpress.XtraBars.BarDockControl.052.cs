// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars pieces a dialog with a drop-down
// menu uses (BarDockControl, the manager's dock controls and item ids, BarButtonItem made without a
// manager, PopupMenu made in a container with its persisted links and shown as a context menu,
// item names, clicks and menu appearances, a controller made in a container), built on WinForms (only
// the members the parts call).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>The edge of a form that holds the manager's bars; with no bars it takes no room.</summary>
    public class BarDockControl : Control
    {
        public BarDockControl()
        {
            Size = Size.Empty;
        }

        public BarManager Manager { get; set; }
    }

    public partial class BarManager : ISupportInitialize
    {
        private readonly System.Collections.ObjectModel.Collection<BarDockControl> m_dockControls = new System.Collections.ObjectModel.Collection<BarDockControl>();

        public System.Collections.ObjectModel.Collection<BarDockControl> DockControls { get { return m_dockControls; } }

        public int MaxItemId { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public partial class BarAndDockingController : ISupportInitialize
    {
        private readonly BarPropertiesBar m_propertiesBar = new BarPropertiesBar();

        public BarAndDockingController(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public BarPropertiesBar PropertiesBar { get { return m_propertiesBar; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BarPropertiesBar
    {
        public bool AllowLinkLighting { get; set; }
    }

    public partial class BarItem
    {
        public string Name { get; set; }

        /// <summary>Raises ItemClick, as a click on the item's link does.</summary>
        public void PerformClick()
        {
            ItemClickEventHandler handler = ItemClick;
            if (handler != null)
            {
                handler(this, new ItemClickEventArgs(this, Links.Count > 0 ? Links[0] : null));
            }
        }
    }

    public partial class BarButtonItem
    {
        private readonly BarItemAppearances m_itemInMenuAppearance = new BarItemAppearances();

        public BarButtonItem()
            : base(null, null)
        {
        }

        /// <summary>How the item looks in a drop-down menu, in its normal and disabled states.</summary>
        public BarItemAppearances ItemInMenuAppearance { get { return m_itemInMenuAppearance; } }
    }

    public class BarItemAppearances
    {
        private readonly DevExpress.Utils.AppearanceObject m_normal = new DevExpress.Utils.AppearanceObject();
        private readonly DevExpress.Utils.AppearanceObject m_disabled = new DevExpress.Utils.AppearanceObject();

        public DevExpress.Utils.AppearanceObject Normal { get { return m_normal; } }
        public DevExpress.Utils.AppearanceObject Disabled { get { return m_disabled; } }
    }

    public partial class BarManagerItems
    {
        public void AddRange(BarItem[] items)
        {
            foreach (BarItem item in items)
            {
                Add(item);
            }
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class LinksPersistInfoCollection : System.Collections.ObjectModel.Collection<LinkPersistInfo>
    {
        private readonly PopupMenu m_menu;

        internal LinksPersistInfoCollection(PopupMenu menu)
        {
            m_menu = menu;
        }

        /// <summary>Each item gets a link in the menu.</summary>
        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                Add(info);
                m_menu.AddItem(info.Item);
            }
        }
    }

    public partial class PopupMenu : ISupportInitialize
    {
        private LinksPersistInfoCollection m_linksPersistInfo;

        public PopupMenu(IContainer container)
            : this((BarManager)null)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public string Name { get; set; }

        public DevExpress.Utils.DefaultBoolean DrawMenuSideStrip { get; set; }

        public LinksPersistInfoCollection LinksPersistInfo
        {
            get { return m_linksPersistInfo ?? (m_linksPersistInfo = new LinksPersistInfoCollection(this)); }
        }

        /// <summary>Shows the visible items as a context menu; a pick clicks the item.</summary>
        public void ShowPopup(Control control, Point location)
        {
            var menu = new ContextMenuStrip();
            foreach (BarItemLink link in ItemLinks)
            {
                BarItem item = link.Item;
                if (item.Visibility == BarItemVisibility.Never)
                {
                    continue;
                }
                var menuItem = new ToolStripMenuItem(item.Caption, item.Glyph) { Enabled = item.Enabled };
                menuItem.Click += (s, e) => item.PerformClick();
                menu.Items.Add(menuItem);
            }
            menu.Show(control, location);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        /// <summary>The color text is painted in.</summary>
        public Color GetForeColor()
        {
            return ForeColor.IsEmpty ? SystemColors.ControlText : ForeColor;
        }

        public Font GetFont()
        {
            return Font;
        }
    }
}
