using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Administrator.DocumentSettings;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The document settings offer the registered database types that the system database supports.
    /// </summary>
    public class DatabaseSelectionControlTests
    {
        static DatabaseSelectionControlTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void OnlyDatabaseTypesOfTheSystemDatabaseAreOfferedAndTheChoiceIsReported()
        {
            var sys = SqliteFile.CreateNew();
            using (var control = new DatabaseSelectionControl())
            {
                var selected = new List<ConnectionIdentifier>();
                control.DatabaseSelected += (sender, e) => selected.Add(e.ConnectionIdentifier);

                var offered = control.LoadDatabases(sys);

                Assert.NotEmpty(offered);
                Assert.All(offered, identifier => Assert.Equal(sys.DatabaseType, identifier.DatabaseType));
                Assert.Contains(offered, identifier => identifier is SqliteFile);
                Assert.Same(offered, control.LoadedDatabases);
                // the first one is chosen at once and reported
                Assert.Same(offered[0], control.ConnectionIdentifier);
                Assert.Same(offered[0], selected.Single());

                // a second load offers the same list again, and only once, and reports its choice anew
                Assert.Equal(offered.Count, control.LoadDatabases(sys).Count);
                var combo = (System.Windows.Forms.ComboBox)typeof(DatabaseSelectionControl).GetField("cmbDatabases", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(control);
                Assert.Equal(offered.Count, combo.Items.Count);
                Assert.Equal(2, selected.Count);
            }
        }
    }
}
