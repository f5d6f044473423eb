/*
 * Builds a throwaway SQLite document for the map option page tests and the feature class picker
 * test, and shares that fixture with MapLogicTests.cs through the partial class. The constructor
 * creates a data file and a system file, and a test application logged in as EDITOR whose map
 * interface is the HostMap drawing. It also sets up a TBConnection with a settings table and a
 * unit type table, and a DocumentImplementation whose private connection and settings fields are
 * set by reflection. Pages come from the plug-in definitions in the tbp files beside the test
 * assembly; they are initialized, loaded and then left through OnUnload. Dispose closes both
 * connections, clears the SQLite pools and deletes both files.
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
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using WinForms = System.Windows.Forms;

/// <summary>
/// The map option pages, as the part's tbp registers them, on a document of an SQLite file: the document page shows
/// the vicinity search from the stored settings and writes it back when it is left; the application page stores the
/// user's map options and hands forced highlighting to the display settings. The map logic's tests (MapLogicTests.cs)
/// share this document.
/// </summary>
public partial class MapOptionPagesTests : IDisposable
{
    /// <summary>
    /// The settings, system connection and user are plain fields that the test constructor fills.
    /// Logging out of the system connection does nothing.
    /// </summary>
    private sealed class TestApplication : ApplicationImpl
    {
        public Autodesk.Map.IM.Settings.Database AppSettings;
        public override Autodesk.Map.IM.Settings.Database Settings => AppSettings;
        public SysConnection Login;
        public override SysConnection Connection => Login;
        public Autodesk.Map.IM.Data.Sys.User LoggedIn;
        public override Autodesk.Map.IM.Data.Sys.User User => LoggedIn;
        protected override void LogOutSysConnection(bool ignoreErrors)
        {
        }
    }

    /// <summary>The drawing of the CAD host; only what it implements is asked.</summary>
    private sealed class HostMap : MapInterface
    {
        /// <summary>
        /// Tests assign this mask to choose which drawing members the code under test may use. It
        /// starts as Select only.
        /// </summary>
        public ImplementedMask Members;
        public override ImplementedMask ImplementedMembers => Members;
        public override string DisplayName => "drawing";
        public override bool CanWrite => false;
        /// <summary>
        /// Each highlight call adds its mode here. The connection handle, the FIDs and the zoom are
        /// not kept.
        /// </summary>
        public readonly List<int> Highlighted = new List<int>();
        public NativeEntity[] Selected;
        public readonly List<long> Erased = new List<long>();
        /// <summary>
        /// Returns Selected, whatever coordinate system, dimension count or onlyOne flag is passed.
        /// </summary>
        public override NativeEntity[] GetNativeEntities(Autodesk.Map.IM.CoordinateSystem.API.ICoordinateSystem coordinateSystem, int noDimensions, bool onlyOne) => Selected;
        /// <summary>
        /// Appends the ids, so erasing the same id twice records it twice.
        /// </summary>
        public override void EraseNativeEntities(long[] entityIds) => Erased.AddRange(entityIds);
        public override void HighlightFeaturesEx(int connectionHandle, MapFeatureClassFIDs FIDs, int highlightMode, ZoomInformation zoomInfo)
        {
            Highlighted.Add(highlightMode);
        }
    }

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets fresh database files, and
    /// Dispose deletes them.
    /// </summary>
    private readonly SqliteFile file = SqliteFile.CreateNew();
    private readonly SqliteFile sysFile = SqliteFile.CreateNew();
    private readonly TBConnection connection;
    private readonly SysConnection sysConnection;
    private readonly TestApplication application = new TestApplication();
    /// <summary>
    /// Select only by default; tests change Members before opening a page or creating a map logic.
    /// </summary>
    private readonly HostMap map = new HostMap { Members = MapInterface.ImplementedMask.Select };
    private readonly DocumentImplementation document;

    /// <summary>
    /// Runs once for the class. It sets the running product only when none is known yet, and it
    /// makes tbp lookup search the test output directory.
    /// </summary>
    static MapOptionPagesTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
    }

    public MapOptionPagesTests()
    {
        // The system connection comes first because the login, the user and the document
        // connection all take it.
        sysConnection = new SysConnection(sysFile);
        application.Login = sysConnection;
        application.LoggedIn = new Autodesk.Map.IM.Data.Sys.User(sysConnection, Guid.NewGuid(), "EDITOR", null, true, null);
        connection = new TBConnection(file, sysConnection);
        // After OpenSimple, the tables and meta objects that the tests read are created or
        // injected below.
        connection.OpenSimple();
        ISchemaInfo schema = connection.GetSchemaInfo();
        var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
        var columns = new List<IAttribute> { id };
        // ID plus five nullable text columns of length 200 hold the stored settings rows.
        columns.AddRange(new[] { "ITEMKEY", "ITEMTHEMA", "ITEMVALUE", "MACHINE_ID", "USER_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
        schema.CreateTable("TB_SETTINGS", columns, "TB_SETTINGS_PK", new[] { id }, null);
        Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_SETTINGS_S1", 1);
        // the document's length unit (metre), which the page names in its texts
        var unitId = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
        var unitColumns = new List<IAttribute> { unitId };
        unitColumns.AddRange(new[] { "NAME", "CAPTION" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
        unitColumns.AddRange(new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
        schema.CreateTable("TB_UNIT_TYPE", unitColumns, "TB_UNIT_TYPE_PK", new[] { unitId }, null);
        // Only ID, NAME and ID_MAJOR_UNIT are filled. ID and ID_MAJOR_UNIT are bound as long
        // values of the Length unit type and the Meter unit.
        using (var command = new Autodesk.Map.IM.Data.Provider.Command("insert into TB_UNIT_TYPE (ID, NAME, ID_MAJOR_UNIT) values (:id, 'LENGTH', :unit)", connection))
        {
            command.Parameters.Add("id", (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Length);
            command.Parameters.Add("unit", (long)Autodesk.Map.IM.Data.UnitSupport.MeasuringUnit.Meter);
            command.ExecuteNonQuery();
        }
        // Injected into the private field after the row is inserted, so the connection's unit
        // types include the length type.
        typeof(TBConnection).GetField("_unitTypes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new UnitTypes(connection));

        // The application and the document each get their own settings database on the same
        // connection, both under "user".
        application.AppSettings = new Autodesk.Map.IM.Settings.Database((Autodesk.Map.IM.Data.Provider.Connection)connection, "user");
        // Writing the private field makes HostMap the drawing that the application and its map
        // logic talk to.
        typeof(ApplicationImpl).GetField("mMapInterfaceInstance", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(application, map);
        // The non-public constructor takes the application's document collection. The fields set
        // below make it use the test connection and settings.
        document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { application.Documents }, null);
        Set("mConnection", connection);
        Set("mSettings", new Autodesk.Map.IM.Settings.Database((Autodesk.Map.IM.Data.Provider.Connection)connection, "user"));
    }

    private void Set(string field, object value)
    {
        // Throws a NullReferenceException if no private instance field has this name.
        typeof(DocumentImplementation).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, value);
    }

    public void Dispose()
    {
        // Both connections are closed and the pools cleared before the files are deleted, because
        // pooled SQLite connections would keep the files open.
        connection.Dispose();
        sysConnection.Dispose();
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    private DocumentMapOptionsForm OpenPage()
    {
        // Reads the map implementation tbp from the test output directory. Single requires exactly
        // one document option page, and IsType requires it to be a DocumentMapOptionsForm.
        var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Map.Impl.tbp")));
        var page = Assert.IsType<DocumentMapOptionsForm>(new PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentOptionPage).Single()).CreateInstance());
        // Initialized with the test document before OnLoad. OnLoad fills the controls from the
        // stored settings, or from defaults when nothing is stored.
        page.PlugInInit(document, nameof(DocumentMapOptionsForm), null);
        page.OnLoad(page, EventArgs.Empty);
        return page;
    }

    private static T Field<T>(DocumentMapOptionsForm page, string name)
    {
        // Reads a private control of the page by name, so tests can set and check it as a user
        // would.
        return (T)typeof(DocumentMapOptionsForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
    }

    private DocumentMapSettings Stored()
    {
        // Starts from the application settings and overwrites them with the document's stored
        // values, so the result reflects what leaving a page wrote.
        var settings = new DocumentMapSettings(application.Settings);
        settings.OverwriteFromDb(document.Settings);
        return settings;
    }

    /// <summary>Leaves the page as the option dialog does and returns the settings it announced, if any.</summary>
    private static DocumentMapSettings Leave(DocumentMapOptionsForm page, bool cancel)
    {
        DocumentMapSettings announced = null;
        // Keeps the settings of the last MapSettingsChanged event raised during the unload. It
        // stays null when none is raised.
        MapSettings.ChangedEventHandler handler = (sender, e) => announced = (DocumentMapSettings)e.Settings;
        // The event is static, so the handler is removed in finally to keep it from receiving
        // events of later tests.
        DocumentMapOptionsForm.MapSettingsChanged += handler;
        try
        {
            // With cancel set to true, the page is left the way a cancelled dialog leaves it.
            page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs { Cancel = cancel });
        }
        finally
        {
            DocumentMapOptionsForm.MapSettingsChanged -= handler;
        }
        return announced;
    }

    [Fact]
    public void TheNeighbourPointSearchSetOnThePageIsStoredAndItsSearchTypeAnnounced()
    {
        DocumentMapSettings announced;
        using (var page = OpenPage())
        {
            // nothing stored yet: all point classes are searched, the class list is off
            Assert.True(Field<WinForms.RadioButton>(page, "rbAll").Checked);
            Assert.False(Field<WinForms.ListView>(page, "listView").Enabled);
            Assert.Equal("Search neighbour points within (m)", Field<WinForms.CheckBox>(page, "chkVicinity").Text);

            // Vicinity search switched on, with a distance of 2.5 metres, searching the current
            // class only.
            Field<WinForms.CheckBox>(page, "chkVicinity").Checked = true;
            Field<WinForms.NumericUpDown>(page, "nudVicinity").Value = 2.5m;
            Field<WinForms.RadioButton>(page, "rbCurr").Checked = true;
            announced = Leave(page, cancel: false);
        }

        // The search type comes from the announced settings, while the flag and the distance are
        // read back from the database.
        Assert.Equal(DocumentMapSettings.VicinitySearch.CurrentClassOnly, announced.VicinitySearchType);
        Assert.True(Stored().SearchNeighbourPointsWhileDigitizing);
        Assert.Equal(2.5, Stored().NeighbourPointsVicinity);
        // A second page loads the values the first page stored and enables the distance control.
        using (var page = OpenPage())
        {
            Assert.True(Field<WinForms.CheckBox>(page, "chkVicinity").Checked);
            Assert.True(Field<WinForms.NumericUpDown>(page, "nudVicinity").Enabled);
        }
    }

    [Fact]
    public void AMapThatCannotSelectDisablesTheVicinitySearchAndACancelledLeaveStoresNothing()
    {
        // With no drawing member at all, Select included, the page disables the vicinity search.
        map.Members = MapInterface.ImplementedMask.None;
        using (var page = OpenPage())
        {
            // Without Select, the vicinity group is disabled and no search type button is checked.
            Assert.False(Field<WinForms.GroupBox>(page, "groupBoxVicinity").Enabled);
            Assert.False(Field<WinForms.RadioButton>(page, "rbAll").Checked);
            Field<WinForms.CheckBox>(page, "chkVicinity").Checked = true;

            // A cancelled leave announces nothing and stores nothing, even though the box was
            // checked.
            Assert.Null(Leave(page, cancel: true));
            Assert.False(Stored().SearchNeighbourPointsWhileDigitizing);

            // left with no button checked, the page stores the class list
            Assert.Equal(DocumentMapSettings.VicinitySearch.ClassesInList, Leave(page, cancel: false).VicinitySearchType);
        }
        // The second, uncancelled leave stored the checked vicinity box.
        Assert.True(Stored().SearchNeighbourPointsWhileDigitizing);
    }

    /// <summary>
    /// Creates every plug-in of the given type from the tbp and keeps the one of type T. Single
    /// throws if there is none or more than one.
    /// </summary>
    private T FromTbp<T>(PlugInType type) where T : class
    {
        var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Map.Impl.tbp")));
        return tbp.GetPlugInDefinitions(type).Select(d => new PlugIn(d).CreateInstance()).OfType<T>().Single();
    }

    [Fact]
    public void TheApplicationMapOptionsAreStoredForTheUserAndForcedHighlightGoesToTheDisplaySettings()
    {
        // the display settings service, started as its own tbp starts it
        var display = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Display.Settings.tbp")));
        // The display tbp has exactly one application plug-in. After PlugInInit and OnLoad, the
        // application's services provide its ISettings.
        var settingsPlugIn = (ApplicationPlugIn)new PlugIn(display.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()).CreateInstance();
        settingsPlugIn.PlugInInit(application, "SettingsPlugIn", null);
        settingsPlugIn.OnLoad(application, EventArgs.Empty);
        var displaySettings = application.Services.GetService<Autodesk.Map.IM.Display.Settings.ISettings>();

        // The map tbp has at least two application option pages, so the plug-ins are filtered by
        // type.
        using (var page = FromTbp<MapOptionsForm>(PlugInType.ApplicationOptionPage))
        {
            page.PlugInInit(application, nameof(MapOptionsForm), null);
            page.OnLoad(page, EventArgs.Empty);
            // Nothing is stored yet, so the parent info option starts unchecked.
            Assert.False(Field<WinForms.CheckBox, MapOptionsForm>(page, "chkLabelParentInfo").Checked);

            Field<WinForms.CheckBox, MapOptionsForm>(page, "chkLabelParentInfo").Checked = true;
            Field<WinForms.CheckBox, MapOptionsForm>(page, "checkBoxForceHighlight").Checked = true;
            // An uncancelled unload stores both options.
            page.OnUnload(page, new Autodesk.Map.IM.Forms.Events.CancelEventArgs());
        }

        // Read back through a new MapSettings on the application settings, not from the page's
        // controls.
        Assert.True(new MapSettings(application.Settings).ShowInfoForLabelsParent);
        Assert.True(displaySettings.ForceHighlight);
        // The same tbp also yields a GGApplicationOptionForm among its application option pages.
        Assert.NotNull(FromTbp<GGApplicationOptionForm>(PlugInType.ApplicationOptionPage));
    }

    private static T Field<T, TPage>(TPage page, string name)
    {
        // Same as the other Field overload, but for any page type, here MapOptionsForm.
        return (T)typeof(TPage).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
    }

    /// <summary>Two point classes and a line class in the document's feature class dictionary.</summary>
    private void CreateFeatureClasses()
    {
        ISchemaInfo schema = connection.GetSchemaInfo();
        var id = schema.CreateAttribute("F_CLASS_ID", false, DataType.Number, 10, 0, null, null);
        var columns = new List<IAttribute> { id };
        columns.AddRange(new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" }.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 200, null)));
        columns.AddRange(new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
        // Extent and tolerance columns take scale 6, while the other number columns have scale 0.
        columns.AddRange(new[] { "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z", "TOLERANCE" }.Select(c => schema.CreateAttribute(c, true, DataType.Number, 20, 6, null, null)));
        schema.CreateTable("TB_DICTIONARY", columns, "TB_DICTIONARY_PK", new[] { id }, null);
        // Each row gives id, name, caption and type: P for the hydrant and valve point classes, L
        // for the pipe. All rows get dimension 2.
        foreach (var row in new[] { new object[] { 1L, "WW_HYDRANT", "Hydrant", "P" }, new object[] { 2L, "WW_PIPE", "Pipe", "L" }, new object[] { 3L, "WW_VALVE", "Valve", "P" } })
        {
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, DIMENSION) values (:id, :name, :caption, :type, 2)", connection))
            {
                command.Parameters.Add("id", (long)row[0]);
                command.Parameters.Add("name", (string)row[1]);
                command.Parameters.Add("caption", (string)row[2]);
                command.Parameters.Add("type", (string)row[3]);
                command.ExecuteNonQuery();
            }
        }
        // The feature classes are created after the rows are inserted and written into the
        // connection's private field.
        typeof(TBConnection).GetField("_featureClasses", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(connection, Activator.CreateInstance(typeof(FeatureClasses), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null));
    }

    [Fact]
    public void TheClassPickerOffersThePointClassesAndKeepsTheListedOnesChecked()
    {
        CreateFeatureClasses();
        var pipe = connection.FeatureClasses["WW_PIPE"];

        // The pipe is handed in as already chosen, so it starts checked.
        using (var picker = new AddFCForm(document, new List<FeatureClass> { pipe }))
        {
            var list = picker.Controls.OfType<WinForms.CheckedListBox>().Single();
            // Each item reads "caption (name)", and all three dictionary classes are listed in
            // this order, the line class included.
            Assert.Equal(new[] { "Hydrant (WW_HYDRANT)", "Pipe (WW_PIPE)", "Valve (WW_VALVE)" }, list.Items.Cast<string>());
            Assert.Equal(new[] { "WW_PIPE" }, picker.NewSelection.Select(fc => fc.Name));

            // Checking index 2 (Valve) and unchecking index 1 (Pipe) leaves only the valve in
            // NewSelection.
            list.SetItemChecked(2, true);
            list.SetItemChecked(1, false);
            Assert.Equal(new[] { "WW_VALVE" }, picker.NewSelection.Select(fc => fc.Name));
        }
    }
}
