// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.SpinEdit, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A number editor: its value is a decimal, or DBNull when empty.</summary>
    public partial class SpinEdit : TextEdit
    {
        protected override DevExpress.XtraEditors.Repository.RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
        }

        public new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit Properties
        {
            get { return (DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit)base.Properties; }
        }

        protected override object ParseText(string text)
        {
            decimal value;
            if (decimal.TryParse(text, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture, out value))
            {
                return value;
            }
            return string.IsNullOrEmpty(text) ? (object)DBNull.Value : text;
        }
    }
}
