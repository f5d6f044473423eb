/*
 * Tests the prompt that asks for a rule to be appraised. It must name the document, say the source
 * is untrusted, list each flagged item after "- ", and read an external rule by its path alone.
 * With no flagged items it prints "(none listed)", and an empty rule name throws
 * ArgumentException.
 */
using System;
using Autodesk.iLogic.Core.Security;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The prompt that asks for a rule to be appraised: its flagged items, and where to read it.
    /// </summary>
    public class RuleAppraisalPromptTests
    {
        [Fact]
        public void APromptListsTheFlaggedItemsAndReadsAnExternalRuleByItsPathAlone()
        {
            // The location has spaces around it and odd case, yet the prompt reads "location:
            // external".
            var reference = new RuleAppraisalRuleReference(" External ", "Tools/Export", "/parts/Bracket.ipt");

            string prompt = RuleAppraisalPromptBuilder.BuildPrompt("Export", "Bracket.ipt", new[] { "System.IO.File.Delete" }, reference, true);

            Assert.Contains("Document: Bracket.ipt", prompt);
            Assert.Contains("untrusted source", prompt);
            Assert.Contains("- System.IO.File.Delete", prompt);
            Assert.Contains("location: external", prompt);
            Assert.Contains("rule_name: Tools/Export", prompt);
            Assert.DoesNotContain("document.filePathOrName", prompt);
            // With no flagged items and no document name the prompt still builds.
            Assert.Contains("(none listed)", RuleAppraisalPromptBuilder.BuildPrompt("Export", null, new string[0], reference, false));
            Assert.Throws<ArgumentException>(() => RuleAppraisalPromptBuilder.BuildPrompt("", null, new string[0], reference, false));
        }
    }
}
