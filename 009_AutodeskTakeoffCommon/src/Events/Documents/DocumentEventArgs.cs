/*
 * Event data that carries one IDocumentManager, given at construction and exposed read-only
 * through DocumentManager.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class DocumentEventArgs : EventArgs
    {
        private IDocumentManager mSavedManager;

        public DocumentEventArgs(IDocumentManager manager)
        {
            mSavedManager = manager;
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
