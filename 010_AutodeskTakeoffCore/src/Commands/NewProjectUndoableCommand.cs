/*
 * Opens a newly created project file by running an OpenCommand for it, and shows any failure in a
 * message box instead of letting it escape. Undo and Redo are empty, so the command sits on the
 * undo stack without reversing the open.
 */
using System;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// command: successfully create a new project ,open the project
    /// </summary>
    [DataOperationAttribute()]
    class NewProjectUndoableCommand : AUndoableCommand
    {
        #region Members
        string mProjectFile;
        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoffInstance</param>
        public NewProjectUndoableCommand(ITakeoffInstance takeoffInstance, string projectFile)
            : base(takeoffInstance, false, false, true)
        {
            this.Enabled = true;
            mProjectFile = projectFile;
        }
        #endregion

        #region Overridden Functions

        /// <summary>
        /// when ui invokes it, do execute
        /// </summary>
        public override void DoExecute()
        {
            // A null or empty path skips the open entirely and shows no message.
            if (mProjectFile != null && mProjectFile.Length > 0)
            {
                try
                {
                    // FileName and CareDirty are set before Execute is called, so the open runs
                    // with these values in place.
                    OpenCommand openCommand = new OpenCommand(this.TakeoffInstance);
                    openCommand.FileName = mProjectFile;
                    openCommand.CareDirty = false;
                    openCommand.Execute();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory failures show a fixed resource message instead of the
                    // exception text. This catch must stay ahead of the general Exception catch,
                    // because C# rejects a specific catch placed after one that already covers it.
                    MessageBox.Show(Autodesk.Takeoff.Core.Properties.Resources.STR_OUTOFMEMORY_EXCEPTION_MESSAGE, mTakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, mTakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
            }
        }

        /// <summary>
        /// undo
        /// </summary>
        public override void Undo()
        {
            // do nothing
        }

        /// <summary>
        /// redo
        /// </summary>
        public override void Redo()
        {
            // do nothing
        }
        #endregion
    }
}
