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
