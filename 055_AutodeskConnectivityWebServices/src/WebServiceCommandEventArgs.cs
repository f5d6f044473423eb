using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Connectivity.Extensibility.Framework;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Arguments of a command whose events extensions handle: a restriction added by a
    /// GetRestrictions handler blocks the command; Post handlers see its status and result.
    /// </summary>
    [XmlType]
    [Serializable]
    public abstract class WebServiceCommandEventArgs : EventArgs
    {
        private readonly List<ExtensionRestriction> m_restrictions = new List<ExtensionRestriction>();

        public EventStatus Status { get; internal set; }

        public IList<ExtensionRestriction> Restrictions
        {
            get { return m_restrictions; }
        }

        /// <summary>
        /// Commands that return something keep a copy of results[0].
        /// </summary>
        internal virtual void SetReturnValue(object[] results)
        {
        }
    }

    /// <summary>
    /// The handlers of one command type, shared by all service instances.
    /// </summary>
    internal sealed class WebServiceCommandEvents<T> : IWebServiceCommandEvents<T>, IWebServiceCommandEventsCollection
        where T : WebServiceCommandEventArgs
    {
        public static readonly WebServiceCommandEvents<T> Instance = new WebServiceCommandEvents<T>();

        private WebServiceCommandEvents()
        {
        }

        public event EventHandler<T> Pre;
        public event EventHandler<T> Post;
        public event EventHandler<T> GetRestrictions;

        public void FireGetRestrictions(IWebService sender, WebServiceCommandEventArgs args)
        {
            var handler = GetRestrictions;
            if (handler != null)
                handler(sender, (T)args);
        }

        public Exception FirePre(IWebService sender, WebServiceCommandEventArgs args)
        {
            var handler = Pre;
            try
            {
                if (handler != null)
                    handler(sender, (T)args);
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public void FirePost(IWebService sender, WebServiceCommandEventArgs args)
        {
            var handler = Post;
            if (handler != null)
                handler(sender, (T)args);
        }
    }
}
