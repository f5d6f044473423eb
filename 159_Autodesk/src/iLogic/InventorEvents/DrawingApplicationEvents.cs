/*
 * Keeps one DrawingViewEventsManager per drawing document so that rules for the
 * after-drawing-views-update event can run. Attach creates a manager only when the document has
 * such rules, while Refresh creates one regardless and rebuilds its view handlers. Detaching,
 * including Enable(false), clears a manager's handlers before dropping its entry, and Detach with
 * no argument does this for every document. Documents that are not drawings are ignored by each
 * per-document method.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Core;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Manages drawing view event handlers for Inventor drawing documents.
    /// </summary>
    class DrawingApplicationEvents
    {
        Dictionary<Inventor.DrawingDocument, DrawingViewEventsManager> m_viewEventsList = new Dictionary<Inventor.DrawingDocument, DrawingViewEventsManager>();

        /// <summary>
        /// Attach view events to a drawing document that has rules for them.
        /// </summary>
        internal void ViewEventsAttach(Inventor._Document DocumentObject)
        {
            Inventor.DrawingDocument drawingDoc = DocumentObject as Inventor.DrawingDocument;
            if (drawingDoc == null)
                return;
            if (!EventsRuleRunner.HasRulesForEvent(DocumentObject, InventorEventCode.AfterDrawingViewsUpdate))
                return;
            DrawingViewEventsManager viewMan = new DrawingViewEventsManager(drawingDoc);
            // Indexer assignment replaces any earlier manager for the same document without
            // calling ClearEventHandlers on it.
            m_viewEventsList[drawingDoc] = viewMan;
        }

        internal void ViewEventsDetach(Inventor._Document DocumentObject)
        {
            Inventor.DrawingDocument drawingDoc = DocumentObject as Inventor.DrawingDocument;
            if (drawingDoc == null)
                return;
            DrawingViewEventsManager viewMan;
            if (!m_viewEventsList.TryGetValue(drawingDoc, out viewMan))
                return;
            // Handlers are cleared before the entry is removed, because after removal nothing here
            // refers to the manager.
            viewMan.ClearEventHandlers();
            m_viewEventsList.Remove(drawingDoc);
        }

        internal void ViewEventsRefresh(Inventor.Document doc)
        {
            Inventor.DrawingDocument drawingDoc = doc as Inventor.DrawingDocument;
            if (drawingDoc == null)
                return;

            DrawingViewEventsManager viewMan;
            if (!m_viewEventsList.TryGetValue(drawingDoc, out viewMan))
            {
                viewMan = new DrawingViewEventsManager(drawingDoc);
                m_viewEventsList[drawingDoc] = viewMan;
            }
            // A newly created manager already added handlers in its constructor, so this call
            // clears them and builds them again. For an existing manager, it picks up views added
            // or removed since the last build, because AddEventHandlers walks the current sheets.
            viewMan.RefreshEventHandlers();
        }

        internal void ViewEventsEnable(Inventor.Document doc, bool doEnable)
        {
            if (doEnable)
                ViewEventsRefresh(doc);
            else
                ViewEventsDetach((Inventor._Document)doc);
        }

        /// <summary>
        /// Detach all previuosly attached items.
        /// </summary>
        public void Detach()
        {
            foreach (DrawingViewEventsManager viewMan in m_viewEventsList.Values)
            {
                viewMan.ClearEventHandlers();
            }
            m_viewEventsList.Clear();
        }
    }
}
