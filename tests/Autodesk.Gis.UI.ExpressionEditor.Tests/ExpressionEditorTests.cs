/*
 * Drives the expression editor and calculated-property dialogs through a context that knows one
 * Parcels class, with a number property, a text property and a two-argument CONCAT function.
 * ClickOk shows the form, presses OK and reads back the dialog result and the error log. Each test
 * can then see whether the editor's own checks stopped the expression or passed it to the context.
 * The context's ValidateExpression records what it got and returns the answer the test chose.
 * Static helpers of the context and dialog are checked directly.
 */
using System.Collections;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor;
using OSGeo.FDO.Connections.Capabilities;
using OSGeo.FDO.Schema;
using Xunit;
using Xunit.Abstractions;

public class ExpressionEditorTests
{
    private readonly ITestOutputHelper output;
    public ExpressionEditorTests(ITestOutputHelper output) { this.output = output; }

    // The host program hands the editor its context; this one knows one class and accepts
    // whatever the editor's own parser lets through.
    private class Context : EvaluatorContextBase
    {
        /// <summary>
        /// The last expression passed to ValidateExpression; it stays null when the editor rejected
        /// the text before asking the context.
        /// </summary>
        public string Validated;
        /// <summary>
        /// What ValidateExpression returns; a test sets InvalidExpression to make the context
        /// refuse an expression the parser accepted.
        /// </summary>
        public ValidateReturnType Answer = ValidateReturnType.NoError;

        public Context(ExpectedResultType expected)
        {
            var fdoClass = new ClassDefinition("Parcels", "");
            fdoClass.Properties.Add(new DataPropertyDefinition("WIDTH", "") { DataType = DataType.DataType_Double });
            fdoClass.Properties.Add(new DataPropertyDefinition("NAME", "") { DataType = DataType.DataType_String });
            var xClass = new ExtendedFdoClass(fdoClass);
            // The capability flags are taken as they stand, and the CONCAT definition added next
            // is the only function it lists.
            var capability = new ExtendedFdoCapability(1 | 2 | 16 | 32);
            capability.FunctionDefinitions.Add(new FunctionDefinition("CONCAT", "", false, FunctionCategoryType.FunctionCategoryType_String,
                new SignatureDefinition(DataType.DataType_String,
                    new ArgumentDefinition("a", "", DataType.DataType_String), new ArgumentDefinition("b", "", DataType.DataType_String))));
            xClass.ExtendedCapabilities.Add(capability);
            ExtendedFdoClasses.Add(xClass);
            // The expected type decides what result the editor demands, for example a number for
            // WIDTH * 2.
            ExpectedResultType = expected;
        }

        public override ValidateDetails ValidateExpression(string expression)
        {
            Validated = expression;
            // The fixed message lets the rejection test find it in the error log.
            return new ValidateDetails { State = Answer, Message = "rejected by provider" };
        }
        /// <summary>
        /// The remaining members are not used by these tests and return nothing.
        /// </summary>
        public override ISimpleDataReader GetValues(string s, string c, string p, string l) { return null; }
        public override DefinedBoundaryDetails DefineBoundary(BoundaryType b, SelectionType s) { return null; }
        public override void Preview(string expression) { }
        public override void ShowLocation(string geometryCondition) { }
        public override void ZoomToExtents(ArrayList classNames) { }
    }

    private static DialogResult ClickOk(Form editor, out string errors)
    {
        // Show is needed because PerformClick raises Click only on a button that can be selected,
        // which requires a visible form.
        editor.Show();
        ((Button)editor.Controls.Find("btnOk", true)[0]).PerformClick();
        Control[] log = editor.Controls.Find("errorLog", true);
        // The log is found by name, and a form without one yields an empty string.
        errors = log.Length == 0 ? "" : log[0].Text;
        // DialogResult stays None when the editor refused to close, and is OK once the expression
        // passed both checks.
        return editor.DialogResult;
    }

    [Theory]
    [InlineData("WIDTH * 2", ExpectedResultType.Number)]
    [InlineData("CONCAT(NAME, 'x')", ExpectedResultType.Text)]
    [InlineData("NAME LIKE 'A%'", ExpectedResultType.Filter)]
    [InlineData("LOWER(NAME)", ExpectedResultType.Text)]
    [InlineData("WIDTH * 1e5", ExpectedResultType.Number)]
    public void ValidExpressionIsCheckedByParserAndContext(string expression, ExpectedResultType expected)
    {
        var context = new Context(expected);
        using (var editor = new ExpressionEditorUI(context, expression))
        {
            string errors;
            Assert.Equal(DialogResult.OK, ClickOk(editor, out errors));
            // The context receives exactly the text given, so the editor does not rewrite it
            // before validating.
            Assert.Equal(expression, context.Validated);
        }
    }

