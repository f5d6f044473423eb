using System;
using System.Collections.Generic;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class XmlParametersAutoTests
    {
        private readonly iLogicCentral m_central;

        public XmlParametersAutoTests()
        {
            m_central = new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        private static PartDocument NewPart(Func<string, object[], object> parameters)
        {
            var list = HostObject.Create<Inventor.Parameters>(parameters);
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_Parameters" ? list : throw new NotSupportedException(name));
            return HostObject.Create<PartDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_DocumentType": return DocumentTypeEnum.kPartDocumentObject;
                    case "get_ComponentDefinition": return definition;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void XmlLoadImportsTheFileAndCountsTheParametersThatFailed()
        {
            string imported = null;
            PartDocument doc = NewPart((name, args) =>
            {
                if (name != "ImportFromXMLWithStatus") throw new NotSupportedException(name);
                imported = (string)args[0];
                args[1] = new[] { "d0", "Width" };
                return null;
            });

            List<string> failed = null;
            int errors = XmlParametersAuto.XmlLoad(doc, "/tmp/params.xml", ref failed);

            Assert.Equal("/tmp/params.xml", imported);
            Assert.Equal(2, errors);
            Assert.Equal(new[] { "d0", "Width" }, failed);
        }

        [Fact]
        public void XmlLoadInSilentOperationPassesTheImportErrorOn()
        {
            PartDocument doc = NewPart((name, args) => throw new InvalidOperationException("bad xml"));
            m_central.iLogicSilentOperation = true;

            var ex = Assert.Throws<InvalidOperationException>(() => XmlParametersAuto.XmlLoad(doc, "/tmp/params.xml"));
            Assert.Equal("bad xml", ex.Message);
        }
    }
}
