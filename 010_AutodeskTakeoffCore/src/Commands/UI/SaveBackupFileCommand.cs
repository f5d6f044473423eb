/*
 * Saves the active project and copies its local file to the path in BackupFile, overwriting any
 * file already there. The save runs with the viewer's IsInternalSave flag raised, and the flag is
 * then set back to its earlier value. Copy failures of the caught types are logged instead of
 * thrown, and an access-denied failure gets one retry after the target is deleted. Afterwards the
 * project is marked not dirty and the form title is reset, whether or not the copy worked. Nothing
 * runs when BackupFile is null or empty, or when the viewer control is not a CompositeViewer.
 */
using System.IO;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Commands.UI
{
    class SaveBackupFileCommand : ACommand
    {


        private string mBackupFileName = string.Empty;

        public SaveBackupFileCommand(ITakeoffInstance instance)
            : base(instance)
        {
        }

        /// <summary>
        /// The BackupFile
        /// </summary>
        public string BackupFile
        {
            set { mBackupFileName = value; }
            get { return mBackupFileName; }
        }

        #region ICuiCommand member
        public override void DoExecute()
        {
            if (string.IsNullOrEmpty(BackupFile))
            {
                return ;
            }

            CompositeViewer compositeViewer = this.TakeoffInstance.TakeoffCore.ViewerControl as CompositeViewer;
            if (compositeViewer != null)
            {
				if (BackupFile != null)
				{
					MetricMonitor.Instance.WriteInfo("BackupFile Length:" + BackupFile.Length, "Path:" + BackupFile);
				}
                string fileName = TakeoffInstance.ActiveProject.FilePath;
                bool isSave = compositeViewer.IsInternalSave;
                // The old flag value is kept in isSave, so the save sees IsInternalSave as true
                // and the flag then returns to what it was before.
                compositeViewer.IsInternalSave = true;
                TakeoffInstance.ActiveProject.Save(false);
                compositeViewer.IsInternalSave = isSave;
                try
                {
                    // The copy source is LocalFilePath, not FilePath, and the true argument lets
                    // an existing backup be overwritten.
                    File.Copy(TakeoffInstance.ActiveProject.LocalFilePath, BackupFile, true);
                }
                catch (System.ArgumentException ex)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to save backup file",ex.Message);
                }
                catch (System.IO.IOException ex)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to save backup file", ex.Message);
                }
                catch (System.UnauthorizedAccessException ex)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to save backup file", ex.Message);
                    try
                    {
                        // On access denied, the existing target is deleted and the copy is tried
                        // once more; any SystemException from this retry is only logged.
                        File.Delete(BackupFile);
                        File.Copy(TakeoffInstance.ActiveProject.LocalFilePath, BackupFile, true);
                    }
                    catch (System.SystemException innerException)
                    {
                        MetricMonitor.Instance.WriteInfo("Failed to save backup file", innerException.Message);
                    }
                }
                catch (System.NotSupportedException ex)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to save backup file", ex.Message);
                }

                // This line is reached after every caught copy outcome, so the project counts as
                // saved even when the backup copy failed.
                TakeoffInstance.ActiveProject.IsDirty = false;
                TakeoffInstance.TakeoffCore.ResetFormTitle();
            }
        }
        #endregion
    }
}
