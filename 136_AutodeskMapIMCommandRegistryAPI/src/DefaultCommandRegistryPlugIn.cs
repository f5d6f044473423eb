/*
 * Application plug-in that, on load, registers a DefaultCommandRegistry when no ICommandRegistry
 * service exists. Given Select and Insert rights, it also records each application-level TBCommand
 * as a functional item. On unload it deregisters the registry only if it is the default type.
 */
using System;

using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Services;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    using IM.Forms;

    public class DefaultCommandRegistryPlugIn : ApplicationPlugIn
    {
        public override void OnLoad(Object sender, EventArgs e)
        {
            IService service = Application.Services.GetService(typeof (ICommandRegistry));

            if (service == null)
            {
                Application.Services.RegisterService(new DefaultCommandRegistry(Application), true, false);
            }

            var functionalItems = Application.Connection.FunctionalItems;

            // A null functional item list or a missing Select or Insert right skips the whole
            // registration without error.
            if (functionalItems != null && functionalItems.IsDatabaseOperationAllowed(PrivilegeType.Select, PrivilegeType.Insert))
            {
                System.Collections.Generic.List<TBCommand> appLevelCommands = TBCommands.ExtractCommands(TBCommandFlags.CMD_APPLEVEL);

                foreach (TBCommand command in appLevelCommands)
                {
                    functionalItems.Add(command.GUID, command.GlobalCommandName, command.LocalCommandName);
				}
            }

            // The base handler runs only after the registry and functional items are in place.
            base.OnLoad(sender, e);
        }

        public override void OnUnload(Object sender, EventArgs e)
        {
            IService service = Application.Services.GetService(typeof (ICommandRegistry));

            // A registry of any other type stays registered.
            if (service is DefaultCommandRegistry)
            {
                Application.Services.DeregisterService(service);
            }

            base.OnUnload(sender, e);
        }
    }
}
