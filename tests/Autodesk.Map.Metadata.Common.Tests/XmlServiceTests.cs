/*
 * Tests the metadata XML service against a small schema. In that schema the root metadata holds an
 * optional idinfo, which holds title and a decimal scale, and then an optional distinfo, in that
 * sequence. A helper compiles the schema with the root name, and another parses the test XML. The
 * tests show that missing paths and inserted elements go where the schema sequence puts them, and
 * that elements the schema lacks are refused. Validity is reported both as a result and as error
 * text, and empty elements are removed while those holding text stay.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Autodesk.Map.Metadata.Common.Xml;
using Xunit;

namespace Autodesk.Map.Metadata.Common.Tests
{
    public class XmlServiceTests
    {
        /// <summary>
        /// Because idinfo comes before distinfo in the sequence, the schema decides where new
        /// elements go.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" +
            " <xs:element name='metadata'><xs:complexType><xs:sequence>" +
            "  <xs:element name='idinfo' minOccurs='0'><xs:complexType><xs:sequence>" +
            "   <xs:element name='title' type='xs:string' minOccurs='0'/>" +
            "   <xs:element name='scale' type='xs:decimal' minOccurs='0'/>" +
            "  </xs:sequence></xs:complexType></xs:element>" +
            "  <xs:element name='distinfo' type='xs:string' minOccurs='0'/>" +
            " </xs:sequence></xs:complexType></xs:element>" +
            "</xs:schema>";

        private static XmlService Service()
        {
            // With no validation handler passed, a schema that fails to read throws instead of
            // being skipped.
            XmlSchema schema = XmlSchema.Read(new StringReader(Schema), null);
            return new XmlService(schema, new XmlQualifiedName("metadata"));
        }

        private static XmlDocument Document(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public void AMissingPathIsCreatedInSchemaOrder()
        {
            XmlDocument doc = Document("<metadata><distinfo>online</distinfo></metadata>");

            // Both idinfo and title are created. idinfo goes before the existing distinfo because
            // the schema sequence lists it first.
            Service().CreateMissingXmlElement("metadata/idinfo/title", doc.DocumentElement);

            Assert.Equal("<metadata><idinfo><title /></idinfo><distinfo>online</distinfo></metadata>", doc.OuterXml);
            XmlElement title = XmlService.FindXmlElement("metadata/idinfo/title", doc.DocumentElement);
            // The path of the new title leads back to the path it was created from.
            Assert.Equal("metadata/idinfo/title", XmlService.GetUniquePath(title));
        }

        [Fact]
        public void AnElementTheSchemaDoesNotAllowIsNotInserted()
        {
            XmlDocument doc = Document("<metadata/>");

            // "unknown" is not in the schema, so the insert returns false and the document is left
            // unchanged.
            Assert.False(Service().InsertXmlElement(doc.CreateElement("unknown"), doc.DocumentElement));
            Assert.Empty(doc.DocumentElement.ChildNodes);
        }

        [Theory]
        [InlineData("<metadata><idinfo><title>Roads</title><scale>2.5</scale></idinfo></metadata>", true)]
        [InlineData("<metadata><idinfo><scale>large</scale></idinfo></metadata>", false)]
        [InlineData("<metadata><distinfo>a</distinfo><idinfo/></metadata>", false)]
        public void MetadataIsCheckedAgainstTheSchema(string xml, bool valid)
        {
            StringBuilder errors = new StringBuilder();

            Assert.Equal(valid, Service().CheckValidity(Document(xml).DocumentElement, errors));
            // The error text is empty exactly when the document is valid.
            Assert.Equal(valid, errors.Length == 0);
        }

        [Fact]
        public void APrefixedDocumentIsCheckedAndFilledAgainstItsSchema()
        {
            // The same schema in the namespace urn:md with qualified elements, so child elements
            // must carry that namespace.
            string schemaText = Schema.Replace("<xs:schema ", "<xs:schema targetNamespace='urn:md' elementFormDefault='qualified' ");
            XmlService service = new XmlService(XmlSchema.Read(new StringReader(schemaText), null), new XmlQualifiedName("metadata", "urn:md"));
            XmlDocument doc = Document("<md:metadata xmlns:md='urn:md'><md:idinfo><md:scale>large</md:scale></md:idinfo></md:metadata>");

            Assert.False(service.CheckValidity(doc.DocumentElement, new StringBuilder()));
            // distinfo keeps its prefix and goes last, where the sequence puts it.
            Assert.True(service.InsertXmlElement(doc.CreateElement("md", "distinfo", "urn:md"), doc.DocumentElement));
            Assert.Equal("md:distinfo", doc.DocumentElement.LastChild.Name);
        }

        [Fact]
        public void EmptyElementsAreCleanedAway()
        {
            XmlDocument doc = Document("<metadata><idinfo><title/><scale>1</scale></idinfo><distinfo/></metadata>");

            // The empty title and the empty distinfo are removed; idinfo stays because scale still
            // holds "1".
            XmlService.CleanEmptyXmlElement(doc.DocumentElement);

            Assert.Equal("<metadata><idinfo><scale>1</scale></idinfo></metadata>", doc.OuterXml);
        }
    }
}
