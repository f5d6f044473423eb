/*
 * Checks the well-known format table: picking a format from a file extension, equality of
 * representation and storage formats, and choosing a server format from a list of candidates.
 */
using System;
using System.Collections.Generic;
using Autodesk.Factory.FactoryApiCurrency.AssetLibrary;
using Xunit;
using ServerFormat = Autodesk.Factory.Server.CoreData.Assets.RepresentationFormat;

namespace Autodesk.Factory.FactoryApiCurrency.Tests
{
    public class FormatTests
    {
        /// <summary>
        /// Extension matching ignores case, as plant.DWG shows, and a name with no extension falls
        /// back to STP.
        /// </summary>
        [Theory]
        [InlineData("plant.DWG", "AutoCAD 3D")]
        [InlineData("line.nwd", "Navisworks")]
        [InlineData("part.prt", "Unigraphics")]
        [InlineData("part.sldprt", "SolidWorks")]
        [InlineData("shell.igs", "IGES")]
        [InlineData("model.catproduct", "CATIA V5")]
        [InlineData("noextension", "STP")]
        public void FileFormatIsTakenFromTheExtension(string file, string format)
        {
            Assert.Equal(format, FactoryApiWellKnownFormats.ExtractFileFormat(file).Name);
        }

        [Fact]
        public void StorageFormatTreatsMissingAndEmptyTextAsEqualWhileTheOtherFormatDoesNot()
        {
            // RepresentationFormat equality treats an empty SubType as unlike null, while
            // StorageRepresentationFormat treats them alike but still compares LevelOfDetail.
            var withEmpty = new RepresentationFormat { Name = "Inventor", Type = "Inventor", FileType = "ipt|iam", SubType = "" };
            Assert.True(new RepresentationFormat(FactoryApiWellKnownFormats.InventorFormat).Equals(new RepresentationFormat(withEmpty) { SubType = null }));
            Assert.False(new RepresentationFormat(FactoryApiWellKnownFormats.InventorFormat).Equals(withEmpty));
            Assert.True(new StorageRepresentationFormat(FactoryApiWellKnownFormats.InventorFormat).Equals(new StorageRepresentationFormat(withEmpty)));
            Assert.False(new StorageRepresentationFormat(withEmpty).Equals(new StorageRepresentationFormat(withEmpty) { LevelOfDetail = LevelOfDetail.Simplified }));
        }

        [Fact]
        public void ServerFormatIsPickedFromTheCandidatesOfTheHostFamily()
        {
            // From the same candidates Inventor must pick 5 and DWG 13, while DWG3D, with no
            // candidate of its own, throws ArgumentOutOfRangeException.
            var candidates = new List<ServerFormat> { (ServerFormat)2, (ServerFormat)13, (ServerFormat)5 };
            Assert.Equal((ServerFormat)5, FactoryApiWellKnownFormats.InventorFormat.ToServerRepresentationFormat(candidates));
            Assert.Equal((ServerFormat)13, FactoryApiWellKnownFormats.DWGFormat.ToServerRepresentationFormat(candidates));
            Assert.Throws<ArgumentOutOfRangeException>(() => FactoryApiWellKnownFormats.DWG3DFormat.ToServerRepresentationFormat(candidates));
        }
    }
}
