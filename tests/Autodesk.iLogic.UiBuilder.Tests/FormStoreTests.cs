/*
 * Drives the add-in's two real form stores end to end. The constructor activates the add-in
 * against a test host, then each test asks UiStorageFactory for a storage, saves the sample form
 * and reads it back. The document store is checked for one attribute set per form, for Guid
 * assignment and for renames. The project store, rooted in a temporary folder, is checked for
 * forms and customization, and for customization being dropped once the form disallows it. Dispose
 * deactivates the add-in and removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core.Tests;
using Autodesk.iLogic.Core.UiBuilderStorage;
using Autodesk.iLogic.UiBuilder;
using Inventor;
using Xunit;

/// <summary>
/// The forms' two stores, as the add-in's storage factory makes them: inside a document (one
/// attribute set a form) and in the active project's folder (one file a form).
/// </summary>
public class FormStoreTests : IDisposable
{
    private readonly ApplicationAddInServer _addIn;
    private readonly string _projectFolder = Path.Combine(Path.GetTempPath(), "forms-" + Guid.NewGuid().ToString("N"));

    public FormStoreTests()
    {
        // xUnit builds a new instance for each test, so every test gets a freshly activated add-in
        // and its own folder name.
        Inventor.Application app = Host.NewDesktopApplication(new HostEvents());
        // The site answers only its Application getter. Any other member throws
        // NotSupportedException, so an unexpected call surfaces at once.
        var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
            name == "get_Application" ? app : throw new NotSupportedException(name));
        // The add-in type is loaded by name and created through reflection. The true argument
        // makes Type.GetType throw if the type cannot be found.
        _addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
        _addIn.Activate(site, true);
    }

    public void Dispose()
    {
        _addIn.Deactivate();
        // Only the project test creates the folder, so it may not exist here.
        if (Directory.Exists(_projectFolder))
            Directory.Delete(_projectFolder, true);
    }

    [Fact]
    public void DocumentKeepsEachFormInItsOwnAttributeSet()
    {
        Document doc = Host.NewDocument("/parts/Door.ipt", DocumentTypeEnum.kPartDocumentObject);
        UiStorage storage = UiStorageFactory.GetDocumentStorage(doc);
        FormSpecification form = FormSpecificationTests.SampleForm();
        var label = (LabelSpec)((ControlGroupSpec)form.Items[0]).Items[1];
        // Clearing one nested Guid checks that saving gives a fresh Guid to an element that has
        // none.
        label.Guid = Guid.Empty;

        storage.SaveFormSpecification(form);

        Assert.NotEqual(Guid.Empty, label.Guid);
        Assert.Equal(new[] { "Door" }, storage.FormNames.ToArray());
        Assert.Equal("iLogicInternalUi_RG9vcg", doc.AttributeSets[1].Name);
        FormSpecification loaded = storage.LoadFormSpecification("Door");
        Assert.Equal(form.Guid, loaded.Guid);
        // The loaded copy keeps both the form's Guid and the Guid that saving gave the label.
        Assert.Equal(label.Guid, ((ControlGroupSpec)loaded.Items[0]).Items[1].Guid);

        // After the rename, only the new name is listed, the old one is gone, and the matching
        // Guid shows that the same form moved.
        storage.Rename("Door", "Front door");

        Assert.Equal(new[] { "Front door" }, storage.FormNames.ToArray());
        Assert.False(storage.FormSpecificationExists("Door"));
        Assert.Equal(form.Guid, storage.LoadFormSpecification("Front door").Guid);
    }

    [Fact]
    public void ProjectKeepsFormsAsFilesBesideTheirCustomization()
    {
        Directory.CreateDirectory(_projectFolder);
        // The storage finds its folder through the fake application's active project, whose design
        // data path is the temporary folder.
        UiStorage storage = UiStorageFactory.GetPerProjectStorage(ProjectApplication());
        FormSpecification form = FormSpecificationTests.SampleForm();

        storage.SaveFormSpecification(form);
        storage.SaveCustomization(form, new byte[] { 1, 2, 3 });

        Assert.True(storage.ContainsForms);
        Assert.Equal(new[] { "Door" }, storage.FormNames.ToArray());
        Assert.Equal(new byte[] { 1, 2, 3 }, storage.LoadCustomization(form));
        Assert.Equal(form.Guid, storage.LoadFormSpecification("Door").Guid);

        // Saving again with customization disallowed leaves LoadCustomization returning an empty
        // array.
        form.AllowCustomization = false;
        storage.SaveFormSpecification(form);

        Assert.Empty(storage.LoadCustomization(form));
        // With Door taken, the next free name adds a space and numbers from 1.
        Assert.Equal("Door 1", UiStorageCommon.GetAvailableName(storage.UsedNames(null), "Door", true));
    }

    /// <summary>
    /// Each fake answers only the one getter it is built for and throws NotSupportedException for
    /// anything else.
    /// </summary>
    private Inventor.Application ProjectApplication()
    {
        var project = HostObject.Create<DesignProject>((name, args) =>
            name == "get_DesignDataPath" ? _projectFolder : throw new NotSupportedException(name));
        var projects = HostObject.Create<DesignProjectManager>((name, args) =>
            name == "get_ActiveDesignProject" ? project : throw new NotSupportedException(name));
        var version = HostObject.Create<SoftwareVersion>((name, args) =>
            name == "get_DisplayVersion" ? "2027.1" : throw new NotSupportedException(name));
        return HostObject.Create<Inventor.Application>((name, args) =>
            name == "get_DesignProjectManager" ? projects : name == "get_SoftwareVersion" ? (object)version : throw new NotSupportedException(name));
    }
}
