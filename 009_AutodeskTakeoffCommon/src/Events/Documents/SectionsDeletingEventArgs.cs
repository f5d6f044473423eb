/*
 * Cancelable event data that lists the sections about to be deleted, each mapped to true. The
 * one-argument constructor starts with the event not cancelled.
 */
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Documents;

	/// <summary>
	/// Summary description for SectionsDeletingEventArgs.
	/// </summary>
    public class SectionsDeletingEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Private Fields
		Dictionary<Autodesk.Takeoff.Common.Interfaces.Documents.ISection, bool> mDeletingSections;
		#endregion
		
		#region Constructors
		public SectionsDeletingEventArgs(IEnumerable<ISection> sections):
            this(sections, false)
        {}

        public SectionsDeletingEventArgs(IEnumerable<ISection> sections, bool cancel)
            : base(cancel)
        {
            mDeletingSections = new Dictionary<ISection, bool>();
            foreach (ISection section in sections)
            {
                // Dictionary.Add throws ArgumentException on a repeated section, so the input must
                // contain each section only once.
                mDeletingSections.Add(section, true);
            }
        }
		#endregion

		/// <summary>
		/// The dictionary itself is returned, so handlers can change a section's flag in place.
		/// </summary>
		public Dictionary<ISection, bool> DeletingSections
		{
			get{return mDeletingSections;}
		}
	}//SectionsDeletingEventArgs
}
