/*
 * Switches among seven stamp tools: the numbered execute picks STAMP1 to STAMP7 and remembers the
 * choice, and the plain execute reactivates the remembered one.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Attributes;

namespace Autodesk.Takeoff.Core.Commands
{
    class Stamp1Command : ACommand
    {
        /// <summary>
        /// Key of the last stamp chosen; the constructor sets it to STAMP1 so the plain execute has
        /// a tool before any numbered call.
        /// </summary>
        string current;
        public Stamp1Command(ITakeoffInstance takeoffInstance)
            : base (takeoffInstance)
        {
            current = "STAMP1";
        }

        public override void DoExecute(object data)
        {
            // The unboxing cast needs a boxed int: null throws NullReferenceException and any
            // other type throws InvalidCastException.
            int number = (int)data;
            // Example: 3 activates STAMP3, and later plain executes reuse it; values outside 1 to
            // 7 match no case and change nothing.
            switch (number)
            {
                case 1:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP1");
                    current = "STAMP1";
                    break;
                case 2:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP2");
                    current = "STAMP2";
                    break;
                case 3:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP3");
                    current = "STAMP3";
                    break;
                case 4:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP4");
                    current = "STAMP4";
                    break;
                case 5:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP5");
                    current = "STAMP5";
                    break;
                case 6:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP6");
                    current = "STAMP6";
                    break;
                case 7:
                    base.TakeoffInstance.TakeoffCore.ChangeActiveTool("STAMP7");
                    current = "STAMP7";
                    break;
            }
        }

        public override void DoExecute()
        {
            base.TakeoffInstance.TakeoffCore.ChangeActiveTool(current);
        }
    }
}
