/*
 * Checks XmlParametersAuto.XmlLoad and XmlParametersInInventor.ReadXML on parts whose parameter
 * collections are host objects answering by member name. XmlLoad is expected to import the file
 * through ImportFromXMLWithStatus and report the parameters that failed. In silent operation it
 * lets the import's exception through. ReadXML is expected to write a file's values, comments and
 * key flags to existing parameters. It adds user parameters for the rest, adding one whose
 * expression uses a parameter not yet made only after that parameter exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// xUnit runs the tests of one named collection one at a time, never in parallel.
    /// </summary>
    [Collection("iLogicCentral")]
    public class XmlParametersAutoTests
    {
        private readonly iLogicCentral m_central;

        public XmlParametersAutoTests()
        {
            // Each test gets its own iLogicCentral, whose silent-operation setting XmlLoad is
            // expected to read.
            m_central = new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        private static PartDocument NewPart(Func<string, object[], object> parameters)
        {
            // The handler passed in answers every call made to the part's parameter collection.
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
                // The handler fills the second argument with two names. XmlLoad is expected to
                // return their count and list them in failed.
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
            // Every call to the parameters throws, including the import.
            PartDocument doc = NewPart((name, args) => throw new InvalidOperationException("bad xml"));
            // Silent operation is switched on before the load, and the import's exception is
            // expected to pass through unchanged.
            m_central.iLogicSilentOperation = true;

            var ex = Assert.Throws<InvalidOperationException>(() => XmlParametersAuto.XmlLoad(doc, "/tmp/params.xml"));
            Assert.Equal("bad xml", ex.Message);
        }

        /// <summary>
        /// A parameter of the host whose properties live in the dictionary.
        /// </summary>
        private static T HostParameter<T>(string paramName, string units, ParameterTypeEnum type, Dictionary<string, object> properties)
        {
            return HostObject.Create<T>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return paramName;
                    case "get_Units": return units;
                    case "get_ParameterType": return type;
                    default:
                        // Any other member maps to a key of the form "Name.Property". For example,
                        // set_Comment on Width stores "Width.Comment", and a getter throws if its
                        // key was never set.
                        string key = paramName + "." + name.Substring(4);
                        if (name.StartsWith("set_")) { properties[key] = args[0]; return null; }
                        return properties.TryGetValue(key, out object value) ? value : throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void ReadXmlAssignsTheFilesValuesAndCreatesMissingParametersOnceTheNamesTheyUseExist()
        {
            // Width starts with the expression "3 mm", which the file's value must replace.
            var properties = new Dictionary<string, object> { ["Width.Expression"] = "3 mm" };
            Parameter width = HostParameter<Parameter>("Width", "mm", ParameterTypeEnum.kModelParameter, properties);
            var created = new List<string>();
            // The host adds a user parameter only where each name its expression uses exists.
            var userParameters = HostObject.Create<UserParameters>((name, args) =>
            {
                string expression = (string)args[1];
                // Adding fails with ArgumentException while the expression uses Height and Height
                // has not yet been added.
                if (name != "AddByExpression" || (expression.Contains("Height") && !created.Contains("Height")))
                    throw new ArgumentException(expression);
                created.Add((string)args[0]);
                properties[args[0] + ".Expression"] = expression;
                // The new user parameter stores its properties in the same dictionary, under its
                // own name.
                return HostParameter<UserParameter>((string)args[0], (string)args[2], ParameterTypeEnum.kUserParameter, properties);
            });
            // Only Width exists. Any other name throws ArgumentException, as the host does for a
            // missing parameter.
            PartDocument doc = NewPart((name, args) =>
                name == "get_Item" ? ((string)args[0] == "Width" ? width : throw new ArgumentException((string)args[0]))
                : name == "get_UserParameters" ? (object)userParameters : throw new NotSupportedException(name));
            // A unique temporary file, deleted in the finally block even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            // Width's value is written with a comma decimal separator. Depth is listed before
            // Height and uses Height in its expression.
            File.WriteAllText(file, "<?xml version=\"1.0\"?><ParamWithValueList><version>20080502</version><parameters>"
                + "<ParamWithValue><name>Width</name><typeCode>mm</typeCode><value>5,5 mm</value><comment>plate</comment><isKey>true</isKey></ParamWithValue>"
                + "<ParamWithValue><name>Depth</name><typeCode>mm</typeCode><value>Height * 2</value></ParamWithValue>"
                + "<ParamWithValue><name>Height</name><typeCode>mm</typeCode><value>4 mm</value></ParamWithValue>"
                + "</parameters></ParamWithValueList>");
            try
            {
                int nCreated = 0;
                List<string> failed = null;
                new XmlParametersInInventor().ReadXML(file, doc, true, ref nCreated, ref failed);

                // "5,5 mm" is expected to be stored as "5.5 mm".
                Assert.Equal("5.5 mm", properties["Width.Expression"]);
                Assert.Equal("plate", properties["Width.Comment"]);
                Assert.Equal(true, properties["Width.IsKey"]);
                // Depth's first add fails because Height does not exist yet. It is added after
                // Height, so both are created and none fails.
                Assert.Equal(new[] { "Height", "Depth" }, created);
                Assert.Equal(2, nCreated);
                Assert.Empty(failed);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
