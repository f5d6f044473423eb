namespace Autodesk.Connectivity.WebServices
{
    /// <summary>
    /// Service that retrieves remote configuration values and allows instrumenting code with the process to submit information to Autodesk.
    /// </summary>
    public abstract class AnalyticsServiceBase : ServiceBase<IAnalyticsService>, IAnalyticsServiceWebService
    {
        /// <summary>
        /// Relative path of the analytics endpoint, on the same versioned "v31" service path as the
        /// other services.
        /// </summary>
        internal const string RelativeUrl = "/AutodeskDM/Services/Filestore/v31/AnalyticsService.svc";

        /// <summary>
        /// Creates new instance of AnalyticsServiceBase class.
        /// </summary>
        /// <param name="service">Source of the properties of the new instance.</param>
        protected AnalyticsServiceBase(IAnalyticsServiceWebServiceInternal service) : base(service, service)
        {
        }
    }

    /// <summary>
    /// Sealed with an internal constructor, so instances come only from this library; it adds no
    /// members to the base.
    /// </summary>
    public sealed class AnalyticsService : AnalyticsServiceBase
    {
        /// <summary>
        /// Creates new instance of AnalyticsService class.
        /// </summary>
        /// <param name="service">Source of the properties of the new instance.</param>
        internal AnalyticsService(IAnalyticsServiceWebServiceInternal service) : base(service)
        {
        }
    }
}
