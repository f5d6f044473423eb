using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The data model page: the administration finds it among the document pages of the shipped tbp. On its first
    /// activation it creates the data model editor (MainForm), whose LRS panel is an ElementHost: Mono has no
    /// WindowsFormsIntegration, so MainForm's type does not load here and the editor is followed in the code only.
    /// Tested here are the unit and geometry settings that its column and feature class forms rest on.
    /// </summary>
    public class DataModelPageTests
    {
        static DataModelPageTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void TheShippedTbpGivesTheDataModelPageToTheDocumentAdministration()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Administrator.tbp")));

            // ApplicationAdministratorControl adds a node under the document for each DocumentAdminPage entry.
            var definition = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage, true).Single(d => d.ClassName == "DocumentAdminPageControl");
            var type = definition.GetOrLoadAssembly().GetType(definition.Namespace + "." + definition.ClassName);
            Assert.Equal(typeof(DocumentAdminPageControl), type);
            Assert.True(typeof(Forms.Desktop.DocumentAdminPage).IsAssignableFrom(type));
        }

        [Fact]
        public void AColumnsUnitIsChosenAmongTheUnitsOfItsQuantityAndASystemAttributeKeepsIt()
        {
            using (var control = new UnitSettingsControl())
            {
                // as EditColumnForm sets it up for a length attribute in feet
                control.AttributeUnitType = MeasuringUnitType.Length;
                control.AttributeUnit = MeasuringUnit.Foot;
                control.InitializeUnitSelection();
                var units = Combo(control, "cbxUnit");
                Assert.Equal(MeasuringUnit.Foot, control.AttributeUnit);
                Assert.Contains(MeasuringUnit.Meter, units.Items.Cast<MeasuringUnit>());
                Assert.DoesNotContain(MeasuringUnit.SquareMeter, units.Items.Cast<MeasuringUnit>());
                Assert.True(units.Enabled);

                // another quantity offers only its own units, and the unit follows
                Combo(control, "cbxUnitType").SelectedItem = MeasuringUnitType.Area;
                Assert.Equal(MeasuringUnitType.Area, control.AttributeUnitType);
                Assert.Equal(MeasuringUnitType.Area, UnitDefinitions.UnitDef(control.AttributeUnit).UnitType);

                // a type without units (CreateColumnForm's Date, Double) clears the unit
                control.Disable();
                Assert.Equal(MeasuringUnit.Unknown, control.AttributeUnit);
            }

            using (var control = new UnitSettingsControl { IsSystemAttribute = true, AttributeUnitType = MeasuringUnitType.Length, AttributeUnit = MeasuringUnit.Meter })
            {
                control.InitializeUnitSelection();
                Assert.False(Combo(control, "cbxUnit").Enabled);
                Assert.False(Combo(control, "cbxUnitType").Enabled);
            }
        }

        [Fact]
        public void TheGeometrySettingsAcceptOnlyNumbersAndOfferTheDefaultsOfANewClass()
        {
            using (var control = new GeometrySettingsControl())
            using (var errors = new System.Windows.Forms.ErrorProvider())
            {
                // a new class starts with the connection defaults, in 2D
                Assert.True(control.ValidateUserInput(errors));
                Assert.Equal(2, control.Dimensions);
                Assert.Equal(TBConnection.CONST_DefaultTolerance, control.Tolerance);
                Assert.Equal(FeatureClass.DefaultSpatialMask, control.SpatialMask);
                Assert.Equal(TBConnection.CONST_DefaultMaxX, control.MaxX);

                // DimensionSettings 1 is 3D (FeatureClassForm passes 1 for a three-dimensional default)
                control.DimensionSettings = 1;
                Assert.Equal(3, control.Dimensions);

                // a field that is no number fails the check and is marked
                var tolerance = control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => c.Controls.Cast<System.Windows.Forms.Control>())
                    .OfType<System.Windows.Forms.TextBox>().First(t => t.Text == FeatureClass.DefaultSpatialMask).Parent.Controls
                    .OfType<System.Windows.Forms.TextBox>().Last();
                tolerance.Text = "abc";
                Assert.False(control.ValidateUserInput(errors));
                Assert.NotEqual(string.Empty, errors.GetError(tolerance));
            }
        }

        private static System.Windows.Forms.ComboBox Combo(System.Windows.Forms.Control control, string name)
        {
            return (System.Windows.Forms.ComboBox)control.Controls[name];
        }
    }
}
