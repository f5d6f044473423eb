using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The electric assign logic, as the common document plug-in attaches it to the feature-rule engine of a
    /// document: it joins the engine's delete-child rules, which ask it for the new parent of a child when
    /// a segment, duct or conductor is split, and leaves them when the rules are detached.
    /// </summary>
    public class CommonAssignLogicTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static CommonAssignLogicTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public CommonAssignLogicTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        [Fact]
        public void TheAssignLogicJoinsTheEnginesDeleteChildRules_AndLeavesThemWhenTheRulesAreDetached()
        {
            var engine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
            var rules = new DeleteChildFeaturesRules();
            engine.RegisterFeatureRulePlugin(rules);

            CommonAssignLogic.AttachRules(engine);

            var logics = (List<IFeatureAssignLogic>)typeof(DeleteChildFeaturesRules).GetField("assignLogics", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rules);
            Assert.IsType<CommonAssignLogic>(Assert.Single(logics));

            // the feature-rule handler detaches the rules when the document unloads
            typeof(RuleEngine).GetMethod("InvokeRulesDetached", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, new object[] { EventArgs.Empty });
            Assert.Empty(logics);
        }
    }
}
