/*
 * Checks property definitions, their lookup dictionary, their constraints and entity classes built
 * from server configuration. Definition builds a string property tied to no entity class whose
 * display name is the system name plus " name"; Category builds a category from an id. The
 * dictionary tests show a definition is reachable both by system name and by id, that a missing
 * name indexes to null rather than throwing, and that removing by id also drops the name key. The
 * constraint tests show how a category-specific constraint is preferred over a general one.
 */
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class PropertyDefinitionTests
    {
        private static PropertyDefinition Definition(long id, string systemName)
        {
            return new PropertyDefinition(id, new PropertyDefinitionToEntityClassAssociation[0], systemName, systemName + " name",
                PropertyDefinition.PropertyDataType.String, false, null, null, true, PropertyDefinition.EBasicSearch.Searched);
        }

        private static EntityCategory Category(long id)
        {
            return new EntityCategory(id, Color.Red, "Cat" + id, "Category " + id, string.Empty, null, false, true);
        }

        [Fact]
        public void DefinitionsAreFoundByNameAndById()
        {
            var dictionary = new PropertyDefinitionDictionary();
            dictionary.Add(new[] { Definition(5, "Title"), Definition(6, "Author") });

            Assert.Equal(6, dictionary["Author"].Id);
            Assert.True(dictionary.ContainsKey(5L));
            Assert.Null(dictionary["Missing"]);
        }

        [Fact]
        public void RemovingByIdDropsTheNameToo()
        {
            var dictionary = new PropertyDefinitionDictionary();
            dictionary.Add(Definition(5, "Title"));

            Assert.True(dictionary.Remove(5L));

            Assert.False(dictionary.ContainsKey("Title"));
            // Removing an id already gone returns false rather than throwing.
            Assert.False(dictionary.Remove(5L));
        }

        [Fact]
        public void AddingASystemNameTwiceByNameFails()
        {
            var dictionary = new PropertyDefinitionDictionary();
            dictionary.Add("Title", Definition(5, "Title"));

            // A second add under an existing name throws ArgumentException even with another id,
            // so system names must be unique.
            Assert.Throws<ArgumentException>(() => dictionary.Add("Title", Definition(7, "Title")));
        }

        [Fact]
        public void CategoryConstraintWinsAndTheDefaultIsUsedOnlyWhenAsked()
        {
            var definition = Definition(5, "Title");
            var drawings = Category(10);
            // A null category makes this the general constraint; the one below applies only to
            // drawings.
            var general = new MaximumLengthConstraint(80, null, 5);
            var forDrawings = new MaximumLengthConstraint(20, drawings, 5);
            definition.Constraints.Add(general);
            definition.Constraints.Add(forDrawings);

            // For its own category the category-specific constraint wins over the general one.
            Assert.Same(forDrawings, definition.Constraints.Find(drawings, PropertyConstraintType.MaximumLength, true));
            // For another category, true lets the lookup fall back to the general constraint; the
            // overload without it finds nothing.
            Assert.Same(general, definition.Constraints.Find(Category(11), PropertyConstraintType.MaximumLength, true));
            Assert.Null(definition.Constraints.Find(Category(11), PropertyConstraintType.MaximumLength));
        }

        [Fact]
        public void ACopiedDefinitionHasItsOwnConstraints()
        {
            var definition = Definition(5, "Title");
            definition.Constraints.Add(new MaximumLengthConstraint(80, null, 5));

            // The copy gets its own constraint collection: adding to it leaves the original with
            // one, yet the two still compare equal, so equality doesn't look at constraints.
            var copy = new PropertyDefinition(definition);
            copy.Constraints.Add(new MinimumLengthConstraint(2, null, 5));

            Assert.Equal(definition, copy);
            Assert.Single(definition.Constraints.GetAllConstraints());
            Assert.Equal(2, copy.Constraints.GetAllConstraints().Count());
        }

        [Fact]
        public void PropertySupportsItsEntityClassesAndTakesAPerClassRetrieval()
        {
            var files = new EntityClass("FILE", "FILE", "File", true, false, false, false, true, true, true, true, true, true);
            var definition = new PropertyDefinition(5, new[] { new PropertyDefinitionToEntityClassAssociation(files) }, "Title", "Title",
                PropertyDefinition.PropertyDataType.String, false, null, null, true, PropertyDefinition.EBasicSearch.Searched);
            // Expensive is set only for FILE; ITEM, never set, reads back Standard.
            definition.SetRetrievalAlgorithm(PropertyDefinition.ERetrievalAlgorithm.Expensive, "FILE");

            // Lower-case file matches the FILE association, so entity class ids compare without
            // case.
            Assert.True(definition.SupportsEntityClass("file"));
            Assert.False(definition.SupportsEntityClass("FLDR"));
            Assert.Equal(PropertyDefinition.ERetrievalAlgorithm.Expensive, definition.GetRetrievalAlgorithm("FILE"));
            Assert.Equal(PropertyDefinition.ERetrievalAlgorithm.Standard, definition.GetRetrievalAlgorithm("ITEM"));
        }
    }

    public class EntityClassTests
    {
        [Fact]
        public void AClassFromServerConfigurationSupportsWhatItsBehaviorsSay()
        {
            var config = new EntClassCfg
            {
                Id = "FLDR",
                DispName = "Folder",
                BhvArray = new[] { "Category", "LifeCycle" },
                EntClassPropCfg = new EntClassPropCfg { Visible = true, Searchable = true },
            };

            // The listed behaviours give categories and lifecycle, the unlisted ones give no
            // revisions or equivalence, and Searchable in the property configuration gives search.
            var entityClass = new EntityClass(config, true);

            Assert.Equal("FLDR", entityClass.Id);
            Assert.True(entityClass.SupportsCategories);
            Assert.True(entityClass.SupportsLifecycle);
            Assert.False(entityClass.SupportsRevisions);
            Assert.True(entityClass.SupportsSearch);
            Assert.False(entityClass.SupportsEquivalence);
        }
    }
}
