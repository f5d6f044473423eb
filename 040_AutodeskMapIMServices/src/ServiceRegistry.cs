using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Properties = Autodesk.Map.IM.Services.Properties;

namespace Autodesk.Map.IM.Services
{
    ///<summary>
    /// Gives a list of <see cref="IService"/> objects the ability to share functionality with one another.<br/>
    /// Each service object can access functionality from other service objects registered with the same <see cref="ServiceRegistry"/> instance, allowing other services to support its operating context.
    ///</summary>
    ///<remarks>
    ///A <see cref="ServiceRegistry"/> is an instance of a <see cref="IService"/> list of which services are created optionally automatically enforcing single instances for a given type.<br/>
    ///Application will maintain a primary <see cref="ServiceRegistry"/> that is the default method of accessing <see cref="IService"/> objects from the application environment.<br/>
    ///Custom <see cref="ServiceRegistry"/> instances can also be created for private environments.
    ///</remarks>
    public class ServiceRegistry
    {
        //Static

        /// <summary>
        /// A class contain the information we need in managing detetarministic cleanup of service wrappers.
        /// </summary>
        private class ServiceDisposeContext : IEquatable<ServiceDisposeContext>
        {
            /// <summary>
            /// Equality and hashing delegate to the wrapped service, so two contexts holding the
            /// same service are one set entry whatever their autoDispose flag; this is what lets a
            /// fresh context act as a lookup key for a stored one.
            /// </summary>
            private readonly IService service;

            /// <summary>
            /// Chosen at registration and read only when the context leaves the registry, by
            /// deregistration, enforced replacement or disposal of the registry.
            /// </summary>
            private readonly bool autoDispose;

            /// <summary>
            /// The null check here backs the invariant that Service is never null, which
            /// GetHashCode, Equals and every lookup rely on without checking again.
            /// </summary>
            public ServiceDisposeContext([NotNull] IService service, bool autoDispose)
            {
                if (service == null) throw new ArgumentNullException("service");
                this.service = service;
                this.autoDispose = autoDispose;
            }


            /// <inheritdoc/>
            public override int GetHashCode()
            {
                return service.GetHashCode();
            }

            /// <inheritdoc/>
            public bool Equals([CanBeNull] ServiceDisposeContext other)
            {
                // Equality is asymmetric in flag: a context with autoDispose true equals one with
                // false if both wrap the same service.
                return other != null && service.Equals(other.service);
            }
            /// <inheritdoc/>
            public override bool Equals([CanBeNull] object obj)
            {
                return Equals(obj as ServiceDisposeContext);
            }


            //Properties

            public IService Service
            {
                get { return service; }
            }

            public bool AutoDispose
            {
                get { return autoDispose; }
            }
        }


        /// <summary>
        /// Contains the list of services in the ServiceRegistry.
        /// </summary>
        private ITbSet<ServiceDisposeContext> services;


        ///<summary>The global <see cref="ServiceRegistry"/> instance.</summary>
        private static readonly ServiceRegistry globalServices = new ServiceRegistry();


        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceRegistry()
        {
            // A null services field is the disposed marker, so this is the only point where the
            // collection is created; nothing sets it again after Dispose.
            this.services = new Autodesk.Map.IM.Collections.Generic.HashSet<ServiceDisposeContext>();
        }


        #region Feature Registration

        /// <summary>Registers a service that is instantiable with the <see cref="ServiceRegistry"/>.</summary>
        /// <param name="service">The <see cref="Type"/> of this <see cref="IService"/> to register.</param>
        /// <returns><see cref="RegisterStatus.RegisteredSuccessfully"/> depending on whether this <see cref="IService"/> was registered within the <see cref="ServiceRegistry"/>.<br/>
        /// <see cref="RegisterStatus.WasNotRegistered"/> if the created instance does not implement <see cref="IService"/>.</returns>
        /// <exception cref="ArgumentNullException"><b>service</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public RegisterStatus RegisterService([NotNull] Type service)
        {
            if(service == null) throw new ArgumentNullException("service");
            // Needs a public parameterless constructor; if the type has none, Activator throws
            // rather than returning WasNotRegistered. A type that does not implement IService is
            // still constructed before being rejected, and that instance is dropped without being
            // disposed.
            IService intService = Activator.CreateInstance(service) as IService;
            if (intService != null)
                return RegisterService(intService, true, false);
            // Reached only when the created object is not an IService.
            return RegisterStatus.WasNotRegistered;
        }

