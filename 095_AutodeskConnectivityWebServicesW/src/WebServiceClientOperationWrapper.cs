/*
 * Create opens an OperationContextScope on the proxy's inner channel and adds the session header
 * to the outgoing headers of that context, so the service call must be made between Create and
 * Dispose to carry it. The header's element namespace comes from the contract type's
 * ServiceContract attribute.
 */
namespace Autodesk.Connectivity.WebServices.WCF
{
    using System;
    using System.Globalization;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Xml;

    /// <summary>
    /// The scope of one service call: it opens an operation context on the wrapper's current proxy
    /// and puts the session ticket of the proxy in the security header of the outgoing message.
    /// </summary>
    internal sealed class WebServiceClientOperationWrapper : IDisposable
    {
        private readonly OperationContextScope m_scope;

        private WebServiceClientOperationWrapper(OperationContextScope scope)
        {
            m_scope = scope;
        }

        public static WebServiceClientOperationWrapper Create<TProxy, TClientBase>(WebServiceClientWrapper<TProxy, TClientBase> wrapper)
            where TProxy : ClientBase<TClientBase>, ICommunicationObject, IWebServiceInternal
            where TClientBase : class
        {
            if (wrapper == null)
                throw new ArgumentNullException("wrapper");
            TProxy service = wrapper.Service;
            // The new scope makes OperationContext.Current refer to this channel's context, which
            // is why the header is added through OperationContext.Current next.
            var scope = new OperationContextScope(service.InnerChannel);
            Session session = service.Session;
            // With no session, the call goes out without the security header.
            if (session != null)
                OperationContext.Current.OutgoingMessageHeaders.Add(new SecurityMessageHeader(ContractNamespace(typeof(TClientBase)), session));
            return new WebServiceClientOperationWrapper(scope);
        }

        private static string ContractNamespace(Type contract)
        {
            // Only attributes declared on the contract type itself are read. With none, or one
            // without a Namespace, the namespace WCF gives such contracts is used.
            var attributes = (ServiceContractAttribute[])contract.GetCustomAttributes(typeof(ServiceContractAttribute), false);
            return attributes.Length > 0 && attributes[0].Namespace != null ? attributes[0].Namespace : "http://tempuri.org/";
        }

        public void Dispose()
        {
            // Restores the operation context that was current before Create. OperationContextScope
            // expects this on the same thread, in reverse order of creation.
            m_scope.Dispose();
        }

        private sealed class SecurityMessageHeader : MessageHeader
        {
            private readonly string m_namespace;
            private readonly Session m_session;

            public SecurityMessageHeader(string ns, Session session)
            {
                m_namespace = ns;
                m_session = session;
            }

            public override string Name
            {
                get { return "SecurityHeader"; }
            }

            public override string Namespace
            {
                get { return m_namespace; }
            }

            protected override void OnWriteHeaderContents(XmlDictionaryWriter writer, MessageVersion messageVersion)
            {
                // Ticket and UserId are written as children of SecurityHeader in the contract
                // namespace. The user id uses the invariant culture, so its text does not vary
                // with the thread culture.
                writer.WriteElementString("Ticket", m_namespace, m_session.Id);
                writer.WriteElementString("UserId", m_namespace, m_session.UserId.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
