/*
 * Document event data that adds one section element to what DocumentEventArgs already holds; the
 * manager argument goes to the base constructor.
 */
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    public class SectionEventArgs : DocumentEventArgs
    {
        private IDocumentElement mSavedSection;


        public SectionEventArgs(IDocumentElement section, IDocumentManager processor): base(processor)
        {
            this.mSavedSection = section;
        }

        public IDocumentElement Section
        {
            get { return mSavedSection; }
        }
    }
}
