/*
 * Ties a restriction to the entity it concerns, using the entity's name as the restriction's name
 * and keeping the entity for later lookup.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions
{
    public class EntityRestriction : Restriction
    {
        public EntityRestriction(IEntity entity, string restrictionText) : base(entity.EntityName, restrictionText, false)
        {
            Entity = entity;
        }

        public IEntity Entity
        {
            get;
            private set;
        }
    }
}
