// Stands in for the scheduling server's web service client proxies (Primavera.Ws.P6.*). The
// server cannot be had: every request completes at once with an error naming the address it
// was sent to, and no data comes back.
using System;
using System.ComponentModel;
using System.Net;

namespace Primavera.Ws.P6
{
    public abstract partial class ServiceStandIn : Component
    {
        public string Url { get; set; }

        public CookieContainer CookieContainer { get; set; }

        public void CancelAsync(object userState)
        {
        }

        protected Exception Unreachable()
        {
            return new WebException("The scheduling server's web services cannot be reached: " + Url, WebExceptionStatus.ConnectFailure);
        }
    }
}
