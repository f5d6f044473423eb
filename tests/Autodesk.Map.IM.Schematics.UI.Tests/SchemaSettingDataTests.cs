/*
 * Checks that each schema-setting data object the build-schematic workflow uses is turned by
 * WorkflowUserControlFactory into the right desktop editor, and that the editor starts from the
 * setting's stored value. The static constructor prepares the process once. It sets a running
 * product if none is set, writes a temporary database tbp that registers ClosedFactory, and puts
 * that folder in TbpFile's search list ahead of the test output folder. NewSupport builds a
 * WorkflowSupport on a document created through its non-public constructor, with its connection
 * field set by reflection. Each test disposes the control it created.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.FeatureRules.Tests;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.UI.Forms;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Xunit;
using DLSchemaSetting = Autodesk.Map.IM.Data.Doc.Schematics.SchemaSetting;

namespace Autodesk.Map.IM.Schematics.UI.Tests
{
    /// <summary>
    /// The setting editors the build-schematic workflow shows for a schema's settings: the workflow factory
    /// builds 084's desktop panel for each, filled from the setting, and a number setting is complete only
    /// with a number.
    /// </summary>
    public class SchemaSettingDataTests
    {
        /// <summary>
        /// Stub application whose log-out override is empty, so no system-connection log-out runs
        /// for it.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Runs once before the first test, so the product and the tbp search folders are in place
        /// before NewSupport creates any objects.
        /// </summary>
        static SchemaSettingDataTests()
        {
            // The product is set only when none is known, so one already chosen elsewhere in the
            // same process is kept.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // A GUID-named folder keeps this run's db.tbp apart from other runs.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // The generated tbp registers ClosedFactory as the Type_Database plug-in, using this
            // test assembly's location, namespace and class name.
            File.WriteAllText(Path.Combine(dir.FullName, "db.tbp"), string.Format(
                "<PlugIn><F Type='Type_Database' Assembly='{0}' Namespace='{1}' Class='{2}' /></PlugIn>",
                typeof(ClosedFactory).Assembly.Location, typeof(ClosedFactory).Namespace, nameof(ClosedFactory)));
            // The temporary folder is listed before the test output folder.
            TbpFile.DefaultDirectories = new[] { dir, new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// Builds the workflow support that each setting-data object needs, for the workflow named
        /// Schematics.
        /// </summary>
        private static WorkflowSupport NewSupport()
        {
            // One ClosedIdentifier for a SQLite file name feeds both the TBConnection and its
            // SysConnection.
            var identifier = new ClosedIdentifier { FileName = "schematics.sqlite" };
            var connection = new TBConnection(identifier, new SysConnection(identifier));
            // DocumentImplementation's constructor is non-public, so it is invoked by reflection
            // with the stub application's document collection.
            var document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            // The private mConnection field is set directly so the document carries the test
            // connection.
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);
            return new WorkflowSupport(document, "Schematics");
        }

        [Fact]
        public void ANumberSettingIsEditedInTheTextBoxAndCompleteOnlyWithANumber()
        {
            // An Int32 setting with stored value 5 under the Undef schema type.
            var setting = new Core.BusinessObjects.SchemaSetting(null, SchemaTypes.Undef,
                new DLSchemaSetting((int)SchemaTypes.Undef, "GRID", "Grid size", "5", typeof(int).FullName, null, "The grid"));
            var data = new SchemaSettingData(NewSupport(), setting.Key, setting);

            // The factory chooses the desktop control from the kind of data object passed in.
            var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);

            Assert.IsType<TextBoxControlDesktop>(control);
            Assert.Equal("Grid size", data.Title);
            Assert.Equal("5", data.Content);
            // The inner text box is found by name, searching nested controls.
            var box = (System.Windows.Forms.TextBox)control.Controls.Find("textBoxValue", true)[0];
            // 1.5 does not parse as an integer, so the data must report itself incomplete; 7
            // parses and completes it.
            box.Text = "1.5";
            Assert.False(data.DataComplete);
            box.Text = "7";
            Assert.True(data.DataComplete);
            control.Dispose();
        }

        [Fact]
        public void ABooleanSettingIsOfferedAsOneCheckBoxFromItsValue()
        {
            // A Boolean setting stored as True, so its single offered item must be checked and
            // carry the setting's title.
            var setting = new Core.BusinessObjects.BoolSchemaSetting(null, SchemaTypes.Undef,
                new DLSchemaSetting((int)SchemaTypes.Undef, "LABELS", "Show labels", "True", typeof(bool).FullName, null, null));
            var data = new BoolSchemaSettingData(NewSupport(), setting.Key, setting);

            var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);

            Assert.IsType<CheckBoxControlDesktop>(control);
            var item = Assert.Single(data.AvailableItems);
            Assert.Equal("Show labels", item.Text);
            Assert.True(item.Checked);
            control.Dispose();
        }

        [Fact]
        public void AnEnumerationSettingIsChosenInTheComboBoxByItsMembersNumber()
        {
            // The enum's full name plus its assembly name, the form in which the setting's type
            // text is given here.
            string enumType = typeof(SchemaTypes).FullName + ", " + typeof(SchemaTypes).Assembly.GetName().Name;
            var setting = new Core.BusinessObjects.EnumSchemaSetting(null, SchemaTypes.Undef,
                new DLSchemaSetting((int)SchemaTypes.Undef, "KIND", "Kind", "Geoschematic", enumType, null, null));
            var data = new EnumSchemaSettingData(NewSupport(), setting.Key, setting);

            var control = (System.Windows.Forms.Control)WorkflowUserControlFactory.Create(data);

            Assert.IsType<ComboBoxControlDesktop>(control);
            // One combo entry per SchemaTypes member.
            Assert.Equal(Enum.GetValues(typeof(SchemaTypes)).Length, data.AvailableItems.Length);
            // Geoschematic is stored by name, yet the selected item's tag is the member's number
            // as text.
            Assert.Equal(((int)SchemaTypes.Geoschematic).ToString(), data.SelectedItem.Tag);
            control.Dispose();

            // A setting typed as string, not as an enum; building enum data from it is expected to
            // throw ArgumentException.
            var text = new Core.BusinessObjects.EnumSchemaSetting(null, SchemaTypes.Undef,
                new DLSchemaSetting((int)SchemaTypes.Undef, "NAME", "Name", "x", typeof(string).FullName, null, null));
            Assert.Throws<ArgumentException>(() => new EnumSchemaSettingData(NewSupport(), text.Key, text));
        }
    }
}
