// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.DateEdit and its repository item, built on WinForms (only the members the parts call).
using System;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A date editor: its value is a DateTime, shown as a short date; the NullDate of its settings
    /// (DateTime.MinValue unless set) shows as empty. Up and Down move the date by a day.
    /// </summary>
    public partial class DateEdit : ButtonEdit
    {
        protected override DevExpress.XtraEditors.Repository.RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
        }

        public new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit Properties
        {
            get { return (DevExpress.XtraEditors.Repository.RepositoryItemDateEdit)base.Properties; }
        }

        public event DevExpress.XtraEditors.Controls.SpinEventHandler Spin;

        /// <summary>The edited date; DateTime.MinValue while the editor holds no date.</summary>
        public DateTime DateTime
        {
            get { return EditValue is DateTime ? (DateTime)EditValue : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override string FormatValue(object value)
        {
            if (Equals(value, Properties.NullDate))
            {
                return string.Empty;
            }
            return value is DateTime ? ((DateTime)value).ToString("d", CultureInfo.CurrentCulture) : value.ToString();
        }

        protected override object ParseText(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && !Properties.ReadOnly)
            {
                DevExpress.XtraEditors.Controls.SpinEventArgs spin = new DevExpress.XtraEditors.Controls.SpinEventArgs(e.KeyCode == Keys.Up);
                DevExpress.XtraEditors.Controls.SpinEventHandler handler = Spin;
                if (handler != null)
                {
                    handler(this, spin);
                }
                if (!spin.Handled && EditValue is DateTime)
                {
                    DateTime = DateTime.AddDays(spin.IsSpinUp ? 1 : -1);
                }
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemDateEdit()
        {
            NullDate = DateTime.MinValue;
        }

        /// <summary>The value that stands for no date.</summary>
        public object NullDate { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public partial class SpinEventArgs : System.ComponentModel.HandledEventArgs
    {
        public SpinEventArgs(bool isSpinUp)
        {
            IsSpinUp = isSpinUp;
        }

        public bool IsSpinUp { get; private set; }
    }
}
