namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Core.Commands.Undoable;

    /// <summary>
    /// Creates takeoff items from the model palette entities.
    /// </summary>
    class ModelPaletteTakeoffToItemCmdHandler : CmdHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelPaletteTakeoffToItemCmdHandler"/> class.
        /// </summary>
        /// <param name="takeoffInstance">The takeoff instance.</param>
        public ModelPaletteTakeoffToItemCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Called when [command].
        /// </summary>
        /// <param name="context">The context.</param>
        public override void OnCommand(CmdContext context)
        {
            // Any other context type is ignored, and nothing is pushed.
            ModelTakeoffCmdContext takeoffContext = context as ModelTakeoffCmdContext;
            if (takeoffContext == null)
                return;

            // The entity list is passed on as is; the pushed command does the actual creation.
            CreateModelTakeoffToItemCmd cmd = new CreateModelTakeoffToItemCmd(TakeoffInstance, takeoffContext.EntityList);
            PushCommand(cmd);

        }
    }
}
