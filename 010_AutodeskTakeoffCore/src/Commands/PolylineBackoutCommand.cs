/*
 * Executing this command makes the takeoff core change its active tool to the one keyed by the
 * token string passed to ChangeActiveTool.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Core.Commands
{
   class PolylineBackoutCommand : ACommand
   {
       public PolylineBackoutCommand(ITakeoffInstance takeoffInstance)
           : base(takeoffInstance)
       {

       }
       public override void DoExecute()
       {
           base.TakeoffInstance.TakeoffCore.ChangeActiveTool("TOKEN_TAKEOFFPOLYLINEBACKOUT");
       }
   }
}
