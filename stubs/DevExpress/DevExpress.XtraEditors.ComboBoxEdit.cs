// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.ComboBoxEdit, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor with a drop-down list of its items.</summary>
    public partial class ComboBoxEdit : ButtonEdit
    {
        private ToolStripDropDown m_popup;
        private ListBox m_list;

        protected override DevExpress.XtraEditors.Repository.RepositoryItemTextEdit CreateRepositoryItem()
        {
            return new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
        }

        public new DevExpress.XtraEditors.Repository.RepositoryItemComboBox Properties
        {
            get { return (DevExpress.XtraEditors.Repository.RepositoryItemComboBox)base.Properties; }
        }

        public event EventHandler SelectedIndexChanged;
        public event DevExpress.XtraEditors.Controls.ClosedEventHandler Closed;

        public bool IsPopupOpen { get { return m_popup != null && m_popup.Visible; } }

        /// <summary>Shows the items below the editor; picking one sets the text.</summary>
        public void ShowPopup()
        {
            if (m_popup == null)
            {
                m_list = new ListBox { BorderStyle = System.Windows.Forms.BorderStyle.None, IntegralHeight = true };
                m_list.Click += (s, e) => PickSelected();
                m_popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
                m_popup.Items.Add(new ToolStripControlHost(m_list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false });
                // Only Normal (an item was picked) or Cancel (any other close) is reported;
                // Immediate and ButtonClick never occur here.
                m_popup.Closed += (s, e) => OnClosed(new DevExpress.XtraEditors.Controls.ClosedEventArgs(
                    e.CloseReason == ToolStripDropDownCloseReason.ItemClicked ? DevExpress.XtraEditors.Controls.PopupCloseMode.Normal : DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel));
            }
            m_list.Items.Clear();
            foreach (object item in Properties.Items)
            {
                m_list.Items.Add(item);
            }
            // Shows at most eight rows and at least one: 3 items give 3 × ItemHeight + 4 pixels,
            // and none gives one row's height. The suite takes its row count from the settings'
            // DropDownRows instead.
            int height = Math.Max(1, Math.Min(m_list.Items.Count, 8)) * m_list.ItemHeight + 4;
            m_list.Size = new Size(Width, height);
            m_popup.Items[0].Size = m_list.Size;
            m_popup.Size = m_list.Size;
            m_popup.Show(this, new Point(0, Height));
        }

        public void ClosePopup()
        {
            if (IsPopupOpen)
            {
                m_popup.Close(ToolStripDropDownCloseReason.ItemClicked);
            }
        }

        private void PickSelected()
        {
            if (m_list.SelectedItem != null)
            {
                // A changed index raises SelectedIndexChanged through the edit value.
                EditValue = m_list.SelectedItem;
            }
            ClosePopup();
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            EventHandler handler = SelectedIndexChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnClosed(DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            DevExpress.XtraEditors.Controls.ClosedEventHandler handler = Closed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
