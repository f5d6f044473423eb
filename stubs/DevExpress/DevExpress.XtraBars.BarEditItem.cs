// Stands in for the DevExpress WinForms suite: the DevExpress.XtraBars items and settings that a
// dialog's menus and status bar use beside the built ones (an item that shows a caption, an item
// that hosts an editor, a shortcut, categories, link settings and the customization-form event),
// built on WinForms (only the members the parts call).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars.Customization;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment
    {
        Default,
        Left,
        Right
    }

    /// <summary>An item that only shows its caption, such as a status-bar field.</summary>
    public class BarStaticItem : BarItem
    {
        public BarItemLinkAlignment Alignment { get; set; }
    }

    /// <summary>An item that hosts an editor made from a repository item, and keeps its value.</summary>
    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
        public object EditValue { get; set; }
    }

    /// <summary>The keys that run an item.</summary>
    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    /// <summary>A group of a manager's items in the customization window.</summary>
    public class BarManagerCategory
    {
        public string Name { get; set; }
        public Guid Guid { get; set; }
    }

    /// <summary>The link settings a persisted link overrides.</summary>
    [Flags]
    public enum BarLinkUserDefines
    {
        None = 0,
        Caption = 1,
        PaintStyle = 2,
        Width = 4
    }

    public class CreateCustomizationFormEventArgs : EventArgs
    {
        public CustomizationForm CustomizationForm { get; set; }
    }

    public delegate void CreateCustomizationFormEventHandler(object sender, CreateCustomizationFormEventArgs e);

    public partial class BarItem
    {
        /// <summary>The category of the customization window that lists the item.</summary>
        public Guid CategoryGuid { get; set; }

        public BarShortcut ItemShortcut { get; set; }
    }

    public partial class BarCheckItem
    {
        /// <summary>Sets the check state and raises CheckedChanged when it changes.</summary>
        public bool BindableChecked
        {
            get { return Checked; }
            set
            {
                if (Checked != value)
                {
                    Checked = value;
                    CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
                }
            }
        }

        public event ItemClickEventHandler CheckedChanged;
    }

    public partial class BarSubItem
    {
        /// <summary>A sub menu that no manager holds yet; it is shown through the links it is added to.</summary>
        public BarSubItem()
            : this(null, null)
        {
        }

        /// <summary>The persisted links of the sub menu; adding them adds the items' links.</summary>
        public SubItemLinksPersistInfo LinksPersistInfo { get { return m_linksPersistInfo ?? (m_linksPersistInfo = new SubItemLinksPersistInfo(this)); } }

        private SubItemLinksPersistInfo m_linksPersistInfo;

        /// <summary>Raised before the sub menu opens.</summary>
        public event EventHandler Popup;

        /// <summary>Raised before the sub menu opens, to fill its links.</summary>
        public event EventHandler GetItemData;

        /// <summary>Raises GetItemData and Popup, as opening the sub menu does.</summary>
        public void OnPopup()
        {
            GetItemData?.Invoke(this, EventArgs.Empty);
            Popup?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SubItemLinksPersistInfo : List<LinkPersistInfo>
    {
        private readonly BarSubItem m_owner;

        public SubItemLinksPersistInfo(BarSubItem owner)
        {
            m_owner = owner;
        }

        public new void AddRange(IEnumerable<LinkPersistInfo> infos)
        {
            foreach (LinkPersistInfo info in infos)
            {
                Add(info);
                m_owner.AddItem(info.Item);
            }
        }
    }

    public partial class BarManager
    {
        private readonly List<BarManagerCategory> m_categories = new List<BarManagerCategory>();
        private readonly List<RepositoryItem> m_repositoryItems = new List<RepositoryItem>();

        public bool AllowShowToolbarsPopup { get; set; }
        public List<BarManagerCategory> Categories { get { return m_categories; } }
        public List<RepositoryItem> RepositoryItems { get { return m_repositoryItems; } }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public DevExpress.XtraBars.Docking.DockManager DockManager { get; set; }

        public event CreateCustomizationFormEventHandler CreateCustomizationForm;
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemComboBox
    {
        public event EventHandler SelectedValueChanged;
        public event EventHandler BeforePopup;
    }
}
