/*
 * Builds, for each test, an SQLite workspace and a system database that hold just enough for the
 * COGO forms. These are the dictionary, topic, attribute, info, data model code, settings and unit
 * tables, the four construction feature classes and two sequences. The constructor then fills the
 * connection's cached lists and assembles an active document by reflection from a test
 * application, the host map, map logic and settings. The form tests type values into private
 * matrix fields, then call UpdateMembersFromMatrix, CalculateAndDraw and UpdateMatrixFromMembers
 * in that order, and read the results back. Other tests load the construction tbp and check its
 * option pages and toolbar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Construct.Tests
{
    /// <summary>
    /// The COGO forms on a document of an SQLite workspace that carries the construction feature classes:
    /// what is typed into a form's matrix is computed, drawn into the construction classes and shown back.
    /// </summary>
    public class CogoFormsTests : IDisposable
    {
        /// <summary>
        /// An application whose settings are the workspace settings set by the test constructor,
        /// with a fixed user id and a log-out that does nothing.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            /// <summary>
            /// Public so that the test constructor can set it after the application has been
            /// created.
            /// </summary>
            public Settings.Database AppSettings;
            public override Settings.Database Settings => AppSettings;
            public override string UserId => "user";

            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>The drawing of the CAD host, which implements nothing the form asks for.</summary>
        private sealed class HostMap : Map.MapInterface
        {
            /// <summary>
            /// The host map reports no implemented members; the toolbar test below relies on that,
            /// as the plug-in then adds only its report button.
            /// </summary>
            public override ImplementedMask ImplementedMembers => ImplementedMask.None;
            public override string DisplayName => "drawing";
            public override bool CanWrite => false;
        }

        // the matrix keys of IntersectionFormWithMatrix: rows point 1..4 and intersection 1, columns easting/northing
        private const int Element1 = 1, Point1 = 2, Point2 = 3, Element2 = 4, Point3 = 5, Point4 = 6, Intersection1 = 7, Intersection2 = 8,
            Easting = 102, Northing = 103, Radius = 106;

        /// <summary>
        /// A new pair of SQLite files for every test; Dispose deletes them through FileName.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;
        /// <summary>
        /// Kept so that the option page tests can read back what the page stored.
        /// </summary>
        private readonly Settings.Database appSettings;

        /// <summary>
        /// Runs once for the class. The product is set only while it is still unknown, because a
        /// second SetCurrentlyRunningProduct throws.
        /// </summary>
        static CogoFormsTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            // The tbp files and the plug-ins they name are looked up in the test output folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public CogoFormsTests()
        {
            sysConnection = new SysConnection(sysFile);
            // The workspace connection is bound to the system connection and opened before its
            // schema is read and changed.
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed on F_CLASS_ID instead of the default ID column.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            // Topic 1 holds every construction class inserted below.
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'CONSTRUCT', 'Construct')");
            // the construction classes the form draws its elements and results into
            ConstructTable(schema, "CONSTRUCT", false, new string[0], new string[0]);
            ConstructTable(schema, "CONSTRUCT_LINES", true, new[] { "DESCRIPTION" }, new[] { "FID_PARENT" });
            ConstructTable(schema, "CONSTRUCT_POINTS", true, new[] { "DESCRIPTION" }, new[] { "FID_PARENT" });
            ConstructTable(schema, "CONSTRUCT_MARKERS", true, new string[0], new[] { "FID_PARENT", "ORIENTATION" });
            // Feature class ids follow the array order thanks to the post-increment: CONSTRUCT
            // gets 1, CONSTRUCT_LINES 2, CONSTRUCT_POINTS 3 and CONSTRUCT_MARKERS 4. Each gets
            // topic 1, tolerance 0.001 and dimension 2.
            int id = 1;
            foreach (var fc in new[] { ("CONSTRUCT", "T"), ("CONSTRUCT_LINES", "L"), ("CONSTRUCT_POINTS", "P"), ("CONSTRUCT_MARKERS", "P") })
                Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, TOLERANCE, DIMENSION) values ("
                    + id++ + ", '" + fc.Item1 + "', '" + fc.Item1 + "', '" + fc.Item2 + "', 1, 0, 0, 1, 0.001, 2)");
            // the COGO data model is installed: the plug-in shows its toolbar
            Table(schema, "TB_DATAMODELCODE", new[] { "DATA_MODEL_CODE" }, new string[0]);
            // The row holds the plug-in's own data model code, which the toolbar test depends on.
            Execute("insert into TB_DATAMODELCODE (ID, DATA_MODEL_CODE) values (1, '" + DataModel.CogoUpdatePlugIn.DMCode + "')");
            // The cached lists are created here, after their tables and rows exist, and replace
            // the connection's own fields.
            SetConnection("_dmCodes", typeof(DMCodes));
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_topics", typeof(Topics));
            // The settings table has a numeric key and text columns for key, theme, value, machine
            // and user.
            var settingsId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var columns = new List<IAttribute> { settingsId };
            columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { settingsId }, null);
            // Both sequences start at 1.
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_UFID_S", 1);

            // the document's units: metres and degrees
            var unitId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var unitColumns = new List<IAttribute> { unitId };
            unitColumns.AddRange(new[] { "NAME", "CAPTION" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
            unitColumns.AddRange(new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable("TB_UNIT_TYPE", unitColumns, "TB_UNIT_TYPE_PK", new[] { unitId }, null);
            // One row per unit type, each naming its major unit: length in metres and angle in
            // counter-clockwise degrees, stored as enum values.
            foreach (var unit in new[] { ((long)Data.UnitSupport.MeasuringUnitType.Length, "LENGTH", (long)Data.UnitSupport.MeasuringUnit.Meter),
                ((long)Data.UnitSupport.MeasuringUnitType.Angle, "ANGLE", (long)Data.UnitSupport.MeasuringUnit.DegreeCounterClockwise) })
            {
                // Named parameters carry the long values and the name into the insert; ID is the
                // unit type itself.
                using (var command = new Command("insert into TB_UNIT_TYPE (ID, NAME, ID_MAJOR_UNIT) values (:id, :name, :unit)", connection))
                {
                    command.Parameters.Add("id", unit.Item1);
                    command.Parameters.Add("name", unit.Item2);
                    command.Parameters.Add("unit", unit.Item3);
                    command.ExecuteNonQuery();
                }
            }
            SetConnection("_unitTypes", typeof(UnitTypes));
            SetConnection("_settingList", typeof(Data.Doc.TbSettingList));
            var application = new TestApplication();
            // A single settings object serves the application, the document and the assertions of
            // the option page tests.
            var settings = new Settings.Database((Data.Provider.Connection)connection, "user");
            application.AppSettings = settings;
            appSettings = settings;
            // The private map interface of the application becomes the host map.
            typeof(ApplicationImpl).GetField("mMapInterfaceInstance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, new HostMap());
            // the desktop (command line arguments, activation) without its window channel, which needs Windows
            typeof(ApplicationImpl).GetField("mDesktop", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(application, System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(ApplicationDesktop)));
            // The document's constructor is not public; its argument is the application's document
            // collection.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            Set("mConnection", connection);
            // the active document, whose connection the arc intersection reads its dimension settings from
            typeof(DocumentsImplementation).GetField("mActiveDocument", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application.Documents, document);
            // Map logic created with a null first argument on this connection; the free standpoint
            // save test later replaces it by a wrapper.
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            // The document gets the same settings object that the application uses.
            Set("mSettings", settings);
        }

        /// <summary>
        /// Creates the list type through its connection constructor, public or not, and stores it
        /// in the named private field of TBConnection. A misspelt field name makes GetField return
        /// null, and the SetValue call then throws a NullReferenceException.
        /// </summary>
        private void SetConnection(string field, Type type)
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Writes a private field of the document; as with SetConnection, a wrong name fails with a
        /// NullReferenceException.
        /// </summary>
        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// Each table gets a numeric key column named key (ID by default) as its primary key, named
        /// after the table with _PK. The text columns follow, then the number columns.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Like Table, but keyed on FID, with a geometry column GEOM put right after the key when
        /// geometry is true.
        /// </summary>
        private static void ConstructTable(ISchemaInfo schema, string name, bool geometry, string[] textColumns, string[] numberColumns)
        {
            var fid = schema.CreateAttribute("FID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { fid };
            if (geometry)
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { fid }, null);
        }

        /// <summary>
        /// Runs SQL without parameters; it is only used with the literals that the constructor
        /// builds.
        /// </summary>
        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// The connections are disposed before the files are deleted, the workspace first.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            // Pooled SQLite connections keep their files open, so the pools are cleared before
            // File.Delete.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Finds the private method by name and by the runtime types of the arguments. Values must
        /// therefore be passed as doubles, for example 5.0 and not 5: an int would look for an
        /// overload taking three ints, GetMethod would return null and Invoke would throw.
        /// </summary>
        private static object Call(MatrixForm form, string method, params object[] args)
        {
            return typeof(MatrixForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(form, args);
        }

        /// <summary>
        /// Writes easting and northing of one matrix row.
        /// </summary>
        private static void SetPoint(MatrixForm form, int row, double x, double y)
        {
            Call(form, "SetFieldDouble", row, Easting, x);
            Call(form, "SetFieldDouble", row, Northing, y);
        }

        [Fact]
        public void TheFormIntersectsTheTwoArcsTypedIntoItsMatrix()
        {
            var form = new IntersectionFormWithMatrix(document);
            // New resets the form to point intersections; the map offers no element to pick, so the
            // elements are typed into the matrix
            typeof(IntersectionFormWithMatrix).GetMethod("ClickNew", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null).Invoke(form, null);
            // element 1: the half circle from (0,0) to (10,0) of radius 5 (centre (5,0)); element 2: the one
            // from (0,0) to (0,10) (centre (0,5)); their circles meet in (0,0) and (5,5)
            SetPoint(form, Point1, 0, 0);
            SetPoint(form, Point2, 10, 0);
            // The radius goes on the element row, while the end points are on the point rows.
            Call(form, "SetFieldDouble", Element1, Radius, 5.0);
            SetPoint(form, Point3, 0, 0);
            SetPoint(form, Point4, 0, 10);
            Call(form, "SetFieldDouble", Element2, Radius, 5.0);

            // Typed fields are read into the form's members, computed and drawn, and the results
            // are written back to the matrix before they are read below.
            form.UpdateMembersFromMatrix();
            form.CalculateAndDraw();
            form.UpdateMatrixFromMembers();

            // two arcs give a pair of results, both shown
            var found = new[] { Intersection1, Intersection2 }
                .Select(row => (System.Math.Round((double)Call(form, "GetFieldDouble", row, Easting), 6), System.Math.Round((double)Call(form, "GetFieldDouble", row, Northing), 6)))
                .OrderBy(p => p.Item1).ToArray();
            // Both are on both circles: (5,5) lies 5 from (5,0) and from (0,5), and (0,0) does
            // too.
            Assert.Equal(new[] { (0.0, 0.0), (5.0, 5.0) }, found);
        }

        [Fact]
        public void TheArcIntersectionFormIntersectsTheTwoCirclesTypedIntoItsMatrix()
        {
            // the matrix keys of ArcIntersectionFormWithMatrix: rows centre 1, centre 2, intersection 1 and 2;
            // columns easting, northing, radius
            const int centre1 = 1, centre2 = 2, intersection1 = 4, intersection2 = 5, easting = 101, northing = 102, radius = 103;
            var form = new ArcIntersectionFormWithMatrix(document);
            // As in the test above, ClickNew resets the form before anything is typed.
            typeof(ArcIntersectionFormWithMatrix).GetMethod("ClickNew", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null).Invoke(form, null);
            // circles of radius 5 about (0,0) and (6,0) meet in (3,4) and (3,-4)
            Call(form, "SetFieldDouble", centre1, easting, 0.0);
            Call(form, "SetFieldDouble", centre1, northing, 0.0);
            Call(form, "SetFieldDouble", centre1, radius, 5.0);
            Call(form, "SetFieldDouble", centre2, easting, 6.0);
            Call(form, "SetFieldDouble", centre2, northing, 0.0);
            Call(form, "SetFieldDouble", centre2, radius, 5.0);

            form.UpdateMembersFromMatrix();
            form.CalculateAndDraw();
            form.UpdateMatrixFromMembers();

            var found = new[] { intersection1, intersection2 }
                .Select(row => (System.Math.Round((double)Call(form, "GetFieldDouble", row, easting), 6), System.Math.Round((double)Call(form, "GetFieldDouble", row, northing), 6)))
                .OrderBy(p => p.Item2).ToArray();
            Assert.Equal(new[] { (3.0, -4.0), (3.0, 4.0) }, found);
        }

        [Fact]
        public void TheCogoOptionPageFromTheTbpShowsTheDefaultsAndStoresTheSplitToleranceWhenLeft()
        {
            // The construction tbp is loaded from the test output folder.
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Construct.tbp")));
            // Exactly one application option page may be defined, and it must be a
            // CoGoOptionsForm; Single and IsType fail otherwise.
            var page = Assert.IsType<CoGoOptionsForm>(tbp.GetPlugInDefinitions(PlugInType.ApplicationOptionPage)
                .Select(d => new Forms.PlugIn(d).CreateInstance()).Single());
            using (page)
            {
                // the options dialog shows the pages of the active application
                Application.Activate(document.ApplicationObject);
                // The application page is initialised with the application object, not the
                // document.
                page.PlugInInit(document.ApplicationObject, nameof(CoGoOptionsForm), null);
                page.OnLoad(page, EventArgs.Empty);
                var tolerance = (TextBox)typeof(CoGoOptionsForm).GetField("textBoxSplitTolerance", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                // The default split tolerance is 0.01, written with ToString so that the expected
                // text follows the current culture's decimal separator.
                Assert.Equal(0.01.ToString(), tolerance.Text);

                tolerance.Text = 0.25.ToString();
                // A cancelled unload stores nothing: the setting still reads as the -1 fallback.
                page.OnUnload(page, new Forms.Events.CancelEventArgs { Cancel = true });
                Assert.Equal(-1.0, appSettings.ReadDouble("CoGoOptions", "Split tolerance", Settings.Dependency.AllUsers, -1.0));

                // A normal unload stores the edited value; the page is disposed only after this.
                page.OnUnload(page, new Forms.Events.CancelEventArgs());
            }
            // Read at the AllUsers level with a different fallback, so 0.25 can only come from the
            // store.
            Assert.Equal(0.25, appSettings.ReadDouble("CoGoOptions", "Split tolerance", Settings.Dependency.AllUsers, 0.01));
            // Leaving the page also stores the point insertion flag as "1".
            Assert.Equal("1", appSettings.ReadString("CoGoPointInsertionSettings", "Point insertion reliable", Settings.Dependency.AllUsers));
        }

        [Fact]
        public void TheRightAngleCourseFormFitsTheCourseBetweenTheStartAndTheKnownEndPoint()
        {
            // the matrix keys of RightAngleCourseForm: row point 1, section rows from 1001; columns easting, northing, distance
            const int point1 = 1, section1 = 1001, section2 = 1002, easting = 101, northing = 102, distance = 103;
            var form = new RightAngleCourseForm(document);
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // New starts with one section row (1001); the host map gives no start point, so it is typed in
            typeof(RightAngleCourseForm).GetMethod("ClickNew", flags, null, Type.EmptyTypes, null).Invoke(form, null);
            // Adds one section row, so the course has two legs.
            typeof(RightAngleCourseForm).GetMethod("AddRow", flags, null, new[] { typeof(int) }, null).Invoke(form, new object[] { 1 });
            Call(form, "SetFieldDouble", point1, easting, 0.0);
            Call(form, "SetFieldDouble", point1, northing, 0.0);
            // 10 along, then 5 at a right angle, ending in the known point (10,5): the course is turned
            // so that it ends there, its corner lies at (6,8)
            Call(form, "SetFieldDouble", section1, distance, 10.0);
            Call(form, "SetFieldDouble", section2, distance, 5.0);
            Call(form, "SetFieldDouble", section2, easting, 10.0);
            Call(form, "SetFieldDouble", section2, northing, 5.0);

            form.UpdateMembersFromMatrix();
            form.CalculateAndDraw();
            form.UpdateMatrixFromMembers();

            // The computed course is read from the private _lineString field of the form.
            var course = (Graphic.LineString)typeof(RightAngleCourseForm).GetField("_lineString", flags).GetValue(form);
            var vertices = Enumerable.Range(0, course.Count).Select(i => (System.Math.Round(course[i].X, 6), System.Math.Round(course[i].Y, 6))).ToArray();
            Assert.Equal(new[] { (0.0, 0.0), (6.0, 8.0), (10.0, 5.0) }, vertices);
        }

        [Fact]
        public void ANewCourseAfterAnEarlierOneTakesTheTypedDistancesInItsSectionRowsInOrder()
        {
            const int section1 = 1001, section2 = 1002, distance = 103;
            var form = new RightAngleCourseForm(document);
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var clickNew = typeof(RightAngleCourseForm).GetMethod("ClickNew", flags, null, Type.EmptyTypes, null);
            var addRow = typeof(RightAngleCourseForm).GetMethod("AddRow", flags, null, new[] { typeof(int) }, null);
            // a first course of two sections, then a new course, again of two sections
            clickNew.Invoke(form, null);
            addRow.Invoke(form, new object[] { 1 });
            clickNew.Invoke(form, null);
            addRow.Invoke(form, new object[] { 1 });
            // Only the distances are typed; no start point is needed to fill the section blocks.
            Call(form, "SetFieldDouble", section1, distance, 10.0);
            Call(form, "SetFieldDouble", section2, distance, 5.0);

            // Only the matrix is read into the members; nothing is computed or drawn here.
            form.UpdateMembersFromMatrix();

            // The private list of section blocks and their _distance fields are read by
            // reflection. Extra blocks left from the first course, or blocks in the wrong order,
            // fail the check.
            var blocks = ((System.Collections.IList)typeof(RightAngleCourseForm).GetField("_sectionBlocks", flags).GetValue(form)).Cast<object>();
            Assert.Equal(new[] { 10.0, 5.0 }, blocks.Select(b => (double)b.GetType().GetField("_distance", flags).GetValue(b)));
        }

        [Fact]
        public void TheFreeStandpointFormLocatesTheStationFromTheDistancesToKnownPoints()
        {
            // the matrix keys of FreeStandPointFormWithMatrix: row station 1, measurement rows from 1000;
            // columns easting, northing, distance
            const int station = 1, easting = 101, northing = 102, distance = 103;
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var form = new FreeStandPointFormWithMatrix(document);
            // New asks the map for the known points until none is picked; here they are typed in as rows
            var blockType = typeof(FreeStandPointFormWithMatrix).GetNestedType("MeasurementBlock", BindingFlags.NonPublic);
            var blocks = (System.Collections.IList)typeof(FreeStandPointFormWithMatrix).GetField("_measurementBlocks", flags).GetValue(form);
            // the station (3,4) lies 5 from (0,0), from (6,0) and from (3,9)
            int row = 1000;
            foreach (var known in new[] { (0.0, 0.0), (6.0, 0.0), (3.0, 9.0) })
            {
                // The block gets the form, the known point, its row key and the column keys of
                // that row, and is added straight to the form's private list.
                blocks.Add(Activator.CreateInstance(blockType, form, new Math.Point3D(known.Item1, known.Item2, 0),
                    row, new[] { 100, easting, northing, distance, 104, 105, 106 }));
                // The matrix fields of the same row are then filled, because
                // UpdateMembersFromMatrix reads them back into the block.
                Call(form, "SetFieldDouble", row, easting, known.Item1);
                Call(form, "SetFieldDouble", row, northing, known.Item2);
                Call(form, "SetFieldDouble", row, distance, 5.0);
                row++;
            }

            form.UpdateMembersFromMatrix();
            form.CalculateAndDraw();
            form.UpdateMatrixFromMembers();

            // Check: (3,4) lies 5 from (0,0), from (6,0) and, straight north, from (3,9).
            Assert.Equal(3.0, System.Math.Round((double)Call(form, "GetFieldDouble", station, easting), 6));
            Assert.Equal(4.0, System.Math.Round((double)Call(form, "GetFieldDouble", station, northing), 6));
        }

        /// <summary>
        /// The given map logic with its point prompt answering that no point was picked; every other
        /// member is handed on to the given one. (The document's null map logic answers each prompt with
        /// the origin, so a picking loop would never end.)
        /// </summary>
        private static Map.MapLogic NoPointPicked(Map.MapLogic inner)
        {
            // Emits a subclass of MapLogic in a run-only dynamic assembly. Every abstract method
            // is overridden: GetPoint returns null, and each other method loads the stored inner
            // object, pushes its own arguments and calls the same method on it, returning its
            // result unchanged. Virtual methods that are not abstract are inherited, not
            // forwarded.
            var type = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("NoPointPicked"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("NoPointPicked").DefineType("NoPointPickedMapLogic", TypeAttributes.Public, typeof(Map.MapLogic));
            // Public so that the field can be set by reflection once the type has been created.
            var field = type.DefineField("inner", typeof(Map.MapLogic), FieldAttributes.Public);
            foreach (var method in typeof(Map.MapLogic).GetMethods().Where(m => m.IsAbstract))
            {
                var parameters = method.GetParameters().Select(p => p.ParameterType).ToArray();
                var body = type.DefineMethod(method.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig, method.ReturnType, parameters);
                var il = body.GetILGenerator();
                if (method.Name == nameof(Map.MapLogic.GetPoint))
                    il.Emit(OpCodes.Ldnull);
                else
                {
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    // Argument 0 is the wrapper itself, so the parameters are loaded from index 1
                    // to n.
                    for (short i = 1; i <= parameters.Length; i++)
                        il.Emit(OpCodes.Ldarg, i);
                    // A virtual call on the abstract base method runs the inner object's own
                    // override.
                    il.Emit(OpCodes.Callvirt, method);
                }
                il.Emit(OpCodes.Ret);
                // Binds the emitted body to the base method's slot.
                type.DefineMethodOverride(body, method);
            }
            // The type defines no constructor, so CreateType gives it a default one, which
            // Activator calls here.
            var logic = Activator.CreateInstance(type.CreateType());
            logic.GetType().GetField("inner").SetValue(logic, inner);
            return (Map.MapLogic)logic;
        }

        [Fact]
        public void TheFreeStandpointFormSavesTheStationIntoAPointClass()
        {
            // The document's map logic is replaced before the form is created, so that picking
            // ends at once.
            Set("mMap", NoPointPicked(document.Map));
            var form = new FreeStandPointFormWithMatrix(document);
            // New picks known points until none is picked, as the user ends the picking, and fills the save list
            typeof(FreeStandPointFormWithMatrix).GetMethod("ClickNew", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null).Invoke(form, null);

            // A non-null insert function shows that ClickNew filled the save list and selected a
            // class.
            var insert = form.GetSelectedInsertFunction();
            Assert.NotNull(insert);
            // The station is inserted at (3,4); the feature it returns shows which class received
            // it.
            Data.Feature station = insert(new Graphic.Point(3, 4));
            Assert.Equal(FeatureClassType.Point, station.FeatureClass.Type);
        }

        [Fact]
        public void TheDocumentCogoOptionPageFromTheTbpStoresTheUsersDimensionOffsetWhenLeft()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Construct.tbp")));
            // The document option page is looked up among the DocumentOptionPage definitions, and
            // exactly one must exist.
            var page = Assert.IsType<CoGoDocumentOptionsForm>(tbp.GetPlugInDefinitions(PlugInType.DocumentOptionPage)
                .Select(d => new Forms.PlugIn(d).CreateInstance()).Single());
            using (page)
            {
                Application.Activate(document.ApplicationObject);
                // Unlike the application page, this page is initialised with the document.
                page.PlugInInit(document, nameof(CoGoDocumentOptionsForm), null);
                page.OnLoad(page, EventArgs.Empty);
                var offset = (TextBox)typeof(CoGoDocumentOptionsForm).GetField("textBoxConstOffset", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                // The dimension offset starts at 0, formatted in the current culture.
                Assert.Equal(0.0.ToString(), offset.Text);

                offset.Text = 2.5.ToString();
                page.OnUnload(page, new Forms.Events.CancelEventArgs { Cancel = true });
                // Read through a new Settings.Database on the same connection at the CurrentUser
                // level; after a cancelled unload only the -1 fallback comes back.
                Assert.Equal(-1.0, new Settings.Database((Data.Provider.Connection)connection, "user").ReadDouble("DIMENSIONING", "CONST_OFFSET", Settings.Dependency.CurrentUser, -1.0));

                // A normal unload stores the value 2.5 typed above.
                page.OnUnload(page, new Forms.Events.CancelEventArgs());
            }
            // the aligned dimensioning reads it back at the same level
            Assert.Equal(2.5, new Settings.Database((Data.Provider.Connection)connection, "user").ReadDouble("DIMENSIONING", "CONST_OFFSET", Settings.Dependency.CurrentUser, 0.0));
        }

        [Fact]
        public void TheDocumentPlugInFromTheTbpAddsTheCogoToolbarWhenTheDataModelIsInstalled()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Construct.tbp")));
            // The tbp must define exactly one document plug-in.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            var plugIn = Assert.IsType<Construct.PlugIn>(new Forms.PlugIn(definition).CreateInstance());
            // The plug-in is initialised on the test document under the class name taken from its
            // definition.
            plugIn.PlugInInit(document, definition.ClassName, null);

            var e = new Forms.Events.ToolBarsEventArgs
            {
                ToolBars = (ToolBars)Activator.CreateInstance(typeof(ToolBars), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { false }, null)
            };
            // The plug-in adds its toolbars to the collection passed in the event arguments.
            plugIn.OnInitToolBars(document, e);

            // the host map offers neither feature selection nor point picking, so only the report button is there
            var toolBar = e.ToolBars.Item("CONSTRUCT");
            // A CONSTRUCT toolbar exists because the constructor inserted the plug-in's data model
            // code into TB_DATAMODELCODE.
            Assert.NotNull(toolBar);
            // Comparing the whole button array also fails if a selection or picking button is
            // added.
            Assert.Equal(new[] { plugIn.ReportTB }, toolBar.Buttons.Cast<ToolBarButton>().ToArray());
        }
}
}
