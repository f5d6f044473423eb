/*
 * Builds new document and system SQLite files for each test, creates the minimal tables the
 * template code reads, and wires the connection's cached lists by reflection. Templates are made
 * through TemplateAdministration. They are written to XML through the exporter's non-public Export
 * and read back through the importer's non-public ReadIn, both over in-memory streams. The tests
 * cover the management tree, duplication under the next free name, export and re-import, a file
 * naming a template twice, files that are not template exports, and the three ways of handling a
 * name that already exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.Templates.ImportExport;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The XML export and import of templates (the template management form's export, import and duplicate)
    /// on an SQLite model the test makes: a point class POLE and the template tables, with one template
    /// "Pair" of two poles made through TemplateAdministration.
    /// </summary>
    public class TemplateImportExportTests : IDisposable
    {
        /// <summary>
        /// Each test gets new files, and Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;

        /// <summary>
        /// The product and plug-in folder are process-wide, so they are set once for the class, the
        /// product only if nothing set it before.
        /// </summary>
        static TemplateImportExportTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public TemplateImportExportTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed by F_CLASS_ID instead of ID. Its column order decides the
            // value order of the plain insert made further down.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Poles', 'Poles')");
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            // The angle unit type, with degrees counter-clockwise as its major unit, is stored
            // through the numeric values of the two enums.
            Execute("insert into TB_UNIT_TYPE (ID, NAME, ID_MAJOR_UNIT) values (" + (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Angle + ", 'ANGLE', " + (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.DegreeCounterClockwise + ")");
            Table(schema, "TB_TOPOLOGY", new[] { "NAME", "CAPTION", "TYPE" }, new[] { "POINT_SNAP", "SPATIAL_TOLERANCE", "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "POLY_LINEARIZE", "INITIALIZED", "DEFAULT_FLOW" });
            // TB_RELATIONS is created with plain SQL and its own column types, not through Table.
            Execute("create table TB_RELATIONS (ID integer primary key, PARENT_TABLE_NAME varchar(30), PARENT_COLUMN_NAME varchar(30), CHILD_TABLE_NAME varchar(30), CHILD_COLUMN_NAME varchar(30), ACTIVE varchar(1), RELATION_TYPE varchar(30), SPLIT_MODE integer, MERGE_MODE integer, CREATE_CHILD varchar(1), DELETE_CHILD varchar(1))");
            Table(schema, "TB_REF", new[] { "TABLE_NAME", "REF_NAME", "USER_ID" }, new[] { "IS_PUBLIC", "SET_LAST_VALUE" });
            Table(schema, "TB_REF_FLD", new[] { "FIELD_NAME", "FIELD_VALUE" }, new[] { "REF_ID" });
            Table(schema, "TB_REF_SELECT", new[] { "TABLE_NAME", "USER_ID" }, new[] { "REF_ID" });
            // no labels: the export still reads the label classes
            Table(schema, "TB_LABEL", new string[0], new[] { "PARENT_F_CLASS_ID", "TBL_F_CLASS_ID" });
            Table(schema, "TB_LABEL_DEF", new[] { "EXAMPLE", "HORIZONTAL_ALIGNMENT", "NAME", "PRE", "SCALE_SELECT_STATEMENT", "SELECT_STATEMENT", "SELECT_STATEMENT_GEOMETRY", "SUF", "VERTICAL_ALIGNMENT" },
                new[] { "ABSOLUTE_OFFSET_X", "ABSOLUTE_OFFSET_Y", "ACTIVE", "AUTO_LABEL", "DTEXT", "IS_RELATIVE_ORIENTATION", "LABEL_ID", "ORIENTATION", "OVERWRITE_LABEL_TEXT_WITH_NULL",
                    "POSITION_ALONG_OBJECT", "RELATIVE_OFFSET_X", "RELATIVE_OFFSET_Y", "SCALE", "TEXT_READABLE_ON_LAYOUT", "USER_SELECTS_POSITION" });
            Table(schema, "TB_TEMPLATE", new[] { "NAME_NUMBER", "USER_FLAG" }, new[] { "ENABLE_FEATURE_TRACKING" });
            // geometry: true adds a GEOM column right after the key.
            Table(schema, "TB_TEMPLATE_FEATURE", new[] { "USER_FLAG" }, new[] { "ID_TEMPLATE", "F_CLASS_ID", "ORIENTATION", "ID_REFERENCE_RECORD", "INSTANTIATE" }, geometry: true);
            Table(schema, "TB_TEMPLATE_RELATION", new[] { "USER_FLAG" }, new[] { "ID_TEMPLATE_FEATURE_PARENT", "ID_TEMPLATE_FEATURE_CHILD", "ID_RELATIONS" });
            Table(schema, "TB_TEMPLATE_EXPLORER", new[] { "USER_FLAG" }, new[] { "F_CLASS_ID", "ID_TEMPLATE" });
            // POLE is the feature class used in the tests, keyed by FID, with a geometry, a NAME
            // and an ORIENTATION.
            Table(schema, "POLE", new[] { "NAME" }, new[] { "ORIENTATION" }, "FID", geometry: true);
            // Values follow Table's order: key 7, the five text columns, then the seventeen number
            // columns. TOPIC_ID 1 is the Poles topic, the extent is 0..100 in x and y, DIMENSION
            // is 2, and MODEL_F_CLASS_ID points back to 7.
            Execute("insert into TB_DICTIONARY values (7, 'POLE', 'Pole', 'P', 'N', 'P', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0, 2, 0, 0, 0, 7)");
            // Each cached list is constructed over this connection and stored in the TBConnection
            // private field of the given name, after all the tables exist.
            SetConnection("_featureClasses", typeof(FeatureClasses));
            SetConnection("_topics", typeof(Topics));
            SetConnection("_unitTypes", typeof(UnitTypes));
            SetConnection("_relations", typeof(Relations));
            SetConnection("_labels", typeof(Labels));
            SetConnection("_labelDefs", typeof(LabelDefs));
            SetConnection("_referenceRows", typeof(Autodesk.Map.IM.Data.Reference.ReferenceRows));
            SetConnection("_templateList", typeof(TemplateList));
            SetConnection("_templateExplorerList", typeof(TemplateExplorerList));
            SetConnection("_topologies", typeof(Autodesk.Map.IM.Data.Doc.Topologies.TopologyList));
        }

        public void Dispose()
        {
            // the connection's reset guards the (unset) workflow list with the reference rows
            typeof(TBConnection).GetField("_referenceRows", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, null);
            // The document connection is closed before the system connection it was built on.
            connection.Dispose();
            sysConnection.Dispose();
            // Clearing the SQLite pools releases both files so the deletes succeed.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private void SetConnection(string field, Type type)
        {
            // The connection is the only constructor argument. The binding flags also reach a
            // non-public constructor.
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        /// <summary>
        /// Creates the key column first (ID unless named otherwise), then GEOM if asked for, then
        /// the text and number columns in the order given. Plain inserts such as the TB_DICTIONARY
        /// row depend on that order. The primary key is named after the table with _PK.
        /// </summary>
        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID", bool geometry = false)
        {
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            if (geometry)
                attributes.Add(schema.CreateAttribute("GEOM", true, DataType.Geometry, null, null, null, null));
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns the single value of a scalar query as a long, used for row counts.
        /// </summary>
        private long Count(string sql)
        {
            using (var command = new Command(sql, connection))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        /// <summary>
        /// The POLE class from the connection's feature class list, used to make features and to
        /// check class IDs.
        /// </summary>
        private FeatureClass Pole => connection.FeatureClasses["POLE"];

        /// <summary>The template "Pair": two poles, at (10,20) and (13,24), made relative to (10,20).</summary>
        private Template CreatePair(string name = "Pair")
        {
            var features = new List<TemplateFeatureInformation>();
            foreach (var point in new[] { new Point(10, 20), new Point(13, 24) })
            {
                Feature pole = Pole.CreateFeature(-1);
                pole.Geometry = point;
                // Both poles get orientation 30 and name 'pole', and each template feature gets
                // the flag 'member' that the duplicate test reads back.
                pole.Attributes["ORIENTATION"].Value = 30.0;
                pole.Attributes["NAME"].Value = "pole";
                features.Add(new TemplateFeatureInformation(pole) { UserFlag = "member" });
            }
            // The reference is the first pole at (10, 20) with orientation 0, so the poles lie at
            // (0, 0) and (3, 4) relative to it. 'pair' becomes the template's user flag.
            return TemplateAdministration.CreateTemplate(connection.Templates, new Point(10, 20), new MathOrientation(0, false), name, features, new List<TemplateRelationInformation>(), false, "pair");
        }

        /// <summary>
        /// The XML of the templates as the duplicator writes it: without the document's version header, which needs
        /// the data model service of the running program.
        /// </summary>
        private string Export(params Template[] templates)
        {
            var exporter = new XmlTemplateExporter(connection);
            foreach (Template template in templates)
                exporter.AddTemplate(template);
            using (var stream = new MemoryStream())
            {
                // Export is not public, so it is invoked by reflection, writing into the memory
                // stream.
                typeof(XmlTemplateExporter).GetMethod("Export", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(exporter, new object[] { stream, false });
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private XmlTemplateImporter Read(string xml, XmlTemplateImportSettings settings = null)
        {
            // When no settings are given, null is passed on as is.
            var importer = new XmlTemplateImporter(connection, settings);
            try
            {
                typeof(XmlTemplateImporter).GetMethod("ReadIn", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(importer, new object[] { new MemoryStream(Encoding.UTF8.GetBytes(xml)), false });
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps whatever ReadIn throws. Rethrowing the inner exception lets
                // tests assert the real exception type.
                throw e.InnerException;
            }
            return importer;
        }

        /// <summary>The template management form's tree over the connection's templates.</summary>
        private Autodesk.Map.IM.Templates.Forms.TemplateTreeController Tree(System.Windows.Forms.TreeView view)
        {
            // The controller's constructor is not public, so it is reached by reflection with the
            // connection and the view.
            var tree = (Autodesk.Map.IM.Templates.Forms.TemplateTreeController)Activator.CreateInstance(typeof(Autodesk.Map.IM.Templates.Forms.TemplateTreeController),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection, view }, null);
            // Fills the view from the connection's templates. The checking test then takes
            // view.Nodes[0] as the root.
            tree.LoadTemplates();
            return tree;
        }

        [Fact]
        public void ANewTemplateNodeMadeAgainAfterTheLastOneWasRemovedShowsInTheTree()
        {
            using (var view = new System.Windows.Forms.TreeView())
            {
                var tree = Tree(view);
                // A temporary node is made and removed at once, leaving the tree without that
                // node.
                tree.RemoveNode(tree.CreateTemporaryTemplateNode(Pole, true));

                var again = tree.CreateTemporaryTemplateNode(Pole, true);

                // The new node must be attached to the same view, not left detached after the
                // earlier removal.
                Assert.Same(view, again.TreeViewNode.TreeView);
            }
        }

        [Fact]
        public void CheckingTheChildrenOfTheRootForTemplatesChecksEveryTemplate()
        {
            Template pair = CreatePair();
            using (var view = new System.Windows.Forms.TreeView())
            {
                var tree = Tree(view);

                // The visitor, limited to TemplateNode, checks the children of the first root
                // node.
                new Autodesk.Map.IM.Templates.Forms.CheckedVisitor(typeof(Autodesk.Map.IM.Templates.Forms.TemplateNode))
                    .SetCheckChildren(tree.GetTreeNode(view.Nodes[0]), true);

                Assert.All(tree.GetTemplateNodes(pair), node => Assert.True(node.Checked));
                // Without this check, Assert.All over an empty list would pass trivially.
                Assert.NotEmpty(tree.GetTemplateNodes(pair));
            }
        }

        [Fact]
        public void ADuplicatedTemplateIsExportedAndImportedBackUnderTheNextFreeName()
        {
            Template pair = CreatePair();

            Template copy = new TemplateDuplicator(connection).DuplicateTemplate(pair);

            // Pair is taken, so the copy takes the first free name with a number in brackets, here
            // (2).
            Assert.Equal("Pair(2)", copy.Name);
            Assert.Same(copy, connection.Templates["Pair(2)"]);
            Assert.NotEqual(pair.ID, copy.ID);
            Assert.Equal("pair", copy.UserFlag);
            // the copy has its own template features of the same class, each with its own reference row
            // (the geometry does not travel: 028's table export leaves out geometry columns)
            var features = copy.Features.Cast<TemplateFeature>().ToList();
            Assert.Equal(2, features.Count);
            Assert.All(features, f => Assert.Equal(Pole.ID, f.FeatureClassID));
            Assert.All(features, f => Assert.Equal("member", f.UserFlag));
            // None of the copy's feature IDs appears among the original's.
            Assert.Empty(features.Select(f => f.ID).Intersect(pair.Features.Cast<TemplateFeature>().Select(f => f.ID)));
            // Four reference rows: one per template feature, two in the original and two in the
            // copy.
            Assert.Equal(4L, Count("select count(*) from TB_REF"));
        }

        [Fact]
        public void AnExportedTemplateIsImportedBackAfterItWasRemoved()
        {
            Template pair = CreatePair();
            // an empty column travels as a cell without value
            Execute("update TB_TEMPLATE set USER_FLAG = null");
            string xml = Export(pair);
            // Removing the template frees its name, so the import meets no conflict.
            pair.Remove();
            Assert.Null(connection.Templates["Pair"]);

            // Read only parses the file, so GetTemplateNames reports the names before
            // ImportTemplates writes the template back.
            XmlTemplateImporter importer = Read(xml);
            Assert.Equal(new[] { "Pair" }, importer.GetTemplateNames().ToArray());
            Template imported = importer.ImportTemplates().Single();

            Assert.Equal("Pair", imported.Name);
            Assert.Same(imported, connection.Templates["Pair"]);
            Assert.Equal(2, imported.Features.Cast<TemplateFeature>().Count());
        }

        [Fact]
        public void AFileNamingATemplateTwiceIsRefusedWithATemplateExceptionTheFormReports()
        {
            CreatePair("Pair");
            CreatePair("Twin");
            // Replacing the text Twin with Pair in the XML gives a file with two templates named
            // Pair.
            string xml = Export(connection.Templates["Pair"], connection.Templates["Twin"]).Replace(">Twin<", ">Pair<");

            // The duplicate is found while reading, before any import is attempted.
            var error = Assert.Throws<DuplicateTemplateNameException>(() => Read(xml));
            Assert.IsAssignableFrom<TemplateImportExportException>(error);
            Assert.Equal("Pair", error.TemplateName);

            // the management form's handler turns it into its message, collected for one dialog
            var handler = new Forms.TemplateImportExportExceptionHandler(null) { DirectOutput = false };
            // Handle accepts the error. With DirectOutput off, its message goes to Errors and
            // names the template.
            Assert.True(handler.Handle(error));
            Assert.Contains("Pair", handler.Errors.Single());
        }

        [Fact]
        public void AFileThatIsNoTemplateExportIsRefused()
        {
            CreatePair();
            // an export of the templates without their feature rows
            var document = new System.Xml.XmlDocument();
            // The byte order mark is removed because LoadXml does not accept a string that starts
            // with one.
            document.LoadXml(Export(connection.Templates["Pair"]).TrimStart('\uFEFF'));
            // The whole table node of template features is removed, leaving the template rows in
            // place.
            System.Xml.XmlNode features = document.SelectSingleNode("//TableNode[@Name='TB_TEMPLATE_FEATURE']");
            features.ParentNode.RemoveChild(features);
            string xml = document.OuterXml;

            // A file missing a required table is refused with TableNodeNotFoundException, and XML
            // of another shape with DeserializationFailedException.
            Assert.Throws<Autodesk.Map.IM.ImportExport.Exceptions.TableNodeNotFoundException>(() => Read(xml));
            Assert.Throws<Autodesk.Map.IM.ImportExport.Exceptions.DeserializationFailedException>(() => Read("<NoTemplates/>"));
        }

        [Fact]
        public void ANameConflictFailsSkipsOrAsksAsTheSettingsSay()
        {
            Template pair = CreatePair();
            // The same export is read three times with different settings while Pair still exists.
            string xml = Export(pair);

            // by default a template of an existing name is refused
            Assert.Throws<TemplateNameExistsException>(() => Read(xml).ImportTemplates());

            // skipped, as the import log tells the form
            XmlTemplateImporter skipping = Read(xml, new XmlTemplateImportSettings { TemplateHandling = ConflictHandling.Skip });
            // The listener follows the importer during ImportTemplates and collects the names it
            // skipped.
            using (var log = new ImportLogListener(skipping))
            {
                // Skipping imports nothing, so the result is empty.
                Assert.Empty(skipping.ImportTemplates());
                Assert.Equal(new[] { "Pair" }, log.SkippedTemplates.ToArray());
            }

            // the form's callback answers "import but keep both"
            string asked = null;
            // The callback records the name it was asked about and answers CreateNew without
            // supplying a new name, leaving the importer to choose one.
            var settings = new XmlTemplateImportSettings
            {
                TemplateHandling = ConflictHandling.Callback,
                TemplateConflictHandler = (string name, out string newName) => { asked = name; newName = null; return ConflictHandling.CreateNew; }
            };
            Template kept = Read(xml, settings).ImportTemplates().Single();
            Assert.Equal("Pair", asked);
            // Pair(2) is the next free name, as in duplication.
            Assert.Equal("Pair(2)", kept.Name);
            // The existing template stays in place under its own name.
            Assert.Same(pair, connection.Templates["Pair"]);
        }
    }
}
