using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// The login that Application.Login falls back to when no plug-in of the tbp files accepts:
    /// the login dialog, where the user picks the database and enters name and password.
    /// </summary>
    public class DefaultLoginPlugIn : AbstractLoginPlugIn
    {
        private Application mApplication;

        public override bool Initialize(Application Application)
        {
            mApplication = Application;
            return true;
        }

        public override void Terminate()
        {
            mApplication = null;
        }

        /// <summary>
        /// Shows the login dialog; null when the user cancels it. The workspace is left open:
        /// the application asks for it after the login.
        /// </summary>
        public override LoginInfo GetLoginInfo(string loginName)
        {
            using (IndustryModelLoginDialog dialog = new IndustryModelLoginDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                return new LoginInfo(dialog.Username, dialog.Password, dialog.ConnectionIdentifier, null);
            }
        }
    }
}
