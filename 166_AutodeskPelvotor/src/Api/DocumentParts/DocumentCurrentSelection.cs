using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.DocumentParts
{
    /// <summary>
    /// The current selection of a document, read from the host's state.
    /// </summary>
    public class DocumentCurrentSelection
    {
        private readonly Document m_document;

        internal DocumentCurrentSelection(Document document)
        {
            m_document = document;
        }

        /// <summary>
        /// The items selected now; empty where the document has no state.
        /// </summary>
        public unsafe ModelItemCollection SelectedItems
        {
            get
            {
                Interop.LcOpState state = m_document.State;
                if (null == state)
                {
                    return new ModelItemCollection();
                }
                var selection = NativeMethods.StateGetCurrentSelection(state.GetNativePtr());
                GC.KeepAlive(state);
                var items = ModelItemCollection.InternalCreator((IntPtr)selection, NativeHandleOwnership.eEXTERNAL, state);
                return items ?? new ModelItemCollection();
            }
        }
    }
}
