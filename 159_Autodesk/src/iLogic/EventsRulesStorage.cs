using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using iLogic.RuleStorage;

namespace iLogic
{
    /// <summary>
    /// The rules that events run, as stored in one document: an attribute set with one attribute
    /// per event, holding the rule names in run order. Names of external rules carry FilePrefix.
    /// </summary>
    internal class EventsRulesStorage
    {
        /// <summary>
        /// Put before the name of an external (file) rule, so that it is told apart from a rule
        /// of the document.
        /// </summary>
        internal const string FilePrefix = "file://";

        internal const string AttributeSetName = "iLogicEventsRules";

        private readonly DocAttributeSets _attribSets;

        internal EventsRulesStorage(Inventor.Document doc)
        {
            _attribSets = new DocAttributeSets(doc);
        }

        internal RulesOnEvents Load()
        {
            var model = new RulesOnEvents(InventorDocumentTypes.None);
            var set = _attribSets.FindAttributeSet(AttributeSetName, string.Empty);
            if (set == null)
                return model;
            foreach (InventorEventCode eventCode in Enum.GetValues(typeof(InventorEventCode)))
            {
                string attribName = eventCode.ToString();
                if (!set.NameIsUsed[attribName])
                    continue;
                var names = NoNameBinarySerializerUtil.ByteArrayToStringList(set[attribName].Value as byte[]);
                if (names == null || model.RulesCollection.Contains(eventCode))
                    continue;
                var rulesOnEvent = new RulesOnEvent(eventCode);
                foreach (string name in names)
                {
                    bool isExternal = name.StartsWith(FilePrefix, StringComparison.Ordinal);
                    rulesOnEvent.Rules.Add(new RuleOnEvent(isExternal ? name.Substring(FilePrefix.Length) : name, !isExternal, false));
                }
                model.RulesCollection.Add(rulesOnEvent);
            }
            return model;
        }

        /// <summary>
        /// Writes the model over what the document held; a model without rules removes the set.
        /// </summary>
        internal void Save(RulesOnEvents model)
        {
            var set = _attribSets.FindAttributeSet(AttributeSetName, string.Empty);
            if (set != null)
                set.Delete();
            bool any = false;
            foreach (var rulesOnEvent in model.RulesCollection)
                any |= rulesOnEvent.Rules.Count > 0;
            if (!any)
                return;
            set = _attribSets.CreateAttributeSet(AttributeSetName, string.Empty);
            foreach (var rulesOnEvent in model.RulesCollection)
            {
                if (rulesOnEvent.Rules.Count == 0)
                    continue;
                var names = new List<string>();
                foreach (var rule in rulesOnEvent.Rules)
                    names.Add(rule.IsInternal ? rule.RuleName : FilePrefix + rule.RuleName);
                set.Add(rulesOnEvent.EventCode.ToString(), Inventor.ValueTypeEnum.kByteArrayType, NoNameBinarySerializerUtil.StringListToByteArray(names));
            }
        }

        /// <summary>
        /// A rule of the document was renamed: its entries follow.
        /// </summary>
        internal void RenameRule(string oldName, string newName)
        {
            Change(rule => rule.IsInternal && string.Equals(rule.RuleName, oldName, StringComparison.OrdinalIgnoreCase),
                rule => rule.RuleName = newName);
        }

        /// <summary>
        /// A rule of the document was deleted: its entries go.
        /// </summary>
        internal void DeleteRule(string ruleName)
        {
            var model = Load();
            bool changed = false;
            foreach (var rulesOnEvent in model.RulesCollection)
            {
                for (int i = rulesOnEvent.Rules.Count - 1; i >= 0; i--)
                {
                    var rule = rulesOnEvent.Rules[i];
                    if (rule.IsInternal && string.Equals(rule.RuleName, ruleName, StringComparison.OrdinalIgnoreCase))
                    {
                        rulesOnEvent.Rules.RemoveAt(i);
                        changed = true;
                    }
                }
            }
            if (changed)
                Save(model);
        }

        internal void DeleteAll()
        {
            var set = _attribSets.FindAttributeSet(AttributeSetName, string.Empty);
            if (set != null)
                set.Delete();
        }

        private void Change(Func<RuleOnEvent, bool> match, Action<RuleOnEvent> change)
        {
            var model = Load();
            bool changed = false;
            foreach (var rulesOnEvent in model.RulesCollection)
            {
                foreach (var rule in rulesOnEvent.Rules)
                {
                    if (match(rule))
                    {
                        change(rule);
                        changed = true;
                    }
                }
            }
            if (changed)
                Save(model);
        }
    }
}
