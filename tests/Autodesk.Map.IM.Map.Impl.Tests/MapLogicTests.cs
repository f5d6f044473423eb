/*
 * Tests the map logic that the map logic service creates for the shared SQLite document while the
 * map application plug-in from the tbp is loaded. LoadMapApplication first builds the connection's
 * info table and writes the UFID, jobs and settings objects into the connection's private fields
 * by reflection. It then initializes the plug-in against the test application. Each test asks the
 * service for a map logic while the plug-in is loaded and unloads the plug-in in a finally block.
 * The HostMap drawing records the selected entities, erased ids and highlight modes that reach it,
 * and each test sets map.Members first to choose which drawing members exist.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.TbpReader;
using Xunit;

/// <summary>
/// The map logic on the document of <see cref="MapOptionPagesTests"/>: the map application plug-in of the part's tbp
/// registers its provider, so the map logic service hands the application's documents a MapLogicImpl in place of
/// 129's NullMapLogic; that map logic allows what the drawing implements and hands it on.
/// </summary>
public partial class MapOptionPagesTests
{
    private MapApplication LoadMapApplication()
    {
        // the model's info table (no default coordinate system in it), and the change log, the jobs and the settings, which a full
        // open of the document loads with the meta data
        var schema = connection.GetSchemaInfo();
        // ID is a number column of precision 10 and scale 0, not nullable. The same attribute
        // object is passed both as the first column and as the primary key list.
        var id = schema.CreateAttribute("ID", false, Autodesk.Map.IM.Data.DataType.Number, 10, 0, null, null);
        schema.CreateTable("TB_INFO", new[] { id, schema.CreateAttribute("PARAM", true, Autodesk.Map.IM.Data.DataType.Varchar2, null, null, 200, null),
            schema.CreateAttribute("VALUE_CHAR", true, Autodesk.Map.IM.Data.DataType.Varchar2, null, null, 200, null),
            schema.CreateAttribute("COMMENTARY", true, Autodesk.Map.IM.Data.DataType.Varchar2, null, null, 200, null),
            schema.CreateAttribute("VALUE_NUMBER", true, Autodesk.Map.IM.Data.DataType.Number, 10, 0, null, null) }, "TB_INFO_PK", new[] { id }, null);
        // Each tuple pairs a private TBConnection field with the type of the object written into
        // it.
        foreach (var (field, type) in new[] { ("_ufids", typeof(Autodesk.Map.IM.Data.UFID)), ("_jobs", typeof(Autodesk.Map.IM.Data.Jobs3.Jobs)), ("_settingList", typeof(Autodesk.Map.IM.Data.Doc.TbSettingList)) })
        {
            // The binding flags also reach non-public constructors. Each constructor gets the
            // connection as its only argument.
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(Autodesk.Map.IM.Data.TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }
        // Picks the plug-in of the map implementation's tbp that is a MapApplication. FromTbp
        // throws unless there is exactly one.
        var plugIn = FromTbp<MapApplication>(PlugInType.ApplicationPlugIn);
        // Initialization comes before any CreateMapLogic call. The first test shows the service
        // returns a MapLogicImpl only while this plug-in is loaded.
        plugIn.PlugInInit(application, nameof(MapApplication), null);
        return plugIn;
    }

    [Fact]
    public void TheMapApplicationOfTheTbpGivesDocumentsTheMapLogicUntilItIsUnloaded()
    {
        var plugIn = LoadMapApplication();
        MapLogic logic;
        try
        {
            // The finally block unloads the plug-in even if creation throws, so the plug-in's
            // registration does not outlive the test.
            logic = MapLogicService.GetInstance().CreateMapLogic(application, connection);
        }
        finally
        {
            plugIn.OnUnload(plugIn, EventArgs.Empty);
        }
        // The map logic created before the unload stays in use, and the using block disposes it.
        using (logic)
        {
            Assert.IsType<MapLogicImpl>(logic);
            // The connection returns the very same instance, so creating the map logic also
            // attaches it to the connection.
            Assert.Same(logic, connection.GetMapLogic());
        }

        // After the unload, the same application and connection no longer get a MapLogicImpl.
        Assert.IsNotType<MapLogicImpl>(MapLogicService.GetInstance().CreateMapLogic(application, connection));
    }

    /// <summary>
    /// Runs the same load, create and unload sequence as the first test. The caller owns the result
    /// and disposes it.
    /// </summary>
    private MapLogic CreateMapLogic()
    {
        var plugIn = LoadMapApplication();
        try
        {
            return MapLogicService.GetInstance().CreateMapLogic(application, connection);
        }
        finally
        {
            plugIn.OnUnload(plugIn, EventArgs.Empty);
        }
    }

    /// <summary>A line class PIPE, as the updaters' tests make it.</summary>
    private void CreatePipeClass()
    {
        ISchemaInfo schema = connection.GetSchemaInfo();
        // The dictionary insert below gives no column list, so its 23 values follow this table's
        // column order: F_CLASS_ID, the five text columns, then the seventeen number columns.
        FeatureUpdatersTests.Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
            new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
        FeatureUpdatersTests.Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
        FeatureUpdatersTests.Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
        FeatureUpdatersTests.Table(schema, "PIPE", new[] { "NAME" }, new string[0], "FID");
        Factory.GetInstance(connection).CreateStructureSupport(connection).CreateSequence("TB_UFID_S", 1);
        // Traced by position, the dictionary row is class 7, PIPE, type L, in topic 1, active,
        // extent 0 to 100 in x and y, tolerance 0.001 and dimension 2.
        foreach (var sql in new[] { "insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Pipes', 'Pipes')",
            "insert into TB_DICTIONARY values (7, 'PIPE', 'Pipe', 'L', 'N', 'L', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)" })
        {
            using (var command = new Autodesk.Map.IM.Data.Provider.Command(sql, connection))
                command.ExecuteNonQuery();
        }
    }

    /// <summary>What loading the meta tables gives the connection: its feature classes and topics.</summary>
    private void LoadFeatureClasses()
    {
        // Runs after the dictionary rows exist, so the feature classes and topics created here can
        // see PIPE.
        foreach (var (field, type) in new[] { ("_featureClasses", typeof(FeatureClasses)), ("_topics", typeof(Topics)) })
        {
            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }
    }

    [Fact]
    public void DrawnEntitiesInsertedFromTheDrawingBecomeFeaturesOfTheClassAndLeaveTheDrawing()
    {
        CreatePipeClass();
        // Select, GetNativeEntities and EraseNativeEntities are the drawing members the insert
        // needs. HostMap answers with Selected and records the ids it is asked to erase.
        map.Members = MapInterface.ImplementedMask.Select | MapInterface.ImplementedMask.GetNativeEntities | MapInterface.ImplementedMask.EraseNativeEntities;
        // The line runs from (0,0) to (3,4), so its length is 5 (a 3-4-5 triangle). The stored
        // feature is checked against that length.
        var line = new LineString(new[] { new LinePoint(0, 0), new LinePoint(3, 4) });
        // A single lightweight polyline with entity id 42. That id is the one expected in
        // map.Erased afterwards.
        map.Selected = new[]
        {
            new MapInterface.NativeEntity(MapInterface.NativeEntity.NativeGeometryType.LWPolyline, 42, -1, -1, null, line, null, null, null),
        };

        using (MapLogic logic = CreateMapLogic())
        {
            // Called after CreateMapLogic, so the feature classes are loaded only when the test
            // needs PIPE.
            LoadFeatureClasses();
            // HostMap ignores the prompt text and the onlyOne flag and returns Selected as it is.
            FeatureList inserted = logic.InsertEntitiesFromGraphics(connection.FeatureClasses["PIPE"], "Select the lines", false);

            Feature pipe = Assert.Single(inserted);
            // Reads the feature back from the class by its FID and compares the geometry length to
            // 6 decimal places.
            Assert.Equal(5.0, ((LineString)connection.FeatureClasses["PIPE"].GetFeature(pipe.FID).Geometry).Length, 6);
            // Once turned into a feature, the drawing entity is erased, and only that entity.
            Assert.Equal(new[] { 42L }, map.Erased);
        }
    }

    [Fact]
    public void TheMapLogicAllowsWhatTheDrawingImplementsHandsHighlightingOnAndRefusesTheRest()
    {
        // Only Select and HighlightFeatures are implemented, and the map logic's validity answers
        // follow this mask.
        map.Members = MapInterface.ImplementedMask.Select | MapInterface.ImplementedMask.HighlightFeatures;
        var plugIn = LoadMapApplication();
        MapLogic logic;
        try
        {
            logic = MapLogicService.GetInstance().CreateMapLogic(application, connection);
        }
        finally
        {
            plugIn.OnUnload(plugIn, EventArgs.Empty);
        }

        using (logic)
        {
            // HighlightFeatures is valid because the drawing implements it. UnhighlightFeatures
            // and DigitizePoint are not valid because the mask lacks them.
            Assert.True(logic.IsValid(MapLogic.Members.HighlightFeatures));
            Assert.False(logic.IsValid(MapLogic.Members.UnhighlightFeatures));
            Assert.False(logic.IsValid(MapLogic.Members.DigitizePoint));

            // Passes no FIDs and Flash mode. HostMap records only the mode, cast to int.
            logic.HighlightFeatures((long[])null, MapLogic.HighlightModes.Flash, false);
            Assert.Equal(new[] { (int)MapLogic.HighlightModes.Flash }, map.Highlighted);

            // A member outside the mask throws instead of reaching the drawing.
            Assert.Throws<NotValidInCurrentContextException>(() => logic.UnhighlightFeatures());
        }
    }
}
