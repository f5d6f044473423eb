/*
 * Builds the owner keys and SHA-1 grant hashes that AcceptedRules uses to name rule grant files.
 * Any missing input returns null, and AcceptedRules then treats the rule as having no grant file.
 */
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.Security
{
    internal static class RuleGrantKey
    {
        private const string OwnerKeySeparator = ":";
        private const string CompositeKeySeparator = "|";

        internal static string ForDocumentRule(string documentGuid, string ruleStableId)
        {
            if (string.IsNullOrEmpty(documentGuid) || string.IsNullOrEmpty(ruleStableId))
            {
                return null;
            }
            // Example: GUID "ABC" with stable id "R1" gives "ABC:R1".
            return documentGuid + OwnerKeySeparator + ruleStableId;
        }

        internal static string ForExternalRule(string rulePath)
        {
            if (string.IsNullOrEmpty(rulePath))
            {
                return null;
            }
            // The path is lowercased, so paths that differ only in case map to the same grant.
            return rulePath.ToLower();
        }

        internal static string GrantHash(string ownerKey, string sourceCodeId)
        {
            if (string.IsNullOrEmpty(ownerKey) || string.IsNullOrEmpty(sourceCodeId))
            {
                return null;
            }
            // Example: owner "ABC:R1" with source id "S" hashes "ABC:R1|S". Editing the rule
            // changes the source id and the hash, so the old grant file no longer matches.
            return SHA1HashFunction.CalculateHash(ownerKey + CompositeKeySeparator + sourceCodeId);
        }

        /// <summary>
        /// Hash for content-independent grants.
        /// No source hash suffix, so the grant survives edits of the rule.
        /// </summary>
        internal static string GrantHashForOwner(string ownerKey)
        {
            if (string.IsNullOrEmpty(ownerKey))
            {
                return null;
            }
            return SHA1HashFunction.CalculateHash(ownerKey);
        }
    }
}
