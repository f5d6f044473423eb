/*
 * Tests the automation interface for event-triggered rules, both for one document and for the
 * global scopes. The fixture makes a temporary folder, registers it as an external rule directory
 * holding one external rule, and points the global trigger file into it. It also adds an internal
 * rule "Size" to an in-memory part. Document triggers are read back from the part's attributes;
 * global ones from the settings file and its lock file. Dispose deletes the folder with everything
 * in it.
 */
using System;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.Core.Automation;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    [Collection("iLogicCentral")]
    public class EventTriggerTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "iLogicTriggers" + Guid.NewGuid().ToString("N"));
        private readonly Document _part = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
        private readonly EventTriggers _triggers;
        private readonly string _globalFile;

        public EventTriggerTests()
        {
            Directory.CreateDirectory(_folder);
            // The external rule that the tests name "Check" with IsExternal true.
            File.WriteAllText(Path.Combine(_folder, "Check.iLogicVb"), "MessageBox.Show(\"check\")\r\n");
            var settings = new CommonSettingsImplementation();
            settings.ExternalRuleDirs.Add(_folder);
            _globalFile = Path.Combine(_folder, "GlobalRulesOnEvents.xml");
            // The global trigger file lives in the temporary folder, so Dispose removes it along
            // with the lock file.
            var central = new iLogicCentral(Host.NewApplication(), settings, _globalFile);
            _triggers = new EventTriggersImplementation(central);
            DocumentRuleListUtil.AddRuleWithoutRunning(_part, "Size", "x = 1", "", new RuleOptions(), true);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DocumentTriggersAreStoredInTheDocument()
        {
            // Changes made through this object reach the document: the later
            // get_DocumentTriggeredRules call sees both rules, with Check inserted at index 0.
            RulesOnOneTrigger onSave = _triggers.get_DocumentTriggeredRules(_part).get_Item(TriggerEvent.BeforeDocSave);
            onSave.Add(_triggers.CreateTriggeredRule("Size", false));
            onSave.Insert(0, _triggers.CreateTriggeredRule("Check", true));

            RulesOnAllTriggers reread = _triggers.get_DocumentTriggeredRules(_part);
            Assert.True(reread.HasRulesForTrigger(TriggerEvent.BeforeDocSave));
            Assert.False(reread.HasRulesForTrigger(TriggerEvent.AfterDocOpen));
            RulesOnOneTrigger rules = reread[TriggerEvent.BeforeDocSave];
            Assert.Equal(2, rules.Count);
            Assert.Equal("Check", rules[0].RuleName);
            Assert.True(rules[0].IsExternal);
            // Triggered rules compare equal by name regardless of case.
            Assert.Equal(_triggers.CreateTriggeredRule("size", false), rules[1]);

            // RemoveAll returns how many rules it removed, one here. Once the last trigger is
            // removed, the document's trigger attribute set is gone as well.
            Assert.Equal(1, rules.RemoveAll(_triggers.CreateTriggeredRule("Check", true)));
            Assert.True(reread.RemoveRulesForTrigger(TriggerEvent.BeforeDocSave));
            Assert.False(_triggers.get_DocumentTriggeredRules(_part).HasAnyRules);
            Assert.False(_part.AttributeSets.NameIsUsed[EventsRulesStorage.AttributeSetName]);
        }

        [Fact]
        public void TriggersAreCheckedBeforeTheyAreStored()
        {
            RulesOnAllTriggers partRules = _triggers.get_DocumentTriggeredRules(_part);

            // Each refused Add throws ArgumentException. The cases are a drawing-only event on a
            // part, and a name that neither the part nor the external folder holds. Nothing
            // refused is stored.
            Assert.Throws<ArgumentException>(() => partRules.get_Item(TriggerEvent.AfterDrawingViewsUpdate).Add(_triggers.CreateTriggeredRule("Size", false)));
            Assert.Throws<ArgumentException>(() => partRules.get_Item(TriggerEvent.AfterDocOpen).Add(_triggers.CreateTriggeredRule("Missing", false)));
            Assert.Throws<ArgumentException>(() => partRules.get_Item(TriggerEvent.AfterDocOpen).Add(_triggers.CreateTriggeredRule("Missing", true)));
            Assert.False(partRules.HasAnyRules);

            // The validation methods return a message on failure and null when valid. A document
            // rule is refused at global Part scope, PartBodyChanged at global Part scope, and
            // AfterMaterialChange at scope All. PartBodyChanged is still valid on a part document.
            Assert.NotNull(_triggers.GetTriggeredRuleValidationFailureForGlobalScope(_triggers.CreateTriggeredRule("Size", false), EventTriggerScope.Part));
            Assert.NotNull(_triggers.GetTriggerEventValidationFailureForGlobalScope(TriggerEvent.PartBodyChanged, EventTriggerScope.Part));
            Assert.NotNull(_triggers.GetTriggerEventValidationFailureForGlobalScope(TriggerEvent.AfterMaterialChange, EventTriggerScope.All));
            Assert.Null(_triggers.GetTriggerEventValidationFailureForDocument(TriggerEvent.PartBodyChanged, _part));
        }

        [Fact]
        public void GlobalTriggersAreSharedThroughTheirSettingsFile()
        {
            _triggers.GlobalEventTriggers.get_Item(EventTriggerScope.Part).get_Item(TriggerEvent.AfterDocSave)
                .Add(_triggers.CreateTriggeredRule("Check", true));

            // A separate manager over the same file sees the rule stored as FilePrefix plus its
            // name. No lock file remains after the change.
            var other = new GlobalRulesOnEventsManager(_globalFile);
            Assert.Equal(new[] { EventsRulesStorage.FilePrefix + "Check" },
                other.EnsureGlobalRules().GetRuleNames(InventorDocumentTypes.Part, InventorEventCode.AfterDocSave));
            Assert.False(File.Exists(LockFileManager.GetLockFilePath(_globalFile, GlobalRulesOnEventsManager.LockName)));
            Assert.True(_triggers.GlobalEventTriggers.HasRulesInScope(EventTriggerScope.Part));
            Assert.False(_triggers.GlobalEventTriggers.HasRulesInScope(EventTriggerScope.Drawing));
        }

        [Fact]
        public void GlobalTriggersLockedBySomeoneElseCannotBeChanged()
        {
            // A lock held by another user and machine is written before any change is tried.
            LockFileManager.WriteLockFile(LockFileManager.GetLockFilePath(_globalFile, GlobalRulesOnEventsManager.LockName),
                new LockHolder("someone", "another-pc", DateTime.UtcNow));

            // The change throws InvalidOperationException with the holder's name and never creates
            // the settings file.
            var error = Assert.Throws<InvalidOperationException>(() =>
                _triggers.GlobalEventTriggers.get_Item(EventTriggerScope.All).get_Item(TriggerEvent.AfterDocOpen)
                    .Add(_triggers.CreateTriggeredRule("Check", true)));

            Assert.Contains("someone", error.Message);
            Assert.False(File.Exists(_globalFile));
        }
    }
}
