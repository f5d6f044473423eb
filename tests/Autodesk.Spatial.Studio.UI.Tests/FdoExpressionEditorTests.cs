using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.FdoExpressionEditors;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Xunit;

namespace Autodesk.Spatial.Studio.UI.Tests
{
    // The FDO expression editors without a feature source (a blank resource id reads no schema):
    // the builder lays a typed expression out in rows, an edit of a row is written back on OK, and
    // what the builder cannot show is refused into the advanced editor with the reason kept for
    // when the dialog appears. Mono runs neither a hidden form's PerformClick nor a message box in a
    // test, so the OK handler is called and the kept warning is read.
    public class FdoExpressionEditorTests
    {
        private static T Field<T>(Form editor, string name)
        {
            return (T)editor.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
        }

        private static void ClickOk(Form editor)
        {
            editor.GetType().GetMethod("okButton_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(editor, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void TheFilterEditorBuildsConditionsFromAFilterWritesAnEditedValueBackOnOkAndRefusesWhatItCannotShow()
        {
            using (var editor = new FilterEditor())
            {
                editor.SetFeatureData("", "Parcels");
                editor.Filter = "POP > 1000 AND (NAME = 'O''Brien' OR NOT AREA NULL)";
                var list = Field<ListBox>(editor, "builderList");
                Assert.Equal(3, list.Items.Count);

                // the first condition is selected; the idle pass shows its value, then the user types another
                IdleManager.Instance().ForceCall((IdleInterface)editor);
                var value = Field<ComboBox>(editor, "valueComboBox");
                Assert.Equal(1000.ToString(), value.Text);
                value.Text = "2500";

                ClickOk(editor);
                Assert.Equal(DialogResult.OK, editor.DialogResult);
                Assert.Equal("POP > 2500 AND ( NAME = 'O''Brien' OR NOT AREA NULL )", editor.Filter);
            }

            // a broken filter and a list of values are refused into the advanced editor
            using (var broken = new FilterEditor())
            using (var list = new FilterEditor())
            {
                broken.Filter = "POP >";
                Assert.Equal("POP >", Field<TextBox>(broken, "freeformTextBox").Text);
                Assert.StartsWith(LocalizedStrings.GetString("FilterEditor.SyntaxError"), Field<string>(broken, "showWarningOnVisible"));

                list.Filter = "POP IN (1, 2)";
                Assert.Equal("POP IN (1, 2)", Field<TextBox>(list, "freeformTextBox").Text);
                string warning = Field<string>(list, "showWarningOnVisible");
                Assert.Contains(LocalizedStrings.GetString("FilterEditor.ProblemCodeNoCollections"), warning);
                Assert.Contains("POP IN (1, 2)", warning);
            }
        }

        [Fact]
        public void TheFilterEditorOffersNoGroupingWhenNoConditionIsSelected()
        {
            using (var editor = new FilterEditor())
            {
                editor.Filter = "POP > 1000 AND AREA < 5";
                var list = Field<ListBox>(editor, "builderList");
                Assert.True(Field<ToolBarButton>(editor, "groupButton").Enabled);

                list.ClearSelected();

                Assert.False(Field<ToolBarButton>(editor, "groupButton").Enabled);
            }
        }

        [Fact]
        public void TheNumberEditorLaysTheExpressionOutInBracketedRowsAndRefusesAFunction()
        {
            using (var editor = new NumberExpressionEditor())
            using (var function = new NumberExpressionEditor())
            {
                editor.SetFeatureData("", "Parcels");
                editor.Expression = "(A + 2) * -3";
                var list = Field<ListBox>(editor, "builderList");
                Assert.Equal(3, list.Items.Count);

                // the last row is the negative constant; the user types another number into it
                list.SelectedIndex = -1;
                list.SelectedIndex = 2;
                IdleManager.Instance().ForceCall((IdleInterface)editor);
                Field<TextBox>(editor, "constantTextBox").Text = "4";
                ClickOk(editor);
                Assert.Equal("( A + 2 ) * - 4", editor.Expression);

                function.Expression = "A * sqrt(B)";
                Assert.Equal("A * sqrt(B)", Field<TextBox>(function, "freeformTextBox").Text);
                string warning = Field<string>(function, "showWarningOnVisible");
                Assert.Contains(LocalizedStrings.GetString("NumberExpressionEditor.ProblemCodeNoFunctions"), warning);
                Assert.Contains("sqrt(B)", warning);
            }
        }

        [Fact]
        public void TheStringEditorSplitsAConcatenationIntoClausesAndRefusesANumberExpressionOnAnUnknownProperty()
        {
            using (var editor = new StringExpressionEditor())
            using (var unknown = new StringExpressionEditor())
            {
                editor.SetFeatureData("", "Parcels");
                editor.Expression = "concat('Area: ', (2 * 3))";
                var list = Field<ListBox>(editor, "builderList");
                Assert.Equal(new object[] { "'Area: '", "(2 * 3)" }, new[] { list.Items[0], list.Items[1] });

                IdleManager.Instance().ForceCall((IdleInterface)editor);
                Field<TextBox>(editor, "constantTextBox").Text = "Size: ";
                ClickOk(editor);
                Assert.Equal("concat('Size: ', (2 * 3))", editor.Expression);

                unknown.Expression = "concat('a', (B * 2))";
                Assert.StartsWith(LocalizedStrings.GetString("ExpressionEditors.SyntaxError"), Field<string>(unknown, "showWarningOnVisible"));
                Assert.Contains(LocalizedStrings.GetString("StringExpressionEditor.InvalidNumberExpression"), Field<string>(unknown, "showWarningOnVisible"));
                Assert.Equal("concat('a', (B * 2))", Field<TextBox>(unknown, "freeformTextBox").Text);
            }
        }
    }
}
