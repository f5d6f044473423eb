/*
 * Thin wrapper over an EntityNameListAttributeSet built for one document: lookup and naming go
 * through that set, while the static GetEntityName reads an entity's name from its attribute
 * without needing a document.
 */
namespace iLogic.EntityNameStorage
{
    internal class EntityNameUtil
    {
        private readonly EntityNameListAttributeSet _attributeSet;

        internal EntityNameUtil(Inventor.Document doc)
        {
            _attributeSet = new EntityNameListAttributeSet(doc, null, null);
        }

        internal object FindEntity(string name)
        {
            return _attributeSet.GetEntity(name);
        }

        internal void NameEntity(object entity, string name)
        {
            _attributeSet.Update(name, entity);
        }

        internal static string GetEntityName(object entity)
        {
            return EntityNameListAttributeSet.GetEntityNameFromAttribute(entity);
        }
    }
}
