/*
 * Document event data that carries a read-only view of the affected document elements and a flag
 * saying whether they were imported. The flag defaults to false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Documents;

	/// <summary>
	/// Summary description for SectionsEventArgs.
	/// </summary>
	public class SectionsEventArgs : DocumentEventArgs
	{
		#region Private Field
        private ReadOnlyCollection<IDocumentElement> mSavedSections;
        private bool mIsImported = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SectionsEventArgs"/> class.
        /// </summary>
        /// <param name="sections">The sections.</param>
        /// <param name="processor">The processor.</param>
        public SectionsEventArgs(IList<IDocumentElement> sections, IDocumentManager processor)
            : base(processor)
		{
            // ReadOnlyCollection wraps the caller's list without copying it, so later changes to
            // that list show through Sections. A null list throws ArgumentNullException.
            mSavedSections = new ReadOnlyCollection<IDocumentElement>(sections);
        }


        public SectionsEventArgs(IList<IDocumentElement> sections, IDocumentManager processor, bool isImported)
            : this(sections, processor)
        {
            // The chained constructor runs first, so the wrapper is already built when the flag is
            // set.
            mIsImported = isImported;
        }


        #endregion

        public ReadOnlyCollection<Autodesk.Takeoff.Common.Interfaces.Documents.IDocumentElement> Sections
        {
			get{return mSavedSections;}
		}

        public bool IsImported
        {
            get { return mIsImported; }
        }
    }//SectionsEventArgs
}
