using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.DocumentSettings;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using CheckBox = System.Windows.Forms.CheckBox;
using RadioButton = System.Windows.Forms.RadioButton;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The document settings (the page of the document node and the body of the create-industry-model
    /// form): its registration, the unit rules and the job locking choice. The form's login fields
    /// validate through 054's WPF-based ValidationBaseProvider, which Mono cannot load, so creating a
    /// model through the form is followed in the code only.
    /// </summary>
    public class DocumentSettingsTests
    {
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        static DocumentSettingsTests()
        {
            if (Config.ProductInfo.CurrentlyRunning == Config.Product.Unknown)
                Config.ProductInfo.SetCurrentlyRunningProduct(Config.Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void TheShippedTbpGivesTheDocumentSettingsPageUnderTheNameTheAdministrationLooksFor()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Administrator.tbp")));
            var definition = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage, true).Single(d => d.ClassName == "DocumentSettingsAdminPageControl");

            // ApplicationAdministratorControl puts the page on the document node by this namespace and class.
            // (The page itself is not made here: its connected-users panel binds a list box with selection
            // mode none, which Mono's ListBox refuses.)
            Assert.Equal("Autodesk.Map.IM.Administrator.DocumentSettings", definition.Namespace);
            Assert.Equal("DocumentSettingsAdminPageControl", definition.ClassName);
            var type = definition.GetOrLoadAssembly().GetType(definition.Namespace + "." + definition.ClassName);
            Assert.Equal(typeof(DocumentSettingsAdminPageControl), type);
            Assert.True(typeof(Forms.Desktop.DocumentAdminPage).IsAssignableFrom(type));
        }

        [Fact]
        public void AreaFollowsTheLengthUnitAndConductanceTheResistanceUnit()
        {
            using (var control = new DocumentSettingsControl())
            {
                // the unit boxes as a new document gets them
                typeof(DocumentSettingsControl).GetMethod("InitUnitBoxes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { true });
                Assert.Equal(MeasuringUnit.Celsius, control.GetUnit(MeasuringUnitType.Temperature));

                // an area unit is set through the length unit whose area unit it is
                control.SetUnit(MeasuringUnitType.Area, MeasuringUnit.SquareFoot);
                Assert.Equal(MeasuringUnit.Foot, control.GetUnit(MeasuringUnitType.Length));
                Assert.Equal(MeasuringUnit.SquareFoot, control.GetUnit(MeasuringUnitType.Area));
                control.SetUnit(MeasuringUnitType.Length, MeasuringUnit.Meter);
                Assert.Equal(MeasuringUnit.SquareMeter, control.GetUnit(MeasuringUnitType.Area));

                // conductance is the reciprocal of the resistance unit and cannot be chosen itself
                control.SetUnit(MeasuringUnitType.Resistance, MeasuringUnit.Milliohm);
                Assert.Equal(MeasuringUnit.Millisiemens, control.GetUnit(MeasuringUnitType.Conductivity));
                control.SetUnit(MeasuringUnitType.Resistance, MeasuringUnit.Ohm);
                Assert.Equal(MeasuringUnit.Siemens, control.GetUnit(MeasuringUnitType.Conductivity));
                Assert.Throws<ArgumentOutOfRangeException>(() => control.SetUnit(MeasuringUnitType.Conductivity, MeasuringUnit.Siemens));

                // a unit of another type is not offered
                Assert.Throws<ArgumentOutOfRangeException>(() => control.SetUnit(MeasuringUnitType.Length, MeasuringUnit.Celsius));
            }
        }

        [Fact]
        public void TheJobLockingIsNoneUntilJobsAreEnabledThenTheChosenOne()
        {
            var sysFile = Data.DAL.SqLite.Tests.SqliteFile.CreateNew();
            using (var sysConnection = new Data.Sys.SysConnection(sysFile))
            using (var panel = new JobSettingsPanel())
            {
                // a new document: the create-industry-model form's settings initialise it with no document
                var application = new TestApplication();
                typeof(ApplicationImpl).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, sysConnection);
                panel.Init(application, null, false);
                var enableJobs = Field<CheckBox>(panel, "cbxEnableJobs");
                var optimistic = Field<RadioButton>(panel, "rbOptimisticLocking");
                var pessimistic = Field<RadioButton>(panel, "rbPessimisticLocking");

                enableJobs.Checked = false;
                optimistic.Checked = true;
                Assert.Equal(FeatureLockingType.NotJobEnabled, panel.FeatureLockingType);

                enableJobs.Checked = true;
                Assert.Equal(FeatureLockingType.OptimisticLocking, panel.FeatureLockingType);
                pessimistic.Checked = true;
                optimistic.Checked = false;
                Assert.Equal(FeatureLockingType.PessimisticLocking, panel.FeatureLockingType);
            }
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(sysFile.FileName);
        }
    }
}
