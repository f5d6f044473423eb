using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.CommandRegistry.API.Util
{
    /// <summary>
    /// Class providing methods registering and unregistering application wide map commands at the command registry
    /// </summary>
    public abstract class ApplicationMapCommands
    {
        /// <summary>
        /// Reference to the command registry service
        /// </summary>
        private ICommandRegistry registry;

        /// <summary>
        /// Reference to the application
        /// </summary>
        private readonly Forms.Application application;

        /// <summary>
        /// Gets, sets registered
        /// </summary>
        public bool Registered { get; private set; }


        /// <summary>
        /// Gets global names of registered commands
        /// </summary>
        private readonly HashSet<string> registeredGlobalNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Gets global names of registered commands
        /// </summary>
        public HashSet<string> RegisteredGlobalNames { get { return this.registeredGlobalNames; } }

        /// <summary>
        /// Gets the associated command registry service
        /// </summary>
        /// <exception cref="NoCommandRegistryServiceFoundException">Thrown if the Topobase command registry service is not available</exception>.
        [NotNull]
        protected ICommandRegistry CommandRegistry
        {
            get
            {
                // The registry is looked up once on first access and then cached; a failed lookup
                // stores null, so the next access tries again.
                if (registry != null) return registry;
                registry = Application.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
                if (registry == null) throw new NoCommandRegistryServiceFoundException();
                return registry;
            }
        }

        /// <summary>
        /// Gets the application wide map command registration context
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="application"/> is empty</exception>
        protected ApplicationMapCommands([NotNull] Forms.Application application)
        {
            if (application == null) throw new ArgumentNullException("application");
            this.application = application;
            // Subscribing here means every instance receives the registry event for every command,
            // so the handler must filter down to its own registrations.
            CommandRegistry.UnhandledException += this.CommandRegistry_UnhandledException;
        }

        /// <summary>
        /// Gets the application wide map command registration context
        /// </summary>
        [NotNull]
        public Forms.Application Application { get { return this.application; } }

        /// <summary>
        /// The handler forwards only exceptions from commands this instance registered, and only
        /// after registration; application wide handlers ignore exceptions that carry a document.
        /// </summary>
        internal virtual void CommandRegistry_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            if (Registered && RegisteredGlobalNames.Contains(args.GlobalName))
            {
                if (args.Document == null)
                    this.UnhandledException(args);
            }
        }

        /// <summary>
        /// Unhandled exception handler
        /// </summary>
        /// <param name="args">Event arguments including the unhandled exception</param>
        /// <remarks>Override this method to react for the unhandled exception</remarks>
        protected abstract void UnhandledException(UnhandledExceptionEventArgs args);

        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="abortRunning">Indicates whether a running map command will be aborted automatically for the additional map commands</param>
        /// <param name="mapCommand">Initial map command</param>
        /// <param name="additionalCommands">Additional map commands</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="mapCommand"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        [Obsolete("Use Forms.Application.SendTBCommand(...) instead", error: true)]
        public static bool SendTBCommand(bool abortRunning, [NotNull] string mapCommand, [CanBeNull] params string[] additionalCommands)
        {
            if (mapCommand == null) throw new ArgumentNullException("mapCommand");
            var adapter = Autodesk.Map.IM.Services.ServiceRegistry.GlobalServices.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
            if (adapter == null) throw new NoCommandAdapterFoundException();
            return adapter.SendCommands(abortRunning, mapCommand, additionalCommands);
        }

        /// <summary>
        /// Registers tagged functions provided by inheriting classes
        /// </summary>
        /// <returns>Successfully registered tagged functions</returns>
        public virtual IList<TBCommandAttribute> RegisterMapCommands()
        {
            // A null document registers the commands application wide.
            return RegisterMapCommands((Document)null);
        }

        /// <summary>
        /// Registers tagged functions provided by inheriting classes
        /// </summary>
        /// <param name="documentName">The document name the document map commands will be associated with</param>
        /// <returns>Successfully registered tagged functions</returns>
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", error: true)]
        protected IList<TBCommandAttribute> RegisterMapCommands(string documentName)
        {
            var registered = CommandRegistry.RegisterExternalCommands(this, documentName, out _);
            foreach (var registeredAttribute in registered)
            {
                // The set compares names ignoring case, so a name differing only in case from an
                // earlier registration is skipped.
                if (registeredGlobalNames.Contains(registeredAttribute.GlobalCommandName)) continue;
                registeredGlobalNames.Add(registeredAttribute.GlobalCommandName);
            }

            // Registered becomes true even when the registry returned no commands, and nothing
            // here sets it back to false, so unregistering leaves the flag and the name set as
            // they are.
            this.Registered = true;
            return registered;
        }

        /// <summary>
        /// Registers tagged functions provided by inheriting classes
        /// </summary>
        /// <param name="document">The document the document map command registrations will be associated with</param>
        /// <returns>Successfully registered tagged functions</returns>
        protected IList<TBCommandAttribute> RegisterMapCommands(Document document)
        {
            var registered = CommandRegistry.RegisterExternalCommands(this, document, out _);
            foreach (var registeredAttribute in registered)
            {
                if (registeredGlobalNames.Contains(registeredAttribute.GlobalCommandName)) continue;
                registeredGlobalNames.Add(registeredAttribute.GlobalCommandName);
            }

            this.Registered = true;
            return registered;
        }

        /// <summary>
        /// Unregisters application wide map commands provided by the inheriting class
        /// </summary>
        public virtual void UnRegisterMapCommands()
        {
            // A null document name unregisters this instance's application wide commands.
            CommandRegistry.Unregister(this, (string)null);
        }
    }
}
