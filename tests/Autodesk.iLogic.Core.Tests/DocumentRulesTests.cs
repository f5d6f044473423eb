/*
 * Exercises how rules are kept in a document's attribute sets: adding, reading back, unique
 * naming, renaming, deleting, error titles and codeblock text. Each test adds rules through the
 * helper and then builds a fresh DocumentRuleList over the same in-memory document. What is
 * asserted therefore comes from the stored attributes, not from objects the helper returned.
 */
using System;
using System.IO;
using Autodesk.iLogic.Core.RuleStorage;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class DocumentRulesTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with its own
        /// empty in-memory part.
        /// </summary>
        private readonly Document _doc = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);

        public DocumentRulesTests()
        {
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
        }

        private RuleInDocument Add(string name, string text, string codeblocks = "")
        {
            // Only a rule named "Hidden" is added as suppressed; the first test reads that flag
            // back.
            return DocumentRuleListUtil.AddRuleWithoutRunning(_doc, name, text, codeblocks, new RuleOptions { IsSuppressed = name == "Hidden" }, true);
        }

        [Fact]
        public void RulesAddedToADocumentAreReadBackFromItsAttributes()
        {
            Add("Size", "d0 = 10 mm\r\n");
            Add("Hidden", "d1 = 2\r\n");

            var rules = new DocumentRuleList(_doc);

            Assert.Equal(2, rules.Count);
            // Lookup by name ignores case: "SIZE" finds the rule stored as "Size".
            RuleInDocument size = rules.GetRuleByName("SIZE");
            Assert.Equal("d0 = 10 mm\r\n", size.RuleText);
            Assert.False(size.Suppressed);
            Assert.True(rules.GetRuleByName("Hidden").Suppressed);
            Assert.True(size.VersionIsCurrent);
            // The stored name list keeps the order in which rules were added.
            Assert.Equal(new[] { "Size", "Hidden" }, new RuleNameListAttributeSet(new DocAttributeSets(_doc)).RuleNames);
        }

        [Fact]
        public void RuleNamesStayUniqueInTheDocument()
        {
            Add("Size", "x = 1");
            Add("Rule1", "x = 2");

            // A name differing only in case from an existing rule is refused, and the helper
            // returns null.
            Assert.Null(Add("size", "x = 3"));
            var rules = new DocumentRuleList(_doc);
            // A taken name gets "_Copy" appended and a free name comes back unchanged. AutoName
            // skips the existing Rule1 and gives Rule2.
            Assert.Equal("Size_Copy", rules.EnsureUniqueName("Size"));
            Assert.Equal("Free", rules.EnsureUniqueName("Free"));
            Assert.Equal("Rule2", new RuleNaming(rules).AutoName());

            RuleInDocument size = rules.GetRuleByName("Size");
            // Renaming to a name another rule holds, even in a different case, is ignored and the
            // old name stays. A free name is stored, so a new list finds "Length".
            size.Name = "rule1";
            Assert.Equal("Size", size.Name);
            size.Name = "Length";
            Assert.NotNull(new DocumentRuleList(_doc).GetRuleByName("Length"));
        }

        [Fact]
        public void DeletedRulesLeaveNoAttributesBehind()
        {
            Add("Size", "x = 1");
            Add("Mass", "y = 1");
            var rules = new DocumentRuleList(_doc);

            // Deleting one rule also removes its name from the stored name list.
            DocumentRuleListUtil.DeleteRule(rules.GetRuleByName("Size"), rules, _doc, false);
            Assert.Equal(new[] { "Mass" }, new RuleNameListAttributeSet(new DocAttributeSets(_doc)).RuleNames);

            // Clearing the last rule leaves the document with no attribute sets at all, so the
            // name list's own set goes too.
            rules.Clear();
            Assert.False(new DocumentRuleList(_doc).HasRules);
            Assert.Equal(0, _doc.AttributeSets.Count);
        }

        [Theory]
        [InlineData(Interfaces.ExceptionContext.Runtime, 12, "Error on line 12 in rule: Size, in document: Bracket.ipt")]
        [InlineData(Interfaces.ExceptionContext.Runtime, 0, "Error in rule: Size, in document: Bracket.ipt")]
        [InlineData(Interfaces.ExceptionContext.PreRuleProcessing, 0, "Error while updating the rules of Bracket.ipt")]
        public void RuleErrorsAreTitledWithRuleDocumentAndLine(Interfaces.ExceptionContext context, int line, string expected)
        {
            // Runtime titles give the rule and the file name with extension, and add the line for
            // 12 but not for 0. Pre-processing titles name only the document.
            Assert.Equal(expected, RuleExceptionsTitle.FormatTitle(context, _doc, "Size", line));
        }

        [Fact]
        public void CodeblockRulesShowTheirTextWithoutBlockIds()
        {
            RuleInDocument rule = Add("Blocks", "a = 1\u0010 7\u0011\r\n", "<blocks/>");

            RuleInDocument read = new DocumentRuleList(_doc).GetRuleByName("Blocks");
            Assert.True(read.IsCodeblocks);
            Assert.Equal("a = 1\r\n", read.RuleText);
            Assert.Equal("a = 1\u0010 7\u0011\r\n", read.RawRuleText);
        }
    }
}
