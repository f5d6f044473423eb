/*
 * Builds a label processor over a linear object whose first quantity is 12.5 feet. The project
 * fake exposes a dirty flag and sheet markups that the tests watch, and the geometry processor
 * fake records each markup it is asked to update. The current sheet is "sheet-1", given through
 * the instance editor. The core's members come from one shared dictionary, so a test can add a
 * selection set or a command sink before building its handler.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using System.Collections.ObjectModel;
using System.Drawing;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The label processor writes a markup's label from its object's quantity in the style chosen,
    // for markups of the sheet on screen; the project is marked changed and the geometry told.
    public class LabelProcessorTests
    {
        /// <summary>
        /// Every markup in these tests belongs to this one object, so all labels read its quantity.
        /// </summary>
        private readonly ILinearTakeoffObject mLine = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
        private readonly List<IMarkup> mRegeometried = new List<IMarkup>();
        /// <summary>
        /// Returned by the entity processor's GetMarkups; the clearing test fills it with the
        /// sheet's markups.
        /// </summary>
        private readonly List<IMarkup> mSheetMarkups = new List<IMarkup>();
        private readonly Dictionary<string, object> mCore;
        private readonly ITakeoffInstance mInstance;
        private bool mDirty;

        public LabelProcessorTests()
        {
            // The quantity as the calculation left it.
            mLine.Quantity1.Value = 12.5;
            mLine.Quantity1.UOM = UnitOfMeasurement.Feet;
            // The display unit matches the quantity's unit, so the label is expected to begin with
            // 12.5 as it stands.
            IDocumentManager documents = Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "DisplayUnit", UnitOfMeasurement.Feet } });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object>
            {
                { "DocumentManager", documents },
                { "EntityProcessor", Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "GetMarkups", mSheetMarkups } }) },
                { "set_IsDirty", (Func<object[], object>)(a => { mDirty = (bool)a[0]; return null; }) },
            });
            mCore = new Dictionary<string, object>
            {
                { "ViewerControl", new CompositeViewer() },
                { "ProjectEventManager", new ProjectEventManager() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object> { { "CurrentSectionHref", "sheet-1" } }) },
                { "GeometryProcessor", Fake<IGeometryProcessor>.Of(new Dictionary<string, object>
                    { { "UpdateMarkupGeometryProperties", (Func<object[], object>)(a => { mRegeometried.AddRange((ICollection<IMarkup>)a[0]); return null; }) } }) },
            };
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) }, { "ActiveProject", project } });
            // Added after the instance exists, because the processor is built from that instance;
            // the core fake was made from this same dictionary.
            mCore["LabelProcessor"] = new LabelProcessor(mInstance);
        }

        [Fact]
        public void ChosenStyleWritesTheQuantityIntoLabelsOfTheCurrentSheetOnly()
        {
            Markup here = new Markup(mLine, "sheet-1", 1, 1);
            // Same object and sheet as the first markup; only its style of None sets it apart as a
            // switched-off label.
            Markup hidden = new Markup(mLine, "sheet-1", 2, 1);
            hidden.LabelData.Style = LabelStyle.None;
            Markup elsewhere = new Markup(mLine, "sheet-2", 3, 1);

            ((ILabelProcessor)mCore["LabelProcessor"]).UpdateLabels(LabelStyle.Quantity1Only, new IMarkup[] { here, hidden, elsewhere }, LabelPropertyType.LabelStyle);

            Assert.Equal(LabelStyle.Quantity1Only, here.LabelData.Style);
            // StartsWith leaves room for any unit text after the number.
            Assert.StartsWith("12.5", here.LabelData.LabelContent);
            // A label that is switched off, and one on another sheet, stay as they were.
            Assert.Equal(LabelStyle.None, hidden.LabelData.Style);
            Assert.Equal(string.Empty, hidden.LabelData.LabelContent);
            // WBSAndQuantity2 is the style a new markup starts with, as the undo test also shows.
            Assert.Equal(LabelStyle.WBSAndQuantity2, elsewhere.LabelData.Style);
            Assert.True(mDirty);
            // Only the changed markup is handed on for its geometry to be updated.
            Assert.Equal(new IMarkup[] { here }, mRegeometried);
        }

        [Fact]
        public void ClearingASheetsLabelContentClearsEveryLabelOnIt()
        {
            Markup first = new Markup(mLine, "sheet-1", 1, 1);
            Markup second = new Markup(mLine, "sheet-1", 2, 1);
            first.LabelData.LabelContent = second.LabelData.LabelContent = "12.5 ft";
            mSheetMarkups.AddRange(new IMarkup[] { first, second });

            ((ILabelProcessor)mCore["LabelProcessor"]).ClearLabelContent("sheet-1");

            Assert.Equal(new[] { string.Empty, string.Empty }, new[] { first.LabelData.LabelContent, second.LabelData.LabelContent });
        }

        [Fact]
        public void ToolbarLabelColourAndSizeGoToTheSelectedObjectsLabelsAsUndoableSteps()
        {
            Markup here = new Markup(mLine, "sheet-1", 1, 1);
            // Linking the markup to its object lets the commands, which are given the selected
            // object, reach its label.
            mLine.MarkupInstanceBrokerList.Add(here);
            List<UndoableCommandBlock> pushed = new List<UndoableCommandBlock>();
            mCore["SelectionSet"] = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object>
                { { "SelectedEntity", new ReadOnlyCollection<ITakeoffEntity>(new ITakeoffEntity[] { mLine }) } });
            // The fake core only records each pushed block, so the test runs the commands itself
            // below.
            mCore["OnCommandEvent"] = (Func<object[], object>)(a => { pushed.Add((UndoableCommandBlock)a[0]); return null; });
            LabelCmdHandler handler = new LabelCmdHandler(mInstance);

            // The tool bar gives the colour as red, green, blue, alpha; the label keeps it as ARGB.
            handler.OnCommand(new ContextualToolbarADRCmdContext(ContextualToolbarControlIdentify.LabelFillColorPV, unchecked((int)0xFF000080)));
            handler.OnCommand(new ContextualToolbarADRCmdContext(ContextualToolbarControlIdentify.LabelFontSize, 14));
            // The position is not one of the label properties this handler sets.
            handler.OnCommand(new ContextualToolbarADRCmdContext(ContextualToolbarControlIdentify.LabelPosition, 1));

            // Colour and font size gave one block each; the position gave none.
            Assert.Equal(2, pushed.Count);
            foreach (UndoableCommandBlock block in pushed)
            {
                block.CommandList[0].Execute();
            }
            Assert.Equal(Color.FromArgb(128, 255, 0, 0).ToArgb(), here.LabelData.Color);
            Assert.Equal(14, here.LabelData.FontSize);
        }

        [Fact]
        public void UndoingALabelStyleChangePutsEachLabelBack()
        {
            Markup here = new Markup(mLine, "sheet-1", 1, 1);
            mLine.MarkupInstanceBrokerList.Add(here);

            ModifyLabelPropertyCommand command = new ModifyLabelPropertyCommand(mInstance, new ITakeoffEntity[] { mLine }, LabelStyle.Quantity1Only, LabelPropertyType.LabelStyle);
            command.Execute();
            Assert.Equal(LabelStyle.Quantity1Only, here.LabelData.Style);

            command.Undo();
            // Undo restores the style the markup had before Execute.
            Assert.Equal(LabelStyle.WBSAndQuantity2, here.LabelData.Style);
        }
    }
}
