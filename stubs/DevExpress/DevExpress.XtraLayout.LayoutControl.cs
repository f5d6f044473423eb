// Stands in for the DevExpress WinForms suite: DevExpress.XtraLayout.LayoutControl, a WinForms panel that places the controls of
// its items in the rows of its groups, with hidden items and a plain XML layout file (only the members the parts call).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControlOptionsView
    {
        public bool DrawItemBorders { get; set; }
        public bool UseParentAutoScaleFactor { get; set; }
        public DefaultBoolean IsReadOnly { get; set; } = DefaultBoolean.Default;
    }

    public class LayoutSerializationOptions
    {
        public bool DiscardOldItems { get; set; }
    }

    /// <summary>Places the controls of its items; Root is the group that holds them all.</summary>
    public partial class LayoutControl : ContainerControl
    {
        private int m_updateCount;
        private byte[] m_defaultLayout;
        private Type m_customizationFormType;

        public LayoutControl()
        {
            OptionsView = new LayoutControlOptionsView();
            OptionsItemText = new OptionsItemText();
            OptionsSerialization = new LayoutSerializationOptions();
            LookAndFeel = new UserLookAndFeel();
            HiddenItems = new List<BaseLayoutItem>();
            AllowCustomization = true;
            Root = new LayoutControlGroup { Name = "Root" };
            Root.SetOwner(this);
        }

        public LayoutControlGroup Root { get; private set; }
        public List<BaseLayoutItem> HiddenItems { get; private set; }
        public LayoutControlOptionsView OptionsView { get; set; }
        public OptionsItemText OptionsItemText { get; private set; }
        public LayoutSerializationOptions OptionsSerialization { get; private set; }
        public UserLookAndFeel LookAndFeel { get; private set; }
        public ToolTipController ToolTipController { get; set; }
        public bool AllowCustomization { get; set; }
        public Form CustomizationForm { get; private set; }

        public event EventHandler ShowCustomization;
        public event EventHandler HideCustomization;

        /// <summary>Every item in the layout, groups and pages included, hidden ones too.</summary>
        public List<BaseLayoutItem> Items
        {
            get
            {
                List<BaseLayoutItem> items = new List<BaseLayoutItem>();
                Collect(Root, items);
                foreach (BaseLayoutItem hidden in HiddenItems)
                {
                    Collect(hidden, items);
                }
                return items;
            }
        }

        private static void Collect(BaseLayoutItem item, List<BaseLayoutItem> items)
        {
            items.Add(item);
            LayoutGroup group = item as LayoutGroup;
            if (group != null)
            {
                foreach (BaseLayoutItem child in group.Items)
                {
                    Collect(child, items);
                }
            }
            TabbedGroup tabbed = item as TabbedGroup;
            if (tabbed != null)
            {
                foreach (LayoutGroup page in tabbed.TabPages)
                {
                    Collect(page, items);
                }
            }
        }

        /// <summary>Adds a captioned control at the end of the root group.</summary>
        public LayoutControlItem AddItem(string text, Control control)
        {
            LayoutControlItem item = new LayoutControlItem { Text = text, Name = control.Name };
            Root.AddItem(item);
            item.Control = control;
            PerformItemsLayout();
            return item;
        }

        public void BeginUpdate()
        {
            m_updateCount++;
        }

        public void EndUpdate()
        {
            if (m_updateCount > 0)
            {
                m_updateCount--;
            }
            PerformItemsLayout();
        }

        public void BeginInit()
        {
            BeginUpdate();
        }

        public void EndInit()
        {
            EndUpdate();
        }

        /// <summary>Takes every item out of the layout.</summary>
        public void Clear()
        {
            Clear(true, true);
        }

        public void Clear(bool clearHiddenItems, bool disposeItemAndControls)
        {
            foreach (BaseLayoutItem item in new List<BaseLayoutItem>(Root.Items))
            {
                Root.Remove(item);
            }
            if (clearHiddenItems)
            {
                HiddenItems.Clear();
            }
            if (disposeItemAndControls)
            {
                foreach (Control control in new List<Control>(EnumerateControls()))
                {
                    control.Dispose();
                }
            }
            Controls.Clear();
        }

        private IEnumerable<Control> EnumerateControls()
        {
            foreach (Control control in Controls)
            {
                yield return control;
            }
        }

        /// <summary>Sizes the control to what its items ask for.</summary>
        public void BestFit()
        {
            Size = GetPreferredSize(Size.Empty);
            PerformItemsLayout();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return Root.PreferredSize();
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            PerformItemsLayout();
        }

        internal void PerformItemsLayout()
        {
            if (m_updateCount > 0)
            {
                return;
            }
            Root.Arrange(new Rectangle(Point.Empty, ClientSize));
        }

        public void SetDefaultLayout()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                SaveLayoutToStream(stream);
                m_defaultLayout = stream.ToArray();
            }
        }

        public void RestoreDefaultLayout()
        {
            if (m_defaultLayout == null)
            {
                return;
            }
            using (MemoryStream stream = new MemoryStream(m_defaultLayout))
            {
                RestoreLayoutFromStream(stream);
            }
        }

        /// <summary>Preview: nothing can be customized.</summary>
        public void SetReadOnlyForPreview()
        {
            AllowCustomization = false;
            OptionsView.IsReadOnly = DefaultBoolean.True;
        }

        public void RegisterUserCustomizationForm(Type formType)
        {
            m_customizationFormType = formType;
        }

        /// <summary>Shows the registered customization form (a plain list form when none is registered).</summary>
        public void ShowCustomizationForm()
        {
            if (!AllowCustomization)
            {
                return;
            }
            if (CustomizationForm == null || CustomizationForm.IsDisposed)
            {
                // With no registered type, the stub shows an empty plain form. DevExpress opens
                // its built-in customization window, which lists the hidden items and the layout
                // tree.
                CustomizationForm = m_customizationFormType != null
                    ? (Form)Activator.CreateInstance(m_customizationFormType)
                    : new Form { Text = "Customization" };
            }
            CustomizationForm.Show();
            EventHandler handler = ShowCustomization;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void HideCustomizationForm()
        {
            if (CustomizationForm == null)
            {
                return;
            }
            CustomizationForm.Hide();
            EventHandler handler = HideCustomization;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void SaveLayoutToXml(string xmlFile)
        {
            using (FileStream stream = File.Create(xmlFile))
            {
                SaveLayoutToStream(stream);
            }
        }

        public void RestoreLayoutFromXml(string xmlFile)
        {
            using (FileStream stream = File.OpenRead(xmlFile))
            {
                RestoreLayoutFromStream(stream);
            }
        }

        /// <summary>Writes each named item's size and whether it is hidden.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            // This XML holds only each named item's width, height and hidden flag. DevExpress
            // serializes the whole layout, including item positions and the group structure.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("Layout");
                foreach (BaseLayoutItem item in Items)
                {
                    if (string.IsNullOrEmpty(item.Name))
                    {
                        continue;
                    }
                    writer.WriteStartElement("Item");
                    writer.WriteAttributeString("Name", item.Name);
                    writer.WriteAttributeString("Width", item.Width.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Height", item.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Hidden", item.IsHidden ? "true" : "false");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>Gives the items written by SaveLayoutToStream their sizes and hidden state back, by name.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            Dictionary<string, BaseLayoutItem> byName = new Dictionary<string, BaseLayoutItem>();
            foreach (BaseLayoutItem item in Items)
            {
                if (!string.IsNullOrEmpty(item.Name))
                {
                    byName[item.Name] = item;
                }
            }
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            foreach (XmlElement element in document.SelectNodes("/Layout/Item"))
            {
                BaseLayoutItem item;
                if (!byName.TryGetValue(element.GetAttribute("Name"), out item))
                {
                    continue;
                }
                item.Size = new Size(int.Parse(element.GetAttribute("Width"), System.Globalization.CultureInfo.InvariantCulture),
                    int.Parse(element.GetAttribute("Height"), System.Globalization.CultureInfo.InvariantCulture));
                bool hidden = element.GetAttribute("Hidden") == "true";
                if (hidden && !item.IsHidden)
                {
                    item.HideToCustomization();
                }
                else if (!hidden && item.IsHidden)
                {
                    item.RestoreFromCustomization();
                }
            }
            PerformItemsLayout();
        }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
