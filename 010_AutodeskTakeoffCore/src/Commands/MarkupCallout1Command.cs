/*
 * Switches the active drawing tool to one of nine callout tools and remembers the choice. The
 * indexed DoExecute maps a callout style number to a tool name, activates that tool and stores the
 * name in current. The parameterless DoExecute then reactivates the stored tool, or CALLOUT1 if no
 * style has been chosen yet.
 */
using Autodesk.Takeoff.Utilities.Data;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable.CCPCmd;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Core.CCP;

namespace Autodesk.Takeoff.Core.Commands
{
    class MarkupCallout1Command : ACommand
    {
        /// <summary>
        /// Name of the last callout tool chosen by the indexed DoExecute; the parameterless
        /// DoExecute passes it back to ChangeActiveTool.
        /// </summary>
        private string current;
        public MarkupCallout1Command(Autodesk.Takeoff.Common.Interfaces.ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            this.current = "CALLOUT1";
        }

        public override void DoExecute(object data)
        {
            // data is unboxed to an int, so a null or non-integer argument throws here before any
            // tool changes.
            int index = (int)data;
            // A value that matches none of the nine styles falls through every case, so neither
            // the active tool nor current changes.
            switch (index)
            {
                // Each case activates the tool first and then records its name. For example,
                // CalloutStyle3 makes CALLOUT3 active, and a later parameterless call activates
                // CALLOUT3 again.
                case (int)CalloutStyle.CalloutStyle1:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT1");
                    current = "CALLOUT1";
                    break;
                case (int)CalloutStyle.CalloutStyle2:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT2");
                    current = "CALLOUT2";
                    break;
                case (int)CalloutStyle.CalloutStyle3:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT3");
                    current = "CALLOUT3";
                    break;
                case (int)CalloutStyle.CalloutStyle4:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT4");
                    current = "CALLOUT4";
                    break;
                case (int)CalloutStyle.CalloutStyle5:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT5");
                    current = "CALLOUT5";
                    break;
                case (int)CalloutStyle.CalloutStyle6:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT6");
                    current = "CALLOUT6";
                    break;
                case (int)CalloutStyle.CalloutStyle7:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT7");
                    current = "CALLOUT7";
                    break;
                case (int)CalloutStyle.CalloutStyle8:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT8");
                    current = "CALLOUT8";
                    break;
                case (int)CalloutStyle.CalloutStyle9:
                    mTakeoffInstance.TakeoffCore.ChangeActiveTool("CALLOUT9");
                    current = "CALLOUT9";
                    break;
            }
        }

        /// <summary>
        /// Repeats the last indexed choice, which starts as CALLOUT1 from the constructor.
        /// </summary>
        public override void DoExecute()
        {
            mTakeoffInstance.TakeoffCore.ChangeActiveTool(current);
        }
    }
}
