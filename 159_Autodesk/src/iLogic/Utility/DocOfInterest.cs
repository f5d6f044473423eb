using System;
using iLogic.RuleStorage;

namespace iLogic.Utility
{
    /// <summary>
    /// Whether a document holds iLogic data: rules, rules run by events, or forms.
    /// </summary>
    internal class DocOfInterest
    {
        private readonly Inventor.Document m_doc;

        internal DocOfInterest(Inventor.Document doc)
        {
            m_doc = doc;
        }

        /// <summary>
        /// Parts, assemblies and drawings hold rules, forms and names; other documents do not.
        /// </summary>
        internal static bool DocCanHaveIlogicObjects(Inventor.Document doc)
        {
            if (doc == null)
                return false;
            switch (doc.DocumentType)
            {
                case Inventor.DocumentTypeEnum.kPartDocumentObject:
                case Inventor.DocumentTypeEnum.kAssemblyDocumentObject:
                case Inventor.DocumentTypeEnum.kDrawingDocumentObject:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Told when the document's rules are gone. Nothing is stored to take back: the interest
        /// is read from what the document holds (DocumentHasiLogicInterest).
        /// </summary>
        internal void EnsureNegativeInterest()
        {
        }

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
