// Stands in for the DevExpress WinForms suite: DevExpress.XtraBars pieces a dialog with a drop-down
// menu uses (BarDockControl, the manager's dock controls and item ids, BarButtonItem made without a
// manager, PopupMenu made in a container with its persisted links and shown as a context menu,
// item names, clicks and menu appearances, a controller made in a container; toolbars shown as tool
// strips with item images and paint styles), built on WinForms (only the members the parts call).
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

        private Bars m_bars;

        /// <summary>The manager's toolbars; each is docked on <see cref="Form"/> when the manager ends its initialization.</summary>
        public Bars Bars { get { return m_bars ?? (m_bars = new Bars(this)); } }

        public bool AllowMoveBarOnToolbar { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (m_bars != null)
            {
                foreach (Bar bar in m_bars)
                {
                    bar.Dock(Form);
                }
            }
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

        /// <summary>A link that starts a group: a separator stands before it.</summary>
        public LinkPersistInfo(BarItem item, bool beginGroup)
            : this(item)
        {
            BeginGroup = beginGroup;
        }

        /// <summary>A link that overrides the item's paint style.</summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, BarItemPaintStyle paintStyle)
            : this(item)
        {
            UserDefines = userDefines;
            PaintStyle = paintStyle;
        }

        /// <summary>A link that overrides the item's caption and paint style.</summary>
        public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string caption, bool beginGroup, bool visible, bool userVisible, int width, object tag, BarItemPaintStyle paintStyle)
            : this(item, beginGroup)
        {
            UserDefines = userDefines;
            Caption = caption;
            PaintStyle = paintStyle;
        }

        public BarItem Item { get; private set; }
        public bool BeginGroup { get; private set; }
        public BarLinkUserDefines UserDefines { get; private set; }
        public string Caption { get; private set; }
        public BarItemPaintStyle PaintStyle { get; private set; }
    }

    public enum BarItemPaintStyle
    {
        Standard,
        Caption,
        CaptionInMenu,
        CaptionGlyph
    }

    public enum BarCanDockStyle
    {
        None = 0,
        Floating = 1,
        Left = 2,
        Top = 4,
        Right = 8,
        Bottom = 16,
        Standalone = 32,
        All = 63
    }

    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Standalone
    }

    public class BarItemImageOptions
    {
        public Image Image { get; set; }
    }

    public partial class BarItem
    {
        private readonly BarItemImageOptions m_imageOptions = new BarItemImageOptions();

        public BarItemImageOptions ImageOptions { get { return m_imageOptions; } }

        /// <summary>CaptionGlyph shows the caption beside the image; otherwise only the image, or the caption where there is none.</summary>
        public BarItemPaintStyle PaintStyle { get; set; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool Hidden { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>
    /// A toolbar of a manager, shown as a tool strip docked on the manager's form once the manager
    /// ends its initialization: a button for each link, which clicks its item and follows its
    /// Enabled and Visibility.
    /// </summary>
    public class Bar : Component
    {
        private readonly BarLinksPersistInfoCollection m_linksPersistInfo;
        private readonly BarOptions m_optionsBar = new BarOptions();

        public Bar()
        {
            m_linksPersistInfo = new BarLinksPersistInfoCollection(this);
        }

        public string BarName { get; set; }
        public string Text { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarOptions OptionsBar { get { return m_optionsBar; } }
        public BarLinksPersistInfoCollection LinksPersistInfo { get { return m_linksPersistInfo; } }
        public BarManager Manager { get; internal set; }

        /// <summary>The tool strip that shows the bar, made when the manager docks it.</summary>
        public ToolStrip ToolStrip { get; private set; }

        internal void Dock(Control form)
        {
            if (ToolStrip != null || form == null)
            {
                return;
            }
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Text = Text ?? BarName };
            switch (DockStyle)
            {
                case BarDockStyle.Bottom: strip.Dock = System.Windows.Forms.DockStyle.Bottom; break;
                case BarDockStyle.Left: strip.Dock = System.Windows.Forms.DockStyle.Left; break;
                case BarDockStyle.Right: strip.Dock = System.Windows.Forms.DockStyle.Right; break;
                default: strip.Dock = System.Windows.Forms.DockStyle.Top; break;
            }
            foreach (LinkPersistInfo info in m_linksPersistInfo)
            {
                if (info.BeginGroup && strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }
                strip.Items.Add(new BarItemToolStripButton(info.Item));
            }
            ToolStrip = strip;
            form.Controls.Add(strip);
        }

        private class BarItemToolStripButton : ToolStripButton
        {
            private readonly BarItem m_item;

            public BarItemToolStripButton(BarItem item)
            {
                m_item = item;
                Name = item.Name;
                Text = item.Caption;
                Image = item.ImageOptions.Image ?? item.Glyph;
                DisplayStyle = item.PaintStyle == BarItemPaintStyle.CaptionGlyph || Image == null
                    ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
                ToolTipText = item.Caption;
                Available = item.Visibility != BarItemVisibility.Never;
            }

            public override bool Enabled
            {
                get { return m_item.Enabled && base.Enabled; }
                set { base.Enabled = value; }
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                if (m_item.Enabled)
                {
                    m_item.PerformClick();
                }
            }
        }
    }

    public class BarLinksPersistInfoCollection : System.Collections.ObjectModel.Collection<LinkPersistInfo>
    {
        private readonly Bar m_bar;

        internal BarLinksPersistInfoCollection(Bar bar)
        {
            m_bar = bar;
        }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                Add(info);
            }
        }
    }

    public class Bars : System.Collections.ObjectModel.Collection<Bar>
    {
        private readonly BarManager m_manager;

        internal Bars(BarManager manager)
        {
            m_manager = manager;
        }

        public void AddRange(Bar[] bars)
        {
            foreach (Bar bar in bars)
            {
                bar.Manager = m_manager;
                Add(bar);
            }
        }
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
