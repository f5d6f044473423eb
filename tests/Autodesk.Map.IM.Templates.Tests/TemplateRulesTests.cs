using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The protection and delete-or-keep bookkeeping that the template rules rest on: a protected
    /// feature is left alone by the rules, and an instance's delete decision is asked once.
    /// </summary>
    public class TemplateRulesTests
    {
        [Fact]
        public void NestedProtectionsAddUpAndEachReleaseTakesOneAway()
        {
            var rules = new TemplateRules();
            rules.ProtectFeatures(new long[] { 1, 2 });
            rules.ProtectFeatures(new long[] { 1 });

            rules.UnProtectFeatures(new long[] { 1, 2, 3 });
            Assert.True(rules.IsProtected(1));
            Assert.False(rules.IsProtected(2));
            Assert.False(rules.IsProtected(3));

            rules.UnProtectFeatures(new long[] { 1 });
            Assert.False(rules.IsProtected(1));
        }

        [Fact]
        public void ProtectingTheUnprotectedOnlyNamesTheNewOnesAndLeavesCountsAlone()
        {
            var rules = new TemplateRules();
            rules.ProtectFeatures(new long[] { 1 });
            rules.ProtectFeatures(new long[] { 1 });

            Assert.Equal(new long[] { 2 }, rules.ProtectUnprotectedFeatures(new long[] { 1, 2 }));
            // releasing what the call added frees feature 2; feature 1 keeps both earlier protections
            rules.UnProtectFeatures(new long[] { 2 });
            rules.UnProtectFeatures(new long[] { 1 });
            Assert.False(rules.IsProtected(2));
            Assert.True(rules.IsProtected(1));
        }

        [Fact]
        public void AFeatureGroupsMarkIsOverwrittenAndRemoved()
        {
            var rules = new TemplateRules();
            Assert.Null(rules.GetMark(5));
            rules.MarkForDeleteOrKeep(5, true);
            rules.MarkForDeleteOrKeep(5, false);
            Assert.False(rules.GetMark(5));
            rules.RemoveMark(5);
            Assert.Null(rules.GetMark(5));
        }
    }
}
