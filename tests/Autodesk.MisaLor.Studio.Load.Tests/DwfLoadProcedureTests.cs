/*
 * Runs DwfLoadProcedure.Execute on DWF files built on the fly and inspects the resource package it
 * writes. WriteDwf makes a package in which each section carries a page size. Content finds a
 * resource's SETRESOURCE operation in the package manifest and loads the zip entry it names, and
 * each test checks resource ids or that content. Each test instance gets its own temporary folder,
 * created in the constructor and deleted with its contents in Dispose, which xUnit calls after
 * each test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using Autodesk.MisaLor.Studio.Load;
using Xunit;

namespace Autodesk.MisaLor.Studio.Load.Tests
{
    public class DwfLoadProcedureTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps the folders of parallel or earlier runs apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "DwfLoadTests_" + Guid.NewGuid().ToString("N"));

        public DwfLoadProcedureTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the generated DWF files and packages.
            Directory.Delete(folder, true);
        }

        /// <summary>A DWF package: the text header, then a zip with a manifest and one descriptor per section.</summary>
        private static void WriteDwf(string path, params string[] sheets)
        {
            // The zip is built in memory first because the text header has to come before it in
            // the file.
            MemoryStream zipBytes = new MemoryStream();
            // leaveOpen is true, so disposing the archive writes its central directory but leaves
            // zipBytes readable for the copy below.
            using (ZipArchive zip = new ZipArchive(zipBytes, ZipArchiveMode.Create, true))
            {
                StringBuilder manifest = new StringBuilder("<dwf:Manifest xmlns:dwf='DWF-Manifest:6.0'><dwf:Sections>");
                for (int i = 0; i < sheets.Length; i++)
                {
                    // Section i is named s{i}, and its descriptor is at s{i}/descriptor.xml; the
                    // title becomes the sheet name the loader reports.
                    manifest.AppendFormat("<dwf:Section type='com.autodesk.dwf.ePlot' name='s{0}' title='{1}'><dwf:Resources>" +
                        "<dwf:Resource role='descriptor' href='s{0}/descriptor.xml'/></dwf:Resources></dwf:Section>", i, sheets[i]);
                    // Paper size grows with the index: the second sheet (i = 1) is 200 by 100 mm,
                    // the values the first test expects as its extent maxima.
                    Write(zip, "s" + i + "/descriptor.xml",
                        string.Format("<ePlot:Page xmlns:ePlot='DWF-ePlot:6.0'><ePlot:Paper units='mm' width='{0}' height='{1}'/></ePlot:Page>", 100 * (i + 1), 50 * (i + 1)));
                }
                manifest.Append("</dwf:Sections></dwf:Manifest>");
                // The manifest is written after the loop because its section list is complete only
                // then.
                Write(zip, "manifest.xml", manifest.ToString());
            }
            using (FileStream file = File.Create(path))
            {
                byte[] header = Encoding.ASCII.GetBytes("(DWF V06.00)");
                file.Write(header, 0, header.Length);
                // WriteTo copies the whole buffer whatever the stream's position, so no rewind is
                // needed.
                zipBytes.WriteTo(file);
            }
        }

        private static void Write(ZipArchive zip, string name, string text)
        {
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open()))
                writer.Write(text);
        }

        private static string Read(ZipArchive zip, string name)
        {
            using (StreamReader reader = new StreamReader(zip.GetEntry(name).Open()))
                return reader.ReadToEnd();
        }

        /// <summary>The content document the package stores for a resource.</summary>
        private static XmlDocument Content(ZipArchive zip, string resourceId)
        {
            XmlDocument manifest = new XmlDocument();
            manifest.LoadXml(Read(zip, "MgResourcePackageManifest.xml"));
            XmlNode operation = manifest.SelectSingleNode(
                "//Operation[Name='SETRESOURCE' and Parameters/Parameter[Name='RESOURCEID']/Value='" + resourceId + "']");
            XmlDocument content = new XmlDocument();
            content.LoadXml(Read(zip, operation.SelectSingleNode("Parameters/Parameter[Name='CONTENT']/Value").InnerText));
            return content;
        }

        [Fact]
        public void ExecutePackagesTheDrawingWithItsSheetsAndALayerOnTheFirstSheet()
        {
            string dwf = Path.Combine(folder, "site plan.dwf");
            WriteDwf(dwf, "Model", "Layout1");
            string package = Path.Combine(folder, "out.mgp");

            DwfLoadProcedure procedure = new DwfLoadProcedure();
            procedure.SourceFiles.Add(dwf);
            procedure.CoordinateSystem = "LOCAL_CS[\"XY-M\"]";
            procedure.SpatialDataSourcesFolder = "Data";
            procedure.LayersFolder = "Layers";
            procedure.Execute(package, null, false);

            // Only the first two ids are compared, and the drawing source comes before its layer.
            Assert.Equal(new[] { "Library://Data/site plan.DrawingSource", "Library://Layers/site plan.LayerDefinition" },
                new[] { procedure.ResourceIds[0], procedure.ResourceIds[1] });
            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                XmlDocument source = Content(zip, "Library://Data/site plan.DrawingSource");
                // SourceName holds the bare file name, without its folder.
                Assert.Equal("site plan.dwf", source.SelectSingleNode("//SourceName").InnerText);
                Assert.Equal("LOCAL_CS[\"XY-M\"]", source.SelectSingleNode("//CoordinateSpace").InnerText);
                XmlNodeList sheets = source.SelectNodes("//Sheet");
                Assert.Equal(2, sheets.Count);
                Assert.Equal("Layout1", sheets[1].SelectSingleNode("Name").InnerText);
                // The extent maxima come from the second sheet's paper size: 100 * 2 for X and 50
                // * 2 for Y.
                Assert.Equal("200", sheets[1].SelectSingleNode("Extent/MaxX").InnerText);
                Assert.Equal("100", sheets[1].SelectSingleNode("Extent/MaxY").InnerText);

                XmlDocument layer = Content(zip, "Library://Layers/site plan.LayerDefinition");
                Assert.Equal("Library://Data/site plan.DrawingSource", layer.SelectSingleNode("//DrawingLayerDefinition/ResourceId").InnerText);
                // The layer draws the first sheet, which is named Model here.
                Assert.Equal("Model", layer.SelectSingleNode("//DrawingLayerDefinition/Sheet").InnerText);
            }
        }

        [Fact]
        public void SourceFilesOfTheSameNameGetUniqueValidResourceNamesUnderTheirOwnPath()
        {
            Directory.CreateDirectory(Path.Combine(folder, "a"));
            Directory.CreateDirectory(Path.Combine(folder, "b"));
            string first = Path.Combine(folder, "a", "north-east.dwf");
            string second = Path.Combine(folder, "b", "north-east.dwf");
            WriteDwf(first, "Model");
            WriteDwf(second, "Model");

            DwfLoadProcedure procedure = new DwfLoadProcedure();
            procedure.SourceFiles.Add(first);
            procedure.SourceFiles.Add(second);
            // SpatialDataSourcesPath gives a full library path, unlike the folder name used in the
            // first test.
            procedure.SpatialDataSourcesPath = "Library://Town/";
            // With layers turned off, the ids hold only the two drawing sources.
            procedure.GenerateLayers = false;
            procedure.Execute(Path.Combine(folder, "out.mgp"), null, false);

            // The hyphen becomes an underscore, and the second file with the same name gets the
            // suffix _1, so both ids stay unique.
            Assert.Equal(new[] { "Library://Town/north_east.DrawingSource", "Library://Town/north_east_1.DrawingSource" },
                new[] { procedure.ResourceIds[0], procedure.ResourceIds[1] });
        }

        [Fact]
        public void WithoutSpatialDataSourcesNothingIsLoaded()
        {
            string dwf = Path.Combine(folder, "plan.dwf");
            WriteDwf(dwf, "Model");
            DwfLoadProcedure procedure = new DwfLoadProcedure();
            procedure.SourceFiles.Add(dwf);
            // With sources turned off, the id list is empty, so no layer is reported either.
            procedure.GenerateSpatialDataSources = false;
            procedure.Execute(Path.Combine(folder, "out.mgp"), null, false);
            Assert.Empty(procedure.ResourceIds);
        }
    }
}
