// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.Repository.RepositoryItem, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings an editor is built from; editors raise its events too.</summary>
    public partial class RepositoryItem : Component
    {
        private int m_updateCount;

        public RepositoryItem()
        {
            Appearance = new DevExpress.Utils.AppearanceObject();
        }

        public DevExpress.Utils.AppearanceObject Appearance { get; private set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        private bool m_readOnly;

        /// <summary>Editors built on this item take no typing while it is set.</summary>
        public bool ReadOnly
        {
            get { return m_readOnly; }
            set
            {
                m_readOnly = value;
                EventHandler handler = ReadOnlyChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ReadOnlyChanged;

        public event KeyEventHandler KeyDown;

        /// <summary>
        /// This only counts nesting levels. No change notification is held back, and EndUpdate
        /// triggers nothing, whereas DevExpress defers the editor's refresh until the last
        /// EndUpdate.
        /// </summary>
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
        }

        /// <summary>Raised by an editor built on this item, with the editor as sender.</summary>
        protected internal virtual void RaiseKeyDown(object editor, KeyEventArgs e)
        {
            KeyEventHandler handler = KeyDown;
            if (handler != null)
            {
                handler(editor, e);
            }
        }
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public partial class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
    }

    public partial class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items = new DevExpress.XtraEditors.Controls.ComboBoxItemCollection();
            AutoComplete = true;
        }

        public DevExpress.XtraEditors.Controls.ComboBoxItemCollection Items { get; private set; }
        public DevExpress.XtraEditors.Controls.TextEditStyles TextEditStyle { get; set; }
        public bool AutoComplete { get; set; }
        public bool CycleOnDblClick { get; set; }
        public DevExpress.XtraEditors.Controls.PopupBorderStyles PopupBorderStyle { get; set; }
        public DevExpress.XtraEditors.Controls.ResizeMode PopupResizeMode { get; set; }
        public bool PopupSizeable { get; set; }
    }

    public partial class RepositoryItemImageComboBox : RepositoryItemComboBox
    {
        public RepositoryItemImageComboBox()
        {
            Items = new DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection(this);
        }

        /// <summary>
        /// Hides the base Items with a separate collection, so code that reaches this item as a
        /// RepositoryItemComboBox reads a different list. In DevExpress both give the same
        /// collection.
        /// </summary>
        public new DevExpress.XtraEditors.Controls.ImageComboBoxItemCollection Items { get; private set; }
        public object SmallImages { get; set; }
    }

    public partial class RepositoryItemPictureEdit : RepositoryItem
    {
    }
}
