using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using Autodesk.iLogic.Common.Utility;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// This class reflects the preferences to be serialized
    /// </summary>
    public class GlobalRulesOnEvents
    {
        private const int RetryCount = 20;
        /// <summary>
        /// With 20 retries at 5 ms each, copy and restore give up after about 100 ms of contention.
        /// </summary>
        private const int RetrySleepTime = 5; // sleep time in millisec 

        /// <summary>
        /// The standard TypeCollection
        /// </summary>
        private static readonly Type[] TypesForXml = new[]
        {
            typeof (global::iLogic.InventorEventCode), typeof (global::iLogic.InventorDocumentTypes), typeof (RulesOnEvents), typeof (RulesOnEvent),
            typeof (RuleOnEvent),
        };

        public RulesOnEventsByDocumentType RulesByDocumentType { get; set; }

        public GlobalRulesOnEvents()
        {
            RulesByDocumentType = new RulesOnEventsByDocumentType();
        }

        public void Add(RulesOnEvents rulesOnEvents)
        {
            RulesByDocumentType.Add(rulesOnEvents);
        }

        /// <summary>
        /// We need to write the settings to a temporary file first, because writing
        /// and reading simultaneously should be avoided
        /// </summary>
        /// <param name="fileName"></param>
        internal void WriteToFile(string fileName)
        {
            // Serialize to a temp file, then copy with retries, so a reader never sees a
            // half-written target; the temp file is always deleted.
            string tempFile = Path.GetTempFileName();
            try
            {
                XmlSerializationUtil.WriteToFile(this, TypesForXml, tempFile);
                XmlSerializationUtil.CopyFileWithRetry(tempFile, fileName, RetryCount, RetrySleepTime);
            }
            finally
            {
                File.Delete(tempFile);
            }
        }
        internal static GlobalRulesOnEvents RestoreFromFile(string fileName)
        {
          return XmlSerializationUtil.RestoreFromFileWithRetry<GlobalRulesOnEvents>(fileName, TypesForXml, RetryCount, RetrySleepTime);
        }

        private Collection<RuleOnEvent> GetRulesCollection(global::iLogic.InventorDocumentTypes docType, global::iLogic.InventorEventCode eventCode)
        {
            // Returns null, not an empty collection, when either the document type or the event is
            // missing.
            if (!RulesByDocumentType.Contains(docType))
                return null;

            RulesOnEvents rulesOnEvents = RulesByDocumentType[docType];
            if (!rulesOnEvents.RulesCollection.Contains(eventCode))
                return null;

            return rulesOnEvents.RulesCollection[eventCode].Rules;
        }

        internal bool ContainsAnyRules
        {
            get
            {
                foreach (var rules in RulesByDocumentType)
                {
                    foreach (var rulesOnEvent in rules.RulesCollection)
                    {
                        if (rulesOnEvent.Rules.Any())
                            return true;
                    }
                }
                return false;
            }
        }

        internal IList<string> GetRuleNames(global::iLogic.InventorDocumentTypes documentType, global::iLogic.InventorEventCode eventCode)
        {
            Collection<RuleOnEvent> rulesCollection = GetRulesCollection(documentType, eventCode);

            // Null also stands for "no rules", so callers must check for null rather than for an
            // empty list.
            if (rulesCollection == null || rulesCollection.Count == 0)
                return null;

            IList<string> returnCollection = new List<string>(rulesCollection.Count);
            foreach (RuleOnEvent ruleOnEvent in rulesCollection)
            {
                // Changed into this code:
                //   In the extensions dialog the name of the rule in the tree doesn't match
                //   the rule name used in this dictionary. So we attach the file prefix to the rule name
                //   here. 
                // Caution: This code was introduced for the file based rules, only. 
                // Codeblock rules don't need the file prefix
                if (ruleOnEvent.IsInternal)
                {
                    returnCollection.Add(ruleOnEvent.RuleName);
                }
                else
                {
                    // File-based rules get the file prefix so their names match the tree names in
                    // the dialog; internal rules keep their plain name.
                    returnCollection.Add(global::iLogic.EventsRulesStorage.FilePrefix + ruleOnEvent.RuleName);
                }
            }
            return returnCollection;
        }

        internal bool ContainsAnyRulesForEvent(global::iLogic.InventorDocumentTypes documentType, global::iLogic.InventorEventCode eventCode)
        {
            Collection<RuleOnEvent> cool = GetRulesCollection(documentType, eventCode);
            return cool != null && cool.Count > 0;
        }

    }
    /// <summary>
    /// A 'kind of' dictionary. It is sufficient for our needs but perhaps 'Dictionary' would be a better place for such a class...
    /// </summary>
    public class RulesOnEventsByDocumentType : KeyedCollection<global::iLogic.InventorDocumentTypes, RulesOnEvents>
    {
      /// <summary>
      /// A null item gets the None key, so it collides with the this-document scope entry.
      /// </summary>
      protected override global::iLogic.InventorDocumentTypes GetKeyForItem(RulesOnEvents item)
      {
        if (item == null)
        {
          return global::iLogic.InventorDocumentTypes.None;
        }
        return item.DocumentTypes;
      }
    }
}
