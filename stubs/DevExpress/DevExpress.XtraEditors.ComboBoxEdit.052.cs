// Stands in for the DevExpress WinForms suite: the selection members of DevExpress.XtraEditors.ComboBoxEdit (SelectedItem, SelectedIndex and their change events), built on WinForms (only the members the parts call).
using System;

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit
    {
        /// <summary>Raised whenever the edited value changes.</summary>
        public event EventHandler SelectedValueChanged;

        /// <summary>The item the edited value stands for, or null when it is none of the items.</summary>
        public object SelectedItem
        {
            get
            {
                int index = SelectedIndex;
                return index >= 0 ? Properties.Items[index] : null;
            }
            set { EditValue = value; }
        }

        /// <summary>The index of the edited value among the items; -1 clears the value.</summary>
        public int SelectedIndex
        {
            get { return EditValue == null ? -1 : Properties.Items.IndexOf(EditValue); }
            set { EditValue = (value >= 0 && value < Properties.Items.Count) ? Properties.Items[value] : null; }
        }

        private int m_lastSelectedIndex = -1;

        /// <summary>
        /// A new edit value raises SelectedValueChanged, and SelectedIndexChanged when it moves the
        /// selection to another item (set from the list, in code or by typing an item's text).
        /// </summary>
        protected override void OnEditValueChanged(EventArgs e)
        {
            base.OnEditValueChanged(e);
            int index = SelectedIndex;
            if (index != m_lastSelectedIndex)
            {
                m_lastSelectedIndex = index;
                OnSelectedIndexChanged(EventArgs.Empty);
            }
            EventHandler handler = SelectedValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
