/*
 * Exercises the core's tools processor through the viewer's tools mediator, with fakes answering
 * from dictionaries that the tests extend after the fakes are built. The first test draws a line:
 * the processor blocks global keys while text is edited, disables the documents panel while a
 * measurement is in progress, creates a takeoff object through the canvas handler and pushes one
 * undo block. The other tests check the custom scale tool. While it is on it gets custom-scale
 * measurements, switches the active tool and line width, and when turned off restores the viewer's
 * earlier tool and the project's default width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.ContentBrowser;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The viewer's measuring-tool events as the core's tools processor takes them (it listens to the
    // viewer's tools mediator): a canvas batch run by the canvas handler, and a drawn scale handed to
    // the custom scale tool.
    public class TakeoffToolsTests : IDisposable
    {
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N") + ".d2p");
        private readonly DbConnection mDb = new DbConnection();
        /// <summary>
        /// The viewer starts on Pan. This is the tool the custom scale tool is expected to restore.
        /// </summary>
        private readonly CompositeViewer mViewer = new CompositeViewer { CurrentViewerTool = ViewerTool.Pan };
        /// <summary>
        /// The processor toggles this panel's Enabled state while a measurement is in progress.
        /// </summary>
        private readonly Panel mDocuments = new Panel();
        /// <summary>
        /// Ordered record of keyboard blocking, pushed undo blocks and tool changes. Tests assert
        /// both its content and its order.
        /// </summary>
        private readonly List<object> mCalls = new List<object>();
        /// <summary>
        /// Kept as fields so each test can add the entries it needs after the fakes built on them
        /// exist.
        /// </summary>
        private readonly Dictionary<string, object> mCore = new Dictionary<string, object>();
        private readonly Dictionary<string, object> mProject = new Dictionary<string, object>();
        private readonly ITakeoffCore mTakeoffCore;

        public TakeoffToolsTests()
        {
            Assert.True(mDb.CreateDatabase(mFile));
            // The default line weight of 0.5 is the width expected back once the custom scale tool
            // is turned off.
            ITakeoffProjectSettings settings = Fake<ITakeoffProjectSettings>.Of(new Dictionary<string, object> { { "DefaultLineWeight", 0.5 } });
            mProject["ActiveDbConnection"] = mDb;
            mProject["ProjectSettings"] = settings;
            mTakeoffCore = Fake<ITakeoffCore>.Of(mCore);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", mTakeoffCore },
                { "ActiveProject", Fake<ITakeoffProject>.Of(mProject) },
                { "TakeoffForm", Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "DocumentsControl", mDocuments } }) },
                { "set_BlockGlobalKeyboardEvents", (Func<object[], object>)(a => { mCalls.Add("keys blocked " + a[0]); return null; }) },
            });
            mCore["TakeoffInstance"] = instance;
            mCore["ViewerControl"] = mViewer;
            mCore["OnCommandEvent"] = (Func<object[], object>)(a => { mCalls.Add(a[0]); return null; });
            // A real commands manager, so the create command runs its actual handler.
            mCore["TakeoffCommandsManager"] = new TakeoffCommandsManager(instance);
            mCore["ChangeActiveTool"] = (Func<object[], object>)(a => { mCalls.Add("tool " + a[0]); return null; });
        }

        public void Dispose()
        {
            mDb.Close();
            File.Delete(mFile);
            mViewer.Dispose();
        }

        [Fact]
        public void LineDrawnInTheViewerIsRunByTheCanvasHandlerAndTheDocumentsPanelWaitsForTheMeasurement()
        {
            ILinearTakeoffItem wall = TakeoffEntityFactory.CreateLinearItemEntity("Wall");
            ITakeoffObject drawn = null;
            // Any new entity is parented under the wall item, which is why the drawn object takes
            // the name Wall.
            mProject["EntityProcessor"] = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "GetParentFoNewEntity", wall } });
            // CreateMarkup keeps the new object and builds a markup from its remaining arguments:
            // href, markup ID and the last value.
            mCore["TakeoffInstanceEditor"] = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
            {
                { "CurrentSectionHref", "sheet-1.dwf" },
                { "CreateMarkup", (Func<object[], object>)(a => { drawn = (ITakeoffObject)a[0]; return new Markup(drawn, (string)a[1], (int)a[2], (long)a[3]); }) },
            });
            mCore["GeometryProcessor"] = Fake<IGeometryProcessor>.Of();
            new TakeoffToolsProcessor(mViewer, mTakeoffCore);
            // A linear tool with ID 3 measuring 4 feet. The geometry below has the same markup ID
            // 3 and a create command on sheet-1.
            TakeoffToolData tool = new TakeoffToolData { Id = 3, Type = TakeoffType.LinearType, Unit = UnitOfMeasurement.Feet, Measurement = 4 };
            TakeoffGeomData line = new TakeoffGeomData { MarkupId = 3, Href = "sheet-1.dwf", Type = eMarkupType.PolyLine, CommandType = (int)MarkupGeomCmdType.Create_Geom_Command };

            // Starting text editing blocks global keyboard events; this is the first entry
            // recorded.
            mViewer.TakeoffToolsMediator.EditText(true);
            mViewer.TakeoffToolsMediator.CreateMeasurement(tool);
            // The panel is disabled as soon as a measurement starts.
            Assert.False(mDocuments.Enabled);
            mViewer.TakeoffToolsMediator.SendToolsCommands(new GroupCommandEventArgs(new[] { new ACommandParam(TakeoffCommandType.CreateCommand, tool, line) }, false, false, true, false));

            // The object's length equals the tool's measurement of 4, compared to 9 decimal
            // places.
            Assert.Equal(4, drawn.GetValue(TakeoffValueType.Length).Value, 9);
            Assert.Equal("Wall", drawn.Name);
            Assert.Equal("keys blocked True", mCalls[0]);
            // Besides the keyboard entry, exactly one call is recorded: a single undo block for
            // the whole batch.
            Assert.IsType<UndoableCommandBlock>(Assert.Single(mCalls.Skip(1)));
            // The panel is disabled by hand so the delete is seen to enable it.
            mDocuments.Enabled = false;
            mViewer.TakeoffToolsMediator.DeleteMeasurement(tool);
            Assert.True(mDocuments.Enabled);
        }

        [Fact]
        public void ScaleDrawnWhileTheCustomScaleToolIsOnReachesItsPageAndTheOldToolComesBack()
        {
            List<double> widths = new List<double>();
            mCore["TakeoffInstanceEditor"] = Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object>
            {
                { "SetLineWidth", (Func<object[], object>)(a => { widths.Add((double)a[0]); return null; }) },
            });
            // The tool works over its own tools processor, which listens to the same viewer
            // mediator.
            ICustomScaleTool scaleTool = new CustomScaleTool(mTakeoffCore, new TakeoffToolsProcessor(mViewer, mTakeoffCore));
            List<TakeoffToolData> scales = new List<TakeoffToolData>();
            scaleTool.CustomScaleCreated += (s, e) => scales.Add(((TakeoffToolEventArgs)e).TakeoffToolData);
            TakeoffToolData scale = new TakeoffToolData { Id = 9, Type = TakeoffType.CustomScaleType, Measurement = 10 };

            // Turning the tool on switches the active tool to CUSTOMSCALE and sets the standard
            // line width.
            scaleTool.Enable = true;
            // A linear measurement made while the tool is on is not forwarded as a scale.
            mViewer.TakeoffToolsMediator.CreateMeasurement(new TakeoffToolData { Id = 8, Type = TakeoffType.LinearType });
            mViewer.TakeoffToolsMediator.CreateMeasurement(scale);
            // Turning it off restores Pan and the default weight. The scale drawn afterwards is
            // not forwarded.
            scaleTool.Enable = false;
            mViewer.TakeoffToolsMediator.CreateMeasurement(scale);

            Assert.Same(scale, Assert.Single(scales));
            Assert.Equal(new object[] { "tool CUSTOMSCALE", "tool PAN" }, mCalls);
            // The standard 1/4" line while the tool is on, the project's default weight after.
            Assert.Equal(new[] { -0.25, 0.5 }, widths);
        }

        [Fact]
        public void CustomScaleToolTurnedOnTwiceForwardsEachScaleOnceAndNoneOnceItIsOff()
        {
            mCore["TakeoffInstanceEditor"] = Fake<ITakeoffInstanceEditor>.Of();
            ICustomScaleTool scaleTool = new CustomScaleTool(mTakeoffCore, new TakeoffToolsProcessor(mViewer, mTakeoffCore));
            int scales = 0;
            scaleTool.CustomScaleCreated += (s, e) => scales++;
            TakeoffToolData scale = new TakeoffToolData { Id = 9, Type = TakeoffType.CustomScaleType, Measurement = 10 };

            // A second Enable = true must not register a second listener, so the one scale below
            // is counted once.
            scaleTool.Enable = true;
            scaleTool.Enable = true;
            mViewer.TakeoffToolsMediator.CreateMeasurement(scale);
            scaleTool.Enable = false;
            mViewer.TakeoffToolsMediator.CreateMeasurement(scale);

            // One forwarded scale: the scale drawn after the tool was turned off is not counted.
            Assert.Equal(1, scales);
        }
    }
}
