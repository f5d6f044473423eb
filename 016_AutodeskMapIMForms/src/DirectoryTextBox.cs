using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical folder name box: a text box whose button opens a folder dialog at the box's start
    /// folder.
    /// </summary>
    [ToolboxItem(true)]
    public class DirectoryTextBox : Control
    {
        private readonly IDirectoryTextBox mGui;

        private string mInitialDirectory = "";

        public DirectoryTextBox()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.DirectoryTextBox(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.DirectoryTextBox Desktop => (Ui.Desktop.DirectoryTextBox)base.Desktop;

        [DefaultValue("")]
        public string InitialDirectory
        {
            get { return mInitialDirectory; }
            set { mInitialDirectory = value; }
        }

        /// <summary>
        /// The folder name is the box's text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DirectoryName
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
