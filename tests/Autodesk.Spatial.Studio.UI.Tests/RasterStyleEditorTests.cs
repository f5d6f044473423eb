/*
 * Tests the raster style editor's minimum scale box against a vector layer with an image geometry.
 * The editor sits in a form implementing ICommandHandlerSource, so its edits become commands on
 * that form's handler. The tests show the host, set Layer, and read the text box by name and the
 * private error provider by reflection.
 */
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class RasterStyleEditorTests
    {
        // the editor finds its command handler in the control that holds it, as in the style editor
        private class CommandHost : Form, ICommandHandlerSource
        {
            public readonly CommandHandler Handler = new CommandHandler();

            public CommandHandler GetCommandHandler()
            {
                return Handler;
            }
        }

        [Fact]
        public void ATypedMinimumScaleGoesToTheLayerThroughAnUndoableCommandAndAReversedRangeIsFlagged()
        {
            var layer = new VectorLayerDefinition { FeatureName = "Raster", Geometry = "Image" };
            // The range runs 0 to 10000, so typing 20000 as its minimum makes it run backwards.
            var range = new VectorScaleRange { MinScale = 0, MaxScale = 10000 };
            layer.VectorScaleRanges.Add(range);
            using (var host = new CommandHost())
            {
                var editor = new RasterStyleEditor();
                host.Controls.Add(editor);
                host.Show();
                editor.Layer = layer;
                var from = (TextBox)editor.Controls.Find("rasterFromTextBox", true)[0];
                var errors = (ErrorProvider)typeof(RasterStyleEditor)
                    .GetField("errorProvider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                Assert.Equal("0", from.Text);
                // A fresh layer with a valid range shows no error on the box.
                Assert.Equal("", errors.GetError(from));

                // The box gets the focus and pending messages are pumped before the text changes,
                // as when a user types in it.
                host.ActiveControl = from;
                Application.DoEvents();
                from.Text = "20000";
                // The edit is queued as a command and only reaches the layer when applied here.
                host.Handler.ApplyPendingCommand();

                // The reversed value is still stored in the layer; the editor flags it instead of
                // refusing it.
                Assert.Equal(20000, range.MinScale);
                Assert.Equal(LocalizedStringsS.GetString("RasterStyleEditor.ScaleRangeBackwardsError"), errors.GetError(from));
                // This description is a plain literal, unlike the localized error text above.
                Assert.Equal("Min scale range change", host.Handler.UndoableDescription);

                host.Handler.Undo();

                // Undo restores the layer value and the text box and also clears the error mark.
                Assert.Equal(0, range.MinScale);
                Assert.Equal("0", from.Text);
                Assert.Equal("", errors.GetError(from));
            }
        }

        [Fact]
        public void ANullLayerIsTakenAndAnotherLayerCanBeSetAfterIt()
        {
            var first = new VectorLayerDefinition { FeatureName = "Raster", Geometry = "Image" };
            first.VectorScaleRanges.Add(new VectorScaleRange { MinScale = 0, MaxScale = 10000 });
            var second = new VectorLayerDefinition { FeatureName = "Raster2", Geometry = "Image" };
            second.VectorScaleRanges.Add(new VectorScaleRange { MinScale = 500, MaxScale = 10000 });
            using (var host = new CommandHost())
            {
                var editor = new RasterStyleEditor();
                host.Controls.Add(editor);
                host.Show();
                editor.Layer = first;

                // A null layer in between must be accepted, and it must not keep the editor from
                // taking the next layer.
                editor.Layer = null;
                editor.Layer = second;

                // The box shows the second layer's minimum of 500, formatted with the current
                // culture's ToString.
                Assert.Equal(500.ToString(), ((TextBox)editor.Controls.Find("rasterFromTextBox", true)[0]).Text);
            }
        }
    }
}
