/*
 * Checks how renames travel through a form and which names a form accepts. RenameParameter and
 * RenameRule rewrite every reference and report whether anything matched. RenameFormButtons
 * retargets buttons that open another form, and a name registry seeded from a form adds a suffix
 * to clashing names. NameValidator turns a proposed form name into an error message or an empty
 * string, and NameChangeCollection applies a chain of form renames to a storage.
 */
using System.Collections.Generic;
using Autodesk.iLogic.UiBuilder;
using Xunit;

public class FormNamingTests
{
    [Fact]
    public void RenamingAParameterFollowsItThroughTheForm()
    {
        var form = FormSpecificationTests.SampleForm();
        var group = (ControlGroupSpec)form.Items[0];
        var width = (ParameterControlSpec)((ControlRowSpec)group.Items[0]).Items[0];
        // Points the group's enabling parameter and the label at Width as well, so the one rename
        // has three references to change.
        group.EnablingParameterName = "Width";
        ((LabelSpec)group.Items[1]).ParameterName = "Width";

        Assert.True(form.RenameParameter("Width", "DoorWidth"));

        Assert.Equal("DoorWidth", width.ParameterName);
        Assert.Equal("DoorWidth", group.EnablingParameterName);
        Assert.Equal("DoorWidth", ((LabelSpec)group.Items[1]).ParameterName);
        // Nothing named Width remains, so a repeated rename matches nothing and returns false.
        Assert.False(form.RenameParameter("Width", "Other"));
    }

    [Fact]
    public void RenamingARuleChangesOnlyItsButtons()
    {
        var form = FormSpecificationTests.SampleForm();
        Assert.True(form.RenameRule("Rule0", "Rebuild"));
        Assert.Equal("Rebuild", ((iLogicRuleControlSpec)form.Items[1]).RuleName);
        Assert.False(form.RenameRule("Rule0", "Again"));
    }

    [Fact]
    public void FormButtonsFollowARenamedForm()
    {
        var form = FormSpecificationTests.SampleForm();
        // The sample's one form button is named Hinges. After the change, GetFormButtonNames lists
        // only the new name.
        form.RenameFormButtons(new NameChange("Hinges", "Hinge Set"));

        var names = new List<string>();
        form.GetFormButtonNames(null, names);
        Assert.Equal(new[] { "Hinge Set" }, names);
    }

    [Fact]
    public void NewItemNamesAvoidEveryNameInTheForm()
    {
        var registry = new ItemNameRegistry();
        FormSpecificationTests.SampleForm().InitializeRegistryNames(registry);

        // Width is already in the form, so the registry appends _1. Depth is not, so it comes back
        // unchanged.
        Assert.Equal("Width_1", registry.UniqueName("Width"));
        Assert.Equal("Depth", registry.UniqueName("Depth"));
    }

    [Theory]
    [InlineData("Door", "Door Panel", "")]
    [InlineData("Door", "  ", "The label cannot be blank.")]
    [InlineData("Door", "Door/Panel", "The form name contains characters that are not allowed.")]
    [InlineData("Door", "Door", "The name \"Door\" is already used by another form.")]
    [InlineData("Door", "iLogicBrowserUiFormSpecification", "The name \"iLogicBrowserUiFormSpecification\" is reserved.")]
    [InlineData("Door", "Panel.STATE", "A form name cannot end with \".state\".")]
    [InlineData("Door", "Panel.customize", "A form name cannot end with \".customize\".")]
    public void FormNamesMustBeUsableAsFileNames(string usedName, string name, string error)
    {
        // An empty string means the name is accepted. The Panel.STATE case shows that the suffix
        // check ignores case.
        Assert.Equal(error, new NameValidator().ValidateFormName(name, new List<string> { usedName }));
    }

    [Fact]
    public void SwappingTheNamesOfTwoFormsKeepsBothForms()
    {
        var storage = new MemoryUiStorage();
        storage.SaveFormSpecification(new FormSpecification("Door"));
        storage.SaveFormSpecification(new FormSpecification("Window"));
        // Door and Window trade names through the temporary name Spare. The changes are ordered so
        // that each new name is free by the time it is applied.
        var changes = new NameChangeCollection();
        changes.AddNameChange(new NameChange("Door", "Spare"));
        changes.AddNameChange(new NameChange("Window", "Door"));
        changes.AddNameChange(new NameChange("Spare", "Window"));

        changes.ChangeFormNames(storage);

        // Two keys means Spare is gone. The bytes first saved as Door now load under Window and
        // the other way round, and each still carries the Name it was saved with.
        Assert.Equal(2, storage.FormNames.Count);
        Assert.Equal("Window", storage.LoadFormSpecification("Door").Name);
        Assert.Equal("Door", storage.LoadFormSpecification("Window").Name);
    }
}
