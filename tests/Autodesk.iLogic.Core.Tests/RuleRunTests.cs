using System;
using System.Collections.Generic;
using System.IO;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class RuleRunTests
    {
        public RuleRunTests()
        {
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        private static RuleEvalStatus Run(string ruleText, Document doc, RuleEvalErrorList errors)
        {
            string file = Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(file, ruleText);
                return new RuleEvalContainer(new LmiRuleInFile(file), doc, errors).EvalRule();
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        [Fact]
        public void RuleCompiledFromItsTextSetsTheDocumentsParameters()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = RuleParameterTests.NewPart(
                RuleParameterTests.NewParameter("Finish", "Text", "Paint", store),
                RuleParameterTests.NewParameter("Visible", "Boolean", true, store),
                RuleParameterTests.NewParameter("Count", "ul", 3.0, store));

            RuleEvalStatus status = Run("Imports System.Text\r\nIf Visible Then\r\n  Finish = New StringBuilder(\"Chrome\").ToString()\r\n  Count = Count * 2\r\nEnd If\r\n", part, null);

            Assert.Equal(0, status.status);
            Assert.Equal("Chrome", store["Finish"]);
            Assert.Equal("6 ul", store["Count.Expression"]);
        }

        [Fact]
        public void CompileErrorIsReportedOnItsRuleLine()
        {
            var errors = new RuleEvalErrorList();
            PartDocument part = RuleParameterTests.NewPart();

            RuleEvalStatus status = Run("Imports System.IO\r\n\r\nDim a = 1\r\nDim d As NoSuchType\r\n", part, errors);

            Assert.Equal(RuleEvalStatus.CompileError, status.status);
            Assert.Equal(4, status.errLineNum);
            Assert.Equal("BC30002", Assert.Single(errors.Errors).errorNum);
        }

        [Fact]
        public void MissingExternalRuleIsExplainedOnceAndThenOnlyLogged()
        {
            Document doc = Host.NewDocument("/parts/Frame.ipt", DocumentTypeEnum.kPartDocumentObject);

            var first = Assert.Throws<ArgumentException>(() => ExternalRuleNotFoundHandler.HandleRuleNotFound("NoSuchRule", doc, true));
            ExternalRuleNotFoundHandler.HandleRuleNotFound("NOSUCHRULE", doc, true);

            Assert.Contains("NoSuchRule", first.Message);
            Assert.Throws<ArgumentException>(() => ExternalRuleNotFoundHandler.HandleRuleNotFound("NoSuchRule", doc, false));
        }
    
        [Fact]
        public void RuleWithSubMainReachesTheObjectsTheProgramHandsIt()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = RuleParameterTests.NewPart(RuleParameterTests.NewParameter("Finish", "Text", "Paint", store));
            var errors = new RuleEvalErrorList();

            RuleEvalStatus status = Run("Sub Main()\r\n  SharedVariable(\"Seen\") = RuleArguments.Exists(\"Width\")\r\n  Parameter(\"Finish\") = Twice(\"Chrome\")\r\n  Logger.Info(\"done\")\r\nEnd Sub\r\nFunction Twice(s As String) As String\r\n  Return s & s\r\nEnd Function\r\n", part, errors);

            Assert.True(status.status == 0, string.Join("; ", errors.Errors.ConvertAll(e => e.lineNum + " " + e.message)));
            Assert.Equal("ChromeChrome", store["Finish"]);
        }
    }
}
