// Stands in for the DevExpress WinForms suite: DevExpress.XtraLayout items (BaseLayoutItem, LayoutControlItem, SimpleLabelItem,
// EmptySpaceItem, SplitterItem), laid out by the LayoutControl stand-in on WinForms (only the members the parts call).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType
    {
        Default,
        SupportHorzAlignment,
        Custom
    }

    public enum TextAlignMode
    {
        UseParentOptions,
        AlignInGroups,
        AlignInLayoutControl,
        CustomSize,
        AutoSize
    }

    public enum ItemDragDropMode
    {
        Default,
        Allow,
        DisableAll
    }

    public class BaseLayoutItemOptionsToolTip
    {
        public string ToolTip { get; set; }
    }

    public class BaseLayoutItemCustomizationOptions
    {
        public ItemDragDropMode AllowDrag { get; set; }
    }

    public class OptionsItemText
    {
        public TextAlignMode TextAlignMode { get; set; }
    }

    /// <summary>An item of a layout: a caption, a size and a place in its parent group.</summary>
    public abstract partial class BaseLayoutItem
    {
        private Size m_size = new Size(100, 24);

        protected BaseLayoutItem()
        {
            AppearanceItemCaption = new AppearanceObject();
            OptionsToolTip = new BaseLayoutItemOptionsToolTip();
            OptionsCustomization = new BaseLayoutItemCustomizationOptions();
            TextVisible = true;
            AllowHide = true;
            Padding = new DevExpress.XtraLayout.Utils.Padding(2);
        }

        public string Name { get; set; }
        public virtual string Text { get; set; }
        public string CustomizationFormText { get; set; }
        public object Tag { get; set; }
        public bool TextVisible { get; set; }
        public Locations TextLocation { get; set; }
        public bool AllowHide { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Padding { get; set; }
        public AppearanceObject AppearanceItemCaption { get; private set; }
        public BaseLayoutItemOptionsToolTip OptionsToolTip { get; private set; }
        public BaseLayoutItemCustomizationOptions OptionsCustomization { get; private set; }

        /// <summary>The group that holds the item; null for a root or a hidden item.</summary>
        public LayoutGroup Parent { get; set; }

        /// <summary>The layout control the item belongs to.</summary>
        public LayoutControl Owner { get; internal set; }

        public virtual bool IsGroup { get { return false; } }

        /// <summary>Hidden by customization: held in the owner's hidden items.</summary>
        public bool IsHidden { get; internal set; }

        public Point Location { get; set; }

        public virtual Size Size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public int Width
        {
            get { return Size.Width; }
            set { Size = new Size(value, Size.Height); }
        }

        public int Height
        {
            get { return Size.Height; }
            set { Size = new Size(Size.Width, value); }
        }

        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }

        /// <summary>Puts a hidden item back at the end of the root group.</summary>
        public void RestoreFromCustomization()
        {
            RestoreFromCustomization(Owner != null ? Owner.Root : null);
        }

        /// <summary>Puts a hidden item back at the end of the given group.</summary>
        public void RestoreFromCustomization(LayoutGroup group)
        {
            if (!IsHidden || group == null)
            {
                return;
            }
            if (Owner != null)
            {
                Owner.HiddenItems.Remove(this);
            }
            IsHidden = false;
            group.AddItem(this);
        }

        /// <summary>Takes the item out of its group into the owner's hidden items.</summary>
        public void HideToCustomization()
        {
            if (IsHidden)
            {
                return;
            }
            if (Parent != null)
            {
                Parent.Remove(this);
            }
            IsHidden = true;
            if (Owner != null)
            {
                Owner.HiddenItems.Add(this);
            }
        }

        /// <summary>Moves the item beside the target of a drag controller.</summary>
        public void Move(LayoutItemDragController controller)
        {
            if (controller == null || controller.Target == null || controller.Target.Parent == null)
            {
                return;
            }
            if (Parent != null)
            {
                Parent.Remove(this);
            }
            // The stub always places the moved item to the right of the target or below its row,
            // as the controller's layout type says. DevExpress also honours the controller's
            // insert location, so there an item can land before the target as well as after it.
            InsertType insertType = controller.LayoutType == LayoutType.Horizontal ? InsertType.Right : InsertType.Bottom;
            controller.Target.Parent.AddItem(this, controller.Target, insertType);
        }

        internal virtual void SetOwner(LayoutControl owner)
        {
            Owner = owner;
        }

        /// <summary>The size the item asks for in a layout pass.</summary>
        internal virtual Size PreferredSize()
        {
            return Size;
        }

        /// <summary>Places the item, and its control or children, at the given bounds.</summary>
        internal virtual void Arrange(Rectangle bounds)
        {
            Location = bounds.Location;
            m_size = bounds.Size;
        }

        internal virtual void Detach()
        {
        }

        public override string ToString()
        {
            return Name ?? Text ?? GetType().Name;
        }
    }

    /// <summary>An item that shows one control beside its caption.</summary>
    public partial class LayoutControlItem : BaseLayoutItem
    {
        private Control m_control;
        private Label m_caption;

        public LayoutControlItem()
        {
        }

        public LayoutControlItem(LayoutControl layoutControl, Control control)
        {
            if (layoutControl != null)
            {
                layoutControl.Root.AddItem(this);
            }
            Control = control;
        }

        public Control Control
        {
            get { return m_control; }
            set
            {
                if (m_control == value)
                {
                    return;
                }
                if (m_control != null && m_control.Parent != null && Owner != null && m_control.Parent == Owner)
                {
                    Owner.Controls.Remove(m_control);
                }
                m_control = value;
                AttachControls();
            }
        }

        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Size ControlMinSize { get; set; }
        public Size ControlMaxSize { get; set; }
        public Size TextSize { get; set; }
        public TextAlignMode TextAlignMode { get; set; }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                if (m_caption != null)
                {
                    m_caption.Text = value;
                }
            }
        }

        internal override void SetOwner(LayoutControl owner)
        {
            base.SetOwner(owner);
            AttachControls();
        }

        private void AttachControls()
        {
            if (Owner == null)
            {
                return;
            }
            if (m_control != null && m_control.Parent != Owner)
            {
                Owner.Controls.Add(m_control);
            }
            if (m_control != null && m_caption == null && TextVisible && !string.IsNullOrEmpty(Text))
            {
                m_caption = new Label { AutoSize = true, Text = Text };
                Owner.Controls.Add(m_caption);
            }
        }

        internal override void Detach()
        {
            if (Owner != null)
            {
                if (m_control != null && m_control.Parent == Owner)
                {
                    Owner.Controls.Remove(m_control);
                }
                if (m_caption != null)
                {
                    Owner.Controls.Remove(m_caption);
                    m_caption.Dispose();
                    m_caption = null;
                }
            }
        }

        internal override Size PreferredSize()
        {
            if (m_control == null)
            {
                return ClampToConstraints(base.PreferredSize());
            }
            Size controlSize = m_control.PreferredSize;
            if (controlSize.Width < m_control.Width) controlSize.Width = m_control.Width;
            if (controlSize.Height < m_control.Height) controlSize.Height = m_control.Height;
            Size captionSize = CaptionSize();
            Size size = TextLocation == Locations.Top || TextLocation == Locations.Bottom
                ? new Size(Math.Max(controlSize.Width, captionSize.Width), controlSize.Height + captionSize.Height)
                : new Size(controlSize.Width + captionSize.Width, Math.Max(controlSize.Height, captionSize.Height));
            return ClampToConstraints(new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical));
        }

        private Size ClampToConstraints(Size size)
        {
            // The stub applies these limits whatever SizeConstraintsType holds, and ControlMinSize
            // or ControlMaxSize wins over MinSize or MaxSize. DevExpress enforces an item's size
            // constraints only when SizeConstraintsType is Custom.
            Size min = ControlMinSize.IsEmpty ? MinSize : ControlMinSize;
            Size max = ControlMaxSize.IsEmpty ? MaxSize : ControlMaxSize;
            if (min.Width > 0 && size.Width < min.Width) size.Width = min.Width;
            if (min.Height > 0 && size.Height < min.Height) size.Height = min.Height;
            if (max.Width > 0 && size.Width > max.Width) size.Width = max.Width;
            if (max.Height > 0 && size.Height > max.Height) size.Height = max.Height;
            return size;
        }

        private Size CaptionSize()
        {
            if (!TextVisible || string.IsNullOrEmpty(Text))
            {
                return Size.Empty;
            }
            if (!TextSize.IsEmpty)
            {
                return TextSize;
            }
            Size measured = TextRenderer.MeasureText(Text, AppearanceItemCaption.Font);
            return new Size(measured.Width + 4, measured.Height);
        }

        internal override void Arrange(Rectangle bounds)
        {
            base.Arrange(bounds);
            Rectangle inner = new Rectangle(bounds.X + Padding.Left, bounds.Y + Padding.Top,
                Math.Max(0, bounds.Width - Padding.Horizontal), Math.Max(0, bounds.Height - Padding.Vertical));
            Size captionSize = CaptionSize();
            if (m_caption != null)
            {
                m_caption.Visible = TextVisible;
                m_caption.Font = AppearanceItemCaption.Font;
            }
            if (m_control == null)
            {
                return;
            }
            // Only Top puts the caption above the control here. Every other TextLocation, Bottom
            // and Right included, leaves the caption at the left. DevExpress draws a Bottom or
            // Right caption below or to the right of the control.
            Rectangle area = TextLocation == Locations.Top
                ? new Rectangle(inner.X, inner.Y + captionSize.Height, inner.Width, Math.Max(0, inner.Height - captionSize.Height))
                : new Rectangle(inner.X + captionSize.Width, inner.Y, Math.Max(0, inner.Width - captionSize.Width), inner.Height);
            if (m_caption != null) m_caption.Location = inner.Location;
            m_control.Bounds = FillControlToClientArea ? area : Align(m_control.PreferredSize, area);
        }

        /// <summary>The control at its own size, placed in the area by ControlAlignment.</summary>
        private Rectangle Align(Size size, Rectangle area)
        {
            size = new Size(Math.Min(size.Width, area.Width), Math.Min(size.Height, area.Height));
            int x = area.X;
            int y = area.Y;
            switch (ControlAlignment)
            {
                case ContentAlignment.TopCenter: case ContentAlignment.MiddleCenter: case ContentAlignment.BottomCenter:
                    x += (area.Width - size.Width) / 2; break;
                case ContentAlignment.TopRight: case ContentAlignment.MiddleRight: case ContentAlignment.BottomRight:
                    x += area.Width - size.Width; break;
            }
            switch (ControlAlignment)
            {
                case ContentAlignment.MiddleLeft: case ContentAlignment.MiddleCenter: case ContentAlignment.MiddleRight:
                    y += (area.Height - size.Height) / 2; break;
                case ContentAlignment.BottomLeft: case ContentAlignment.BottomCenter: case ContentAlignment.BottomRight:
                    y += area.Height - size.Height; break;
            }
            return new Rectangle(new Point(x, y), size);
        }
    }

    /// <summary>A caption alone.</summary>
    public partial class SimpleLabelItem : LayoutControlItem
    {
        private readonly Label m_label = new Label { AutoSize = true };

        public SimpleLabelItem()
        {
            Control = m_label;
            TextVisible = false;
        }

        public override string Text
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        internal override void Arrange(Rectangle bounds)
        {
            m_label.Font = AppearanceItemCaption.Font;
            base.Arrange(bounds);
        }
    }

    /// <summary>Blank room in a layout.</summary>
    public partial class EmptySpaceItem : LayoutControlItem
    {
        public EmptySpaceItem()
        {
            TextVisible = false;
            Size = new Size(10, 10);
        }
    }

    /// <summary>A bar between items; the stand-in keeps its place but does not drag.</summary>
    public partial class SplitterItem : LayoutControlItem
    {
        public SplitterItem()
        {
            TextVisible = false;
            Size = new Size(5, 5);
        }
    }
}
