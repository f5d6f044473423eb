/*
 * Subscribes the application-events handler to the host's document events and unsubscribes it
 * again. The constructor takes the application, server and events connector from the central
 * object, then makes the drawing, document and part event helpers and an empty pending-document
 * list. AddHandlers attaches the new, open, save, migrate, project-change and close handlers;
 * RemoveHandlers detaches them and then the connector's own events.
 */
using System.Collections.Generic;
using Autodesk.iLogic.Core;
using Inventor;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Connects the application-events handler to the host's document events.
    /// </summary>
    internal partial class myApplicationEvents
    {
        internal myApplicationEvents(iLogicCentral central)
        {
            m_app = central.Application;
            m_inventorServer = central.InventorServerObject;
            m_eventsConnector = central.EventsConnector;
            mobjApplicationEvents = m_inventorServer.ApplicationEvents;
            m_drawingEvents = new DrawingApplicationEvents();
            m_docEventsManager = new DocumentEventsManager();
            m_partEventsManager = new PartEventsManager();
            m_pendingDocList = new List<_Document>();
        }

        public void AddHandlers()
        {
            // When the server gives no application-events object, nothing is subscribed.
            if (mobjApplicationEvents == null)
                return;
            mobjApplicationEvents.OnNewDocument += mobjApplicationEvents_OnNewDocument;
            mobjApplicationEvents.OnOpenDocument += mobjApplicationEvents_OnOpenDocument;
            mobjApplicationEvents.OnSaveDocument += mobjApplicationEvents_OnSaveDocument;
            mobjApplicationEvents.OnMigrateDocument += mobjApplicationEvents_OnMigrateDocument;
            mobjApplicationEvents.OnActiveProjectChanged += MobjApplicationEvents_OnActiveProjectChanged;
            // The flag keeps a second AddHandlers call from adding the close handler twice. The
            // enabled flag is still set on every call.
            if (!_closeDocumentHandlerAdded)
            {
                mobjApplicationEvents.OnCloseDocument += mobjApplicationEvents_OnCloseDocument;
                _closeDocumentHandlerAdded = true;
            }
            _closeDocumentHandlerEnabled = true;
        }

        public void RemoveHandlers()
        {
            if (mobjApplicationEvents == null)
                return;
            mobjApplicationEvents.OnNewDocument -= mobjApplicationEvents_OnNewDocument;
            mobjApplicationEvents.OnOpenDocument -= mobjApplicationEvents_OnOpenDocument;
            mobjApplicationEvents.OnSaveDocument -= mobjApplicationEvents_OnSaveDocument;
            mobjApplicationEvents.OnMigrateDocument -= mobjApplicationEvents_OnMigrateDocument;
            mobjApplicationEvents.OnActiveProjectChanged -= MobjApplicationEvents_OnActiveProjectChanged;
            // The close handler is removed only if it was added, and clearing the flag lets a
            // later AddHandlers attach it again.
            if (_closeDocumentHandlerAdded)
            {
                mobjApplicationEvents.OnCloseDocument -= mobjApplicationEvents_OnCloseDocument;
                _closeDocumentHandlerAdded = false;
            }
            _closeDocumentHandlerEnabled = false;
            // The connector's file access and assembly events are detached last. This step is
            // skipped when there are no application events, because of the early return.
            m_eventsConnector.Detach();
        }
    }
}
