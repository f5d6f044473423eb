/*
 * Registers this library's four services in the process-wide service manager when Library is first
 * used, and exposes them as static properties. Each property looks its service up again on every
 * read.
 */
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Forms.Services;

namespace Autodesk.DataManagement.Client.Framework.Forms
{
    /// <summary>
    /// Entry point of the forms library. Its services live in the process-wide service manager,
    /// registered on first touch and made on first use.
    /// </summary>
    public static partial class Library
    {
        /// <summary>
        /// Runs once, before the first read of any Library member. Each service is added only if
        /// absent, so one that a host registered earlier is kept.
        /// </summary>
        static Library()
        {
            var services = Runtime.Instance.Services;
            if (!services.Contains<IApplicationConfigurationService>())
            {
                // Only the type is registered here; unlike the prompt and exception services
                // below, no instance is made at this point.
                services.DemandCreateAdd<IApplicationConfigurationService, Services.Implementation.ApplicationConfigurationService>();
            }
            if (!services.Contains<IApplicationPreferencesService>())
            {
                services.DemandCreateAdd<IApplicationPreferencesService, Services.Implementation.ApplicationPreferencesService>();
            }
            if (!services.Contains<IPromptService>())
            {
                // The instance is created right away and handed to the service manager.
                services.Add<IPromptService>(new Services.Implementation.PromptService());
            }
            if (!services.Contains<ICustomUIExceptionRegistrationService>())
            {
                services.Add<ICustomUIExceptionRegistrationService>(new Services.Implementation.CustomUIExceptionRegistrationService());
            }
        }

        public static IApplicationConfigurationService ApplicationConfiguration
        {
            // Each read asks the service manager again; Library keeps no copy of the service.
            get { return Runtime.Instance.Services.Get<IApplicationConfigurationService>(); }
        }

        public static IApplicationPreferencesService ApplicationPreferences
        {
            get { return Runtime.Instance.Services.Get<IApplicationPreferencesService>(); }
        }

        /// <summary>
        /// The providers that show an exception in their own way, by exception type and error code.
        /// </summary>
        public static ICustomUIExceptionRegistrationService CustomUIExceptionRegistration
        {
            get { return Runtime.Instance.Services.Get<ICustomUIExceptionRegistrationService>(); }
        }

        public static IPromptService PromptService
        {
            get { return Runtime.Instance.Services.Get<IPromptService>(); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool DesignMode
        {
            // Passed straight through from the base framework's Library.
            get { return Framework.Library.DesignMode; }
        }
    }
}
