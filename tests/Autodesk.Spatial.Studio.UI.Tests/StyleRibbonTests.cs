/*
 * Checks the static StyleRibbonInfoAccessor, which keeps the layer selected for the style ribbon
 * per drawing. Selecting a layer records its name, definition and the index of the vector scale
 * range that holds the current scale. Scale notifications move that index and raise
 * CurrentScaleChanged only when it changes, and the recorded entry is visible only while its
 * drawing is the active document. Each test makes two throw-away drawings, makes one active
 * through the host's document manager, and closes both in finally.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using HostApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class StyleRibbonTests
    {
        /// <summary>
        /// Minimal creator passed to the selection call; it ignores the evaluator flag and hands
        /// out a studio context built from two nulls, while the two evaluator context properties
        /// are left unset.
        /// </summary>
        private class ContextCreator : IStyleEditorContextCreator
        {
            public IStyleEditorContext GetNewContext(bool mainEvaluator)
            {
                return new StudioStyleEditorContext(null, null);
            }

            public EvaluatorContextBase MainEvaluatorContext { get; set; }
            public EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }
        }

        [Fact]
        public void TheRibbonFollowsTheSelectedLayersScaleRangeAndKeepsItToTheDrawingItWasSelectedIn()
        {
            var layer = new VectorLayerDefinition();
            layer.VectorScaleRanges.Add(new VectorScaleRange { MinScale = 0, MaxScale = 1000 });
            layer.VectorScaleRanges.Add(new VectorScaleRange { MinScale = 1000, MaxScale = 50000 });
            var definition = new LayerDefinition { BaseLayerDefinition = layer };
            var drawing = new Document(new Database(true, false));
            var otherDrawing = new Document(new Database(true, false));
            HostApplication.DocumentManager.MdiActiveDocument = drawing;
            int scaleChanges = 0;
            EventHandler counted = (sender, e) => scaleChanges++;
            StyleRibbonInfoAccessor.CurrentScaleChanged += counted;
            try
            {
                // Scale 500 lies in the first range, 0 to 1000, so the index starts at 0; the
                // layer is a plain vector layer, so it is not reported as a text layer.
                StyleRibbonInfoAccessor.NotifySelectedLayerChanged("Parcels", 4711, definition, new ContextCreator(), 500);

                Assert.Same(layer, StyleRibbonInfoAccessor.CurrentVectorLayerDef);
                Assert.Equal("Parcels", StyleRibbonInfoAccessor.CurrentLayerName);
                Assert.Equal(0, StyleRibbonInfoAccessor.CurrentVectorScaleRangeIndex);
                Assert.False(StyleRibbonInfoAccessor.IsCurrentLayerText);

                // a scale inside the same range changes nothing; one in the next range moves the index
                StyleRibbonInfoAccessor.NotifyCurrentScaleChanged(800);
                Assert.Equal(0, scaleChanges);
                StyleRibbonInfoAccessor.NotifyCurrentScaleChanged(5000);
                Assert.Equal(1, scaleChanges);
                Assert.Equal(1, StyleRibbonInfoAccessor.CurrentVectorScaleRangeIndex);
                // 100000 lies beyond the last range, which ends at 50000, so the index becomes
                // null and the event still fires because the index changed.
                StyleRibbonInfoAccessor.NotifyCurrentScaleChanged(100000);
                Assert.Equal(2, scaleChanges);
                Assert.Null(StyleRibbonInfoAccessor.CurrentVectorScaleRangeIndex);

                // the entry belongs to the drawing the layer was selected in
                HostApplication.DocumentManager.MdiActiveDocument = otherDrawing;
                Assert.Null(StyleRibbonInfoAccessor.CurrentVectorLayerDef);
                Assert.Null(StyleRibbonInfoAccessor.CurrentLayerName);
                HostApplication.DocumentManager.MdiActiveDocument = drawing;
                Assert.Same(layer, StyleRibbonInfoAccessor.CurrentVectorLayerDef);
            }
            finally
            {
                // The event is static, so the counting handler must be removed or it would keep
                // counting in tests that run later.
                StyleRibbonInfoAccessor.CurrentScaleChanged -= counted;
                otherDrawing.CloseAndDiscard();
                drawing.CloseAndDiscard();
            }
        }

        [Fact]
        public void AContentChangeInAnotherDrawingLeavesTheEntryOfTheSameIdAlone()
        {
            var definition = new LayerDefinition { BaseLayerDefinition = new VectorLayerDefinition() };
            var drawing = new Document(new Database(true, false));
            var otherDrawing = new Document(new Database(true, false));
            HostApplication.DocumentManager.MdiActiveDocument = drawing;
            try
            {
                StyleRibbonInfoAccessor.NotifySelectedLayerChanged("Roads", 4712, definition, new ContextCreator(), 500);
                HostApplication.DocumentManager.MdiActiveDocument = otherDrawing;
                // The new definition is announced while the other drawing is active, so the entry
                // recorded for the first drawing must keep the very same definition object.
                StyleRibbonInfoAccessor.NotifyCurrentLayerContentChangedByOthers(new LayerDefinition { BaseLayerDefinition = new VectorLayerDefinition() });
                HostApplication.DocumentManager.MdiActiveDocument = drawing;
                Assert.Same(definition, StyleRibbonInfoAccessor.CurrentLayerDef);
            }
            finally
            {
                otherDrawing.CloseAndDiscard();
                drawing.CloseAndDiscard();
            }
        }
    }
}
