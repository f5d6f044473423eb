/*
 * Checks RecursionContext, where contexts opened under the same name share one set of values. A
 * nested context sees the outer values and may overwrite them, and its writes are undone when it
 * is disposed. Once the outermost context is disposed, a new one starts empty. Access through a
 * disposed context throws.
 */
using Autodesk.Map.IM.FeatureRules;
using Xunit;

public class RecursionContextTests
{
    [Fact]
    public void NestedContextSeesOuterValuesAndUndoesItsOwnWrites()
    {
        using (var outer = new RecursionContext("rule-test-nested"))
        {
            outer.SetValue("depth", 1);
            using (var inner = new RecursionContext("rule-test-nested"))
            {
                Assert.Equal(1, inner.GetValue<int>("depth"));
                inner.SetValue("depth", 2);
                // The inner write is visible through the outer object while both are open.
                Assert.Equal(2, outer.GetValue<int>("depth"));
            }
            Assert.Equal(1, outer.GetValue<int>("depth"));
        }
    }

    [Fact]
    public void ContextAfterTheOwnerIsDisposedStartsEmpty()
    {
        using (var first = new RecursionContext("rule-test-owner"))
        {
            first.SetValue("key", "value");
        }
        using (var second = new RecursionContext("rule-test-owner"))
        {
            Assert.Null(second.GetValue("key"));
        }
    }

    [Fact]
    public void DisposedContextRefusesAccess()
    {
        var context = new RecursionContext("rule-test-disposed");
        context.Dispose();
        Assert.Throws<System.ObjectDisposedException>(() => context.GetValue("key"));
    }
}
