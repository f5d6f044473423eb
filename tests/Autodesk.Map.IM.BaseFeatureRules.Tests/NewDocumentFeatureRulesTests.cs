using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    /// <summary>
    /// A label class made on a new document (the administrator's starting of every rule plug-in is tested with the
    /// administrator, over the plug-ins beside it).
    /// </summary>
    public class NewDocumentFeatureRulesTests : IDisposable
    {
        private readonly NewDocument document = new NewDocument();

        static NewDocumentFeatureRulesTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void ALabelClassMadeForAClass_IsItsLabelFeatureClass()
        {
            FeatureClass parent = new FeatureClass(document.Connection, "PT", "Points", FeatureClassType.Point, document.Connection.Topics.Add("T", "T"));
            parent.Create();
            new FeatureClass(document.Connection, "PT_TBL", "Point labels", FeatureClassType.Label, parent.ParentTopic, parent.ID).Create();
            Assert.Equal("PT_TBL", document.Connection.FeatureClasses["PT"].LabelFeatureClass?.Name);
        }
    }
}
