using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// Lets each data-file editor set the dialog filter, whether more files or multi-select are
    /// allowed, and which file names are accepted.
    /// </summary>
    public interface IDataFilesEditStrategy
    {
        /// <summary>
        /// Returns the 'OpenFileDialog' filter text used to instantiate
        /// an 'OpenFileDialog'.
        /// </summary>
        string OpenFileDialogFilter(DataFilesBuffer dataFiles);

        bool CanAddNewFiles(DataFilesBuffer dataFiles);
        bool OpenFileDialogMultiSelect(DataFilesBuffer dataFiles);

        /// <summary>
        /// Verifies (file name, file extension, etc.) one or more data files.
        /// </summary>
        /// <param name="files">data file names</param>
        bool VerifyFiles(string[] files);
    }
}
