// Stands in for the DevExpress WinForms suite: the selection of DevExpress.XtraEditors.RadioGroup and the today/clear buttons of
// RepositoryItemDateEdit (members part 093 calls).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class RadioGroup
    {
        private bool m_selecting;

        public event EventHandler EditValueChanged;
        public event EventHandler SelectedIndexChanged;

        /// <summary>The index of the checked item's button; -1 when none is checked.</summary>
        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Controls.Count; i++)
                {
                    RadioButton button = Controls[i] as RadioButton;
                    if (button != null && button.Checked)
                    {
                        return i;
                    }
                }
                return -1;
            }
            // Each set raises both events once, even when the same index is set again. DevExpress
            // raises them only when the value actually changes.
            set
            {
                m_selecting = true;
                try
                {
                    for (int i = 0; i < Controls.Count; i++)
                    {
                        RadioButton button = Controls[i] as RadioButton;
                        if (button != null)
                        {
                            button.Checked = i == value;
                        }
                    }
                }
                finally
                {
                    m_selecting = false;
                }
                RaiseChanged();
            }
        }

        /// <summary>The value of the checked item.</summary>
        public object EditValue
        {
            get
            {
                int index = SelectedIndex;
                return index < 0 ? null : Properties.Items[index].Value;
            }
            set
            {
                int found = -1;
                for (int i = 0; i < Properties.Items.Count; i++)
                {
                    if (Equals(Properties.Items[i].Value, value))
                    {
                        found = i;
                        break;
                    }
                }
                // A value that matches no item unchecks every button, and EditValue then reads
                // back as null. DevExpress keeps the value that was set.
                SelectedIndex = found;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            RadioButton button = e.Control as RadioButton;
            if (button != null)
            {
                button.CheckedChanged += delegate
                {
                    if (button.Checked && !m_selecting)
                    {
                        RaiseChanged();
                    }
                };
            }
        }

        private void RaiseChanged()
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemDateEdit
    {
        public bool ShowToday { get; set; }
        public bool ShowClear { get; set; }
    }
}
