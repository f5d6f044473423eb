using System;
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.InventorEvents;
using Inventor;
using iLogic.RuleStorage;
using iLogic.Utility;
using NLog;
using ContentCenterProvider = Autodesk.iLogic.Core.ForRuleCode.ContentCenterProvider;
using NewDocumentManager = Autodesk.iLogic.Core.Security.NewDocumentManager;

namespace iLogic.InventorEvents
{
    // Class encapsulates all of the Inventor's event handling code.
    internal partial class myApplicationEvents : DynamicHandler
    {
        // A reference to the Inventor Application.  Events can be handled from plugins and from external
        // apps.  If this event handler is being used for a plugin, this object can be used to access the
        // Inventor application object (add-In or Macro Yesceipt).  If the event handler is being used for
        // an external app, this object reference will be null since the Inventor Application object is
        // on the other side of the COM interface.
        Application m_app;

        // A reference to the Inventor Server (add-In only).  This object can be used to access add-In
        // resources.  For external apps this will be null since the Inventor Application object is on the
        // other side of the COM interface.
        InventorServerObject m_inventorServer;

        InventorEventsConnector m_eventsConnector;

        // A reference to the application event object.
        ApplicationEvents mobjApplicationEvents;
        DrawingApplicationEvents m_drawingEvents;

        private DocumentEventsManager m_docEventsManager;
        private PartEventsManager m_partEventsManager;

        private List<_Document> m_pendingDocList;

        private bool _closeDocumentHandlerAdded;
        private bool _closeDocumentHandlerEnabled;

        // Internal names of documents being closed, keyed by full document name, so the after-close
        // can drop security bookkeeping without touching the closed document.
        private readonly Dictionary<string, string> _closingInternalNames = new Dictionary<string, string>();

        // We need the template name during the after new.  Keep track with a stack (recursion can
        // result from this - ex: making a drawing from AEsembly).
        private readonly Stack<string> _templateNameStack = new Stack<string>();

        public DrawingApplicationEvents DrawingEvents
        {
            get { return m_drawingEvents; }
        }

        public DocumentEventsManager DocumentEvents
        {
            get { return m_docEventsManager; }
        }

        public PartEventsManager PartEvents
        {
            get { return m_partEventsManager; }
        }

        /// <summary>
        /// Watch new doc.
        /// </summary>
        /// <param name="DocumentObject"></param>
        /// <param name="BeforeOrAfter"></param>
        /// <param name="Context"></param>
        /// <param name="HandlingCode"></param>
        void mobjApplicationEvents_OnNewDocument(_Document DocumentObject, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                // Each before-new pushes exactly one entry, even a null one, so the matching
                // after-new pops the right template when new-document events nest.
                _templateNameStack.Push(Context != null && Context.Count > 0
                    ? Context.Value["TemplateFileName"] as string : null);
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // An after-new with no matching before-new finds an empty stack and falls back to
                // null.
                string context = _templateNameStack.Count > 0 ? _templateNameStack.Pop() : null;

                // Rules and security bookkeeping below run only when the connector reports it
                // handles this document; the global rules above run either way.
                bool handle = m_eventsConnector.OnOpenDocument(DocumentObject, false, m_inventorServer);

                // Run RUI rules on DocumentNew.
                GlobalEventsRuleRunner.RunRules((Document)DocumentObject, iLogicCentral.Instance,
                                                InventorEventCode.AfterDocNew);

                // Documents the connector declines get neither security exceptions,
                // event-triggered handlers nor internal rules.
                if (!handle) return;

                // Add to security exceptions if needed.
                if (Context != null 
                    && Context.Count > 0 
                    && iLogicCentral.Instance.CommonSettings.RuleInspectionEnabled)
                {
                    // A failure while recording the template is swallowed so the new-document flow
                    // still attaches handlers and runs internal rules.
                    try
                    {
                        string templateName = Context.Value["TemplateFileName"] as string;

                        // When making a drawing from an aesembly, Context does not have the all the args (ex template file name),
                        // so try to use the template from the stack.
                        if (string.IsNullOrEmpty(templateName))
                        {
                            templateName = context;
                        }

                        if (!string.IsNullOrEmpty(templateName))
                        {
                            NewDocumentManager.AddDocument(((Document)DocumentObject).InternalName, templateName);
                        }
                    }
                    catch
                    {
                    }
                }

                // Handlers are attached before internal rules run, so internal rules see the same
                // event hookups as later user edits.
                AddEventTriggeredRuleHandlers(DocumentObject);

                // Run internal rules.
                EventsRuleRunner.RunInternalRules(DocumentObject, iLogicCentral.Instance,
                                                  InventorEventCode.AfterDocNew);                
            }
        }

