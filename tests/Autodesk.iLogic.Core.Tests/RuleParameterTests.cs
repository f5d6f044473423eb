/*
 * Tests parameter handling of the add-in: name substitution in rule text, values through the
 * changer and the dynamic parameter object, value lists, compile error lists, dependency checks on
 * external rule files, document rule options and rule arguments. Mock parameters keep their state
 * in a shared store dictionary under the parameter name, with the expression under
 * "name.Expression" and the value list under "name.List", so tests assert on the store. The
 * constructor builds a new iLogicCentral over a fresh application before each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.RuleStorage;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Shares the "iLogicCentral" collection with RuleObjectsTests, so xUnit runs their tests one
    /// at a time, not in parallel.
    /// </summary>
    [Collection("iLogicCentral")]
    public class RuleParameterTests
    {
        public RuleParameterTests()
        {
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        /// <summary>
        /// Writes value into store at creation; get_Value and set_Value go through the store,
        /// Expression reads null until set, and type and health status are fixed.
        /// </summary>
        internal static Parameter NewParameter(string paramName, string units, object value, Dictionary<string, object> store, Document parent = null)
        {
            store[paramName] = value;
            return HostObject.Create<Parameter>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return paramName;
                    case "get_Units": return units;
                    case "get_Parent": return parent;
                    case "get_Value": return store[paramName];
                    case "set_Value": store[paramName] = args[0]; return null;
                    case "get_Expression": return store.TryGetValue(paramName + ".Expression", out object e) ? e : null;
                    case "set_Expression": store[paramName + ".Expression"] = args[0]; return null;
                    // A new expression list over the same store at each read, so a list set once
                    // is seen by later reads.
                    case "get_ExpressionList": return NewExpressionList(paramName, store);
                    case "get_HealthStatus": return HealthStatusEnum.kUpToDateHealth;
                    case "get_ParameterType": return ParameterTypeEnum.kModelParameter;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private static ExpressionList NewExpressionList(string paramName, Dictionary<string, object> store)
        {
            return HostObject.Create<ExpressionList>((name, args) =>
            {
                switch (name)
                {
                    // An empty array when no list has been set.
                    case "GetExpressionList": return store.TryGetValue(paramName + ".List", out object list) ? list : new string[0];
                    case "SetExpressionList": store[paramName + ".List"] = args[0]; return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        /// <summary>
        /// Part whose definition enumerates a copy of parameters and reports no model states; every
        /// other member throws.
        /// </summary>
        internal static PartDocument NewPart(params Parameter[] parameters)
        {
            var list = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? parameters.ToList().GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_Parameters": return list;
                    case "get_ModelStates": return null;
                    default: throw new NotSupportedException(name);
                }
            });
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
        public void ParameterNamesInRuleCodeAreReplacedButNotInComments()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = NewPart();
            Parameter length = NewParameter("Length", "mm", 2.0, store, part);
            var container = new RuleParamContainer(part);
            container.InitParamLists();
            // Maps Length to Len for this part.
            container.AddParamNameSubstitution(length, "Length", "Len", false, part);

            string output = container.SubstituteParamNames("x = Length * 2 ' Length\r\nLengthX = 1\r\n");

            // Only the whole word outside the ' comment changes: the comment keeps Length, and
            // LengthX is left alone.
            Assert.Equal("x = Len * 2 ' Length\r\nLengthX = 1\r\n", output);
        }

        [Fact]
        public void OnlyChangedValuesOfARunAreWrittenBackToTheModel()
        {
            var store = new Dictionary<string, object>();
            Document part = NewPart();
            var used = CadParamWithNameFactory.CreateCadParamWithName(NewParameter("Visible", "Boolean", true, store), "");
            var unused = CadParamWithNameFactory.CreateCadParamWithName(NewParameter("Finish", "Text", "Paint", store), "");
            // Only Visible is marked used.
            used.IsUsed = true;
            IParamChanger changer = new RuleParamChanger(part);
            ((RuleParamChanger)changer).SetParamLists(new List<CadParamWithName> { unused, used });
            changer.RuntimeSetInitialParamValues();

            // Index 0 gives Visible's true, and index 1 an empty string rather than Finish's
            // "Paint".
            Assert.True(changer.BooleanValue(0));
            Assert.Equal(string.Empty, changer.StringValue(1));
            changer.SetVal(0, false);
            changer.SetVal(1, "Chrome");
            changer.OutputToCadModel();

            // Visible's change reached the store, while Finish keeps "Paint" despite SetVal(1,
            // "Chrome").
            Assert.Equal(false, store["Visible"]);
            Assert.Equal("Paint", store["Finish"]);
        }

        [Fact]
        public void CompileErrorsCarryTheSourceCurrentWhenAdded()
        {
            var errors = new RuleEvalErrorList();
            // Added before any SetSource, so it carries RuleSourceType.Self.
            errors.AddErrorMessage(3, 1, false, "BC30451", "'x' is not declared.");
            errors.SetSource(RuleSourceType.External, "Shared.vb");
            // Added after SetSource, so it carries External and the name "Shared.vb".
            errors.AddErrorMessage(7, 5, true, "BC42024", "Unused local variable.");

            Assert.Equal(new[] { RuleSourceType.Self, RuleSourceType.External }, errors.Errors.Select(e => e.sourceType).ToArray());
            Assert.Equal("Shared.vb", errors.SimplifiedErrors[1].SourceName);
            // The second message was added with true, and HasWarnings turns true.
            Assert.True(errors.HasWarnings());
        }

        [Fact]
        public void ChangedExternalRuleFileMakesItsAssemblyOutOfDateOnce()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A fixed write time before registration, so the check right after sees no change.
                File.SetLastWriteTimeUtc(file, new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                RuleDependencyManager.RegisterDependencies("RuleAssem1", "{DOC}", new List<string> { file }, new List<string> { "Main" });
                Assert.False(RuleDependencyManager.AssemblyIsOutOfDate("RuleAssem1"));

                // A later write time makes the file newer than what was registered.
                File.SetLastWriteTimeUtc(file, new DateTime(2021, 1, 1, 0, 0, 0, DateTimeKind.Utc));

                Assert.True(RuleDependencyManager.AssemblyIsOutOfDate("RuleAssem1"));
                // A second check reads false, so a change is reported once.
                Assert.False(RuleDependencyManager.AssemblyIsOutOfDate("RuleAssem1"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RunningOrderIsStoredInTheDocument()
        {
            Document doc = Host.NewDocument("/parts/Order.ipt", DocumentTypeEnum.kPartDocumentObject);
            var options = new DocumentRuleOptions(doc);
            // A new document has no stored preference.
            Assert.Null(options.GetPreferRunningInBrowserOrder());

            options.SetPreferRunningInBrowserOrder(false);
            options.SetDefaultPreferRunningInBrowserOrder();

            // A new options object over the same document reads false, so the value is kept in the
            // document.
            Assert.False(new DocumentRuleOptions(doc).GetPreferRunningInBrowserOrder());
        }

        [Fact]
        public void RuleArgumentsReadNamedValuesAndMissingOnesAsNull()
        {
            var values = new Dictionary<string, object> { ["Width"] = 40.0 };
            var map = HostObject.Create<NameValueMap>((name, args) =>
                name == "get_Value" ? values[(string)args[0]] : throw new NotSupportedException(name));
            IRuleArguments arguments = new RuleArgumentsWrapper(map, false);

            Assert.Equal(40.0, arguments["Width"]);
            Assert.True(arguments.Exists("Width"));
            Assert.Null(arguments.get_Value("Height"));
            Assert.False(arguments.Exists("Height"));
            // A null map is accepted and reports no argument.
            Assert.False(new RuleArgumentsWrapper(null, false).Exists("Width"));
            Assert.False(arguments.VaultCheckIn.InProgress);
        }

        [Fact]
        public void RuleCodeReadsAndSetsParametersByName()
        {
            var store = new Dictionary<string, object>();
            PartDocument part = NewPart(NewParameter("Count", "ul", 3.0000000001, store), NewParameter("Finish", "Text", "Paint", store));
            IParamDynamic parameter = new ParamDynamic(part, false);

            // 3.0000000001 equals 3.0 through DoubleForEquals, while plain double == would be
            // false.
            Assert.True((DoubleForEquals)parameter.get_Value("Count") == 3.0);
            Assert.Equal("Paint", parameter.get_Value("Finish"));
            parameter.set_Value("Finish", "Chrome");
            // Count takes the int 5 and is written as the expression "5 ul" with its units, while
            // the text parameter's value is set directly.
            parameter.set_Value("Count", 5);

            Assert.Equal("Chrome", store["Finish"]);
            Assert.Equal("5 ul", store["Count.Expression"]);
            // A missing name throws ArgumentException with this message unless Quiet is set; then
            // get_Value returns null.
            var error = Assert.Throws<ArgumentException>(() => parameter.get_Value("Missing"));
            Assert.Equal("Parameter: Could not find parameter: Missing.", error.Message);
            parameter.Quiet = true;
            Assert.Null(parameter.get_Value("Missing"));
        }

        [Fact]
        public void TextValueListsAreStoredQuotedAndReadBackPlain()
        {
            var store = new Dictionary<string, object>();
            IMultiValueParam multiValue = new MultiValueParam(NewPart(NewParameter("Finish", "Text", "Paint", store)));

            multiValue.SetList("Finish", "Paint", "Chrome");

            // Each text value is stored in double quotes.
            Assert.Equal(new[] { "\"Paint\"", "\"Chrome\"" }, (string[])store["Finish.List"]);
            // get_List returns them without the quotes.
            Assert.Equal(new object[] { "Paint", "Chrome" }, multiValue.get_List("Finish").Cast<object>().ToArray());
        }
    }
}
