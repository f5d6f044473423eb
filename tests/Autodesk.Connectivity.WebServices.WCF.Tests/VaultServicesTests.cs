/*
 * Runs the WCF service clients against a one-shot HTTP listener on a free local port. Each test
 * starts AnswerOnce with a canned SOAP answer before making its call, so the request finds a
 * listener, then reads back the path and body the client sent. Tests check the endpoint paths of
 * the information and identification services, the session ticket in the security header, a SOAP
 * fault turned into a VaultServiceErrorException with its code, and a call with nothing listening
 * turned into a ServerNotFound communication error.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.WCF;
using Autodesk.Connectivity.WebServicesTools;
using Xunit;

namespace Autodesk.Connectivity.WebServices.WCF.Tests
{
    /// <summary>
    /// The service clients built by the WCF transport against a SOAP endpoint on this machine.
    /// </summary>
    public sealed class VaultServicesTests : IDisposable
    {
        /// <summary>
        /// Composite format string; {0} takes the SOAP body of the answer.
        /// </summary>
        private const string Envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>{0}</s:Body></s:Envelope>";

        private readonly int m_port;
        private readonly WebServiceManager m_manager;

        public VaultServicesTests()
        {
            // Port 0 lets the system pick a free port; the probe is stopped at once so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The WCF transport this time, set on the static VaultServices before the manager is
            // built.
            WebServiceManager.VaultServices = new VaultServices();
            // Both servers point at the probe's port, so client calls reach the listener that
            // AnswerOnce starts.
            var identities = new ServerIdentities { DataServer = "localhost:" + m_port, FileServer = "localhost:" + m_port };
            m_manager = new WebServiceManager(new AnonymousCredentials(identities));
        }

        public void Dispose()
        {
            m_manager.Dispose();
        }

        /// <summary>Answers one request with the given status and SOAP body; returns the request.</summary>
        private Task<string> AnswerOnce(int status, string body)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + m_port + "/");
            // Started before the task runs, so the listener is already accepting when the test
            // makes its call.
            listener.Start();
            return Task.Run(() =>
            {
                try
                {
                    // Blocks until one request arrives; only that one is answered.
                    HttpListenerContext context = listener.GetContext();
                    string request;
                    using (var reader = new StreamReader(context.Request.InputStream))
                        request = reader.ReadToEnd();
                    byte[] answer = Encoding.UTF8.GetBytes(string.Format(Envelope, body));
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "text/xml; charset=utf-8";
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                    // The result is the request path, a newline, then the request body, which the
                    // tests check with StartsWith and Contains.
                    return context.Request.Url.AbsolutePath + "\n" + request;
                }
                finally
                {
                    // Stopping in finally frees the port even when answering fails.
                    listener.Stop();
                }
            });
        }

        [Fact]
        public void InformationServiceCallGoesToServerOfTheCredentials()
        {
            Task<string> server = AnswerOnce(200, "<GetServerNameResponse xmlns=\"http://AutodeskDM/Services/InformationService\"><GetServerNameResult>TestServer</GetServerNameResult></GetServerNameResponse>");

            Assert.Equal("TestServer", m_manager.InformationService.GetServerName());
            // Reading Result waits for the listener task to finish.
            Assert.StartsWith("/AutodeskDM/Services/InformationService.asmx\n", server.Result);
            Assert.Contains("GetServerName", server.Result);
        }

        [Fact]
        public void SessionTicketTravelsInSecurityHeader()
        {
            Task<string> server = AnswerOnce(200, "<GetServerNameResponse xmlns=\"http://AutodeskDM/Services/InformationService\"><GetServerNameResult>S</GetServerNameResult></GetServerNameResponse>");
            InformationService service = m_manager.InformationService;
            service.Session = new Session { Id = "ticket-17", UserId = 4 };

            service.GetServerName();

            string request = server.Result;
            Assert.Contains("SecurityHeader", request);
            // Both the SecurityHeader element and the ticket set as the session id must appear in
            // the request body.
            Assert.Contains("ticket-17", request);
        }

        [Fact]
        public void ServerIdentitiesAskedOfTheNamedHost()
        {
            Task<string> server = AnswerOnce(200, "<GetServerIdentitiesResponse xmlns=\"http://AutodeskDM/Filestore/Identification/12/09/2024/\"><GetServerIdentitiesResult DataServer=\"data.example\" FileServer=\"files.example\" /></GetServerIdentitiesResponse>");

            // A static call, made with the server name alone rather than through the manager's
            // credentials.
            ServerIdentities identities = WebServiceManager.GetServerIdentities("localhost:" + m_port);

            Assert.Equal("data.example", identities.DataServer);
            Assert.Equal("files.example", identities.FileServer);
            Assert.StartsWith("/AutodeskDM/Services/Filestore/v32/IdentificationService.svc\n", server.Result);
        }

        [Fact]
        public void ServerFaultBecomesVaultServiceErrorWithItsCode()
        {
            // The task is left unobserved; the 500 answer carries a SOAP fault whose detail holds
            // error code 303.
            AnswerOnce(500, "<s:Fault><faultcode>s:Server</faultcode><faultstring>303</faultstring><detail><sl:sldetail xmlns:sl=\"http://streamline.autodesk.com/faultschema\"><sl:errorcode>303</sl:errorcode></sl:sldetail></detail></s:Fault>");

            var ex = Assert.Throws<VaultServiceErrorException>(() => m_manager.InformationService.GetServerName());

            Assert.Equal(303, ex.ErrorCode);
        }

        [Fact]
        public void NoServerListeningIsCommunicationFailure()
        {
            // No listener is started, so nothing answers on the port.
            var ex = Assert.Throws<VaultServiceCommunicationException>(() => m_manager.InformationService.GetServerName());

            Assert.Equal(VaultServiceCommunicationException.ReasonEnum.ServerNotFound, ex.Reason);
        }
    }
}
