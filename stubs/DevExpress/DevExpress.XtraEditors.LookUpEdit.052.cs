// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.LookUpEdit, its repository item
// and its column infos, built on the suite stand-in's ButtonEdit (only the members the parts call).
// The edit value is the picked row of the data source; the text shows the row's first column, or
// the null text when no row of the source is picked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A drop-down editor that picks one row of its data source.</summary>
    public class LookUpEdit : ButtonEdit
    {
        private ToolStripDropDown m_popup;
        private ListBox m_list;
        private bool m_refreshing;

        public LookUpEdit()
        {
            Properties.Changed += (s, e) => RefreshText();
            ButtonPressed += (s, e) => ShowPopup();
        }

        protected override RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new RepositoryItemLookUpEdit();
        }

        public new RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)base.Properties; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set
            {
                base.EditValue = value;
                RefreshText();
            }
        }

        /// <summary>The index of the picked row in the data source, or -1; set, it picks that row (none for an index past the rows).</summary>
        public int ItemIndex
        {
            get { return Properties.Rows.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Rows.Count ? Properties.Rows[value] : null; }
        }

        /// <summary>The picked row, or null when no row of the data source is picked.</summary>
        public object GetSelectedDataRow()
        {
            int index = ItemIndex;
            return index < 0 ? null : Properties.Rows[index];
        }

        /// <summary>Lists the rows below the editor (each with its columns' values); a click picks one.</summary>
        public void ShowPopup()
        {
            if (Properties.ReadOnly)
            {
                return;
            }
            if (m_popup == null)
            {
                m_list = new ListBox { BorderStyle = System.Windows.Forms.BorderStyle.None, IntegralHeight = true };
                m_list.Click += (s, e) =>
                {
                    if (m_list.SelectedIndex >= 0)
                    {
                        ItemIndex = m_list.SelectedIndex;
                    }
                    m_popup.Close(ToolStripDropDownCloseReason.ItemClicked);
                };
                m_popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
                m_popup.Items.Add(new ToolStripControlHost(m_list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false });
            }
            m_list.Items.Clear();
            foreach (object row in Properties.Rows)
            {
                m_list.Items.Add(string.Join("     ", Properties.GetColumnTexts(row)));
            }
            m_list.SelectedIndex = ItemIndex;
            int height = Math.Max(1, Math.Min(m_list.Items.Count, 8)) * m_list.ItemHeight + 4;
            m_list.Size = new Size(Width, height);
            m_popup.Items[0].Size = m_list.Size;
            m_popup.Size = m_list.Size;
            m_popup.Show(this, new Point(0, Height));
        }

        protected override string FormatValue(object value)
        {
            return Properties.GetDisplayText(value);
        }

        /// <summary>Typed text picks the row that shows it.</summary>
        protected override object ParseText(string text)
        {
            if (m_refreshing)
            {
                return EditValue;
            }
            return Properties.Rows.Cast<object>().FirstOrDefault(r => Properties.GetDisplayText(r) == text);
        }

        protected override void OnEditValueChanged(EventArgs e)
        {
            if (!m_refreshing)
            {
                base.OnEditValueChanged(e);
            }
        }

        /// <summary>Shows the picked row's text, or the null text; the edit value stays.</summary>
        private void RefreshText()
        {
            int index = ItemIndex;
            string text = index < 0 ? (Properties.NullText ?? string.Empty) : Properties.GetDisplayText(Properties.Rows[index]);
            if (Text == text)
            {
                return;
            }
            m_refreshing = true;
            try
            {
                Text = text;
            }
            finally
            {
                m_refreshing = false;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private readonly LookUpColumnInfoCollection m_columns = new LookUpColumnInfoCollection();
        private object m_dataSource;
        private string m_nullText;

        public RepositoryItemLookUpEdit()
        {
            AutoHeight = true;
        }

        /// <summary>Raised when the rows or the null text change, so the editor shows its text again.</summary>
        internal event EventHandler Changed;

        public object DataSource
        {
            get { return m_dataSource; }
            set { m_dataSource = value; OnChanged(); }
        }

        public new string NullText
        {
            get { return m_nullText; }
            set { m_nullText = value; base.NullText = value; OnChanged(); }
        }

        public LookUpColumnInfoCollection Columns { get { return m_columns; } }

        public bool AutoHeight { get; set; }

        /// <summary>The rows are read from the data source when asked for, so there is nothing to prepare.</summary>
        public void ForceInitialize()
        {
        }

        internal IList Rows
        {
            get { return m_dataSource as IList ?? new object[0]; }
        }

        /// <summary>The row's value for each column (the row's own text where there are no columns).</summary>
        internal IEnumerable<string> GetColumnTexts(object row)
        {
            if (m_columns.Count == 0)
            {
                return new[] { row == null ? string.Empty : row.ToString() };
            }
            return m_columns.Select(c =>
            {
                var property = row == null ? null : row.GetType().GetProperty(c.FieldName);
                object value = property == null ? null : property.GetValue(row, null);
                return value == null ? string.Empty : value.ToString();
            });
        }

        internal string GetDisplayText(object row)
        {
            return GetColumnTexts(row).First();
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A column of a look-up editor's rows: the row's field and its caption.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption)
        {
            FieldName = fieldName;
            Caption = caption;
        }

        public string FieldName { get; private set; }
        public string Caption { get; private set; }
    }

    public class LookUpColumnInfoCollection : System.Collections.ObjectModel.Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (LookUpColumnInfo column in columns)
            {
                Add(column);
            }
        }
    }
}
