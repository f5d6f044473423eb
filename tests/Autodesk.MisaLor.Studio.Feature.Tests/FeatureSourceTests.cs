/*
 * Covers the FeatureSource document factories for SDF, SQLite and SHP sources and the extension
 * tree of joins, join key pairs and calculations. It also covers the FeatureSourceChanged events
 * that edits to that tree raise, and the provider name helpers. Every factory returns a stream of
 * XML. Read turns that stream into the generated FeatureSourceType with XmlSerializer and wraps it
 * in a FeatureSource, whose indexer reads parameters by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.MisaLor.Studio.Feature;
using OSGeo.MisaLor.Schema.FeatureSource;
using Xunit;

namespace Autodesk.MisaLor.Studio.Feature.Tests
{
    public class FeatureSourceTests
    {
        /// <summary>
        /// Deserializes from the stream's current position, so the stream must be at the start of
        /// the document.
        /// </summary>
        private static FeatureSource Read(Stream document)
        {
            FeatureSourceType fst = (FeatureSourceType)new XmlSerializer(typeof(FeatureSourceType)).Deserialize(document);
            return new FeatureSource(fst, null);
        }

        [Fact]
        public void ANewSdfDocumentNamesItsFileInTheSitesDataFolder()
        {
            FeatureSource source = Read(FeatureSource.CreateDocumentForSDF("roads.sdf", null));

            Assert.Equal("OSGeo.SDF", source.Provider);
            // The file parameter is the bare name behind the data-folder token, not a local path.
            Assert.Equal("%MG_DATA_FILE_PATH%roads.sdf", source["File"]);
            Assert.Equal("FALSE", source["ReadOnly"]);
        }

        [Fact]
        public void ANewSqliteDocumentUsesTheFdoMetadata()
        {
            FeatureSource source = Read(FeatureSource.CreateDocumentForSQLite("parcels.sqlite", null, new List<Extension>()));

            Assert.Equal("OSGeo.SQLite", source.Provider);
            Assert.Equal("%MG_DATA_FILE_PATH%parcels.sqlite", source["File"]);
            Assert.Equal("TRUE", source["UseFdoMetadata"]);
        }

        [Fact]
        public void ANewShpDocumentPointsAtTheDataFolderAndLeavesUnsetParametersOut()
        {
            Stream document = FeatureSource.CreateDocumentForSHP(null, new List<Extension>());
            XmlDocument xml = new XmlDocument();
            xml.Load(document);
            // Loading into XmlDocument moved the stream to its end; rewinding lets Read
            // deserialize the same stream.
            document.Position = 0;

            FeatureSource source = Read(document);
            Assert.Equal("OSGeo.SHP", source.Provider);
            Assert.Equal("%MG_DATA_FILE_PATH%", source["DefaultFileLocation"]);
            // Only one Parameter element was written, so parameters left unset do not appear in
            // the document at all.
            Assert.Single(xml.SelectNodes("/FeatureSource/Parameter"));
        }

        [Fact]
        public void AnExtensionWithItsJoinAndCalculationIsWrittenAndReadBack()
        {
            Extension extension = new Extension();
            extension.Name = "ParcelOwners";
            extension.FeatureClass = "Default:Parcels";
            Relate relate = new Relate();
            relate.Name = "Owners";
            relate.AttributeClass = "Default:Owners";
            relate.ResourceId = "Library://Data/Owners.FeatureSource";
            relate.RelateType = RelateTypeEnum.Inner;
            RelateProperty key = new RelateProperty();
            key.FeatureClassProperty = "OwnerId";
            key.AttributeClassProperty = "Id";
            relate.InsertRelateProperty(0, key);
            extension.InsertAttributeRelate(0, relate);
            CalculatedProperty area = new CalculatedProperty();
            area.Name = "Area";
            area.Expression = "Area2D(Geometry)";
            extension.InsertCalculation(0, area);

            // The extension goes out through the factory's serializer and comes back through Read,
            // so each checked value has crossed the XML once.
            FeatureSource source = Read(FeatureSource.CreateDocumentForSDF("parcels.sdf", null, new List<Extension> { extension }));

            Extension read = Assert.Single(source.GetExtensions());
            Assert.Equal("ParcelOwners", read.Name);
            Assert.Equal("Default:Parcels", read.FeatureClass);
            Relate readRelate = Assert.Single(read.GetAttributeRelates());
            Assert.Equal("Library://Data/Owners.FeatureSource", readRelate.ResourceId);
            Assert.Equal(RelateTypeEnum.Inner, readRelate.RelateType);
            Assert.Equal("Id", Assert.Single(readRelate.GetRelateProperties()).AttributeClassProperty);
            Assert.Equal("Area2D(Geometry)", Assert.Single(read.GetCalculations()).Expression);
        }

        [Fact]
        public void AnExtensionWhoseJoinsHaveNoPropertiesIsNotWritten()
        {
            Extension extension = new Extension();
            extension.Name = "Empty";
            // This join has no key pairs, and the calculation beside it does not keep the
            // extension from being rejected.
            extension.InsertAttributeRelate(0, new Relate());
            CalculatedProperty calculation = new CalculatedProperty();
            calculation.Expression = "1";
            extension.InsertCalculation(0, calculation);

            FeatureSource source = Read(FeatureSource.CreateDocumentForSDF("a.sdf", null, new List<Extension> { extension }));

            // CanMeetSchema rejects the extension even though its calculation is set, and the
            // written source holds no extension either.
            Assert.False(new FeatureSource().CanMeetSchema(extension));
            Assert.Empty(source.GetExtensions());
        }

        [Fact]
        public void ChangesOfTheSourceAndItsItemsAreReported()
        {
            FeatureSource source = Read(FeatureSource.CreateDocumentForSDF("roads.sdf", null));
            List<FeatureSourceEventArgs.ChangeTypeEnum> changes = new List<FeatureSourceEventArgs.ChangeTypeEnum>();
            source.FeatureSourceChanged += (sender, e) => changes.Add(e.ChangeType);
            Extension extension = new Extension();

            source["File"] = "%MG_DATA_FILE_PATH%rivers.sdf";
            // An unknown parameter name raises no event and is not stored, so reading it back
            // gives null.
            source["Unknown"] = "ignored";
            source.InsertExtension(0, extension);
            // A rename while attached reports ExtensionUpdated; the rename after removal reports
            // nothing, as the expected list shows.
            extension.Name = "Joined";
            source.RemoveExtension(extension);
            extension.Name = "Detached";

            Assert.Equal(new[] { FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated, FeatureSourceEventArgs.ChangeTypeEnum.ExtensionAdded,
                FeatureSourceEventArgs.ChangeTypeEnum.ExtensionUpdated, FeatureSourceEventArgs.ChangeTypeEnum.ExtensionRemoved }, changes.ToArray());
            Assert.Null(source["Unknown"]);
        }

        [Fact]
        public void JoinsAndCalculationsKnowTheirExtensionAndReportTheirRemoval()
        {
            FeatureSource source = Read(FeatureSource.CreateDocumentForSDF("roads.sdf", null));
            Extension extension = new Extension();
            source.InsertExtension(0, extension);
            Relate relate = new Relate();
            RelateProperty pair = new RelateProperty();
            CalculatedProperty calculation = new CalculatedProperty();
            extension.InsertAttributeRelate(0, relate);
            relate.InsertRelateProperty(0, pair);
            extension.InsertCalculation(0, calculation);
            List<FeatureSourceEventArgs.ChangeTypeEnum> changes = new List<FeatureSourceEventArgs.ChangeTypeEnum>();
            // Subscribing only now keeps the insert events above out of the recorded list.
            source.FeatureSourceChanged += (sender, e) => changes.Add(e.ChangeType);

            relate.RemoveRelateProperty(pair);
            extension.RemoveCalculation(calculation);
            extension.RemoveAttributeRelate(relate);
            // Removing the same join a second time is expected to raise no second RelateRemoved.
            extension.RemoveAttributeRelate(relate);

            // Removal leaves the back references to the former parent in place.
            Assert.Same(extension, relate.Extension);
            Assert.Same(extension, calculation.Extension);
            Assert.Same(relate, pair.Relate);
            Assert.Equal(new[] { FeatureSourceEventArgs.ChangeTypeEnum.RelatePropertyRemoved, FeatureSourceEventArgs.ChangeTypeEnum.CalculationRemoved,
                FeatureSourceEventArgs.ChangeTypeEnum.RelateRemoved }, changes.ToArray());
            Assert.Equal(0, extension.GetAttributeRelatesCount() + extension.GetCalculationsCount() + relate.GetRelatePropertiesCount());
        }

        [Theory]
        [InlineData("OSGeo.SDF.3.2", "OSGeo.SDF")]
        [InlineData("OSGeo.SDF", "OSGeo.SDF")]
        [InlineData("Autodesk.Oracle.3.0", "Autodesk.Oracle")]
        public void AProviderNameIsCutToItsPrefix(string name, string prefix)
        {
            // The prefix is the name with any version suffix cut off, so "OSGeo.SDF.3.2" gives
            // "OSGeo.SDF", while a name without a suffix stays as it is.
            Assert.Equal(prefix, FeatureSource.ExtractProviderPrefix(name));
            Assert.True(FeatureSource.ProviderNamesEquivalent(prefix, name));
            // Equivalence needs the whole prefix to match, so one extra character after it makes
            // the names differ.
            Assert.False(FeatureSource.ProviderNamesEquivalent(prefix, prefix + "X"));
        }
    }
}
