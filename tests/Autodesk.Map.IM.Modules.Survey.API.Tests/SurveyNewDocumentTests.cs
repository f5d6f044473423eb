using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Modules.Survey.API.Database;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Survey.API.Tests
{
    /// <summary>
    /// The survey data model installed into a new document (after the administrator's feature-rule load, which makes the
    /// rule definitions its 1.0.5 and 1.0.12 steps attach), and the net plan's accuracy ellipses computed on its classes.
    /// </summary>
    public class SurveyNewDocumentTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static SurveyNewDocumentTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void TheModelInstalls_AndTheAccuracyEllipsesAreBuiltFromTheCalculationPoints()
        {
            TBConnection connection = document.Connection;
            document.System.SetSelectedUser("Topobase", null);
            var featureRules = new FeatureRulePlugInHandler(connection, null);
            // a rule that fails to load fails the test (the handler's exception dialog would end the process)
            featureRules.MessageOccurred += (sender, e) => Assert.False(e is ErrorLogEventArgs, e.Message);
            featureRules.LoadAndStartFeatureRules();
            var plugIn = document.Install<SurveyStructureUpdater>();
            Assert.Equal(plugIn.GetLatestVersion(), plugIn.GetCurrentVersion());
            Assert.Equal("TB SURVEY SYSTEM", connection.FeatureClasses["TB_SUR_CONTROL_DISTANCE"].ParentTopic.Name);

            // a calculation point of project 7 with its accuracy, as the point calculation stores it
            FeatureClass points = connection.FeatureClasses["TB_SUR_CALC_POINT"];
            Feature point = points.CreateFeature();
            point.Attributes["FID_PROJECT"].Value = 7L;
            point.Attributes["EMA"].Value = 0.012;
            point.Attributes["EM_BEARING"].Value = 50.0;
            point.Geometry = new Point(2600000, 1200000);
            points.InsertFeature(ref point);

            SurveyNetPlan.BuildAccuracyEllipses(7L, connection);
            using (var command = new Command("select EMA, ORIENTATION, FID_CALC_POINT from TB_SUR_ACCURACY_ELL", connection))
            using (var reader = command.ExecuteReader())
            {
                Assert.True(reader.Read());
                Assert.Equal(0.012, Convert.ToDouble(reader[0]));
                Assert.Equal(50.0, Convert.ToDouble(reader[1]));
                Assert.Equal(point.FID, Convert.ToInt64(reader[2]));
                Assert.False(reader.Read());
            }
        }
    }
}
