/*
 * Starts the add-in against an in-memory desktop host and checks when a drawing's view-update rule
 * fires. The fixture builds two sheets, each holding one view whose events go to its own
 * HostEvents, so updates can be raised on either sheet alone. The drawing proxy answers its
 * parameter, sheet and active-sheet members itself and forwards everything else by reflection to a
 * plain in-memory document. The constructor activates the add-in and Dispose deactivates it, so
 * every test runs with the add-in live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RulesOnEvents = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvents;
using RulesOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RulesOnEvent;
using RuleOnEvent = Autodesk.iLogic.Core.EventsFireRules.Model.RuleOnEvent;
using Inventor;
using iLogic;
using iLogic.InventorEvents;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// A drawing's rules for view updates: they run once the views of the active sheet have all
    /// finished updating.
    /// </summary>
    [Collection("iLogicCentral")]
    public class DrawingViewEventsTests : IDisposable
    {
        /// <summary>
        /// The active sheet's view events; the test raises OnViewUpdate through this source.
        /// </summary>
        private readonly HostEvents _events = new HostEvents();
        /// <summary>
        /// The second sheet's events, kept apart so an update can be raised on the inactive sheet
        /// only.
        /// </summary>
        private readonly HostEvents _otherSheetEvents = new HostEvents();
        /// <summary>
        /// Receives what the Width parameter is set to; the test reads "Width" and
        /// "Width.Expression" from it.
        /// </summary>
        private readonly Dictionary<string, object> _store = new Dictionary<string, object>();
        private readonly DrawingDocument _drawing;
        private readonly ApplicationAddInServer _addIn;

        public DrawingViewEventsTests()
        {
            Parameter width = RuleParameterTests.NewParameter("Width", "ul", 3.0, _store);
            Sheet active = NewSheet(_events);
            Sheet other = NewSheet(_otherSheetEvents);
            _drawing = NewDrawing("/drawings/Plate.idw", new[] { active, other }, active, width);
            Application app = Host.NewDesktopApplication(new HostEvents());
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            // Loaded by name with throwOnError true, so a missing type fails the constructor
            // instead of giving null.
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        private static Sheet NewSheet(HostEvents events)
        {
            // The view's parent is the sheet, which is created after the view. The lambda
            // therefore captures this variable and reads it only when get_Parent is called.
            Sheet sheet = null;
            var view = HostObject.Create<DrawingView>((name, args) =>
                name == "get_Parent" ? sheet : name == "get_DrawingViewEvents" ? (object)events.Source<DrawingViewEvents>() : throw new NotSupportedException(name));
            var views = HostObject.Create<DrawingViews>((name, args) =>
                name == "GetEnumerator" ? new[] { view }.GetEnumerator() : throw new NotSupportedException(name));
            sheet = HostObject.Create<Sheet>((name, args) =>
                name == "get_DrawingViews" ? views : throw new NotSupportedException(name));
            return sheet;
        }

        private static DrawingDocument NewDrawing(string fullFileName, Sheet[] sheetList, Sheet active, params Parameter[] parameters)
        {
            Document doc = Host.NewDocument(fullFileName, DocumentTypeEnum.kDrawingDocumentObject);
            var list = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? parameters.ToList().GetEnumerator() : throw new NotSupportedException(name));
            var sheets = HostObject.Create<Sheets>((name, args) =>
                name == "GetEnumerator" ? sheetList.GetEnumerator() : throw new NotSupportedException(name));
            return HostObject.Create<DrawingDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_Parameters": return list;
                    case "get_Sheets": return sheets;
                    case "get_ActiveSheet": return active;
                    case "get_IsInventorDWG": return false;
                    case "get_ReferenceKeyManager": return null;
                    // Any other member is found by name on Document or one of its interfaces and
                    // invoked on the plain document, which supplies file names and attribute sets.
                    // If no such method exists, First throws InvalidOperationException.
                    default: return typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) })
                        .Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args);
                }
            });
        }

        [Fact]
        public void ViewUpdateOfTheActiveSheetRunsTheRulesWhenAllUpdatesEnd()
        {
            // Stores the rule in the drawing without running it. It then saves an event model that
            // binds the rule to AfterDrawingViewsUpdate into the drawing.
            DocumentRuleListUtil.AddRuleWithoutRunning(_drawing, "OnViews", "Width = 10\r\n", "", new RuleOptions(), true);
            var model = new RulesOnEvents(InventorDocumentTypes.None);
            var onEvent = new RulesOnEvent(InventorEventCode.AfterDrawingViewsUpdate);
            onEvent.Rules.Add(new RuleOnEvent("OnViews", true, false));
            model.RulesCollection.Add(onEvent);
            new EventsRulesStorage(_drawing).Save(model);
            var drawingEvents = new DrawingApplicationEvents();
            // Attaching subscribes to the view events of the drawing's sheets. The test then
            // fetches the subscribed handlers from each source by event name.
            drawingEvents.ViewEventsAttach(_drawing);
            var update = _events.Handler<DrawingViewEventsSink_OnViewUpdateEventHandler>("OnViewUpdate");
            var otherUpdate = _otherSheetEvents.Handler<DrawingViewEventsSink_OnViewUpdateEventHandler>("OnViewUpdate");

            // Trace: one end on the other sheet, then two begins and two ends on the active sheet.
            // After the first active end, one update is still open and Width stays 3.0. After the
            // second, the rule has set the expression to "10 ul". The other sheet's end is not
            // counted.
            otherUpdate(EventTimingEnum.kAfter, null, CommandTypesEnum.kShapeEditCmdType, out HandlingCodeEnum _);
            update(EventTimingEnum.kBefore, null, CommandTypesEnum.kShapeEditCmdType, out HandlingCodeEnum _);
            update(EventTimingEnum.kBefore, null, CommandTypesEnum.kShapeEditCmdType, out HandlingCodeEnum _);
            update(EventTimingEnum.kAfter, null, CommandTypesEnum.kShapeEditCmdType, out HandlingCodeEnum _);
            Assert.Equal(3.0, _store["Width"]);
            update(EventTimingEnum.kAfter, null, CommandTypesEnum.kShapeEditCmdType, out HandlingCodeEnum _);
            Assert.Equal("10 ul", _store["Width.Expression"]);

            // Detaching removes the handler, so nothing is left registered under OnViewUpdate.
            drawingEvents.ViewEventsDetach(_drawing);
            Assert.Null(_events.Handler<DrawingViewEventsSink_OnViewUpdateEventHandler>("OnViewUpdate"));
        }
    }
}
