// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.ListBoxControl, built on WinForms (only the members the parts call).
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A WinForms list box whose back color comes from its appearance when one is set.</summary>
    public partial class ListBoxControl : ListBox
    {
        private readonly DevExpress.Utils.AppearanceObject m_appearance = new DevExpress.Utils.AppearanceObject();

        public DevExpress.Utils.AppearanceObject Appearance { get { return m_appearance; } }

        public override Color BackColor
        {
            get { return m_appearance.BackColor.IsEmpty ? base.BackColor : m_appearance.BackColor; }
            set { base.BackColor = value; }
        }
    }
}
