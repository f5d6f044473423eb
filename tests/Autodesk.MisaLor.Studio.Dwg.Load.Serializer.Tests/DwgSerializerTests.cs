/*
 * Tests saving and restoring a DWG load procedure. The serializer writes a model to XML; the test
 * reads that XML back with XmlSerializer into the load-procedure wrapper type. A second serializer
 * is given the wrapper and a fresh model, and Restore copies the settings, source files and
 * per-drawing layer choices into that model. Other tests check what CanSave accepts and that the
 * general factory builds the DWG procedure.
 */
using System.Xml;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Xunit;

namespace Autodesk.MisaLor.Studio.Dwg.Load.Serializer.Tests
{
    public class DwgSerializerTests
    {
        /// <summary>
        /// Turns a loaded XML document back into the serializer's wrapper object, the same form
        /// that Restore reads from.
        /// </summary>
        private static Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure Read(XmlDocument document)
        {
            return (Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure)new XmlSerializer(typeof(Autodesk.MisaLor.Studio.Load.Xml.LoadProcedure))
                .Deserialize(new XmlNodeReader(document));
        }

        [Fact]
        public void ADwgLoadProcedureIsSavedAndRestoredWithItsSettingsAndDrawings()
        {
            DwgLoadProcedure model = new DwgLoadProcedure();
            model.SourceFiles.Add("/data/town.dwg");
            model.Generalization = 25;
            model.ClosedPolylinesToPolygons = true;
            DwgSerializer writer = new DwgSerializer();
            // SetModel must come before WriteXml, so that the writer has a model to write.
            writer.SetModel(model);
            XmlDocument document = new XmlDocument();
            document.Load(writer.WriteXml());

            DwgSerializer reader = new DwgSerializer();
            // The read side needs both its wrapper and its target model set before Restore.
            reader.Wrapper = Read(document);
            DwgLoadProcedure read = new DwgLoadProcedure();
            reader.SetModel(read);
            reader.Restore();

            // The root carries the schema file name in xsi:noNamespaceSchemaLocation.
            Assert.Equal("LoadProcedure-1.1.0.xsd", document.DocumentElement.GetAttribute("noNamespaceSchemaLocation", "http://www.w3.org/2001/XMLSchema-instance"));
            // Each source file is written as a file component named after its path.
            Assert.Equal("/data/town.dwg", document.SelectSingleNode("/LoadProcedure/DwgLoadProcedure/FileComponents/DwgFileComponent/Name").InnerText);
            // the drawing's layer list is empty here (no drawing engine), and an empty list is left out
            Assert.Null(document.SelectSingleNode("//DwgFileComponent/LayerComponents"));
            Assert.Equal(25, read.Generalization);
            Assert.True(read.ClosedPolylinesToPolygons);
            Assert.Equal("/data/town.dwg", read.SourceFiles[0]);
            // Restore rebuilds one file component for each saved drawing and puts them in
            // PreviousComponents.
            DwgFileComponent file = Assert.IsType<DwgFileComponent>(Assert.Single(read.PreviousComponents));
            Assert.Equal("/data/town.dwg", file.FileName);
            Assert.Empty(file.Layers);
        }

        [Fact]
        public void RestoringKeepsEachLayerChoiceAndReplacesTheDrawingsOfAnEarlierRestore()
        {
            XmlDocument document = new XmlDocument();
            // a.dwg has two layers, one selected and one not; b.dwg has no layer list at all.
            document.LoadXml("<LoadProcedure><DwgLoadProcedure><SourceFile>a.dwg</SourceFile><FileComponents>"
                + "<DwgFileComponent><Name>a.dwg</Name><LayerComponents>"
                + "<DwgLayerComponent><Name>Roads</Name><Selected>true</Selected></DwgLayerComponent>"
                + "<DwgLayerComponent><Name>Text</Name><Selected>false</Selected></DwgLayerComponent>"
                + "</LayerComponents></DwgFileComponent>"
                + "<DwgFileComponent><Name>b.dwg</Name></DwgFileComponent>"
                + "</FileComponents><Generalization>100</Generalization><ClosedPolylinesToPolygons>false</ClosedPolylinesToPolygons>"
                + "</DwgLoadProcedure></LoadProcedure>");
            DwgLoadProcedure model = new DwgLoadProcedure();
            DwgSerializer serializer = new DwgSerializer();
            // Restoring the same XML twice into the same model ends with two drawings, not four,
            // so each restore replaces the previous one.
            for (int i = 0; i < 2; i++)
            {
                serializer.Wrapper = Read(document);
                serializer.SetModel(model);
                serializer.Restore();
            }

            Assert.Equal(2, model.PreviousComponents.Count);
            DwgFileComponent first = (DwgFileComponent)model.PreviousComponents[0];
            Assert.Equal(2, first.Layers.Count);
            // Each layer keeps its own saved Selected value.
            Assert.True(((DwgLayerComponent)first.Layers[0]).Selected);
            Assert.Equal("Text", ((DwgLayerComponent)first.Layers[1]).LayerName);
            Assert.False(((DwgLayerComponent)first.Layers[1]).Selected);
            // A drawing saved with no layer list comes back with an empty list, not a null one.
            Assert.Empty(((DwgFileComponent)model.PreviousComponents[1]).Layers);
        }

        [Fact]
        public void OnlyADwgLoadProcedureWithASourceFileCanBeSaved()
        {
            DwgSerializer serializer = new DwgSerializer();
            DwgLoadProcedure model = new DwgLoadProcedure();
            // A procedure with no source file cannot be saved, and neither can a load procedure of
            // another type.
            Assert.False(serializer.CanSave(model));
            model.SourceFiles.Add("/data/town.dwg");
            Assert.True(serializer.CanSave(model));
            Assert.False(serializer.CanSave(new SdfLoadProcedure()));
        }

        [Fact]
        public void WithTheDrawingLoaderBesideItANewDwgLoadProcedureIsTheDrawingLoader()
        {
            // The DWG type is reported as supported, and the factory returns a DWG procedure for
            // it.
            Assert.True(LoadProcedureSerializer.IsSupportedType(FileType.Dwg));
            Assert.IsType<DwgLoadProcedure>(LoadProcedureSerializer.Create(FileType.Dwg));
        }
    }
}
