namespace Autodesk.Connectivity.Explorer.Extensibility
{
    /// <summary>
    /// Allows another extension to interact with all UI events surrounding the custom entity type.
    /// Add a method to handle the AddCustomEntity and DeleteCustomEntity events.
    /// </summary>
    public class CustomEntityHandler
    {
        /// <summary>
        /// Stored as given, with no null or empty check.
        /// </summary>
        public string EntityTypeName;
        public bool HideDefaultTabViews;
        public CustomEntityHandler(string entityTypeName)
        {
            this.EntityTypeName = entityTypeName;
        }
        /// <summary>
        /// The Add custom entity event is raised when the user initiates the add command.  
        /// </summary>
        public event System.EventHandler<CommandItemEventArgs> AddCustomEntity;
        /// <summary>
        /// Add is offered only while at least one handler is attached, so removing the last
        /// subscriber turns the command off again.
        /// </summary>
        public bool SupportsAdd { get { return AddCustomEntity != null; } }
        /// <summary>
        /// The Delete custom entity event is raised when the user initiates the delete command.  
        /// </summary>
        public event System.EventHandler<CommandItemEventArgs> DeleteCustomEntity;
        /// <summary>
        /// Same rule as SupportsAdd: Delete is offered only while DeleteCustomEntity has a
        /// subscriber.
        /// </summary>
        public bool SupportsDelete { get { return DeleteCustomEntity != null; } }

        /// <summary>
        /// Raise this event when you want the add event for the custom entity type.  
        /// </summary>
        /// <param name="commandContext">The command context</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.CLSCompliant(false)]
        public void RaiseAddCustomEntity(ICommandContext commandContext)
        {
            if (AddCustomEntity != null)
            {
                // CommandItemEventArgs throws ArgumentNullException for a null commandContext, but
                // only when a handler is attached, since the check above skips it otherwise.
                this.AddCustomEntity(this, new CommandItemEventArgs(commandContext));
            }
        }

        /// <summary>
        /// Raise this event when you want to override the delete event for the custom entity type.  
        /// </summary>
        /// <param name="commandContext">The command context</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.CLSCompliant(false)]
        public void RaiseDeleteCustomEntity(ICommandContext commandContext)
        {
            if (DeleteCustomEntity != null)
            {
                this.DeleteCustomEntity(this, new CommandItemEventArgs(commandContext));
            }
        }
     
    }
}
