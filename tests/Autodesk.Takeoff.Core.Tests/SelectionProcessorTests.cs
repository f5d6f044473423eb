/*
 * Drives the real selection processor between a fake selection set and a real composite viewer, in
 * both directions. Picks from the viewer's entity mediator are resolved: takeoff markups through
 * the database helper's node-ID lookup, redline markups into markup objects, and the resolved
 * objects are selected in the set. Set changes coming from elsewhere rebuild the viewer's pick
 * list for the sheet shown. Closing the project clears the selection. Callbacks append to shared
 * lists so each test can assert the order of calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Selection;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Types;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The selection processor keeps the viewer's picked markups and the data browser's selection set in
    // step: markups picked on the canvas become the selected takeoff objects and markups, and a selection
    // in the browser becomes the viewer's pick list of the markups on the sheet shown.
    public class SelectionProcessorTests
    {
        /// <summary>
        /// Ordered names of the side effects: ClearSelection, ClearPickList, Pick, and each command
        /// identifier run. Tests compare its whole content or individual positions.
        /// </summary>
        private readonly List<string> mCalls = new List<string>();
        /// <summary>
        /// Every object handed to the set's Select, in order.
        /// </summary>
        private readonly List<object> mSelected = new List<object>();
        /// <summary>
        /// Every markup added to the viewer's pick list.
        /// </summary>
        private readonly List<Markup> mPicked = new List<Markup>();
        /// <summary>
        /// A real manager, so Notify reaches the handlers the processor registers.
        /// </summary>
        private readonly ProjectEventManager mProjectEvents = new ProjectEventManager();
        /// <summary>
        /// The sheet shown is plan1.dwf. This decides which of the wall's markups go into the pick
        /// list.
        /// </summary>
        private readonly CompositeViewer mViewer = new CompositeViewer { CurrentSectionHref = "plan1.dwf" };
        private readonly ITakeoffInstance mInstance;
        private readonly ITakeoffObject mWall;
        /// <summary>
        /// Receives every handler attached to the set's SelectionChanged. Both the fake Select and
        /// the second test raise it.
        /// </summary>
        private EventHandler<ObservablesSelectedEventArgs> mSelectionChanged;

        public SelectionProcessorTests()
        {
            Dictionary<string, object> selection = new Dictionary<string, object>
            {
                { "add_SelectionChanged", (Func<object[], object>)(a => { mSelectionChanged += (EventHandler<ObservablesSelectedEventArgs>)a[0]; return null; }) },
                { "Provider", new SelectProvider() },
                { "ClearSelection", (Func<object[], object>)(a => { mCalls.Add("ClearSelection"); return null; }) },
            };
            ITakeoffSelectionSet selectionSet = Fake<ITakeoffSelectionSet>.Of(selection);
            // Selecting raises the set's change event, as the core's selection set does.
            selection["Select"] = (Func<object[], object>)(a =>
            {
                foreach (object o in (IEnumerable)a[0]) { mSelected.Add(o); }
                mSelectionChanged(selectionSet, new ObservablesSelectedEventArgs(true, new List<Observable>(), new List<Observable>(), null));
                return null;
            });
            // QuickGetTakeoffObject takes the node ID first and writes its result into the
            // argument array's third slot, standing for an out parameter. Only node 7 finds the
            // wall, and the bool result reports whether anything was found.
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "SelectionSet", selectionSet },
                { "ProjectEventManager", mProjectEvents },
                // The project database finds the object whose markup is node 7.
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object> { { "QuickGetTakeoffObject", (Func<object[], object>)(a => { a[2] = (int)a[0] == 7 ? mWall : null; return a[2] != null; }) } }) },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
                    {
                        { "ClearPickList", (Func<object[], object>)(a => { mCalls.Add("ClearPickList"); return null; }) },
                        { "AddMarkupToPickList", (Func<object[], object>)(a => { mPicked.Add((Markup)a[0]); return null; }) },
                        { "Pick", (Func<object[], object>)(a => { mCalls.Add("Pick"); return null; }) },
                    }) },
                { "TakeoffCommandsManager", Fake<ITakeoffCommandsManager>.Of(new Dictionary<string, object> { { "ExcuteCommand", (Func<object[], object>)(a => { mCalls.Add((string)a[0]); return null; }) } }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
            // Created after the lookup lambda is defined, which is fine because the lambda reads
            // the field only when it is called.
            mWall = Autodesk.Takeoff.DataModel.Entities.TakeoffEntityFactory.CreateLinearObjectEntity("Wall", "guid-1");
            // The wall has markup node 7 on plan1.dwf and node 8 on plan2.dwf. Only the first is
            // on the sheet shown.
            mWall.MarkupInstanceBrokerList = new List<Markup> { new Markup(mWall, "plan1.dwf", 7, 0), new Markup(mWall, "plan2.dwf", 8, 0) };
            // No reference is kept: the processor is reached only through the viewer's mediator
            // and the handlers it attached.
            new TakeoffSelectionProcessor(mInstance, mViewer);
        }

        [Fact]
        public void MarkupsPickedInTheViewerBecomeTheSelectionWithoutBeingPickedBack()
        {
            // Node 7 as a takeoff markup and node 3 as a redline markup, both on plan1.dwf.
            mViewer.TakeoffEntityMediator.Select(new List<MTakeoffMarkupInstance>
            {
                new MTakeoffMarkupInstance(7, "plan1.dwf", SelectionType.Type_Takeoff),
                new MTakeoffMarkupInstance(3, "plan1.dwf", SelectionType.Type_ADRmarkup),
            });

            // The objects are selected in pick order: the wall found through node 7, then a
            // redline built from node 3 and its href.
            Assert.Equal(2, mSelected.Count);
            Assert.Same(mWall, mSelected[0]);
            IADRMarkup redline = Assert.IsAssignableFrom<IADRMarkup>(mSelected[1]);
            Assert.Equal(3, redline.MarkupID);
            Assert.Equal("plan1.dwf", redline.Href);
            // The set's change event raised while selecting is not sent back to the viewer.
            Assert.Empty(mCalls);

            // Asking for properties of a picked markup runs the show-properties command and
            // nothing else.
            mViewer.TakeoffEntityMediator.ShowProperty(new MTakeoffMarkupInstance(7, "plan1.dwf", SelectionType.Type_Takeoff));
            Assert.Equal(new[] { CommandIdentifiers.ShowPropertiesCmd }, mCalls);
        }

        [Fact]
        public void SelectionInTheBrowserPicksTheObjectsMarkupsOnTheSheetShownAndClosingClearsIt()
        {
            // The change comes from a sender other than the set's own Select, so the processor
            // pushes it to the viewer.
            mSelectionChanged(this, new ObservablesSelectedEventArgs(true, new List<Observable> { (Observable)mWall }, new List<Observable> { (Observable)mWall }, (Observable)mWall));

            // The pick list is cleared before it is refilled and picked.
            Assert.Equal(new[] { "ClearPickList", "Pick" }, mCalls);
            // Only node 7 is added: the wall's plan2.dwf markup is left out because that sheet is
            // not shown.
            Assert.Equal(7, Assert.Single(mPicked).NodeID);

            mProjectEvents.Notify("Closing", new ProjectCancelEventArgs(null));
            // Closing is handled after the two calls above, so its ClearSelection is the third
            // entry.
            Assert.Equal("ClearSelection", mCalls[2]);
        }
    }
}
