/*
 * Opens a project file after a chain of checks, each of which shows a message box and stops on
 * failure. The file must differ from the open project's path, must exist, and must open for
 * reading, and unsaved work may be offered for saving first. Only then is the path handed to an
 * OpenUndoableCommand, wrapped in an UndoableCommandBlock and raised through the core's command
 * event. Callers set FileName and CareDirty before Execute; when CareDirty is false the save
 * prompt is skipped.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Autodesk.Takeoff.DataModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Controls;
using System.ComponentModel;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Utilities.Types;

namespace Autodesk.Takeoff.Core.Commands
{
	public class OpenCommand : ACommand
	{
	    private string mFileName = string.Empty;
	    private bool mCareDirty = true;

        public OpenCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
		{
		    base.Enabled = true;
		}

	    public string FileName
	    {
	        get { return mFileName; }
	        set { mFileName = value; }
	    }

        public bool CareDirty
        {
            get { return mCareDirty; }
            set { mCareDirty = value; }
        }

        public override void DoExecute()
		{
		    ITakeoffProject activeProject = mTakeoffInstance.ActiveProject;
            // This is an exact, case-sensitive string match, so the same file written as a
            // different path is not caught here.
            if (activeProject != null && activeProject.FilePath == FileName)
		    {
                ErrMsgReporter.ShowExcliamMsgBox(Resources.Commands.STR_SAMEFILE);
		        return;
		    }
            
		    //Validate File exist?
            if (!File.Exists(FileName))
            {
                ErrMsgReporter.ShowExcliamMsgBox(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.STR_FILE_NOT_FOUND, FileName));
                // After a missing file, the application file name is put back to the open
                // project's path, or cleared when no project is open.
                if (activeProject == null)
				{
					mTakeoffInstance.TakeoffApplication.SetFileName(string.Empty);
				}
				else
				{
					mTakeoffInstance.TakeoffApplication.SetFileName(activeProject.FilePath);
				}
				return;
            }

            //Validate File is valid for open.
            FileStream testStream = null;
            try
            {
                // The stream is only a probe and is closed right away, leaving the load to the
                // undoable command. An IOException is reported as the file already being open, and
                // an access denial as a load error.
                testStream = File.OpenRead(FileName);

            }
            catch (IOException)
            {
                ErrMsgReporter.ShowExcliamMsgBox(Properties.Resources.STR_FILE_ALREADY_OPENED);
                return;
            }
            catch (UnauthorizedAccessException)
            {
                ErrMsgReporter.ShowExcliamMsgBox(Properties.Resources.STR_ERROR_LOADING_FILE);
                return;
            }
            if (testStream != null)
            {
                testStream.Close();
            }

            // A cancel from the save prompt stops the open before any project state changes.
            if (CareDirty && IsCancelOpenFile())
            {
                return;
            }

            OpenUndoableCommand command = new OpenUndoableCommand(base.TakeoffInstance);
		    command.FileName = FileName;

            UndoableCommandBlock block = new UndoableCommandBlock(command);
            base.TakeoffInstance.TakeoffCore.OnCommandEvent( block );
		}

        /// <summary>
        /// Returns true when the file exists, an import service is present, and VerifyFileValidity
        /// reports anything other than Error. A missing file or a null import gives false, and the
        /// user name and version outputs are discarded.
        /// </summary>
        private bool IsValidBackupFile( string backupFile )
        {
            if (File.Exists(backupFile))
            {
                ITakeoffFileImport import = base.TakeoffInstance.TakeoffCore.TakeoffFileImport;
                if (import != null)
                {
                    string userName = string.Empty;
                    string version = string.Empty;
                    double lowestSupportedVersion = 0;
                    FileImportResult result = import.VerifyFileValidity(backupFile, ref userName, false, true, out version, out lowestSupportedVersion);
                    if (result != FileImportResult.Error)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs LASTCHANCESAVE with a fresh CancelEventArgs in its Tag only when a project is open
        /// and a viewer control exists; otherwise Cancel stays false and opening continues.
        /// </summary>
        private bool IsCancelOpenFile()
        {
            CancelEventArgs cancel = new CancelEventArgs();
            if (base.TakeoffInstance.ActiveProject != null && base.TakeoffInstance.TakeoffCore.ViewerControl != null)
            {
                ACommand command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier("LASTCHANCESAVE");
                command.Tag = cancel;

                command.Execute();
            }

            return cancel.Cancel;
        }

        /// <summary>
        /// Unlocks the active TakeoffProject only long enough to set its FilePath. It then renames
        /// the project to the file name part of FileName, refreshes the form title and marks the
        /// project dirty. Finally it detaches itself from Loaded so it acts on one load; with no
        /// active project, only the detaching happens.
        /// </summary>
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            if (base.TakeoffInstance.ActiveProject != null)
            {
                Autodesk.Takeoff.Core.Projects.TakeoffProject project = base.TakeoffInstance.ActiveProject as TakeoffProject;
                if (project != null)
                {
                    project.Locked = false;
                    project.FilePath = FileName;
                    project.Locked = true;
                }

                base.TakeoffInstance.ActiveProject.ProjectName = Path.GetFileName(FileName);
                base.TakeoffInstance.TakeoffCore.ResetFormTitle();

                base.TakeoffInstance.ActiveProject.IsDirty = true;
            }

            base.TakeoffInstance.TakeoffCore.ProjectEventManager.Loaded -= new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
        }
    }
}
