using System;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Implementation;
using System.Globalization;

namespace Autodesk.DataManagement.Client.Framework.Vault
{
    /// <summary>
    /// Initializes various services required for SDK operations, such as configuration and exception handling services.
    /// </summary>
    public static class Library
    {
        #region Services
        /// <summary>
        /// Each service is built on first access, not at type load. Passing true makes the Lazy
        /// thread-safe, so the factory runs once even under concurrent first reads, and every
        /// caller gets the same instance. If a factory throws, the Lazy caches that exception and
        /// rethrows it on every later access.
        /// </summary>
        static readonly Lazy<IVaultLocalFileLocationService> m_localFileLocService = new Lazy<IVaultLocalFileLocationService>(() =>
        {
            return new VaultLocalFileLocationService();
        }, true);

        /// <summary>
        /// Every caller shares this single connection manager instance for the life of the process.
        /// </summary>
        static readonly Lazy<IVaultConnectionManagerService> m_connMgrService = new Lazy<IVaultConnectionManagerService>(() =>
        {
            return new VaultConnectionManagerService();
        }, true);

        static readonly Lazy<IEntityOperationRegistrationService> m_entityOpRegService = new Lazy<IEntityOperationRegistrationService>(() =>
        {
            return new EntityOperationRegistrationService();
        }, true);

        static readonly Lazy<IPropertyExtensionRegistrationService> m_propExtRegService = new Lazy<IPropertyExtensionRegistrationService>(() =>
        {
            return new PropertyExtensionRegistrationService();
        }, true);

        static readonly Lazy<IVaultCacheService> m_vaultCacheService = new Lazy<IVaultCacheService>(() =>
        {
            return new VaultCacheService();
        }, true);

        static readonly Lazy<IEntityIDGenerationService> m_entityIDGenerationService = new Lazy<IEntityIDGenerationService>(() =>
        {
            return new EntityIDGenerationService();
        }, true);

        /// <summary>
        /// The same thread-safe, one-instance rule applies to all the services below.
        /// </summary>
        static readonly Lazy<IApplicationConfigurationService> m_appConfigService = new Lazy<IApplicationConfigurationService>(() =>
        {
            return new ApplicationConfigurationService();
        }, true);

        static readonly Lazy<IFileIdentityCacheService> m_fileIdentityCacheService = new Lazy<IFileIdentityCacheService>(() =>
        {
            return new FileIdentityCacheService();
        }, true);
        #endregion Services

        /// <summary>
        /// Initializes the library.
        /// </summary>
        /// <param name="uiApplication">Specifies whether the code will run from a WPF application where UI will be available.</param>
        public static void Initialize(bool uiApplication = true)
        {
            // The base framework is set up before the web-service flag, so both layers take the
            // same UI setting from this call.
            Autodesk.DataManagement.Client.Framework.Library.Initialize(uiApplication);
            // When false, the web service layer must not show dialogs. This matters for services
            // and console hosts, where no window can be shown.
            Autodesk.Connectivity.WebServicesTools.WebServiceManager.AllowUI = uiApplication;
            RegisterExceptionParserServices();
        }

        /// <summary>
        /// Sets the culture used in the library.
        /// When Vault library is used, the culture must be the same between Vault.Library, WebServices.Library, and Client.Framework.Library
        /// </summary>
        public static void SetCulture(CultureInfo info)
        {
            // This sets the culture for the string resources and the status resources. The base
            // framework is updated last with the same value so all layers resolve resources in one
            // language.
            Resource.Culture = info;
            VaultStatusResource.Culture = info;
            Autodesk.DataManagement.Client.Framework.Library.SetCulture(info);
        }

        /// <summary>
        /// This returns null until SetCulture has run. A null culture makes the resource lookups
        /// fall back to the thread's CurrentUICulture.
        /// </summary>
        internal static CultureInfo GetCurrentCulture()
        {
            return Resource.Culture;
        }
        /// <summary>
        /// Exposes a service that helps read application configuration values such as file paths and update intervals.
        /// </summary>
        public static IApplicationConfigurationService ApplicationConfiguration
        {
            get
            {
                // The first read constructs the service. Later reads return that same instance.
                return m_appConfigService.Value;
            }
        }

        /// <summary>
        /// Exposes a service that helps manage local access to vault entity files.
        /// </summary>
        public static IVaultLocalFileLocationService LocalFileLocation
        {
            get{
                return m_localFileLocService.Value;}
        }

        /// <summary>
        ///  Exposes a service that helps manage connections to the Vault from the SDK.
        /// </summary>
        public static IVaultConnectionManagerService ConnectionManager
        {
            get{return m_connMgrService.Value;}
        }

        /// <summary>
        /// Exposes a service that registers property columns with the Vault. These properties
        /// can be displayed and queried in clients that utilize this SDK.
        /// </summary>
        public static IPropertyExtensionRegistrationService PropertyExtensionRegistration
        {
            get{return m_propExtRegService.Value;}
        }

        /// <summary>
        ///  Exposes a service that dynamically registers operations on Entity types, which will display
        ///  context menus for selected Entity types in Vault.
        /// </summary>
        public static IEntityOperationRegistrationService EntityOperationRegistration
        {
            get{return m_entityOpRegService.Value;}
        }

        /// <summary>
        /// Exposes a service that registers a Folder/File/Item ID generator.
        /// </summary>
        public static IEntityIDGenerationService EntityIDGenerator
        {
            get { return m_entityIDGenerationService.Value; }
        }

        /// <summary>
        /// Exposes a service that is responsible for storing and retrieving a file's identification number from an access point.
        /// Typically only used by FMS clients that need to persist file identity information.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.ComponentModel.Browsable(false)]
        public static IFileIdentityCacheService FileIdentityCacheService
        {
            // This member is hidden from IntelliSense and designers but is still public and
            // callable.
            get{ return m_fileIdentityCacheService.Value;}
        }
        

        /// <summary>
        /// This is internal, so only this assembly can reach the shared cache.
        /// </summary>
        internal static IVaultCacheService Cache
        {
            get{return m_vaultCacheService.Value;}
        }

        #region Private methods
        static void RegisterExceptionParserServices()
        {
            // This library does not handle any exceptions that are thrown by its code directly.
            // It simply relies on these external services to parse exceptions that are thrown
            // from within the code based on a variety of rules.
            var exceptionParserService = DataManagement.Client.Framework.Library.ExceptionParserRegistration;
            // The parsers are registered in this order, and all four go to the framework's shared
            // registration service.
            exceptionParserService.RegisterParser(new Internal.ExtensionExceptionParser());
            exceptionParserService.RegisterParser(new Internal.VaultServiceErrorExceptionParser());
            exceptionParserService.RegisterParser(new Internal.VaultServiceCommunicationExceptionParser());
            exceptionParserService.RegisterParser(new Internal.DbExceptionParser());
        }
        #endregion Private methods
    }
}
