/*
 * Tests of the stored grants that let rules run. Each test makes a fresh central instance and
 * points AcceptedRules at a grants folder inside its own temporary folder, so grants from one test
 * never reach another. Each test also adds the rule Size to a new part. The tests store grants for
 * a single rule, a document, a trusted rule or a folder of external rules, and check which rule,
 * code and reach each grant covers. Dispose deletes the temporary folder and everything in it.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Core.Security;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class RuleAcceptanceTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iLogicGrants" + Guid.NewGuid().ToString("N"));
        private readonly Document _doc = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
        private readonly RuleReference _size;

        public RuleAcceptanceTests()
        {
            new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);
            AcceptedRules.BaseFolderPath = Path.Combine(_folder, "Grants");
            _size = RuleReference.CreateRuleReference(
                DocumentRuleListUtil.AddRuleWithoutRunning(_doc, "Size", "x = 1", "", new RuleOptions(), true));
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Writes a one-line rule file under the test folder, creating its subfolders, and returns
        /// a reference to it as an external rule.
        /// </summary>
        private ExternalRuleReference ExternalRule(string relativePath)
        {
            string path = Path.Combine(_folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "x = 1\r\n");
            return (ExternalRuleReference)RuleReference.CreateRuleReference(new LmiRuleInFile(path));
        }

        [Fact]
        public void AnAcceptedRuleStaysAcceptedUntilItsCodeChanges()
        {
            // Nothing is granted yet, so even full reach refuses.
            Assert.False(AcceptedRules.CheckAcceptance(_doc, _size, "code-1", AcceptanceReach.All));

            AcceptedRules.StoreAcceptedScope(AcceptedScope.SingleRule, _doc, _size, "code-1");

            // A single-rule grant is tied to the code it was stored with: the same code passes
            // even at ContentBound reach.
            Assert.True(AcceptedRules.CheckAcceptance(_doc, _size, "code-1", AcceptanceReach.ContentBound));
            // Changed code is refused even at full reach.
            Assert.False(AcceptedRules.CheckAcceptance(_doc, _size, "code-2", AcceptanceReach.All));
            AcceptedItem item = AcceptedRulesLists.GetAcceptedItems(AcceptedScope.SingleRule).Single();
            Assert.Equal("Size", item.Name);
        }

        [Fact]
        public void AcceptedDocumentsAndTrustedRulesCoverChangedCodeOnlyAtFullReach()
        {
            AcceptedRules.StoreAcceptedScope(AcceptedScope.InventorDocument, _doc, null, null);

            // A document grant covers any code, but only at full reach.
            Assert.True(AcceptedRules.CheckAcceptance(_doc, _size, "any", AcceptanceReach.All));
            Assert.False(AcceptedRules.CheckAcceptance(_doc, _size, "any", AcceptanceReach.OwnFileOrRule));

            var other = Host.NewDocument("/parts/Other.ipt", DocumentTypeEnum.kPartDocumentObject);
            // The grant belongs to _doc alone; another document is not covered.
            Assert.False(AcceptedRules.CheckAcceptance(other, _size, "any", AcceptanceReach.All));
            AcceptedRules.StoreAcceptedScope(AcceptedScope.TrustedRule, other, _size, null);
            // A trusted-rule grant covers the rule with changed code.
            Assert.True(AcceptedRules.CheckAcceptance(other, _size, "changed", AcceptanceReach.All));
        }

        [Fact]
        public void AFolderGrantCoversExternalRulesInItsSubfolders()
        {
            ExternalRuleReference top = ExternalRule(Path.Combine("Rules", "Top.iLogicVb"));
            ExternalRuleReference nested = ExternalRule(Path.Combine("Rules", "Sub", "Deep", "Nested.iLogicVb"));
            ExternalRuleReference outside = ExternalRule(Path.Combine("Other", "Outside.iLogicVb"));

            // The grant is stored from the top rule, which sits in the Rules folder.
            AcceptedRules.StoreAcceptedScope(AcceptedScope.ExternalRuleFolder, _doc, top, null);

            // A rule two folders below Rules is covered at full reach but not at OwnFileOrRule
            // reach.
            Assert.True(AcceptedRules.CheckAcceptance(_doc, nested, "code", AcceptanceReach.All));
            Assert.False(AcceptedRules.CheckAcceptance(_doc, nested, "code", AcceptanceReach.OwnFileOrRule));
            // A rule in the sibling folder Other is not covered.
            Assert.False(AcceptedRules.CheckAcceptance(_doc, outside, "code", AcceptanceReach.All));
        }
    }
}
