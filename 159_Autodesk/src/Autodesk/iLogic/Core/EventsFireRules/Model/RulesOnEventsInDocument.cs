namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// The rules on events of one document, read from it when made; SaveToDocument writes them
    /// back.
    /// </summary>
    internal class RulesOnEventsInDocument : RulesOnEvents
    {
        internal RulesOnEventsInDocument(Inventor.Document doc, Inventor.InventorServerObject server)
            : base(global::iLogic.InventorDocumentTypes.None)
        {
            RulesCollection = new global::iLogic.EventsRulesStorage(doc).Load().RulesCollection;
        }

        internal void SaveToDocument(Inventor.Document doc)
        {
            new global::iLogic.EventsRulesStorage(doc).Save(this);
        }
    }
}
