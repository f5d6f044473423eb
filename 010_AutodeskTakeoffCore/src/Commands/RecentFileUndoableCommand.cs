using System;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Properties;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Represents Recent File Groups Command and knows how to execute.
    /// </summary>
    /// <remarks>
    /// 	<para>
    /// No undo and redo for this command.
    /// </para>
    /// </remarks>
    internal class RecentFileUndoableCommand : AUndoableCommand
    {
        /// <summary>
        /// Maximum size of the recent file list.
        /// </summary>
        private const int MaxRecentFiles = 10;

        /// <summary>
        /// An internal list of recent file.
        /// </summary>
        private ArrayList mRecentFileList;

        /// <summary>
        /// Creates an instance of this command.
        /// </summary>
        /// <param name="takeoffInstance">Instance of Takeoff application.</param>
        public RecentFileUndoableCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance, false, false, true)
        {
            // With no saved list an empty one is used, so Count below never throws and the command
            // starts disabled.
            if (TakeoffInstance.TakeoffSettings.RecentFileList == null)
            {
                mRecentFileList = new ArrayList();
            }
            else
            {
                // A clone, so later changes to the settings list do not shift the indexes this
                // command resolves against.
                mRecentFileList =
                    TakeoffInstance.TakeoffSettings.RecentFileList.Clone() as ArrayList;
            }
            // The command stays disabled while the list is empty, since there is nothing to
            // reopen.
            Enabled = mRecentFileList.Count == 0 ? false : true;
        }

        /// <summary>
        /// Do the execution.
        /// </summary>
        public override void DoExecute()
        {
            int index = TakeoffInstance.TakeoffForm.ActiveRecentFileIndex;
            // An index of -1 means no recent entry is active, and nothing is opened.
            if (index != -1)
            {
                try
                {
                    OpenCommand open_cmd = new OpenCommand(TakeoffInstance);
                    open_cmd.FileName = mRecentFileList[index] as String;
                    // The open runs without the dirty-document check. Whatever prompt the picker
                    // needs must come before this command.
                    open_cmd.CareDirty = false;
                    open_cmd.Execute();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory gets its own fixed message rather than the exception text. Any
                    // other failure shows its own message, and the exception is not rethrown.
                    MessageBox.Show(Properties.Resources.STR_OUTOFMEMORY_EXCEPTION_MESSAGE,
                                    TakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, TakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
            }
        }

        /// <summary>
        /// Undo the execution.
        /// </summary>
        public override void Undo()
        {
            //Nothing
        }

        /// <summary>
        /// Redo the execution.
        /// </summary>
        public override void Redo()
        {
            //Nothing
        }
    }
}
