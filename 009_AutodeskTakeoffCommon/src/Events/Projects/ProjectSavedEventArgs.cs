/*
 * Carries the outcome of a project save to event handlers, adding an InnerSave flag on top of the
 * project and failure state kept by the base class.
 */
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Events.Projects
{
    public class ProjectSavedEventArgs : ProjectEventArgs
    {
        /// <summary>
        /// Only the three-argument constructor assigns this, so saves raised through the other two
        /// constructors report InnerSave as false.
        /// </summary>
        private bool mInnerSave;

        public ProjectSavedEventArgs(ITakeoffProject project)
            : base(project)
        {
        }

        public ProjectSavedEventArgs(ITakeoffProject project, bool failed)
            : base(project, failed)
        {
        }

        public ProjectSavedEventArgs(ITakeoffProject project, bool failed, bool innerSave)
            : base(project, failed)
        {
        	mInnerSave = innerSave;
        }


        public bool InnerSave
        {
        	get { return mInnerSave; }
        }
    }
}
