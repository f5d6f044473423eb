/*
 * Modal dialog with a text box and OK and Cancel buttons; ContentText reads and writes the text
 * box directly, so callers set it before showing and read it after.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.IndustryModelEditor
{
    public partial class ViewEditTextDialog : Form
    {
        public ViewEditTextDialog()
        {
            InitializeComponent();
            this.Icon = Icons.GetWindowIcon(IconNames.Help_Index);
        }

        public string ContentText
        {
            get { return this.txtContent.Text; }
            set { this.txtContent.Text = value; }
        }
    }
}
