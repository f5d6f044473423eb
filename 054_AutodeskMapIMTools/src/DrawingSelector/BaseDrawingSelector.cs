using Autodesk.Map.IM.Tools.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Tools.DrawingSelector
{
    /// <summary>
    /// Base drawing selector class.
    /// </summary>
    public abstract class BaseDrawingSelector : IDrawingSelector
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILog logger = LogManager.GetLogger(typeof(BaseDrawingSelector));

        /// <summary>
        /// The "Templates" subfolder.
        /// </summary>
        private const string TemplateSubFolderName = "Template";

        /// <summary>
        /// The "Industry Templates" subfolder.
        /// </summary>
        private const string IndustryTemplateSubFolderName = "Industry Templates";

        /// <summary>
        /// Special "Embedded" folder.
        /// </summary>
        private const string EmbeddedSubFolder = "Embedded";

        /// <summary>
        /// Drawing Template file extension.
        /// </summary>
        private const string DwtFileExtension = ".dwt";

        /// <summary>
        /// Drawing file extension.
        /// </summary>
        private const string DwgFileExtension = ".dwg";

        /// <summary>
        /// The all filter.
        /// </summary>
        private readonly string allFilter = string.Format(
            "{0} (*.dwt, *.dwg)|*.dwt;*.dwg|{1} (*.dwt)|*.dwt|{2} (*.dwg)|*.dwg",
            Resources.BaseDrawingSelectorOpenFileDialogAllFiles,
            Resources.BaseDrawingSelectorOpenFileDialogDrawingTemplate,
            Resources.BaseDrawingSelectorOpenFileDialogDrawing);

        /// <summary>
        /// The .dwt filter.
        /// </summary>
        private readonly string dwtFilter = string.Format(
            "{0} (*.dwt)|*.dwt",
            Resources.BaseDrawingSelectorOpenFileDialogDrawingTemplate);

        /// <summary>
        /// The .dwg filter.
        /// </summary>
        private readonly string dwgFilter = string.Format(
            "{0} (*.dwg)|*.dwg",
            Resources.BaseDrawingSelectorOpenFileDialogDrawing);

        /// <summary>
        /// The Open File Dialog initial directory.
        /// </summary>
        private string openFileDialogInitialDirectory;
        /// <summary>
        /// Validation runs by default; callers turn it off through IsValidationEnabled to skip
        /// Validate in OpenDrawing.
        /// </summary>
        private bool isValidationEnabled = true;

        /// <summary>
        /// Remembered by OpenFileDialog because IsValidFileExtension, called from the dialog's
        /// FileOk handler and from GetDrawingFromByteArray, reads it instead of taking a parameter.
        /// </summary>
        private BaseDrawingSelector.DrawingExtensions drawingExtension;

        public enum DrawingExtensions
        {
            All = 0,
            Dwt = 1,
            Dwg = 2
        }

        /// <summary>
        /// Reads the Drawing file or the Drawing template in the memory. 
        /// </summary>
        /// <param name="selectedDrawingFile">
        /// The full path of the selected drawing file.
        /// </param>
        /// <param name="extractedSqliteFiles">
        /// The extracted SQLite files.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="fileAccess">
        /// The desired access level.
        /// </param>
        /// <returns>
        /// A value indicating whether the Drawing was successfully read into the memory and SQLite files were extracted.
        /// </returns>
        public abstract bool ReadDrawingIntoMemoryAndExtractSqliteFiles(
            string selectedDrawingFile, out IList<string> extractedSqliteFiles, out string message, FileAccess fileAccess = FileAccess.ReadWrite);

        /// <summary>
        /// Opens the drawing from the specified drawingFile url or invokes the built-in file dialog caused to select a drawing and then open it.
        /// </summary>
        /// <param name="extractedSqliteFiles">
        /// The extracted SQLite files.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="drawingExtension">
        /// The Drawing extension to be used in the Open File Dialog.
        /// </param>
        /// <param name="selectedDrawingFile">
        /// The full path of the selected drawing file.
        /// </param>
        /// <param name="title">
        /// The title of Open File Dialog.
        /// </param>
        /// <param name="initialDirectory">
        /// The directory where the Open File Dialog should be opened in.
        /// </param>
        /// <param name="fileAccess">
        /// The desired access level.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file was opened successfully, <c>false</c> otherwise.
        /// </returns>
        public bool OpenDrawing(
            out IList<string> extractedSqliteFiles,
            out string message,
            DrawingExtensions drawingExtension = DrawingExtensions.All,
            string selectedDrawingFile = "",
            string title = "",
            string initialDirectory = "",
            FileAccess fileAccess = FileAccess.ReadWrite)
        {
            extractedSqliteFiles = null;
            message = null;

            // A given path skips the dialog; the dialog only opens for a null or empty path, and
            // cancelling it ends with false and null outputs.
            if (string.IsNullOrEmpty(selectedDrawingFile) &&
                !this.OpenFileDialog(out selectedDrawingFile, drawingExtension, title, initialDirectory))
            {
                return false;
            }

            // The lock test runs before reading so a file held elsewhere is reported through
            // message rather than failing inside the read.
            if (this.IsDrawingInUse(selectedDrawingFile, out message, fileAccess))
            {
                return false;
            }

            if (!this.ReadDrawingIntoMemoryAndExtractSqliteFiles(selectedDrawingFile, out extractedSqliteFiles, out message, fileAccess))
            {
                return false;
            }

            // Validate runs only after a successful read, so overrides can rely on the extracted
            // files being present.
            if (this.IsValidationEnabled && !this.Validate(out message))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens the drawing from the specified drawingFile url or invokes the built-in file dialog caused to select a drawing and then open it.
        /// </summary>
        /// <param name="selectedDrawingFile">
        /// The full path of the selected drawing file.
        /// </param>
        /// <param name="drawingExtension">
        /// The Drawing extension to be used in the Open File Dialog.
        /// </param>
        /// <param name="title">
        /// The title of Open File Dialog.
        /// </param>
        /// <param name="initialDirectory">
        /// The directory where the Open File Dialog should be opened in.
        /// </param>
        /// <returns>
        /// <c>true</c> if the file was opened successfully, <c>false</c> otherwise.
        /// </returns>
        public bool OpenDrawingSimple(out string selectedDrawingFile, DrawingExtensions drawingExtension = DrawingExtensions.All, string title = "", string initialDirectory = "")
        {
            return this.OpenFileDialog(out selectedDrawingFile, drawingExtension, title, initialDirectory);
        }

        /// <summary>
        /// Determines whether the drawing is in use (currently opened) or not.
        /// </summary>
        /// <param name="selectedDrawingFile">
        /// The selected drawing file.
        /// </param>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="fileAccess">
        /// The desired access level.
        /// </param>
        /// <returns>
        /// Returns <c>true</c> if the drawing is in use (currently opened), <c>false</c> otherwise.
        /// </returns>
        private bool IsDrawingInUse([NotNull] string selectedDrawingFile, out string message, FileAccess fileAccess = FileAccess.ReadWrite)
        {
            message = null;

            // A missing file is reported as not in use; any failure to open it is left to the read
            // step.
            if (!File.Exists(selectedDrawingFile))
            {
                return false;
            }

            try
            {
                // Opening with FileShare.None succeeds only when no other handle is open; the
                // stream is closed at once so the real read can open it again.
                using (new FileStream(selectedDrawingFile, FileMode.Open, fileAccess, FileShare.None))
                {
                }

                return false;
            }
            catch (System.Exception)
            {
                // Ignore. In case of any IO exception, we assume the file is opened by another process
            }

            // Every exception, including access denied or a bad path, lands here and is reported
            // as the file being in use.
            message = string.Format(Resources.BaseDrawingSelectorOpenFileDialogDrawingInUse, selectedDrawingFile);
            return true;
        }

        /// <summary>
        /// Opens the file dialog in order the user to select a file.
        /// </summary>
        /// <param name="selectedDrawingFile">The Drawing file.</param>
        /// <param name="drawingExtension">The Drawing extension to be used in the Open File Dialog.</param>
        /// <param name="title">The title of Open File Dialog.</param>
        /// <param name="initialDirectory">The directory where the Open File Dialog should be opened in.</param>
        /// <returns>
        /// <c>true</c> if user has selected a File (new file or the current file) from the open file dialog, <c>false</c> otherwise.
        /// </returns>
        private bool OpenFileDialog(out string selectedDrawingFile, DrawingExtensions drawingExtension, string title, string initialDirectory)
        {
            // Stored on the instance so the FileOk handler validates against the same filter
            // chosen here.
            this.drawingExtension = drawingExtension;

            selectedDrawingFile = null;
            string fileFilter;

            switch (this.drawingExtension)
            {
                case DrawingExtensions.Dwt:
                    fileFilter = this.dwtFilter;
                    break;
                case DrawingExtensions.Dwg:
                    fileFilter = this.dwgFilter;
                    break;
                default:
                    fileFilter = this.allFilter;
                    break;
            }

            if (string.IsNullOrEmpty(initialDirectory))
            {
                initialDirectory = this.GetOpenFileDialogInitialDirectory();
            }

            using (OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = @title,
                CheckFileExists = true,
                Multiselect = false,
                Filter = fileFilter,
                InitialDirectory = initialDirectory
            })
            {
                openFileDialog.FileOk += (sender, e) =>
                {
                    // The pattern match also guards against a sender of another type, in which
                    // case the selection is accepted unchecked.
                    if (!(sender is OpenFileDialog s))
                    {
                        return;
                    }

                    // Cancelling FileOk keeps the dialog open, so typing a name with another
                    // extension cannot bypass the filter.
                    if (!this.IsValidFileExtension(Path.GetExtension(s.FileName)))
                    {
                        e.Cancel = true;
                    }
                };

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    selectedDrawingFile = openFileDialog.FileName;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified file extension is a valid one or not.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns>
        /// <c>true</c> if the specified file extension is a valid one, <c>false</c> otherwise.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// Throws argument exception for null or empty <c>fileExtension</c>.
        /// </exception>
        private bool IsValidFileExtension([NotNull] string fileExtension)
        {
            // Path.GetExtension returns an empty string for a name without extension, so such a
            // name throws here.
            if (string.IsNullOrEmpty(fileExtension))
            {
                throw new ArgumentException("fileExtension");
            }

            bool result = false;
            switch (this.drawingExtension)
            {
                case DrawingExtensions.Dwt:
                    if (fileExtension.Equals(DwtFileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }

                    break;
                case DrawingExtensions.Dwg:
                    if (fileExtension.Equals(DwgFileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }

                    break;
                // All and any value outside the enum accept both extensions.
                default:
                    if (fileExtension.Equals(DwgFileExtension, StringComparison.OrdinalIgnoreCase)
                             || fileExtension.Equals(DwtFileExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        result = true;
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Determines and creates a special temporary folder for embedded industry information.
        /// </summary>
        /// <returns>A string denoting the temporary "Embedded" folder full path.</returns>
        protected string GetSqliteFileTemporaryFolder()
        {
            string embeddedFolder = Path.Combine(Path.GetTempPath(), EmbeddedSubFolder);
            if (!Directory.Exists(embeddedFolder))
            {
                try
                {
                    Directory.CreateDirectory(embeddedFolder);
                }
                catch (IOException)
                {
                    // If the shared folder cannot be created, a fresh folder directly under the
                    // temp path is returned and callers write there.
                    string fallbackFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(fallbackFolder);
                    return fallbackFolder;
                }
            }

            // A new GUID folder per call keeps extractions apart, so deleting one folder does not
            // touch another drawing's files.
            string tmpFolderName = Path.Combine(embeddedFolder, Guid.NewGuid().ToString("N"));
            if (!Directory.Exists(tmpFolderName))
            {
                try
                {
                    Directory.CreateDirectory(tmpFolderName);
                }
                catch (IOException)
                {
                    // Falls back to the shared folder, so files of several calls can then end up
                    // side by side.
                    return embeddedFolder;
                }
            }

            return tmpFolderName;
        }

        /// <summary>
        /// Deletes the special folder containing the embedded industry information as well
        /// as the files related to the temporary folder.
        /// </summary>
        /// <param name="embeddedIndustrySqliteFiles">
        /// Collection of embedded sqlite folders.
        /// </param>
        protected void DeleteExtractedSqliteFiles([NotNull] IEnumerable<string> embeddedIndustrySqliteFiles)
        {
            if (embeddedIndustrySqliteFiles == null)
            {
                throw new ArgumentNullException("embeddedIndustrySqliteFiles");
            }

            // Missing files are skipped, so calling this twice on the same list is harmless.
            foreach (string file in embeddedIndustrySqliteFiles)
            {
                if (!File.Exists(file))
                {
                    continue;
                }

                try
                {
                    string directoryName = Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(directoryName) && Directory.Exists(directoryName))
                    {
                        // The whole parent folder is deleted recursively, including any other
                        // files in it; this assumes each file sits in its own folder from
                        // GetSqliteFileTemporaryFolder.
                        Directory.Delete(directoryName, true);
                    }
                }
                catch (System.Exception e)
                {
                    // Deletion failures are only logged so the remaining folders are still
                    // processed.
                    this.logger.Warn(e.Message, e);
                }
            }
        }

        /// <summary>
        /// Returns the instances of the Industry Model's templates sub-folder.
        /// </summary>
        /// <returns>
        /// An <see attribute="string"/> denoting the Industry Model templates sub-folder path.
        /// </returns>
        protected virtual string GetOpenFileDialogInitialDirectory()
        {
            // The path is computed once per instance and cached; a failed lookup returns empty and
            // is retried on the next call.
            if (string.IsNullOrEmpty(this.openFileDialogInitialDirectory))
            {
                try
                {
                    this.openFileDialogInitialDirectory = Config.InstallationInfo.LocalRootFolder;
                }
                catch (System.Exception)
                {
                    return string.Empty;
                }

                this.openFileDialogInitialDirectory = Path.Combine(this.openFileDialogInitialDirectory, TemplateSubFolderName);
                this.openFileDialogInitialDirectory = Path.Combine(this.openFileDialogInitialDirectory, IndustryTemplateSubFolderName);
                // The trailing separator makes the value read as a directory path.
                this.openFileDialogInitialDirectory += Path.DirectorySeparatorChar;
                if (!Directory.Exists(this.openFileDialogInitialDirectory))
                {
                    // The cached value stays set even though the folder is missing, so later calls
                    // return it without checking again.
                    return string.Empty;
                }
            }

            return this.openFileDialogInitialDirectory;
        }

        /// <summary>
        /// Reads the selected drawing file into a byte array.
        /// </summary>
        /// <param name="selectedDrawingFile">The full path to the selected drawing.</param>
        /// <returns>The selected drawing read into a byte array.</returns>
        /// <exception cref="ArgumentException">
        /// The exception is thrown when selectedDrawingFile is null or empty string.
        /// </exception>
        [CanBeNull]
        public byte[] GetDrawingAsByteArray([NotNull] string selectedDrawingFile)
        {
            if (string.IsNullOrEmpty(selectedDrawingFile))
            {
                throw new ArgumentException("selectedDrawingFile");
            }

            if (!File.Exists(selectedDrawingFile))
            {
                // Null instead of an exception when the file does not exist.
                return null;
            }

            return File.ReadAllBytes(selectedDrawingFile);
        }

        /// <summary>
        /// Writes the drawing from a byte array into a file.
        /// </summary>
        /// <param name="drawingAsByteArray">The drawing as byte array.</param>
        /// <param name="drawingFileName">Name of the drawing file.</param>
        /// <returns>The path to the drawing file.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when the drawing as byte array parameter is null.</exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown when the passed drawing file name parameter is null or it contains an invalid extension.
        /// </exception>
        public string GetDrawingFromByteArray([NotNull] byte[] drawingAsByteArray, [NotNull] string drawingFileName)
        {
            if (drawingAsByteArray == null)
            {
                throw new ArgumentNullException("drawingAsByteArray");
            }

            if (string.IsNullOrEmpty(drawingFileName))
            {
                throw new ArgumentException("selectedDrawingFile");
            }

            // The check uses the extension last chosen in OpenFileDialog, All if no dialog has
            // been shown on this instance.
            if (!this.IsValidFileExtension(Path.GetExtension(drawingFileName)))
            {
                throw new ArgumentException("The passed drawing file name parameter contains an invalid extension. Valid extensions are .dwt and .dwg!");
            }

            // drawingFileName is joined unchanged, so a name containing a path is placed relative
            // to, or in place of, the temporary folder.
            string tempFile = Path.Combine(this.GetSqliteFileTemporaryFolder(), drawingFileName);
            // An existing file with the same name in that folder is overwritten.
            File.WriteAllBytes(tempFile, drawingAsByteArray);

            return tempFile;
        }

        /// <summary>
        /// Performs extra validation for the drawing against the associated sqlite file (if extracted).
        /// </summary>
        /// <param name="message">The optional message.</param>
        /// <returns><c>true</c>, if validation passed, <c>false</c> - otherwise.</returns>
        public virtual bool Validate(out string message)
        {
            // Default accepts every drawing; derived selectors override it for extra checks.
            message = null;
            return true;
        }

        public bool IsValidationEnabled
        {
            get { return this.isValidationEnabled; }
            set { this.isValidationEnabled = value; }
        }
    }
}
