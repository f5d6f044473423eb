/*
 * Declares the handler that DatabaseSelectionControl invokes when its combo box selection changes,
 * and the argument type that carries the chosen ConnectionIdentifier to handlers.
 */
using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    internal partial class DatabaseSelectionControl
    {
        #region Events

        /// <summary>
        /// This is a public delegate field rather than an event, so outside code can assign or
        /// invoke it directly as well as subscribe with +=.
        /// </summary>
        public EventHandler<DatabaseSelectedEventArgs> DatabaseSelected; 

        #endregion
    }

    public class DatabaseSelectedEventArgs : EventArgs
    {
        private readonly ConnectionIdentifier connectionIdentifier;

        public DatabaseSelectedEventArgs(ConnectionIdentifier connectionIdentifier)
        {
            this.connectionIdentifier = connectionIdentifier;
        }

        public ConnectionIdentifier ConnectionIdentifier { get { return connectionIdentifier; } }
    }
}
