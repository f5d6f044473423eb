// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.TextEdit, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text editor: a WinForms text box whose value is <see cref="EditValue"/>; key presses are
    /// also raised on its repository item.
    /// </summary>
    public partial class TextEdit : BaseEdit, DevExpress.LookAndFeel.ISupportLookAndFeel
    {
        private readonly DevExpress.LookAndFeel.UserLookAndFeel m_lookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel();
        private readonly DevExpress.XtraEditors.Repository.RepositoryItemTextEdit m_properties;
        private object m_editValue;
        private bool m_settingText;

        public TextEdit()
        {
            m_properties = CreateRepositoryItem();
            m_properties.ReadOnlyChanged += (s, e) => ReadOnly = m_properties.ReadOnly;
        }

        protected virtual DevExpress.XtraEditors.Repository.RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        }

        [Browsable(false)]
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get { return m_lookAndFeel; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit Properties { get { return m_properties; } }

        protected override DevExpress.XtraEditors.Repository.RepositoryItem GetProperties()
        {
            return m_properties;
        }

        public event EventHandler EditValueChanged;

        /// <summary>The edited value; its text is shown, DBNull and null show nothing.</summary>
        public virtual object EditValue
        {
            get { return m_editValue; }
            set
            {
                m_editValue = value;
                m_settingText = true;
                try
                {
                    // The shown text is the value's ToString here and none of the Mask settings
                    // apply, while the suite's editor formats and edits its text through the mask.
                    base.Text = (value == null || value is DBNull) ? string.Empty : FormatValue(value);
                }
                finally
                {
                    m_settingText = false;
                }
                OnEditValueChanged(EventArgs.Empty);
            }
        }

        protected virtual string FormatValue(object value)
        {
            return value.ToString();
        }

        /// <summary>The value the typed text stands for.</summary>
        protected virtual object ParseText(string text)
        {
            return text;
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            EventHandler handler = EditValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!m_settingText)
            {
                IsModified = true;
                m_editValue = ParseText(base.Text);
                OnEditValueChanged(EventArgs.Empty);
            }
            base.OnTextChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                m_properties.RaiseKeyDown(this, e);
            }
        }
    }
}
