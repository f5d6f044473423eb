using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.CommandRegistry.API.Util
{
    /// <summary>
    /// Extension methods on the application that check a command is known before it is sent.
    /// </summary>
    public static class ApplicationExtension
    {
        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="abortRunning">Indicates whether a running map command will be aborted automatically for execution</param>
        /// <param name="mapCommand">Map command</param>
        /// <param name="additionalCommands">Additional map commands</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="mapCommand"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        public static bool SendTBCommand([NotNull] this Application application, bool abortRunning, [NotNull] string mapCommand, [CanBeNull] params string[] additionalCommands)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (mapCommand == null) throw new ArgumentNullException(nameof(mapCommand));

            var items = new List<Autodesk.Map.IM.Data.FunctionalItem>(application.Connection.FunctionalItems);
            if (application.Documents.Active != null)
            {
                items.AddRange(application.Documents.Active.Connection.FunctionalItems);
            }
            // Leading underscores are removed only for the lookup; the command is still sent with
            // them, so "_CMD" is found as "CMD".
            var globalCommandName = mapCommand.TrimStart(new[] { '_' });
            // Returns false without contacting the adapter when neither the application nor the
            // active document defines the command; the name comparison ignores case.
            if (!items.Exists(x => x.CommandGlobalName.Equals(globalCommandName, StringComparison.InvariantCultureIgnoreCase))) return false;

            var adapter = application.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
            if (adapter == null) throw new NoCommandAdapterFoundException();
            return adapter.SendCommands(abortRunning, mapCommand, additionalCommands);
        }
    }
}
