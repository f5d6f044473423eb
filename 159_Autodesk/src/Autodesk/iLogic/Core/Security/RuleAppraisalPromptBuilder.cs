/*
 * Assembles the text of the rule appraisal prompt. The localized instructions come first, then a
 * line break, then a body produced by formatting the RuleAppraisalPromptBody template with six
 * values. Optional parts, such as the document line and the untrusted-source note, become empty
 * strings when they do not apply. The two helpers render the list of flagged items and the rule
 * reference block as text with one line per entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.iLogic.Core.Resources;

namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Builds the Inventor-side summary prompt that Autodesk Assistant receives before it reads
    /// a rule via <c>read_ilogic_rule</c>.
    /// </summary>
    public static class RuleAppraisalPromptBuilder
    {
        /// <summary>
        /// Name of the tool that reads the rule.
        /// </summary>
        private const string ReadIlogicRuleToolName = "read_ilogic_rule";

        /// <summary>
        /// Arguments to the body template, in order: rule name, document line, untrusted note,
        /// flagged-item section, tool name, rule reference section. An empty rule name or a null
        /// list or reference throws before any text is built.
        /// </summary>
        public static string BuildPrompt(
            string ruleDisplayName,
            string documentDisplayName,
            IList<string> flaggedItems,
            RuleAppraisalRuleReference ruleReference,
            bool isFromUntrustedSource)
        {
            if (string.IsNullOrEmpty(ruleDisplayName))
            {
                throw new ArgumentException("ruleDisplayName is required", nameof(ruleDisplayName));
            }
            if (flaggedItems == null) throw new ArgumentNullException(nameof(flaggedItems));
            if (ruleReference == null) throw new ArgumentNullException(nameof(ruleReference));

            string instructions = SecurityMessages.RuleAppraisalPromptInstructions;
            // The line break belongs to this value, so a missing document name leaves no blank
            // line in the body.
            string documentLine = string.IsNullOrEmpty(documentDisplayName)
                ? string.Empty
                : string.Format(SecurityMessages.RuleAppraisalPromptDocument, documentDisplayName) + Environment.NewLine;
            string untrustedSourceNote = isFromUntrustedSource
                ? SecurityMessages.RuleAppraisalPromptUntrustedNote
                : string.Empty;
            string body = string.Format(
                SecurityMessages.RuleAppraisalPromptBody,
                ruleDisplayName,
                documentLine,
                untrustedSourceNote,
                BuildFlaggedItemsSection(flaggedItems),
                ReadIlogicRuleToolName,
                BuildRuleReferenceSection(ruleReference));

            // Leading instructions, then a line break, then the generated body.
            return instructions + Environment.NewLine
                + body;
        }

        private static string BuildFlaggedItemsSection(IList<string> flaggedItems)
        {
            StringBuilder sb = new StringBuilder();
            // An empty list still produces a section, holding the localized "none listed" line.
            if (flaggedItems.Count == 0)
            {
                sb.AppendLine(SecurityMessages.RuleAppraisalPromptNoneListed);
            }
            else
            {
                // Each item becomes its own line, e.g. "- item".
                foreach (string item in flaggedItems)
                    sb.AppendLine("- " + item);
            }
            return sb.ToString();
        }

        private static string BuildRuleReferenceSection(RuleAppraisalRuleReference ruleReference)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("location: " + ruleReference.Location);
            sb.AppendLine("rule_name: " + ruleReference.ToolRuleName);
            // The document line is added only for internal rules that have a document path or
            // name. Example: location "internal", rule "Rule0" and document "A.ipt" give three
            // lines; an external rule gives two.
            if (!ruleReference.IsExternal && !string.IsNullOrEmpty(ruleReference.ToolDocumentPathOrName))
            { 
                sb.AppendLine("document.filePathOrName: " + ruleReference.ToolDocumentPathOrName);
            }
            return sb.ToString();
        }
    }
}
