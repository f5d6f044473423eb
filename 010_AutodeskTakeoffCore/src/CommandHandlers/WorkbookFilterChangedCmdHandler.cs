/*
 * Turns a workbook filter change into an undoable WorkbookFilterChangedCommand that carries the
 * context's SheetOnly flag.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
   public class WorkbookFilterChangedCmdHandler : CmdHandler
   {
      public WorkbookFilterChangedCmdHandler(ITakeoffInstance takeoffInstance)
         : base(takeoffInstance)
      {
      }

      public override void OnCommand(CmdContext context)
      {
         // Contexts of other types, or null, are ignored and no command is pushed.
         WorkbookFilterChangedContext wbFilterChangedContext = context as WorkbookFilterChangedContext;
         if (wbFilterChangedContext != null)
         {
            WorkbookFilterChangedCommand cmd = new WorkbookFilterChangedCommand(TakeoffInstance, wbFilterChangedContext.SheetOnly);
            PushCommand(cmd);
         }
      }
   }
}
