/*
 * Starts a new project after giving any open project a chance to be saved. It then turns the
 * project file produced by the import steps into an undoable new-project command. A
 * CancelEventArgs placed in the LASTCHANCESAVE command's Tag lets that command stop the whole
 * flow.
 */
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.ProjectSetup;

namespace Autodesk.Takeoff.Core.Commands
{
    class NewProjectCommand : ACommand
    {
        public NewProjectCommand( ITakeoffInstance takeoffInstance ) : base( takeoffInstance )
		{
            base.Enabled = true;
		}
		
        public override void DoExecute()
		{
            CancelEventArgs cancel = new CancelEventArgs();
            
            // With no project open there is nothing to save, so Cancel stays false and the new
            // project always proceeds.
            if( base.TakeoffInstance.ActiveProject != null)
            {
                ACommand command = base.TakeoffInstance.TakeoffCore.GetCommandByIdentifier( "LASTCHANCESAVE" );
                command.Tag = cancel;
                command.Execute();
            }

            if(!cancel.Cancel)
            {
                NewProject();
            }
		}

        private void NewProject()
        {
            // The step process advances once and shows any import errors before the import's
            // ProjectFile is read.
            StepCommand process = new StepCommand( base.TakeoffInstance );
            process.GoNext();
            process.ShowImportErrorDialog();

            ITakeoffFileImport import = base.TakeoffInstance.TakeoffCore.TakeoffFileImport;
            string tpFile = import.ProjectFile;

            string projectFile = tpFile;

            // An empty path, or a file that does not exist on disk, ends the method without
            // creating a project.
            if (projectFile.Length > 0)
            {
                FileInfo entry = new FileInfo(projectFile);

                if (entry != null)
                {
                    if ( entry.Exists )
                    {
                        NewProjectUndoableCommand command = new NewProjectUndoableCommand(base.TakeoffInstance, projectFile);
                        UndoableCommandBlock block = new UndoableCommandBlock(command);
                        base.TakeoffInstance.TakeoffCore.OnCommandEvent(block);
                    }
                }
            }
        }
    }
}
