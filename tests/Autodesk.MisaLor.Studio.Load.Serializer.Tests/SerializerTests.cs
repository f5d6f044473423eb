/*
 * Checks that load procedure serializers carry a model's settings through XML and back, and that
 * the serializer factory picks a loader for each file type. RoundTrip writes the model's XML and
 * parses it into the generated Xml.LoadProcedure wrapper with XmlSerializer. It then hands that
 * wrapper to a second serializer and restores it into a fresh model, so each test reads values
 * from a different object than the one it wrote. The helper depends on this order: SetModel, then
 * WriteXml on the writer; then Wrapper, SetModel and Restore on the reader.
 */
using System.Xml;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Xunit;

namespace Autodesk.MisaLor.Studio.Load.Serializer.Tests
{
    public class SerializerTests
    {
        /// <summary>Writes the model's document and restores it into a fresh model, as Save and Open do.</summary>
        private static T RoundTrip<T>(LoadProcedureSerializer writer, LoadProcedureSerializer reader, LoadProcedure model, T fresh, out XmlDocument document) where T : LoadProcedure
        {
            writer.SetModel(model);
            document = new XmlDocument();
            document.Load(writer.WriteXml());
            // The wrapper is deserialized through an XmlNodeReader, so the reader sees the same
            // XmlDocument that the tests query with XPath.
            reader.Wrapper = (Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure)new XmlSerializer(typeof(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure))
                .Deserialize(new XmlNodeReader(document));
            reader.SetModel(fresh);
            reader.Restore();
            return fresh;
        }

        [Fact]
        public void AnSdfLoadProcedureIsSavedAndRestoredWithItsGeneralizationAndKeyTreatment()
        {
            SdfLoadProcedure model = new SdfLoadProcedure();
            model.SourceFiles.Add("/data/roads.sdf");
            model.CoordinateSystem = "LOCAL_CS[\"XY-M\"]";
            model.LayersFolder = "Layers";
            model.Generalization = 40;
            model.SdfKeyTreatment = SdfKeyTreatment.MergeDuplicates;

            XmlDocument document;
            // Separate writer and reader instances keep any state held by the writer from reaching
            // the restored model.
            SdfLoadProcedure read = RoundTrip(new SdfSerializer(), new SdfSerializer(), model, new SdfLoadProcedure(), out document);

            // The SDF settings sit in an SdfLoadProcedure element below the root LoadProcedure
            // element.
            Assert.NotNull(document.SelectSingleNode("/LoadProcedure/SdfLoadProcedure"));
            Assert.Equal("/data/roads.sdf", read.SourceFiles[0]);
            Assert.Equal("LOCAL_CS[\"XY-M\"]", read.CoordinateSystem);
            Assert.Equal("Layers", read.LayersFolder);
            Assert.Equal(40, read.Generalization);
            Assert.Equal(SdfKeyTreatment.MergeDuplicates, read.SdfKeyTreatment);
        }

        [Fact]
        public void AShpLoadProcedureKeepsWhetherItConvertsToSdf()
        {
            ShpLoadProcedure model = new ShpLoadProcedure();
            // Without this setting the shapefile loader converts to SDF, as the shapefile
            // packaging test shows, so reading back false proves the flag was written and
            // restored.
            model.ConvertToSdf = false;
            model.Generalization = 75;

            XmlDocument document;
            ShpLoadProcedure read = RoundTrip(new ShpSerializer(), new ShpSerializer(), model, new ShpLoadProcedure(), out document);

            Assert.False(read.ConvertToSdf);
            Assert.Equal(75, read.Generalization);
        }

        [Theory]
        [InlineData(FileType.Sdf, typeof(SdfLoadProcedure))]
        [InlineData(FileType.Shp, typeof(ShpLoadProcedure))]
        [InlineData(FileType.SQLite, typeof(SQLiteLoadProcedure))]
        [InlineData(FileType.Tif, typeof(RasterLoadProcedure))]
        public void ANewLoadProcedureOfAFileTypeIsItsLoader(FileType fileType, System.Type expected)
        {
            // Tif maps to the raster loader, so a file type need not share its loader's name.
            Assert.IsType(expected, LoadProcedureSerializer.Create(fileType));
        }

        [Fact]
        public void WithoutTheDrawingAddOnDwgLoadsAreNotSupported()
        {
            // Dwg is reported as unsupported and Create returns null for it rather than throwing,
            // while Sdf stays supported in the same run.
            Assert.False(LoadProcedureSerializer.IsSupportedType(FileType.Dwg));
            Assert.Null(LoadProcedureSerializer.Create(FileType.Dwg));
            Assert.True(LoadProcedureSerializer.IsSupportedType(FileType.Sdf));
        }
    }
}
