using System;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Events.Projects
{
    /// <summary>
	/// Custom <seealso cref="EventArgs"/> type for use with project events.
	/// </summary>
	public class ProjectEventArgs : System.EventArgs
	{
		/// <summary>
		/// The dirty flag is set only by the three-argument constructor and otherwise stays false.
		/// </summary>
		private ITakeoffProject mProject;
		private bool mFailed;
		private bool mIsDirty;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project"> the project to create argument wrapper for</param>
		public ProjectEventArgs(ITakeoffProject project)
		{
			// The one-argument constructor reports success, so Failed is false unless a failure is
			// passed in explicitly.
			mProject = project;                
			mFailed = false;
		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"> the project to create argument wrapper for</param>
		/// <param name="failed">whether or not the project operation failed</param>
		/// <param name="dirtyflag">the flag showed if project is dirty</param>
        public ProjectEventArgs(ITakeoffProject project, bool failed, bool dirtyflag)
        {
            mProject = project;
            mFailed = failed;
            mIsDirty = dirtyflag;
        }

		/// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"> the project to create argument wrapper for</param>
		/// <param name="failed">whether or not the project operation failed</param>
        public ProjectEventArgs(ITakeoffProject project, bool failed)
        {
            // This overload leaves the dirty flag at its default of false, not unknown.
            mProject = project;
            mFailed = failed;
        }

		/// <summary>
		/// The project
		/// </summary>
		public ITakeoffProject Project
		{
			get
			{
				return mProject;
			}
		}

		/// <summary>
		/// Whether the project operation failed
		/// </summary>
		public bool Failed
		{
			get
			{
				return mFailed;
			}
		}

		/// <summary>
		/// Get if project is dirty
		/// </summary>
		public bool DirtyFlag
		{
			get
			{
				return mIsDirty;
			}
		}
	}

}
