/*
 * Turns an object-property-modify request into an undoable command. OnCommand accepts only an
 * ObjectPropertyModifyContext whose TakeoffObjects is set, wraps those objects in an
 * ObjectPropertyModifyCommand and pushes it; any other context, or a null object list, is ignored
 * and nothing is pushed.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;


namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class ObjectPropertyModifyCmdHandler : CmdHandler
    {
        #region Constructors

        public ObjectPropertyModifyCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        #endregion

        #region Public Methods

        public override void OnCommand(CmdContext context)
        {
            ObjectPropertyModifyContext ctx = context as ObjectPropertyModifyContext;
            if (ctx != null && ctx.TakeoffObjects != null)
            {
                ObjectPropertyModifyCommand command = new ObjectPropertyModifyCommand(TakeoffInstance, ctx.TakeoffObjects);

                PushCommand(command);
            }

        }

        #endregion
    }
}
