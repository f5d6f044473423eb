/*
 * Keeps a most-recent-first list of opened file paths, capped at ten, and pushes every change to
 * the main form and the stored settings. The constructor copies the list from the settings and
 * enables the command only when that list has entries. Executing first runs the "LASTCHANCESAVE"
 * command, which can cancel the open through the event args it is handed. If it does not cancel, a
 * RecentFileUndoableCommand is wrapped in an UndoableCommandBlock and passed to the core's command
 * event.
 */
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.ProjectFunctors;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <remarks>
    /// Internal command - not externally exposed.
    /// </remarks>
    internal class RecentFileCommand : ACommand
    {
        //max number of recent files
        private const int MaxRecentFiles = 10;
		
        //recent file list
        private ArrayList mRecentFileList;

		#region Constructor
        public RecentFileCommand(ITakeoffInstance takeoffInstance) : base(takeoffInstance)
        {
			if(TakeoffInstance.TakeoffSettings.RecentFileList == null)
            {
				mRecentFileList = new ArrayList();
			}
			else
			{
				// The clone keeps this list separate, so edits reach the settings only when the
				// setter copies them back.
				mRecentFileList = TakeoffInstance.TakeoffSettings.RecentFileList.Clone() as ArrayList;
			}
			this.Enabled = mRecentFileList.Count > 0;
        }
		#endregion

		#region DoExecute Override
        public override void DoExecute()
        {
			if( IsCancelOpenFile() )
				return;
			
            RecentFileUndoableCommand cmd = new RecentFileUndoableCommand(TakeoffInstance);
            UndoableCommandBlock ucb = new UndoableCommandBlock(cmd);
            TakeoffInstance.TakeoffCore.OnCommandEvent(ucb);
        }
		#endregion

		#region Public Properties
        public ArrayList RecentFileList
        {
			set 
            {
				mRecentFileList = value;
				if(mRecentFileList == null)
                {
					mRecentFileList = new ArrayList();
				}
                Enabled = mRecentFileList.Count > 0;
				if(TakeoffInstance.TakeoffForm != null)
                {
					TakeoffInstance.TakeoffForm.SetRecentFileList(mRecentFileList);
				}
				// Clear then AddRange refills the settings' existing list object rather than
				// replacing it.
				if(TakeoffInstance.TakeoffSettings.RecentFileList != null)
                {
					TakeoffInstance.TakeoffSettings.RecentFileList.Clear();
					TakeoffInstance.TakeoffSettings.RecentFileList.AddRange(mRecentFileList);
				}
			}
        }
		#endregion

		#region Public Methods
        public void FileOpened(string PathName)
        {
			string pathNameToAdd = PathName;
			// A backup file is listed under its original file's path.
			if( BackupFileNameGenerator.IsBackupFile( pathNameToAdd ) )
			{
				pathNameToAdd = BackupFileNameGenerator.GetOriginalFilePath( PathName );
			}

			// The loop breaks right after Remove so it does not keep enumerating a list it has
			// just changed. For example, opening b with [a, b, c] gives [b, a, c].
			foreach(string filePath in mRecentFileList)
            {
                if(filePath == pathNameToAdd)
                {
                    mRecentFileList.Remove(pathNameToAdd);
                    break;
                }
            }
            // A path that was already listed has just been removed, so only a new path can drop
            // the oldest entry and keep the count at ten.
            if (mRecentFileList.Count >= MaxRecentFiles)
            {
                mRecentFileList.RemoveAt(mRecentFileList.Count - 1);
            }
			
            mRecentFileList.Insert(0, pathNameToAdd);
            RecentFileList = mRecentFileList;
        }
		#endregion

		#region Helper Methods
		private bool IsCancelOpenFile()
		{
			CancelEventArgs e = new CancelEventArgs();
			
			if( TakeoffInstance.ActiveProject != null )
			{
				if( TakeoffInstance.TakeoffCore.ViewerControl != null )
				{
					ACommand cmd = TakeoffInstance.TakeoffCore.GetCommandByIdentifier("LASTCHANCESAVE");
					// The command reports cancellation through the args passed as Tag. With no
					// active project or no viewer, Cancel stays false.
					cmd.Tag = e;
					cmd.Execute();
				}
			}
			
			return e.Cancel;
		}
		#endregion
	}
}
