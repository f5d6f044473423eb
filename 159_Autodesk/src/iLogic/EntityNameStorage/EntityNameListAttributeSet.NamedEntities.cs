using System.Collections.Generic;
using Inventor;

namespace iLogic.EntityNameStorage
{
    public partial class EntityNameListAttributeSet
    {
        /// <summary>
        /// Every named entity of the document with its name, for the automation API's
        /// NamedEntities.Entities.
        /// </summary>
        internal List<global::iLogic.NamedEntity> GetNamedEntities()
        {
            var entities = new List<global::iLogic.NamedEntity>();
            foreach (AttributeSet set in NameSets())
                entities.Add(new global::iLogic.NamedEntity((string)set[EntityNameAttribute].Value, ((AttributeSets)set.Parent).Parent));
            return entities;
        }
    }
}
