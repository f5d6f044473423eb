using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Handles CHANGELEGENDPROPERTY: a change of the legend's label style or shown quantities on the
    /// contextual toolbar becomes one undoable command that sets it on the viewer.
    /// </summary>
    public class LegendPropertiesHandler : CmdHandler
    {
        public LegendPropertiesHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        public override void OnCommand(CmdContext context)
        {
            LegendPropertiesContext legendPropertiesContext = context as LegendPropertiesContext;
            if (legendPropertiesContext == null)
            {
                return;
            }

            switch (legendPropertiesContext.Identity)
            {
                case ContextualToolbarControlIdentify.LegendLabelStyle:
                    PushCommand(new LegendLabelStyleChangedCommand(TakeoffInstance, legendPropertiesContext.OldValue, legendPropertiesContext.NewValue));
                    break;
                case ContextualToolbarControlIdentify.LegendShowQuantities:
                    PushCommand(new LegendShowQtyTypeChangedCommand(TakeoffInstance, legendPropertiesContext.OldValue, legendPropertiesContext.NewValue));
                    break;
                default:
                    break;
            }
        }
    }
}
