/*
 * Checks that a component occurrence's parameters are read from the document behind its
 * definition. The test builds a part with a single text parameter, then wraps it in two proxies: a
 * definition that answers only get_Document and an occurrence that answers only get_Definition.
 * Reading "Finish" through the provider must then walk occurrence → definition → document and
 * return "Paint".
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core.Parameters;
using Autodesk.iLogic.Types;
using Inventor;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class ComponentParameterTests
    {
        public ComponentParameterTests()
        {
            // The new central object is not kept, so only its construction matters here. The
            // shared collection stops xUnit from running classes that build it in parallel.
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        [Fact]
        public void ManagedComponentReadsTheParametersOfItsDefinitionDocument()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = RuleParameterTests.NewPart(RuleParameterTests.NewParameter("Finish", "Text", "Paint", store));
            // Any other member the provider calls throws NotSupportedException naming that member,
            // so an unexpected call fails the test with its name.
            var definition = HostObject.Create<ComponentDefinition>((name, args) =>
                name == "get_Document" ? part : throw new NotSupportedException(name));
            var occurrence = HostObject.Create<ComponentOccurrence>((name, args) =>
                name == "get_Definition" ? definition : throw new NotSupportedException(name));

            IManagedComponentParameters parameters = new ComponentParameterProvider().GetParameters(occurrence);

            Assert.Equal("Paint", parameters.GetParameterValue("Finish"));
        }
    }
}
