/*
 * Undoable command that broadcasts a change of the workbook filter mode on the core event manager.
 * Executing raises WorkbookFilterChanged with the sheet-only flag given at construction. Undoing
 * raises the same event with the opposite flag, so undo gives back the earlier mode only when that
 * mode was the opposite of the new one.
 */
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Attributes;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core
{
    namespace Commands
    {
        namespace Undoable
        {
            #region WorkbookFilterChangedCommand
            /// <summary>
            /// An undoable command for filter on/off
            /// </summary>
            [DataOperation]
            public class WorkbookFilterChangedCommand : AUndoableCommand
            {
                /// <summary>
                /// Fixed at construction, e.g. true makes execute send true and undo send false.
                /// </summary>
                private bool mSheetOnly;

                /// <summary>
                /// Initializes the WorkbookFilterChangedCommand class.
                /// </summary>
                /// <param name="takeoffInstance">ITakeoffInstance interface</param>				
                public WorkbookFilterChangedCommand(ITakeoffInstance takeoffInstance, bool sheetOnly)
                    : base(takeoffInstance, true, true, false)
                {
                    mSheetOnly = sheetOnly;
                }

                /// <summary>
                /// Sends the negated flag rather than a saved previous state, so undo keeps no
                /// record of the mode before execute.
                /// </summary>
                public override void Undo()
                {
                    ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("WorkbookFilterChanged",
                        new WorkbookFilterChangedEventArgs(!mSheetOnly));
                }

                /// <summary>
                /// Execuate this command
                /// </summary>				
                public override void DoExecute()
                {
                    ((IEventNotifier)mTakeoffInstance.TakeoffCore.TakeoffEventManager).Notify("WorkbookFilterChanged", 
                        new WorkbookFilterChangedEventArgs(mSheetOnly));
                }
            }
            #endregion
        }
    }
}