        /// <summary>Registers a service that is instantiable with the <see cref="ServiceRegistry"/>.</summary>
        /// <param name="service">The <see cref="Type"/> of this <see cref="IService"/> to register.</param>
        /// <returns><see cref="RegisterStatus.RegisteredSuccessfully"/> depending on whether this <see cref="IService"/> was registered within the <see cref="ServiceRegistry"/>.</returns>
        /// <exception cref="System.ArgumentException">service must not be null or empty</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public RegisterStatus RegisterService([NotNull] string service)
        {
            if (string.IsNullOrEmpty(service)) throw new ArgumentException("service must not be null or empty");
            // Type.GetType returns null for a name it cannot resolve (for example a name without
            // its assembly outside the calling or core assembly), and the Type overload then
            // throws ArgumentNullException, not ArgumentException.
            return RegisterService(Type.GetType(service));
        }

        /// <summary>Registers an existing <paramref name="service"/> in the <see cref="ServiceRegistry"/>.</summary>
        /// <param name="service">The object instance of the <see cref="IService"/> to register.</param>
        /// <param name="autoDispose">whether or not the current service should be disposed if the <see cref="ServiceRegistry"/> was disposed</param>
        /// <param name="enforce">If <c>false</c>, register status will be <see cref="RegisterStatus.WasAlreadyRegistered"/> and the service will not be registered if it is already registered.<br/>
        /// If <c>true</c> the already registered service will be deregistered, followed by the registration of <paramref name="service"/>.
        /// </param>
        /// <returns><see cref="RegisterStatus.WasAlreadyRegistered"/> if the service is already registered, <paramref name="enforce"/> is <c>false</c> and no registration was performed.<br/>
        /// In all other cases, <see cref="RegisterStatus.RegisteredSuccessfully"/> is returned after a successful registration.
        /// </returns>
        /// <exception cref="ArgumentNullException"><b>service</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public RegisterStatus RegisterService([NotNull] IService service,  bool autoDispose, bool enforce)
        {
            //Validate arguments
            if (service == null) throw new ArgumentNullException(Properties.Resources.msgNullReferenceArgument);

            // Built before the disposed check so the same context serves as both the lookup key
            // and the stored entry.
            ServiceDisposeContext serviceContext = new ServiceDisposeContext(service, autoDispose);
            
            // Read once into a local: Dispose sets the field to null, and the lock and the rest of
            // this call must keep using the same collection object.
            ITbSet<ServiceDisposeContext> localCollection = services;
            if (localCollection == null)
                throw new ObjectDisposedException("ServiceRegistry");
            // All readers and writers lock the collection instance itself, so registration, lookup
            // and disposal of one registry are serialized.
            lock (localCollection)
            {
                
               

                //Check if the service is already registered with this ServiceRegistry
                if (!localCollection.Put(serviceContext))
                {
                    //If enforce is false, exit here
                    if (!enforce)
                        return RegisterStatus.WasAlreadyRegistered;
                    //Deregister any other service with this ServiceContext signature
                    RegisterStatus status;
                    ServiceDisposeContext containedContext;
                    // The same instance is only replaced, not disposed, since it stays registered.
                    if (localCollection.TryGetItem(serviceContext, out containedContext) && ReferenceEquals(containedContext.Service, service))
                        ((ICollection<ServiceDisposeContext>)localCollection).Remove(containedContext);
                    else
                        status = DeregisterServiceDisposeContext(localCollection, serviceContext);
                    //then register our service
                    ((ICollection<ServiceDisposeContext>)localCollection).Add(serviceContext);
               
                }
            }

            //Register the required services
            serviceContext.Service.RegisterRequiredServices();
            // RegisterRequiredServices runs outside the lock so a service can call back into this
            // registry without holding it; it runs only on a real registration, not when
            // WasAlreadyRegistered is returned. Any status from the enforced deregistration is
            // ignored.
            return RegisterStatus.RegisteredSuccessfully;
        }

        /// <summary>Registers an existing <paramref name="service"/> in the <see cref="ServiceRegistry"/>.<br/>
        /// A call to this method is equivalent to: <c>RegisterService(service, true, false)</c></summary>
        /// <param name="service">The object instance of the <see cref="IService"/> to register.</param>
        /// <returns><see cref="RegisterStatus.WasAlreadyRegistered"/> if the service is already registered within the <see cref="ServiceRegistry"/>.<br/>
        /// In all other cases, <see cref="RegisterStatus.RegisteredSuccessfully"/> is returned after a successful registration. This overload does not try to deregister an existing service.</returns>
        /// <exception cref="ArgumentNullException"><b>service</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public RegisterStatus RegisterService([NotNull] IService service)
        {
            if (service == null) throw new ArgumentNullException("service");
            return RegisterService(service, true, false);
        }
        #endregion


