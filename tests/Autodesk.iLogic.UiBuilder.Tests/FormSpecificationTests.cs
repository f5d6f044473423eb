/*
 * Exercises the form description tree. SampleForm builds a small nested form that this class and
 * the naming, storage and store tests all use. The tests check that the tree survives a byte round
 * trip and that bad bytes give an empty form. They also check when a form pushes edits to the
 * model at once, what the launcher page looks like, and that edits made through the editor-side
 * element objects reach the spec.
 */
using System.Linq;
using Autodesk.iLogic.UiBuilder;
using Xunit;

public class FormSpecificationTests
{
    /// <summary>
    /// Other test classes reach into this tree by position. Items[0] is the Size group: its
    /// Items[0] is a row holding Width then Finish, and its Items[1] is the Note label. Items[1] is
    /// the Update rule button and Items[2] is the Hinges form button, so reordering the Add calls
    /// breaks those casts.
    /// </summary>
    internal static FormSpecification SampleForm()
    {
        var form = new FormSpecification("Door") { PredefinedButtons = FormPredefinedButtonsEnum.OkCancel };
        var group = new ControlGroupSpec { Name = "Size", EnablingParameterName = "Custom" };
        var row = new ControlRowSpec { Name = "Row 1" };
        row.Add(new NumericParameterControlSpec { Name = "Width", ParameterName = "Width", TrackBarProperties = new TrackBarProperties { MaximumValue = 50 } });
        row.Add(new TextParameterControlSpec { Name = "Finish", ParameterName = "Finish" });
        group.Add(row);
        group.Add(new LabelSpec { Name = "Note", ParameterName = "Note" });
        form.Add(group);
        form.Add(new iLogicRuleControlSpec { Name = "Update", RuleName = "Rule0", RuleButtonBehavior = RuleButtonBehavior.ApplyValuesAndRunRule });
        form.Add(new FormButtonControlSpec { Name = "Hinges" });
        return form;
    }

    [Fact]
    public void FormTreeRoundTripsThroughItsStoredBytes()
    {
        var form = SampleForm();

        // The restored form keeps the Guid of the saved one, and each nested item comes back as
        // its own concrete type.
        var restored = UiElementSpec.RestoreFromByteArray<FormSpecification>(form.SaveToByteArray());

        Assert.Equal("Door", restored.Name);
        Assert.Equal(form.Guid, restored.Guid);
        Assert.Equal(FormPredefinedButtonsEnum.OkCancel, restored.PredefinedButtons);
        var group = Assert.IsType<ControlGroupSpec>(restored.Items[0]);
        Assert.Equal("Custom", group.EnablingParameterName);
        var row = Assert.IsType<ControlRowSpec>(group.Items[0]);
        var width = Assert.IsType<NumericParameterControlSpec>(row.Items[0]);
        Assert.Equal(50, width.TrackBarProperties.MaximumValue);
        Assert.IsType<TextParameterControlSpec>(row.Items[1]);
        Assert.Equal("Note", Assert.IsType<LabelSpec>(group.Items[1]).ParameterName);
        Assert.Equal(RuleButtonBehavior.ApplyValuesAndRunRule, Assert.IsType<iLogicRuleControlSpec>(restored.Items[1]).RuleButtonBehavior);
        Assert.IsType<FormButtonControlSpec>(restored.Items[2]);
    }

    [Fact]
    public void MalformedBytesGiveAnEmptyForm()
    {
        // Bytes that hold no stored form yield a form with a null name and no items instead of an
        // exception.
        var restored = UiElementSpec.RestoreFromByteArray<FormSpecification>(new byte[] { 1, 2, 3 });
        Assert.Null(restored.Name);
        Assert.Equal(0, restored.ItemCount);
    }

    [Theory]
    [InlineData(FormPredefinedButtonsEnum.Done, RuleButtonBehavior.RunRule, true)]
    [InlineData(FormPredefinedButtonsEnum.OkCancel, RuleButtonBehavior.RunRule, false)]
    [InlineData(FormPredefinedButtonsEnum.OkCancelApply, RuleButtonBehavior.RunRule, false)]
    [InlineData(FormPredefinedButtonsEnum.Done, RuleButtonBehavior.ApplyValuesCloseAndRunRule, false)]
    public void ValuesReachTheModelAtOnceOnlyWithoutOkOrApply(FormPredefinedButtonsEnum buttons, RuleButtonBehavior behavior, bool immediately)
    {
        // The rule button sits inside a group, yet its behaviour still changes the result, so
        // nested items are examined.
        var form = new FormSpecification("F") { PredefinedButtons = buttons };
        var group = new ControlGroupSpec();
        group.Add(new iLogicRuleControlSpec { RuleName = "R", RuleButtonBehavior = behavior });
        form.Add(group);

        // True only for Done with a plain RunRule button. OK/Cancel, OK/Cancel/Apply, or a button
        // that applies values and closes each make it false, and FormImplementation gives the same
        // answer.
        Assert.Equal(immediately, form.ChangesModelImmediately);
        Assert.Equal(immediately, new FormImplementation(form).ChangesModelImmediately);
    }

    [Fact]
    public void TheLauncherPageHasNoButtonsAndNoCustomization()
    {
        // A form named LauncherUiName is treated as the launcher page, with no predefined buttons
        // and customization turned off.
        var launcher = new FormSpecification(FormSpecification.LauncherUiName);
        Assert.True(launcher.IsLauncherPage);
        Assert.False(launcher.AllowCustomization);
        Assert.Equal(FormPredefinedButtonsEnum.None, launcher.PredefinedButtons);

        // The copy reports Done even though SampleForm sets OkCancel. Taking any other name makes
        // it an ordinary page.
        var copy = new FormSpecification("Copy", SampleForm());
        Assert.False(copy.IsLauncherPage);
        Assert.Equal(FormPredefinedButtonsEnum.Done, copy.PredefinedButtons);
    }

    [Fact]
    public void ElementsWrapTheSpecTreeForTheEditor()
    {
        var form = SampleForm();
        var implementation = new FormImplementation(form);

        var group = Assert.IsType<ControlGroup>(implementation.Items[0]);
        var row = Assert.IsType<ControlRow>(group.Items[0]);
        Assert.IsType<NumericParameterControl>(row.Items[0]);
        Assert.IsType<iLogicRuleControl>(implementation.Items[1]);
        // Width and Finish share the one row, so the largest row holds two elements.
        Assert.Equal(2, form.GetMaximumElementCountInAnyRow());

        // Editing through an element changes the stored spec.
        ((NumericParameterControl)row.Items[0]).ParameterName = "Height";
        Assert.Equal("Height", ((ParameterControlSpec)((ControlRowSpec)((ControlGroupSpec)form.Items[0]).Items[0]).Items[0]).ParameterName);
    }

    [Fact]
    public void AFontSetOnAnElementsFontDescriptionReachesTheStoredSpec()
    {
        var form = SampleForm();
        FontDescription font = ((ControlGroup)new FormImplementation(form).Items[0]).Font;

        // A whole Font assigned through the element's FontDescription must land in the group
        // spec's own description, checked here by its size and bold flag.
        font.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 14f, System.Drawing.FontStyle.Bold);

        var stored = ((ControlGroupSpec)form.Items[0]).Font;
        Assert.Equal(14f, stored.Size);
        Assert.True(stored.Bold);
    }
}
