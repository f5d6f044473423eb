using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// A document open in the host; wrappers record the document they belong to. The main document
    /// stands over the host's active state.
    /// </summary>
    public partial class Document
    {
        private DocumentCurrentSelection m_current_selection;
        private bool m_disposed;

        /// <summary>
        /// Whether the document has been destroyed.
        /// </summary>
        public bool IsDisposed
        {
            get { return m_disposed; }
        }

        /// <summary>
        /// The host's state of this document, or null where the host has none.
        /// </summary>
        public Interop.LcOpState State
        {
            get
            {
                Interop.LcOpState state = Interop.LcOpState.GetActiveInstance();
                if (null != state)
                {
                    state.DocumentObject = this;
                }
                return state;
            }
        }

        /// <summary>
        /// Whether the document holds no model.
        /// </summary>
        public unsafe bool IsClear
        {
            get
            {
                Interop.LcOpState state = State;
                return null == state || NativeMethods.StateIsClear(state.GetNativePtr());
            }
        }

        /// <summary>
        /// The items currently selected in the document.
        /// </summary>
        public DocumentCurrentSelection CurrentSelection
        {
            get { return m_current_selection ?? (m_current_selection = new DocumentCurrentSelection(this)); }
        }
    }
}
