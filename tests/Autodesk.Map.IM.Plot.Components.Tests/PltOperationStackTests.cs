/*
 * Tests the singleton operation stack. Its state is shared across the process, so the test clears
 * it before it starts and again in finally.
 */
using Autodesk.Map.IM.Plot.Components.Runtime;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    public class PltOperationStackTests
    {
        [Fact]
        public void A_second_operation_that_needs_an_empty_stack_is_refused_but_a_nested_one_runs()
        {
            var stack = PltOperationStack.Instance;
            stack.ClearRunningOperations();
            var first = new PltOperationImpl("Edit plot");
            var nested = new PltOperationImpl("Plot");
            try
            {
                // true demands an empty stack. With first on it, a second such push throws and
                // first stays on top.
                stack.PushRunningOperation(first, true);

                var ex = Assert.Throws<PlotOperationAlreadyRunningException>(() => stack.PushRunningOperation(new PltOperationImpl("Plot"), true));
                Assert.Equal("Plot-Operation running", ex.Message);
                Assert.Same(first, stack.CurrentRunningOperation);

                // false allows nesting on top of first.
                stack.PushRunningOperation(nested, false);
                // The copy lists the operations from the top down, as the stack itself.
                Assert.Equal(new[] { nested, first }, stack.RunningOperations.ToArray());
                Assert.Same(nested, stack.PopRunningOperation());
                Assert.Same(first, stack.PopRunningOperation());
                // Popping an empty stack returns null; it does not throw.
                Assert.Null(stack.PopRunningOperation());
            }
            finally
            {
                stack.ClearRunningOperations();
            }
        }

        [Fact]
        public void An_operation_needs_a_caption()
        {
            Assert.Throws<System.ArgumentNullException>(() => new PltOperationImpl(null));
            Assert.Throws<System.ArgumentException>(() => new PltOperationImpl(""));
            // Operations compare by reference, so two with the same caption are not equal.
            Assert.False(new PltOperationImpl("Plot").Equals(new PltOperationImpl("Plot")));
        }
    }
}
