using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;

using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel;

using Autodesk.Takeoff.Core.CCP;

namespace Autodesk.Takeoff.Core.CommandHandlers.CCPHandler
{
    /// <summary>
    /// Command Handler for paste command from model palette.
    /// Paste TakeoffEntity into current section and active view.
    /// </summary>
    class ModelPaletteTakeoffCmdHandler : CmdHandler
    {

        public ModelPaletteTakeoffCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }

        /// <summary>
        /// Handler command.
        /// </summary>
        /// <param name="context">Command context.ModelTakeoffCmdContext required.</param>
        public override void OnCommand(CmdContext context)
        {
            // Contexts of any other type are ignored without pushing a command.
            ModelTakeoffCmdContext cmdContext = context as ModelTakeoffCmdContext;

            if (null == cmdContext){
                return;
            }
                       
            // Pastes the context's entity list as one undoable command.
            CreateModelTakeoffCmd cmd = new CreateModelTakeoffCmd(TakeoffInstance, cmdContext.EntityList);
            PushCommand(cmd);            
        }
        
    }
}
