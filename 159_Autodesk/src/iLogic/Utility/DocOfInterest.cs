using System;
using iLogic.RuleStorage;

namespace iLogic.Utility
{
    /// <summary>
    /// Whether a document holds iLogic data: rules, rules run by events, or forms.
    /// </summary>
    internal class DocOfInterest
    {
        internal static bool DocumentHasiLogicInterest(Inventor.Document doc)
        {
            if (doc == null)
                return false;
            if (new DocumentRuleList(doc).HasRules)
                return true;
            if (new DocAttributeSets(doc).FindAttributeSet(EventsRulesStorage.AttributeSetName, string.Empty) != null)
                return true;
            return new Autodesk.iLogic.Core.UiAttributeStorageBase(doc).AnyExist;
        }
    }
}
