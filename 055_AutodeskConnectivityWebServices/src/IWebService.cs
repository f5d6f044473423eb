/*
 * Public view of a service proxy: its session, URL, query string, timeout, client certificate and
 * owning WebServiceManager, with events raised around invocations.
 */
using Autodesk.Connectivity.WebServicesTools;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Autodesk.Connectivity.WebServices
{
  public interface IWebService
  {
    Session Session { get; set; }
    string Url { get; }
    string QueryString { get; set; }
    int Timeout { get; set; }
    X509Certificate2 ClientCertificate { get; }
    /// <summary>
    /// Read-only, unlike the settable Session above, and reports the session currently set.
    /// </summary>
    Session CurrentlySetSession { get; }
    WebServiceManager WebServiceManager{ get; }
    event EventHandler<WebServiceInvokeEventArgs> PreInvokeEvents;
    event EventHandler<WebServiceInvokeEventArgs> PostInvokeEvents;
  }
}
