/*
 * Links a parent entity to a child entity under a relationship type and reduces the link to a
 * string key that is fixed at construction. Equality and hashing use only that key, so
 * IsAttachment and RefId play no part in them.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
    public class EntityRelationship
    {
        private string m_key;
        
        public EntityRelationship(IEntity parent, IEntity child, bool isAttachment, string relationshipType, string refId = null)
        {
            this.Parent = parent;
            this.Child = child;
            this.IsAttachment = isAttachment;
            this.RelationshipType = relationshipType;
            this.RefId = refId;
            // For a parent iteration id of 10, a child iteration id of 20 and type "Ref", the key
            // is "10-20-Ref"; a null parent, child or type throws.
            this.m_key = parent.EntityIterationId.ToString() + "-" + child.EntityIterationId.ToString() + "-" + relationshipType.ToString();
        }
        
        public IEntity Parent { get; private set; }
        public IEntity Child { get; private set; }
        public bool IsAttachment { get; private set; }
        public string RelationshipType { get; private set; }
        public string RefId { get; private set; }
        public string Key
        {
            get
            {
                return this.m_key;
            }
        }
        
        public override bool Equals(object obj)
        {
            if (((obj == null) 
                        || (obj is EntityRelationship == false)))
            {
                return false;
            }
            EntityRelationship rel2 = (obj as EntityRelationship);
            // An ordinal comparison, so keys whose types differ only in case are not equal.
            return this.m_key.Equals(rel2.m_key);
        }
        
        public override int GetHashCode()
        {
            return this.m_key.GetHashCode();
        }
    }
}
