using System;
using Autodesk.Takeoff;
using Autodesk.Takeoff.Common;

namespace Autodesk.Takeoff.Core.Commands
{
    //    * Open a Takeoff project using InitProject.
    //     * Call DbgTakeOffProjectAddItem exported by Autodesk.Takeoff.Test.DevHost project.
    //     * Switch to Takeoff.exe and do a Get FocusItem with Type=cttCondition, then do a GetCount. Verify the count is 1.
    //     * Press Ctrl-Alt-Left and that should take you back to the start screen.
    //     * Press the Debug|Garbage Collect menu item.
    //     * Switch to ADK and call DbgCheckLeakTakeoffInstance. This should dump warning messages like these in the ADK log:
    // “Dangling SWIG registry pointer from delete: 3, 0x0244CFF0, takeoffScriptingServer:Autodesk.Takeoff.Common.BaseClasses, Autodesk.Takeoff.Common.BaseClasses+TakeOffPropertyBag”
    // “Dangling SWIG registry pointer from assignment: 10, 0x04B83530, takeoffScriptingServer:Autodesk.Takeoff.TakeoffItem, Autodesk.Takeoff.Common.BaseClasses+CPropWithMultipleConditions”
    // “Dangling SWIG registry pointer from assignment: 11, 0x04B83390, takeoffScriptingServer:Autodesk.Takeoff.TakeoffItem, Autodesk.Takeoff.Common.BaseClasses+CPropWithMultipleConditions”
    class DbgGarbageCollectCommand : ACommand
    {
        public DbgGarbageCollectCommand(Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }
        /// <summary>
        /// Forces a full collection so objects no longer referenced are finalized at once; this is
        /// used by the leak check described above, which inspects the registry after the project
        /// has been closed.
        /// </summary>
        public override void DoExecute()
        {
            System.GC.Collect();
        }
    }
}
