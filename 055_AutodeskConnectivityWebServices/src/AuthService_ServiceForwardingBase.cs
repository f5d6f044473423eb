/*
 * Passes the authentication service's license query, its sign-in variants and sign-out straight to
 * a wrapped instance. Each public virtual method calls a protected non-virtual underscore twin
 * that makes the single call on ForwardTo. Derived classes can therefore override the public entry
 * and still reach the wrapped service. This class keeps no sign-in state of its own, and
 * SecurityHeader and the other shared settings are read and written on the wrapped object through
 * the generic base.
 */
namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// This class forwards calls to the authentication web service it wraps
    /// </summary>
    public abstract class AuthService_ServiceForwardingBase : ServiceForwardingBase<IAuthServiceWebService>, IAuthServiceWebService
    {
        protected AuthService_ServiceForwardingBase(IAuthServiceWebService forwardTo)
            : base(forwardTo)
        {
        }

        #region Implement IAuthServiceWebService and forward requests to the web service running in the aps web site
        protected License GetLicense_()
        {
            return ForwardTo.GetLicense();
        }


        /// <summary>
        /// Server, credentials and vault name are handed over unchanged. A failed sign-in surfaces
        /// as whatever the wrapped service throws, since nothing here catches.
        /// </summary>
        protected void SignIn_(string dataServer, string userName, string userPassword, string knowledgeVault)
        {
            ForwardTo.SignIn(dataServer, userName, userPassword, knowledgeVault);
        }


        /// <summary>
        /// Same as SignIn_ but without the vault argument.
        /// </summary>
        protected void SignIn2_(string dataServer, string userName, string userPassword)
        {
            ForwardTo.SignIn2(dataServer, userName, userPassword);
        }


        /// <summary>
        /// The byte array p carries a base64Binary XmlElement attribute, matching the public
        /// SignInAltLicense, and its bytes are passed on as given.
        /// </summary>
        protected void SignInAltLicense_(string dataServer, string userName, string userPassword, string knowledgeVault, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] p)
        {
            ForwardTo.SignInAltLicense(dataServer, userName, userPassword, knowledgeVault, p);
        }


        protected void SignInReadOnly_(string dataServer, string userName, string userPassword, string knowledgeVault)
        {
            ForwardTo.SignInReadOnly(dataServer, userName, userPassword, knowledgeVault);
        }

        /// <summary>
        /// Takes no arguments; signing out is left wholly to the wrapped service.
        /// </summary>
        protected void SignOut_()
        {
            ForwardTo.SignOut();
        }
        #endregion Implement IAuthServiceWebService and forward requests to the web service running in the aps web site

        #region Implement IAuthServiceWebService and forward requests to the web service running in the aps web site
        public virtual License GetLicense()
        {
            return GetLicense_();
        }


        public virtual void SignIn(string dataServer, string userName, string userPassword, string knowledgeVault)
        {
            SignIn_(dataServer, userName, userPassword, knowledgeVault);
        }


        public virtual void SignIn2(string dataServer, string userName, string userPassword)
        {
            SignIn2_(dataServer, userName, userPassword);
        }


        /// <summary>
        /// Calls SignInAltLicense_ with the same five arguments, including the byte array.
        /// </summary>
        public virtual void SignInAltLicense(string dataServer, string userName, string userPassword, string knowledgeVault, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] p)
        {
            SignInAltLicense_(dataServer, userName, userPassword, knowledgeVault, p);
        }


        public virtual void SignInReadOnly(string dataServer, string userName, string userPassword, string knowledgeVault)
        {
            SignInReadOnly_(dataServer, userName, userPassword, knowledgeVault);
        }

        public virtual void SignOut()
        {
            SignOut_();
        }

        #endregion Implement IAuthServiceWebService and forward requests to the web service running in the aps web site
    }

}
