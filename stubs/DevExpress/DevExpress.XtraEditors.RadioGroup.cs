// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.RadioGroup, built on WinForms (only the members the parts call).
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A panel showing one WinForms radio button per item of its repository item.</summary>
    public partial class RadioGroup : Panel
    {
        private readonly DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup m_properties = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();

        public RadioGroup()
        {
            m_properties.Items.Changed += (s, e) => ShowItems();
        }

        public DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup Properties { get { return m_properties; } }

        /// <summary>
        /// Rebuilds a fresh set of unchecked buttons and stacks them top to bottom, so a change to
        /// the items drops the checked state. Columns is ignored, whereas DevExpress lays the items
        /// out in that many columns and keeps the selection.
        /// </summary>
        private void ShowItems()
        {
            Controls.Clear();
            int top = 0;
            foreach (DevExpress.XtraEditors.Controls.RadioGroupItem item in m_properties.Items)
            {
                var button = new RadioButton { Text = item.Description, Tag = item, Top = top, AutoSize = true };
                Controls.Add(button);
                top += button.Height;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemRadioGroup : RepositoryItem
    {
        private readonly DevExpress.XtraEditors.Controls.RadioGroupItemCollection m_items = new DevExpress.XtraEditors.Controls.RadioGroupItemCollection();

        public DevExpress.XtraEditors.Controls.RadioGroupItemCollection Items { get { return m_items; } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public partial class RadioGroupItem
    {
        public RadioGroupItem()
        {
        }

        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    /// <summary>The items of a radio group; the group redraws its buttons on each change.</summary>
    public partial class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        public event System.EventHandler Changed;

        protected override void InsertItem(int index, RadioGroupItem item) { base.InsertItem(index, item); OnChanged(); }
        protected override void SetItem(int index, RadioGroupItem item) { base.SetItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged()
        {
            var handler = Changed;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }
    }
}
