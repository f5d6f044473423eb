using System;
using System.Configuration;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// In order to support multiple topologies with the same model DLLs, the endpoint configuration for each web service
    /// is not baked into the generated proxies. Instead, there exists a fixed default configuration that may shifted
    /// at runtime by setting the EndPointType in the application configuration file.
    /// </summary>
    public static class EndpointConfiguration
    {
        /// <summary>
        /// Determine the web services endpoint type, default if not specified.
        /// </summary>
        public static EndPointType GetEndpointType()
        {
            // A missing setting gives the default; any other value must match an EndPointType name
            // exactly, including case.
            string endpointType = ConfigurationManager.AppSettings["EndPointType"];
            EndPointType endPointType;
            try
            {
                // An unknown or empty value makes Enum.Parse throw, which the catch below turns
                // into the default.
                endPointType = endpointType == null ? DefaultEndPointType : (EndPointType)Enum.Parse(typeof(EndPointType), endpointType);
            }
            catch
            {
                // If the value could not be parsed, throw back the default and simply let the proxy fail.
                endPointType = DefaultEndPointType;
            }

            return endPointType;
        }

        /// <summary>
        /// Specify the default endpoint type for umodified implementations
        /// </summary>
        private static EndPointType DefaultEndPointType
        {
            get { return EndPointType.Production; }
        }
    }
}
