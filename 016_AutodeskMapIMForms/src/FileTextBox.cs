using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical file name box: a text box whose button opens an open or save file dialog with the
    /// box's start folder and filter.
    /// </summary>
    [ToolboxItem(true)]
    public class FileTextBox : Control
    {
        public enum FileTextBoxMode
        {
            Open,
            Save
        }

        private readonly IFileTextBox mGui;

        private FileTextBoxMode mMode = FileTextBoxMode.Open;

        private string mInitialDirectory = "";

        private string mFilter = "";

        private int mFilterIndex = 1;

        public FileTextBox()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.FileTextBox(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.FileTextBox Desktop => (Ui.Desktop.FileTextBox)base.Desktop;

        [DefaultValue(FileTextBoxMode.Open)]
        public FileTextBoxMode Mode
        {
            get { return mMode; }
            set { mMode = value; }
        }

        [DefaultValue("")]
        public string InitialDirectory
        {
            get { return mInitialDirectory; }
            set { mInitialDirectory = value; }
        }

        /// <summary>
        /// The dialog's filter, as description|pattern pairs.
        /// </summary>
        [DefaultValue("")]
        public string Filter
        {
            get { return mFilter; }
            set { mFilter = value; }
        }

        [DefaultValue(1)]
        public int FilterIndex
        {
            get { return mFilterIndex; }
            set { mFilterIndex = value; }
        }

        /// <summary>
        /// The file name is the box's text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Filename
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
