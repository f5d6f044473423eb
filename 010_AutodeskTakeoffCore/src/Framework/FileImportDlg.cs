using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.ProjectSetup.UI.Resources;

namespace Autodesk.Takeoff.Core.Framework
{
    /// <summary>
    /// The file dialog of the Import command: picks the drawings to add to the project, offering the
    /// formats the project setup names, and remembers the folder in the settings.
    /// </summary>
    internal class FileImportDlg
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        private readonly OpenFileDialog mDialog = new OpenFileDialog();

        public FileImportDlg(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            mDialog.Title = ProjectSetupRes.STR_FILEIMPORTCANCELBUTTONTITLE;
            mDialog.Filter = string.Join("|", new string[] {
                ProjectSetupRes.STR_FILEIMPORT_ALLFORMATS, "*.dwg;*.dwf;*.dwfx;*.pdf;*.png;*.tif;*.tiff;*.jpg;*.jpe;*.jpeg;*.gif",
                ProjectSetupRes.STR_FILEIMPORT_DWGFILES, "*.dwg",
                ProjectSetupRes.STR_FILEIMPORT_DWFFILES, "*.dwf",
                ProjectSetupRes.STR_FILEIMPORT_DWFXFILES, "*.dwfx",
                ProjectSetupRes.STR_FILEIMPORT_PDFFILES, "*.pdf",
                ProjectSetupRes.STR_FILEIMPORT_IMAGEFILES, "*.png;*.tif;*.tiff;*.jpg;*.jpe;*.jpeg;*.gif" });
        }

        public bool Multiselect
        {
            get { return mDialog.Multiselect; }
            set { mDialog.Multiselect = value; }
        }

        public string FileName
        {
            get { return mDialog.FileName; }
            set { mDialog.FileName = value; }
        }

        public string InitialDirectory
        {
            get { return mDialog.InitialDirectory; }
            set { mDialog.InitialDirectory = value; }
        }

        /// <summary>
        /// Shows the dialog; on OK the folder of the chosen files becomes the next start folder.
        /// </summary>
        public DialogResult ShowImportDialog(IWin32Window owner)
        {
            DialogResult result = mDialog.ShowDialog(owner);
            if (result == DialogResult.OK && mDialog.FileNames.Length > 0)
            {
                mTakeoffInstance.TakeoffSettings.ImportDialogLastDirectory = Path.GetDirectoryName(mDialog.FileNames[0]);
            }
            return result;
        }

        public string[] GetFileNames()
        {
            return mDialog.FileNames;
        }
    }
}
