using Autodesk.Map.IM.Services;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Defines CommandAdapter methods
    /// </summary>
    public interface ICommandAdapter : IService, IDisposable
    {
        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt that might include optional keywords text</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        string GetCommandParameter(string prompt);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt that might include optional keywords text</param>
        /// <param name="globalKeywords">Available keywords resource names (localized Topobase Client Global)</param>
        /// <param name="allowArbitraryInput">Indicates whether arbitrary text can be entered; default is false</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        string GetCommandParameter(string prompt, bool allowArbitraryInput, params string[] globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt</param>
        /// <param name="globalKeywords">Available keywords resource names (localized Topobase Client Global)</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        string GetCommandParameter(string prompt, params string[] globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="messageAndKeywords">Message and keywords are separated by two "dash" - only keywords will be responsive</param>
        /// <param name="globalKeywords">The available keywords seperated by string.empty</param>
        /// <returns></returns>
        string GetCommandParameter(string messageAndKeywords, string globalKeywords);

        /// <summary>
        /// Queries the user for a parameter
        /// </summary>
        /// <param name="prompt">Prompt</param>
        /// <param name="globalLocalKeywords">Available keywords names (localized Topobase Client Global) and optional localized names to be returned (e.g. "Clean|Cle")</param>
        /// <returns>Parameter text if available, otherwise null</returns>
        string GetCommandParameter(string prompt, Dictionary<string, string> globalLocalKeywords);

        /// <summary>
        /// Registers the tagged functions at the map program context and interface
        /// </summary>
        /// <param name="commandAttributes">Tagged functions to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="commandAttributes"/> is empty</exception>
        void AddCommandToMap([NotNull]IList<TBCommandAttribute> commandAttributes);

        /// <summary>
        /// Registers a class instance with tagged functions at the map program context and interface
        /// </summary>
        /// <param name="component">Instance that contains tagged functions to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is empty</exception>
        /// <exception cref="ArgumentException"> <paramref name="component"/> does not contain tagged functions</exception>
        /// <exception cref="ArgumentNullException">At least one function to be registered was untagged; it must have an attached TBCommandAttribute</exception>
        void AddCommandToMap([NotNull] object component);

        /// <summary>
        /// Registers a list of tagged function delegates at the map program context and interface
        /// </summary>
        /// <param name="targetMethods">Delegates of methods to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="targetMethods"/> or one of its items is empty</exception>
        /// <exception cref="ArgumentException">At least one function to be registered is empty or duplicated</exception>
        void AddCommandToMap([NotNull] IList<CommandExecute> targetMethods);

        /// <summary>
        /// Returns the global name of the command currently running
        /// </summary>
        /// <returns>Command name if a command is active, otherwise empty string</returns>
        string GetCommandInProgress();

        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="abortRunning">Indicates whether a currently running map command should be aborted or added as a nested command for execution</param>
        /// <param name="command">Map command or global name (sender)</param>
        /// <param name="additionalCommands">Optional list of additional commands</param>
        /// <returns>True if successful, otherwise false</returns>
        /// <exception cref="ArgumentNullException"><paramref name="command"/> is empty</exception>
        bool SendCommands(bool abortRunning, [NotNull] string command, [CanBeNull] params string[] additionalCommands);

        /// <summary>
        /// Writes a string to the application's status line
        /// </summary>
        /// <param name="message">The message that will be written</param>
        void WriteMessage(string message);
    }
}
