using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // The new object is not kept; the tests depend only on what constructing it does.
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        /// <summary>
        /// Evaluates ruleText as a rule file against doc and returns the evaluation status; errors
        /// may be null, as several tests pass it.
        /// </summary>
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
            // NewParameter records each parameter's written values in store, so the asserts read
            // the rule's effects from that dictionary.
            PartDocument part = RuleParameterTests.NewPart(
                RuleParameterTests.NewParameter("Finish", "Text", "Paint", store),
                RuleParameterTests.NewParameter("Visible", "Boolean", true, store),
                RuleParameterTests.NewParameter("Count", "ul", 3.0, store));

            // Visible is true, so the If body runs: Count goes from 3 to 3 * 2 = 6 and is stored
            // as the expression "6 ul", while the text parameter Finish is stored as the plain
            // value "Chrome".
            RuleEvalStatus status = Run("Imports System.Text\r\nIf Visible Then\r\n  Finish = New StringBuilder(\"Chrome\").ToString()\r\n  Count = Count * 2\r\nEnd If\r\n", part, null);

            Assert.Equal(0, status.status);
            Assert.Equal("Chrome", store["Finish"]);
            Assert.Equal("6 ul", store["Count.Expression"]);
        }

        [Fact]
        public void ThisDocNamesTheDocumentTheRuleRunsIn()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = Host.NewPart("/parts/Plate.ipt", new HostEvents(), RuleParameterTests.NewParameter("Finish", "Text", "Paint", store));
            var errors = new RuleEvalErrorList();

            // ThisDoc.FileName(False) must give "Plate", the name without its extension, and
            // RuleDocument.FullFileName the full path "/parts/Plate.ipt".
            RuleEvalStatus status = Run("Finish = ThisDoc.FileName(False) & \"|\" & iLogicVb.RuleDocument.FullFileName\r\n", part, errors);

            // The failure message joins each error's line number and message with "; ", so a
            // failed run shows why.
            Assert.True(status.status == 0, string.Join("; ", errors.Errors.ConvertAll(e => e.lineNum + " " + e.message)));
            Assert.Equal("Plate|/parts/Plate.ipt", store["Finish"]);
        }

        /// <summary>
        /// An assembly with one component, Bolt:1, that records its deletion; the host defers
        /// constraint solving while asked to.
        /// </summary>
        private static AssemblyDocument NewAssembly(List<string> calls)
        {
            // Used for the collections that enumerate nothing: parameters, iMate results,
            // constraints and patterns.
            var empty = new object[0];
            Document doc = Host.NewDocument("/asm/Frame.iam", DocumentTypeEnum.kAssemblyDocumentObject);
            // Both are declared before either is created because the bolt's lambda returns
            // boltSets, which can only be built from bolt afterwards; the lambda reads the
            // captured variable when it is called.
            ComponentOccurrence bolt = null;
            AttributeSets boltSets = null;
            bolt = HostObject.Create<ComponentOccurrence>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return "Bolt:1";
                    case "get_AttributeSets": return boltSets;
                    // The referenced document is reported as missing; any other member of the
                    // descriptor throws.
                    case "get_ReferencedDocumentDescriptor": return HostObject.Create<DocumentDescriptor>((n, a) => n == "get_ReferenceMissing" ? (object)true : throw new NotSupportedException(n));
                    case "Delete": calls.Add("Delete Bolt:1"); return null;
                    default: throw new NotSupportedException(name);
                }
            });
            boltSets = Host.NewAttributeSets(bolt);
            // Only the name "Bolt:1" resolves. The test's "Nut:1" delete lands on this
            // ArgumentException, yet the run is still expected to end with status 0 and record no
            // delete.
            var byName = HostObject.Create<ComponentOccurrencesByName>((name, args) =>
                name == "get_Item" && (string)args[0] == "Bolt:1" ? bolt : throw new ArgumentException((string)args[0]));
            var occurrences = HostObject.Create<ComponentOccurrences>((name, args) =>
                name == "get_ItemByName" ? byName : name == "GetEnumerator" ? (object)new[] { bolt }.GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<AssemblyComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_Occurrences": return occurrences;
                    case "get_Parameters": return HostObject.Create<Inventor.Parameters>((n, a) => n == "GetEnumerator" ? empty.GetEnumerator() : throw new NotSupportedException(n));
                    case "get_iMateResults": return HostObject.Create<iMateResults>((n, a) => n == "GetEnumerator" ? empty.GetEnumerator() : throw new NotSupportedException(n));
                    case "get_Constraints": return HostObject.Create<AssemblyConstraints>((n, a) => n == "GetEnumerator" ? empty.GetEnumerator() : throw new NotSupportedException(n));
                    case "get_OccurrencePatterns": return HostObject.Create<OccurrencePatterns>((n, a) => n == "GetEnumerator" ? empty.GetEnumerator() : throw new NotSupportedException(n));
                    default: throw new NotSupportedException(name);
                }
            });
            return HostObject.Create<AssemblyDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_ComponentDefinition": return definition;
                    case "get_Open": return true;
                    case "get_RequiresUpdate": return false;
                    // Any member not handled above goes to the plain document from
                    // Host.NewDocument. It is found by reflection over Document and its
                    // interfaces; First throws if no type declares the name.
                    default: return typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) })
                        .Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args);
                }
            });
        }

        [Fact]
        public void ComponentsOfThisAssemblyDeleteAComponentAndPutTheConstraintOptionBack()
        {
            var calls = new List<string>();
            InventorServerObject inner = Host.NewApplication();
            // Holds the option's current value, so the getter returns whatever the rule last set.
            bool deferUpdate = false;
            var options = HostObject.Create<AssemblyOptions>((name, args) =>
            {
                if (name == "get_DeferUpdate") return deferUpdate;
                if (name != "set_DeferUpdate") throw new NotSupportedException(name);
                deferUpdate = (bool)args[0];
                calls.Add("DeferUpdate " + deferUpdate);
                return null;
            });
            // A second central over a host that answers only AssemblyOptions and
            // TransactionManager, the latter borrowed from a real application; every other member
            // returns null.
            new iLogicCentral(HostObject.Create<InventorServerObject>((name, args) =>
                name == "get_AssemblyOptions" ? options : name == "get_TransactionManager" ? inner.TransactionManager : null), new CommonSettingsImplementation(), null);
            var errors = new RuleEvalErrorList();

            RuleEvalStatus status = Run("Components.Delete(\"Bolt:1\")\r\nComponents.Delete(\"Nut:1\")\r\n", NewAssembly(calls), errors);

            Assert.True(status.status == 0, string.Join("; ", errors.Errors.ConvertAll(e => e.lineNum + " " + e.message)));
            // The expected order is defer on, delete, then the option put back to False, its value
            // before the run.
            Assert.Equal(new[] { "DeferUpdate True", "Delete Bolt:1", "DeferUpdate False" }, calls);
        }

        [Fact]
        public void ThisAssemblyAndThisDrawingRefuseAPart()
        {
            PartDocument part = Host.NewPart("/parts/Plate.ipt", new HostEvents());

            // Both accessors reject a part document with an ArgumentException whose message names
            // the accessor.
            var assembly = Assert.Throws<ArgumentException>(() => Run("ThisAssembly.BeginManage(\"Bolts\")\r\n", part, null));
            var drawing = Assert.Throws<ArgumentException>(() => Run("Dim s = ThisDrawing.ActiveSheet\r\n", part, null));

            Assert.Contains("ThisAssembly", assembly.Message);
            Assert.Contains("ThisDrawing", drawing.Message);
        }

        /// <summary>
        /// A drawing with one A3 sheet and a text parameter, whose attribute manager finds no names.
        /// </summary>
        private static DrawingDocument NewDrawing(Parameter parameter)
        {
            Sheet sheet = HostObject.Create<Sheet>((name, args) =>
                name == "get_Name" ? "Sheet:1" : name == "get_Size" ? (object)DrawingSheetSizeEnum.kA3DrawingSheetSize : throw new NotSupportedException(name));
            var parameters = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? new[] { parameter }.GetEnumerator() : throw new NotSupportedException(name));
            var attributes = HostObject.Create<AttributeManager>((name, args) =>
            {
                switch (name)
                {
                    case "FindAttributeSets": return HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                        n == "get_Count" ? 0 : n == "GetEnumerator" ? (object)new object[0].GetEnumerator() : throw new NotSupportedException(n));
                    // Sets the third argument slot to null and returns nothing.
                    case "PurgeAttributeSets": args[2] = null; return null;
                    default: throw new NotSupportedException(name);
                }
            });
            return HostObject.Create<DrawingDocument>((name, args) =>
            {
                switch (name)
                {
                    case "get_DocumentType": return DocumentTypeEnum.kDrawingDocumentObject;
                    case "get_DisplayName": return "Frame";
                    case "get_Parameters": return parameters;
                    case "get_ActiveSheet": return sheet;
                    case "get_Sheets": return HostObject.Create<Sheets>((n, a) => n == "get_Item" ? sheet : throw new NotSupportedException(n));
                    case "get_AttributeManager": return attributes;
                    case "get_Open": return true;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void ThisDrawingReachesTheActiveSheetOfTheRulesDrawing()
        {
            var store = new Dictionary<string, object>();
            DrawingDocument drawing = NewDrawing(RuleParameterTests.NewParameter("Title", "Text", "", store));
            var errors = new RuleEvalErrorList();

            // The expected title is "Sheet:1 A3", so the A3 size enum must appear as "A3" in the
            // string.
            RuleEvalStatus status = Run("Title = ThisDrawing.ActiveSheet.Name & \" \" & ThisDrawing.ActiveSheet.Size\r\n", drawing, errors);

            Assert.True(status.status == 0, string.Join("; ", errors.Errors.ConvertAll(e => e.lineNum + " " + e.message)));
            Assert.Equal("Sheet:1 A3", store["Title"]);
        }

        [Fact]
        public void CompileErrorIsReportedOnItsRuleLine()
        {
            var errors = new RuleEvalErrorList();
            PartDocument part = RuleParameterTests.NewPart();

            // The bad declaration is on the fourth line of the rule text, counting the Imports
            // line and the blank line, so errLineNum must be 4.
            RuleEvalStatus status = Run("Imports System.IO\r\n\r\nDim a = 1\r\nDim d As NoSuchType\r\n", part, errors);

            Assert.Equal(RuleEvalStatus.CompileError, status.status);
            Assert.Equal(4, status.errLineNum);
            // Exactly one error is reported for it.
            Assert.Equal("BC30002", Assert.Single(errors.Errors).errorNum);
        }

        [Fact]
        public void MissingExternalRuleIsExplainedOnceAndThenOnlyLogged()
        {
            Document doc = Host.NewDocument("/parts/Frame.ipt", DocumentTypeEnum.kPartDocumentObject);

            // The first call for an unknown rule, with true, throws with the rule's name in its
            // message.
            var first = Assert.Throws<ArgumentException>(() => ExternalRuleNotFoundHandler.HandleRuleNotFound("NoSuchRule", doc, true));
            // The same name in other letter case, again with true, is expected to return without
            // throwing.
            ExternalRuleNotFoundHandler.HandleRuleNotFound("NOSUCHRULE", doc, true);

            Assert.Contains("NoSuchRule", first.Message);
            // With false the call throws again.
            Assert.Throws<ArgumentException>(() => ExternalRuleNotFoundHandler.HandleRuleNotFound("NoSuchRule", doc, false));
        }
    
        [Fact]
        public void RuleWithSubMainReachesTheObjectsTheProgramHandsIt()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = RuleParameterTests.NewPart(RuleParameterTests.NewParameter("Finish", "Text", "Paint", store));
            var errors = new RuleEvalErrorList();

            // Main uses a helper Function defined after it: Twice("Chrome") gives "ChromeChrome".
            // SharedVariable, RuleArguments and Logger must also resolve inside the Sub.
            RuleEvalStatus status = Run("Sub Main()\r\n  SharedVariable(\"Seen\") = RuleArguments.Exists(\"Width\")\r\n  Parameter(\"Finish\") = Twice(\"Chrome\")\r\n  Logger.Info(\"done\")\r\nEnd Sub\r\nFunction Twice(s As String) As String\r\n  Return s & s\r\nEnd Function\r\n", part, errors);

            Assert.True(status.status == 0, string.Join("; ", errors.Errors.ConvertAll(e => e.lineNum + " " + e.message)));
            Assert.Equal("ChromeChrome", store["Finish"]);
        }
    }
}
