/*
 * Keeps one MyPartEvents per part document, keyed by document, so its handlers can be replaced or
 * removed per document. DocEventsAttach creates one only when the document has PartBodyChanged
 * rules, and replaces any earlier instance. DocEventsRefresh creates one for any part that is not
 * yet tracked. DocEventsDetach and Detach remove handlers before they drop entries.
 */
using System.Collections.Generic;

using Inventor;

namespace iLogic.InventorEvents
{
	/// <summary>
	/// This class manages internal Inventor event frameworks defined per instance of Inventor.
	/// </summary>
	internal class PartEventsManager
	{
		// Only need this if more than one new doc can be open at a time.
		private Dictionary<Document, MyPartEvents> m_docEventsList = new Dictionary<Document, MyPartEvents>();

		#region Outside accessors

		internal void DocEventsAttach(_Document DocumentObject)
		{
			if (EventsRuleRunner.HasRulesForEvent(DocumentObject, InventorEventCode.PartBodyChanged) == false)
			{
				return;
			}

			var oDoc = (Document)DocumentObject;
			var partDoc = oDoc as PartDocument;
			if (partDoc == null)
				return;

            // The replaced instance has its handlers removed before it is dropped, so it stops
            // reacting to events.
            if (m_docEventsList.TryGetValue(oDoc, out var oldEv))
                oldEv.RemoveHandlers();

            var ev = new MyPartEvents(partDoc);

            m_docEventsList[oDoc] = ev;
		}

		internal void DocEventsDetach(_Document DocumentObject)
		{

            if (m_docEventsList.TryGetValue((Document)DocumentObject, out var ev) == false)
            {
                return;
            }

			ev.RemoveHandlers();
			m_docEventsList.Remove((Document)DocumentObject);
		}

		internal void DocEventsRefresh(Document doc)
		{
            // Unlike DocEventsAttach, an existing entry is kept and there is no check for
            // PartBodyChanged rules.
            if (m_docEventsList.TryGetValue(doc, out var ev) == true) return;

            if (doc is PartDocument == false)
                return;

            ev = new MyPartEvents((PartDocument)doc);
            m_docEventsList[doc] = ev;
		}

		internal void DocEventsEnable(Document doc, bool doEnable)
		{
			if (doEnable)
			{
				DocEventsRefresh(doc);
			}
			else
			{
				DocEventsDetach(doc as _Document);
			}
		}

		#endregion

		/// <summary>
		/// Handlers are removed first and the dictionary is emptied afterwards, so no instance is
		/// left attached.
		/// </summary>
		public void Detach()
		{
			// Remove all inventor event handlers.

			foreach (var ev in m_docEventsList.Values)
			{
				ev.RemoveHandlers();
			}

			m_docEventsList.Clear();
		}
    }
}
