/*
 * Adds a layer to a WCF client binding that supports only the request/reply channel shape. The
 * binding element builds a factory that wraps the factory of the element below it. Each channel
 * from that factory wraps an inner channel, and every request and every open, close or abort call
 * goes straight through to it. The single change is that a channel asked for a FaultConverter
 * returns a converter that turns any fault reply into a FaultException.
 */
namespace Autodesk.Connectivity.WebServices.WCF
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    /// <summary>
    /// A channel layer over the transport that gives the client a fault converter: every fault the
    /// server answers with becomes a FaultException that keeps the fault and its detail, whatever
    /// the detail holds, so that VaultServices can read the server's error from it. The contracts
    /// name no fault types, and a runtime may otherwise try to read an unknown detail as its own
    /// exception detail and fail.
    /// </summary>
    internal sealed class FaultConverterBindingElement : BindingElement
    {
        /// <summary>
        /// The element holds no state, so a new instance is a complete copy.
        /// </summary>
        public override BindingElement Clone()
        {
            return new FaultConverterBindingElement();
        }

        /// <summary>
        /// This element adds no binding-level properties of its own, so every query is answered by
        /// the elements below it.
        /// </summary>
        public override T GetProperty<T>(BindingContext context)
        {
            return context.GetInnerProperty<T>();
        }

        /// <summary>
        /// Only IRequestChannel is accepted, and only if the inner stack can also build it. Other
        /// shapes, including sessionful or duplex ones, report false.
        /// </summary>
        public override bool CanBuildChannelFactory<TChannel>(BindingContext context)
        {
            return typeof(TChannel) == typeof(IRequestChannel) && context.CanBuildInnerChannelFactory<TChannel>();
        }

        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
        {
            // This guard matches CanBuildChannelFactory, so a caller that skipped that check gets
            // a clear error here.
            if (typeof(TChannel) != typeof(IRequestChannel))
                throw new NotSupportedException(typeof(TChannel).Name);
            // The cast goes through object because the compiler cannot convert the concrete
            // factory to the open generic IChannelFactory<TChannel> directly.
            return (IChannelFactory<TChannel>)(object)new RequestChannelFactory(context.BuildInnerChannelFactory<IRequestChannel>());
        }

        private sealed class RequestChannelFactory : ChannelFactoryBase<IRequestChannel>
        {
            private readonly IChannelFactory<IRequestChannel> m_inner;

            public RequestChannelFactory(IChannelFactory<IRequestChannel> inner)
            {
                m_inner = inner;
            }

            public override T GetProperty<T>()
            {
                return m_inner.GetProperty<T>();
            }

            /// <summary>
            /// Each outer channel is created for the same address and via as its inner channel.
            /// Passing this factory as the manager lets the base class track the channel.
            /// </summary>
            protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via)
            {
                return new RequestChannel(this, m_inner.CreateChannel(address, via));
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                m_inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return m_inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                m_inner.EndOpen(result);
            }

            /// <summary>
            /// The base close runs first so the channels this factory created are closed before the
            /// inner factory is closed.
            /// </summary>
            protected override void OnClose(TimeSpan timeout)
            {
                base.OnClose(timeout);
                m_inner.Close(timeout);
            }

            protected override void OnAbort()
            {
                // Same order as close: the wrapper's own channels are aborted first, then the
                // inner factory.
                base.OnAbort();
                m_inner.Abort();
            }
        }

        private sealed class RequestChannel : ChannelBase, IRequestChannel
        {
            private readonly IRequestChannel m_inner;

            public RequestChannel(ChannelManagerBase manager, IRequestChannel inner)
                : base(manager)
            {
                m_inner = inner;
            }

            public EndpointAddress RemoteAddress
            {
                get { return m_inner.RemoteAddress; }
            }

            public Uri Via
            {
                get { return m_inner.Via; }
            }

            /// <summary>
            /// A new converter is returned on each query. All other property types come from the
            /// inner channel.
            /// </summary>
            public override T GetProperty<T>()
            {
                if (typeof(T) == typeof(FaultConverter))
                    return (T)(object)new DetailKeepingFaultConverter();
                return m_inner.GetProperty<T>();
            }

            public Message Request(Message message)
            {
                // Requests and replies pass through unchanged, and a fault reply comes back as an
                // ordinary message. Turning it into an exception happens later, through the
                // converter this channel supplies.
                return m_inner.Request(message);
            }

            public Message Request(Message message, TimeSpan timeout)
            {
                return m_inner.Request(message, timeout);
            }

            public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state)
            {
                return m_inner.BeginRequest(message, callback, state);
            }

            public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state)
            {
                return m_inner.BeginRequest(message, timeout, callback, state);
            }

            public Message EndRequest(IAsyncResult result)
            {
                return m_inner.EndRequest(result);
            }

            protected override void OnOpen(TimeSpan timeout)
            {
                m_inner.Open(timeout);
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return m_inner.BeginOpen(timeout, callback, state);
            }

            protected override void OnEndOpen(IAsyncResult result)
            {
                m_inner.EndOpen(result);
            }

            /// <summary>
            /// Closing forwards only to the inner channel. The inner channel is owned by this
            /// wrapper and is not shared.
            /// </summary>
            protected override void OnClose(TimeSpan timeout)
            {
                m_inner.Close(timeout);
            }

            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state)
            {
                return m_inner.BeginClose(timeout, callback, state);
            }

            protected override void OnEndClose(IAsyncResult result)
            {
                m_inner.EndClose(result);
            }

            protected override void OnAbort()
            {
                m_inner.Abort();
            }
        }

        private sealed class DetailKeepingFaultConverter : FaultConverter
        {
            protected override bool OnTryCreateException(Message message, MessageFault fault, out Exception exception)
            {
                // The action is read from the fault message's headers. The MessageFault is passed
                // in whole, so its detail stays readable from the exception.
                exception = new FaultException(fault, message.Headers.Action);
                return true;
            }

            protected override bool OnTryCreateFaultMessage(Exception exception, out Message message)
            {
                // This converter handles only incoming faults. Returning false leaves any
                // exception-to-fault conversion to other handling.
                message = null;
                return false;
            }
        }
    }
}
