/*
 * Feeds hand-written XML strings to the web configuration classes and checks the XML they give
 * back: which initial view an application definition keeps, that its widget fix can run twice,
 * where a layer definition inserts new property mappings, and how the basic web layout fills a
 * template file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.Map.IM.Map.GWS.WebConfiguration;
using Xunit;

namespace Autodesk.Map.IM.Map.GWS.WebConfiguration.Tests
{
    // What the publish listener hands the engine: the application definition (its initial view is
    // kept for the basic web layout) and each layer definition (attribute mappings are added).
    public class WebConfigurationTests
    {
        /// <summary>
        /// {0} takes the map Type; CenterX carries a thousands separator, so reading it back as
        /// 1234.5 shows the group separator is accepted.
        /// </summary>
        private const string AppDef =
            "<ApplicationDefinition><MapSet><MapGroup><InitialView><CenterX>1,234.5</CenterX><CenterY>-7</CenterY><Scale>500</Scale></InitialView>" +
            "<Map><Type>{0}</Type><Extension><ResourceId>Library://Site/Maps/A.MapDefinition</ResourceId></Extension></Map></MapGroup></MapSet></ApplicationDefinition>";

        [Fact]
        public void ApplicationDefinition_KeepsTheInitialViewOfAMisaLorMapOnly()
        {
            var definition = new ApplicationDefinition(string.Format(AppDef, "MisaLor"));
            Assert.NotNull(definition.InitialView);
            Assert.Equal(1234.5, definition.InitialView.CenterX);
            Assert.Equal(-7, definition.InitialView.CenterY);
            Assert.Equal(500, definition.InitialView.CurrentScale);

            // Any other map type, here Google, keeps no initial view, and an empty definition
            // string is rejected with ArgumentNullException.
            Assert.Null(new ApplicationDefinition(string.Format(AppDef, "Google")).InitialView);
            Assert.Throws<ArgumentNullException>(() => new ApplicationDefinition(""));
        }

        [Fact]
        public void ApplicationDefinition_FixPassesCommentsInContainersAndKeepsItsWidgetsOnASecondRun()
        {
            // The XML comment sits inside the Toolbar container ahead of its Item, so Fix must
            // step over a child that is not an element.
            var definition = new ApplicationDefinition("<ApplicationDefinition><WidgetSet><Container><Name>Toolbar</Name><!-- tools -->" +
                "<Item><Function>Widget</Function><Widget>Print</Widget></Item></Container></WidgetSet></ApplicationDefinition>");
            definition.Fix();
            // The first Fix's output is parsed and fixed again; each of the four widget types must
            // then occur exactly once, so the second run adds no duplicates.
            var again = new ApplicationDefinition(definition.GetDefinition());
            again.Fix();

            var doc = new XmlDocument();
            doc.LoadXml(again.GetDefinition());
            foreach (string type in new[] { "TBAppMenus", "FeatureEditorAndSnap", "QuickPlot", "FeatureInspector" })
                Assert.Equal(1, doc.SelectNodes("//Widget[Type='" + type + "']").Count);
        }

        [Fact]
        public void LayerDefinition_AddsMissingMappingsBeforeTheGeometry()
        {
            const string layer =
                "<LayerDefinition><VectorLayerDefinition><ResourceId>Library://A.FeatureSource</ResourceId><FeatureName>DOC:Schema:PIPE</FeatureName>" +
                "<PropertyMapping><Name>ID</Name><Value>Id</Value></PropertyMapping><Geometry>GEOM</Geometry></VectorLayerDefinition></LayerDefinition>";
            var definition = new LayerDefinition(layer);
            // The name splits at its first colon: DOC becomes DocumentName and the rest, later
            // colons included, stays as FeatureName.
            Assert.Equal("DOC", definition.DocumentName);
            Assert.Equal("Schema:PIPE", definition.FeatureName);

            // The result tells whether anything was added: ID alone is already mapped, so false;
            // NAME is new, so true.
            Assert.False(definition.AddPropertyMapping(new Dictionary<string, string> { { "ID", "Id" } }));
            Assert.True(definition.AddPropertyMapping(new Dictionary<string, string> { { "ID", "Id" }, { "NAME", "Name" } }));

            var doc = new XmlDocument();
            doc.LoadXml(definition.GetDefinition());
            XmlNodeList mappings = doc.GetElementsByTagName("PropertyMapping");
            Assert.Equal(2, mappings.Count);
            Assert.Equal("NAME", mappings[1]["Name"].InnerText);
            // The new mapping follows the existing ID mapping but still comes before the Geometry
            // element.
            Assert.Equal("Geometry", mappings[1].NextSibling.Name);
        }

        [Fact]
        public void BasicWebLayout_FillsMapAndViewIntoTheTemplate()
        {
            // GenerateBasicWebLayout takes a path, so the template goes to a temporary file: {0}
            // gets the map resource id, {1} the view XML, and finally removes the file even when
            // the assert fails.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "<WebLayout><Map>{0}</Map>{1}</WebLayout>");
                Assert.Equal("<WebLayout><Map>Library://M.MapDefinition</Map><InitialView/></WebLayout>",
                    WebLayoutGenerator.GenerateBasicWebLayout(path, "Library://M.MapDefinition", "<InitialView/>"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