        #region Feature De-registration
        /// <summary>Deregisters an existing <paramref name="service"/> from the <see cref="ServiceRegistry"/>.</summary>
        /// <param name="service">The instance of the <see cref="IService"/> to deregister.</param>
        /// <returns>Registration status, which will be either <see cref="RegisterStatus.DeregisteredSuccessfully"/> or <see cref="RegisterStatus.WasNotRegistered"/>.</returns>
        /// <exception cref="ArgumentNullException"><b>service</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public RegisterStatus DeregisterService([NotNull] IService service)
        {
            // Unlike the other null checks, the argument passed to the exception here is the
            // resource text, which becomes the parameter name rather than the message.
            if (service == null) throw new ArgumentNullException(Properties.Resources.msgNullReferenceArgument);
            
            // Same snapshot pattern as RegisterService: a registry disposed after this read still
            // has its old, now cleared, collection locked and searched.
            var localServices = services;
            //Check if the object is already disposed, since we are using localService, we have one last chance here
            if (localServices == null)
                throw new ObjectDisposedException("ServiceRegistry");

            lock (localServices)
            {
                return DeregisterIServiceInternal(localServices, service);
            }
        }


        /// <summary>
        /// Callers must hold the lock on services. A null service means "remove everything";
        /// Dispose relies on that path.
        /// </summary>
        private static RegisterStatus DeregisterIServiceInternal([NotNull] ITbSet<ServiceDisposeContext> services, [CanBeNull] IService service)
        {
            //Validate arguments
            if (services == null) throw new ArgumentNullException("services");
            // Services are disposed one by one before the clear, so an exception from one Dispose
            // leaves the rest undisposed and the collection uncleared.
            if (service == null)
            {
                //deregister all services, and dispose it accordingly
                foreach (ServiceDisposeContext serviceContext in services)
                {
                    if (serviceContext.AutoDispose)
                        serviceContext.Service.Dispose();
                }
                //after "disposing" all services, clear the collection
                ((ICollection<ServiceDisposeContext>)services).Clear();
                return RegisterStatus.DeregisteredSuccessfully;
            }
            // The flag of this key is irrelevant because equality ignores it; the stored context's
            // own flag decides whether the service gets disposed.
            return DeregisterServiceDisposeContext(services, new ServiceDisposeContext(service, false));
        }

        /// <summary>Deregisters an existing <paramref name="serviceContext"/> from the <see cref="ServiceRegistry"/>.</summary>
        /// <param name="services">The instance of the <see cref="ITbSet{T}"/> collection.</param>
        /// <param name="serviceContext">The <see cref="ServiceDisposeContext"/> to deregister.</param>
        /// <returns>Registration status, which will be either <see cref="RegisterStatus.DeregisteredSuccessfully"/> or <see cref="RegisterStatus.WasNotRegistered"/>.</returns>
        /// <exception cref="ArgumentNullException"><b>services</b> or <b>serviceContext</b> cannot be <c>null</c>.</exception>
        private static RegisterStatus DeregisterServiceDisposeContext([NotNull] ITbSet<ServiceDisposeContext> services, [NotNull] ServiceDisposeContext serviceContext)
        {
            //Validate arguments
            if (services == null) throw new ArgumentNullException("services");
            // Callers must hold the lock on services.
            if (serviceContext == null) throw new ArgumentNullException("serviceContext");
            ServiceDisposeContext containedContext;
            // TryGetItem fetches the stored context, whose AutoDispose may differ from the key
            // passed in.
            if (services.TryGetItem(serviceContext, out containedContext))
            {
                // Disposal happens before removal, so a throwing Dispose leaves the entry still
                // registered.
                if (containedContext.AutoDispose)
                    containedContext.Service.Dispose();
                ((ICollection<ServiceDisposeContext>)services).Remove(containedContext);
                return RegisterStatus.DeregisteredSuccessfully;
            }
            return RegisterStatus.WasNotRegistered;
        }
        #endregion


        #region Feature Retrieval

