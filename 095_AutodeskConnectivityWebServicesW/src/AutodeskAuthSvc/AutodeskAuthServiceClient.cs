using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Autodesk.Connectivity.WebServices.WCF.AutodeskAuthSvc
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal sealed class AutodeskAuthServiceClient : WebServiceBaseWCF<AutodeskAuthService>, AutodeskAuthService, IAutodeskAuthServiceWebServiceInternal, IWebServiceInternal, IDisposable, IAutodeskAuthService
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AutodeskAuthServiceClient()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AutodeskAuthServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AutodeskAuthServiceClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AutodeskAuthServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public AutodeskAuthServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public Session SignIn(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return base.Channel.SignIn(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        public Session SignIn2(string autodeskIdToken, string oldSessionId)
        {
            return base.Channel.SignIn2(autodeskIdToken, oldSessionId);
        }

        public Session SignInGetLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return base.Channel.SignInGetLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        public Session SignInReadOnly(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return base.Channel.SignInReadOnly(autodeskIdToken, knowledgeVault, oldSessionId);
        }

        public Session SignInWithLicense(string autodeskIdToken, string knowledgeVault, string oldSessionId)
        {
            return base.Channel.SignInWithLicense(autodeskIdToken, knowledgeVault, oldSessionId);
        }
    }
}
