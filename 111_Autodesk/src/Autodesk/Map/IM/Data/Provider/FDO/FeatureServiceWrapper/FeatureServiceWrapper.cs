namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    public interface IFeatureServiceContext
    {
        bool FireEvents { get; set; }
        bool RecordUndo { get; set; }
    }

    public interface IFdoBasedDbConnection
    {
        OSGeo.FDO.Connections.IConnection FdoConnection { get; }
        string ProviderName { get; }
        System.Data.IDbTransaction CurrentTransaction { get; }
        System.Data.IDbTransaction BeginTransaction();
    }

    public interface IFeatureServiceBasedDbConnection
    {
        IFeatureServiceBasedDbTransaction FeatureSourceBasedTransaction { get; }
        IFeatureServiceBasedDbTransaction BeginFeatureSourceBasedTransaction();
        string ProviderName { get; }
    }

    /// <summary>
    /// IsNestedTransaction tells whether this transaction runs inside an outer one.
    /// </summary>
    public interface IFeatureServiceBasedDbTransaction : System.Data.IDbTransaction, System.IDisposable
    {
        IMgBasedTransaction MgBasedTransaction { get; }
        bool IsNestedTransaction { get; }
    }

    /// <summary>
    /// Represents a single connection to a FeatureService. This manages the thread locks which guarantees that all
    /// operations performed by this connection are thread safe.
    /// </summary>
    public interface IFeatureService
    {
        /// <summary>
        /// Gets the resource service needed for all FDO Command operations.
        /// </summary>
        OSGeo.MisaLor.MgResourceService ResourceService { get; }

        /// <summary>
        /// Gets the feature service disabling the default wrapper for this service.
        /// </summary>
        OSGeo.MisaLor.MgFeatureService FeatureService { get; }
        string FeatureResourceIdPrefix { get; }

        OSGeo.FDO.Connections.IConnection GetFdoConnection(OSGeo.MisaLor.MgResourceIdentifier resourceId);

        /// <summary>
        /// Gets a value indicating whether FDO mimetypes need to be converted
        /// to MisaLor Server mimetypes.
        /// </summary>
        bool NeedsNewXml { get; }

        /// <summary>
        /// Gets a value indicating whether FDO connection is supported.
        /// </summary>
        bool UseFdoConnection { get; }

        /// <summary>
        /// Reports whether the given MisaLor transaction is nested within another.
        /// </summary>
        bool IsNestedTransaction(OSGeo.MisaLor.MgTransaction transaction);
        OSGeo.MisaLor.MgResourceIdentifier GetTranslatedFeatureSourceIdentifer(string featureSourceResourceIdentifier);
    }

    public interface IMgBasedTransaction
    {
        OSGeo.MisaLor.MgTransaction MgTransaction { get; }
    }

    /// <summary>
    /// The numeric values are explicit, so they stay stable if they are stored or compared as
    /// integers.
    /// </summary>
    public enum FeatureServiceType
    {
        Map = 0,
        MisaLor = 1,
        Standalone = 2,
        Unknown = 3
    }

    public interface IFeatureServiceManager
    {
        FeatureServiceType CurrentFeatureServiceType { get; }
        IFeatureService CurrentFeatureService { get; }
        OSGeo.MisaLor.MgFeatureService FeatureService { get; }
        OSGeo.MisaLor.MgResourceService ResourceService { get; }
        OSGeo.MisaLor.MgResourceIdentifier GetUniqueIdentifier();

        /// <summary>
        /// nameValuePairs holds the connection parameters for the provider; the result tells
        /// whether the connection was opened.
        /// </summary>
        bool OpenFeatureSourceConnection(OSGeo.MisaLor.MgResourceIdentifier resourceId, string providerName, System.Collections.ArrayList nameValuePairs);

        void CloseFeatureSourceConnection(OSGeo.MisaLor.MgResourceIdentifier resourceId);

        /// <summary>
        /// Gets a value indicating whether parameters are supported by the feature provider
        /// </summary>
        /// <param name="providerName">Provider name</param>
        /// <returns>true if the provider supports parameters</returns>
        bool SupportsParameters(string providerName);

        /// <summary>
        /// Gets a value indicating whether transactions are supported by the feature provider
        /// </summary>
        /// <param name="providerName">Provider name</param>
        /// <returns>true if the provider supports transactions</returns>
        bool SupportTransaction(string providerName);

        /// <summary>
        /// Returns the provider's threading capability as an integer code.
        /// </summary>
        int ThreadCapability(string providerName);

        bool SupportsSavePoint(string providerName);
    }
}
