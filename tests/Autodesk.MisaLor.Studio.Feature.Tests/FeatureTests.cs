/*
 * Checks the DrawingSource document factory, how DataFilesBuffer merges and removes entries, and
 * how FeatureClass splits a schema-qualified class name.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Feature;
using Xunit;

namespace Autodesk.MisaLor.Studio.Feature.Tests
{
    public class FeatureTests
    {
        [Fact]
        public void ANewDrawingSourceDocumentNamesItsDwfInTheSitesDataFolder()
        {
            DrawingSource source = (DrawingSource)new XmlSerializer(typeof(DrawingSource)).Deserialize(DrawingSource.CreateDocument("roads.dwf"));

            Assert.Equal("%MG_DATA_FILE_PATH%roads.dwf", source.SourceName);
            // The new document names no sheet, so Sheet deserializes as null.
            Assert.Null(source.Sheet);
        }

        [Fact]
        public void ABufferedFileOfAKnownNameReplacesTheServersCopyAndOthersAreAdded()
        {
            DataFilesBuffer buffer = new DataFilesBuffer();
            int changes = 0;
            buffer.ContentChanged += (s, e) => changes++;
            // An item made from a name alone stands for the server's copy of that file.
            buffer.Set(new[] { new DataFilesBufferItem("roads.shp") });

            // Items made from local files merge by file name: roads.shp matches the held entry and
            // replaces it, so the count stays at 2, while roads.dbf is new. Each Set call raised
            // ContentChanged once, hence the count of 2.
            buffer.Set(new[] { new DataFilesBufferItem(new FileInfo("/tmp/roads.shp")), new DataFilesBufferItem(new FileInfo("/tmp/roads.dbf")) });

            Assert.Equal(2, buffer.Count);
            Assert.True(buffer["roads.shp"].ExistsOnServer);
            Assert.True(buffer["roads.shp"].ReplacesExisting);
            Assert.True(buffer["roads.dbf"].NewEntry);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void RemovingAFileTheBufferDoesNotHoldIsRefused()
        {
            DataFilesBuffer buffer = new DataFilesBuffer();
            buffer.Set(new[] { new DataFilesBufferItem("roads.shp") });

            // A name the buffer does not hold throws FileNotFoundException and a null name throws
            // ArgumentNullException; neither removes anything, because the held file is still
            // there to remove afterwards.
            Assert.Throws<FileNotFoundException>(() => buffer.Remove(new[] { "rivers.shp" }));
            Assert.Throws<ArgumentNullException>(() => buffer.Remove(new string[] { null }));
            buffer.Remove(new[] { "roads.shp" });
            Assert.Equal(0, buffer.Count);
        }

        [Theory]
        [InlineData("S1:Parcels", "S1", "Parcels")]
        [InlineData("Parcels", "", "Parcels")]
        public void AQualifiedClassNameSplitsIntoSchemaAndName(string qualified, string schema, string name)
        {
            // A name without a colon gives an empty schema, not null.
            Assert.Equal(schema, FeatureClass.GetSchema(qualified));
            Assert.Equal(name, FeatureClass.GetName(qualified));
        }
    }
}
