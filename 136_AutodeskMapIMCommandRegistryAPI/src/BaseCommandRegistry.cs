using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Services;
using log4net;
using JetBrains.Annotations;
using Application = Autodesk.Map.IM.Forms.Application;
using Control = System.Windows.Forms.Control;
using Document = Autodesk.Map.IM.Forms.Document;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Base implementation of the command registry API
    /// </summary>
    [Localizable(false)]
    public abstract class BaseCommandRegistry : ICommandRegistry, IService, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Holds the commands registered at application level. A second application-level
        /// registration of an equal TBCommand throws in RegisterExternalCommand until Unregister
        /// removes it from this set.
        /// </summary>
        private readonly HashSet<TBCommand> externalApplicationLevelCommands = new HashSet<TBCommand>();
        /// <summary>
        /// Hidden control created on the constructing thread and used only for thread marshalling.
        /// InvokeRequired, Invoke and BeginInvoke in Execute all refer to the thread that built
        /// this registry.
        /// </summary>
        private readonly Control control;

        private readonly Application application;
        private ICommandAdapter commandAdapter;

        #endregion

        #region Protected fields

        /// <summary>
        /// A dictionary that maps the current command name to delegate to be executed.
        /// </summary>
        protected Dictionary<string, CommandExecute> commandDelegateMap = new Dictionary<string, CommandExecute>(StringComparer.InvariantCultureIgnoreCase);

        #endregion

        #region Abstract members

        /// <summary>
        /// Adds the given command attributes to the main GIS command line.
        /// </summary>
        /// <param name="commandAttributes">The command attributes to add.</param>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        public abstract void AddCommandToMap([NotNull]IList<TBCommandAttribute> commandAttributes);

        /// <summary>
        /// Requests a command parameter from the user.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract string GetCommandParameter(string prompt);

        /// <summary>
        /// Requests a command parameter from the user.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract string GetCommandParameter(string prompt, bool allowArbitraryInput, params string[] globalKeywords);

        /// <summary>
        /// Requests a command parameter from the user.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract string GetCommandParameter(string prompt, params string[] globalKeywords);

        /// <summary>
        /// Requests a command parameter from the user.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract string GetCommandParameter(string messageAndKeywords, string globalKeywords);

        /// <summary>
        /// Requests a command parameter from the user.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract string GetCommandParameter(string prompt, Dictionary<string, string> globalLocalKeywords);

        /// <summary>
        /// Writes a message to the command line.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract void WriteMessage(string message);

        /// <summary>
        /// Sends commands to the command line.
        /// </summary>
        [Obsolete("Use ICommandAdapter.GetCommandParameter instead", true)]
        public abstract bool SendCommands(bool abortRunning, [NotNull]string command, [CanBeNull]params string[] additionalCommands);

        /// <summary>
        /// Registers the services required by the command registry.
        /// </summary>
        public abstract void RegisterRequiredServices();

        #endregion

        #region Protected properties

        /// <summary>
        /// The application that command registry bind to
        /// </summary>
        [NotNull]
        protected Application Application
        {
            get { return application; }
        }

        /// <summary>
        /// The command adapter used to send commands to the main GIS commnad line.
        /// <seealso cref="ICommandAdapter"/>
        /// </summary>
        [NotNull]
        protected ICommandAdapter CommandAdapter
        {
            get
            {
                // Resolved lazily on first use and then cached, so the adapter service only has to
                // be registered before a command method first needs it, not before construction.
                if (commandAdapter != null) return commandAdapter;
                commandAdapter = Application.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
                // The property never returns null; a missing adapter surfaces as
                // NoCommandAdapterFoundException at the point of use.
                if (commandAdapter == null)
                    throw new NoCommandAdapterFoundException();
                return commandAdapter;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="application">
        /// The <seealso cref="Autodesk.Map.IM.Forms.Application"/> that this  <seealso cref="BaseCommandRegistry"/> should bind to.
        /// </param>
        protected BaseCommandRegistry([NotNull]Application application)
        {
            if (application == null)
                throw new ArgumentNullException("application");

            // CreateControl forces the window handle to exist now. Without a handle,
            // InvokeRequired reports false and Invoke/BeginInvoke cannot marshal to this thread.
            control = new Control();
            control.CreateControl();

            // Keeps document-bound keys in step with document renames; Dispose removes this
            // subscription again.
            this.application = application;
            this.application.Connection.Documents.Updated += OnDocumentsUpdated;
        }

        /// <summary>
        /// Rewrites the document prefix of every key bound to a renamed document so its commands
        /// stay reachable under the new name. Example: renaming "Plan" to "Plan2" moves key
        /// "Plan:Draw" to "Plan2:Draw".
        /// </summary>
        private void OnDocumentsUpdated([NotNull]object sender, [NotNull]DocumentEventArgs e)
        {
            DocumentEventArgs docEventArgs = e;
            // No old name means nothing was bound under it, and an unchanged name needs no
            // rewrite.
            if (string.IsNullOrEmpty(docEventArgs.OldDocumentName)
                || string.Equals(docEventArgs.OldDocumentName, docEventArgs.Document.Name, StringComparison.Ordinal))
                return;

            string oldDocumentPrefix = BuildDocumentPrefix(docEventArgs.OldDocumentName);

            string newDocumentPrefix = BuildDocumentPrefix(docEventArgs.Document.Name);

            // The matching keys are copied into a list first because the dictionary is modified
            // inside the loop, and enumerating it while changing it would throw.
            var oldKeys = commandDelegateMap.Keys.Where(s => s.StartsWith(oldDocumentPrefix, StringComparison.Ordinal)).ToList();
            foreach (var oldKey in oldKeys)
            {
                var newKey = oldKey.Replace(oldDocumentPrefix, newDocumentPrefix);
                // An existing entry under the new key is overwritten by the renamed one.
                var command = commandDelegateMap[oldKey];
                commandDelegateMap.Remove(oldKey);
                commandDelegateMap[newKey] = command;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// To handle the unhandled execptions happens when execute customized command event
        /// </summary>
        public event UnhandledExceptionEventHandler UnhandledException;

        #endregion

        #region ICommandRegistry's sub-routines implementation

        /// <summary>
        /// Register a command to map.
        /// Return true if this command is registered, false otherwise, as in the case of a duplicated command name. 
        /// </summary>
        /// <param name="globalName">
        /// The command name string which is used to register the command.
        /// </param>
        /// <param name="functionPointer">
        /// The delegate to be registered which correponds to the command name.
        /// </param>
        /// <returns>
        /// Return true if the command is successfully registered, false otherwise.        
        /// </returns>
        public bool Register([NotNull]string globalName, [NotNull]CommandExecute functionPointer)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");
            if (functionPointer == null)
                throw new ArgumentNullException("functionPointer");

            // Overwrites any existing handler under the same name, so this overload always returns
            // true.
            commandDelegateMap[globalName] = functionPointer;
            return true;
        }

        /// <summary>
        /// Register a command to map.
        /// Return true if this command is registered, false otherwise, as in the case of a duplicated command name. 
        /// </summary>
        /// <param name="globalName">
        /// The command name string which is used to register the command.
        /// </param>
        /// <param name="documentName">
        /// The name of the document that the command is bound to. Can be null if command is not bound to document.
        /// </param>
        /// <param name="functionPointer">
        /// The delegate to be registered which correponds to the command name.
        /// </param>
        /// <returns>
        /// Return true if the command is successfully registered, false otherwise.        
        /// </returns>
        public bool Register([NotNull]string globalName, [CanBeNull]string documentName, [NotNull]CommandExecute functionPointer)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");
            if (functionPointer == null)
                throw new ArgumentNullException("functionPointer");

            // A null or empty document name registers the command at application level under its
            // bare global name.
            if (String.IsNullOrEmpty(documentName))
                return Register(globalName, functionPointer);

            // Example: globalName "Draw" with documentName "Plan" is stored under "Plan:Draw".
            var commandKey = BuildCommandKey(globalName, documentName);
            commandDelegateMap[commandKey] = functionPointer;
            return true;
        }

        /// <summary>
        /// The method tries to build an executable object for the given command.
        /// </summary>
        /// <param name="globalName">Global command name.</param>
        /// <param name="documentName">Document name for document based commands. <c>Null</c> for application based commands.</param>
        /// <param name="commandExecutable">If the method returns <c>true</c>, <see cref="ICommandExecutable"/> object used for executing the command is returned in this parameter.</param>
        /// <returns>Boolean value indicating if the executable command object was created or not.</returns>
        public bool CreateCommandExecutable([NotNull]string globalName, [CanBeNull]string documentName, out ICommandExecutable commandExecutable)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");

            commandExecutable = null;
            // Uses the same key rule as Register, so a command registered with a document can only
            // be found by passing that document name.
            var commandKey = String.IsNullOrEmpty(documentName) ? globalName : BuildCommandKey(globalName, documentName);
            CommandExecute target;
            // An unknown key returns false and leaves commandExecutable null; the out value is
            // only set on success.
            if (!commandDelegateMap.TryGetValue(commandKey, out target))
                return false;

            commandExecutable = CreateExecutableCommandObject(globalName, documentName, target);
            return true;
        }

        /// <summary>
        /// The method creates the executable command object. Override the method it specific executable command object should be returned.
        /// </summary>
        /// <param name="globalName">Global command name.</param>
        /// <param name="documentName">Document name or null.</param>
        /// <param name="target">Method to execute</param>
        /// <returns>Executable command object.</returns>
        [NotNull]
        protected virtual ICommandExecutable CreateExecutableCommandObject([NotNull] string globalName, [CanBeNull]string documentName, [NotNull] CommandExecute target)
        {
            // Derived registries can override this to return their own executable type; the base
            // one binds this registry, the names and the target.
            return new BaseCommandExecutable(this, globalName, documentName, target);
        }

        /// <summary>
        /// Register a TBCommand to current calling Document or Application. Meanwhile, register corresponding command implementation to command map.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method (same name, different parameters) should be called any time an external command executes. 
        /// After it is called, that command is registered, both in the command map and the TBCommandRepository of the specified Document object.
        /// The external command will then be launched by command line input or button hit. 
        /// Please Note that this method should be called so that the command is registered (in the command map) before it can be used. Please use this method in the Document.OnLoad() method.
        /// Return true if this command is registered, false otherwise. 
        /// </summary>
        /// <param name="tbCommand">
        /// TBCommand object to register.
        /// </param>
        /// <param name="documentName">
        /// The name of the document. Can be null/empty if command is not bound to document.
        /// </param>
        /// <param name="functionPointer">
        /// The delegate to be registered which correponds to the command.
        /// </param>
        /// <returns>
        /// Return true if the command is successfully registered, false otherwise.
        /// </returns>
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        public bool RegisterExternalCommand([NotNull]TBCommand tbCommand, [CanBeNull]string documentName, [NotNull]CommandExecute functionPointer)
        {
            if (tbCommand == null)
                throw new ArgumentNullException("tbCommand");
            if (functionPointer == null)
                throw new ArgumentNullException("functionPointer");

            // The map entry is written before the duplicate check and the database step, so a
            // duplicate that throws below still leaves the new handler in the map.
            if (Register(tbCommand.GlobalCommandName, documentName, functionPointer))
            {
                // Application-level path: records the command once per session and writes it to
                // the connection's functional items.
                if (String.IsNullOrEmpty(documentName))
                {
                    // make sure that the command is registered on the common level of the session and is also cached in the .gtb file
                    if (externalApplicationLevelCommands.Contains(tbCommand))
                        throw new ArgumentException(String.Format("Duplicate application command registration: {0} ({1})",
                                                                tbCommand.GlobalCommandName, tbCommand.GUID));
                    externalApplicationLevelCommands.Add(tbCommand);
                    FunctionalItemList functionalItemList = Application.Connection.FunctionalItems;
                    // The functional item is only written when the connection has one and the
                    // current user may add or edit; otherwise registration still succeeds without
                    // a database entry.
                    if (functionalItemList != null
                        && functionalItemList.IsDatabaseOperationAllowed(PrivilegeType.Insert, PrivilegeType.Update))
                        functionalItemList.Add(tbCommand.GUID, tbCommand.GlobalCommandName, tbCommand.LocalCommandName);
                }
                else
                {
                    // A document-bound command requires the document to be open in the
                    // application; the delegate is already in the map when this throws.
                    if (!Application.Documents.Contains(documentName))
                        throw new ArgumentException(
                            "Document '" + documentName + "' does not exist", "documentName");
                    FunctionalItemList functionalItemList = Application.Documents[documentName].Connection.FunctionalItems;
                    if(functionalItemList.IsDatabaseOperationAllowed(PrivilegeType.Insert, PrivilegeType.Update))
                        functionalItemList.Add(tbCommand.GUID, tbCommand.GlobalCommandName, tbCommand.LocalCommandName);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Register a TBCommand to current calling Document or Application. Meanwhile, register corresponding command implementation to command map.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method (same name, different parameters) should be called any time an external command executes. 
        /// After it is called, that command is registered, both in the command map and the TBCommandRepository of the specified Document object.
        /// The external command will then be launched by command line input or button hit. 
        /// Please Note that this method should be called so that the command is registered (in the command map) before it can be used. Please use this method in the Document.OnLoad() method.
        /// Return true if this command is registered, false otherwise. 
        /// </summary>
        /// <param name="tbCommand">
        /// TBCommand object to register.
        /// </param>
        /// <param name="document">
        /// The document to which the command is bound or null if it should be bound on application level.
        /// </param>
        /// <param name="functionPointer">
        /// The delegate to be registered which correponds to the command.
        /// </param>
        /// <returns>
        /// Return true if the command is successfully registered, false otherwise.
        /// </returns>
        public bool RegisterExternalCommand([NotNull]TBCommand tbCommand, [CanBeNull]Document document, [NotNull]CommandExecute functionPointer)
        {
            if (tbCommand == null)
                throw new ArgumentNullException("tbCommand");
            if (functionPointer == null)
                throw new ArgumentNullException("functionPointer");

            var documentName = document == null ? null : document.Name;

            // Same flow as the string overload, but the document's own connection is used directly
            // instead of a name lookup.
            if (Register(tbCommand.GlobalCommandName, documentName, functionPointer))
            {
                // An empty document name is treated like a null document and registers at
                // application level.
                if (String.IsNullOrEmpty(documentName))
                {
                    // make sure that the command is registered on the common level of the session and is also cached in the .gtb file
                    if (externalApplicationLevelCommands.Contains(tbCommand))
                        throw new ArgumentException(String.Format("Duplicate application command registration: {0} ({1})",
                                                                tbCommand.GlobalCommandName, tbCommand.GUID));
                    externalApplicationLevelCommands.Add(tbCommand);
                    FunctionalItemList functionalItemList = Application.Connection.FunctionalItems;
                    if (functionalItemList != null
                        && functionalItemList.IsDatabaseOperationAllowed(PrivilegeType.Insert, PrivilegeType.Update))
                        functionalItemList.Add(tbCommand.GUID, tbCommand.GlobalCommandName, tbCommand.LocalCommandName);
                }
                else
                {
                    if (!Application.Documents.Contains(documentName))
                        throw new ArgumentException("Document '" + documentName + "' does not exist", "document");
                    // The Contains check above runs by name only; this line uses the passed
                    // document's own connection.
                    FunctionalItemList functionalItemList = document.Connection.FunctionalItems;
                    if (functionalItemList.IsDatabaseOperationAllowed(PrivilegeType.Insert, PrivilegeType.Update))
                        functionalItemList.Add(tbCommand.GUID, tbCommand.GlobalCommandName, tbCommand.LocalCommandName);
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Register external commands as stated in TBCommandAttribute of the given component to current calling Document or Application.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method is used for adding commands at run time. Commands added in this method is valid until the terminal object is closed. 
        /// An example call will be like registry.RegisterExternalCommands(this, application.Documents.Active.Name).
        /// Please Note that This method should be called so that the command is registered before it can be used. Please use this method in the Document.OnLoad() method.
        /// Return a list of commands that have been successfully registered. 
        /// </summary>
        /// <param name="component">
        /// The component having corresponding command implementation in the TBCommandAttribute format you would like to register.
        /// </param>
        /// <param name="documentName">
        /// The document name. Must not be null  if one or more commands are bounds to a document.
        /// </param>
        /// <param name="notRegistered">
        /// List of registered commands.
        /// </param>
        /// <returns>
        /// The list of commands has been successfully registered.
        /// </returns>
        [NotNull]
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        public IList<TBCommandAttribute> RegisterExternalCommands([NotNull]object component, [CanBeNull]string documentName, [NotNull]out IList<TBCommandAttribute> notRegistered)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            // Every method carrying a TBCommandAttribute is registered; the returned list holds
            // all of them, including the ones also added to notRegistered.
            IList<TBCommandAttribute> commands = TBCommandAttribute.GetCommandMethods(component);
            notRegistered = new List<TBCommandAttribute>(commands.Count);

            foreach (TBCommandAttribute tbCommandAttribute in commands)
            {
                // A document-level command with no document name aborts the whole call. Commands
                // already handled earlier in the loop stay registered.
                if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                    && String.IsNullOrEmpty(documentName))
                    throw new InvalidOperationException(
                        String.Format("The command execute target \"{0}\" is a document command but document name is not defined.",
                                      tbCommandAttribute.CommandExecute.Method));
                bool success = RegisterExternalCommand(tbCommandAttribute.TBCommand, documentName, tbCommandAttribute.CommandExecute);
                if (!success)
                    notRegistered.Add(tbCommandAttribute);
            }
            // Commands are handed to the command line only after the registration loop completes
            // without an exception.
            CommandAdapter.AddCommandToMap(component);

            return commands;
        }

        /// <summary>
        /// Register external commands as stated in TBCommandAttribute of the given component to current calling Document or Application.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method is used for adding commands at run time. Commands added in this method is valid until the terminal object is closed. 
        /// An example call will be like registry.RegisterExternalCommands(TerminalGenerated.GetAttributesSet(this), application.Documents.Active).
        /// Please Note that This method should be called so that the command is registered before it can be used. Please use this method in the Document.OnLoad() method.
        /// Return a list of commands that have been successfully registered. 
        /// </summary>
        /// <param name="component">
        /// The component having corresponding command implementation in the TBCommandAttribute format you would like to register.
        /// </param>
        /// <param name="document">
        /// The document. Must not be null if one or more commands are bounds to a document.
        /// </param>
        /// <param name="notRegistered">
        /// List of registered commands.
        /// </param>
        /// <returns>
        /// The list of commands has been successfully registered.
        /// </returns>
        [NotNull]
        public IList<TBCommandAttribute> RegisterExternalCommands([NotNull]object component, [CanBeNull]Document document, [NotNull]out IList<TBCommandAttribute> notRegistered)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            IList<TBCommandAttribute> commands = TBCommandAttribute.GetCommandMethods(component);
            notRegistered = new List<TBCommandAttribute>(commands.Count);

            // Without a document there is no transaction; application-level writes then go
            // straight through the application connection.
            TBConnection db = document == null ? null : document.Connection;
            // Groups the functional item writes for all commands of the component into one
            // transaction on the document's connection.
            using (Transaction transaction = db == null ? null : db.BeginTransaction())
            {
                try
                {
                    foreach (TBCommandAttribute tbCommandAttribute in commands)
                    {
                        if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                            && document == null)
                            throw new InvalidOperationException(
                                String.Format("The command execute target \"{0}\" is a document command but document is not defined.",
                                              tbCommandAttribute.CommandExecute.Method));
                        bool success = RegisterExternalCommand(tbCommandAttribute.TBCommand, document, tbCommandAttribute.CommandExecute);
                        if (!success)
                            notRegistered.Add(tbCommandAttribute);
                    }
                }
                finally
                {
                    // The commit runs in finally, so functional items written before an exception
                    // in the loop are still committed and the exception still propagates.
                    if (transaction != null)
                        transaction.Commit();
                }
            }
            // Skipped when the loop throws, so a component that fails part way is not added to the
            // command line.
            CommandAdapter.AddCommandToMap(component);

            return commands;
        }

        /// <summary>
        /// Register external commands as stated in    Attribute of the given methods to current calling Document or Application.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method is used for adding commands at run time. Commands added in this method is valid until the terminal object is closed. 
        /// <br></br>
        /// Please Note that This method should be called so that the command is registered before it can be used. Please use this method in the Document.OnLoad() method.
        /// <br>Return a list of commands that have been successfully registered.</br>
        /// </summary>
        /// <param name="targetMethods"></param>
        /// <param name="documentName"></param>
        /// <param name="notRegistered"></param>
        /// <returns></returns>
        [NotNull]
        [Obsolete("Use overloaded method with Autodesk.Map.IM.Forms.Document parameter", true)]
        public IList<TBCommandAttribute> RegisterExternalCommand([NotNull]IList<CommandExecute> targetMethods, [CanBeNull]string documentName, [NotNull]out IList<TBCommandAttribute> notRegistered)
        {
            if (targetMethods == null)
                throw new ArgumentNullException("targetMethods");

            // An empty list returns early, without calling the adapter; the same empty array is
            // both the result and notRegistered.
            if (targetMethods.Count == 0)
            {
                notRegistered = new TBCommandAttribute[0];
                return notRegistered;
            }

            var commands = new List<TBCommandAttribute>(targetMethods.Count);
            notRegistered = new List<TBCommandAttribute>(targetMethods.Count);
            foreach (var targetMethod in targetMethods)
            {
                // Methods without a TBCommandAttribute are skipped silently and appear in neither
                // returned list.
                var tbCommandAttribute = TBCommandAttribute.GetCommandMethod(targetMethod);
                if (tbCommandAttribute != null)
                {
                    if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                        && String.IsNullOrEmpty(documentName))
                        throw new InvalidOperationException(
                            String.Format("The command execute target \"{0}\" is a document command but no document name is not defined.",
                                          targetMethod.GetType()));
                    commands.Add(tbCommandAttribute);
                    bool success = RegisterExternalCommand(tbCommandAttribute.TBCommand, documentName, targetMethod);
                    if (!success)
                        notRegistered.Add(tbCommandAttribute);
                }
            }
            // The whole input list is passed to the adapter, including methods that were skipped
            // for lacking the attribute.
            CommandAdapter.AddCommandToMap(targetMethods);
            return commands;
        }

        /// <summary>
        /// Register external commands as stated in    Attribute of the given methods to current calling Document or Application.
        /// If the command already exists, we just verify that the command exists in the global command list. 
        /// Once the command is registered both in the command map and global command list, the command is added to Commands database table.
        /// This method is used for adding commands at run time. Commands added in this method is valid until the terminal object is closed. 
        /// <br></br>
        /// Please Note that This method should be called so that the command is registered before it can be used. Please use this method in the Document.OnLoad() method.
        /// <br>Return a list of commands that have been successfully registered.</br>
        /// </summary>
        /// <param name="targetMethods"></param>
        /// <param name="document"></param>
        /// <param name="notRegistered"></param>
        /// <returns></returns>
        [NotNull]
        public IList<TBCommandAttribute> RegisterExternalCommand([NotNull]IList<CommandExecute> targetMethods, [CanBeNull]Document document, [NotNull]out IList<TBCommandAttribute> notRegistered)
        {
            if (targetMethods == null)
                throw new ArgumentNullException("targetMethods");

            // Empty input returns early without touching the adapter; the returned array and
            // notRegistered are the same instance.
            if (targetMethods.Count == 0)
            {
                notRegistered = new TBCommandAttribute[0];
                return notRegistered;
            }

            var commands = new List<TBCommandAttribute>(targetMethods.Count);
            notRegistered = new List<TBCommandAttribute>(targetMethods.Count);
            foreach (var targetMethod in targetMethods)
            {
                // Delegates whose method has no TBCommandAttribute are ignored, so the result can
                // be shorter than targetMethods.
                var tbCommandAttribute = TBCommandAttribute.GetCommandMethod(targetMethod);
                if (tbCommandAttribute != null)
                {
                    if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                        && document == null)
                        throw new InvalidOperationException(
                            String.Format("The command execute target \"{0}\" is a document command but no document is provided.",
                                          targetMethod.GetType()));
                    commands.Add(tbCommandAttribute);
                    // The delegate from the list is registered, not the attribute's own
                    // CommandExecute, so its bound target is the one that runs.
                    bool success = RegisterExternalCommand(tbCommandAttribute.TBCommand, document, targetMethod);
                    if (!success)
                        notRegistered.Add(tbCommandAttribute);
                }
            }
            CommandAdapter.AddCommandToMap(targetMethods);
            return commands;
        }

        /// <summary>
        /// Unregister a command from map. Return true for success, false otherwise. Will return false if this command does NOT exist in the map.
        /// </summary>
        /// <param name="globalName">
        /// The command name as a registered one.
        /// </param>
        /// <returns>
        /// Return true if the command is successfully unregistered, false otherwise.
        /// </returns>
        public bool Unregister([NotNull]string globalName)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");

            // Clears the duplicate guard as well, so the same command can be registered again at
            // application level after this call. The match uses the same case rule as the map.
            externalApplicationLevelCommands.RemoveWhere(
                c => c.GlobalCommandName.Equals(globalName, StringComparison.InvariantCultureIgnoreCase));
            // Returns false when the name was not in the map, even if an entry was removed from
            // the application-level set.
            return commandDelegateMap.Remove(globalName);
        }

        /// <summary>
        /// Unregister a command from map. Return true for success, false otherwise. Will return false if this command does NOT exist in the map.
        /// </summary>
        /// <param name="globalName">The command name as a registered one.</param>
        /// <param name="documentName">The name of the document that the command is bound to. Can be null if command is not bound to document.</param>
        /// <returns>Return true if the command is successfully unregistered, false otherwise.</returns>
        public bool Unregister([NotNull]string globalName, [CanBeNull]string documentName)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");

            if (String.IsNullOrEmpty(documentName))
                return Unregister(globalName);
            // Removes only the document-bound entry; an application-level command of the same name
            // is kept.
            var commandKey = BuildCommandKey(globalName, documentName);
            return commandDelegateMap.Remove(commandKey);
        }

        /// <summary>
        /// Unregister a component's command(s) from map. Return true if any commands are unregistered, false otherwise, i.e. invalid component.
        /// Will return true even if none of the commands in the component actually exist in the map.
        /// Component is regarded valid if and only if it has a    attribute attach to any of its methods.
        /// </summary>
        /// <param name="component">The componment to unregister</param>
        /// <param name="documentName">The name of the document that the command is bound to or null if it's bound on application level.</param>
        /// <returns>Return true if any commands in the component are successfully unregistered.</returns>
        public bool Unregister([NotNull]object component, [CanBeNull]string documentName)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            bool intermediate = false;
            // Only public instance methods are scanned; static or non-public command methods of
            // the component are not unregistered.
            MethodInfo[] methods = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod);
            foreach (MethodInfo mInfo in methods)
            {
                TBCommandAttribute[] attributes = (TBCommandAttribute[])mInfo.GetCustomAttributes(typeof(TBCommandAttribute), false);
                if (attributes.Length != 0)
                {
                    // Only the first TBCommandAttribute of a method is used.
                    TBCommandAttribute tbCommandAttribute = attributes[0];
                    // A document-level command with no document name throws, and methods processed
                    // before it stay unregistered.
                    if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                        && String.IsNullOrEmpty(documentName))
                        throw new InvalidOperationException(String.Format("The command execute target \"{0}\" is a document command but no document name is not defined.", mInfo));

                    if (String.IsNullOrEmpty(documentName))
                        Unregister(tbCommandAttribute.GlobalCommandName);
                    else
                        Unregister(tbCommandAttribute.GlobalCommandName, documentName);
                    // Set as soon as any attributed method is found, whether or not its command
                    // was actually in the map.
                    intermediate = true;
                }
            }
            return intermediate;
        }

        /// <summary>
        /// Unregister a component's command(s) from map. Return true if any commands are unregistered, false otherwise, i.e. invalid component.
        /// Will return true even if none of the commands in the component actually exist in the map.
        /// Component is regarded valid if and only if it has a    attribute attach to any of its methods.
        /// </summary>
        /// <param name="targetMethods"></param>
        /// <param name="documentName">The name of the document that the command is bound to or null if it's bound on application level.</param>
        /// <returns></returns>
        public bool Unregister([NotNull]IList<CommandExecute> targetMethods, [CanBeNull]string documentName)
        {
            if (targetMethods == null)
                throw new ArgumentNullException("targetMethods");

            // Empty input returns false, the same result as a list with no attributed methods.
            if (targetMethods.Count == 0)
                return false;

            bool returnValue = false;
            foreach (var targetMethod in targetMethods)
            {
                var attributes = (TBCommandAttribute[])targetMethod.Method.GetCustomAttributes(typeof(TBCommandAttribute), false);
                if (attributes.Length != 0)
                {
                    TBCommandAttribute tbCommandAttribute = attributes[0];
                    if ((tbCommandAttribute.Flags & TBCommandFlags.CMD_DOCLEVEL) == TBCommandFlags.CMD_DOCLEVEL
                        && String.IsNullOrEmpty(documentName))
                        throw new InvalidOperationException(
                            String.Format("The command execute target \"{0}\" is a document command but no document name is not defined.",
                                          targetMethod.GetType()));
                    if (String.IsNullOrEmpty(documentName))
                        Unregister(tbCommandAttribute.GlobalCommandName);
                    else
                        Unregister(tbCommandAttribute.GlobalCommandName, documentName);
                    // True means an attributed method was found, not that a map entry was removed.
                    returnValue = true;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Add commands of the given object which has TBCommandAttribute attribues set to the main GIS command line. 
        /// User can select the command to execute through the autocomplete discription dropdown list in the textbox.
        /// Whatever command is selected, the stub method (GetCommandParameters) is executed. 
        /// Command implementations in corresponding stubs should have parameters split by "|" so that user can walk through each parameter with the prompts displayed.
        /// This method is usually invoked at the very beginning of Document Plugin load. Otherwise it won't be able to accept input.
        /// </summary>
        /// <param name="component">
        /// The component which has TBCommandAttribute attributes set in which command implementation is located (in stubs).</param>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        public void AddCommandToMap([NotNull]object component)
        {
            CommandAdapter.AddCommandToMap(component);
        }

        /// <summary>
        /// Add commands of the given object which has TBCommandAttribute attribues set to the main GIS command line. 
        /// User can select the command to execute through the autocomplete discription dropdown list in the textbox.
        /// Whatever command is selected, the stub method (GetCommandParameters) is executed. 
        /// Command implementations in corresponding stubs should have parameters split by "|" so that the user can walk through each parameter with the prompts displayed.
        /// This method is usually invoked at the very beginning of Document Plugin load. Otherwise it won't be able to accept input.
        /// </summary>
        /// <param name="targetMethods">
        /// The list of comment executables with TBCommandAttribute attributes set in which command implementation is located (in stubs).</param>
        [Obsolete("Use ICommandAdapter.AddCommandToMap instead", true)]
        public void AddCommandToMap([NotNull]IList<CommandExecute> targetMethods)
        {
            CommandAdapter.AddCommandToMap(targetMethods);
        }

        /// <summary>
        /// Execute a command of the given command name. Return a bool value to indicate success or failure of command execution. 
        /// Ensure that the command has been registered. Arguments must be entered in the same way as defined by the command.
        /// </summary>
        /// <param name="globalName">
        /// The command name as a registered one.
        /// </param>
        /// <returns>
        /// Return true for successfule execution, and false otherwise.
        /// </returns>
        public bool Execute([NotNull]string globalName)
        {
            return Execute(globalName, false);
        }

        /// <summary>
        /// Execute a command of the given command name. Return a bool value to indicate success or failure of command execution. 
        /// Ensure that the command has been registered. Arguments must be entered in the same way as defined by the command.
        /// </summary>
        /// <param name="globalName">
        /// The command name as a registered one.
        /// </param>
        /// <param name="async">
        /// Should execute command in a separate thread.
        /// </param>
        /// <param name="args">
        /// Argument(s) needed by the command.
        /// Note! The Document.Open and Document.OpenAsync commands accepts list of Document objects as input, but in this version the List<Document> argument cannot be passed to this method due to a constraint in the generic methods (once it is possible to define limitation (http://msdn.microsoft.com/en-us/library/eeeowxh0%28vs.80%29.aspx) will be possible to create a generic version of Execute method).
        /// So in order to open one or more documents use one of the following methods:
        /// 1. OpenDocumentCommand.Execute(List<Open.Document> documentsToOpen)
        /// 2. Document document = OpenDocumentCommand.Execute(new List<Open.Document> { new Open.Document(application.Connection, "Document_1_Name") });
        /// 3. application.CommandRegistry.Execute(CommandNames.Document.Open, null, false, new Autodesk.Map.IM.Forms.Open.Document(application.Connection, "Document_1_Name"));
        /// </param>
        /// <returns>
        /// Return true for successfule execution, and false otherwise.
        /// </returns>
        public bool Execute([NotNull]string globalName, bool async, [CanBeNull]params object[] args)
        {
            if (globalName == null)
                throw new ArgumentNullException("globalName");

            // Permission is checked before any lookup, so a forbidden command reports "not
            // permitted" even when it is not registered.
            if (!CheckPermission(globalName))
            {
                CommandAdapter.WriteMessage(Resources.CommandNotPermitted);
                return false;
            }

            Document document = null;
            try
            {
                CommandExecute commandCallback;
                // The application-level entry wins; the active document's binding is only tried
                // when no global entry exists.
                if (commandDelegateMap.TryGetValue(globalName, out commandCallback))
                {
                    Execute(globalName, commandCallback, async, null, args);
                    return true;
                }
                // Only the active document is searched, so commands bound to other open documents
                // cannot be run through this method.
                document = Application.Documents.Active;
                if (document != null)
                {
                    string commandKey = BuildCommandKey(globalName, document.Name);
                    if (commandDelegateMap.TryGetValue(commandKey, out commandCallback))
                    {
                        // The global name, not the "document:command" key, is passed on, so
                        // logging and error events show the plain command name.
                        Execute(globalName, commandCallback, async, document, args);
                        return true;
                    }
                }
                CommandAdapter.WriteMessage(Resources.UnregisteredCommand);
                return false;
            }
            catch (System.Exception ex)
            {
                // Exceptions here come from the synchronous paths. With async the call returns
                // true once it is queued, and failures are reported inside the queued delegate.
                var ea = new UnhandledExceptionEventArgs(ex, globalName, document);
                OnUnhandledException(ea);
                // Handled exceptions, for example a cancel, return false without a dialog.
                // Otherwise the document handler is tried first, then the application handler, and
                // finally the dialog is shown and the exception rethrown.
                if (!ea.Handled)
                {
                    if (document != null && ex.HandleException(document, null))
                        return false;
                    if (document == null && ex.HandleException(Application, null))
                        return false;
                    ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                    throw;
                }
                return false;
            }
        }

        /// <summary>
        /// Checks whether the given service is compatible with this one.
        /// </summary>
        /// <param name="service">The service to compare with.</param>
        /// <returns>Always <c>false</c>.</returns>
        public bool IsCompatible([CanBeNull]IService service)
        {
            // Always false, so this service is never treated as interchangeable with another one.
            return false;
        }

        /// <summary>
        /// Detaches the registry from the document events of the application connection.
        /// </summary>
        public void Dispose()
        {
            // Guarded because the connection or its document list may already be gone at shutdown.
            if (Application.Connection != null && Application.Connection.Documents != null)
                Application.Connection.Documents.Updated -= OnDocumentsUpdated;
        }

        /// <summary>
        /// Example: "Plan" with "Draw" gives "Plan:Draw".
        /// </summary>
        private static string BuildCommandKey(string globalCommandName, string documentName)
        {
            return BuildDocumentPrefix(documentName) + globalCommandName;
        }

        private static string BuildDocumentPrefix(string documentName)
        {
            return documentName + ":";
        }

        /// <summary>
        /// Runs the handler on the control's thread. When called off that thread, or with async
        /// set, it is marshalled through the control; only the direct path wraps the call in undo
        /// handling.
        /// </summary>
        private void Execute(string globalName, CommandExecute commandCallback, bool async, Document document, params object[] args)
        {
            // async queues through BeginInvoke and returns at once even when already on the UI
            // thread; otherwise Invoke blocks until the command finishes.
            if (control.InvokeRequired || async)
            {
                var method = new System.Windows.Forms.MethodInvoker(delegate()
                                                   {
                                                       // Stays Guid.Empty when debug logging is off; the
                                                       // end entry in finally is then a no-op in log4net
                                                       // because debug is disabled.
                                                       Guid logOperationId = Guid.Empty;
                                                       // ReSharper disable LocalizableElement
                                                       ILog performance = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
                                                       try
                                                       {
                                                           if (performance.IsDebugEnabled)
                                                           {
                                                               logOperationId = Guid.NewGuid();
                                                               performance.DebugFormat(PerformanceStrings.BeginOperation, logOperationId,
                                                                                       String.Format("{0} ({1}.{2})", globalName,
                                                                                                     commandCallback.Method.ReflectedType.Name,
                                                                                                     commandCallback.Method.Name));
                                                               if (PerformanceStrings.LogStackTrace)
                                                                   performance.DebugFormat(
                                                                       PerformanceStrings.StackTraceOutput,
                                                                       new StackTrace());
                                                           }
                                                           // The marshalled path runs without UndoRecording, so
                                                           // undo lock and suppression apply only on the direct
                                                           // path.
                                                           commandCallback.Invoke(args);
                                                       }
                                                       catch (System.Exception ex)
                                                       {
                                                           var ea = new UnhandledExceptionEventArgs(ex, globalName, document);
                                                           OnUnhandledException(ea);
                                                           if (!ea.Handled)
                                                           {
                                                               if (document != null && ex.HandleException(document, null))
                                                                   return;
                                                               if (document == null && ex.HandleException(Application, null))
                                                                   return;
                                                               ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                                                               // On the BeginInvoke path this rethrow happens
                                                               // inside the message loop, not in the caller of
                                                               // Execute.
                                                               throw;
                                                           }
                                                       }
                                                       finally
                                                       {
                                                           // Runs after a failure as well, so every logged
                                                           // begin entry gets a matching end entry with the
                                                           // same id.
                                                           performance.DebugFormat(PerformanceStrings.EndOperation, logOperationId);
                                                       }
                                                       // ReSharper restore LocalizableElement
                                                   });

                if (async)
                    control.BeginInvoke(method);
                else
                    control.Invoke(method);
            }
            else
            {
                Guid logOperationId = Guid.Empty;
                // ReSharper disable LocalizableElement
                ILog performance = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
                try
                {
                    if (performance.IsDebugEnabled)
                    {
                        logOperationId = Guid.NewGuid();
                        performance.DebugFormat(PerformanceStrings.BeginOperation, logOperationId,
                                                String.Format("{0} ({1}.{2})", globalName, commandCallback.Method.ReflectedType.Name,
                                                              commandCallback.Method.Name));
                        if (PerformanceStrings.LogStackTrace)
                            performance.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }

                    // The undo scope is disposed even if the command throws. A null scope, when no
                    // undo service or attribute is present, is allowed by using.
                    using (UndoRecording(commandCallback))
                        commandCallback.Invoke(args);
                }
                finally
                {
                    // Logged in finally so the end entry appears even when the command throws; the
                    // exception itself propagates to the public Execute.
                    performance.DebugFormat(PerformanceStrings.EndOperation, logOperationId);
                }
                // ReSharper restore LocalizableElement
            }
        }

        /// <summary>
        /// Returns null when there is no undo service, no TBCommandAttribute, or RecordForUndo is
        /// false.
        /// </summary>
        private IDisposable UndoRecording(CommandExecute commandCallback)
        {
            IDisposable undoRecording = null;
            IUndoService undoService;
            if (ServiceRegistry.Active.TryGetUndoService(out undoService))
            {
                var commandAttributes = (TBCommandAttribute[])commandCallback.Method.GetCustomAttributes(typeof(TBCommandAttribute), false);

                if (commandAttributes.Length != 0)
                {
                    var tbCommandAttribute = commandAttributes[0];
                    MapCommandFlags mapCommandFlags = tbCommandAttribute.MapCommandFlags;
                    bool isUndoRecording = tbCommandAttribute.RecordForUndo;
                    // Session commands with RecordForUndo take the undo lock. Other commands with
                    // RecordForUndo have undo recording paused for their duration instead.
                    if (isUndoRecording && (mapCommandFlags &  MapCommandFlags.Session) == MapCommandFlags.Session)
                    {
                        undoRecording = undoService.AcquireLock();
                    }
                    else if (isUndoRecording && (mapCommandFlags & MapCommandFlags.Session) != MapCommandFlags.Session)
                    {
                        undoRecording = undoService.TemporarilyDisableUndoRecording();
                    }
                }
            }
            return undoRecording;
        }

        /// <summary>
        /// The built-in handler runs first, and once the args are handled no subscriber is called.
        /// </summary>
        private void OnUnhandledException([NotNull]UnhandledExceptionEventArgs args)
        {
            CommandExceptionHandler(args);
            if(args.Handled)
                return;
            UnhandledExceptionEventHandler handler = UnhandledException;
            if (handler != null)
            {
                // Subscribers are called one by one so that an exception in one only shows a
                // dialog and does not stop the rest. Iteration stops at the first subscriber that
                // marks the args handled.
                foreach (Delegate invocation in handler.GetInvocationList())
                {
                    try
                    {
                        invocation.Method.Invoke(invocation.Target, new object[] { this, args });
                    }
                    catch (System.Exception ex)
                    {
                        ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                    }
                    if(args.Handled)
                        break;

                }
            }
        }

        private void CommandExceptionHandler([NotNull]UnhandledExceptionEventArgs args)
        {
            // A cancel is always treated as handled, so a cancelled command ends quietly without a
            // dialog or rethrow.
            if (args.Exception is Autodesk.Map.IM.Exception.OperationCanceledException)
                args.Handled = true;
        }
        #endregion

        /// <summary>
        /// Check if current user has privileges to execute the command.
        /// </summary>
        /// <param name="globalCommandName">Name of the command</param>
        /// <returns>Boolean value indicating whether the current user has permissions to execute the given command</returns>
        public bool CheckPermission([NotNull]string globalCommandName)
        {
            if (globalCommandName == null)
                throw new ArgumentNullException("globalCommandName");

            // Throws instead of granting access when there is no application connection.
            if (Application.Connection == null)
                throw new TopobaseNotConnectedException(Resources.TopobaseNotConnected);

            FunctionalItem functionalItem = null;
            FunctionalItemFilterList functionalItemFilters = null;
            // A functional item in the active document takes precedence; its filters come from the
            // same document connection.
            if (Application.Documents.Active != null
                && Application.Documents.Active.Connection.FunctionalItems.TryGet(globalCommandName, out functionalItem))
                functionalItemFilters = Application.Documents.Active.Connection.FunctionalItemFilters;
            // Falls back to the application connection only when the document does not define the
            // command.
            if (null == functionalItem
                && Application.Connection.FunctionalItems.TryGet(globalCommandName, out functionalItem))
                functionalItemFilters = Application.Connection.FunctionalItemFilters;
            // A command without a functional item or filters is allowed for everyone.
            if (null == functionalItem || functionalItemFilters == null)
                return true;
            // One permitted user group is enough; a user in no permitted group, or in no group at
            // all, is denied.
            foreach (UserGroup userGroup in Application.User.UserGroups)
                if (functionalItemFilters.CheckPermission(functionalItem.ID, userGroup.ID))
                    return true;
            return false;
        }
    }
}
