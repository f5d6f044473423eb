/*
 * Cancelable event data that carries the document manager involved in an operation;
 * SectionCancelEventArgs builds on it to add a section.
 */
using System.ComponentModel;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class DocumentCancelEventArgs : CancelEventArgs
    {
        private IDocumentManager mSavedManager;
        public DocumentCancelEventArgs(IDocumentManager manager)
        {
            this.mSavedManager = manager;
        }
        public IDocumentManager DocumentManager
        {
            get
            {
                return this.mSavedManager;
            }
        }
    }
}
