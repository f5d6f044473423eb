/*
 * Serializes small plot library exports into memory and reads them into one XmlPlotLibraryImporter
 * in turn. The test checks that the plot count after each read counts only the file just read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Plot.Data.ImportExport;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    public class XmlPlotLibraryImporterTests
    {
        static XmlPlotLibraryImporterTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private static Stream Export(int plotCount)
        {
            // A single PLT_PLOT feature class node with plotCount empty rows.
            var plots = new FeatureClassNode { Name = "PLT_PLOT" };
            for (int i = 0; i < plotCount; i++)
                plots.DataRows.Add(new RowNode());
            var stream = new MemoryStream();
            new XmlSerializer(typeof(IndustryModelPlots)).Serialize(stream, new IndustryModelPlots { Structure = new List<StructureNode> { plots } });
            // The stream is rewound so that ReadIn starts reading at the beginning.
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ASecondFileReadInCountsItsOwnPlots()
        {
            using (var document = new NewDocument())
            {
                // The importer gets a fake plot connection that hands out the document's
                // connection.
                var importer = new XmlPlotLibraryImporter(PlotDataExtensionsTests.Entity<IPlotConnection>(document.Connection));
                importer.ReadIn(Export(1), false);
                Assert.Equal(1, importer.PlotBaseCount);

                importer.ReadIn(Export(2), false);
                // 2, not 1 plus 2: the second read replaces the count from the first.
                Assert.Equal(2, importer.PlotBaseCount);
            }
        }
    }
}
