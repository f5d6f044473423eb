/*
 * Holds a named bag of property values as an entity, optionally layered over a base entity whose
 * name it copies and to which it forwards its cloaked flag and link info. Both ids come from the
 * id generator, fed the shared entity class and the unique name, and the master id is set equal to
 * the iteration id. Equality and hashing use only the unique name, ignoring case. Clone builds a
 * new instance over the same base entity and copies every stored property into it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using static Autodesk.DataManagement.Client.Framework.Vault.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class DerivedEntity : IDerivedEntity, IEntity, ICloneable
    {
        /// <summary>
        /// Every instance returns this one object from EntityClass, so the constructor always
        /// passes the same class to the id generator.
        /// </summary>
        private static EntityClass m_entityClass = new EntityClass("DerivedEntity", null, "Derived Entity",
                                                    false, false, false, false, false, false, false, false, false, false);
        private string m_uniqueIdentifier;

        public DerivedEntity(IEntity baseEntity, string uniqueName)
            : this( uniqueName)
        {
            // The chained constructor has already produced the ids, so the base entity plays no
            // part in them; a null baseEntity throws on the next line.
            this.BaseEntity = baseEntity;
            // The name is copied once, so later renames of the base entity are not seen here.
            this.EntityName = this.BaseEntity.EntityName;
        }

        /// <summary>
        /// Keys ignore case under the invariant culture, so "Title" and "TITLE" name one entry.
        /// </summary>
        private Dictionary<string, object> m_properties = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        
        /// <summary>
        /// Without a base entity, EntityName stays null until set, and IsCloaked or LinkInfo throw
        /// because they read BaseEntity.
        /// </summary>
        public DerivedEntity(string uniqueName)
        {
            this.m_uniqueIdentifier = uniqueName;
            this.EntityIterationId = EntityIDGenerator.Generate(this.EntityClass, uniqueName);
            this.EntityMasterId = this.EntityIterationId;
        }
#region IDerivedEntity Members
        public static EntityClass DerivedEntityClass
        {
            get { return m_entityClass; }
        }

        public virtual IEntity BaseEntity { get; set; }

        public virtual bool TryGetPropertyValue(string propDefSystemName, out object value)
        {
            // This check is case-sensitive, unlike the dictionary keys, so "name" falls through to
            // the dictionary lookup; a null name throws here.
            if (propDefSystemName.Equals("Name"))
            {
                value = this.EntityName;
                return true;
            }

            // On a miss this returns false with value set to null.
            return this.m_properties.TryGetValue(propDefSystemName, out value);
        }

        public virtual void SetPropertyValue(string propDefSystemName, object value)
        {
            // Adds or overwrites the entry, so setting a key twice keeps only the last value.
            this.m_properties[propDefSystemName] = value;
        }

#endregion

#region IEntity Members

        public EntityClass EntityClass
        {
            get { return DerivedEntityClass; }
        }

        public long EntityIterationId { get; private set; }

        public long EntityMasterId { get; private set; }

        public virtual string EntityName { get; set; }

        public bool IsCloaked { get { return this.BaseEntity.IsCloaked; } }

        /// <summary>
        /// The setter writes into the base entity, so every wrapper over that base sees the change.
        /// </summary>
        public Link LinkInfo { get { return this.BaseEntity.LinkInfo; } set { this.BaseEntity.LinkInfo = value; } }

#endregion

#region System.Object overrides
        public override int GetHashCode()
        {
            // Hashes with the same case-insensitive rule that Equals uses, so equal instances give
            // equal hashes.
            return StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.m_uniqueIdentifier);
        }

        public override bool Equals(object obj)
        {
            DerivedEntity entity = obj as DerivedEntity;
            if (entity == null)
            {
                return false;
            }
            // Compares names ignoring case, as GetHashCode hashes the name.
            return entity.m_uniqueIdentifier.Equals(this.m_uniqueIdentifier, StringComparison.InvariantCultureIgnoreCase);
        }
#endregion

#region ICloneable Members

        public object Clone()
        {
            // The clone gets its name from the base entity again, so any EntityName set on this
            // instance is not carried over; values are copied as references.
            DerivedEntity clone = new DerivedEntity(this.BaseEntity, this.m_uniqueIdentifier);

            foreach (var keyValuePair in this.m_properties)
            {
                clone.SetPropertyValue(keyValuePair.Key, keyValuePair.Value);
            }

            return clone;
        }

#endregion
    }
}
