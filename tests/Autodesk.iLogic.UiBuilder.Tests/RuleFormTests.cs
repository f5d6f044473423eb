/*
 * Opens real DynamicForm windows over the fake connector and in-memory storage, and works their
 * editor controls as a user would. Controls are found by a recursive search on their type, plus
 * either their Tag, which holds the parameter element, or their button text. The tests check that
 * values are read from the model and that a rule button runs its rule. They also check that with
 * Done an edit is written at once while with OK/Cancel it waits for OK, and that a size the user
 * drags to is used when the form is built again.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder;
using DevExpress.XtraEditors;
using Xunit;

public class RuleFormTests
{
    /// <summary>
    /// Searches the whole control tree depth-first and returns the first match, or null when no
    /// control matches.
    /// </summary>
    private static T Find<T>(Control parent, System.Func<T, bool> match) where T : Control
    {
        foreach (Control child in parent.Controls)
        {
            if (child is T found && match(found))
                return found;
            var nested = Find(child, match);
            if (nested != null)
                return nested;
        }
        return null;
    }

    private static FormSpecification DoorForm(FormPredefinedButtonsEnum buttons)
    {
        var form = new FormSpecification("Door") { PredefinedButtons = buttons };
        form.Add(new TextParameterControlSpec { Name = "Finish", ParameterName = "Finish" });
        form.Add(new BooleanParameterControlSpec { Name = "Glazed", ParameterName = "Glazed", EditControlType = ControlType.CheckBox });
        // The rule button keeps its default behaviour. Its caption is its Name, which the tests
        // use to find it.
        form.Add(new iLogicRuleControlSpec { Name = "Update", RuleName = "UpdateDoor" });
        return form;
    }

    [Fact]
    public void AFormShowsTheModelAndWritesEditsBack()
    {
        var connector = new FakeInventorConnector();
        connector.Parameters["Finish"] = "Oak";
        connector.Parameters["Glazed"] = "False";

        using (var form = new DynamicForm(new FormImplementation(DoorForm(FormPredefinedButtonsEnum.Done)), new MemoryUiStorage(), connector, false))
        {
            form.Show();
            var finish = Find<TextEdit>(form, e => e.Tag is ParameterControl p && p.ParameterName == "Finish");
            Assert.Equal("Oak", finish.Text);
            // Glazed is the only check box bound to a parameter, and "False" in the model shows as
            // unchecked.
            var glazed = Find<CheckEdit>(form, e => e.Tag is ParameterControl);
            Assert.False(glazed.Checked);

            // With Done buttons, the check box change reaches the connector at once as the text
            // True.
            glazed.Checked = true;
            Assert.Equal("True", connector.Parameters["Glazed"]);

            // Clicking the button runs UpdateDoor exactly once through RunRule.
            Find<SimpleButton>(form, b => b.Text == "Update").PerformClick();
            Assert.Equal(new[] { "UpdateDoor" }, connector.RulesRun);
        }
    }

    [Fact]
    public void WithOkAndCancelEditsWaitForOk()
    {
        var connector = new FakeInventorConnector();
        connector.Parameters["Finish"] = "Oak";
        connector.Parameters["Glazed"] = "False";

        using (var form = new DynamicForm(new FormImplementation(DoorForm(FormPredefinedButtonsEnum.OkCancel)), new MemoryUiStorage(), connector, false))
        {
            form.Show();
            Find<CheckEdit>(form, e => e.Tag is ParameterControl).Checked = true;
            // With OK and Cancel, the model still holds False after the edit.
            Assert.Equal("False", connector.Parameters["Glazed"]);

            // OK writes the pending edit and sets the result the caller receives.
            Find<SimpleButton>(form, b => b.Text == "OK").PerformClick();

            Assert.Equal("True", connector.Parameters["Glazed"]);
            Assert.Equal(Autodesk.iLogic.Interfaces.FormResult.iLOK, form.ReturnValue.Result);
        }
    }

    private sealed class UserResizedForm : DynamicForm
    {
        public UserResizedForm(FormSpecification spec, UiStorage storage, InventorConnector connector)
            : base(new FormImplementation(spec), storage, connector, false)
        {
        }

        /// <summary>
        /// Wraps the size change in the begin and end resize hooks, as a drag by the user would.
        /// </summary>
        public void DragTo(System.Drawing.Size size)
        {
            OnResizeBegin(System.EventArgs.Empty);
            Size = size;
            OnResizeEnd(System.EventArgs.Empty);
        }
    }

    [Fact]
    public void AFormReopensAtTheSizeTheUserLeftIt()
    {
        // The connector turns on position and size saving for this test.
        var connector = new FakeInventorConnector { EnablePositionAndSizeSaving = true };
        connector.Parameters["Finish"] = "Oak";
        connector.Parameters["Glazed"] = "False";
        var storage = new MemoryUiStorage();
        var spec = DoorForm(FormPredefinedButtonsEnum.Done);
        var size = new System.Drawing.Size(520, 410);

        using (var form = new UserResizedForm(spec, storage, connector))
        {
            form.Show();
            form.DragTo(size);
            form.Close();
        }
        // Closing the form stored a state with a valid size.
        Assert.True(storage.LoadFormState(spec).SizeIsValid);

        using (var reopened = new DynamicForm(new FormImplementation(spec), storage, connector, false))
        {
            // The saved size is already applied when the constructor returns, before Show is
            // called.
            Assert.Equal(size, reopened.Size);
        }
    }
}
