// Stands in for the DevExpress WinForms suite: editors and editor settings part 093 calls (CheckEdit, MemoEdit, PictureEdit,
// DropDownButton, GroupControl, editor buttons, display formats, the edit value of BaseEdit), built on WinForms controls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public abstract partial class BaseEdit
    {
        private object m_editValue;
        private EventHandler m_editValueChanged;

        /// <summary>The editor's value; a text editor keeps its own, which this hands on to.</summary>
        public object EditValue
        {
            get
            {
                TextEdit textEdit = this as TextEdit;
                return textEdit != null ? textEdit.EditValue : m_editValue;
            }
            set
            {
                TextEdit textEdit = this as TextEdit;
                if (textEdit != null)
                {
                    textEdit.EditValue = value;
                    return;
                }
                m_editValue = value;
                EventHandler handler = m_editValueChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Raised when the value changes; a text editor raises its own, which this hands on to.</summary>
        public event EventHandler EditValueChanged
        {
            add
            {
                TextEdit textEdit = this as TextEdit;
                if (textEdit != null) textEdit.EditValueChanged += value; else m_editValueChanged += value;
            }
            remove
            {
                TextEdit textEdit = this as TextEdit;
                if (textEdit != null) textEdit.EditValueChanged -= value; else m_editValueChanged -= value;
            }
        }

        public string ErrorText { get; set; }
    }

    /// <summary>A check box whose edit value is its checked state.</summary>
    public partial class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit();
            CheckedChanged += delegate { EventHandler handler = EditValueChanged; if (handler != null) handler(this, EventArgs.Empty); };
        }

        public RepositoryItemCheckEdit Properties { get; private set; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool && (bool)value; }
        }

        public event EventHandler EditValueChanged;
    }

    /// <summary>A text editor of several lines.</summary>
    public partial class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
            AcceptsReturn = true;
        }
    }

    /// <summary>Shows a picture.</summary>
    public partial class PictureEdit : PictureBox
    {
        private string m_toolTip;
        private ToolTip m_toolTipWindow;

        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit(this);
        }

        public RepositoryItemPictureEdit Properties { get; private set; }
        public object MenuManager { get; set; }

        public string ToolTip
        {
            get { return m_toolTip; }
            set
            {
                m_toolTip = value;
                if (m_toolTipWindow == null)
                {
                    m_toolTipWindow = new ToolTip();
                }
                m_toolTipWindow.SetToolTip(this, value);
            }
        }
    }

    /// <summary>A group box with a caption.</summary>
    public partial class GroupControl : GroupBox
    {
    }

    public delegate void ShowDropDownControlEventHandler(object sender, ShowDropDownControlEventArgs e);

    public class ShowDropDownControlEventArgs : EventArgs
    {
        public ShowDropDownControlEventArgs(object dropDownControl)
        {
            DropDownControl = dropDownControl;
        }

        /// <summary>What drops down; a handler may replace it.</summary>
        public object DropDownControl { get; set; }
    }

    public enum DropDownArrowStyle
    {
        Default,
        SplitButton,
        Show,
        Hide
    }

    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
        public ImageList ImageList { get; set; }
        public int ImageIndex { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }
        public ImageLocation Location { get; set; }
    }

    public enum ImageAlignToText
    {
        None,
        LeftCenter,
        RightCenter,
        TopCenter,
        BottomCenter
    }

    /// <summary>A button that drops down a menu when pressed.</summary>
    public partial class DropDownButton : Button
    {
        public DropDownButton()
        {
            Appearance = new AppearanceObject();
            ImageOptions = new SimpleButtonImageOptions();
        }

        public bool AllowFocus { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public bool AutoWidthInLayoutControl { get; set; }
        public DropDownArrowStyle DropDownArrowStyle { get; set; }
        public SimpleButtonImageOptions ImageOptions { get; private set; }
        public object DropDownControl { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles ButtonStyle { get; set; }

        public event ShowDropDownControlEventHandler ShowDropDownControl;

        /// <summary>
        /// Any click anywhere on the button raises ShowDropDownControl and then opens a DXPopupMenu
        /// or PopupMenu below the button. DropDownArrowStyle is ignored here. In DevExpress, with a
        /// split arrow, only the arrow part opens the menu and the rest of the button acts as a
        /// plain button.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowDropDownControlEventArgs args = new ShowDropDownControlEventArgs(DropDownControl);
            ShowDropDownControlEventHandler handler = ShowDropDownControl;
            if (handler != null)
            {
                handler(this, args);
            }
            DevExpress.Utils.Menu.DXPopupMenu menu = args.DropDownControl as DevExpress.Utils.Menu.DXPopupMenu;
            if (menu != null)
            {
                menu.ShowPopup(this, new Point(0, Height));
            }
            DevExpress.XtraBars.PopupMenu barMenu = args.DropDownControl as DevExpress.XtraBars.PopupMenu;
            if (barMenu != null)
            {
                barMenu.ShowPopup(this, new Point(0, Height));
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles
    {
        Standard,
        Radio,
        Style1
    }

    public enum PictureSizeMode
    {
        Clip,
        Stretch,
        Zoom,
        StretchHorizontal,
        StretchVertical,
        Squeeze
    }

    public enum ButtonPredefines
    {
        Ellipsis,
        Combo,
        Close,
        Glyph
    }

    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
            Visible = true;
        }

        public ButtonPredefines Kind { get; set; }
        public bool Visible { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
            {
                Add(button);
            }
        }
    }

    public partial class ComboBoxItemCollection
    {
        /// <summary>Adds every item of the collection, in its order.</summary>
        public void AddRange(System.Collections.ICollection items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public bool ValidateOnEnterKey { get; set; }
    }

    public partial class RepositoryItemTextEdit
    {
        private readonly FormatInfo m_displayFormat = new FormatInfo();
        private readonly FormatInfo m_editFormat = new FormatInfo();

        public bool UseReadOnlyAppearance { get; set; }
        public FormatInfo DisplayFormat { get { return m_displayFormat; } }
        public FormatInfo EditFormat { get { return m_editFormat; } }
    }

    public partial class RepositoryItemComboBox
    {
        private readonly AppearanceObject m_appearanceDropDown = new AppearanceObject();
        private readonly EditorButtonCollection m_buttons = new EditorButtonCollection();

        public AppearanceObject AppearanceDropDown { get { return m_appearanceDropDown; } }
        public bool AllowFocused { get; set; }
        public EditorButtonCollection Buttons { get { return m_buttons; } }
    }

    public partial class RepositoryItemRadioGroup
    {
        public int Columns { get; set; }
    }

    public partial class RepositoryItemCheckEdit : RepositoryItem
    {
        public CheckStyles CheckStyle { get; set; }
        public string Caption { get; set; }
        public bool AllowGrayed { get; set; }
    }

    /// <summary>The settings of a picture editor; SizeMode sets how its picture box sizes the picture.</summary>
    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
        private readonly PictureBox m_owner;
        private PictureSizeMode m_sizeMode;

        public RepositoryItemPictureEdit(PictureBox owner)
        {
            m_owner = owner;
        }

        public bool ShowMenu { get; set; }
        public bool ShowZoomSubMenu { get; set; }

        public PictureSizeMode SizeMode
        {
            get { return m_sizeMode; }
            set
            {
                m_sizeMode = value;
                // Only Stretch and Clip get their own mode here; Zoom, Squeeze, StretchHorizontal
                // and StretchVertical all fall to Zoom. DevExpress keeps them distinct: Squeeze,
                // for one, shrinks only pictures larger than the box, and StretchHorizontal
                // stretches along one axis.
                m_owner.SizeMode = value == PictureSizeMode.Stretch ? PictureBoxSizeMode.StretchImage
                    : value == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal
                    : PictureBoxSizeMode.Zoom;
            }
        }
    }
}

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        public Color BorderColor { get; set; }
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>How an editor formats its value for display or editing.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }

        /// <summary>
        /// FormatType is never read here: a non-empty FormatString is applied to any IFormattable
        /// value, even with FormatType None. DevExpress applies the format string only when
        /// FormatType is set to a kind of format.
        /// </summary>
        public string Format(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null && !string.IsNullOrEmpty(FormatString)
                ? formattable.ToString(FormatString, System.Globalization.CultureInfo.CurrentCulture)
                : value.ToString();
        }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item: caption, click handler, image and looks.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() : this(string.Empty, null, null) { }

        public DXMenuItem(string caption, EventHandler click) : this(caption, click, null) { }

        public DXMenuItem(string caption, EventHandler click, Image image)
        {
            Caption = caption;
            Click = click;
            Image = image;
            Appearance = new AppearanceObject();
            AppearanceHovered = new AppearanceObject();
        }

        public string Caption { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public bool BeginGroup { get; set; }
        public AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceHovered { get; private set; }
        public EventHandler Click { get; set; }
    }

    /// <summary>A pop-up menu of items, shown as a WinForms context menu.</summary>
    public class DXPopupMenu
    {
        public DXPopupMenu()
        {
            Items = new Collection<DXMenuItem>();
        }

        public Collection<DXMenuItem> Items { get; private set; }

        /// <summary>
        /// A new ContextMenuStrip is built on each call from each item's caption, image, BeginGroup
        /// and Click. The items' Appearance and AppearanceHovered take no effect here, unlike
        /// DevExpress, which paints items with them.
        /// </summary>
        public void ShowPopup(Control control, Point location)
        {
            ContextMenuStrip strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items)
            {
                if (item.BeginGroup && strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }
                DXMenuItem menuItem = item;
                ToolStripMenuItem stripItem = new ToolStripMenuItem(item.Caption, item.Image);
                stripItem.Click += delegate { if (menuItem.Click != null) menuItem.Click(menuItem, EventArgs.Empty); };
                strip.Items.Add(stripItem);
            }
            strip.Show(control, location);
        }
    }
}
