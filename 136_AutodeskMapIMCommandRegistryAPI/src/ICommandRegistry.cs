using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Services;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Provides methods to register and unregister application and document specific map commands
    /// </summary>
    public interface ICommandRegistry : IService, IDisposable
    {
        /// <summary>
        /// The event that occurs when an application or document specific map command procedure is running and an unhandled exception occurs.
        /// </summary>
        event UnhandledExceptionEventHandler UnhandledException;

        #region Registration

        /// <summary>
        /// Registers a map command delegate that does not run in a specific document context
        /// </summary>
        /// <param name="globalName">Global command name (sender) </param>
        /// <param name="functionPointer">Delegate to the method to be registered</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        bool Register(string globalName, CommandExecute functionPointer);

        /// <summary>
        /// Registers a map command delegate that runs in a specific document context
        /// </summary>
        /// <param name="globalName">Global command name (sender) </param>
        /// <param name="documentName">Name of the document the registered command will run in</param>
        /// <param name="functionPointer">Delegate to the method to be registered</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        bool Register(string globalName, string documentName, CommandExecute functionPointer);

        /// <summary>
        /// Creates a command delegate that might be executed
        /// </summary>
        /// <param name="globalName">Global command name (sender)</param>
        /// <param name="documentName">Name of the document the command will run in; null for application wide commands</param>
        /// <param name="commandExecutable">If available the delegate method of the command</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        bool CreateCommandExecutable([NotNull] string globalName, [CanBeNull] string documentName, [CanBeNull] out ICommandExecutable commandExecutable);

        /// <summary>
        /// Registers a functional item with an associated method
        /// </summary>
        /// <param name="tbCommand">Functional item to be registered</param>
        /// <param name="documentName">Name of the document the registered command will run in</param>
        /// <param name="functionPointer">Delegate to the method that will perform the functional item</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tbCommand"/> is empty</exception>
        /// <exception cref="ArgumentException"><paramref name="tbCommand"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        bool RegisterExternalCommand(TBCommand tbCommand, string documentName, CommandExecute functionPointer);

        /// <summary>
        /// Registers a functional item with an associated method
        /// </summary>
        /// <param name="tbCommand">Functional item to be registered</param>
        /// <param name="document">The document the registered command will run in</param>
        /// <param name="functionPointer">Delegate to the method that will perform the functional item</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tbCommand"/> is empty</exception>
        /// <exception cref="ArgumentException"><paramref name="tbCommand"/> is empty</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        bool RegisterExternalCommand(TBCommand tbCommand, Document document, CommandExecute functionPointer);

        /// <summary>
        /// Registers an instance with tagged functions 
        /// </summary>
        /// <param name="component">Instance containing tagged functions</param>
        /// <param name="documentName">Name of the document the registered command will run in</param>
        /// <param name="notRegistered">Tagged functions of <paramref name="component"/> no registration has been performed for</param>
        /// <returns>Registered functional items</returns>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is empty</exception>
        /// <exception cref="ArgumentException"> <paramref name="component"/> does not contain tagged functions</exception>
        /// <exception cref="ArgumentNullException">At least one function to be registered was untagged; it must have an attached TBCommandAttribute</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        IList<TBCommandAttribute> RegisterExternalCommands([NotNull] object component, [CanBeNull] string documentName, out IList<TBCommandAttribute> notRegistered);

        /// <summary>
        /// Registers an instance with tagged functions 
        /// </summary>
        /// <param name="component">Instance containing tagged functions</param>
        /// <param name="document">The document the registered command will run in</param>
        /// <param name="notRegistered">Tagged functions of <paramref name="component"/> no registration has been performed for</param>
        /// <returns>Registered functional items</returns>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is empty</exception>
        /// <exception cref="ArgumentException"> <paramref name="component"/> does not contain tagged functions</exception>
        /// <exception cref="ArgumentNullException">At least one function to be registered was untagged; it must have an attached TBCommandAttribute</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        IList<TBCommandAttribute> RegisterExternalCommands([NotNull] object component, [CanBeNull] Document document, out IList<TBCommandAttribute> notRegistered);

        /// <summary>
        /// Registers a list of tagged function delegates at the map program context and interface
        /// </summary>
        /// <param name="targetMethods">Delegates of methods to be registered</param>
        /// <param name="documentName">Name of the document the registered command will run in</param>
        /// <param name="notRegistered">Tagged functions of <paramref name="targetMethods"/> no registration has been performed for</param>
        /// <returns>Registered functional items</returns>
        /// <exception cref="ArgumentNullException"><paramref name="targetMethods"/> or one of its items is empty</exception>
        /// <exception cref="ArgumentException">At least one function to be registered is empty or duplicated</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        IList<TBCommandAttribute> RegisterExternalCommand([NotNull] IList<CommandExecute> targetMethods, [CanBeNull] string documentName, out IList<TBCommandAttribute> notRegistered);

        /// <summary>
        /// Registers a list of tagged function delegates at the map program context and interface
        /// </summary>
        /// <param name="targetMethods">Delegates of methods to be registered</param>
        /// <param name="document">The document the registered command will run in</param>
        /// <param name="notRegistered">Tagged functions of <paramref name="targetMethods"/> no registration has been performed for</param>
        /// <returns>Registered functional items</returns>
        /// <exception cref="ArgumentNullException"><paramref name="targetMethods"/> or one of its items is empty</exception>
        /// <exception cref="ArgumentException">At least one function to be registered is empty or duplicated</exception>
        /// <exception cref="NoCommandAdapterFoundException">Thrown if the command adapter service is not available</exception>.
        IList<TBCommandAttribute> RegisterExternalCommand([NotNull] IList<CommandExecute> targetMethods, [CanBeNull] Document document, out IList<TBCommandAttribute> notRegistered);

        /// <summary>
        /// Registers a class instance with tagged functions at the map program context and interface
        /// </summary>
        /// <param name="component">Instance that contains tagged functions to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is empty</exception>
        /// <exception cref="ArgumentException"> <paramref name="component"/> does not contain tagged functions</exception>
        /// <exception cref="ArgumentNullException">At least one function to be registered was untagged; it must have an attached TBCommandAttribute</exception>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        void AddCommandToMap([NotNull] object component);

        /// <summary>
        /// Registers a list of tagged function delegates at the map program context and interface
        /// </summary>
        /// <param name="targetMethods">Delegates of methods to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="targetMethods"/> or one of its items is empty</exception>
        /// <exception cref="ArgumentException">At least one function to be registered is empty or duplicated</exception>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        void AddCommandToMap([NotNull] IList<CommandExecute> targetMethods);

        /// <summary>
        /// Registers the tagged functions at the map program context and interface
        /// </summary>
        /// <param name="commandAttributes">Tagged functions to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="commandAttributes"/> is empty</exception>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        void AddCommandToMap([NotNull] IList<TBCommandAttribute> commandAttributes);

        #endregion

        /// <summary>
        /// Unregisters all application wide map commands registered in the Topobase Client
        /// </summary>
        /// <param name="globalName">Global command name (sender) </param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="ArgumentException">Thrown if a FunctionalItems is empty or duplicated</exception>
        bool Unregister(string globalName);

        /// <summary>
        /// Unregisters all map commands registered in the Topobase Client
        /// </summary>
        /// <param name="globalName">Global command name (sender) </param>
        /// <param name="documentName">Name of the document the registered command will run in; null if targets belong to an application wide map command</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="ArgumentException">Thrown if a FunctionalItems is empty or duplicated</exception>
        bool Unregister(string globalName, string documentName);

        /// <summary>
        /// Unregisters the targets registered to command registry
        /// </summary>
        /// <param name="targetMethods">Targets to be unregistered</param>
        /// <param name="documentName">Name of map command document unregister</param>
        /// <exception cref="ArgumentNullException"><paramref name="targetMethods"/> is empty</exception>
        /// <exception cref="ArgumentException">At least one target to be unregistered is empty or duplicated</exception>
        /// <exception cref="ApplicationException">Unregistered functions</exception>
        bool Unregister([NotNull] IList<CommandExecute> targetMethods, [CanBeNull] string documentName);

        /// <summary>
        /// Unregisters the class instance with tagged functions at the map program context and interface
        /// </summary>
        /// <param name="component">Instance that contains tagged functions to be registered</param>
        /// <param name="documentName">Name of map command document unregister</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is empty</exception>
        /// <exception cref="ArgumentException"> <paramref name="component"/> does not contain tagged functions</exception>
        /// <exception cref="ArgumentNullException">At least one function to be unregistered was untagged; it must have an attached TBCommandAttribute</exception>
        bool Unregister([NotNull] object component, [CanBeNull] string documentName);

        /// <summary>
        /// Executes a map command; the command will be added to current running command or will become the new running command.
        /// </summary>
        /// <param name="globalName">Global command name (sender) to be executed</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="InvalidOperationException">Thrown if a FunctionalItems is empty or duplicated</exception>
        /// <exception cref="ClashingCommandException">A command is running already</exception>
        bool Execute(string globalName);

        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="globalName">Global command name (sender) to be executed</param>
        /// <param name="args">Parameters for the command</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        /// <exception cref="InvalidOperationException">Thrown if a FunctionalItems is empty or duplicated</exception>
        bool Execute(string globalName, bool async, params object[] args);

        /// <summary>
        /// Checks whether a command is administratively allowed
        /// </summary>
        /// <param name="globalName">Name of the command to be checked</param>
        /// <returns>True id permitted, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="globalName"/> is empty</exception>
        bool CheckPermission(string globalName);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt that might include optional keywords text</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        string GetCommandParameter(string prompt);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt that might include optional keywords text</param>
        /// <param name="globalKeywords">Available keywords resource names (localized Topobase Client Global)</param>
        /// <param name="allowArbitraryInput">Indicates whether arbitrary text{TextBoxView} can be entered; default is false</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        string GetCommandParameter(string prompt, bool allowArbitraryInput, params string[] globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt</param>
        /// <param name="globalKeywords">Available keywords resource names (localized Topobase Client Global)</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        string GetCommandParameter(string prompt, params string[] globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="messageAndKeywords">Message and keywords are separated by two "dash" - only keywords will be responsive </param>
        /// <param name="globalKeywords">The available keywords seperated by string.empty </param>
        /// <returns></returns>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        string GetCommandParameter(string messageAndKeywords, string globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt</param>
        /// <param name="globalLocalKeywords">Available keywords names (localized Topobase Client Global) and optional localized names to be returned ("Clean|Cle")</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        string GetCommandParameter(string prompt, Dictionary<string, string> globalLocalKeywords);

        /// <summary>
        /// Writes a string to the application's status line
        /// </summary>
        /// <param name="message">The message that will be written</param>
        [Obsolete("Use ICommandAdapter.WriteMessage instead", true)]
        void WriteMessage(string message);

        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="abortRunning">Indicates whether a running map command will be aborted automatically for the additional map commands</param>
        /// <param name="command">Initial map command</param>
        /// <param name="additionalCommands">Additional map commands</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="command"/> is empty</exception>
        [Obsolete("Use ICommandAdapter.SendCommands instead", true)]
        bool SendCommands(bool abortRunning, [NotNull] string command, [CanBeNull] params string[] additionalCommands);
    }
}
