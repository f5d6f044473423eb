using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.PropertiesPalette;
using Autodesk.Takeoff.Core.PropertiesPalette.Common;

using Autodesk.Takeoff.Plugin.Abstracts;
namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// Class DbgTakeoffPluginExecuteCommand 
    /// Starts the debug takeoff plugin
    /// </summary>
    class DbgTakeoffPluginExecuteCommand : ACommand
    {
        /// <summary>
        /// DbgTakeoffPluginExecuteCommand constructor
        /// </summary>
        /// <param name="takeoffInstance">TakeoffInstance</param>
        public DbgTakeoffPluginExecuteCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            // Enabled from construction.
            Enabled = true;
        }


        /// <summary>
        /// Executes the command.
        /// </summary>
        public override void DoExecute()
        { 
        }
        /// <summary>
        /// Only a TakeoffPluginDebug does anything here; null or any other type is ignored. The
        /// parameterless DoExecute does nothing.
        /// </summary>
        public override void DoExecute(object data)
        {
            TakeoffPluginDebug plugin = data as TakeoffPluginDebug;
            if (plugin != null)
            {
                //start the plugin, it can defined all actions to be done when the plugin is selected from dlg list.
                plugin.Start(TakeoffInstance);
            }
            
        }
    }
}