        #region GetService
        /// <summary>Retrieves a <see cref="IService"/> of a given <paramref name="serviceType"/> within the <see cref="ServiceRegistry"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If a service is not found, then <c>null</c> is returned.
        /// </summary>
        /// <param name="serviceType">The type of the service to retrieve</param>
        /// <returns>The service of the given type, or <c>null</c> if not found.</returns>
        /// <exception cref="ArgumentNullException"><b>serviceType</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        /// <exception cref="NotSupportedException">there are more than one service of the same type in this <see cref="ServiceRegistry"/>.<br/><b>Overload Details</b><br/>See <see cref="TryGetService(Type,out IService)"/>.</exception>
        [CanBeNull]
        public IService GetService([NotNull] Type serviceType)
        {
            //Validate arguments
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            // Snapshot of the field, as in RegisterService.
            var localServices = services;
            //Check if the object is already disposed, since we are using localService, we have one last chance here
            if (localServices == null)
                throw new ObjectDisposedException("ServiceRegistry");
            IService service = null;
            lock (localServices)
            {
                foreach(var serviceContext in localServices)
                {
                    // Matches on assignability, so asking for an interface or base type finds any
                    // implementing service; the whole set is scanned so a second match can be
                    // detected.
                    if(serviceType.IsAssignableFrom(serviceContext.Service.GetType()))
                    {
                        // Two services assignable to the requested type are treated as ambiguous
                        // and throw instead of picking one; the global registry is not consulted
                        // in that case.
                        if (service != null)
                            throw new NotSupportedException(Properties.Resources.msgServiceGetServiceConcurrentError);
                        service = serviceContext.Service;
                    }
                }
            }
            //Fallback on the global service registry unless this already is the global registry
            if (service == null && !IsGlobalInstance)
                return globalServices.GetService(serviceType);
            // A local match always wins over the global registry; for example a local and a global
            // service of the same type return the local one without error.
            return service;
        }

        /// <summary>Retrieves a <see cref="IService"/> of a given <paramref name="serviceType"/> within the <see cref="ServiceRegistry"/>.
        /// </summary>
        ///<remarks>This method will not traverse the parent <see cref="ServiceRegistry"/> chain to find the service, but will cross the boundary into the global <see cref="ServiceRegistry"/></remarks>
        ///<param name="serviceType">The type of the service to retrieve</param>
        /// <param name="service">The sought after service. If the service is not found, <c>null</c>.</param>
        /// <returns>Indicates whether the desired service was found or not.</returns>
        /// <exception cref="ArgumentNullException"><b>serviceType</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [CanBeNull]
        public bool TryGetService([NotNull] Type serviceType, [CanBeNull]out IService service)
        {
            // Shares GetService's exceptions, including NotSupportedException on an ambiguous
            // match.
            service = GetService(serviceType);
            if (service == null)
                return false;
            return true;
        }

        /// <summary>Retrieves a <see cref="IService"/> of a given <typeparamref name="T"/> or a more narrowly defined service within the <see cref="ServiceRegistry"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If a service is not found, then <typeparamref name="T"/>.<c>default</c> is returned.
        /// </summary>
        /// <typeparam name="T">The type of the service to retrieve</typeparam>
        /// <returns>Service of type <typeparamref name="T"/>, or <typeparamref name="T"/>.<c>default</c> if not found.</returns>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        /// <exception cref="NotSupportedException">there are more than one service of the same type in this <see cref="ServiceRegistry"/>.<br/><b>Overload Details</b><br/>See <see cref="TryGetService{T}(out T)"/>.</exception>
        public T GetService<T>() where T : IService
        {
            IService service = GetService(typeof (T));
            // The cast cannot fail for a non-null result because the lookup matched on
            // assignability to T; a null result casts to null.
            return (T)service;
        }

        /// <summary>Retrieves a <see cref="IService"/> of a given <typeparamref name="T"/> or more narrowly defined service within the <see cref="ServiceRegistry"/>.</summary>
        ///<remarks>This method will not traverse the parent <see cref="ServiceRegistry"/> chain to find the service, but will cross the boundary into the global <see cref="ServiceRegistry"/></remarks>
        ///<typeparam name="T">The type of the service to retrieve</typeparam>
        ///<param name="service">The sought after service. If the service is not found, <typeparamref name="T"/>.<c>default</c>.</param>
        ///<returns>Indicates whether the desired service was found or not.</returns>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public bool TryGetService<T>(out T service) where T : IService
        {
            IService unTypedService;
            if (TryGetService(typeof(T), out unTypedService))
            {
                // Safe cast for the same reason as in GetService<T>.
                service = (T)unTypedService;
                return true;
            }
            service = default(T);
            return false;
        }

