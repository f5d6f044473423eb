using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.BaseFeatureRules.Tests
{
    /// <summary>
    /// The feature rules started for the administrator on a new document, as an opened document starts them: every
    /// plug-in that the tbp files of the bin register is loaded and its rules are written to the document.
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
        public void TheAdministratorsHandler_LoadsEveryPlugIn()
        {
            document.System.SetSelectedUser("Topobase", null);
            var handler = new FeatureRulePlugInHandler(document.Connection, null);
            // a plug-in that fails to load is reported here (else the exception dialog ends the process)
            var errors = new List<string>();
            handler.MessageOccurred += (sender, e) =>
            {
                errors.Add(e.Message);
                ((AnomalyLogEventArgs)e).Handled = true;
            };
            handler.LoadAndStartFeatureRules();
            Assert.Empty(errors);
        }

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
