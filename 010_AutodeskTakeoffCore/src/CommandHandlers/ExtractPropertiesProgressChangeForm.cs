using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Follows the property extraction of an import: collects the hrefs of the sections the import
    /// adds, which the import command flags in the object properties table on undo and redo.
    /// </summary>
    internal class ExtractPropertiesProgressChangeForm : Form
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        private readonly IList<string> mAddedSectionList = new List<string>();

        public ExtractPropertiesProgressChangeForm(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded += this.DocumentEventManager_SectionsAdded;
        }

        /// <summary>
        /// The sections added by the import, filled as the import adds them.
        /// </summary>
        public IList<string> AddedSectionList
        {
            get { return mAddedSectionList; }
        }

        private void DocumentEventManager_SectionsAdded(object sender, SectionsEventArgs e)
        {
            if (!e.IsImported)
            {
                return;
            }
            foreach (IDocumentElement element in e.Sections)
            {
                ISection section = element as ISection;
                if (section != null && !mAddedSectionList.Contains(section.Href))
                {
                    mAddedSectionList.Add(section.Href);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SectionsAdded -= this.DocumentEventManager_SectionsAdded;
            }
            base.Dispose(disposing);
        }
    }
}
