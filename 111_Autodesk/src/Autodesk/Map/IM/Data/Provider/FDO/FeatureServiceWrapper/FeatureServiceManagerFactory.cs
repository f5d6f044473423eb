/*
 * Keeps one process-wide manager that registers feature services and picks the one with the
 * highest priority as current. The Mg services, new resource ids and RequireCurrent all go through
 * that choice and fail when nothing is registered. It also holds the FDO connections opened for
 * feature sources, keyed by resource id, and answers provider capability questions from a
 * short-lived, unopened connection of the named provider. The registration list and the connection
 * map are each guarded by a lock on themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using OSGeo.FDO.ClientServices;
using OSGeo.FDO.Connections;
using OSGeo.MisaLor;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// The one feature service manager of the process. Feature services register themselves when
    /// their plug-in starts; the one of highest priority is current (of equal priorities, the one
    /// registered first). Feature-source connections are FDO connections opened for a resource
    /// id; the provider questions are answered from a connection of that provider.
    /// </summary>
    public class FeatureServiceManagerFactory : IFeatureServiceManager
    {
        /// <summary>
        /// Created once when the type initialises; Instance hands out this same object to every
        /// caller.
        /// </summary>
        private static readonly FeatureServiceManagerFactory instance = new FeatureServiceManagerFactory();

        /// <summary>
        /// Kept in registration order, which is what lets the earlier of two equal priorities win
        /// in Current.
        /// </summary>
        private readonly List<Registration> registrations = new List<Registration>();
        /// <summary>
        /// Keyed by the resource id's string form, so two identifier objects for the same id share
        /// one entry.
        /// </summary>
        private readonly Dictionary<string, IConnection> connections = new Dictionary<string, IConnection>();

        private class Registration
        {
            internal IFeatureService Service;
            internal FeatureServiceType Type;
            internal int Priority;
        }

        public static FeatureServiceManagerFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Duplicate services are not detected: registering the same service twice adds two
        /// entries.
        /// </summary>
        public void RegisterFeatureService(IFeatureService service, FeatureServiceType type, int priority)
        {
            if (service == null)
                throw new ArgumentNullException("service");
            lock (registrations)
            {
                registrations.Add(new Registration { Service = service, Type = type, Priority = priority });
            }
        }

        private Registration Current
        {
            get
            {
                // The feature services register themselves when their plug-ins are loaded.
                Autodesk.Map.IM.TbpReader.PlugInSupport.EnsurePlugInsLoaded(Autodesk.Map.IM.TbpReader.PlugInType.FeatureServicePlugin);
                lock (registrations)
                {
                    Registration current = null;
                    foreach (Registration registration in registrations)
                    {
                        // The strict > keeps the first of equal priorities. For priorities 5, 10,
                        // 10, the first 10 is chosen. With no registrations the result is null.
                        if (current == null || registration.Priority > current.Priority)
                            current = registration;
                    }
                    return current;
                }
            }
        }

        public FeatureServiceType CurrentFeatureServiceType
        {
            get
            {
                Registration current = Current;
                // With no service registered this yields Unknown instead of throwing, unlike
                // FeatureService and ResourceService.
                return current == null ? FeatureServiceType.Unknown : current.Type;
            }
        }

        public IFeatureService CurrentFeatureService
        {
            get
            {
                Registration current = Current;
                return current == null ? null : current.Service;
            }
        }

        public MgFeatureService FeatureService
        {
            get { return RequireCurrent().FeatureService; }
        }

        public MgResourceService ResourceService
        {
            get { return RequireCurrent().ResourceService; }
        }

        private IFeatureService RequireCurrent()
        {
            IFeatureService service = CurrentFeatureService;
            if (service == null)
                throw new InvalidOperationException("No feature service is registered.");
            return service;
        }

        /// <summary>
        /// A new feature source id under the current service's prefix.
        /// </summary>
        public MgResourceIdentifier GetUniqueIdentifier()
        {
            // The id is the current service's prefix, then a fresh GUID written as 32 hex digits
            // without hyphens, then ".FeatureSource". Throws when no service is registered.
            return new MgResourceIdentifier(RequireCurrent().FeatureResourceIdPrefix + Guid.NewGuid().ToString("N") + ".FeatureSource");
        }

        /// <summary>
        /// Opens an FDO connection of the provider with the name=value parameters and keeps it
        /// under the resource id; false when it does not open.
        /// </summary>
        public bool OpenFeatureSourceConnection(MgResourceIdentifier resourceId, string providerName, ArrayList nameValuePairs)
        {
            IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(providerName);
            StringBuilder connectionString = new StringBuilder();
            if (nameValuePairs != null)
            {
                // Each item is appended through its ToString and joined with ';'. For example,
                // "File=a.sdf" and "ReadOnly=FALSE" become "File=a.sdf;ReadOnly=FALSE". A null
                // list gives an empty connection string.
                foreach (object pair in nameValuePairs)
                {
                    if (connectionString.Length > 0)
                        connectionString.Append(';');
                    connectionString.Append(pair);
                }
            }
            connection.ConnectionString = connectionString.ToString();
            // A connection that does not reach the open state is disposed, and false is returned.
            // Any connection already kept under this id stays as it was.
            if (connection.Open() != ConnectionState.ConnectionState_Open)
            {
                connection.Dispose();
                return false;
            }
            lock (connections)
            {
                // An earlier connection under the same id is closed and disposed before it is
                // replaced. The nested lock in that call does not block, because a monitor is
                // reentrant on the thread that holds it.
                CloseFeatureSourceConnection(resourceId);
                connections[resourceId.ToString()] = connection;
            }
            return true;
        }

        public void CloseFeatureSourceConnection(MgResourceIdentifier resourceId)
        {
            // An id with no kept connection is a no-op. Otherwise the entry is removed first, then
            // the connection is closed and disposed.
            lock (connections)
            {
                IConnection connection;
                if (connections.TryGetValue(resourceId.ToString(), out connection))
                {
                    connections.Remove(resourceId.ToString());
                    connection.Close();
                    connection.Dispose();
                }
            }
        }

        public bool SupportsParameters(string providerName)
        {
            // These four questions each create a connection of the provider without opening it,
            // read one capability and dispose it again. Nothing is cached, so each call pays for a
            // new connection.
            using (IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(providerName))
                return connection.CommandCapabilities.SupportsParameters();
        }

        public bool SupportTransaction(string providerName)
        {
            using (IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(providerName))
                return connection.ConnectionCapabilities.SupportsTransactions();
        }

        public int ThreadCapability(string providerName)
        {
            using (IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(providerName))
                return (int)connection.ConnectionCapabilities.ThreadCapability;
        }

        public bool SupportsSavePoint(string providerName)
        {
            using (IConnection connection = FeatureAccessManager.GetConnectionManager().CreateConnection(providerName))
                return connection.ConnectionCapabilities.SupportsSavePoint();
        }
    }
}
