/*
 * Checks that the web layout editor's map and parameter-pair models survive being written to their
 * XML objects and read back. Each test builds a model and takes its XML object. It runs that
 * object through XmlSerializer with ThroughXml and loads the result into a fresh model before
 * comparing fields.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor;
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class WebLayoutModelTests
    {
        /// <summary>
        /// Serializes the value to a string and reads it back in memory, so a field only survives
        /// if the XML object type serializes it.
        /// </summary>
        private static T ThroughXml<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            var buffer = new StringWriter();
            serializer.Serialize(buffer, value);
            return (T)serializer.Deserialize(new StringReader(buffer.ToString()));
        }

        [Fact]
        public void WebLayoutMap_KeepsMapViewAndHyperlinkTargetThroughTheLayoutXml()
        {
            var map = new WebLayoutMap { ResourceId = "Library://Maps/City.MapDefinition", HyperlinkTarget = TargetType.SpecifiedFrame, HyperlinkTargetFrame = "info" };
            map.InitialView.UseMapResourceView = false;
            map.InitialView.CenterX = 7.5;
            map.InitialView.CenterY = 47.25;
            map.InitialView.Scale = 25000;

            var loaded = new WebLayoutMap();
            // The cast to MapType picks the serializer's type, and the fresh map is filled only
            // from what the XML carried.
            loaded.SetXMLObject(ThroughXml((MapType)map.GetXMLObject()));

            Assert.Equal("Library://Maps/City.MapDefinition", loaded.ResourceId);
            Assert.Equal(TargetType.SpecifiedFrame, loaded.HyperlinkTarget);
            Assert.Equal("info", loaded.HyperlinkTargetFrame);
            Assert.False(loaded.InitialView.UseMapResourceView);
            Assert.Equal(47.25, loaded.InitialView.CenterY);
            Assert.Equal(25000, loaded.InitialView.Scale);

            // a map that uses its resource's own view writes no initial view
            map.InitialView.UseMapResourceView = true;
            Assert.Null(((MapType)map.GetXMLObject()).InitialView);
        }

        [Fact]
        public void ParameterPairs_AreFoundByKeyAndWrittenBack()
        {
            var pairs = new WebLayoutParameterPairCollection();
            // An empty collection writes null rather than an empty array.
            Assert.Null(pairs.GetXMLItems());

            pairs.SetFromXML(new[] { new ParameterPairType { Key = "LAYER", Value = "Parcels" }, new ParameterPairType { Key = "MODE", Value = "select" } });

            Assert.Equal("select", pairs.GetPair("MODE").Value);
            Assert.Null(pairs.GetPair("OTHER"));
            // The pair order given to SetFromXML is kept through GetXMLItems and the XML round
            // trip.
            ParameterPairType[] written = ThroughXml(pairs.GetXMLItems());
            Assert.Equal(new[] { "LAYER", "MODE" }, System.Array.ConvertAll(written, p => p.Key));
            Assert.Equal("Parcels", written[0].Value);
        }
    }
}
