/*
 * Cancelable event data for project operations that carries the project, plus a subclass for
 * password changes that adds the old and new password strings.
 */
using System.ComponentModel;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Events.Projects
{
    public class ProjectCancelEventArgs : CancelEventArgs
    {
        private ITakeoffProject mProject;
        
        public ProjectCancelEventArgs(ITakeoffProject project)
        {
            this.mProject = project;
        }
        
        public ITakeoffProject Project
        {
            get
            {
                return this.mProject;
            }
        }
    }
    
    /// <summary>
    /// Passes the project to the base class; the passwords come first in the constructor and are
    /// kept exactly as the strings given.
    /// </summary>
    public class PasswordCancelEventArgs : ProjectCancelEventArgs
    {
        private string mOldPassword;
        private string mNewPassword;
        public PasswordCancelEventArgs(string oldPassword, string newPassword, ITakeoffProject project)
            : base(project)
        {
            this.mOldPassword = oldPassword;
            this.mNewPassword = newPassword;
        }
        public string OldPassword
        {
            get
            {
                return this.mOldPassword;
            }
        }
        public string NewPassword
        {
            get
            {
                return this.mNewPassword;
            }
        }
    }
}
