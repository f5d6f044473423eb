using System;
using System.Collections.Generic;
using Inventor;
using Microsoft.CSharp.RuntimeBinder;

using Attribute = Inventor.Attribute;

namespace iLogic.EntityNameStorage
{
    /// <summary>
    /// The names given to the entities (faces, edges, vertices) of a part or drawing: each named
    /// entity holds its name in an attribute set of its own, so that the name stays with the
    /// entity when the document is saved, and the document's attribute manager finds it again.
    /// Names are unique in the document, without regard to case.
    /// </summary>
    public partial class EntityNameListAttributeSet : EntityAttributeSetBase
    {
        private const string EntityNameAttribute = "iLogicEntityName";

        public enum UpdateStatus
        {
            Unchanged,
            Changed,
            Error
        }

        /// <summary>
        /// The application and the picked node serve the name labels that the host draws in the
        /// part's window; the names themselves need neither.
        /// </summary>
        public EntityNameListAttributeSet(Document doc, Inventor.Application app, object pickedNode) : base(doc)
        {
            m_usedNames = new HashSet<string>(GetNames(), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The names stored in the document, in the order the attribute manager finds them.
        /// </summary>
        public List<string> GetNames()
        {
            var names = new List<string>();
            foreach (AttributeSet set in NameSets())
                names.Add((string)set[EntityNameAttribute].Value);
            return names;
        }

        public override string GetEntityName(object entityObject)
        {
            return GetEntityNameFromAttribute(entityObject);
        }

        /// <summary>
        /// The entity that holds the name (compared without regard to case); null when none does.
        /// </summary>
        public override object GetEntity(string name)
        {
            foreach (AttributeSet set in NameSets())
            {
                if (string.Equals((string)set[EntityNameAttribute].Value, name, StringComparison.OrdinalIgnoreCase))
                    return ((AttributeSets)set.Parent).Parent;
            }
            return null;
        }

        /// <summary>
        /// The name an entity holds; empty when it holds none, or cannot hold one.
        /// </summary>
        public static string GetEntityNameFromAttribute(object entity)
        {
            AttributeSets sets = AttributeSetsOf(entity);
            Attribute att = sets == null ? null : GetAttribute(sets, EntitySetName, EntityNameAttribute);
            return att == null ? string.Empty : (string)att.Value;
        }

        /// <summary>
        /// Gives the entity the name, in one transaction; an empty name takes its name away.
        /// Error when the entity cannot hold a name or the name is not valid for it (see
        /// EntityNaming.CheckName: another entity's name, a work feature's name, or characters
        /// that names may not hold).
        /// </summary>
        public UpdateStatus Update(string name, object entity)
        {
            AttributeSets sets = AttributeSetsOf(entity);
            if (sets == null)
                return UpdateStatus.Error;
            name = name ?? string.Empty;
            string oldName = GetEntityNameFromAttribute(entity);
            if (oldName == name)
                return UpdateStatus.Unchanged;
            if (!new EntityNaming(this, entity).CheckName(name))
                return UpdateStatus.Error;

            Transaction txn = StartTxn();
            try
            {
                if (name.Length == 0)
                {
                    sets[EntitySetName].Delete();
                }
                else
                {
                    Attribute att = GetAttribute(sets, EntitySetName, EntityNameAttribute, CreateAtt.New, name);
                    att.Value = name;
                }
            }
            catch
            {
                OnCatchTxnError(ref txn);
                throw;
            }
            OnEndTxn(txn);

            m_usedNames.Remove(oldName);
            if (name.Length != 0)
                m_usedNames.Add(name);
            return UpdateStatus.Changed;
        }

        /// <summary>
        /// Purges the name sets that the host left behind when their entities were deleted.
        /// </summary>
        public void PurgeAllLeakedNames()
        {
            object context;
            m_doc.AttributeManager.PurgeAttributeSets(EntitySetName, false, out context);
        }

        private IEnumerable<AttributeSet> NameSets()
        {
            foreach (AttributeSet set in m_doc.AttributeManager.FindAttributeSets(EntitySetName, EntityNameAttribute))
                yield return set;
        }

        /// <summary>
        /// The attribute sets of a host object that has them; null for any other object.
        /// </summary>
        private static AttributeSets AttributeSetsOf(object entity)
        {
            try
            {
                return (AttributeSets)((dynamic)entity).AttributeSets;
            }
            catch (RuntimeBinderException)
            {
                return null;
            }
        }
    }
}
