/*
 * Checks how the conditions model of a copy-design rule keeps its list. New conditions are
 * appended, and the lookup compares values without regard to case. Replacing swaps a condition in
 * its place, or appends the new one when the old one is not held. Removing a condition moves the
 * later ones down one index.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using PropertyDefinition = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The conditions of a copy-design rule as they are added and edited.</summary>
    public class CopyDesignRuleConditionsTests
    {
        [Fact]
        public void Conditions_AreAddedInOrderAndReplacedInTheirPlace()
        {
            var prop = new PropertyDefinition("Name");
            var contains = new SearchComparer(SearchType.CONTAINS, "contains");
            var model = new CopyDesignRuleConditionsModel(new Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign.Rule());
            var first = new SearchCondition(prop, contains, "a");
            var second = new SearchCondition(prop, contains, "b");

            Assert.True(model.AddCondition(first));
            Assert.True(model.AddCondition(second));
            // the value compares without case
            Assert.True(model.DoesConditonExistInList(new SearchCondition(prop, contains, "A")));

            var edited = new SearchCondition(prop, contains, "c");
            // "a" sits at index 0, so "c" must take index 0 and "b" stays at index 1.
            model.ReplaceCondition(first, edited);
            Assert.Equal(new[] { edited, second }, model.Conditions);

            // replacing a condition the rule does not hold adds the new one at the end
            var added = new SearchCondition(prop, contains, "d");
            // No held condition has the value "x", so "d" must be appended as the third entry.
            model.ReplaceCondition(new SearchCondition(prop, contains, "x"), added);
            Assert.Equal(new[] { edited, second, added }, model.Conditions);

            model.RemoveCondition(second);
            // After "b" at index 1 is removed, "d" must move from index 2 down to index 1.
            Assert.Same(added, model.GetConditionByIndex(1));
        }
    }
}