    [Theory]
    [InlineData("WIDTH *", ExpectedResultType.Number)]
    [InlineData("LENGTH * 2", ExpectedResultType.Number)]
    [InlineData("NAME", ExpectedResultType.Number)]
    [InlineData("", ExpectedResultType.Number)]
    [InlineData("CONCAT(NAME)", ExpectedResultType.Text)]
    public void FaultyExpressionKeepsTheDialogOpen(string expression, ExpectedResultType expected)
    {
        // AllowEmptyExpressionResult is turned off so the empty row fails too. The other rows fail
        // on a missing operand, an unknown property, text where a number is expected, and CONCAT
        // with one argument instead of two.
        var context = new Context(expected) { AllowEmptyExpressionResult = false };
        using (var editor = new ExpressionEditorUI(context, expression))
        {
            string errors;
            Assert.Equal(DialogResult.None, ClickOk(editor, out errors));
            output.WriteLine(errors);
            Assert.NotEqual("", errors.Trim());
            // No call reached the context, so all these faults are caught by the editor's own
            // checks.
            Assert.Null(context.Validated);
        }
    }

    [Fact]
    public void ExpressionTheContextRejectsKeepsTheDialogOpen()
    {
        var context = new Context(ExpectedResultType.Number) { Answer = ValidateReturnType.InvalidExpression };
        using (var editor = new ExpressionEditorUI(context, "WIDTH + 1"))
        {
            string errors;
            Assert.Equal(DialogResult.None, ClickOk(editor, out errors));
            // A refusal by the context also keeps the dialog open, and its message appears in the
            // error log.
            Assert.Contains("rejected by provider", errors);
        }
    }

    [Fact]
    public void ClassReplacedByTheHostIsUsedAfterRefresh()
    {
        var context = new Context(ExpectedResultType.Number);
        using (var editor = new ExpressionEditorUI(context, "WIDTH *"))
        {
            string errors;
            // This first check runs against the Parcels class, before the host replaces it.
            Assert.Equal(DialogResult.None, ClickOk(editor, out errors));
            var fdoClass = new ClassDefinition("Roads", "");
            fdoClass.Properties.Add(new DataPropertyDefinition("LANES", "") { DataType = DataType.DataType_Double });
            var xClass = new ExtendedFdoClass(fdoClass);
            xClass.ExtendedCapabilities.Add(new ExtendedFdoCapability(1 | 2 | 16 | 32));
            context.ExtendedFdoClasses.Clear();
            context.ExtendedFdoClasses.Add(xClass);
            // After the class list is swapped, RefreshCachedData makes the editor use the new
            // Roads class, so LANES is accepted below.
            context.RefreshCachedData();
            editor.ExpressionValue = "LANES * 2";
            Assert.Equal(DialogResult.OK, ClickOk(editor, out errors));
            Assert.Equal("LANES * 2", context.Validated);
        }
    }

    [Fact]
    public void NewCalculationGetsItsCheckedExpressionAndName()
    {
        var context = new Context(ExpectedResultType.Unknown);
        using (var dialog = new ComputedPropertyUI(context))
        {
            dialog.ExpressionValue = "WIDTH * 2";
            string errors;
            Assert.Equal(DialogResult.OK, ClickOk(dialog, out errors));
            Assert.Equal("WIDTH * 2", context.Validated);
            // The new calculation gets the name Calculation followed by digits.
            Assert.Matches("^Calculation[0-9]+$", dialog.PropertyName);
        }
    }

    [Theory]
    [InlineData(-1, ExpectedResultType.Expression)]
    [InlineData(65536 | 262144, ExpectedResultType.Filter)]
    [InlineData(262144 | 131072, ExpectedResultType.Number)]
    [InlineData(131072, ExpectedResultType.Text)]
    [InlineData(8, ExpectedResultType.Expression)]
    public void HostFlagsGiveTheExpectedResultType(int flags, ExpectedResultType expected)
    {
        // Each set of host bit flags maps to one result type; -1, with every bit set, and 8 both
        // give Expression.
        Assert.Equal(expected, EvaluatorContextBase.IntToExpectedResultType(flags));
    }

    [Theory]
    [InlineData("Inline", "A, B, and C")]
    [InlineData("BulletList", "\n• A\n• B\n• C")]
    public void DependentCalculationsAreListedForTheRenameQuestion(string style, string expected)
    {
        // Inline joins the items with commas and "and" before the last; BulletList puts each on
        // its own line behind a bullet.
        Assert.Equal(expected, ComputedPropertyUI.HumanReadableEnumeration(new ArrayList { "A", "B", "C" }, style));
    }
}
