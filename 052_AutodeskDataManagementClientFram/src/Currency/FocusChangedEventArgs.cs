using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Arguments for events for focus change events.
    /// </summary>
    public class FocusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originatingControl"></param>
        /// <param name="focusedEntity"></param>
        public FocusChangedEventArgs(object originatingControl, IEntity focusedEntity)
        {
            // Neither argument is checked; the focused entity may be null.
            this.OriginatingControl = originatingControl;
            this.FocusedEntity = focusedEntity;
        }

        /// <summary>
        /// The control that originated the event.
        /// </summary>
        public object OriginatingControl
        {
            get;
            private set;
        }

        /// <summary>
        /// The entity the focus is on.
        /// </summary>
        public IEntity FocusedEntity
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Arguments for events for selection change events.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originatingControl"></param>
        /// <param name="selections"></param>
        public SelectionChangedEventArgs(object originatingControl, IEnumerable<IEntity> selections)
        {
            // The selection is stored as given, not copied; null is allowed and is not treated as
            // an empty selection.
            this.OriginatingControl = originatingControl;
            this.SelectedEntities = selections;
        }

        /// <summary>
        /// The control that originated the event.
        /// </summary>
        public object OriginatingControl
        {
            get;
            private set;
        }

        /// <summary>
        /// The selected entities.
        /// </summary>
        public IEnumerable<IEntity> SelectedEntities
        {
            get;
            private set;
        }
    }
}