        /// <summary>Retrieves a <see cref="IService"/> based on the class name of a specific rather than one registered with the registry
        /// </summary>
        /// <remarks>This method will not traverse the parent <see cref="ServiceRegistry"/> chain to find the service, but will cross the boundary into the global <see cref="ServiceRegistry"/></remarks>
        /// <param name="fullyQualifiedClassName">The fully qualified class name for the desired service.</param>
        /// <returns>The requested service, or null if it is not available.</returns>
        /// <exception cref="ArgumentException"><b>fullyQualifiedClassName</b> cannot be <c>null</c> or empty.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        /// <exception cref="NotSupportedException">there are more than one service of the same type in this <see cref="ServiceRegistry"/>.<br/><b>Overload Details</b><br/>See <see cref="TryGetService(string,out IService)"/>.</exception>
        [CanBeNull]
        public IService GetService([NotNull] string fullyQualifiedClassName)
        {
            if (string.IsNullOrEmpty(fullyQualifiedClassName)) throw new ArgumentException("fullyQualifiedClassName must not be null or empty");
            // An unresolvable name makes Type.GetType return null, and the Type overload then
            // throws ArgumentNullException.
            return GetService(Type.GetType(fullyQualifiedClassName));
        }

        /// <summary>Retrieves a <see cref="IService"/> based on the class name of a specific rather than one registered with the registry
        /// </summary>
        /// <remarks>This method will not traverse the parent <see cref="ServiceRegistry"/> chain to find the service, but will cross the boundary into the global <see cref="ServiceRegistry"/></remarks>
        /// <param name="fullyQualifiedClassName">The fully qualified class name for the desired service.</param>
        /// <param name="service">The sought after service. If the service is not found, <c>null</c>.</param>
        /// <returns>Indicates whether the desired service was found or not.</returns>
        /// <exception cref="ArgumentException"><b>fullyQualifiedClassName</b> cannot be <c>null</c> or empty.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        public bool TryGetService([NotNull] string fullyQualifiedClassName, [CanBeNull]out IService service)
        {
            service = GetService(fullyQualifiedClassName);
            if(service == null)
                return false;
            return true;
        }

        /// <summary>Retrieves a <see cref="IService"/> of a specific <paramref name="serviceType"/> that is compatible with <paramref name="callingService"/> within the <see cref="ServiceRegistry"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If a service is not found, then <c>null</c> is returned.
        /// </summary>
        /// <param name="callingService">The service instance seeking the compatible service.</param>
        /// <param name="serviceType">The type of the service to retrieve</param>
        /// <returns>The service of the given type, or <c>null</c> if not found.</returns>
        /// <exception cref="ArgumentNullException"><b>callingService</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        /// <exception cref="NotSupportedException">there are more than one service of the same type in this <see cref="ServiceRegistry"/>.<br/><b>Overload Details</b><br/>See <see cref="TryGetCompatibleService(IService,Type,out IService)"/>.</exception>
        [CanBeNull]
        public IService GetCompatibleService([NotNull] IService callingService, [NotNull] Type serviceType)
        {
            //Validate argument somewhat
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            // Type.ToString gives the full name including namespace, which is the same form the
            // string overload compares against.
            return GetCompatibleService(callingService, serviceType.ToString());
        }

        /// <summary>Retrieves a <see cref="IService"/> of the given type within the <see cref="ServiceRegistry"/> that is compatible with <paramref name="callingService"/>.</summary>
        /// <param name="callingService">The service which is calling this method and is trying to find a service of type <paramref name="serviceType"/></param>
        /// <param name="serviceType">The type of the service to retrieve</param>
        /// <param name="service">The sought after service. If the service is not found, <c>null</c>.</param>
        /// <returns>Indicates whether the desired service was found or not.</returns>
        /// <exception cref="ArgumentNullException"><b>callingService</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [CanBeNull]
        public bool TryGetCompatibleService([NotNull] IService callingService, [NotNull] Type serviceType, [CanBeNull]out IService service)
        {
            service = GetCompatibleService(callingService, serviceType);
            if (service == null)
                return false;
            return true;
        }

