/*
 * Pairs a public contract for subscribing to Pre, Post and GetRestrictions command events with an
 * internal one for raising them.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
  internal interface IWebServiceCommandEventsCollection
  {
    void FireGetRestrictions(IWebService sender, WebServiceCommandEventArgs args);
    /// <summary>
    /// Returns an Exception, where FireGetRestrictions and FirePost return nothing.
    /// </summary>
    Exception FirePre(IWebService sender, WebServiceCommandEventArgs args);
    void FirePost(IWebService sender, WebServiceCommandEventArgs args);
  }

  public interface IWebServiceCommandEvents<T> where T : WebServiceCommandEventArgs
  {
    event EventHandler<T> Pre;
    event EventHandler<T> Post;
    event EventHandler<T> GetRestrictions;
  }
}
