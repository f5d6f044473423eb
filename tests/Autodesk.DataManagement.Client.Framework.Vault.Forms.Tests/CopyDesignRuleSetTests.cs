/*
 * Checks the rule-set model behind the copy-design rules tab. It covers which property definitions
 * the model offers for copying, their order and default action, and how copying, editing and
 * moving rules change the underlying list. A helper builds string property definitions that may be
 * mapped to one content-source property on a given entity class with a given direction. The model
 * must offer only definitions mapped on files in a direction that writes to the file, user
 * definitions before system ones. Every default behavior built from them must copy.
 */
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using Rule = Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.Rule;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The rule set of the copy-design rules tab: the properties it offers and its rule list.</summary>
    public class CopyDesignRuleSetTests
    {
        /// <summary>
        /// One read-write content source shared by every mapping the helper creates.
        /// </summary>
        static readonly ContentSourceProvider Inventor = new ContentSourceProvider(1, "Inventor", "Inventor", null, null,
            SupportedMappingDirection.ReadWrite, null, null, true);

        /// <summary>
        /// Passing a null direction leaves the definition with no mapping; otherwise a single
        /// mapping on the given class id ties it to a content-source property named after the
        /// definition.
        /// </summary>
        static PropertyDefinition Definition(long id, string name, bool isSystem, string classId, MappingDirection? direction)
        {
            var def = new PropertyDefinition(id, new PropertyDefinitionToEntityClassAssociation[0], name, name + " name",
                PropertyDefinition.PropertyDataType.String, isSystem, null, null, true, PropertyDefinition.EBasicSearch.Searched);
            if (direction.HasValue)
            {
                var csProp = new ContentSourcePropertyDefinition(Inventor, name, name + "Moniker", SupportedMappingDirection.ReadWrite,
                    false, PropertyDefinition.PropertyDataType.String, ContentSourcePropertyDefinition.ClassificationEnum.Custom);
                def.Mappings.AddContentSourcePropertyMapping(new ContentSourcePropertyMapping(id, classId, csProp, 1, 1, false, direction.Value, false));
            }
            return def;
        }

        [Fact]
        public void OffersWrittenUserPropertiesThenWrittenSystemOnes_AndCopiesThemByDefault()
        {
            var dictionary = new PropertyDefinitionDictionary();
            dictionary.Add(new[]
            {
                Definition(1, "PartNumber", true, "FILE", MappingDirection.ReadWrite),
                Definition(2, "Title", false, "FILE", MappingDirection.WriteToContentSource),
                Definition(3, "Author", false, "FILE", MappingDirection.WriteToVault),   // read from the file only
                Definition(4, "Cost", false, "ITEM", MappingDirection.ReadWrite),        // mapped on items, not files
                Definition(5, "Comment", false, "FILE", null),
            });
            var model = new CopyDesignRuleSetModel(new RuleSet("Default"), dictionary);

            // Author is only read from the file, Cost is mapped on items rather than files, and
            // Comment is not mapped. That leaves Title, a user property, offered before
            // PartNumber, a system property.
            Assert.Equal(new[] { "Title", "PartNumber" }, model.GetAllCopyableProperties().Select(p => p.SystemName));
            var defaults = model.CreateDefaultPropertyBehaviorListFromDictionary();
            Assert.Equal(new[] { "Title", "PartNumber" }, defaults.Select(b => b.PropertyDef.SystemName));
            Assert.All(defaults, b => Assert.Equal(PropertyBehavior.ActionEnum.Copy, b.Action));
        }

        [Fact]
        public void RulesAreCopiedAfterTheirSourceEditedInPlaceAndMoved()
        {
            var ruleSet = new RuleSet("Default");
            ruleSet.Rules.AddRange(new[] { new Rule("A", new Rule()), new Rule("B", new Rule()) });
            var model = new CopyDesignRuleSetModel(ruleSet, new PropertyDefinitionDictionary());

            // The copy is inserted just after its source at index 0, giving A, A copy, B.
            model.CopyRule("A copy", model.GetRuleByIndex(0), 0);
            // Index 2 now holds B, which is renamed in place to give A, A copy, B2.
            model.EditRule("B2", model.GetRuleByIndex(2));
            // Moving index 2 up swaps it with index 1, giving A, B2, A copy.
            model.MoveUpRule(2);

            Assert.Equal(new[] { "A", "B2", "A copy" }, ruleSet.Rules.Select(r => r.Name));
            // An index past the end must return null rather than throw.
            Assert.Null(model.GetRuleByIndex(3));
        }
    }
}