        /// <summary>Retrieves a <see cref="IService"/> from class name within the <see cref="ServiceRegistry"/> that is compatible with <paramref name="callingService"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If a compatible service is not found, then <c>null</c> is returned.
        /// </summary>
        /// <param name="callingService">The service which is calling this method and is trying to find a service of type <paramref name="fullyQualifiedClassName"/></param>
        /// <param name="fullyQualifiedClassName">The fully qualified class name for the desired service.</param>
        /// <returns>The service of the given type, or <c>null</c> if not found.</returns>
        /// <exception cref="ArgumentNullException"><b>callingService</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        /// <exception cref="NotSupportedException">there are more than one service of the same class in this <see cref="ServiceRegistry"/>.<br/><b>Overload Details</b><br/>See <see cref="TryGetCompatibleService(IService,string,out IService)"/>.</exception>
        [CanBeNull]
        public IService GetCompatibleService([NotNull] IService callingService, [NotNull] string fullyQualifiedClassName)
        {
            //Validate arguments
            if (callingService == null) throw new ArgumentNullException("callingService");
            // The callingService check comes first, so a null caller is reported even when
            // serviceType is valid.
            if (string.IsNullOrEmpty(fullyQualifiedClassName)) throw new ArgumentException("fullyQualifiedClassName must not be null or empty");
            // Snapshot of the field, as in RegisterService.
            var localServices = services;
            //Check if the object is already disposed, since we are using localService, we have one last chance here
            if (localServices == null)
                throw new ObjectDisposedException("ServiceRegistry");
            IService service = null;
            lock (localServices)
            {
                foreach (ServiceDisposeContext serviceContext in localServices)
                {
                    IService localService = serviceContext.Service;
                    // Unlike GetService, this needs an exact class-name match under ordinal
                    // comparison, so derived types and interfaces never match; IsCompatible is
                    // asked only after the name matches.
                    if (string.Equals(fullyQualifiedClassName, localService.GetType().ToString(), StringComparison.Ordinal) && callingService.IsCompatible(localService))
                    {
                        // Two compatible services of the same class are ambiguous and throw.
                        if (service != null)
                            throw new NotSupportedException(Properties.Resources.msgServiceGetServiceConcurrentError);
                        service = localService;
                    }
                }
            }
            //Fallback on the global service registry unless this already is the global registry
            if (service == null && !IsGlobalInstance)
                return globalServices.GetCompatibleService(callingService, fullyQualifiedClassName);
            // The global fallback repeats the compatibility check against the same caller.
            return service;
        }

        /// <summary>Retrieves a <see cref="IService"/> from class name within the <see cref="ServiceRegistry"/> that is compatible with <paramref name="callingService"/>.</summary>
        /// <param name="callingService">The service seeking the compatible service.</param>
        /// <param name="fullyQualifiedClassName">The fully qualified class name for the desired service.</param>
        /// <param name="service">The sought after service. If the service is not found, <c>null</c>.</param>
        /// <returns>Indicates whether the desired service was found or not.</returns>
        /// <exception cref="ArgumentNullException"><b>callingService</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [CanBeNull]
        public bool TryGetCompatibleService([NotNull] IService callingService, [NotNull] string fullyQualifiedClassName, [CanBeNull]out IService service)
        {
            service = GetCompatibleService(callingService, fullyQualifiedClassName);
            if (service == null)
                return false;
            return true;
        }  
        #endregion

        #region GetServices

        /// <summary>Retrieves all registered <see cref="IService"/> of a given type within the <see cref="ServiceRegistry"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If none is not found, then an empty collection is returned.
        /// </summary>
        /// <param name="serviceType">The type of the service to retrieve.</param>
        /// <returns>A collection of all <see cref="IService"/>s registered within this <see cref="ServiceRegistry"/>. See Also context</returns>
        /// <exception cref="ArgumentNullException"><b>serviceType</b> cannot be <c>null</c>.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [NotNull]
        public ICollection<IService> GetServices([NotNull] Type serviceType)
        {
            //Validate arguments
            if (serviceType == null) throw new ArgumentNullException("serviceType");
            // Snapshot of the field, as in RegisterService.
            var localServices = this.services;
            //Check if the object is already disposed, since we are using localService, we have one last chance here
            if (localServices == null)
                throw new ObjectDisposedException("ServiceRegistry");
            // The local list shadows the field name; it is a new list the caller may change
            // without touching the registry.
            var services = new List<IService>();
            lock (localServices)
            {
                foreach(var serviceContext in localServices)
                {
                    IService service = serviceContext.Service;
                    if(serviceType.IsAssignableFrom(service.GetType()))
                    {
                        // Unlike GetService, several matches are not an error; every match is
                        // collected.
                        services.Add(service);
                    }
                }
            }
            //Fallback on the global service registry unless this already is the global registry
            if (!IsGlobalInstance)
            {
                // Global matches are always appended after local ones, not only when none was
                // found locally; a service registered in both registries appears twice.
                foreach (IService service in globalServices.GetServices(serviceType))
                    services.Add(service);
            }
            return services;
        }

