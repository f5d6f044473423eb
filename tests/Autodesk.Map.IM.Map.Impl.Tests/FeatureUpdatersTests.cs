/*
 * Builds two throwaway SQLite files per test, creates the dictionary, attribute, topic, info, unit
 * type and PIPE tables by hand, registers PIPE as class 7 and stores one two-vertex line as
 * feature 1. The connection's feature class, topic and unit type collections are then placed by
 * reflection, and Update runs a Modified editor action through the updater FeatureUpdaterFactory
 * picks for a geometry type. Dispose closes both connections and clears the SQLite pools before
 * deleting the files.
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
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.MapServices.ModificationService;
using Autodesk.Map.IM.TbpReader;
using Xunit;

/// <summary>
/// The modification service's updaters, picked by the edited geometry type as the map logic picks them for an editor
/// action, on a line class PIPE of an SQLite model.
/// </summary>
public class FeatureUpdatersTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets fresh files and its own
    /// messages list.
    /// </summary>
    private readonly SqliteFile file = SqliteFile.CreateNew();
    private readonly SqliteFile sysFile = SqliteFile.CreateNew();
    private readonly TBConnection connection;
    private readonly SysConnection sysConnection;
    private readonly List<string> messages = new List<string>();

    /// <summary>
    /// Runs once per test process; the product is set only while still unknown, as ProductInfo is
    /// process-wide, and tbp files are looked up in the test output directory.
    /// </summary>
    static FeatureUpdatersTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
        TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
    }

    public FeatureUpdatersTests()
    {
        sysConnection = new SysConnection(sysFile);
        connection = new TBConnection(file, sysConnection);
        connection.OpenSimple();
        ISchemaInfo schema = connection.GetSchemaInfo();
        Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
            new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
        Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
        Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
        Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
        Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
        Table(schema, "PIPE", new[] { "NAME" }, new string[0], "FID");
        Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Pipes', 'Pipes')");
        // Values follow Table's column order: F_CLASS_ID 7, the five text columns, then seventeen
        // numbers, so TOPIC_ID is 1 (the topic above), the extent runs 0 to 100, TOLERANCE is
        // 0.001 and MODEL_F_CLASS_ID is 7.
        Execute("insert into TB_DICTIONARY values (7, 'PIPE', 'Pipe', 'L', 'N', 'L', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
        SetConnection("_featureClasses", typeof(FeatureClasses));
        SetConnection("_topics", typeof(Topics));
        SetConnection("_unitTypes", typeof(UnitTypes));

        ITable pipe = schema.GetTable("PIPE");
        pipe.Insert(new[] { pipe.GetAttribute("FID"), pipe.GetAttribute("GEOM") }, new object[] { 1L, new LineString(new[] { new LinePoint(0, 0), new LinePoint(1, 1) }) });
    }

    public void Dispose()
    {
        connection.Dispose();
        sysConnection.Dispose();
        // Pooled SQLite connections can keep the files open, so the pools are cleared before
        // File.Delete.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(file.FileName);
        File.Delete(sysFile.FileName);
    }

    /// <summary>
    /// Builds type through its constructor taking the connection, public or not, and stores it in
    /// the TBConnection private field named by field; a wrong name makes GetField return null and
    /// SetValue throw.
    /// </summary>
    private void SetConnection(string field, Type type)
    {
        object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
        typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
    }

    /// <summary>
    /// The key is a non-null Number(10,0) and the primary key, named name_PK; a key called FID also
    /// gets a nullable GEOM column right after it, text columns are Varchar2(100), number columns
    /// Number(10,3).
    /// </summary>
    internal static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
    {
        var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
        var attributes = new List<IAttribute> { id };
        if (key == "FID")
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
    /// Always edits feature 1 of PIPE; the chosen updater reports into messages and returns whether
    /// it saved.
    /// </summary>
    private bool Update(MapInterface.EditorAction.GeometryType geometryType, Geometry geometry)
    {
        Feature pipe = connection.FeatureClasses["PIPE"].GetFeature(1);
        var action = new MapInterface.EditorAction(MapInterface.EditorAction.ActionType.Modified, pipe, geometryType, 1, 1, 7, geometry);
        return FeatureUpdaterFactory.GetFeatureUpdater(geometryType, null).UpdateFeature(messages.Add, action);
    }

    [Fact]
    public void AnEditedLineIsCleanedOfDuplicateVerticesAndSaved()
    {
        // The second and third vertices are 0.0001 apart, under PIPE's 0.001 tolerance, so three
        // vertices should remain.
        var edited = new LineString(new[] { new LinePoint(0, 0), new LinePoint(2, 0), new LinePoint(2, 0.0001), new LinePoint(2, 2) });

        Assert.True(Update(MapInterface.EditorAction.GeometryType.LineString, edited));

        Assert.Equal("Duplicate adjacent vertices were removed.", Assert.Single(messages).Trim());
        var saved = Assert.IsType<LineString>(connection.FeatureClasses["PIPE"].GetFeature(1).Geometry);
        Assert.Equal(new[] { 0.0, 2, 2 }, saved.Select(p => p.X));
        // of the two vertices within the tolerance the later one stays
        Assert.Equal(new[] { 0.0, 0.0001, 2 }, saved.Select(p => p.Y));
    }

    [Fact]
    public void AnUpdaterLeavesAFeatureOfAnotherClassTypeAloneAndOtherGeometryTypesHaveNone()
    {
        // a point for the line class: the point updater refuses the class, the stored line stays
        Assert.False(Update(MapInterface.EditorAction.GeometryType.Point, new Point(5, 5)));
        // Count 2 is the line stored by the constructor, so the refused point was not written.
        Assert.Equal(2, Assert.IsType<LineString>(connection.FeatureClasses["PIPE"].GetFeature(1).Geometry).Count);

        // Polygon has no updater: the factory throws instead of returning null.
        Assert.Throws<NotImplementedException>(() => FeatureUpdaterFactory.GetFeatureUpdater(MapInterface.EditorAction.GeometryType.Polygon, null));
    }
}
