using System;
using System.IO;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Templates.DataModel;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The templates' data model installed into a new document, and the template rules on the feature group classes it makes.
    /// </summary>
    public class TemplatesDataModelTests : IDisposable
    {
        private readonly NewDocument document;

        static TemplatesDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public TemplatesDataModelTests()
        {
            document = new NewDocument();
        }

        public void Dispose() => document.Dispose();

        private long Insert(FeatureClass featureClass, params (string Name, object Value)[] values)
        {
            Feature feature = featureClass.CreateFeature();
            foreach (var value in values)
                feature.Attributes[value.Name].Value = value.Value;
            featureClass.InsertFeature(ref feature);
            return feature.FID;
        }

        private long Count(string table)
        {
            using (var command = new Command("select count(*) from " + table, document.Connection))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        [Fact]
        public void ADocumentWithoutTheModule_HasNoOpenUpdate()
        {
            // the templates are applied by default, that is, chosen in the New dialog's module list; a document that
            // was made without them opens without an update (the update forms' document plug-in runs the open ones)
            var handler = new Autodesk.Map.IM.Update.UpdatePlugInHandler(document.Connection, null);
            Assert.True(new TemplateUpdatePlugin().IsAppliedByDefault);
            Assert.False(handler.HasOpenUpdates);
            handler.PerformUpdateSilently();
        }

        [Fact]
        public void TheModelInstallsAndTheTemplateRulesDeleteAnInstanceWithItsMember()
        {
            var plugIn = document.Install<TemplateUpdatePlugin>();
            TBConnection connection = document.Connection;
            Assert.Equal(plugIn.GetLatestVersion(), plugIn.GetCurrentVersion());
            FeatureClass groups = connection.FeatureClasses["TB_FEATURE_GROUP"];
            FeatureClass members = connection.FeatureClasses["TB_FEATURE_GROUP_FEATURE"];
            Assert.Equal(FeatureClassType.Attribute, groups.Type);

            // a class of the user's, two of whose features make up a template instance in the model's classes
            var poles = new FeatureClass(connection, "POLE", "Pole", FeatureClassType.Attribute, connection.Topics["TEMPLATES"], -1);
            poles.Create(false);
            long pole1 = Insert(poles), pole2 = Insert(poles);
            long group = Insert(groups, ("FID_TEMPLATE", 1L));
            Insert(members, ("FID_FEATURE_GROUP", group), ("F_CLASS_ID", poles.ID), ("FID_FEATURE", pole1));
            Insert(members, ("FID_FEATURE_GROUP", group), ("F_CLASS_ID", poles.ID), ("FID_FEATURE", pole2));

            // the feature group list as the templates' document plug-in registers it when the document opens
            typeof(Extensions).GetMethod("RegisterFeatureGroupList", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { connection, new FeatureGroupList(connection), false });
            var rules = new TemplateRules { RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection)) };
            var before = new FidCancelEventArgs(poles, pole2);
            rules.UpdateTemplateInstances_BD(new[] { before });
            Assert.False(before.Cancel);
            poles.DeleteFeature(pole2);
            object mark;
            Assert.True(((IDataContainer)before).TryGetValue(rules.Key, out mark));
            var after = new FidEventArgs(poles, pole2);
            ((IDataContainer)after).SetValue(rules.Key, mark);
            rules.UpdateTemplateInstances_AD(new[] { after });

            Assert.Equal(0, Count("POLE"));
            Assert.Equal(0, Count("TB_FEATURE_GROUP"));
            Assert.Equal(0, Count("TB_FEATURE_GROUP_FEATURE"));
        }
    }
}
