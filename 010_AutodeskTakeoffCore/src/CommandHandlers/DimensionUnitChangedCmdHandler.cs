/*
 * Wraps a dimension-unit change into an undoable command carrying the affected entities, and skips
 * requests of the wrong context type or with nothing to change.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    public class DimensionUnitChangedCmdHandler : CmdHandler
    {
        public DimensionUnitChangedCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            DimensionUnitChangedContext dimensionUnitChangedContext = context as DimensionUnitChangedContext;
            if (dimensionUnitChangedContext != null)
            {
                // A null or empty entity list returns early, so no command is pushed for a change
                // that affects no entities.
                if (dimensionUnitChangedContext.DimensionUnitChangedEntities == null
                    || dimensionUnitChangedContext.DimensionUnitChangedEntities.Count == 0)
                {
                    return;
                }
                DimensionUnitChangedCommand cmd = new DimensionUnitChangedCommand(TakeoffInstance, dimensionUnitChangedContext.DimensionUnitChangedEntities);
                PushCommand(cmd);
            }
        }
    }
}
