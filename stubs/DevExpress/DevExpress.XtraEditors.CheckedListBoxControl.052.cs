// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.CheckedListBoxControl and its
// item-check event, built on WinForms' CheckedListBox (only the members the parts call).
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A checked list whose ItemCheck is raised once the item's new state is in place.</summary>
    public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
    {
        private bool m_settingState;

        /// <summary>Kept only: the WinForms list selects one item at a time.</summary>
        public new SelectionMode SelectionMode { get; set; }

        public new event DevExpress.XtraEditors.Controls.ItemCheckEventHandler ItemCheck;

        protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);
            if (m_settingState)
            {
                return;
            }
            m_settingState = true;
            try
            {
                SetItemCheckState(ice.Index, ice.NewValue);
            }
            finally
            {
                m_settingState = false;
            }
            ItemCheck?.Invoke(this, new DevExpress.XtraEditors.Controls.ItemCheckEventArgs(ice.Index, ice.NewValue));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    public class ItemCheckEventArgs : System.EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; private set; }

        public CheckState State { get; private set; }
    }
}
