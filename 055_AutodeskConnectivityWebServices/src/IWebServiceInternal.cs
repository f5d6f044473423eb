/*
 * Internal contract for a disposable service proxy: Initialize receives a callback that supplies
 * the session, alongside URL, timeout, certificate, query string, redirect target and
 * replication-lag settings.
 */
using Autodesk.Connectivity.WebServicesTools;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Autodesk.Connectivity.WebServices
{
  public interface IWebServiceInternal : IDisposable
  {
    void Initialize(Func<Session> GetSessionFunc);
    Session Session { get; }
    string Url { get; }
    int Timeout { get; set; }
    bool IgnoreReplicationLag { get; set; }
    X509Certificate2 ClientCertificate { get; }
    string QueryString { get; set; }
    string RedirectedTo { get; set; }
  }
}
