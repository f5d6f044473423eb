/*
 * Checks the capture zone against a fresh drawing. StartCapture makes the new document active,
 * loads a fixed capture into a PltCaptureMapSettingsControl and activates capturing, which adds
 * the capture rectangle. SelectedRectangle runs the select command and reads the rectangle back
 * from the implied selection. The tests check the blocked operations derived from a map's captured
 * aspects, how the rectangle is placed and replaced, the zoom and draw-order commands, grips and
 * icons under a blocked scale, and that a moved rectangle flows back into the capture info.
 */
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Xunit;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    // The capture zone puts the capture rectangle into the active drawing; the capture commands work on it there.
    public class PltCaptureTests
    {
        // A plot map whose capture defines the given aspects.
        private sealed class CapturedMap : RealProxy
        {
            /// <summary>
            /// The aspects this map reports as captured; a queried aspect counts as defined only if
            /// every one of its flags is set here.
            /// </summary>
            private readonly CaptureDefinitions captured;

            public CapturedMap(CaptureDefinitions captured) : base(typeof(IPlotMap))
            {
                this.captured = captured;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Any other member throws, so the handler under test may only ask
                // IsCaptureDefined.
                if (call.MethodName != "IsCaptureDefined")
                    throw new System.NotSupportedException(call.MethodName);
                // With Rotation | Scale captured, asking for Rotation, for Scale or for both gives
                // true; a query holding any other flag gives false.
                bool defined = (captured & (CaptureDefinitions)call.InArgs[0]) == (CaptureDefinitions)call.InArgs[0];
                return new ReturnMessage(defined, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void EachAspectAMapHasCapturedBlocksItsOwnModificationWhenRecapturing()
        {
            // Rotation and Scale are captured, so exactly ModifyingRotation and ModifyingScale are
            // expected to be blocked.
            var map = (IPlotMap)new CapturedMap(CaptureDefinitions.Rotation | CaptureDefinitions.Scale).GetTransparentProxy();

            Assert.Equal(PltCaptureMapHandler.BlockedOperations.ModifyingRotation | PltCaptureMapHandler.BlockedOperations.ModifyingScale,
                PltCaptureMapHandler.CreateFromIPlotMap(map));
        }

        // A map captured 40 m wide and 100 m high at (1000, 2000), unrotated, on 40 x 100 mm paper (1:1000).
        private static PltCaptureMapSettingsControl StartCapture(Document document, PltCaptureMapHandler.BlockedOperations blocked)
        {
            // The capture commands act on the MDI active document, so the test's document is made
            // active first.
            AcadApplication.DocumentManager.MdiActiveDocument = document;
            var insertionPoint = new PlotCaptureInsertionPoint(1000, 2000, 0, 0, 0, 0, MeasuringUnit.RadianCounterClockwise);
            var captureInfo = new PlotCaptureInfo(insertionPoint, 40, 100, 40, 100, MeasuringUnit.Meter, 40, 100, 0.001, null, false);
            var control = new PltCaptureMapSettingsControl { BlockedOperationsOverride = blocked };
            // The capture is loaded before activation so that the rectangle is drawn from it.
            control.LoadCapture(null, captureInfo);
            control.ActivateCapturing(true);
            return control;
        }

        private static PltMgCaptureRectangle SelectedRectangle(Document document)
        {
            // The select command leaves the rectangle as the implied selection. SelectImplied
            // reads it back, and Single demands exactly one selected object.
            new PltCaptureCommands().SelectRectangle();
            PromptSelectionResult selection = document.Editor.SelectImplied();
            Assert.Equal(PromptStatus.OK, selection.Status);
            using (Transaction transaction = document.TransactionManager.StartTransaction())
                return (PltMgCaptureRectangle)transaction.GetObject(selection.Value.GetObjectIds().Single(), OpenMode.ForRead);
        }

        [Fact]
        public void ActivatingTheCapturePutsTheRectangleIntoTheModelSpaceAndTheSelectCommandSelectsIt()
        {
            var document = new Document(new Database(true, false));
            StartCapture(document, PltCaptureMapHandler.BlockedOperations.None);

            PltMgCaptureRectangle rectangle = SelectedRectangle(document);

            // The insertion point and the model size come straight from the capture: (1000, 2000)
            // and 40 x 100.
            Assert.Equal(new Point2d(1000, 2000), rectangle.InsertionPoint);
            Assert.Equal(40, rectangle.ModelWidth, 6);
            Assert.Equal(100, rectangle.ModelHeight, 6);
            Assert.False(rectangle.MarkedForErasure);
        }

        [Fact]
        public void ActivatingTheCaptureAgainErasesTheRectangleItReplaces()
        {
            var document = new Document(new Database(true, false));
            PltCaptureMapSettingsControl control = StartCapture(document, PltCaptureMapHandler.BlockedOperations.None);
            PltMgCaptureRectangle first = SelectedRectangle(document);

            // Activating again replaces the rectangle. The first one must be erased, and a fresh,
            // unerased one must be selectable.
            control.ActivateCapturing(true);

            Assert.True(first.MarkedForErasure);
            Assert.False(SelectedRectangle(document).MarkedForErasure);
        }

        [Fact]
        public void TheZoomCommandCentresTheViewOnTheRectangleTwiceItsLargerSideInTheViewsAspect()
        {
            var document = new Document(new Database(true, false));
            document.Editor.SetCurrentView(new ViewTableRecord { Width = 800, Height = 400 });
            StartCapture(document, PltCaptureMapHandler.BlockedOperations.None);

            new PltCaptureCommands().ZoomToCapture();

            ViewTableRecord view = document.Editor.GetCurrentView();
            // The view is 800 x 400, an aspect of 2:1. The rectangle's larger side is 100, and
            // doubled it gives the view height of 200. The width follows the aspect and is 400.
            // The centre is the rectangle's centre: 1000 + 40/2 = 1020 and 2000 + 100/2 = 2050.
            Assert.Equal(200, view.Height, 6);
            Assert.Equal(400, view.Width, 6);
            Assert.Equal(1020, view.CenterPoint.X, 6);
            Assert.Equal(2050, view.CenterPoint.Y, 6);
        }

        [Fact]
        public void TheTopmostCommandDrawsTheRectangleAboveWhatWasDrawnAfterIt()
        {
            var document = new Document(new Database(true, false));
            StartCapture(document, PltCaptureMapHandler.BlockedOperations.None);
            ObjectId rectangleId = SelectedRectangle(document).ObjectId;
            Database database = document.Database;
            BlockTableRecord modelSpace;
            using (Transaction transaction = document.TransactionManager.StartTransaction())
            {
                var blockTable = (BlockTable)transaction.GetObject(database.BlockTableId, OpenMode.ForRead);
                modelSpace = (BlockTableRecord)transaction.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForWrite);
                // The point is appended after the rectangle, so it starts out drawn over it.
                modelSpace.AppendEntity(new DBPoint(new Point3d(0, 0, 0)));
            }

            new PltCaptureCommands().SetRectangleTopMost();

            using (Transaction transaction = document.TransactionManager.StartTransaction())
            {
                var drawOrder = (DrawOrderTable)transaction.GetObject(modelSpace.DrawOrderTableId, OpenMode.ForRead);
                // GetFullDrawOrder lists entities from bottom to top, so the last one is the
                // topmost.
                Assert.Equal(rectangleId, drawOrder.GetFullDrawOrder(0).Last());
            }
            // The command must leave undo recording switched on.
            Assert.True(database.UndoRecording);
        }

        [Fact]
        public void ABlockedScaleLeavesTheRectangleNoScaleGripsAndShowsOnlyTheRotateAndMoveIcons()
        {
            var document = new Document(new Database(true, false));
            StartCapture(document, PltCaptureMapHandler.BlockedOperations.ModifyingScale);
            // Transients are counted before the selection, so only the icons the selection adds
            // are inspected.
            int iconsBefore = TransientManager.CurrentTransientManager.Transients.Count;

            PltMgCaptureRectangle rectangle = SelectedRectangle(document);

            // With scale blocked only move and rotation remain, and one BottomCenter icon is
            // expected for each.
            Assert.Equal(ModificationOptions.Move | ModificationOptions.Rotation, rectangle.AllowedModifications);
            var icons = TransientManager.CurrentTransientManager.Transients.Skip(iconsBefore).OfType<PltMgIconDrawable>().ToList();
            Assert.Equal(new[] { IconAttachment.BottomCenter, IconAttachment.BottomCenter }, icons.Select(icon => icon.Attachment).ToArray());
        }

        [Fact]
        public void TheCaptureTakesTheRectangleWhereTheOperatorMovedIt()
        {
            var document = new Document(new Database(true, false));
            PltCaptureMapSettingsControl control = StartCapture(document, PltCaptureMapHandler.BlockedOperations.None);
            // The controller wraps the control and raises UiContentChanged when the rectangle
            // changes.
            var controller = new PltCaptureMapSettingsController(control);
            int changes = 0;
            controller.UiContentChanged += (sender, e) => changes++;
            PltMgCaptureRectangle rectangle = SelectedRectangle(document);

            // Moving the rectangle to (1500, 2500) at the same size and rotation, then raising the
            // modified event, stands for an operator's edit. The control must take it up exactly
            // once.
            rectangle.Set(new Point2d(1500, 2500), 40, 100, 0);
            document.Database.RaiseObjectModified(rectangle);

            Assert.Equal(1, changes);
            // The capture info is built from the rectangle, so its world position follows the
            // move.
            PlotCaptureInfo captured = control.ProvideCaptureInfo();
            Assert.Equal(1500, captured.NormalizedCapture.WorldX, 6);
            Assert.Equal(2500, captured.NormalizedCapture.WorldY, 6);
        }
    }
}
