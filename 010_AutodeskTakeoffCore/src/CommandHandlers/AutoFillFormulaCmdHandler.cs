/*
 * Wraps an auto-fill formula request in an undoable AutoFillFormulaCommand and pushes it. The
 * command gets the context's quantity entities, formula and unit. A context of another type, or
 * one with no quantity entities, is ignored without error. The formula and unit are passed on
 * unchecked.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class AutoFillFormulaCmdHandler : CmdHandler
    {
        public AutoFillFormulaCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            AutoFillFormulaContext autoFillContext = context as AutoFillFormulaContext;
            if (autoFillContext != null && autoFillContext.QuantityEntities != null)
            {
                AutoFillFormulaCommand autoFillCantainerFormulaCommand = new AutoFillFormulaCommand(TakeoffInstance, autoFillContext.QuantityEntities, autoFillContext.Formula, autoFillContext.Unit);
                this.PushCommand(autoFillCantainerFormulaCommand);
            }
        }
    }
}
