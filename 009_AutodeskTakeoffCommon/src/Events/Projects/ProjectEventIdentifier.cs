/*
 * Holds the string names of project events in a sealed class that cannot be instantiated. Also
 * holds the event data for a password change, which extends ProjectEventArgs with the old and new
 * password strings given at construction.
 */
namespace Autodesk.Takeoff.Common.Events.Projects
{
    /// <summary>
    /// Summary description for ProjectEventIdentifier.
    /// </summary>
    public sealed class ProjectEventIdentifier
    {
        /// <summary>
        /// Each constant's value matches its own name.
        /// </summary>
        public const string PasswordChanging = "PasswordChanging";
        public const string PasswordChanged = "PasswordChanged";
        public const string Loading = "Loading";
        public const string Loaded = "Loaded";
        public const string Saving = "Saving";
        public const string Saved = "Saved";
        public const string Closing = "Closing";
        public const string Closed = "Closed";
        public const string Dirtying = "Dirtying";
        public const string CurrencyFormatChanged = "CurrencyFormatChanged";

        private ProjectEventIdentifier(){}
    }//ProjectEventIdentifier	

    /// <summary>
    /// Summary description for PasswordEventArgs.
    /// </summary>
    public class PasswordEventArgs : ProjectEventArgs
    {
        #region Private Field
        private string mOldPassword;
        private string mNewPassword;
        #endregion

        /// <summary>
        /// The project goes to the ProjectEventArgs base. Both passwords are stored as given,
        /// without checks, and are exposed read-only.
        /// </summary>
        public PasswordEventArgs(string oldPassword, string newPassword, Autodesk.Takeoff.Common.Interfaces.Projects.ITakeoffProject project):base(project)
        {
            mOldPassword = oldPassword;
            mNewPassword = newPassword;
        }

        public string OldPassword { get { return mOldPassword; } } 
        public string NewPassword { get { return mNewPassword; } } 
    }//PasswordEventArgs	
}//namespace Autodesk.Takeoff.Common.Events.Projects
