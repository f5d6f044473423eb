using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Event arguments for <see cref="EntityEventArgs" />.
    /// </summary>
    public class EntityEventArgs : EventArgs
    {
        /// <summary>
        /// The entity is stored as given, and null is not rejected.
        /// </summary>
        public EntityEventArgs(IEntity entity)
        {
            this.Entity = entity;
        }

        /// <summary>
        /// The entity for the event.
        /// </summary>
        public IEntity Entity { get; private set; }
    }

    /// <summary>
    /// Event arguments for <see cref="EntitiesEventArgs" />.
    /// </summary>
    public class EntitiesEventArgs : EventArgs
    {
        /// <summary>
        /// The sequence is kept as given, not copied, so a lazy sequence is evaluated each time it
        /// is read.
        /// </summary>
        public EntitiesEventArgs(IEnumerable<IEntity> entities)
        {
            this.Entities = entities;
        }

        /// <summary>
        /// The entity for the event.
        /// </summary>
        public IEnumerable<IEntity> Entities { get; private set; }
    }
}
