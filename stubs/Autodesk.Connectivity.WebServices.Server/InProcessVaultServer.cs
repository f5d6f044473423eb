// Stands in for the document server and the transport to its web services. The server itself
// cannot be had: this one runs in the calling process and answers the service calls the clients
// make through their own classes (WebServiceManager, the XxxService classes and their proxies).
// It holds a job queue in memory and its server name; any other call is refused as not served.
// Its address is the host name the caller's credentials give; nothing is ever sent over a network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Security.Cryptography.X509Certificates;
using Autodesk.Connectivity.WebServices;

namespace Autodesk.Connectivity.WebServices.Server
{
    /// <summary>A fault the server answers a call with.</summary>
    [Serializable]
    public sealed class ServerFaultException : Exception
    {
        public ServerFaultException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        private ServerFaultException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }

        public int ErrorCode { get; private set; }
    }

    public sealed class InProcessVaultServer : IVaultServices, IVaultWebServiceCreator
    {
        /// <summary>The fault code for a job id the queue does not hold.</summary>
        public const int JobNotFound = 1;

        private readonly string m_serverName;
        /// <summary>
        /// The job queue lives only in the memory of this server object, so a new server starts
        /// with an empty queue and job ids from 1.
        /// </summary>
        private readonly JobQueue m_jobs = new JobQueue();

        public InProcessVaultServer(string serverName)
        {
            m_serverName = serverName;
        }

        public IVaultWebServiceCreator VaultWebServiceCreator { get { return this; } }
        public int MaxMessageLengthInBytes { get { return int.MaxValue; } }
        public int MtomMaxMimeParts { get { return 1; } }

        public string GetServerNamespace()
        {
            return "http://AutodeskDM/Services";
        }

        public VaultServiceErrorException ConvertToVaultServiceErrorException(Exception ex)
        {
            var fault = ex as ServerFaultException;
            return fault == null ? null : VaultServiceErrorException.CreateLegacyCustomVaultServiceErrorException(fault.ErrorCode);
        }

        public VaultServiceCommunicationException ConvertToVaultServiceCommunicationException(Exception ex)
        {
            // Always null: no call here goes over a network, so there is never a communication
            // fault to convert.
            return null;
        }

        private T Connect<T>(VaultWebServiceCreationSettings settings, string serviceName, object service)
        {
            // Unlike a real web service client, the proxy returned sends nothing over a network:
            // the URL is just the settings' host URL joined to the service name, kept for get_Url
            // and error text, and each service call runs on the given object in this process.
            return (T)new Transport(typeof(T), settings.HostUrl + "/" + serviceName, service).GetTransparentProxy();
        }

        public IInformationServiceWebServiceInternal CreateInformationService(VaultWebServiceCreationSettings settings) { return Connect<IInformationServiceWebServiceInternal>(settings, "InformationService", new Information(m_serverName)); }
        public IJobServiceWebServiceInternal CreateJobService(VaultWebServiceCreationSettings settings) { return Connect<IJobServiceWebServiceInternal>(settings, "JobService", m_jobs); }
        /// <summary>
        /// Each service created with a null object, as here and in the lines below, answers only
        /// the connection members the transport keeps itself; any other call fails with
        /// NotSupportedException instead of being served.
        /// </summary>
        public IDocumentServiceExtensionsWebServiceInternal CreateDocumentExService(VaultWebServiceCreationSettings settings) { return Connect<IDocumentServiceExtensionsWebServiceInternal>(settings, "DocumentServiceExtensions", null); }
        public IAdminServiceWebServiceInternal CreateAdminService(VaultWebServiceCreationSettings settings) { return Connect<IAdminServiceWebServiceInternal>(settings, "AdminService", null); }
        public IAuthServiceWebServiceInternal CreateAuthService(VaultWebServiceCreationSettings settings) { return Connect<IAuthServiceWebServiceInternal>(settings, "AuthService", null); }
        public IAutodeskAuthServiceWebServiceInternal CreateAutodeskAuthService(VaultWebServiceCreationSettings settings) { return Connect<IAutodeskAuthServiceWebServiceInternal>(settings, "AutodeskAuthService", null); }
        public IAnalyticsServiceWebServiceInternal CreateAnalyticsService(VaultWebServiceCreationSettings settings) { return Connect<IAnalyticsServiceWebServiceInternal>(settings, "AnalyticsService", null); }
        public IBehaviorServiceWebServiceInternal CreateBehaviorService(VaultWebServiceCreationSettings settings) { return Connect<IBehaviorServiceWebServiceInternal>(settings, "BehaviorService", null); }
        public ICategoryServiceWebServiceInternal CreateCategoryService(VaultWebServiceCreationSettings settings) { return Connect<ICategoryServiceWebServiceInternal>(settings, "CategoryService", null); }
        public IChangeOrderServiceWebServiceInternal CreateChangeOrderService(VaultWebServiceCreationSettings settings) { return Connect<IChangeOrderServiceWebServiceInternal>(settings, "ChangeOrderService", null); }
        public IContentServiceWebServiceInternal CreateContentService(VaultWebServiceCreationSettings settings) { return Connect<IContentServiceWebServiceInternal>(settings, "ContentService", null); }
        public ICustomEntityServiceWebServiceInternal CreateCustomEntityService(VaultWebServiceCreationSettings settings) { return Connect<ICustomEntityServiceWebServiceInternal>(settings, "CustomEntityService", null); }
        public IDocumentServiceWebServiceInternal CreateDocumentService(VaultWebServiceCreationSettings settings) { return Connect<IDocumentServiceWebServiceInternal>(settings, "DocumentService", null); }
        public IExternalSyncServiceWebServiceInternal CreateExternalSyncService(VaultWebServiceCreationSettings settings) { return Connect<IExternalSyncServiceWebServiceInternal>(settings, "ExternalSyncService", null); }
        public IFilestoreServiceWebServiceInternal CreateFilestoreService(VaultWebServiceCreationSettings settings) { return Connect<IFilestoreServiceWebServiceInternal>(settings, "FilestoreService", null); }
        public IFilestoreVaultServiceWebServiceInternal CreateFilestoreVaultService(VaultWebServiceCreationSettings settings) { return Connect<IFilestoreVaultServiceWebServiceInternal>(settings, "FilestoreVaultService", null); }
        public IForumServiceWebServiceInternal CreateForumService(VaultWebServiceCreationSettings settings) { return Connect<IForumServiceWebServiceInternal>(settings, "ForumService", null); }
        public IIdentificationServiceWebServiceInternal CreateIdentificationService(VaultWebServiceCreationSettings settings) { return Connect<IIdentificationServiceWebServiceInternal>(settings, "IdentificationService", null); }
        public IItemServiceWebServiceInternal CreateItemService(VaultWebServiceCreationSettings settings) { return Connect<IItemServiceWebServiceInternal>(settings, "ItemService", null); }
        public IKnowledgeLibraryServiceWebServiceInternal CreateKnowledgeLibraryService(VaultWebServiceCreationSettings settings) { return Connect<IKnowledgeLibraryServiceWebServiceInternal>(settings, "KnowledgeLibraryService", null); }
        public IKnowledgeVaultServiceWebServiceInternal CreateKnowledgeVaultService(VaultWebServiceCreationSettings settings) { return Connect<IKnowledgeVaultServiceWebServiceInternal>(settings, "KnowledgeVaultService", null); }
        public ILifeCycleServiceWebServiceInternal CreateLifeCycleService(VaultWebServiceCreationSettings settings) { return Connect<ILifeCycleServiceWebServiceInternal>(settings, "LifeCycleService", null); }
        public INumberingServiceWebServiceInternal CreateNumberingService(VaultWebServiceCreationSettings settings) { return Connect<INumberingServiceWebServiceInternal>(settings, "NumberingService", null); }
        public IPackageServiceWebServiceInternal CreatePackageService(VaultWebServiceCreationSettings settings) { return Connect<IPackageServiceWebServiceInternal>(settings, "PackageService", null); }
        public IPropertyServiceWebServiceInternal CreatePropertyService(VaultWebServiceCreationSettings settings) { return Connect<IPropertyServiceWebServiceInternal>(settings, "PropertyService", null); }
        public IReplicationServiceWebServiceInternal CreateReplicationService(VaultWebServiceCreationSettings settings) { return Connect<IReplicationServiceWebServiceInternal>(settings, "ReplicationService", null); }
        public IRevisionServiceWebServiceInternal CreateRevisionService(VaultWebServiceCreationSettings settings) { return Connect<IRevisionServiceWebServiceInternal>(settings, "RevisionService", null); }
        public ISecurityServiceWebServiceInternal CreateSecurityService(VaultWebServiceCreationSettings settings) { return Connect<ISecurityServiceWebServiceInternal>(settings, "SecurityService", null); }
        public ISharePointServiceWebServiceInternal CreateSharePointService(VaultWebServiceCreationSettings settings) { return Connect<ISharePointServiceWebServiceInternal>(settings, "SharePointService", null); }
        public IWinAuthServiceWebServiceInternal CreateWinAuthService(VaultWebServiceCreationSettings settings) { return Connect<IWinAuthServiceWebServiceInternal>(settings, "WinAuthService", null); }

        /// <summary>The server's information service: its name.</summary>
        private sealed class Information
        {
            private readonly string m_name;

            public Information(string name)
            {
                m_name = name;
            }

            public string GetServerName()
            {
                return m_name;
            }
        }

        /// <summary>
        /// The server's job queue: jobs wait as Ready, a client reserves the one of highest
        /// priority of the types it handles (the oldest first), and reports it done or failed.
        /// </summary>
        private sealed class JobQueue
        {
            private readonly List<Job> m_jobs = new List<Job>();
            private readonly Dictionary<long, string> m_reservedBy = new Dictionary<long, string>();
            private long m_nextId = 1;

            public Job AddJob(string type, string desc, JobParam[] paramArray, int priority)
            {
                var job = new Job { Id = m_nextId++, Typ = type, Descr = desc, ParamArray = paramArray, Priority = priority, StatusCode = JobStatus.Ready };
                m_jobs.Add(job);
                return job;
            }

            public Job ReserveNextJob(string[] jobTypes, string clientName)
            {
                Job job = m_jobs.Where(j => j.StatusCode == JobStatus.Ready && jobTypes.Contains(j.Typ, StringComparer.OrdinalIgnoreCase))
                                .OrderBy(j => j.Priority).ThenBy(j => j.Id).FirstOrDefault();
                if (job != null)
                {
                    job.StatusCode = JobStatus.Running;
                    m_reservedBy[job.Id] = clientName;
                }
                return job;
            }

            public void UpdateJobSuccess(long id)
            {
                Running(id).StatusCode = JobStatus.Success;
            }

            public void UpdateJobFailure(long id, string statusMsg, bool allowRetry)
            {
                Job job = Running(id);
                job.StatusMsg = statusMsg;
                job.StatusCode = allowRetry ? JobStatus.Ready : JobStatus.Failure;
            }

            private Job Running(long id)
            {
                Job job = m_jobs.FirstOrDefault(j => j.Id == id && j.StatusCode == JobStatus.Running);
                if (job == null)
                    throw new ServerFaultException(JobNotFound, "No reserved job " + id);
                return job;
            }
        }

        /// <summary>
        /// One client's connection to a service: keeps the client's settings and hands each
        /// service call to the server's method of the same name and parameters.
        /// </summary>
        private sealed class Transport : RealProxy
        {
            private readonly string m_url;
            private readonly object m_service;
            private Func<Session> m_getSession;
            private int m_timeout;
            private bool m_ignoreReplicationLag;
            private string m_queryString;
            private string m_redirectedTo;
            private bool m_disposed;

            public Transport(Type serviceInterface, string url, object service)
                : base(serviceInterface)
            {
                m_url = url;
                m_service = service;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                try
                {
                    return new ReturnMessage(Dispatch((MethodInfo)call.MethodBase, call.Args), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    return new ReturnMessage(ex.InnerException, call);
                }
                catch (Exception ex)
                {
                    return new ReturnMessage(ex, call);
                }
            }

            private object Dispatch(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "Initialize": m_getSession = (Func<Session>)args[0]; return null;
                    case "get_Session": return m_getSession == null ? null : m_getSession();
                    case "get_Url": return m_url;
                    case "get_Timeout": return m_timeout;
                    case "set_Timeout": m_timeout = (int)args[0]; return null;
                    case "get_IgnoreReplicationLag": return m_ignoreReplicationLag;
                    case "set_IgnoreReplicationLag": m_ignoreReplicationLag = (bool)args[0]; return null;
                    case "get_QueryString": return m_queryString;
                    case "set_QueryString": m_queryString = (string)args[0]; return null;
                    case "get_RedirectedTo": return m_redirectedTo;
                    case "set_RedirectedTo": m_redirectedTo = (string)args[0]; return null;
                    // No client certificate is ever given by this transport.
                    case "get_ClientCertificate": return (X509Certificate2)null;
                    case "Dispose": m_disposed = true; return null;
                }
                if (m_disposed)
                    throw new ObjectDisposedException(m_url);
                Type[] parameterTypes = method.GetParameters().Select(p => p.ParameterType).ToArray();
                MethodInfo served = m_service == null ? null : m_service.GetType().GetMethod(method.Name, parameterTypes);
                if (served == null)
                    throw new NotSupportedException(m_url + " does not serve " + method.Name);
                return served.Invoke(m_service, args);
            }
        }
    }
}
