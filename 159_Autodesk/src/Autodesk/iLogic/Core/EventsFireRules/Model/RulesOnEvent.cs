using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// The rules that events fire for one document scope: this document (None) or a document
    /// type for the global triggers.
    /// </summary>
    public class RulesOnEvents
    {
        public RulesOnEvents()
            : this(global::iLogic.InventorDocumentTypes.None)
        {
        }

        public RulesOnEvents(global::iLogic.InventorDocumentTypes documentTypes)
        {
            DocumentTypes = documentTypes;
            RulesCollection = new RulesOnEventCollection();
        }

        public global::iLogic.InventorDocumentTypes DocumentTypes { get; set; }

        public RulesOnEventCollection RulesCollection { get; set; }
    }

    /// <summary>
    /// The rules of one scope, keyed by event.
    /// </summary>
    public class RulesOnEventCollection : KeyedCollection<global::iLogic.InventorEventCode, RulesOnEvent>
    {
        protected override global::iLogic.InventorEventCode GetKeyForItem(RulesOnEvent item)
        {
            return item.EventCode;
        }
    }

    /// <summary>
    /// The rules, in run order, that one event fires.
    /// </summary>
    public class RulesOnEvent
    {
        public RulesOnEvent()
        {
            Rules = new Collection<RuleOnEvent>();
        }

        public RulesOnEvent(global::iLogic.InventorEventCode eventCode)
            : this()
        {
            EventCode = eventCode;
        }

        public global::iLogic.InventorEventCode EventCode { get; set; }

        public Collection<RuleOnEvent> Rules { get; set; }
    }

    /// <summary>
    /// One rule that an event fires: a rule of the document (internal) or an external rule file.
    /// </summary>
    public class RuleOnEvent
    {
        public RuleOnEvent()
        {
        }

        public RuleOnEvent(string ruleName, bool isInternal, bool suppressed)
        {
            RuleName = ruleName;
            IsInternal = isInternal;
            Suppressed = suppressed;
        }

        [XmlAttribute]
        public string RuleName { get; set; }

        [XmlAttribute]
        public bool IsInternal { get; set; }

        [XmlAttribute]
        public bool Suppressed { get; set; }
    }
}
