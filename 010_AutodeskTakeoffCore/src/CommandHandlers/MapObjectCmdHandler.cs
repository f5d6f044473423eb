namespace Autodesk.Takeoff.Core.CommandHandlers
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Core.Commands.Undoable;

    /// <summary>
    /// A class that handles the Map Objects interaction with user.
    /// </summary>
    public class MapObjectCmdHandler : CmdHandler
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">takeoff instance</param>
        public MapObjectCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        } 

        /// <summary>
        /// Called to process a command
        /// </summary>
        /// <param name="context">The mapping command context</param>
        public override void OnCommand(CmdContext context)
        {
            MapObjectContext mapContext = context as MapObjectContext;
            if (mapContext == null)
            {
                return;
            }

            // The mapping dictionary is handed to the command as one undoable step.
            MapObjectCommand mapCommand = new MapObjectCommand(TakeoffInstance, mapContext.TeltaTroDictionary);
            PushCommand(mapCommand);
        }
    }
}
