using System;
using Inventor;

namespace iLogic.RuleStorage
{
    /// <summary>
    /// The custom iProperty iLogicRuleStatus, through which the vault sees whether a document
    /// holds rules (its copy-design can remove them).
    /// </summary>
    internal class iPropertyForVault
    {
        internal const string PropertyName = "iLogicRuleStatus";

        private readonly Document m_doc;

        internal iPropertyForVault(Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// Removes the property from the document's custom properties, if it is there.
        /// </summary>
        internal void Delete()
        {
            PropertySet custom = m_doc.PropertySets[CadPropertiesInRule.UserDefinedPropertiesGuid];
            foreach (Property property in custom)
            {
                if (string.Equals(property.Name, PropertyName, StringComparison.OrdinalIgnoreCase))
                {
                    property.Delete();
                    return;
                }
            }
        }
    }
}
