/*
 * Turns a ResetValueContext into one ResetValueCommand that covers its dimension, quantity and
 * object-property entity lists, and pushes it through the base handler. Contexts of any other type
 * are ignored. If every list is missing or empty, no command is built or pushed.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// ResetValue Operation Command Handler. 
    /// </summary>
    public class ResetValueCmdHandler : CmdHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public ResetValueCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Handle Reset Value Command
        /// </summary>
        /// <param name="context">
        /// ResetValueCmdContext: DimensionEntities / QuantityEntities / ObjectPropertyEntities: list of processing takeoff entity
        /// </param>
        public override void OnCommand(CmdContext context)
        {
            // The as-cast gives null for any other CmdContext type, so such contexts fall through
            // and nothing happens.
            ResetValueContext resetContext = context as ResetValueContext;
            if (resetContext != null)
            {
                // A list counts as empty whether it is null or has zero items; only when all three
                // are empty does the handler return early. A context with, say, only quantity
                // entities still yields a command, with the null lists passed on as they are.
                if ((resetContext.DimensionEntities == null || resetContext.DimensionEntities.Count == 0) &&
                    (resetContext.QuantityEntities == null || resetContext.QuantityEntities.Count == 0) &&
                    (resetContext.ObjectPropertyEntities == null || resetContext.ObjectPropertyEntities.Count == 0))
                {
                    return;
                }
                ResetValueCommand cmd = new ResetValueCommand(this.TakeoffInstance, 
                    resetContext.DimensionEntities, resetContext.QuantityEntities, resetContext.ObjectPropertyEntities);
                this.PushCommand(cmd);
            }
        }
    }
}
