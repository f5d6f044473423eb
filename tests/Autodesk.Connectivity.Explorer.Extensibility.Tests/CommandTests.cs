/*
 * Checks the command and selection types of the Explorer extensibility API: a command hands
 * whatever context the host passes to its Execute handlers, and selection type ids compare and
 * hash by entity name.
 */
using System.Collections.Generic;
using Autodesk.Connectivity.Explorer.Extensibility;
using Xunit;

namespace Autodesk.Connectivity.Explorer.Extensibility.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Minimal host context with no application, empty selection sets and setters that discard
        /// their value, enough to check that the context arrives unchanged.
        /// </summary>
        private sealed class Context : ICommandContext
        {
            public IApplication Application { get { return null; } }
            public IEnumerable<ISelection> CurrentSelectionSet { get { return new ISelection[0]; } }
            public IEnumerable<ISelection> ViewSelectionSet { get { return new ISelection[0]; } }
            public IEnumerable<ISelection> NavSelectionSet { get { return new ISelection[0]; } }
            public IEnumerable<ISelection> PreviewSelectionSet { get { return new ISelection[0]; } }
            public bool ForceRefresh { set { } }
            public LocationContext GoToLocation { set { } }
        }

        [Fact]
        public void ExecutingACommandHandsTheHostsContextToItsHandler()
        {
            var command = new CommandItem("Designs.Release", "Release");
            var context = new Context();
            ICommandContext received = null;
            // The handler stores the context from its event arguments so the test can compare it
            // by reference.
            command.Execute += (s, e) => received = e.Context;

            command.RaiseExecute(context);

            Assert.Same(context, received);
        }

        [Fact]
        public void CustomEntitySelectionTypesMatchByEntityName()
        {
            Assert.True(new SelectionTypeId("Pump") == new SelectionTypeId("Pump"));
            Assert.False(new SelectionTypeId("Pump") == new SelectionTypeId("Valve"));
            // Built-in ids must differ from each other as well.
            Assert.False(SelectionTypeId.File == SelectionTypeId.FileVersion);
        }

        [Fact]
        public void EqualCustomEntitySelectionTypesFindEachOtherAsHashKeys()
        {
            // Equal ids must also give equal hash codes, or the set would miss the second,
            // separately built instance.
            Assert.True(new HashSet<SelectionTypeId> { new SelectionTypeId("Pump") }.Contains(new SelectionTypeId("Pump")));
        }
    }
}
