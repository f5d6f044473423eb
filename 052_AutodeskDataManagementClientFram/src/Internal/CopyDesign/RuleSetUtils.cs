using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// Helpers of the copy-design rule sets.
    /// </summary>
    internal static partial class RuleSetUtils
    {
        /// <summary>
        /// The behaviors a rule starts from: every property a rule can act on (the copyable ones,
        /// then the mappable system ones) keeps its value in the copy.
        /// </summary>
        internal static List<PropertyBehavior> CreateDefaultPropertyBehaviorFromDictionary(PropertyDefinitionDictionary propDefs)
        {
            return propDefs.Values.Where(CopyDesignPropertyUtils.ValidCopyableProperty)
                .Concat(CopyDesignPropertyUtils.MappableSystemPropertyPropDefs(propDefs))
                .Select(p => new PropertyBehavior(p, PropertyBehavior.ActionEnum.Copy, PropertyBehavior.PropertyValue.None))
                .ToList();
        }
    }
}
