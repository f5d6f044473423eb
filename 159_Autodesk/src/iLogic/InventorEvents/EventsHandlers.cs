using Inventor;

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Connects the part-events handler to the body changes of one part; it listens from the
    /// moment it is made until RemoveHandlers.
    /// </summary>
    partial class MyPartEvents : DynamicHandler
    {
        internal MyPartEvents(PartDocument partDoc)
        {
            m_doc = partDoc;
            m_partEvents = partDoc.PartEvents;
            AddHandlers();
        }

        public void AddHandlers()
        {
            if (m_partEvents != null)
                m_partEvents.OnSurfaceBodyChanged += OnSurfaceBodyChanged;
        }

        public void RemoveHandlers()
        {
            if (m_partEvents != null)
                m_partEvents.OnSurfaceBodyChanged -= OnSurfaceBodyChanged;
        }
    }

    /// <summary>
    /// Connects the style-events handler to the host's style activations.
    /// </summary>
    internal partial class MyStyleEvents
    {
        public void AddHandlers()
        {
            if (oStyleEvents != null)
                oStyleEvents.OnActivateStyle += oStyleEvents_OnActivateStyle;
        }

        public void RemoveHandlers()
        {
            if (oStyleEvents != null)
                oStyleEvents.OnActivateStyle -= oStyleEvents_OnActivateStyle;
        }
    }
}

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Connects the modeling-events handler to the host's parameter changes, deletions and
    /// feature changes.
    /// </summary>
    internal partial class myModelingEvents
    {
        public void AddHandlers()
        {
            if (oModelingEvents == null)
                return;
            oModelingEvents.OnParameterChange += oModelingEvents_OnParameterChange;
            oModelingEvents.OnDelete += oModelingEvents_OnDelete;
            oModelingEvents.OnFeatureChange += oModelingEvents_OnFeatureChange;
        }

        public void RemoveHandlers()
        {
            if (oModelingEvents == null)
                return;
            oModelingEvents.OnParameterChange -= oModelingEvents_OnParameterChange;
            oModelingEvents.OnDelete -= oModelingEvents_OnDelete;
            oModelingEvents.OnFeatureChange -= oModelingEvents_OnFeatureChange;
        }
    }
}

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Connects the document-events handler to the changes of one document; it listens from the
    /// moment it is made until RemoveHandlers.
    /// </summary>
    partial class myDocumentEvents
    {
        internal myDocumentEvents(Document doc)
        {
            m_doc = doc;
            m_documentEvents = doc.DocumentEvents;
            if (m_documentEvents != null)
                m_documentEvents.OnChange += OnChange;
        }

        internal void RemoveHandlers()
        {
            if (m_documentEvents != null)
                m_documentEvents.OnChange -= OnChange;
        }
    }
}

namespace iLogic.InventorEvents
{
    internal partial class DrawingViewEventsManager
    {
        /// <summary>
        /// One view of the drawing with its update events, which it hands to the manager from the
        /// moment it is made until RemoveHandler.
        /// </summary>
        partial class ViewWithEvents
        {
            internal ViewWithEvents(DrawingView view, IViewEventsManager viewMan)
            {
                View = view;
                m_viewMan = viewMan;
                ViewEvents = view.DrawingViewEvents;
                if (ViewEvents != null)
                    ViewEvents.OnViewUpdate += viewEvents_OnViewUpdate;
            }

            internal void RemoveHandler()
            {
                if (ViewEvents != null)
                    ViewEvents.OnViewUpdate -= viewEvents_OnViewUpdate;
            }
        }
    }
}

namespace iLogic.InventorEvents
{
    /// <summary>
    /// Connects the assembly-events handler to the host's occurrence changes.
    /// </summary>
    internal partial class AppAssemblyEvents
    {
        public void AddHandlers()
        {
            if (m_assemblyEvents != null)
                m_assemblyEvents.OnOccurrenceChange += OnOccurrenceChange;
        }

        public void RemoveHandlers()
        {
            if (m_assemblyEvents != null)
                m_assemblyEvents.OnOccurrenceChange -= OnOccurrenceChange;
        }
    }
}
