/*
 * Checks that edit views made from UI specifications show their properties to a property grid with
 * display names and categories. Setting a value as text through a view is expected to change the
 * specification it was made from.
 */
using System.ComponentModel;
using System.Linq;
using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Xunit;

public class EditViewTests
{
    [Fact]
    public void TheEditorGridEditsTheStoredForm()
    {
        var form = FormSpecificationTests.SampleForm();
        var view = form.CreateEditView(new FakeInventorConnector(), null);

        // Properties are fetched through the view's type converter, the path a PropertyGrid takes.
        var properties = TypeDescriptor.GetConverter(view).GetProperties(null, view, null);
        var buttons = properties.Cast<PropertyDescriptor>().Single(p => p.Name == "PredefinedButtons");
        Assert.Equal("Predefined Buttons", buttons.DisplayName);
        Assert.Equal("Behavior", buttons.Category);
        Assert.Equal("OK Cancel", buttons.GetValue(view));

        // The text "OK Cancel Apply" is expected to become the OkCancelApply value on the form
        // itself.
        buttons.SetValue(view, "OK Cancel Apply");
        Assert.Equal(FormPredefinedButtonsEnum.OkCancelApply, form.PredefinedButtons);

        properties.Cast<PropertyDescriptor>().Single(p => p.Name == "Modal").SetValue(view, "True");
        Assert.True(form.Modal);
    }

    [Fact]
    public void AParameterControlTakesItsControlTypeByName()
    {
        var width = new NumericParameterControlSpec { Name = "Width", ParameterName = "Width" };
        var view = (NumericParameterControlSpecEditView)width.CreateEditView(new FakeInventorConnector(), null);

        // Control types are shown by display name: "Slider" maps to TrackBar. An unknown name
        // gives None rather than an error.
        Assert.Equal("Text Box", view.EditControlType);
        view.EditControlType = "Slider";
        Assert.Equal(ControlType.TrackBar, width.EditControlType);
        view.EditControlType = "no such control";
        Assert.Equal(ControlType.None, width.EditControlType);
    }
}
