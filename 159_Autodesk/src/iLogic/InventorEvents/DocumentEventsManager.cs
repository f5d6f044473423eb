using System.Collections.Generic;
using Inventor;
using System.Runtime;
using Autodesk.iLogic.Core;

namespace iLogic.InventorEvents
{
	/// <summary>
	/// Manages Inventor documents event handlers.
	/// </summary>
	class DocumentEventsManager
	{
		Dictionary<Document, myDocumentEvents> m_docEventsList = new Dictionary<Document, myDocumentEvents>();

		/// <summary>
		/// Attach document to dispatcher events.
		/// </summary>
        internal void DocEventsAttach(_Document DocumentObject)
		{
            // Only documents with rules for property changes get handlers; others are not tracked.
            if (!EventsRuleRunner.HasRulesForEvent(DocumentObject, InventorEventCode.AfterAnyiPropertyChange))
                return;
            Document doc = (Document)DocumentObject;
            if (m_docEventsList.TryGetValue(doc, out var oldEvents))
                oldEvents.RemoveHandlers();
            myDocumentEvents docEvents = new myDocumentEvents(doc);
			// Indexer assignment replaces any existing entry for the document, whose handlers
			// were removed above.
			m_docEventsList[doc] = docEvents;
		}

		/// <summary>
		/// Detach from dispatcher events.
		/// </summary>
		/// <param name="DocumentObject"></param>
		internal void DocEventsDetach(_Document DocumentObject)
		{
			myDocumentEvents docEvents;
			Document doc = (Document)DocumentObject;
			if ( !m_docEventsList.TryGetValue(doc, out docEvents) )
				return;
			// Handlers are removed before the entry is dropped so no handler outlives its
			// tracking.
			docEvents.RemoveHandlers();
			m_docEventsList.Remove(doc);
		}

		/// <summary>
		/// Refresh the events manager for a given Inventor document
		/// </summary>
		/// <param name="doc"></param>
		internal void DocEventsRefresh(Document doc)
		{
			myDocumentEvents docEvents;
			// Refresh adds handlers only if the document is missing, whatever its rules; an
			// existing entry is left as is.
			if ( !m_docEventsList.TryGetValue(doc, out docEvents) )
			{
				docEvents = new myDocumentEvents(doc);
				m_docEventsList[doc] = docEvents;
			}
		}

		/// <summary>
		/// Enable or disable the events.
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="doEnable"></param>
		internal void DocEventsEnable(Document doc, bool doEnable)
		{
			if (doEnable)
				DocEventsRefresh(doc);
			else
				DocEventsDetach((_Document)doc);
		}

		/// <summary>
		/// Detach from all documents
		/// </summary>
		public void Detach()
		{
			foreach (myDocumentEvents docEvents in m_docEventsList.Values)
			{
				docEvents.RemoveHandlers();
			}
			m_docEventsList.Clear();
		}

	}

}