        /// <summary>Retrieves all registered <see cref="IService"/> of a given <typeparamref name="T"/> within the <see cref="ServiceRegistry"/> (including the global <see cref="ServiceRegistry"/> if the local registry is not the global <see cref="ServiceRegistry"/>).<br/>
        /// If none is not found, then an empty collection is returned.
        /// </summary>
        /// <typeparam name="T">The type of the service to retrieve.</typeparam>
        /// <returns>A collection of all <see cref="IService"/>s registered within this <see cref="ServiceRegistry"/>. See Also context</returns>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [NotNull]
        public ICollection<T> GetServices<T>() where T : IService
        {
            // Every element is assignable to T because of the assignability filter, so the cast
            // cannot fail.
            return Enumerable.Cast<T>(GetServices(typeof (T))).ToList();
        }

        /// <summary>Retrieves all registered <see cref="IService"/> whose class name equals <paramref name="fullyQualifiedClassName"/>.
        /// </summary>
        ///<remarks>This method will not traverse the parent <see cref="ServiceRegistry"/> chain to find the service, but will cross the boundary into the global <see cref="ServiceRegistry"/></remarks>
        /// <param name="fullyQualifiedClassName">The fully qualified class name for the desired service.</param>
        /// <exception cref="ArgumentException"><b>fullyQualifiedClassName</b> cannot be <c>null</c> or empty.</exception>
        /// <exception cref="ObjectDisposedException"><b>this</b> instance was disposed.</exception>
        [NotNull]
        public ICollection<IService> GetServices([NotNull] string fullyQualifiedClassName)
        {
            // The name is compared to registered types directly and never resolved with
            // Type.GetType, so unlike GetService(string) an unknown name just gives an empty
            // result.
            if (string.IsNullOrEmpty(fullyQualifiedClassName)) throw new ArgumentException("fullyQualifiedClassName must not be null or empty");
            // Snapshot of the field, as in RegisterService.
            var localServices = this.services;
            //Check if the object is already disposed, since we are using localService, we have one last chance here
            if (localServices == null)
                throw new ObjectDisposedException("ServiceRegistry");
            var services = new List<IService>();
            lock (localServices)
            {
                foreach(var serviceContext in localServices)
                {
                    IService service = serviceContext.Service;
                    // Exact, ordinal class-name match; subclasses of the named class are not
                    // included.
                    if(string.Equals(fullyQualifiedClassName, service.GetType().ToString(), StringComparison.Ordinal))
                    {
                        services.Add(service);
                    }
                }
            }
            //Fallback on the global service registry unless this already is the global registry
            if (!IsGlobalInstance)
            {
                // Global matches are appended after local ones, as in the Type overload.
                foreach (IService service in globalServices.GetServices(fullyQualifiedClassName))
                    services.Add(service);
            }
            return services;
        }
        #endregion
        #endregion


        #region IDisposable

        /// <summary>Returns whether or not the current instance of this <see cref="ServiceRegistry"/> is disposed.</summary>
        /// <returns><c>true</c> if disposed and now unusable.</returns>
        public bool IsDisposed
        {
            get
            {
                // Becomes true as soon as Dispose begins, before the services have been disposed.
                return (services == null);
            }
        }

        /// <summary>
        /// Disposes all services implementing <see cref="IDisposable"/> interface with value <see cref="ServiceDisposeContext.AutoDispose"/> equal to <c>true</c>.
        /// </summary>
        /// <seealso cref="RegisterService(IService)"/>
        /// <seealso cref="RegisterService(IService,bool,bool)"/>
        public void Dispose()
        {
            Dispose(true);
        }


