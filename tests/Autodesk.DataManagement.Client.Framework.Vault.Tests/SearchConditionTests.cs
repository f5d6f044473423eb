/*
 * Checks SearchCondition equality and hashing through a HashSet: values differing only in case
 * count as equal, a different search type does not, and a condition built from a comparer stays
 * apart from one built from the type alone.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class SearchConditionTests
    {
        [Fact]
        public void EqualConditionsCollapseInAHashSetWhetherBuiltFromAComparerOrAType()
        {
            var material = new PropertyDefinition(5, new PropertyDefinitionToEntityClassAssociation[0], "Material", "Material",
                PropertyDefinition.PropertyDataType.String, false, null, null, true, PropertyDefinition.EBasicSearch.Searched);
            var plain = new SearchCondition(material, SearchType.EQUALS, "Steel");
            var shown = new SearchCondition(material, new SearchComparer(SearchType.EQUALS, "is"), "Steel");

            // Five conditions collapse to three: plain with steel, the CONTAINS one alone, and
            // shown with STEEL.
            var set = new HashSet<SearchCondition>
            {
                plain, new SearchCondition(material, SearchType.EQUALS, "steel"), new SearchCondition(material, SearchType.CONTAINS, "Steel"),
                shown, new SearchCondition(material, new SearchComparer(SearchType.EQUALS, "is"), "STEEL"),
            };

            Assert.Equal(3, set.Count);
            Assert.Contains(plain, set);
            Assert.Contains(shown, set);
        }
    }
}
