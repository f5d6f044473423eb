/*
 * Tests the enhanced feature selection layer, its review tree and the feature chooser on a
 * document over a small SQLite model. The constructor creates the settings, dictionary, attribute,
 * utility, topic and POLE tables, inserts one topic, three poles and a dictionary row for POLE,
 * and then builds the connection's feature class, utility and topic lists by reflection. The
 * document is then created by reflection with that connection, a null map logic and database
 * settings. Helpers group features by class, add them to the layer and walk node trees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms.UserControls.FeatureChooser;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection.ReviewSelection;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Forms.UserControls.FeatureSelection;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The feature selection and the feature chooser as a workflow or form hosts them, on a
    /// document of an SQLite model with one attribute feature class (POLE) and three poles.
    /// </summary>
    public class FeatureSelectionTests : IDisposable
    {
        /// <summary>
        /// The override makes logging out of the system connection do nothing. The tests never log
        /// in through the application.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        private const string Thema = "FS_TEST";

        /// <summary>
        /// A new model file and a new system file for every test instance; Dispose deletes both.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// Runs once per class. A product is chosen only if none is set yet, and TBP files are
        /// looked up beside the test assembly.
        /// </summary>
        static FeatureSelectionTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public FeatureSelectionTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_SETTINGS and its sequence go with the database settings the document receives at
            // the end of the constructor.
            Table(schema, "TB_SETTINGS", new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }, new string[0]);
            Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
            // the feature class dictionary with one attribute class, and its table with three rows
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'NETWORK', 'Network')");
            // POLE is keyed by FID rather than ID; this is the value that Poles and FcFidPair
            // pass.
            Table(schema, "POLE", new[] { "NAME" }, new string[0], "FID");
            // Registers POLE under F_CLASS_ID 7: active, not read-only, table present, in topic 1.
            // The id 7 is what FilteredFeatureClassIDs later reports for Pole. The dictionary's
            // remaining numeric columns are left null.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'POLE', 'Pole', 'T', 1, 0, 0, 1)");
            // Three poles, FID 1 to 3, named P1 to P3.
            for (int fid = 1; fid <= 3; fid++)
                Execute("insert into POLE (FID, NAME) values (" + fid + ", 'P" + fid + "')");
            // The connection's feature classes, utility dictionary, utility list and topics are
            // created through constructors that take the connection, and stored in its private
            // fields. This happens after their tables and rows exist.
            SetConnection("_featureClasses", Make(typeof(FeatureClasses)));
            SetConnection("_utilDictionary", Make(typeof(UtilityDictionary)));
            SetConnection("_utilities", Make(typeof(UtilityList)));
            SetConnection("_topics", Make(typeof(Topics)));
            var application = new TestApplication();
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
            Set("mConnection", connection);
            // no map is connected: the map logic service hands the null map logic
            Set("mMap", Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            Set("mSettings", new Settings.Database((Data.Provider.Connection)connection, "user"));
        }

        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        /// <summary>
        /// Calls the constructor of type, public or not, that takes the model connection as its
        /// only argument.
        /// </summary>
        private object Make(Type type)
        {
            return Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
        }

        /// <summary>
        /// Writes a non-public field of the connection by name; a misspelt name makes GetField
        /// return null and SetValue throw.
        /// </summary>
        private void SetConnection(string field, object value)
        {
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        private void Set(string field, object value)
        {
            typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
        }

        /// <summary>
        /// Creates a table whose key column is a non-null Number(10,0), named ID unless key says
        /// otherwise, as for POLE's FID. Text columns are nullable Varchar2 of length 100 and
        /// number columns nullable Number(10,0).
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
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Looked up by name in the connection's feature classes on every access.
        /// </summary>
        private FeatureClass Pole => connection.FeatureClasses["POLE"];

        /// <summary>
        /// Maps FIDs to features in argument order; for example, Poles(2, 3) gives P2, then P3.
        /// </summary>
        private IList<Feature> Poles(params long[] fids) => fids.Select(fid => Pole.GetFeature(fid)).ToList();

        /// <summary>
        /// Groups features by their feature class into lists, which is the shape
        /// AddSelectedFeatures takes for plain features.
        /// </summary>
        private static MultiHashMap<FeatureClass, Feature, List<Feature>> ByClass(IEnumerable<Feature> features)
        {
            var map = new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance);
            foreach (Feature feature in features)
                map.AddValue(feature.FeatureClass, feature);
            return map;
        }

        /// <summary>
        /// Adds plain features only: the utility feature map and the third map are passed empty. It
        /// returns the number AddSelectedFeatures reports.
        /// </summary>
        private static int Add(FeatureSelectionEnhancedLayer layer, IEnumerable<Feature> features)
        {
            return layer.AddSelectedFeatures(ByClass(features),
                new MultiHashMap<Utilities.UtilityFeatureClass, Utilities.UtilityFeature, List<Utilities.UtilityFeature>>(ContainerManipulators.CollectingListManipulator<Utilities.UtilityFeature>.Instance),
                new MultiHashMap<FeatureClass, Feature, List<Feature>>(ContainerManipulators.CollectingListManipulator<Feature>.Instance));
        }

        /// <summary>
        /// Yields node and then all its descendants, depth-first in pre-order, so assertions can
        /// search a whole review tree.
        /// </summary>
        private static IEnumerable<INodeInformation> All(INodeInformation node)
        {
            yield return node;
            foreach (INodeInformation child in node.GetSubnodes())
                foreach (INodeInformation n in All(child))
                    yield return n;
        }

        /// <summary>
        /// The review of a selection (FeatureSelectionEnhanced shows it under the pick controls; the
        /// pick controllers themselves build on the WPF validation base, which Mono cannot load):
        /// the layer takes each picked feature once, and the review tree follows it.
        /// </summary>
        [Fact]
        public void ThePickedFeaturesAreSelectedOnceAndListedInTheReviewTree()
        {
            var layer = new FeatureSelectionEnhancedLayer(document, new[] { Pole });
            using (var explorer = new FeatureExplorerUserControl())
            {
                // The review controller is built over the layer, so its node tree follows the
                // layer as features are added and removed.
                var review = new ExplorerUniversalController(document, explorer, layer);
                var changes = new List<SelectedFeatureEventArgs>();
                layer.SelectedFeatureChanged += (sender, e) => changes.Add(e);

                // Only features not yet selected are counted. Poles 1 and 2 give 2. Then 2 and 3
                // give 1, as 2 is already there. Then 1 and 3 give 0.
                Assert.Equal(2, Add(layer, Poles(1, 2)));
                Assert.Equal(1, Add(layer, Poles(2, 3)));
                Assert.Equal(0, Add(layer, Poles(1, 3)));
                Assert.Equal(new long[] { 1, 2, 3 }, layer.SelectedFeatures[Pole].Select(f => f.FID).OrderBy(f => f));
                // Only the two adds that selected something raised SelectedFeatureChanged; the
                // third raised nothing. The second event names only Pole as the changed class.
                Assert.Equal(2, changes.Count);
                Assert.All(changes, e => Assert.Equal(SelectFeatureAction.Add, e.Action));
                Assert.Equal(Pole, Assert.Single(changes[1].ChangedFeatureClasses));
                // All three poles appear as feature nodes somewhere under the first root node.
                var listed = All(review.Nodes[0]).OfType<FeatureNodeInformation>().ToList();
                Assert.Equal(3, listed.Count);

                // removing a pole from the review takes it out of the selection; the last one drops the class
                layer.RemoveSelectedFeatures(new[] { new FcFidPair(Pole, 2) }, null, null);
                Assert.Equal(SelectFeatureAction.Remove, changes.Last().Action);
                Assert.Equal(2, layer.SelectedFeatures[Pole].Count);
                Assert.Equal(2, All(review.Nodes[0]).OfType<FeatureNodeInformation>().Count());
                // FID 9 was never selected and is ignored. Once 1 and 3 are gone, Pole has no
                // selected features left, and its key is removed from SelectedFeatures.
                layer.RemoveSelectedFeatures(new[] { new FcFidPair(Pole, 1), new FcFidPair(Pole, 3), new FcFidPair(Pole, 9) }, null, null);
                Assert.False(layer.SelectedFeatures.ContainsKey(Pole));
                Assert.Empty(All(review.Nodes[0]).OfType<FeatureNodeInformation>());
            }
        }

        [Fact]
        public void TheFilterStartsFullFollowsTheStoredIdsAndNarrowsTheClassesToLoad()
        {
            var layer = new FeatureSelectionEnhancedLayer(document, new[] { Pole });
            var changed = new List<string>();
            layer.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            // A fresh layer's filter holds every class it was given, so no class lies outside it.
            Assert.True(layer.IsInFeatureClassFilter(Pole));
            Assert.Empty(layer.NonFilteredFeatureClasses);

            // Setting the ids replaces the filter. Id 99 matches no class, so Pole falls out,
            // nothing is left to load, and one PropertyChanged names FilteredFeatureClasses.
            layer.FilteredFeatureClassIDs = new List<long> { 99 };
            Assert.False(layer.IsInFeatureClassFilter(Pole));
            Assert.Equal(Pole, Assert.Single(layer.NonFilteredFeatureClasses));
            Assert.Empty(layer.AvailableLoadFeatureClasses());
            Assert.Equal("FilteredFeatureClasses", Assert.Single(changed));

            // Adding Pole twice stores its id 7 only once.
            layer.AddFilteredFeatureClass(Pole);
            layer.AddFilteredFeatureClass(Pole);
            Assert.Equal(new long[] { 7 }, layer.FilteredFeatureClassIDs);
            // the host narrows the classes to load from those of the filter
            layer.GetAvailableLoadFeatureClasses += classes => new List<FeatureClass>();
            Assert.Empty(layer.AvailableLoadFeatureClasses());
            // the filter control's list is a copy: changing it leaves the filter as it is
            layer.FilteredFeatureClasses.Clear();
            Assert.True(layer.IsInFeatureClassFilter(Pole));
            // The document is required: a null document throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => new FeatureSelectionEnhancedLayer(null, new[] { Pole }));
        }

        [Fact]
        public void InitializeRefusesAMissingDocumentAndAnEmptyThema()
        {
            // Initialize needs a document and a non-empty thema. RemoveSelectionControl returns -1
            // for SELECT_FROM_JOB_CONTROL on a selection that was never initialized.
            using (var selection = new FeatureSelectionEnhanced())
            {
                Assert.Throws<ArgumentNullException>(() => selection.Initialize(null));
                Assert.Throws<ArgumentException>(() => selection.Initialize(document, string.Empty));
                Assert.Equal(-1, selection.RemoveSelectionControl("SELECT_FROM_JOB_CONTROL", false));
            }
        }

        [Fact]
        public void TheChooserKeepsOnlyFeaturesItMayChooseAndOneWhereOneIsAllowed()
        {
            var other = new FeatureList();
            // With the flags false, true, the cleanup keeps one of the two poles, the first one
            // given (FID 2). With true, false, it keeps both.
            var data = new FeatureChooserData(document, false, true, Pole);
            int changed = 0;
            data.DataChanged += (sender, e) => changed++;
            // RequirementsFulfilled stays false until chosen features are set. Setting them makes
            // it true and raises DataChanged once.
            Assert.False(data.RequirementsFulfilled);

            FeatureList chosen = data.CleanUpChosenFeatures(new FeatureList(Poles(2, 3).ToArray()));
            Assert.Equal(2, Assert.Single(chosen).FID);
            data.ChosenFeatures = chosen;
            Assert.True(data.RequirementsFulfilled);
            Assert.Equal(1, changed);

            var many = new FeatureChooserData(document, true, false, Pole);
            Assert.Equal(2, many.CleanUpChosenFeatures(new FeatureList(Poles(1, 3).ToArray())).Count);
            // Construction is refused with ArgumentException for the Attribute class type and for
            // an empty class array.
            Assert.Throws<ArgumentException>(() => new FeatureChooserData(document, true, true, FeatureClassType.Attribute));
            Assert.Throws<ArgumentException>(() => new FeatureChooserData(document, true, true, new FeatureClass[0]));
        }

        [Fact]
        public void TheDesktopChooserRefusesAMapThatCannotSelectFeatures()
        {
            using (var chooser = new FeatureChooserDesktop())
            {
                // no map is connected, so the map's selection cannot be read
                Assert.Throws<InvalidOperationException>(() => chooser.Data = new FeatureChooserData(document, false, true, Pole));
            }
        }
    }
}