        /// <summary>Implements the <see cref="IDisposable.Dispose"/> pattern by disposing all <see cref="ServiceDisposeContext"/> objects and clearing the <see cref="IService"/> collection.</summary>
        /// <remarks><para>
        /// Implementation of <a href="http://en.wikipedia.org/wiki/Dispose_pattern">Dispose Pattern</a>.
        /// </para></remarks>
        /// <param name="disposing">Value passed from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Double-checked: a second or concurrent Dispose either sees null here or finds the
            // field already null once it holds the lock, so the services are disposed only once.
            ITbSet<ServiceDisposeContext> localServices = services;
            if (localServices != null)
            {
                lock (localServices)
                {
                    //Check services again: if it is not-null, then no other Dispose() got in before the locking, dispose yourself
                    if (services != null)
                    {
                        // The field is nulled before the services are disposed, so a service that
                        // calls back into this registry while it is being disposed gets
                        // ObjectDisposedException instead of a half-torn registry.
                        services = null;
                        // Disposes every auto-dispose service and clears the set that the local
                        // still refers to.
                        DeregisterIServiceInternal(localServices, null);
                    }
                }
            }
        }
        #endregion


        #region Static Properties
        /// <summary>A reference to the <see cref="ServiceRegistry"/> currently in use. (Usually the <see cref="Application.ServiceRegistry">primary registry</see>)</summary>
        [CanBeNull]
        public static ServiceRegistry Active
        {
            get
            {
                // Looked up only in the global registry; if more than one IRegistryService is
                // registered there this throws NotSupportedException.
                IRegistryService registryService = globalServices.GetService<IRegistryService>();
                if (registryService == null)
                    return null;
                return registryService.Active;
            }
        }
        /// <summary>Retrieves the active <see cref="ServiceRegistry"/>.</summary>
        /// <param name="serviceRegistry">The returned value.</param>
        /// <returns><c>false</c> if there is no active <see cref="ServiceRegistry"/>, otherwise <c>true</c>.</returns>
        public static bool TryGetActive([CanBeNull]out ServiceRegistry serviceRegistry)
        {
            serviceRegistry = Active;
            if (serviceRegistry == null)
                return false;
            return true;
        }

        /// <summary>A reference to the globally instantiated <see cref="ServiceRegistry"/>.</summary>
        [NotNull]
        public static ServiceRegistry GlobalServices
        {
            get { return globalServices; }
        }
        #endregion


        #region Properties
        /// <summary>Flags whether or not this instance of <see cref="ServiceRegistry"/> was the <see cref="GlobalServices"/> singleton.</summary>
        /// <returns>Returns <c>true</c> if the <see cref="ServiceRegistry"/> instance is the global <see cref="ServiceRegistry"/>, else <c>false</c> for any other <see cref="ServiceRegistry"/> instance.</returns>
        public bool IsGlobalInstance
        {
            // Reference comparison, so only the static instance counts; it also stops the global
            // fallback from recursing into itself.
            get { return ReferenceEquals(this, globalServices); }
        }
        #endregion


        
        #region Deprecated Methods
        ///<summary>Deprecated.</summary>
        [NotNull]
        [Obsolete("The ServiceRegistry is no longer a singleton; use either Application.ServiceRegistry or GlobalServices.", true)]
        public static ServiceRegistry GetInstance()
        {
            // Both deprecated members are marked obsolete as errors, so any remaining caller fails
            // to compile.
            return GlobalServices;
        }

        ///<summary>Deprecated.</summary>
        [NotNull]
        [Obsolete("The ServiceRegistry is no longer a singleton; use either Application.ServiceRegistry or GlobalServices.", true)]
        public static ServiceRegistry Instance
        {
            get { return GlobalServices; }
        }
        #endregion


        #region Inner Types
        /// <summary>
        /// Enumeration of status codes that may occur as a result of registering/deregistering a service.
        /// </summary>
        public enum RegisterStatus
        {
            /// <summary>The specified <see cref="IService"/> has been registered with this <see cref="ServiceRegistry"/>.</summary>
            RegisteredSuccessfully = 0,

            ///<summary>The specified <see cref="IService"/> class was previously registered with this <see cref="ServiceRegistry"/>.</summary>
            WasAlreadyRegistered = 1,            
            
            ///<summary>The specified <see cref="IService"/> has been deregistered from this <see cref="ServiceRegistry"/>.</summary>
            DeregisteredSuccessfully = 2,

            ///<summary>Failure to de-register the <see cref="IService"/>.</summary>
            DeregisteringFailed = 3,

            ///<summary>The specified <see cref="IService"/> class was not previously registered with this <see cref="ServiceRegistry"/>.</summary>
            WasNotRegistered    = 4
        }
        #endregion
    }
}//namespace
