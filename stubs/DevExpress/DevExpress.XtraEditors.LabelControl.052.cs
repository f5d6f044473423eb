// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.LabelControl, the suite's
// text label, built on the WinForms Label, and the text editor's inner box (TextEdit.MaskBox)
// (only the members the parts call).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        /// <summary>
        /// The inner text box of the editor. Here the editor shows its text itself and has no
        /// inner box, so there is none.
        /// </summary>
        public TextBoxMaskBox MaskBox { get { return null; } }
    }
}
