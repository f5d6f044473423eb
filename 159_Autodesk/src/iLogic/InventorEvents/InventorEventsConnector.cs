using Autodesk.iLogic.Core;
using Inventor;
using iLogic.Utility;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// What the application events hand on to the rest of the rule runtime: the file access
    /// events, the assembly events, and whether iLogic handles a document that was made or
    /// opened (it does when the document holds rules, rules run by events, or forms).
    /// </summary>
    internal class InventorEventsConnector
    {
        internal InventorEventsConnector(InventorServerObject server)
        {
            FileAccessEvents = new MyFileAccessEvents(server);
            AssemblyEvents = new AppAssemblyEvents(server);
        }

        internal MyFileAccessEvents FileAccessEvents { get; }

        internal AppAssemblyEvents AssemblyEvents { get; }

        /// <param name="opened">True for an opened document, false for a new one.</param>
        internal bool OnOpenDocument(_Document documentObject, bool opened, InventorServerObject server)
        {
            return DocOfInterest.DocumentHasiLogicInterest(documentObject as Document);
        }

        /// <summary>
        /// The connector keeps nothing per document: the managers that hold a document are told
        /// of its close by the application events themselves.
        /// </summary>
        /// <summary>
        /// Told before rules, forms or names are first stored in a document. Nothing is kept: a
        /// document's interest is read from what it holds (see OnOpenDocument).
        /// </summary>
        internal void BeforeAddingiLogicObject(Document document)
        {
        }

        /// <summary>
        /// Told when a document's last rules are deleted. Nothing is kept per document to drop.
        /// </summary>
        internal void iLogicDocumentRemoved()
        {
        }

        internal void OnCloseDocumentBefore(_Document documentObject)
        {
        }

        internal void OnCloseDocumentAfter()
        {
        }

        internal void OnCloseDocumentAbort()
        {
        }

        internal void Detach()
        {
            FileAccessEvents.Detach();
            AssemblyEvents.Detach();
        }
    }
}