        /// <summary>
        /// Watch document opens.
        /// </summary>
        /// <param name="DocumentObject"></param>
        /// <param name="FullDocumentName"></param>
        /// <param name="BeforeOrAfter"></param>
        /// <param name="Context"></param>
        /// <param name="HandlingCode"></param>
        void mobjApplicationEvents_OnOpenDocument(_Document DocumentObject, string FullDocumentName, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                // If we are in the middle of an Update During Open, then add to the pending
                // list and process later.
                if (iLogicCentral.Instance.UserInput.WithinUpdateDuringOpen)
                {
                    // Save for after.
                    m_pendingDocList.Add(DocumentObject);

                    // Processing is deferred to ProcessPendingOpens, which calls
                    // AfterOnOpenDocument with a null context.
                    return;
                }

                // Not in the middle of an update during open, treat the same as a post open.
                AfterOnOpenDocument(DocumentObject, Context);
            }
            else if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                BeforeOnOpenDocument(FullDocumentName);
            }
        }

        /// <summary>
        /// Sometimes we need to complete work initiated during the open.
        /// </summary>
        private class OpenInProgressInfo
        {
            /// <summary>
            /// Full name of the first document opened in this open operation; the operation ends
            /// when that document's after-open arrives.
            /// </summary>
            public string TopLevelDocumentName;
            public int TotalDocumentCount;
            public int iLogicDocumentCount;
            public int TotalRuleCount;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="topLevelDocumentName"></param>
            internal OpenInProgressInfo(string topLevelDocumentName)
            {
                TopLevelDocumentName = topLevelDocumentName;
            }

            public bool IsTopLevelDocument(string fullDocumentName)
            {
                // Name comparison ignores case, so "Part1.IPT" and "part1.ipt" count as the same
                // top-level document.
                return TopLevelDocumentName.Equals(fullDocumentName, StringComparison.OrdinalIgnoreCase);
            }

            public void GenerateWaypoint(Application inventorApp)
            {
                if (inventorApp == null)
                {
                    return;
                }

                if (!inventorApp.IsCIPEnabled)
                {
                    return;
                }

                // Waypoint is written only when an application object exists and CIP is enabled.
                var waypoint = new CIPWaypoint()
                {
                    Type = "WILogicDocumentOpen",
                    Subtype = "SDocumentOpenState"
                };

                // Add some interesting info.
                waypoint.AddAttribute( "ATotalDocuments", TotalDocumentCount );
                waypoint.AddAttribute( "ANumILogicDocuments", iLogicDocumentCount);
                waypoint.AddAttribute( "ANumILogicRules", TotalRuleCount );

                inventorApp.WriteCIPWaypoint(waypoint.ToXml());            
            }
        }

        OpenInProgressInfo m_openInProgressInfo;

        void BeforeOnOpenDocument(string FullDocumentName)
        {
            // No other documents are open until now.
            if (m_openInProgressInfo is null && m_app != null)
            {
                // The first doc to open, we are just beginning the open stage.
                m_openInProgressInfo = new OpenInProgressInfo(FullDocumentName);
            }

            m_eventsConnector.FileAccessEvents.OpeningFileNameBefore(FullDocumentName);
        }

        void AfterOnOpenDocument(_Document DocumentObject, NameValueMap Context)
        {
            // Ignore rule running during a drawing views update.
            bool handleUpdated = false;

            // Track the count of Inventor docs that were open as part of this effort.
            if (m_openInProgressInfo is null == false)
            {
                // Counts every opened document, including those the connector declines.
                m_openInProgressInfo.TotalDocumentCount++;
            }
            
            var documentFullName = DocumentObject.FullDocumentName;

            handleUpdated = m_eventsConnector.FileAccessEvents.WasUpdatedWhileOpening(documentFullName);

            // Declared before the try so the finally block can tell whether the top-level document
            // was handled.
            bool handle = false;
            try
            {
                handle = m_eventsConnector.OnOpenDocument(DocumentObject, true, m_inventorServer);

                // Run RUI rules on DocumentOpen.
                GlobalEventsRuleRunner.RunRules((Document)DocumentObject, iLogicCentral.Instance, 
                    InventorEventCode.AfterDocOpen);

                if (!handle)
                {
                    return;
                }

                // Rule counting needs CIP, since the counts are only used for the waypoint.
                if (m_openInProgressInfo != null
                    && m_app != null 
                    && m_app.IsCIPEnabled)
                {
                    // We want to count the number of iLogic docs that were open as part
                    // of this open.
                    var documentRuleList = new DocumentRuleList((Document)DocumentObject);
                    m_openInProgressInfo.TotalRuleCount += documentRuleList.Count;
                    m_openInProgressInfo.iLogicDocumentCount++;
                }
            }
            finally
            {
                // The tracker is cleared when the top-level document finishes, even on an early
                // return or an exception, so the next open starts fresh. Example: opening an
                // assembly with two parts gives TotalDocumentCount 3 when the assembly's
                // after-open arrives last.
                if (m_openInProgressInfo != null && m_openInProgressInfo.IsTopLevelDocument(documentFullName))
                {
                    if (handle)
                    {
                        m_openInProgressInfo.GenerateWaypoint(m_app);
                    }

                    m_openInProgressInfo = null;
                }
            }

            // Skipped when the connector declines the document, because the return inside the try
            // leaves the method.
            AddEventTriggeredRuleHandlers(DocumentObject);

            // If for some reason there was a Drawing View update during open, run any
            // rules hooked to AfterDrawingViewsUpdate now because it was missed.
            if (handleUpdated)
            {
                // The as-cast gives null if the object is not a Document.
                EventsRuleRunner.RunRules(DocumentObject as Document, iLogicCentral.Instance, InventorEventCode.AfterDrawingViewsUpdate);
            }

            // Run internal rules.
            EventsRuleRunner.RunInternalRules(DocumentObject, iLogicCentral.Instance,
                                              InventorEventCode.AfterDocOpen);
        }

        void AddEventTriggeredRuleHandlers(_Document DocumentObject)
        {
            // Parameter-change handlers are attached for every type; part, assembly and drawing
            // each get one more attachment.
            var docType = ((Document) DocumentObject).DocumentType;

            // Check for OnParameterChange rules in any documents.
            m_docEventsManager.DocEventsAttach(DocumentObject);

            // Check for PartBodyChanged rules.
            if (docType == DocumentTypeEnum.kPartDocumentObject)
            {
                m_partEventsManager.DocEventsAttach(DocumentObject);
            }

            // Check for OccurrenceChanged rules.
            if (docType == DocumentTypeEnum.kAssemblyDocumentObject)
            {
                m_eventsConnector.AssemblyEvents.ConditionalAddDocument((Document)DocumentObject);
            }

            // Check for AfterDrawingViewsUpdate rules.
            if (docType == DocumentTypeEnum.kDrawingDocumentObject)
            {
                m_drawingEvents.ViewEventsAttach(DocumentObject);
            }
        }

        /// <summary>
        /// Run any docs left over in the pending list.
        /// </summary>
        internal void ProcessPendingOpens()
        {
            // Nothing to run, so the rules browser refresh is skipped as well.
            if (m_pendingDocList.Count == 0)
            {
                return;
            }

            try
            {
                foreach (_Document pendingDoc in m_pendingDocList)
                {
                    // Documents closed while the open was pending are skipped.
                    if (((Document)pendingDoc).Open)
                    {
                        AfterOnOpenDocument(pendingDoc, null);
                    }
                }

                // Update the UI.
                iLogicCentral.Instance.Addin.RulesBrowserUpdate(null);
            }
            finally
            {
                // The list is cleared even if a rule throws, so a failed document is not processed
                // again next time.
                m_pendingDocList.Clear();
            }
        }

        void mobjApplicationEvents_OnCloseDocument(_Document DocumentObject, string FullDocumentName, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            // If anyone is listening (assembly options screens) send them notice.
            if (OnCloseDocumentWrapper.HasListeners)
            {
                // Listeners are notified for every timing, even while the close handler is
                // disabled.
                OnCloseDocumentWrapper.RaiseEvent((Document)DocumentObject, FullDocumentName, BeforeOrAfter, Context, HandlingCode);
            }

            // the case of inactive in process server (with no ui) we may not want to do anything here
            // because this may be during a kernel switch
            if (_closeDocumentHandlerEnabled == false)
            {
                return;
            }

            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                _closingInternalNames[FullDocumentName ?? string.Empty] = ((Document)DocumentObject).InternalName;
                m_eventsConnector.OnCloseDocumentBefore(DocumentObject);

                // Run RUI rules on DocumentClose.
                GlobalEventsRuleRunner.RunRules((Document) DocumentObject, iLogicCentral.Instance, 
                    InventorEventCode.DocClose);

                // Run OnClose internal rules.
                if(iLogic.Utility.DocOfInterest.DocumentHasiLogicInterest((Document)DocumentObject))
                {
                    EventsRuleRunner.RunInternalRules(DocumentObject, iLogicCentral.Instance, InventorEventCode.DocClose);
                }

                // Remove any active rules for the doc from the domains.
                if (iLogicCentral.Instance.RuleIsRunning == false && iLogicCentral.Instance.DomainManagerLoaded)
                {
                    iLogicCentral.Instance.CodeTable.RemoveAllForDoc(DocumentObject, iLogicCentral.Instance);                                        
                }

                DocumentTypeEnum docType = ((Document) DocumentObject).DocumentType;

                // Every attach made in AddEventTriggeredRuleHandlers is matched here, so closed
                // documents keep no handlers.
                m_docEventsManager.DocEventsDetach(DocumentObject);

                if (docType == DocumentTypeEnum.kPartDocumentObject)
                {
                    m_partEventsManager.DocEventsDetach(DocumentObject);
                }
                else if (docType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    m_eventsConnector.AssemblyEvents.RemoveDocument((Document)DocumentObject);

                    // Flush all assembly entity name caches for this doc.
                    var assemblyDoc = (AssemblyDocument)DocumentObject;
                    iLogic.EntityNameStorage.EntityKeyRefAttributeSet.ClearCache(assemblyDoc);
                    iLogic.CaptureCurrentState.CaptureCurrentStateBase.DeleteEditedDoc(assemblyDoc);
                }
                else if (docType == DocumentTypeEnum.kDrawingDocumentObject)
                {
                    // Cleanup the drawing.
                    m_drawingEvents.ViewEventsDetach(DocumentObject);
                }

                // Remove from the delayed rule runner.
                // Should not have rules that refer to the doc at this point but we will check for all cases.
                iLogicCentral.Instance.DelayedRuleRunner.DocumentClosed((Document)DocumentObject);
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                m_eventsConnector.OnCloseDocumentAfter();
                // Security bookkeeping is dropped only after the close has completed; an aborted
                // close keeps it.
                string internalName;
                if (_closingInternalNames.TryGetValue(FullDocumentName ?? string.Empty, out internalName))
                {
                    _closingInternalNames.Remove(FullDocumentName ?? string.Empty);
                    NewDocumentManager.RemoveDocument(internalName);
                }
            }
            else
            {
                // Any timing other than before or after is treated as an aborted close.
                _closingInternalNames.Remove(FullDocumentName ?? string.Empty);
                m_eventsConnector.OnCloseDocumentAbort();
            }
        }

        void mobjApplicationEvents_OnSaveDocument(_Document DocumentObject, 
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;

            if (BeforeOrAfter == EventTimingEnum.kBefore)
            {
                EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance, 
                    InventorEventCode.BeforeDocSave);
            }
            else if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                EventsRuleRunner.RunRules(DocumentObject, iLogicCentral.Instance,
                    InventorEventCode.AfterDocSave);

                // Add to security exceptions if needed.
                if (iLogicCentral.Instance.CommonSettings.RuleInspectionEnabled)
                {
                    // Runs after the after-save rules, so the acceptance reflects the saved state.
                    NewDocumentManager.EnsureSaveSecurityAcceptance((Document)DocumentObject);
                }
            }
        }

        // If ContentCenter is loaded previously by another thread, then we need to null out objects that are 
        // invalid because we loaded content center on another thread.
        private void MobjApplicationEvents_OnActiveProjectChanged(DesignProject projectObject, EventTimingEnum beforeOrAfter, 
            NameValueMap context, out HandlingCodeEnum handlingCode)
        {
            handlingCode = HandlingCodeEnum.kEventHandled;

            if (beforeOrAfter != EventTimingEnum.kAfter)
            {
                return;
            }

            // Clears only after the project switch is complete.
            ContentCenterProvider.ClearCCCache();
        }

        private void mobjApplicationEvents_OnMigrateDocument(Document DocumentObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }
    }
}
