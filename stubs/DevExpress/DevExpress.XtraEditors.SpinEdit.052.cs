// Stands in for the DevExpress WinForms suite: the value members of DevExpress.XtraEditors.SpinEdit, built on WinForms (only the members the parts call).
using System;
using System.Globalization;

namespace DevExpress.XtraEditors
{
    public partial class SpinEdit
    {
        /// <summary>Raised whenever the edited value changes.</summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// The edited number: 0 while empty; a value set is kept within MinValue and MaxValue
        /// when they bound a range, and truncated unless IsFloatValue.
        /// </summary>
        public decimal Value
        {
            get
            {
                object value = EditValue;
                if (value == null || value is DBNull)
                {
                    return 0m;
                }
                decimal number;
                if (value is string)
                {
                    return decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.CurrentCulture, out number) ? number : 0m;
                }
                return Convert.ToDecimal(value, CultureInfo.CurrentCulture);
            }
            set
            {
                decimal number = Properties.IsFloatValue ? value : decimal.Truncate(value);
                if (Properties.MaxValue > Properties.MinValue)
                {
                    number = Math.Max(Properties.MinValue, Math.Min(Properties.MaxValue, number));
                }
                EditValue = number;
            }
        }

        protected override void OnEditValueChanged(EventArgs e)
        {
            base.OnEditValueChanged(e);
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemSpinEdit
    {
        public RepositoryItemSpinEdit()
        {
            IsFloatValue = true;
        }

        public bool IsFloatValue { get; set; }
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
    }
}
