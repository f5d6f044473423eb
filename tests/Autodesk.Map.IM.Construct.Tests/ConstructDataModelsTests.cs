using System;
using System.IO;
using Autodesk.Map.IM.Construct.DataModel;
using Autodesk.Map.IM.Construct.DataStructureDimension;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Construct.Tests
{
    /// <summary>
    /// The CoGo and dimension data models installed into a new document, as the New dialog installs them together:
    /// the CoGo tools' classes, their report table and the CoGo report that the installation's Template folder holds.
    /// </summary>
    public class ConstructDataModelsTests : IDisposable
    {
        private readonly NewDocument document;

        static ConstructDataModelsTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ConstructDataModelsTests()
        {
            document = new NewDocument();
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheCogoAndDimensionModelsInstallAndTheCogoToolsKnowTheirClasses()
        {
            document.Install<CogoUpdatePlugIn>();
            document.Install<DimensionUpdatePlugIn>();
            TBConnection connection = document.Connection;

            // the classes the CoGo edit tools work on, which they recognise through the installed model
            Assert.True(CogoUpdatePlugIn.IsCoGoFeatureClass(connection.FeatureClasses["CONSTRUCT_LINES"]));
            Assert.True(CogoUpdatePlugIn.IsCoGoFeatureClass(connection.FeatureClasses["CONSTRUCT_POINTS"]));
            Assert.NotNull(connection.FeatureClasses["CONSTRUCT_MARKERS"].Attributes["ORIENTATION"]);
            using (var command = new Command("select CAPTION from TB_RPT_REPORT where MODULNAME = 'TB_COGO'", connection))
                Assert.Equal("CoGo calculations", command.ExecuteScalar());
            Assert.True(connection.DataModelCodes.ContainsKey(DimensionUpdatePlugIn.DMCode));

            // a dimension class made as the administrator makes one: its line, point and label classes are recorded in
            // the dimension model's table, where the dimensioning tools look them up
            var dimension = new FeatureClass(connection, "ROAD_DIMENSION", "Road dimension", FeatureClassType.Dimension, connection.Topics["COGO"], -1);
            dimension.Create(false);
            using (var command = new Command("select LINE_F_CLASS_ID from TB_DIMENSION where DIMENSION_F_CLASS_ID = " + dimension.ID, connection))
                Assert.Equal(connection.FeatureClasses["ROAD_DIMENSION_L"].ID, Convert.ToInt64(command.ExecuteScalar()));
        }
    }
}
