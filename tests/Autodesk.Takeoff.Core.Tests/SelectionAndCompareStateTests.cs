/*
 * Covers two internal pieces of the core, each built by reflection from its full type name. The
 * selection-type provider's answer depends on the kind of the first observable and on what follows
 * it. The compare-command state functor subscribes to the sheet-comparison event, then enables and
 * checks the ADDITIONS and DELETIONS commands according to which difference types a comparison
 * result holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.Types;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class SelectionAndCompareStateTests
    {
        /// <summary>
        /// Loads the core assembly by name and looks the type up by full name; the true argument
        /// makes a wrong name throw instead of returning null. CreateInstance with nonPublic true
        /// also accepts a non-public parameterless constructor.
        /// </summary>
        private static T Create<T>(string typeName)
        {
            Type type = System.Reflection.Assembly.Load("Autodesk.Takeoff.Core").GetType(typeName, true);
            return (T)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Wraps the given observables, in order, into the read-only collection the provider takes.
        /// With no arguments it passes an empty collection.
        /// </summary>
        private static SelectionType TypeOf(ISelectProvider provider, params Observable[] selected)
        {
            return provider.ProvideSelectionType(new ReadOnlyCollection<Observable>(selected));
        }

        [Fact]
        public void SelectionTypeFollowsTheFirstSelectedKind()
        {
            ISelectProvider provider = Create<ISelectProvider>("Autodesk.Takeoff.Core.Selection.SelectProvider");

            // Two legend objects of one kind give that kind.
            Assert.Equal(SelectionType.Type_Legend, TypeOf(provider, new LegendObject(), new LegendObject()));
            // A legend first, followed by a different kind, gives Mixed.
            Assert.Equal(SelectionType.Type_Mixed, TypeOf(provider, new LegendObject(), new Zone()));
            // a zone first with anything else is no selection type at all
            Assert.Equal(SelectionType.Type_None, TypeOf(provider, new Zone(), new LegendObject()));
            // A single zone gives Zone, so a zone is only rejected when it is followed by
            // something else.
            Assert.Equal(SelectionType.Type_Zone, TypeOf(provider, new Zone()));
            // An empty selection gives None.
            Assert.Equal(SelectionType.Type_None, TypeOf(provider));
        }

        [Fact]
        public void ComparisonResultEnablesAndChecksAdditionsAndDeletions()
        {
            // Holds the handler the functor attaches through the event's add accessor, so the test
            // can raise the event itself.
            EventHandler<ComparisonResultEventArgs> selected = null;
            // Record the last state set for each command name; a later call for the same name
            // overwrites the earlier one.
            Dictionary<string, bool> enabled = new Dictionary<string, bool>();
            Dictionary<string, bool> checkedCommands = new Dictionary<string, bool>();
            IDocumentEventManager documents = Fake<IDocumentEventManager>.Of(new Dictionary<string, object>
            {
                { "add_SheetComparisonSelected", (Func<object[], object>)(a => { selected = (EventHandler<ComparisonResultEventArgs>)a[0]; return null; }) }
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "DocumentEventManager", documents },
                { "ProjectEventManager", Fake<IProjectEventManager>.Of() },
                { "TakeoffInstance", Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffApplication", Fake<ITakeoffApplication>.Of() } }) },
                { "EnableCommand", (Func<object[], object>)(a => { enabled[(string)a[0]] = (bool)a[1]; return null; }) },
                { "CheckCommand", (Func<object[], object>)(a => { checkedCommands[(string)a[0]] = (bool)a[1]; return null; }) }
            });
            // ApplyTo is what attaches the handler, so it must run before the event is raised.
            IFunctor<ITakeoffCore> functor = Create<IFunctor<ITakeoffCore>>("Autodesk.Takeoff.Core.ProjectFunctors.CompareCommandStateFunctor");
            functor.ApplyTo(core);

            // The result holds only an Addition entry.
            Dictionary<DifferenceType, DifferenceItem> differences = new Dictionary<DifferenceType, DifferenceItem>
            {
                { DifferenceType.Addition, new DifferenceItem(DifferenceType.Addition, 1, 1) }
            };
            IComparisonResult result = Fake<IComparisonResult>.Of(new Dictionary<string, object> { { "Differences", differences } });
            // Raises the comparison event as if a sheet comparison had been selected.
            selected(null, new ComparisonResultEventArgs(result));

            Assert.True(enabled["ADDITIONS"]);
            Assert.True(checkedCommands["ADDITIONS"]);
            // no deletions in the result: the command is switched off
            Assert.False(enabled["DELETIONS"]);
            Assert.False(checkedCommands["DELETIONS"]);

            // A null result turns ADDITIONS off again.
            selected(null, new ComparisonResultEventArgs(null));
            Assert.False(enabled["ADDITIONS"]);
        }
    }
}
