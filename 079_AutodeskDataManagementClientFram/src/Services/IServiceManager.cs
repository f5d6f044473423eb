using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Services
{
    /// <summary>
    /// Interface for Service Manager 
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never),
     Browsable(false)]
    public interface IServiceManager
    {
        #region Methods (5) 

        /// <summary>
        /// Add a <see cref="Object" />
        /// </summary>
        /// <param name="serviceInstance">The <see cref="Object" /> to add</param>
        /// <typeparam name="TService">The service type</typeparam>
        void Add<TService>(TService serviceInstance);

        /// <summary>
        /// Add a <see cref="Object" />
        /// </summary>
        /// <param name="serviceInstance">The <see cref="Object" /> to add</param>
        /// <param name="key">The lookup key value</param>
        /// <typeparam name="TKey">The type of the key value</typeparam>
        /// <typeparam name="TService">The service type</typeparam>
        void Add<TService, TKey>(TService serviceInstance, TKey key);

        /// <summary>
        /// Create and add a <see cref="Object" />.
        /// </summary>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        void DemandCreateAdd<TServiceType>();

        /// <summary>
        /// Create and add a <see cref="Object" />.
        /// </summary>
        /// <param name="key">The lookup key value</param>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// The type of the key value.
        /// </typeparam>
        void DemandCreateAdd<TServiceType, TKey>(TKey key);

        /// <summary>
        /// Create and add a <see cref="Object" />.
        /// </summary>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <typeparam name="TCreateAs">
        /// The type of the actual instance to create.
        /// </typeparam>
        void DemandCreateAdd<TServiceType, TCreateAs>();


        /// <summary>
        /// Create and add a <see cref="Object" />.
        /// </summary>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <typeparam name="TCreateAs">
        /// The type of the actual instance to create.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// The type of the key value.
        /// </typeparam>
        void DemandCreateAdd<TServiceType, TCreateAs, TKey>(TKey key);

        /// <summary>
        /// Determines whether the <see cref="Object" /> of the specified type is included 
        /// in the service manager.
        /// </summary>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <returns>
        /// <c>true</c> if this instance contains the specified type; otherwise, <c>false</c>.
        /// </returns>
        bool Contains<TServiceType>();

        /// <summary>
        /// Determines whether the <see cref="Object" /> of the specified type is included 
        /// in the service manager.
        /// </summary>
        /// <param name="key">The lookup key value</param>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// The type of the key.
        /// </typeparam>
        /// <returns>
        /// <c>true</c> if this instance contains the specified type and key combination; otherwise, <c>false</c>.
        /// </returns>
        bool Contains<TServiceType, TKey>(TKey key);

        /// <summary>
        /// Returns the <see cref="Object" /> of the specified type.
        /// </summary>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <returns>
        /// The instance of the specified type if available; otherwise <c>null</c>.
        /// </returns>
        TServiceType Get<TServiceType>();

        /// <summary>
        /// Returns the <see cref="Object" /> of the specified type.
        /// </summary>
        /// <param name="key">The lookup key value</param>
        /// <typeparam name="TServiceType">
        /// The type of the service.
        /// </typeparam>
        /// <typeparam name="TKey">
        /// The type of the key.
        /// </typeparam>
        /// <returns>
        /// The instance of the specified type if available; otherwise <c>null</c>.
        /// </returns>
        TServiceType Get<TServiceType, TKey>(TKey key);

        /// <summary>
        /// Gets all services related to the given interface service type.
        /// </summary>
        /// <typeparam name="TServiceType">The interface type based on which related services need to be resolved.</typeparam>
        /// <returns>All services that are instantiable and assignable to <typeparamref name="TServiceType"/>.</returns>
        List<TServiceType> GetRelatedServices<TServiceType>();

        /// <summary>
        /// Remove a service.
        /// </summary>
        /// <typeparam name="TService">The service type</typeparam>
        void Remove<TService>();

        /// <summary>
        /// Remove a service.
        /// </summary>
        /// <param name="key">The lookup key value</param>
        /// <typeparam name="TService">The service type</typeparam>
        /// <typeparam name="TKey">The type of the key value</typeparam>
        void Remove<TService, TKey>(TKey key);

        #endregion Methods 
    }
}
