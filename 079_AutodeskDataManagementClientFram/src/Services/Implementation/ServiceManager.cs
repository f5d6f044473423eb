/*
 * Stores service instances keyed by the pair of a requested service type and an optional key, and
 * guards the map by locking on it. Entries are added either as ready instances or as placeholders
 * that name a type to build. On the first request Get builds a placeholder's type with its public
 * parameterless constructor and stores the result, so later requests for the same type and key
 * return that same object. Lookups match on the type given as the generic argument, not on the
 * instance's runtime type, so a service added as an interface must be fetched as that interface.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.DataManagement.Client.Framework.Services.Implementation
{
	/// <summary>
	/// Implementation agnostic service multiton
	/// </summary>
    class ServiceManager : IServiceManager
    {
        /// <summary>
        /// Each key and its value are the same Service object. Lookups build a probe Service with a
        /// null instance, which still matches because equality ignores the instance.
        /// </summary>
        readonly Dictionary<Service, Service> m_serviceMap = new Dictionary<Service, Service>();


        #region IServiceManager<TKey> Members
        public void Add<TService>(TService serviceInstance) { Add<TService, Object>(serviceInstance, null); }

        public void Add<TService, TKey>(TService serviceInstance, TKey key)
        {
            var _service = new Service(typeof(TService), key, serviceInstance);
            // Adding again under the same type and key replaces the earlier entry.
            lock (m_serviceMap) { m_serviceMap[_service] = _service; }
        }


        public void DemandCreateAdd<TServiceType>()
        {
            DemandCreateAdd<TServiceType, TServiceType, object>(null);
        }


        public void DemandCreateAdd<TServiceType, TKey>(TKey key)
        {
            DemandCreateAdd<TServiceType, TServiceType, TKey>(key);
        }


        /// <summary>
        /// Note that TCreateAs must have a public empty constructor
        /// </summary>
        public void DemandCreateAdd<TServiceType, TCreateAs>()
        {
            DemandCreateAdd<TServiceType, TCreateAs, object>(null);
        }


        /// <summary>
        /// Note that TCreateAs must have a public empty constructor
        /// </summary>
        public void DemandCreateAdd<TServiceType, TCreateAs, TKey>(TKey key)
        {
            // Only the type is recorded here; nothing is constructed until Get or
            // GetRelatedServices asks for it.
            var createAsInstance = new DemandAddPlaceholder(typeof(TCreateAs));
            var service = new Service(typeof(TServiceType), key, createAsInstance);
            lock (m_serviceMap)
            {
                m_serviceMap[service] = service;
            }
        }


        public Boolean Contains<TServiceType>() { return Contains<TServiceType, Object>(null); }

        public Boolean Contains<TServiceType, TKey>(TKey key) 
        {
            var lookUp = new Service(typeof(TServiceType), key, null);
            lock (m_serviceMap)
            {
                return m_serviceMap.ContainsKey(lookUp);
            }
        }


        public TServiceType Get<TServiceType>() { return Get<TServiceType, Object>(default(Object)); }

        public TServiceType Get<TServiceType, TKey>(TKey key)
        {
            TServiceType instance;
            instance = default(TServiceType);
            var lookUp = new Service(typeof(TServiceType), key, null);
            lock (m_serviceMap)
            {
                if(!m_serviceMap.ContainsKey(lookUp))
                {
                    // A missing entry returns default(TServiceType), which is null for reference
                    // types, instead of throwing.
                    return instance;
                }
                var serv = m_serviceMap[lookUp];
                if (serv?.ServiceInstance != null)
                {
                    if (serv.ServiceInstance is DemandAddPlaceholder)
                    {
                        var createAsInstance = serv.ServiceInstance as DemandAddPlaceholder;

                        if (createAsInstance != null)
                        {
                            var createAsConstructor = createAsInstance.TypeToCreate.GetConstructor(Type.EmptyTypes);
                            try
                            {
                                instance = (TServiceType)createAsConstructor.Invoke(null);

                                // Replacing the placeholder with the built instance means the
                                // constructor runs once per entry. The dictionary keeps its
                                // existing key object, so the requested key still finds the entry.
                                m_serviceMap[lookUp] = new Service(typeof(TServiceType), instance);
                            }
                            catch (InvalidCastException)
                            {
                                // Only a failed cast is turned into an ArgumentException that
                                // names the type.
                                throw new ArgumentException("Can't instantiate type " + createAsInstance.TypeToCreate.Name);
                            }
                        }
                    }
                    else
                    {
                        instance = (TServiceType)serv.ServiceInstance;
                    }
                }
            }
            return instance;
        }

        public List<TServiceType> GetRelatedServices<TServiceType>()
        {
            var relatedServices = new List<TServiceType>();
            lock (m_serviceMap)
            {
                // Iterates over a copy because building a placeholder through Get writes to
                // m_serviceMap, which would invalidate a live enumerator. The nested lock in Get
                // is re-entered on the same thread.
                foreach (var kvp in new List<KeyValuePair<Service, Service>>(m_serviceMap))
                {
                    // Matches on the exact type only and collects every key registered for it,
                    // including the null key.
                    if (kvp.Key.Type.Equals(typeof(TServiceType)))
                    {
                        if (kvp.Value.ServiceInstance is DemandAddPlaceholder)
                        {
                            relatedServices.Add(Get<TServiceType, object>(kvp.Key.Key));
                        }
                        else
                        {
                            relatedServices.Add((TServiceType)kvp.Value.ServiceInstance);
                        }
                    }
                }
            }
            return relatedServices;
        }

        public void Remove<TService>() { Remove<TService, Object>(default(Object)); }

        public void Remove<TService, TKey>(TKey key)
        {
            var lookUp = new Service(typeof(TService), key, null);
            lock (m_serviceMap)
            {
                m_serviceMap.Remove(lookUp);
            }
        }
        #endregion

        private class Service
        {
            Type m_serviceType;
            object m_serviceInstance;
            object m_key;

            public Service(Type serviceType, object key, object serviceInstance)
            {
                m_serviceType = serviceType;
                m_key = key;
                m_serviceInstance = serviceInstance;
            }

            public Service(Type serviceType, object serviceInstance)
                : this(serviceType, null, serviceInstance) { }

            public Type Type { get { return m_serviceType; } }
            public object ServiceInstance { get { return m_serviceInstance; } }
            public object Key { get { return m_key; } }


            public override bool Equals(object obj)
            {
                var other = obj as Service;
                if (other == null) { return false; }

                var equals = m_serviceType.Equals(other.m_serviceType);
                // Keys match when they are the same reference, which includes both being null, or
                // when a non-null key's Equals accepts the other key.
                if (equals && m_key != other.m_key)
                {
                    equals = m_key != null && m_key.Equals(other.m_key);
                }
                return equals;
            }

            public override int GetHashCode()
            {
                // Shifting the type hash left 16 bits and adding the key hash gives equal type and
                // key pairs equal hashes; a null key adds nothing.
                int hash = m_serviceType.GetHashCode() << 16;
                if (m_key != null) { hash += m_key.GetHashCode(); }
                return hash;
            }
        }

        /// <summary>
        /// Marks an entry whose instance is still to be created from TypeToCreate.
        /// </summary>
        private class DemandAddPlaceholder
        {
            private Type typeToCreate;

            public DemandAddPlaceholder(Type typeToCreate)
            {
                this.typeToCreate = typeToCreate;
            }

            public Type TypeToCreate
            {
                get { return this.typeToCreate; }
            }
        }
    }
}
