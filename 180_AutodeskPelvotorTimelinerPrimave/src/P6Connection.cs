/*
 * Runs a session against a remote P6 web-service server. It logs in asynchronously through an
 * authentication service, then issues asynchronous reads of projects, task UDF types, UDF values,
 * activities and WBS for a project. The login creates one CookieContainer, and every service
 * binding shares it, so the session cookie from the login response goes with each later read. Each
 * Begin method builds its binding only when logged in and no read of that kind is pending, clears
 * the old result and error, and fires the request. The matching completion handler runs under
 * lock(this), stores the result or the error, then detaches, disposes and nulls the binding.
 * Callers poll the Has...Completed properties and CompletionException to learn the outcome.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using Primavera.Ws.P6.Project;
using Primavera.Ws.P6.Code;
using Primavera.Ws.P6.Authentication;
using Primavera.Ws.P6.Activity;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    public class P6Connection
    {
        private const string P6WS_SERVICES_AUTHENTICATION_SERVICE = "/p6ws/services/AuthenticationService";
        private const string P6WS_SERVICES_PROJECT_SERVICE = "/p6ws/services/ProjectService";
        private const string P6WS_SERVICES_ACTIVITY_SERVICE = "/p6ws/services/ActivityService";
        private const string P6WS_SERVICES_WBS_SERVICE = "/p6ws/services/WBSService";
        private const string P6WS_SERVICES_UDFTYPE_SERVICE = "/p6ws/services/UDFTypeService";
        private const string P6WS_SERVICES_UDFVALUE_SERVICE = "/p6ws/services/UDFValueService";

        private string m_server;
        private int m_port;
        private bool m_useSLL;
        private string m_username;
        private string m_password;
        /// <summary>
        /// Kept after login so that LogOut can send the same Login object back to the server.
        /// </summary>
        private Login m_login;
        private ProjectPortBinding m_projectBinding;
        private UDFTypePortBinding m_udfTypeBinding;
        private UDFValuePortBinding m_udfValueBinding;
        private ActivityPortBinding m_activityBinding;
        private WBSPortBinding m_wbsBinding;
        /// <summary>
        /// Created in BeginLogin and assigned to every binding, so all requests carry the same
        /// session cookies; Cleanup sets it to null.
        /// </summary>
        private CookieContainer m_cookieContainer;
        private AuthenticationService m_authService;
        /// <summary>
        /// Null until a login succeeds, and null again after a failure, a cancellation or Cleanup;
        /// IsLoggedIn also requires its Return flag to be true.
        /// </summary>
        private LoginResponse m_loginResponse = null;
        /// <summary>
        /// The result lists stay null until their read finishes without error, and the
        /// Has...RetrievalCompleted properties test exactly that.
        /// </summary>
        private List<Activity> m_retrievedActivities = null;
        private List<WBS> m_retrievedWBS = null;
        /// <summary>
        /// One slot shared by every operation, so it holds only the error of whichever completion
        /// handler ran last; each Begin method clears it before sending.
        /// </summary>
        private Exception m_completedException;
        /// <summary>
        /// Set to false just before each asynchronous call, and set back to true by every
        /// completion handler.
        /// </summary>
        private bool m_asyncCompleted = true;

        private List<Project> m_projects;
        private List<UDFType> m_udfTypes = null;
        private List<UDFValue> m_udfValues = null;

        /// <summary>
        /// Only stores the settings; no network traffic happens until BeginLogin is called.
        /// </summary>
        public P6Connection(string server, int port, bool useSLL, string username, string password)
        {
            m_server = server;
            m_port = port;
            m_useSLL = useSLL;
            m_username = username;
            m_password = password;
        }

        public void BeginLogin()
        {
            // Runs before the lock is taken: it ends any existing session and calls Cleanup, so
            // each login starts with a new service, new bindings and an empty cookie jar.
            this.LogOut();
            lock (this)
            {
                m_authService = new AuthenticationService();
                // ServicePointManager is process-wide, so this callback governs certificate checks
                // for every HTTPS request in the application domain, not just this connection.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                m_cookieContainer = new CookieContainer();
                m_authService.CookieContainer = m_cookieContainer;
                m_loginResponse = null;
                m_completedException = null;

                m_authService.Url =
                    (m_useSLL ? "https://" : "http://") +
                    m_server + ":" + m_port +
                    P6WS_SERVICES_AUTHENTICATION_SERVICE;

                m_login = new Login();
                m_login.UserName = m_username;
                m_login.Password = m_password;
                // The XML serializer leaves out value-type fields unless their ...Specified flag
                // is true, so each flag is set alongside its value.
                m_login.DatabaseInstanceId = 1;
                m_login.DatabaseInstanceIdSpecified = true;
                m_login.VerboseFaults = true;
                m_login.VerboseFaultsSpecified = true;

                // The handlers are attached to a service object created fresh on each login, so
                // repeated logins do not stack handlers.
                m_authService.LoginCompleted += new LoginCompletedEventHandler(OnLoginCompleted);
                m_authService.LogoutCompleted += new LogoutCompletedEventHandler(OnLogoutCompleted);

                // Returns at once; OnLoginCompleted later fills m_loginResponse or
                // m_completedException, which callers poll through HasLoginCompleted, IsLoggedIn
                // and CompletionException.
                m_authService.LoginAsync(m_login);
            }
        }

        /// <summary>
        /// Cancels only the pending call on the authentication service; reads running on the other
        /// bindings keep going.
        /// </summary>
        public void CancelAsynchronousRequest()
        {
            lock (this)
            {
                if (m_authService != null)
                {
                    try
                    {
                        // After a successful cancel, OnLoginCompleted sees Cancelled and leaves
                        // m_loginResponse null, so IsLoggedIn stays false.
                        m_authService.CancelAsync(null);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        // This will throw if cancelling arrives after a response, so just swallow the exception
                        e.GetBaseException();
                    }
                 } 
            }
        }

        // remote log out
        public void LogOut()
        {
            lock (this)
            {
                if (m_authService != null)
                {
                    // Send the logout.
                    try
                    {
                        // A synchronous call, so the calling thread blocks until the server
                        // replies or the request fails.
                        m_authService.Logout(m_login);
                    }
                    catch (WebException)
                    {
                        // The session cannot be ended on a server that cannot be reached.
                    }
                    finally
                    {
                        // Cleanup runs on every path; exceptions other than WebException, such as
                        // a SOAP fault, still propagate after it.
                        this.Cleanup();
                    }
                }
            }
        }

        public void BeginLogout()
        {
            lock (this)
            {
            }
        }

        /// <summary>
        /// Returns false without sending anything when the connection is not logged in or a project
        /// read is already pending, and returns true once the request is dispatched.
        /// </summary>
        public bool BeginEnumerateProjects()
        {
            bool retval = false;
            lock (this)
            {
                // m_projectBinding is non-null only from dispatch until OnReadProjectsCompleted,
                // so it serves as the in-flight marker.
                if (this.IsLoggedIn && m_projectBinding == null)
                {
                    m_projectBinding = new ProjectPortBinding();
                    m_projectBinding.ReadProjectsCompleted += new ReadProjectsCompletedEventHandler(OnReadProjectsCompleted);
                    m_projectBinding.CookieContainer = m_cookieContainer;
                    m_projectBinding.Url =
                        (m_useSLL ? "https://" : "http://") + m_server + ":" + m_port + P6WS_SERVICES_PROJECT_SERVICE;

                    // The old list is cleared first so HasProjectRetrievalCompleted stays false
                    // until this request's handler stores a new one.
                    m_projects = null;
                    m_completedException = null;

                    ReadProjects readProjects = new ReadProjects();

                    readProjects.Filter = "";
                    readProjects.Field = new ProjectFieldType[]
                    {
                        ProjectFieldType.ObjectId,
                        ProjectFieldType.Id,
                        ProjectFieldType.Name,
                        ProjectFieldType.Status,
                        default(ProjectFieldType),
                    };

                    m_asyncCompleted = false;
                    m_projectBinding.ReadProjectsAsync(readProjects);
                    retval = true;
                        
                }
               
            }
            return retval;
        }

        /// <summary>
        /// Uses the same pattern as BeginEnumerateProjects, but only UDF types whose SubjectArea is
        /// 'TASK' are requested.
        /// </summary>
        public bool BeginEnumerateUDFTypes()
        {
            bool retval = false;
            lock (this)
            {
                if (this.IsLoggedIn && m_udfTypeBinding == null)
                {
                    m_udfTypeBinding = new UDFTypePortBinding();

                    m_udfTypeBinding.ReadUDFTypesCompleted += new ReadUDFTypesCompletedEventHandler(OnReadUDFTypesCompleted);
                    m_udfTypeBinding.CookieContainer = m_cookieContainer;
                    m_udfTypeBinding.Url =
                        (m_useSLL ? "https://" : "http://") + m_server + ":" + m_port + P6WS_SERVICES_UDFTYPE_SERVICE;

                    m_udfTypes = null;
                    m_completedException = null;

                    ReadUDFTypes readUDFTypes = new ReadUDFTypes();

                    readUDFTypes.Filter = "SubjectArea='TASK'";
                    readUDFTypes.Field = new UDFTypeFieldType[]
                    {
                        UDFTypeFieldType.Label,
                        UDFTypeFieldType.ObjectId,
                        UDFTypeFieldType.DataType,
                        UDFTypeFieldType.LookupEntriesList,
                    };

                    m_asyncCompleted = false;
                    m_udfTypeBinding.ReadUDFTypesAsync(readUDFTypes);
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// The project number goes straight into the filter text, so projectID 4512 gives
        /// "ProjectObjectId=4512". Values from every subject area of that project come back.
        /// </summary>
        public bool BeginReadUDFValues(int projectID)
        {
            bool retval = false;
            lock (this)
            {
                if (this.IsLoggedIn && m_udfValueBinding == null)
                {
                    m_udfValueBinding = new UDFValuePortBinding();

                    m_udfValueBinding.ReadUDFValuesCompleted += new ReadUDFValuesCompletedEventHandler(OnReadUDFValuesCompleted);
                    m_udfValueBinding.CookieContainer = m_cookieContainer;
                    m_udfValueBinding.Url =
                        (m_useSLL ? "https://" : "http://") + m_server + ":" + m_port + P6WS_SERVICES_UDFVALUE_SERVICE;

                    m_udfValues = null;
                    m_completedException = null;

                    ReadUDFValues readUDFValues = new ReadUDFValues();

                    readUDFValues.Filter = "ProjectObjectId=" + projectID;
                    // Every typed value column is requested along with UDFTypeDataType, so the
                    // caller can pick the column that matches each value's type.
                    readUDFValues.Field = new UDFValueFieldType[]
                    {
                        UDFValueFieldType.ForeignObjectId,
                        UDFValueFieldType.ObjectId,
                        UDFValueFieldType.UDFTypeObjectId,
                        UDFValueFieldType.UDFTypeTitle,
                        UDFValueFieldType.UDFTypeLabel,
                        UDFValueFieldType.UDFTypeDataType,
                        UDFValueFieldType.UDFTypeSubjectArea,
                        UDFValueFieldType.CostValue,
                        UDFValueFieldType.DateTimeValue,
                        UDFValueFieldType.DoubleValue,
                        UDFValueFieldType.IndicatorValue,
                        UDFValueFieldType.IntegerValue,
                        UDFValueFieldType.TextValue,
                    };

                    m_asyncCompleted = false;
                    m_udfValueBinding.ReadUDFValuesAsync(readUDFValues);
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// The caller's field array is sent as is as the list of requested columns; the filter
        /// limits the rows to the given project.
        /// </summary>
        public bool BeginReadingProjectActivities(int projectID, ActivityFieldType[] fields)
        {
            bool retval = false;
            lock (this)
            {
                if (this.IsLoggedIn && m_activityBinding == null)
                {
                    m_activityBinding = new ActivityPortBinding();

                    m_activityBinding.ReadActivitiesCompleted += new ReadActivitiesCompletedEventHandler(OnReadActivitiesCompleted);
                    m_activityBinding.CookieContainer = m_cookieContainer;
                    m_activityBinding.Url =
                        (m_useSLL ? "https://" : "http://") + m_server + ":" + m_port + P6WS_SERVICES_ACTIVITY_SERVICE;

                    m_retrievedActivities = null;
                    m_completedException = null;

                    ReadActivities readActivities = new ReadActivities();

                    readActivities.Filter = "ProjectObjectId=" + projectID;
                    readActivities.Field = fields;

                    m_asyncCompleted = false;
                    m_activityBinding.ReadActivitiesAsync(readActivities);
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Works the same way as BeginReadingProjectActivities, but for the WBS service and WBS
        /// fields.
        /// </summary>
        public bool BeginReadingProjectWBS(int projectID, WBSFieldType[] fields)
        {
            bool retval = false;
            lock (this)
            {
                if (this.IsLoggedIn && m_wbsBinding == null)
                {
                    m_wbsBinding = new WBSPortBinding();

                    m_wbsBinding.ReadWBSCompleted += new ReadWBSCompletedEventHandler(OnReadWBSCompleted);
                    m_wbsBinding.CookieContainer = m_cookieContainer;
                    m_wbsBinding.Url =
                        (m_useSLL ? "https://" : "http://") + m_server + ":" + m_port + P6WS_SERVICES_WBS_SERVICE;

                    m_retrievedWBS = null;
                    m_completedException = null;

                    ReadWBS readWBS = new ReadWBS();

                    readWBS.Filter = "ProjectObjectId=" + projectID;
                    readWBS.Field = fields;

                    m_asyncCompleted = false;
                    m_wbsBinding.ReadWBSAsync(readWBS);
                    retval = true;
                }
            }
            return retval;
        }

        // This routine cleans up the web services.
        public void Cleanup()
        {
            if (m_authService != null)
                m_authService.Dispose();
            m_authService = null;
            m_login = null;
            m_cookieContainer = null;
            m_loginResponse = null;
            m_wbsBinding = null;
            m_projectBinding = null;
            m_activityBinding = null;
            m_udfTypeBinding = null;
            m_udfValueBinding = null;
            m_projects = null;
        }

        private void OnLoginCompleted(Object sender, LoginCompletedEventArgs e)
        {
            lock (this)
            {
                m_completedException = e.Error;
                // e.Result is read only when there is no error and no cancellation, because
                // reading Result in those cases throws.
                m_loginResponse = (e.Error == null && !e.Cancelled) ? e.Result : null;
                m_asyncCompleted = true;
            }
        }

        /// <summary>
        /// Clears every binding and session field once an asynchronous logout finishes.
        /// </summary>
        private void OnLogoutCompleted(Object sender, LogoutCompletedEventArgs e)
        {
            lock (this)
            {
                Cleanup();
                m_asyncCompleted = true;
            }
        }

        private void OnReadProjectsCompleted(object sender, ReadProjectsCompletedEventArgs e)
        {
            lock (this)
            {
                // Ignores completions from a binding that Cleanup or a later request has replaced,
                // so a stale reply cannot overwrite the state or dispose the current binding.
                if (!ReferenceEquals(sender, m_projectBinding))
                    return;
                m_completedException = e.Error;
                // The returned array is copied into a new list on success; on error the list stays
                // null, and the caller reads the cause from CompletionException.
                m_projects = (m_completedException == null) ? new List<Project>(e.Result) : null;
                // Detaching, disposing and nulling the binding frees the slot, so the next
                // BeginEnumerateProjects call can start a new read.
                m_projectBinding.ReadProjectsCompleted -= new ReadProjectsCompletedEventHandler(OnReadProjectsCompleted);
                m_projectBinding.Dispose();
                m_projectBinding = null;
                m_asyncCompleted = true;
            }
        }

        private void OnReadUDFTypesCompleted(object sender, ReadUDFTypesCompletedEventArgs e)
        {
            lock (this)
            {
                if (!ReferenceEquals(sender, m_udfTypeBinding))
                    return;
                m_completedException = e.Error;
                // Follows the same store-then-release order as OnReadProjectsCompleted; the inner
                // assignment writes the same list into m_udfTypes.
                m_udfTypes = (m_completedException == null) ? m_udfTypes = new List<UDFType>(e.Result) : null;
                m_udfTypeBinding.ReadUDFTypesCompleted -= new ReadUDFTypesCompletedEventHandler(OnReadUDFTypesCompleted);
                m_udfTypeBinding.Dispose();
                m_udfTypeBinding = null;
                m_asyncCompleted = true;
            }
        }

        private void OnReadUDFValuesCompleted(object sender, ReadUDFValuesCompletedEventArgs e)
        {
            lock (this)
            {
                if (!ReferenceEquals(sender, m_udfValueBinding))
                    return;
                m_completedException = e.Error;
                // Same as the UDF type handler; a failure leaves m_udfValues null and records the
                // error.
                m_udfValues = (m_completedException == null) ? m_udfValues = new List<UDFValue>(e.Result) : null;
                m_udfValueBinding.ReadUDFValuesCompleted -= new ReadUDFValuesCompletedEventHandler(OnReadUDFValuesCompleted);
                m_udfValueBinding.Dispose();
                m_udfValueBinding = null;
                m_asyncCompleted = true;
            }
        }

        private void OnReadActivitiesCompleted(object sender, ReadActivitiesCompletedEventArgs e)
        {
            lock (this)
            {
                if (!ReferenceEquals(sender, m_activityBinding))
                    return;
                m_completedException = e.Error;
                // Same as the project handler, but for activities; the binding is released so that
                // another project's activities can be requested.
                m_retrievedActivities = (m_completedException == null) ? m_retrievedActivities = new List<Activity>(e.Result) : null;
                m_activityBinding.ReadActivitiesCompleted -= new ReadActivitiesCompletedEventHandler(OnReadActivitiesCompleted);
                m_activityBinding.Dispose();
                m_activityBinding = null;
                m_asyncCompleted = true;
            }
        }

        private void OnReadWBSCompleted(object sender, ReadWBSCompletedEventArgs e)
        {
            lock (this)
            {
                if (!ReferenceEquals(sender, m_wbsBinding))
                    return;
                m_completedException = e.Error;
                // Same as the activity handler, for WBS rows.
                m_retrievedWBS = (m_completedException == null) ? m_retrievedWBS = new List<WBS>(e.Result) : null;
                m_wbsBinding.ReadWBSCompleted -= new ReadWBSCompletedEventHandler(OnReadWBSCompleted);
                m_wbsBinding.Dispose();
                m_wbsBinding = null;
                m_asyncCompleted = true;
            }
        }

        // Accepts the server certificate only when it passes the standard validation checks.
        private static bool ValidateServerCertificate(Object sender,
            X509Certificate cert,
            X509Chain chain,
            SslPolicyErrors errors)
        {
            // Any chain, name or availability error rejects the server; no exception is made for
            // self-signed certificates.
            return errors == SslPolicyErrors.None;
        }

        public CookieContainer Cookie { get { return m_cookieContainer; } }
        /// <summary>
        /// True only when a response object arrived, so a failed or cancelled login never reports
        /// completion; unlike the retrieval properties, it reads the field without taking the lock.
        /// </summary>
        public bool HasLoginCompleted { get { return (m_loginResponse != null); } }
        public Exception CompletionException { get { return m_completedException; } }
        /// <summary>
        /// Also requires the response's Return flag, so a reply with Return false counts as
        /// completed but not logged in; every Begin read checks this first.
        /// </summary>
        public bool IsLoggedIn { get { return (m_loginResponse != null && m_loginResponse.Return); } }
        public bool HasUDFTypesRetrievalCompleted { get { lock (this) { return (m_udfTypes != null); } } }
        public bool HasUDFValuesRetrievalCompleted { get { lock (this) { return (m_udfValues != null); } } }
        public bool HasProjectRetrievalCompleted { get { lock (this) { return (m_projects != null); } } }
        public bool HasActivityRetrievalCompleted { get { lock (this) { return (m_retrievedActivities != null); } } }
        public bool HasWBSRetrievalCompleted { get { lock (this) { return (m_retrievedWBS != null); } } }
        /// <summary>
        /// Returns the stored list itself, not a copy; it is null until the read succeeds and again
        /// after Cleanup.
        /// </summary>
        public List<Project> ProjectList { get { return m_projects; } }
        public List<Activity> RetrievedActivities { get { return m_retrievedActivities; } }
        public List<WBS> RetrievedWBS { get { return m_retrievedWBS; } }
        public List<UDFType> UDFFields { get { return m_udfTypes; } }
        public List<UDFValue> UDFValues { get { return m_udfValues; } }
        public string Server { get { return m_server; } }
        public int Port { get { return m_port; } }
        public bool UseSSL { get { return m_useSLL; } }
    }
}
