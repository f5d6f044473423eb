/*
 * Exercises the web service manager against an in-process server named "TestServer". Plain calls
 * pass through pre- and post-invoke events, a post handler can replace the result, a restriction
 * stops a command before the server and its Pre event, a failing command still raises its Post
 * event, and server and vault names become folder names. Command events are static, so each test
 * unsubscribes in a finally block.
 */
using System;
using System.Linq;
using Autodesk.Connectivity.Extensibility.Framework;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Xunit;

namespace Autodesk.Connectivity.WebServices.Tests
{
    public sealed class WebServiceManagerTests : IDisposable
    {
        private readonly WebServiceManager m_manager;

        public WebServiceManagerTests()
        {
            // VaultServices is static, so each test instance sets it again before building its
            // manager.
            WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
            var identities = new ServerIdentities { DataServer = "localhost", FileServer = "localhost" };
            m_manager = new WebServiceManager(new AnonymousCredentials(identities));
        }

        public void Dispose()
        {
            m_manager.Dispose();
        }

        [Fact]
        public void ServiceCallReachesServerThroughInvokeEvents()
        {
            InformationService service = m_manager.InformationService;
            WebServiceInvokeEventArgs pre = null, post = null;
            service.PreInvokeEvents += (s, e) => pre = e;
            service.PostInvokeEvents += (s, e) => post = e;

            Assert.Equal("TestServer", service.GetServerName());
            Assert.Equal("GetServerName", pre.MethodName);
            // Pre and post handlers receive one shared argument object.
            Assert.Same(pre, post);
            Assert.Equal("TestServer", post.ReturnValue[0]);
        }

        [Fact]
        public void PostInvokeHandlerDecidesWhatTheCallerGets()
        {
            InformationService service = m_manager.InformationService;
            // The caller gets what the post handler leaves in ReturnValue, not the server's
            // answer.
            service.PostInvokeEvents += (s, e) => e.ReturnValue = new object[] { "Replaced" };

            Assert.Equal("Replaced", service.GetServerName());
        }

        [Fact]
        public void RestrictionBlocksCommandBeforeServerCall()
        {
            EventHandler<UpdateFolderLifeCycleStateCommandEventArgs> restrict = (s, e) => e.Restrictions.Add(new ExtensionRestriction("Designs", "not here"));
            bool preFired = false;
            EventHandler<UpdateFolderLifeCycleStateCommandEventArgs> pre = (s, e) => preFired = true;
            DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.GetRestrictions += restrict;
            DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.Pre += pre;
            try
            {
                // The restriction surfaces as an ExtensionException whose message pairs name and
                // reason as "name : reason", and the Pre event never fires.
                var ex = Assert.Throws<ExtensionException>(() => m_manager.DocumentServiceExtensions.UpdateFolderLifeCycleStates(new long[] { 5 }, new long[] { 9 }, "release"));
                Assert.Equal(ErrorCodes.INVOCATION_EVENT_RESTRICTION, ex.ErrorCode);
                Assert.Contains("Designs : not here", ex.Message);
                Assert.False(preFired);
            }
            finally
            {
                DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.GetRestrictions -= restrict;
                DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.Pre -= pre;
            }
        }

        [Fact]
        public void PostEventSeesCommandRefusedForWantOfALicenceAndCallerGetsTheError()
        {
            UpdateFolderLifeCycleStateCommandEventArgs seen = null;
            EventHandler<UpdateFolderLifeCycleStateCommandEventArgs> post = (s, e) => seen = e;
            DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.Post += post;
            try
            {
                // The server refuses the command with an InvalidOperationException; the Post event
                // still runs with FAIL status and the requested state ids, and the caller gets the
                // exception.
                Assert.Throws<InvalidOperationException>(() => m_manager.DocumentServiceExtensions.UpdateFolderLifeCycleStates(new long[] { 5 }, new long[] { 9 }, "release"));
                Assert.Equal(EventStatus.FAIL, seen.Status);
                Assert.Equal(new long[] { 9 }, seen.ToStateIds);
            }
            finally
            {
                DocumentServiceExtensions.UpdateFolderLifecycleStateEvents.Post -= post;
            }
        }

        [Theory]
        [InlineData("server:8080", "server_8080")]
        [InlineData("Vault/Main", "Vault_Main")]
        [InlineData("Plain", "Plain")]
        public void ServerAndVaultNamesBecomeFolderNames(string name, string folder)
        {
            // In these cases ':' and '/' become '_' and a name without them is left as it is.
            Assert.Equal(folder, WebServiceManager.Internal.FixFolderName(name));
        }
    }
}
