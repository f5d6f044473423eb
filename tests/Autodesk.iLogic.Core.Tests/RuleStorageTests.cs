/*
 * Round trips rule storage pieces without starting the add-in, using only static helpers and a
 * temporary file. Per-event rule lists go through a settings file, rule name lists through bytes,
 * and rule grant keys and hashes are checked. The display names of events and document scopes are
 * checked as well.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.iLogic.Core.EventsFireRules;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Core.Security;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    public class RuleStorageTests
    {
        [Fact]
        public void GlobalRulesOnEventsSurviveTheirSettingsFile()
        {
            var parts = new RulesOnEvents(InventorDocumentTypes.Part);
            var onSave = new RulesOnEvent(InventorEventCode.BeforeDocSave);
            // As the assert below shows, the rule added with false comes back with
            // EventsRulesStorage.FilePrefix before its name, and the one added with true comes
            // back bare.
            onSave.Rules.Add(new RuleOnEvent("CheckMass", false, false));
            onSave.Rules.Add(new RuleOnEvent("Stamp", true, false));
            parts.RulesCollection.Add(onSave);
            var global = new GlobalRulesOnEvents();
            global.Add(parts);
            string file = Path.GetTempFileName();
            try
            {
                global.WriteToFile(file);
                GlobalRulesOnEvents restored = GlobalRulesOnEvents.RestoreFromFile(file);

                Assert.True(restored.ContainsAnyRules);
                Assert.Equal(new[] { EventsRulesStorage.FilePrefix + "CheckMass", "Stamp" },
                    restored.GetRuleNames(InventorDocumentTypes.Part, InventorEventCode.BeforeDocSave));
                // An event or document type with nothing listed gives null, not an empty list.
                Assert.Null(restored.GetRuleNames(InventorDocumentTypes.Part, InventorEventCode.AfterDocOpen));
                Assert.Null(restored.GetRuleNames(InventorDocumentTypes.Drawing, InventorEventCode.BeforeDocSave));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RuleNameListsRoundTripThroughTheirStoredBytes()
        {
            // The list includes non-ASCII letters and an empty string, and both must survive.
            var names = new List<string> { "Rule0", "Größe prüfen", "" };
            Assert.Equal(names, NoNameBinarySerializerUtil.ByteArrayToStringList(NoNameBinarySerializerUtil.StringListToByteArray(names)));
            // An empty list comes back as null, not as an empty list.
            Assert.Null(NoNameBinarySerializerUtil.ByteArrayToStringList(NoNameBinarySerializerUtil.StringListToByteArray(new List<string>())));
        }

        [Fact]
        public void RuleGrantsDependOnOwnerAndContentButNotOnPathCase()
        {
            string owner = RuleGrantKey.ForExternalRule(@"C:\Rules\Mass.iLogicVb");
            // Path letter case does not change the external rule's key.
            Assert.Equal(owner, RuleGrantKey.ForExternalRule(@"c:\rules\MASS.ilogicvb"));
            Assert.NotEqual(RuleGrantKey.GrantHash(owner, "src1"), RuleGrantKey.GrantHash(owner, "src2"));
            // A document rule key is the document id, a colon and the rule name; a null rule name
            // gives a null key.
            Assert.Equal("{guid}:rule1", RuleGrantKey.ForDocumentRule("{guid}", "rule1"));
            Assert.Null(RuleGrantKey.ForDocumentRule("{guid}", null));
            // Empty source code gives no hash.
            Assert.Null(RuleGrantKey.GrantHash(owner, ""));
        }

        [Fact]
        public void EventsAndScopesGetTheirDisplayNames()
        {
            Assert.Equal("Before Save Document", InventorEventNames.GetName(InventorEventCode.BeforeDocSave));
            Assert.Equal("iPart or iAssembly Change Component", InventorEventNames.GetName(InventorEventCode.AfterComponentReplace));
            Assert.Equal("All Drawings", InventorEventNames.GetEventScopeName(InventorDocumentTypes.Drawing));
            // A combination of document types has no scope name and gives an empty string.
            Assert.Equal(string.Empty, InventorEventNames.GetEventScopeName(InventorDocumentTypes.Part | InventorDocumentTypes.Drawing));
        }
    }
}
