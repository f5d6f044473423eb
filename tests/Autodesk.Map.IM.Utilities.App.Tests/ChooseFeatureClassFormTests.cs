/*
 * Tests ChooseFeatureClassForm against a fresh SQLite database for each test. The constructor
 * creates minimal TB_DICTIONARY and TB_TOPIC tables by hand. It inserts one topic and three point
 * classes, then uses reflection to put new FeatureClasses and Topics collections into private
 * fields of the connection. CreateForm offers two of the three classes on a document built through
 * a non-public constructor. The tests call Choose directly instead of showing the window, then
 * read DialogResult and SelectedFeatureClass. Dispose closes the connection, clears the SQLite
 * pools and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Document = Autodesk.Map.IM.Forms.Document;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Utilities.App.Forms;
using Xunit;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Autodesk.Map.IM.Utilities.App.Tests
{
    /// <summary>
    /// The feature class chooser that the split-line, insert-attribute and generalization steps open:
    /// the caller's default is offered, OK hands back the chosen class, anything else none.
    /// </summary>
    public class ChooseFeatureClassFormTests : IDisposable
    {
        /// <summary>
        /// An application whose LogOutSysConnection does nothing; it only supplies the Documents
        /// collection that CreateDocument passes on.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own database
        /// file and connection.
        /// </summary>
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ChooseFeatureClassFormTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ChooseFeatureClassFormTests()
        {
            // The connection is opened before the schema is read and the tables are created.
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
            // the feature class dictionary with three point classes
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY uses F_CLASS_ID as its key instead of the default ID.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'WATER', 'Water')");
            // Ids are assigned in order: WA_VALVE 1, WA_HYDRANT 2, WA_PIPE 3. Each row is a point
            // class ('P') that is active, not read-only, has TABLE_DOES_NOT_EXIST set to 1, and
            // belongs to topic 1.
            int id = 1;
            foreach (var name in new[] { "VALVE", "HYDRANT", "PIPE" })
                Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (" + id++ + ", 'WA_" + name + "', '" + name + "', 'P', 1, 0, 1, 1)");
            // The collections are created only after the dictionary and topic rows exist.
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_topics", typeof(Topics));
        }

        /// <summary>
        /// Builds the given type through its constructor that takes the connection (public or not)
        /// and stores it in the private field of that name. If the field name does not match,
        /// GetField returns null and SetValue throws.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Adds the key column first, then text columns as Varchar2 and number columns as Number.
        /// The key is the primary key, in a constraint named after the table plus "_PK".
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            // The command is disposed after it runs.
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            // The connection is disposed before the pools are cleared and the file is deleted, so
            // nothing still holds the file.
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        private static Document CreateDocument()
        {
            // DocumentImplementation has no public constructor, so it is created through
            // reflection and given the Documents collection of a new TestApplication.
            return (Document)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
        }

        private ChooseFeatureClassForm CreateForm(out FeatureClass valve, out FeatureClass hydrant)
        {
            // Both classes are looked up by name in the collection set up in the constructor.
            // WA_PIPE is left out of the offer so it can be used as an unlisted default.
            valve = connection.FeatureClasses["WA_VALVE"];
            hydrant = connection.FeatureClasses["WA_HYDRANT"];
            return new ChooseFeatureClassForm(CreateDocument(), new[] { valve, hydrant })
            {
                Title = "Split line",
                Instruction = "Choose the class of the split point",
            };
        }

        [Fact]
        public void OkHandsBackTheDefaultClass()
        {
            var form = CreateForm(out _, out FeatureClass hydrant);
            form.DefaultFeatureClass = hydrant;
            // Title is shown as the window's text.
            Assert.Equal("Split line", form.Desktop.Text);

            // what the OK button (the form's accept button) does; the window is not shown, as under Mono
            // showing a window of the forms framework crashes the test host
            form.Choose(DialogResult.OK);

            // Choose sets the DialogResult it is given.
            Assert.Equal(DialogResult.OK, form.DialogResult);
            // OK returns the class that was set as the default.
            Assert.Same(hydrant, form.SelectedFeatureClass);
        }

        [Fact]
        public void CancelAndAnUnlistedDefaultLeaveNoClassChosen()
        {
            var form = CreateForm(out FeatureClass valve, out _);
            // a class that is not offered is ignored: the first one stays selected
            form.DefaultFeatureClass = connection.FeatureClasses["WA_PIPE"];
            // Reading the default back gives WA_VALVE, the first class offered, not the unlisted
            // WA_PIPE.
            Assert.Same(valve, form.DefaultFeatureClass);

            form.Choose(DialogResult.Cancel);

            Assert.Equal(DialogResult.Cancel, form.DialogResult);
            // After Cancel no class is returned, even though one was selected.
            Assert.Null(form.SelectedFeatureClass);
        }
    }
}
