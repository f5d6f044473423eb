/*
 * Each sign-in operation passes its arguments unchanged to the base ClientBase channel and returns
 * the Session the service sends back. Address, time-out, credentials and session come from
 * WebServiceBaseWCF.
 */
namespace Autodesk.Connectivity.WebServices.WCF.WinAuthSvc
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// The client of the WinAuthService contract: each method hands its call to the channel.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal sealed partial class WinAuthServiceClient : WebServiceBaseWCF<WinAuthService>, WinAuthService, IWinAuthServiceWebServiceInternal
    {
        /// <summary>
        /// With no arguments, ClientBase takes its endpoint from configuration; the other
        /// constructor takes binding and address directly.
        /// </summary>
        public WinAuthServiceClient()
        {
        }

        public WinAuthServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public Session SignIn(string knowledgeVault, string oldSessionId)
        {
            return Channel.SignIn(knowledgeVault, oldSessionId);
        }

        public Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        public Session SignInGetLicense(string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInGetLicense(knowledgeVault, oldSessionId);
        }

        public Session SignInReadOnly(string knowledgeVault, string oldSessionId)
        {
            return Channel.SignInReadOnly(knowledgeVault, oldSessionId);
        }

        /// <summary>
        /// Unlike the other operations, SignIn2 takes no vault name, only the old session id.
        /// </summary>
        public Session SignIn2(string oldSessionId)
        {
            return Channel.SignIn2(oldSessionId);
        }
    }
}
