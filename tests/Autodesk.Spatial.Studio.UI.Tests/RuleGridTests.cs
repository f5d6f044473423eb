/*
 * Tests the style editor's rule grids and what they rely on: the idle manager's priority order,
 * the filter and symbolization cells that open modal editors, the rule remove and insert commands,
 * and the composite symbolization command. The cell tests host a DataGridView in a form that
 * supplies a CommandHandler and start a WinForms Timer. They then call the cell's non-public
 * OnClick by reflection. The timer ticks inside the modal editor's loop, finds the editor among
 * Application.OpenForms and clicks its OK. Exceptions routed to Application.ThreadException during
 * the click are collected, so UI-thread failures still fail the assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UIContext;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
using OSGeo.FDO.Schema;
using Xunit;
using Editor = Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    public class RuleGridTests
    {
        // the style editor's rule grids sit in a control that hands out the command handler
        private class CommandHost : Form, ICommandHandlerSource
        {
            public readonly CommandHandler Handler = new CommandHandler();

            public CommandHandler GetCommandHandler()
            {
                return Handler;
            }
        }

        // the studio hands its evaluator over the layer's feature source; this one knows one class
        private class Evaluator : EvaluatorContextBase
        {
            public Evaluator()
            {
                // The only class is Parcels with one double property, WIDTH, which the filter
                // test's expression refers to.
                var fdoClass = new ClassDefinition("Parcels", "");
                fdoClass.Properties.Add(new DataPropertyDefinition("WIDTH", "") { DataType = DataType.DataType_Double });
                var xClass = new ExtendedFdoClass(fdoClass);
                xClass.ExtendedCapabilities.Add(new ExtendedFdoCapability(1 | 2 | 16 | 32));
                ExtendedFdoClasses.Add(xClass);
            }

            /// <summary>
            /// Accepts every expression as valid; the other members return null or do nothing.
            /// </summary>
            public override ValidateDetails ValidateExpression(string expression) { return new ValidateDetails { State = ValidateReturnType.NoError }; }
            public override ISimpleDataReader GetValues(string s, string c, string p, string l) { return null; }
            public override DefinedBoundaryDetails DefineBoundary(BoundaryType b, SelectionType s) { return null; }
            public override void Preview(string expression) { }
            public override void ShowLocation(string geometryCondition) { }
            public override void ZoomToExtents(System.Collections.ArrayList classNames) { }
        }

        private class ContextCreator : IStyleEditorContextCreator
        {
            public IStyleEditorContext GetNewContext(bool mainEvaluator)
            {
                // Each context gets a new Evaluator over the Parcels class.
                return new StudioStyleEditorContext(null, new Evaluator());
            }

            public EvaluatorContextBase MainEvaluatorContext { get; set; }
            public EvaluatorContextBase ProviderBasedEvaluatorContext { get; set; }
        }

        /// <summary>
        /// Appends its name to a shared list on each idle call, so the list records the call order
        /// across recorders.
        /// </summary>
        private class IdleRecorder : IdleInterface
        {
            private readonly string name;
            private readonly List<string> calls;

            public IdleRecorder(string name, List<string> calls)
            {
                this.name = name;
                this.calls = calls;
            }

            public void Application_Idle(object sender, EventArgs e)
            {
                calls.Add(name);
            }

            /// <summary>
            /// Plain stored properties the idle interface requires; the test leaves them unset.
            /// </summary>
            public bool IdleRequested { get; set; }
            public int Priority { get; set; }
        }

        [Fact]
        public void IdleWorkRunsByPriorityOnceRegisteredAndAForcedCallRunsAtOnce()
        {
            var calls = new List<string>();
            var cell = new IdleRecorder("cell", calls);
            var editor = new IdleRecorder("editor", calls);
            var typeEditor = new IdleRecorder("type editor", calls);
            IdleManager manager = IdleManager.Instance();
            // Priorities 0, 2 and 1: the highest runs first, so the expected order is editor, type
            // editor, cell.
            manager.AddIdle(cell, 0);
            manager.AddIdle(editor, 2);
            manager.AddIdle(typeEditor, 1);
            try
            {
                // Registering twice still gives one call per recorder per idle, as the next
                // assertion shows.
                manager.RegisterIdle();
                manager.RegisterIdle();
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Equal(new[] { "editor", "type editor", "cell" }, calls);

                calls.Clear();
                manager.RemoveIdle(typeEditor);
                // ForceCall runs the cell's idle work at once, before any idle event.
                manager.ForceCall(cell);
                Assert.Equal(new[] { "cell" }, calls);
                Application.RaiseIdle(EventArgs.Empty);
                // After the forced cell call, the next idle runs the two remaining recorders by
                // priority: editor, then cell.
                Assert.Equal(new[] { "cell", "editor", "cell" }, calls);
            }
            finally
            {
                // The manager is a shared instance, so all three recorders are taken off it even
                // when an assertion fails.
                manager.RemoveIdle(cell);
                manager.RemoveIdle(editor);
                manager.RemoveIdle(typeEditor);
            }
        }

        [Fact]
        public void TheFilterCellEditsTheRuleFilterInTheExpressionEditorThroughAnUndoableCommand()
        {
            // The rule starts with an empty filter, which the final Undo must bring back.
            var rule = new AreaRule { Filter = "" };
            Editor.ContextCreator = new ContextCreator();
            // Hooks the shared idle manager to application idle so that the RaiseIdle call below
            // runs its idle work.
            IdleManager.Instance().RegisterIdle();
            try
            {
                using (var host = new CommandHost())
                {
                    var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                    grid.Columns.Add(new DataGridViewFilterColumn());
                    host.Controls.Add(grid);
                    // the grid is not shown: Mono's base cell painting fails on a cell with no formatted value type
                    grid.Rows.Add(rule);
                    DataGridViewCell cell = grid.Rows[0].Cells[0];

                    bool opened = false;
                    string refused = null;
                    // A 300 ms timer keeps ticking while the modal expression editor runs its own
                    // message loop.
                    var timer = new Timer { Interval = 300 };
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form form in Application.OpenForms)
                        {
                            if (form is ExpressionEditorUI expressionEditor)
                            {
                                // On the first tick that finds the editor, the test sets the
                                // expression and presses OK; finding it again on a later tick
                                // means OK did not close it.
                                if (!opened)
                                {
                                    opened = true;
                                    expressionEditor.ExpressionValue = "WIDTH > 10";
                                    ((Button)expressionEditor.Controls.Find("btnOk", true)[0]).PerformClick();
                                }
                                else
                                {
                                    // still open: the editor refused the expression
                                    Control[] log = expressionEditor.Controls.Find("errorLog", true);
                                    // Records the error log's text, or a fixed marker when the
                                    // editor has no error log.
                                    refused = log.Length == 0 ? "refused" : log[0].Text;
                                    expressionEditor.DialogResult = DialogResult.Cancel;
                                }
                                return;
                            }
                        }
                    };
                    timer.Start();
                    string exc = null;
                    // Every exception is appended, so several failures all show in the message.
                    System.Threading.ThreadExceptionEventHandler failed = (s, e) => exc += e.Exception.ToString();
                    Application.ThreadException += failed;
                    // OnClick is protected on DataGridViewCell, so it is called by reflection; it
                    // returns only after the modal editor closes.
                    typeof(DataGridViewCell).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(cell, new object[] { new DataGridViewCellEventArgs(0, 0) });
                    Application.ThreadException -= failed;
                    timer.Dispose();

                    // The collected exception text is the assertion message, so a failure shows
                    // what was thrown.
                    Assert.True(exc == null, exc);
                    Assert.Null(refused);
                    Assert.Equal("WIDTH > 10", rule.Filter);
                    // The edit reached the rule through the host's handler as a filter change.
                    Assert.Equal("Filter change", host.Handler.UndoableDescription);
                    // the wait cursor set while the editor was built is gone once the application goes idle
                    Application.RaiseIdle(EventArgs.Empty);
                    Assert.Same(Cursors.Arrow, grid.Cursor);

                    host.Handler.Undo();
                    // Undo restores the empty filter.
                    Assert.Equal("", rule.Filter);
                }
            }
            finally
            {
                // The static context creator is reset even when the test fails, so later tests do
                // not see this evaluator.
                Editor.ContextCreator = null;
            }
        }

        [Fact]
        public void TheSymbolizationsCellOpensTheAreaEditorForAnAreaStyleAndItsOkIsUndoable()
        {
            var rule = new AreaRule
            {
                AreaSymbolization2D = new AreaSymbolizationFill
                {
                    Fill = new Fill { FillPattern = "Solid", ForegroundColor = "FF00FF00", BackgroundColor = "FFFFFFFF" },
                    Stroke = new Stroke { Color = "FF0000FF", Thickness = "1", Unit = LengthUnit.Points }
                }
            };
            // Hooks the idle manager to application idle so the RaiseIdle below runs the idle work
            // that resets the cursor.
            IdleManager.Instance().RegisterIdle();
            using (var host = new CommandHost())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                // The column is built with a null context over an area style, whose rules the area
                // editor edits.
                grid.Columns.Add(new DataGridViewSymbolizationsColumn(null, new VectorLayerDefinition(), new AreaTypeStyle()));
                host.Controls.Add(grid);
                grid.Rows.Add(rule);
                DataGridViewCell cell = grid.Rows[0].Cells[0];
                // Holds the opened editor so it can be disposed at the end, and serves as the flag
                // that the timer already acted.
                AreaEditor edited = null;
                var timer = new Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    AreaEditor editor = Application.OpenForms.OfType<AreaEditor>().FirstOrDefault(f => f.Visible);
                    // The timer acts only once, on the first tick that finds a visible area
                    // editor.
                    if (editor == null || edited != null)
                        return;
                    edited = editor;
                    ((Forms.ColorComboBox)editor.Controls.Find("borderColorComboBox", true)[0]).Color = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                    ((Button)editor.Controls.Find("okButton", true)[0]).PerformClick();
                };
                timer.Start();
                string exc = null;
                System.Threading.ThreadExceptionEventHandler failed = (s, e) => exc += e.Exception.ToString();
                Application.ThreadException += failed;
                typeof(DataGridViewCell).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(cell, new object[] { new DataGridViewCellEventArgs(0, 0) });
                Application.ThreadException -= failed;
                timer.Dispose();

                Assert.True(exc == null, exc);
                Assert.NotNull(edited);
                // The stroke colour has changed by the time OnClick returns, compared through the
                // UI's own colour conversion.
                Assert.Equal(Autodesk.MisaLor.Studio.UI.Conversion.ColorToString(System.Drawing.Color.FromArgb(255, 255, 0, 0)), rule.AreaSymbolization2D.Stroke.Color);
                Assert.Equal(LocalizedStringsS.GetString("AreaEditor.ApplySymbolization"), host.Handler.UndoableDescription);
                Application.RaiseIdle(EventArgs.Empty);
                Assert.Same(Cursors.Arrow, grid.Cursor);

                // Undo brings the original blue stroke back.
                host.Handler.Undo();
                Assert.Equal("FF0000FF", rule.AreaSymbolization2D.Stroke.Color);
                // the cell keeps its editor for the next click: disposed here with the cell, so neither's idle work outlives this test
                edited.Dispose();
                cell.Dispose();
            }
        }

        [Fact]
        public void RulesAreRemovedAndInsertedThroughUndoableCommandsAndTheLastRuleStays()
        {
            var style = new AreaTypeStyle();
            AreaRule first = new AreaRule { LegendLabel = "first" };
            AreaRule second = new AreaRule { LegendLabel = "second" };
            style.AreaRules.Add(first);
            style.AreaRules.Add(second);
            var handler = new CommandHandler();

            // AddCommand runs the removal at once, as the assertion after it shows.
            handler.AddCommand(new FeatureTypeStyleEditor.RemoveRuleCommand(style.AreaRules, 0));
            Assert.Equal(new[] { second }, style.AreaRules);
            Assert.Equal("Remove rule", handler.UndoableDescription);

            // with one rule left, removing does nothing
            handler.AddCommand(new FeatureTypeStyleEditor.RemoveRuleCommand(style.AreaRules, 0));
            Assert.Equal(new[] { second }, style.AreaRules);

            // Two undos, one per command: the no-op removal is undone first, then the real one
            // restores the first rule at index 0.
            handler.Undo();
            handler.Undo();
            Assert.Equal(new[] { first, second }, style.AreaRules);

            var added = new AreaRule { LegendLabel = "added" };
            // Inserts the new rule at index 1, between the two existing ones.
            handler.AddCommand(new FeatureTypeStyleEditor.InsertRuleCommand(style.AreaRules, 1, added));
            Assert.Equal(new[] { first, added, second }, style.AreaRules);
            handler.Undo();
            Assert.Equal(new[] { first, second }, style.AreaRules);
        }

        [Fact]
        public void ACompositeSymbolizationIsAppliedToTheRuleAndUndone()
        {
            var before = new CompositeSymbolization();
            before.SymbolInstances.Add(new SymbolInstance { ResourceId = "Library://Before.SymbolDefinition" });
            var rule = new CompositeRule { CompositeSymbolization = before };
            var changed = new CompositeSymbolization();
            changed.SymbolInstances.Add(new SymbolInstance { ResourceId = "Library://After.SymbolDefinition" });
            var handler = new CommandHandler();

            // The rule gets a copy of the new symbolization, not the passed instance itself.
            handler.AddCommand(new ApplyCompositeSymbolizationCommand(rule, changed));
            Assert.Equal("Library://After.SymbolDefinition", rule.CompositeSymbolization.SymbolInstances[0].ResourceId);
            Assert.NotSame(changed, rule.CompositeSymbolization);
            Assert.Equal("Apply symbolization", handler.UndoableDescription);

            handler.Undo();
            Assert.Equal("Library://Before.SymbolDefinition", rule.CompositeSymbolization.SymbolInstances[0].ResourceId);

            // an equal symbolization leaves the rule's own instance in place
            CompositeSymbolization current = rule.CompositeSymbolization;
            handler.AddCommand(new ApplyCompositeSymbolizationCommand(rule, (CompositeSymbolization)current.Clone()));
            Assert.Same(current, rule.CompositeSymbolization);
        }
    }
}
