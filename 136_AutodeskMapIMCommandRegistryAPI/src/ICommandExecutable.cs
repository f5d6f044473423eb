using JetBrains.Annotations;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Interface for registerable/executable commands
    /// </summary>
    public interface ICommandExecutable
    {
        /// <summary>
        /// Executes a map command
        /// </summary>
        /// <param name="asnych">True to execute asynchronously</param>
        void Execute(bool asnych);

        /// <summary>
        /// Adds a new parameter
        /// </summary>
        /// <param name="parameter">New parameter, can be null</param>
        void AddParameter([CanBeNull] object parameter);

        /// <summary>
        /// Removes all parameters
        /// </summary>
        void ClearParameters();

        /// <summary>
        /// Gets all parameters
        /// </summary>
        [NotNull]
        object[] Params { get; }

        /// <summary>
        /// Gets map command name
        /// </summary>
        [NotNull]
        string GlobalName { get; }

        /// <summary>
        /// Gets map command document name
        /// </summary>
        [CanBeNull]
        string DocumentName { get; }

        /// <summary>
        /// Gets function pointer that will be invoked
        /// </summary>
        [NotNull]
        CommandExecute Target { get; }

        /// <summary>
        /// Gets associated command registry
        /// </summary>
        [NotNull]
        ICommandRegistry Registry { get; }
    }
}
