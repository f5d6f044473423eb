/*
 * Wraps a service object in a transparent proxy so that every call a derived class makes through
 * Service passes through Invoke. Invoke raises PreInvokeEvent, activates a license when needed,
 * forwards the call, and packs the return value and output parameters into the event args.
 * PostInvokeEvent is raised even when the call failed. The caller then gets either the captured
 * exception or the outputs left in the event args. Failures from the forwarded call are first
 * turned into Vault service exceptions where VaultServices recognises them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Autodesk.Connectivity.LicenseWrapper;

namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Base class for all services.
    /// </summary>
    public abstract class ServiceBase<T> : ServiceBase
    {
        /// <summary> Proxy to forward to.
        /// </summary>
        private readonly T m_serviceProxy;
        /// <summary>
        /// Gets the service the derived class is forwarding to.
        /// </summary>
        protected T Service { get { return m_serviceProxy; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="service">Service to forward to.</param>
        protected ServiceBase(T service, IWebServiceInternal webServiceInternal)
            : base(webServiceInternal)
        {
            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            // The field holds the proxy, not the raw service, so any use of Service goes through
            // Invoke; the raw service is reachable only inside the proxy.
            m_serviceProxy = CreateServiceProxy(service);
        }

        private T CreateServiceProxy(T service)
        {
            return (T)(new ServiceProxy<T>(this, service).GetTransparentProxy());
        }

        ///<summary>
        /// Proxy that generically forwards to a VaultWebService object of the service.
        ///</summary>
        private sealed class ServiceProxy<TServiceInterface> : RealProxy<TServiceInterface>
        {
            /// <summary>
            /// Common logic between proxies.
            /// </summary>
            private readonly ServiceBase<TServiceInterface> m_serviceForwardingBase;

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="serviceForwardingBase">Common logic between proxies.</param>
            /// <param name="service">Object to forward to.</param>
            public ServiceProxy(ServiceBase<TServiceInterface> serviceForwardingBase, TServiceInterface service)
                : base(service, Filter)
            {
                // The proxy reads the event hooks, license flag and manager from this base object
                // on every call, so it must be present.
                if (serviceForwardingBase == null)
                {
                    throw new ArgumentNullException("serviceForwardingBase");
                }
                m_serviceForwardingBase = serviceForwardingBase;
            }

            protected sealed override object Invoke(MethodInfo methodInfo, object[] args, TServiceInterface obj)
            {
                var eventArgs = new WebServiceInvokeEventArgs(methodInfo.Name, args);
                try
                {
                    // If a PreInvokeEvent handler throws, the call is never made, the finally
                    // still raises PostInvokeEvent, and that exception propagates.
                    m_serviceForwardingBase.PreInvokeEvent(eventArgs);

                    object result = null;
                    try
                    {
                        // Licensing is activated only when this service requires it and the
                        // manager is not in basic edition.
                        if (m_serviceForwardingBase.RequireLicense && m_serviceForwardingBase.WebServiceManager.IsBasicEdition == false)
                        {
                            LicenseManager.Instance.SetActive();
                        }

                        result = Invoke_(methodInfo, args, obj);

                        // Outputs are stored as one array, with the return value first when the
                        // method has one, followed by the output parameters;
                        // SetOutputsAndGetReturnValue relies on this order.
                        eventArgs.ReturnValue = ReflectionUtil.GetOutputs(methodInfo, args, result);
                    }
                    catch (Exception ex)
                    {
                        // The exception is caught rather than thrown here so that PostInvokeEvent
                        // can see it in eventArgs.Exception.
                        eventArgs.Exception = ex;
                    }
                }
                finally
                {
                    m_serviceForwardingBase.PostInvokeEvent(eventArgs);
                }

                // Because eventArgs is passed to PostInvokeEvent, whatever Exception it holds
                // afterwards decides whether the caller gets a throw.
                if (eventArgs.Exception != null)
                {
                    throw eventArgs.Exception;
                }

                // Outputs come from eventArgs.ReturnValue rather than result, so values changed
                // during PostInvokeEvent reach the caller.
                return SetOutputsAndGetReturnValue(methodInfo, args, eventArgs.ReturnValue);
            }

            private object Invoke_(MethodInfo methodInfo, object[] args, TServiceInterface obj)
            {
                try
                {
                    return base.Invoke(methodInfo, args, obj);
                }
                catch (Exception ex)
                {
                    // The conversion throws a replacement when the exception matches; otherwise it
                    // returns and the original is rethrown unchanged.
                    ThrowVaultServiceErrorExceptionIfAppropriate(ex);
                    throw;
                }
            }

            // convert any matching server exception into the VaultServiceErrorException
            private void ThrowVaultServiceErrorExceptionIfAppropriate(Exception ex)
            {
                // Uses the static VaultServices, not the WebServiceManager instance held by the
                // base object.
                IVaultServices vaultServices = Autodesk.Connectivity.WebServicesTools.WebServiceManager.VaultServices;

                // Checks run in order: server error first, then communication error, then a
                // disposed object; the first match wins.
                VaultServiceErrorException vaultServiceErrorException = vaultServices.ConvertToVaultServiceErrorException(ex);
                if (vaultServiceErrorException != null)
                {
                    throw vaultServiceErrorException;
                }

                VaultServiceCommunicationException vaultServiceCommunicationException = vaultServices.ConvertToVaultServiceCommunicationException(ex);
                if (vaultServiceCommunicationException != null)
                {
                    throw vaultServiceCommunicationException;
                }

                var objDisposedException = ex as ObjectDisposedException;
                if (objDisposedException != null)
                {
                    // A disposed object is reported as a communication failure with reason
                    // ServiceDisposed.
                    throw new VaultServiceCommunicationException(objDisposedException.Message, objDisposedException, VaultServiceCommunicationException.ReasonEnum.ServiceDisposed);
                }
            }

            /// <summary>
            /// This filter is passed to the base proxy and returns false for property accessors.
            /// </summary>
            private static bool Filter(MethodInfo methodInfo)
            {
                // Ignore all properties (so only calls methods)
                if (IsProperty(methodInfo))
                {
                    return false;
                }

                return true;
            }

            // hack to identify properties
            private static bool IsProperty(MethodInfo methodInfo)
            {
                // A method counts as an accessor when it is the public getter or setter of any
                // public property declared on its type.
                return methodInfo.DeclaringType.GetProperties().Any(prop => (prop.GetSetMethod() == methodInfo || prop.GetGetMethod() == methodInfo));
            }

            // also converts the outputs parameters to return value
            private static object SetOutputsAndGetReturnValue(MethodInfo methodInfo, object[] args, object[] outputValues)
            {
                bool hasReturnValue = ReflectionUtil.HasReturnValue(methodInfo);

                // For example, an int method with one out parameter gives [ret, out1]: ret is
                // returned and [out1] is written back. A void method gives [out1], and null is
                // returned.
                object rtnValue = hasReturnValue ? outputValues[0] : null;

                var outputParams = hasReturnValue ? outputValues.Skip(1) : outputValues;

                SetOutputs(methodInfo, args, outputParams);

                return rtnValue;
            }
        }
    }
}
