/*
 * Cancelable event data for a document element; the manager is passed to DocumentCancelEventArgs
 * and the section is kept here.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class SectionCancelEventArgs : DocumentCancelEventArgs
    {
        private IDocumentElement mSavedSection;
        /// <summary>
        /// The section argument comes before the manager, and neither is checked for null.
        /// </summary>
        public SectionCancelEventArgs(IDocumentElement section, IDocumentManager processor)
            : base(processor)
        {
            this.mSavedSection = section;
        }
        public IDocumentElement Section
        {
            get
            {
                return this.mSavedSection;
            }
        }
    }
}
