using Ping;

namespace Autodesk.MisaLor.Studio.Site
{
    public partial class SiteConnection
    {
        /// <summary>
        /// The logged-on user's password in its encrypted form, packed as a single text (as the
        /// partial connection strings are), for the tools that log onto the site on the user's behalf.
        /// </summary>
        public string EncryptPassword
        {
            get { return Pinger.Hale(this.requestManager.Credential.Password, null, 1); }
        }
    }
}
