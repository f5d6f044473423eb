/*
 * Holds a validated, normalized rule reference for the read tool. The constructor trims its
 * inputs, accepts only "internal" or "external" in any case, and stores the location in lowercase,
 * so IsExternal can use an exact comparison. A document name that is blank or whitespace becomes
 * null.
 */
using System;

namespace Autodesk.iLogic.Core.Security
{
    /// <summary>
    /// Identifies the rule to read via <c>read_ilogic_rule</c>.
    /// </summary>
    public sealed class RuleAppraisalRuleReference
    {
        public const string LocationInternal = "internal";
        public const string LocationExternal = "external";

        public string Location { get; }

        public string ToolRuleName { get; }

        public string ToolDocumentPathOrName { get; }

        public RuleAppraisalRuleReference(
            string location,
            string toolRuleName,
            string toolDocumentPathOrName)
        {
            if (string.IsNullOrWhiteSpace(location))
                throw new ArgumentException("location is required", nameof(location));
            if (string.IsNullOrWhiteSpace(toolRuleName))
                throw new ArgumentException("toolRuleName is required", nameof(toolRuleName));

            // Trimming comes before the check, so " External " is accepted and stored as
            // "external".
            location = location.Trim();
            if (!string.Equals(location, LocationInternal, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(location, LocationExternal, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("location must be internal or external", nameof(location));
            }

            Location = location.ToLowerInvariant();
            ToolRuleName = toolRuleName.Trim();
            // A null value here means the prompt builder leaves out the document line.
            ToolDocumentPathOrName = string.IsNullOrWhiteSpace(toolDocumentPathOrName)
                ? null
                : toolDocumentPathOrName.Trim();
        }

        public bool IsExternal => string.Equals(Location, LocationExternal, StringComparison.Ordinal);
    }
}
