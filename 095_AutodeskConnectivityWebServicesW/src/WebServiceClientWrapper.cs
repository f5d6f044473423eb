namespace Autodesk.Connectivity.WebServices.WCF
{
    /// <summary>
    /// Holds one lazily created WCF proxy and swaps it for a new one after it faults, so callers
    /// always reach a usable proxy through Service.
    /// </summary>
    internal abstract class WebServiceClientWrapper<TProxy, TClientBase> : WebServiceClientWrapperBase
        where TProxy : System.ServiceModel.ClientBase<TClientBase>, System.ServiceModel.ICommunicationObject, IWebServiceInternal
        where TClientBase : class
    {
        private System.Lazy<TProxy> m_service;

        private readonly System.Func<TProxy> m_serviceCreation;

        public WebServiceClientWrapper(System.Func<TProxy> serviceCreation)
        {
            if (serviceCreation == null)
                throw new System.ArgumentNullException("serviceCreation");
            m_serviceCreation = serviceCreation;
            CreateLazyService();
        }

        public TProxy Service
        {
            get { return m_service.Value; }
        }

        protected override IWebServiceInternal WebServiceInternal
        {
            get { return Service; }
        }

        private void CreateLazyService()
        {
            // isThreadSafe is false, so concurrent first access may build more than one proxy;
            // callers must not race on Service.
            m_service = new System.Lazy<TProxy>(CreateService, false);
        }

        private TProxy CreateService()
        {
            // Create new instance of WCF service.
            TProxy service = m_serviceCreation();

            // Register event handler for this service.
            // If service is closed or aborted then a new instance will be created and stored in m_service.
            service.Faulted += service_Faulted;

            // Return new instance.
            return service;
        }

        private void service_Faulted(object sender, System.EventArgs e)
        {
            // Reading Service here returns the current proxy, assumed to be the one that faulted;
            // the handler is only attached to proxies this wrapper created.
            TProxy service = Service;
            // Unregister event handler from faulted service.
            service.Faulted -= service_Faulted;

            // Release resources.
            service.Abort();

            // Once a service faulted then it will never recover.
            // Therefore create a new instance of this service for the next call.
            CreateLazyService();
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            Dispose_();
        }

        private void Dispose_()
        {
            // Nothing to close if no proxy was ever created; touching Service here would create
            // one just to dispose it.
            if (!m_service.IsValueCreated)
                return;

            TProxy service = Service;
            service.Faulted -= service_Faulted;

            bool res = false;
            try
            {
                // Close on a faulted channel throws, so it is skipped and the finally block aborts
                // instead.
                if (service.State != System.ServiceModel.CommunicationState.Faulted)
                {
                    service.Close();
                    res = true;
                }
            }
            catch (System.TimeoutException)
            {
            }
            catch (System.ServiceModel.CommunicationException)
            {
            }
            finally
            {
                // Any path where Close did not finish, whether faulted, timed out or a
                // communication error, ends in Abort so the channel is still released.
                if (!res)
                    service.Abort();
            }
        }
    }
}
