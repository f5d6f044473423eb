using System;
using JetBrains.Annotations;
using Properties = Autodesk.Map.IM.Services.Properties;

namespace Autodesk.Map.IM.Services
{
    /// <summary>A base interface for a service that can be registered with a <see cref="ServiceRegistry"/>.</summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// Initialization function. Invoked after all other services have been registered to this services <see cref="ServiceRegistry"/>.<br/>
        /// Important note for developers: The previously employed method of registering sub-services cannot be used in an initializer of a service because
        /// at the time this method is invoked, all services have already been registered, and the registration of subservices can lead to a
        /// deadlock. Therefore, move your old code out of component initializers into the activator of your application (or to the Run or RunHost method of a service provider.
        /// </summary>
        void RegisterRequiredServices();


        ///<summary>Determines if a given <see cref="IService"/> is compatible with this service.</summary>
        /// <param name="service">The service to check for compatibility with this service.</param>
        /// <returns><c>true</c> if <paramref name="service"/> is compatible with this service.</returns>
        bool IsCompatible(IService service);
    }
}//namespace
