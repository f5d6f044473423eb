/*
 * Holds process-wide application state and services. The static constructor registers one
 * exception parser service and one cache service with the Runtime service manager, and it captures
 * the dispatcher of the thread that first touches the class. Initialize may then drop that
 * dispatcher for non-UI hosts. RunOnMainUsingAlternativeMainSyncContextOrMainThreadDispatcher
 * sends work to the synchronization context that AsyncPump installs, otherwise to that dispatcher,
 * otherwise runs it inline. Exception parsing is exposed through service lookups that are resolved
 * lazily.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Interfaces;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Services;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Threading;

namespace Autodesk.DataManagement.Client.Framework
{
    public static class Library
    {
        static Library()
       	{
            // The Lazy wrappers only call Get on first use of ExceptionParserRegistration or
            // ExceptionParser, so creating them before the services are added below does no harm.
            m_exceptionParserRegistrationService = new Lazy<IExceptionParserRegistrationService>(Runtime.Instance.Services.Get<IExceptionParserRegistrationService>);
            m_exceptionParserService = new Lazy<IExceptionParserService>(Runtime.Instance.Services.Get<IExceptionParserService>);

            s_initialized = false;
            Library.ApplicationName = String.Empty;
            Library.ApplicationVersion = new Version(1, 0, 0, 0);
            Library.Properties = new DelegateValueDictionary<string, object>();

            // One instance is added under both interfaces, so parsers registered through
            // ExceptionParserRegistration are the same ones ExceptionParser consults.
            var s_exceptionParserService = new Services.Implementation.ExceptionParserService();
            Runtime.Instance.Services.Add(s_exceptionParserService as IExceptionParserRegistrationService);
            Runtime.Instance.Services.Add(s_exceptionParserService as IExceptionParserService);

            Runtime.Instance.Services.Add<ICacheService>(new Services.Implementation.CacheService());

            // Dispatcher.CurrentDispatcher belongs to whichever thread runs this static
            // constructor and is created for that thread if it has none, so the main-thread
            // dispatcher is the one of the first thread to touch Library.
            Library.MainThreadDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Temporary method to initialize library
        /// </summary>
        public static void Initialize(bool uiApplication = true)
        {
            // Once initialized, should not be re-initialized
            if(s_initialized == true)
            {
                return;
            }

            // Only the first call acts. A later Initialize(false) leaves a kept dispatcher in
            // place, and a later Initialize(true) cannot restore one that was cleared here.
            s_initialized = true;

            if (uiApplication == false)
            {
                Library.MainThreadDispatcher = null;
            }
        }

        public static string ApplicationName
        {
            get;
            set;
        }

        public static Version ApplicationVersion
        {
            get;
            set;
        }

        public static bool DesignMode
        {
            get 
            {
                if (m_designMode.HasValue == false)
                {
                    // The process name check runs once and its result is cached in m_designMode.
                    // The Process object is disposed as soon as its name has been read.
                    using (Process p = Process.GetCurrentProcess())
                    {
                        m_designMode = (String.Compare(p.ProcessName, "devenv", StringComparison.InvariantCultureIgnoreCase) == 0);
                    }
                }

                return m_designMode.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Returns the Dispatcher instance attached to the thread which owns
        /// the Main UI of an application.
        /// </summary>
        public static Dispatcher MainThreadDispatcher
        {
            get;
            set;
        }

        /// <summary>
        /// AsyncPump.Run sets this for the duration of its pump and clears it in its finally block;
        /// only this class can read it.
        /// </summary>
        internal static Internal.SingleThreadSynchronizationContext AlternativeMainSyncContext { private get; set; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public static void RunOnMainUsingAlternativeMainSyncContextOrMainThreadDispatcher(Action action)
        {
            var _alternativeMainSyncContext = AlternativeMainSyncContext;
            // When the pump context accepts the action, the action runs there and the dispatcher
            // is skipped. If TrySend returns false, control falls through to the dispatcher path.
            if (_alternativeMainSyncContext != null 
                && _alternativeMainSyncContext.TrySend((object state) => action(), null)
                )
            {
                return;
            }

            // With no dispatcher, as after Initialize(false), the action runs inline.
            var dispatcher = MainThreadDispatcher;
            if (dispatcher == null)
            {
                action();
                return;
            }

            // Invoke is synchronous, so the caller blocks until the action has run on the
            // dispatcher thread.
            dispatcher.Invoke(action);
        }

        /// <summary>
        /// Determines if a BeginInvoke or Invoke is required to get to the UI proper
        /// </summary>
        public static bool MainThreadDispatcherInvokeRequired
        {
            get
            {
                // Returns false when there is no dispatcher, which matches the inline path taken
                // by the method above.
                return ((MainThreadDispatcher != null) && (MainThreadDispatcher.CheckAccess() == false));
            }
        }

        /// <summary>
        /// Extended property space to provide a unified mechanism to enhance the API
        /// </summary>
        public static DelegateValueDictionary<String, Object> Properties
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/sets a service which provides a logging capability
        /// </summary>
        public static ILoggingProvider LoggingProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Used to set the culture of the resource (Resource.cs)
        /// </summary>
        /// <param name="info"></param>
        public static void SetCulture(CultureInfo info)
        {
            Resource.Culture = info;
        }

        /// <summary>
        /// Set to false in the static constructor and set to true by the first Initialize call.
        /// </summary>
        static bool s_initialized;

        readonly static Lazy<IExceptionParserRegistrationService> m_exceptionParserRegistrationService;
        public static IExceptionParserRegistrationService ExceptionParserRegistration
        {
            get { return m_exceptionParserRegistrationService.Value; }
        }
        readonly static Lazy<IExceptionParserService> m_exceptionParserService;
        public static IExceptionParserService ExceptionParser
        {
            get { return m_exceptionParserService.Value; }
        }

        private static bool? m_designMode;
    }
}
