/*
 * Decides whether rules are compiled for basic debugging with Visual Studio, and which folder
 * receives the rule source files for that debugging. The folder comes from the
 * iLogicRuleFolderForVS environment variable, or from a subfolder of the temp path when the
 * variable is not defined. CompileForBasicDebugging derives its answer once from
 * TempSourceFileFolder, which caches the resolved folder, and an empty string there means the
 * feature is off. Problems with the folder are reported in a warning message box only when an
 * Inventor application is present.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.RuleProcessing
{
    /// <summary>
    /// Determines whether rules are compiled for basic debugging with Visual Studio,
    /// and the folder where the rule source files for debugging are written.
    /// </summary>
    internal class BasicDebuggingWithVS
    {
        private const string EnvironmentVariableName = "iLogicRuleFolderForVS";

        /// <summary>
        /// Null until first read, then fixed for the rest of the process even if
        /// TempSourceFileFolder resolves differently later.
        /// </summary>
        private static bool? _compileForBasicDebugging;
        /// <summary>
        /// Null means not yet resolved; an empty string means resolved and switched off.
        /// </summary>
        private static string _tempSourceFileFolder;

        public static bool CompileForBasicDebugging
        {
            get
            {
                if (!_compileForBasicDebugging.HasValue)
                {
                    // For example, a variable set to "0" resolves to an empty folder, so this
                    // becomes false.
                    _compileForBasicDebugging = !string.IsNullOrEmpty(TempSourceFileFolder);
                }
                return _compileForBasicDebugging.Value;
            }
        }

        public static string TempSourceFileFolder
        {
            get
            {
                // A non-empty cached folder that has since been deleted is resolved again, while a
                // cached empty string is kept and not retried.
                if (_tempSourceFileFolder == null ||
                    (!string.IsNullOrEmpty(_tempSourceFileFolder) && !Directory.Exists(_tempSourceFileFolder)))
                {
                    _tempSourceFileFolder = GetTempSourceFileFolder();
                }
                return _tempSourceFileFolder;
            }
        }

        private static string GetTempSourceFileFolder()
        {
            // Null only when the variable is undefined; a defined but blank value falls through
            // and becomes empty after Trim.
            string folder = Environment.GetEnvironmentVariable(EnvironmentVariableName);
            if (folder == null)
            {
                // Without an application there is no default folder, so the feature stays off.
                if (iLogicCentral.Instance.Application == null) return string.Empty;
                try
                {
                    folder = Path.Combine(Path.GetTempPath(), "iLogic Rules");
                    // CreateDirectory also succeeds when the folder already exists, and any
                    // failure switches the feature off.
                    Directory.CreateDirectory(folder);
                }
                catch
                {
                    return string.Empty;
                }
            }

            // Trimming first means a value such as " FALSE " still switches the feature off.
            folder = folder.Trim();
            if (string.IsNullOrEmpty(folder)) return string.Empty;

            // The variable can be used to switch the feature off.
            if (folder == "0" || string.Equals(folder, "false", StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            try
            {
                // A folder named by the variable must already exist, because only the default
                // folder is created.
                if (Directory.Exists(folder))
                {
                    if (FileUtility.HaveWriteAccessToFolder(folder))
                    {
                        return folder;
                    }
                    ShowWarningMessageBox(string.Format(ExceptionMsgs.CannotCreateFileInVSDebugFolder, folder));
                }
                else
                {
                    ShowWarningMessageBox(string.Format(ExceptionMsgs.VSDebugFolderNotFound, folder));
                }
            }
            catch (Exception e)
            {
                ShowWarningMessageBox(string.Format(ExceptionMsgs.ErrorInVSDebugFolderAccess, folder, e.Message));
            }
            return string.Empty;
        }

        private static bool CanShowMessageBox
        {
            get { return iLogicCentral.Instance.Application != null; }
        }

        private static void ShowWarningMessageBox(string message)
        {
            if (!CanShowMessageBox) return;

            // The hint that names the variable is appended to every warning.
            message += Environment.NewLine;
            message += string.Format(ExceptionMsgs.CheckVSFolderEnvironmentVariable, EnvironmentVariableName);
            MessageBox.Show(message, Titles.iLogic, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
