/*
 * Runs a document's rules for component suppression changes and component replacement after
 * Inventor reports an occurrence change in an assembly. Documents that need these events are kept
 * in m_handledDocs. AddHandlers is called when the first document is added, and RemoveHandlers
 * when the last one leaves. OnOccurrenceChange ignores the before phase and acts only for listed
 * documents. Detach removes the handlers and forgets every document.
 */
using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic.InventorEvents
{
	internal partial class AppAssemblyEvents : DynamicHandler
	{
		Inventor.InventorServerObject m_server;
		AssemblyEvents m_assemblyEvents;

		/// <summary>
		/// Documents whose rules need assembly events. Whether it is empty decides when AddHandlers
		/// and RemoveHandlers are called, and the Contains check keeps a document from being listed
		/// twice.
		/// </summary>
		List<Document> m_handledDocs = new List<Document>();

		internal AppAssemblyEvents(InventorServerObject server)
		{
			this.m_server = server;
			this.m_assemblyEvents = server.AssemblyEvents;
		}

		public bool NeedEvents(Document doc)
		{
            return EventsRuleRunner.HasRulesForEvent(doc, InventorEventCode.AfterComponentSuppressionChange)
                || EventsRuleRunner.HasRulesForEvent(doc, InventorEventCode.AfterComponentReplace);
		}

		public void ConditionalAddDocument(Document doc)
		{
			if (!NeedEvents(doc))
				return;
			AddDocument(doc);
		}

		public void AddDocument(Document doc)
		{
			// Checked before the add, so AddHandlers runs only on the change from empty to one
			// document. Adding a second document, or the same one again, does not call it.
			if (m_handledDocs.Count == 0)
				AddHandlers();
			if (!m_handledDocs.Contains(doc))
				m_handledDocs.Add(doc);
		}

		public void RemoveDocument(Document doc)
		{
			// Remove returns false for a document that is not listed, so RemoveHandlers is not
			// called again when the list is already empty.
			if (m_handledDocs.Remove(doc) && m_handledDocs.Count == 0)
				RemoveHandlers();
		}

		public void RefreshDocument(Document doc, bool needEvents)
		{
			if (needEvents)
				AddDocument(doc);
			else
				RemoveDocument(doc);
		}

		#region Inventor event handler for assembly events

		void OnOccurrenceChange(
            _AssemblyDocument DocumentObject, 
            ComponentOccurrence Occurrence,
			EventTimingEnum BeforeOrAfter,
            NameValueMap Context,
			out HandlingCodeEnum HandlingCode)
		{
			HandlingCode = HandlingCodeEnum.kEventNotHandled;
			if (BeforeOrAfter != EventTimingEnum.kAfter)
				return;

            // Analyze Context
            string actionString = String.Empty;

			// Only the name of the first Context entry is examined. A null or empty Context, or
			// any other name, runs no rules.
			if (Context != null && Context.Count > 0)
			{
				actionString = Context.get_Name(1);
                Context.get_Item(1);
                if (actionString == "Suppressed")
				{
					Document doc = DocumentObject as Document;
					if (!m_handledDocs.Contains(doc))
						return; // we are not ready yet to handle this document
					EventsRuleRunner.RunRules(doc, iLogicCentral.Instance, InventorEventCode.AfterComponentSuppressionChange);
				}
                else if (actionString == "Replace")
				{
					Document doc = DocumentObject as Document;
					if (!m_handledDocs.Contains(doc))
						return; // we are not ready yet to handle this document
                    EventsRuleRunner.RunRules(doc, iLogicCentral.Instance, InventorEventCode.AfterComponentReplace);
                }
			}
		}
		#endregion

		#region Dynamic Event Handler code

		/// Called when something is detached.
		public void Detach()
		{
			RemoveHandlers();
			m_handledDocs.Clear();
			m_assemblyEvents = null;
		}
		#endregion

	}
}
