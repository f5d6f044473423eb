/*
 * Drives the vector style editors without showing them. Each editor sits in a host that supplies a
 * command handler; the test changes a control, applies the pending command, checks the model
 * value, and then checks that Undo restores it. The rule table and the style editor's apply both
 * wait for idle, so IdleManager registers and Application.RaiseIdle is called by hand. The type
 * style test sets the static ContextCreator and clears it in a finally block.
 */
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;
using Editor = Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class FeatureStyleEditorTests
    {
        // the editors find their command handler in the control that holds them, as in the style editor
        private class CommandHost : Form, ICommandHandlerSource
        {
            /// <summary>
            /// The tests read UndoableDescription and Undoable from this handler after each edit
            /// and call Undo on it. ApplyPendingCommand is what commits a pending edit before the
            /// asserts read the model.
            /// </summary>
            public readonly CommandHandler Handler = new CommandHandler();

            public CommandHandler GetCommandHandler()
            {
                return Handler;
            }
        }

        // the host hands the style editors their expression contexts
        private class ContextCreator : IStyleEditorContextCreator
        {
            public IStyleEditorContext GetNewContext(bool mainEvaluator)
            {
                // Every request gets a fresh context with no sources, whatever mainEvaluator says.
                return new StudioStyleEditorContext(null, null);
            }

            /// <summary>
            /// Nothing in these tests sets or reads these two properties.
            /// </summary>
            public EvaluatorContextBase MainEvaluatorContext { get; set; }
            public EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }
        }

        [Fact]
        public void TheSimpleScaleRangeEditorSetsTheMaximumThroughAnUndoableCommandAndRefusesAMinimumAboveIt()
        {
            // A single range from 0 to 10000 gives the editor a maximum to change and a minimum
            // that the unlimited entry cannot go below.
            var layer = new VectorLayerDefinition { FeatureName = "Parcels", Geometry = "Geometry" };
            var range = new VectorScaleRange { MinScale = 0, MaxScale = 10000 };
            layer.VectorScaleRanges.Add(range);
            using (var host = new CommandHost())
            {
                var editor = new SimpleScaleRangeEditor();
                host.Controls.Add(editor);
                editor.Layer = layer;
                // Each scale box is a composite control. The inner ComboBox named comboBox is the
                // one whose selection is changed, so it is found by a recursive search under its
                // parent.
                var max = (ComboBox)editor.Controls.Find("maxComboBox", true)[0].Controls.Find("comboBox", true)[0];
                var min = (ComboBox)editor.Controls.Find("minComboBox", true)[0].Controls.Find("comboBox", true)[0];

                // the first entry of a scale box is "unlimited"
                max.SelectedIndex = 0;
                // MaxScale is written only when the pending change is applied, and the unlimited
                // entry writes 1e12.
                host.Handler.ApplyPendingCommand();
                Assert.Equal(1e12, range.MaxScale);
                Assert.Equal(LocalizedStringsS.GetString("ScaleRangeCollectionEditor.MaxScaleRangeChange"), host.Handler.UndoableDescription);

                // Undo brings back 10000, so the command kept the value it replaced.
                host.Handler.Undo();
                Assert.Equal(10000, range.MaxScale);

                // an unlimited minimum is not below the maximum: the box goes back to the range's minimum
                min.SelectedIndex = 0;
                // The refused minimum leaves MinScale at 0 and leaves nothing to undo.
                Assert.Equal(0, range.MinScale);
                Assert.False(host.Handler.Undoable);
            }
        }

        [Fact]
        public void TheTypeStyleEditorListsTheStylesRulesAndSetsThePointStylesOverpostThroughAnUndoableCommand()
        {
            var layer = new VectorLayerDefinition { FeatureName = "Parcels", Geometry = "Geometry" };
            var range = new VectorScaleRange { MinScale = 0, MaxScale = 10000 };
            // There is one point type style with two rules, so the rule table filled below should
            // hold two rows.
            var points = new PointTypeStyle();
            points.PointRules.Add(new PointRule { LegendLabel = "Wells", Filter = "" });
            points.PointRules.Add(new PointRule { LegendLabel = "Pumps", Filter = "" });
            range.FeatureTypeStyles.Add(points);
            layer.VectorScaleRanges.Add(range);
            // This property is static and shared by every style editor, so the finally block
            // resets it whatever the outcome.
            Editor.ContextCreator = new ContextCreator();
            try
            {
                using (var host = new CommandHost())
                {
                    // as the feature style editor fills its panel: one editor per type style of the range
                    var editor = new FeatureTypeStyleEditor { Dock = DockStyle.Fill };
                    // The host is sized to the editor's preferred size, so the Fill dock lays the
                    // editor out at that size.
                    host.ClientSize = new System.Drawing.Size(editor.PreferredWidth, editor.PreferredHeight);
                    host.Controls.Add(editor);
                    // laid out as in the palette, but not shown
                    host.CreateControl();
                    editor.CreateControl();
                    // The contents are set after both controls exist. The editor gets a context
                    // with no sources, the layer, the range and the point style it edits.
                    editor.SetContents(new StudioStyleEditorContext(null, null), layer, range, points);

                    // the rule table is filled when the application goes idle
                    IdleManager.Instance().RegisterIdle();
                    // After RegisterIdle, this hand-raised idle event runs the deferred fill of
                    // the rule table.
                    Application.RaiseIdle(System.EventArgs.Empty);
                    // ruleTable is private, so it is read by reflection; its two rows match the
                    // two point rules.
                    var table = (System.Data.DataTable)typeof(FeatureTypeStyleEditor)
                        .GetField("ruleTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                    Assert.Equal(2, table.Rows.Count);

                    // the editor takes its command handler from its host when it loads; the grid is not shown,
                    // as Mono's base cell painting fails on the clickable cells
                    typeof(UserControl).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(editor, new object[] { System.EventArgs.Empty });
                    var overpost = (CheckBox)editor.Controls.Find("checkBoxOverpost", true)[0];
                    overpost.Checked = true;
                    // Checking the box queues the overpost change, and applying it sets
                    // AllowOverpost under the overpost description.
                    host.Handler.ApplyPendingCommand();
                    Assert.True(points.AllowOverpost);
                    Assert.Equal(LocalizedStringsS.GetString("FeatureTypeStyleEditor.OverpostChange"), host.Handler.UndoableDescription);

                    // Undo returns AllowOverpost to false.
                    host.Handler.Undo();
                    Assert.False(points.AllowOverpost);
                }
            }
            finally
            {
                // Clearing the creator keeps this static value from carrying into other tests.
                Editor.ContextCreator = null;
            }
        }

        [Fact]
        public void TheStyleEditorAppliesAnEditOfItsLayerOnceWhenTheApplicationGoesIdle()
        {
            var vector = new VectorLayerDefinition { FeatureName = "Parcels", Geometry = "Geometry" };
            // The filter edit below is made on the inner vector definition, and the editor notices
            // it through the outer layer definition.
            var layer = new LayerDefinition { BaseLayerDefinition = vector };
            int applied = 0;
            using (var editor = new Editor())
            {
                // The counter goes up once for each ApplyButtonPressed the editor raises.
                editor.ApplyButtonPressed += (sender, e) => applied++;
                IdleManager.Instance().RegisterIdle();
                try
                {
                    // a layer without scale ranges gets no sub-editor
                    editor.Layer = layer;
                    // Setting the layer alone raises no apply on the first idle pass.
                    Application.RaiseIdle(System.EventArgs.Empty);
                    Assert.Equal(0, applied);

                    // This edit bypasses the editor, yet the next idle pass applies it once. A
                    // second pass with no new edit raises nothing more, which keeps the count at
                    // 1.
                    vector.Filter = "WIDTH > 10";
                    Application.RaiseIdle(System.EventArgs.Empty);
                    Assert.Equal(1, applied);
                    Application.RaiseIdle(System.EventArgs.Empty);
                    Assert.Equal(1, applied);
                }
                finally
                {
                    // Unregistering removes the editor from the shared idle manager, so idle
                    // events raised in other tests do not reach it.
                    IdleManager.Instance().RemoveIdle(editor);
                }
            }
        }
    }
}
