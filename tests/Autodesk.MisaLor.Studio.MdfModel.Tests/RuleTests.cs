/*
 * Checks that cloning a line rule copies its symbolizations one by one instead of sharing them.
 */
using Autodesk.MisaLor.Studio.MdfModel;
using Xunit;

namespace Autodesk.MisaLor.Studio.MdfModel.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ALineRuleCloneHoldsItsOwnCopyOfEachSymbolization()
        {
            MdfLineRule rule = new MdfLineRule();
            rule.Symbolizations.Add(new MdfLineSymbolization2D());
            rule.Symbolizations.Add(new MdfLineSymbolization2D());

            MdfLineRule clone = (MdfLineRule)rule.Clone();

            Assert.Equal(2, clone.Symbolizations.Count);
            // Different Stroke objects show that each symbolization was copied, not just the list
            // that holds it.
            Assert.NotSame(((MdfLineSymbolization2D)rule.Symbolizations[0]).Stroke, ((MdfLineSymbolization2D)clone.Symbolizations[0]).Stroke);
            // The clone has a Label even though the source rule never set one, but that label has
            // no Symbol.
            Assert.NotNull(clone.Label);
            Assert.Null(clone.Label.Symbol);
        }
    }
}
