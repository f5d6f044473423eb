/*
 * Checks the helpers that read rule text before it is compiled: declarations for standard objects,
 * file names inside parameter names, Imports statements, embedded block ids, rule names turned
 * into names the compiler accepts, option flags written in a rule's comment line, shared
 * variables, and rule options packed into one value. Each test calls one helper on literal input
 * and asserts its output. No state is shared between tests.
 */
using System.Text;
using Autodesk.iLogic.Core.RuleProcessing;
using Autodesk.iLogic.Core.RuleStorage;
using Autodesk.iLogic.Core.VbParse;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    public class RuleTextParsingTests
    {
        [Fact]
        public void GeneratedCodeDeclaresOnlyTheStandardObjectsTheRuleDoesNotDeclareItself()
        {
            // The rule declares its own Break variable and names Break again only inside a
            // comment. It uses ThisApplication without declaring it.
            const string rule = "Dim Break As Integer = 1\r\nMessageBox.Show(ThisApplication.Caption) ' Break\r\n";
            var parsed = new RuleObjectsParseList();
            parsed.AddVbIdentifier("ThisApplication");
            parsed.AddVbIdentifier("Break");

            // FilterObjects is given the rule text so it can drop identifiers the rule declares
            // itself. It runs before AddDeclarations, so the declarations are written from the
            // filtered list.
            new ObjectDuplicationAvoider(rule).FilterObjects(parsed);
            var declarations = new StringBuilder();
            parsed.AddDeclarations(declarations);

            // Keeping ThisApplication is expected to mark the rule as needing Inventor and to add
            // its typed declaration. Break, declared by the rule, gets no generated Sub.
            Assert.True(parsed.NeedsInventor);
            Assert.Contains("Private ThisApplication As Inventor.Application", declarations.ToString());
            Assert.DoesNotContain("Private Sub Break()", declarations.ToString());
        }

        /// <summary>
        /// The first case uses d1 of Part1.ipt in code. The second has the same form only after a
        /// comment mark, so it is expected not to count.
        /// </summary>
        [Theory]
        [InlineData("d0 = Part1.ipt.d1 * 2", true)]
        [InlineData("' see Part1.ipt.d0\r\nx = 1", false)]
        public void FileNamesInParameterNamesAreFoundOnlyInCode(string ruleText, bool expected)
        {
            Assert.Equal(expected, ParameterNameChecker.ContainsNameWithFileName(ruleText));
        }

        [Theory]
        [InlineData("Imports Sys = System.IO\r\n", "Sys", "System.IO")]
        [InlineData("Imports System.Text\r\n", null, "System.Text")]
        public void ImportsStatementsGiveAliasAndNamespace(string text, string alias, string ns)
        {
            // The position starts just past the keyword, 8 characters in, and is passed by ref to
            // the parser.
            int kc = "Imports ".Length;
            ImportsArguments args = VbParseImports.ParseImportsStatement(text, ref kc);
            // With "Sys = System.IO" the alias comes back as Sys. With no alias, AliasName is
            // null.
            Assert.Equal(alias, args.AliasName);
            Assert.Equal(ns, args.Namespace);
        }

        [Theory]
        [InlineData("a\u0010 12\u0011b\u0010 3\u0011", "ab")]
        [InlineData("a\u0011b\u0010c", "a\u0011b\u0010c")]
        public void CodeblockIdsAreStrippedFromRuleText(string code, string expected)
        {
            Assert.Equal(expected, EmbeddedCodeblocksIds.RemoveBlockIds(code));
        }

        [Fact]
        public void RuleNamesBecomeNamesTheCompilerAccepts()
        {
            // Each of "(", ")" and "/" becomes "_" and the space stays, so "Size Check(1)/a" gives
            // "Size Check_1__a".
            Assert.Equal("Size Check_1__a", RuleNameToFilename.ReplaceInvalidCharsForCompiler("Size Check(1)/a"));
        }

        [Fact]
        public void RuleFileFlagsAreReadFromTheirCommentLine()
        {
            var options = new RuleOptions();
            options.NoisyOperation = true;

            // NoisyOperation was set beforehand, so the false below shows that SilentOperation
            // True clears it.
            bool found = LmiRuleInFileFlags.CheckForFlags("' <IsStraightVb>True</IsStraightVb> <SilentOperation>True</SilentOperation>", options);

            Assert.True(found);
            Assert.True(options.IsStraightVb);
            Assert.False(options.NoisyOperation);
            // The same tag placed after code on the line is not read as flags.
            Assert.False(LmiRuleInFileFlags.CheckForFlags("x = 1 ' <IsStraightVb>True</IsStraightVb>", options));
        }

        [Fact]
        public void RulesShareVariablesByName()
        {
            // The interface exposes the named Value property as the set_Value and get_Value
            // methods.
            Autodesk.iLogic.Interfaces.ISharedVariable shared = new SharedVariableInRule();
            shared.set_Value("Length", 12.5);

            Assert.True(shared.Exists("Length"));
            Assert.Equal(12.5, shared.get_Value("Length"));
            shared.Remove("Length");
            // After Remove, reading the name throws, and the message names the variable.
            var error = Assert.Throws<System.ArgumentException>(() => shared.get_Value("Length"));
            Assert.Contains("Length", error.Message);
        }

        [Fact]
        public void RuleOptionFlagsRoundTrip()
        {
            // Flags holds the boolean options as one value. Copying it to a new RuleOptions is
            // expected to restore each of the three settings, including the false one.
            var options = new RuleOptions { IsSuppressed = true, FireOthersImmediately = false, DoNotFireOnParamChange = true };
            var copy = new RuleOptions();
            copy.Flags = options.Flags;
            Assert.True(copy.IsSuppressed);
            Assert.False(copy.FireOthersImmediately);
            Assert.True(copy.DoNotFireOnParamChange);
        }
    }
}
