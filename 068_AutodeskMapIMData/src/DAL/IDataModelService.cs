namespace Autodesk.Map.IM.Data.DAL
{
    using Autodesk.Map.IM.Data.Provider;

    using JetBrains.Annotations;

    using System;

    /// <summary>
    /// Interface to access the DataModelService service.
    /// </summary>
    public interface IDataModelService : Autodesk.Map.IM.Services.IService, IDisposable
    {
        /// <summary>
        /// Gets a version string describing the latest supported TBSYS version (as it would be returned by SysConnection.GetCurrentDataModelVersion), in a format defined for the current database platform. Read-only.
        /// </summary>
        [NotNull]
        Version LatestSystemUserVersion { get; }

        /// <summary>
        /// Gets a version string describing the latest supported industry model (as it would be returned by TBConnection.GetCurrentDataModelVersion), in a format defined for the current database platform. Read-only.
        /// </summary>
        [NotNull]
        public Version LatestIndustryModelVersion { get; }

        /// <summary>
        /// Gets the full latest version, including the version number and the release string, as it would be returned by DataModelService.GetReleaseStringForSystemUserVersion or DataModelService.GetReleaseStringForDocumentUserVersion.
        /// </summary>
        [NotNull]
        public string LatestVersionReleaseString
        {
            // Read-only; the value has the same form as the strings from the obsolete
            // GetReleaseStringFor methods, so callers can compare it with them when checking
            // whether a database is at the latest release.
            get;
        }

        /// <summary>
        /// Gets the release string that corresponds to the specified system user version.
        /// </summary>
        /// <param name="systemUserVersion">
        /// The system user version to get the release string for. If no release string is known for this version, null is returned.
        /// </param>
        [CanBeNull]
        public string GetLegacyReleaseStringForSystemUserVersion([NotNull] VersionNumber systemUserVersion);

        /// <summary>
        /// Gets the release string that corresponds to the specified industry model version.
        /// </summary>
        /// <param name="industryModelVersion">
        /// The industry model version to get the release string for. If no release string is known for this version, null is returned.
        /// </param>
        [CanBeNull]
        public string GetLegacyReleaseStringForIndustryModelUserVersion([NotNull] VersionNumber industryModelVersion);

        /// <summary>
        /// Method to update an industry model, that is, to update the user that was created by CreateIndustryModel to the latest supported industry model user version. This method assumes that all necessary DDL privileges exist for the current user.
        /// </summary>
        /// <param name="connection">
        /// A connection that is already connected to a user that should be upgraded. The connection does not have to be connected to the TBSYS user itself, but usually, it connects to any industry model user.
        /// </param>
        /// <returns>
        /// True if the user was upgraded successfully, false otherwise.
        /// </returns>
        public bool UpdateIndustryModelUser([NotNull] TBConnection connection);

        /// <summary>
        /// Gets a version string describing the latest supported TBSYS version, in a format defined for the current database platform.
        /// </summary>
        /// <returns>
        /// A version string describing the latest TBSYS version.
        /// </returns>
        [NotNull]
        [Obsolete("Use property LatestSystemUserVersion instead")]
        Version GetLatestSystemUserVersion();

        /// <summary>
        /// Gets a version string describing the latest supported industry model, in a format defined for the current database platform.
        /// </summary>
        /// <returns>
        /// A version string describing the latest industry model.
        /// </returns>
        [NotNull]
        [Obsolete("Use property LatestIndustryModelVersion instead")]
        Version GetLatestDocumentUserVersion();

        /// <summary>
        /// Updates the industry model of a TB3 database to the lastest supported industry model version.
        /// </summary>
        /// <param name="connection">
        /// A connection that is already connected to a user that should be upgraded. The connection does not have to be connected to the TBSYS user itself, but usually, it connects to any industry model user.
        /// </param>
        /// <returns>True, if the user was upgraded successfully.
        /// </returns>
        [Obsolete("Use UpdateIndustryModelUser instead.")]
        bool UpdateDocumentUser([NotNull] TBConnection connection);

        /// <summary>
        /// Retrieves the server version that corresponds to the specified TBSYS version as a string that describes the release name. This method is supposed to be used for human readable output only.
        /// </summary>
        /// <param name="systemUserVersion">
        /// The TBSYS version as a string, as it is for example returned by the connection method GetCurrentDataModelVersion.
        /// </param>
        /// <returns>
        /// The release string for the specified system user version. If the release string is unknown, the version number is returned as the same way as <see cref="VersionNumber.ToString()"/> would have formatted it.
        /// </returns>
        [NotNull]
        [Obsolete("Use SysConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.")]
        string GetReleaseStringForSystemUserVersion([NotNull] VersionNumber systemUserVersion);

        /// <summary>
        /// Retrieves the server version that corresponds to the specified document version as a string that describes the release name. This method is supposed to be used for human readable output only.
        /// </summary>
        /// <param name="documentUserVersion">
        /// The document version as a string, as it is for example returned by the connection method GetCurrentDataModelVersion.
        /// </param>
        /// <returns>
        /// The release string for the specified document version. If the release string is unknown, the version number is returned as the same way as <see cref="VersionNumber.ToString()"/> would have formatted it.
        /// </returns>
        [NotNull]
        [Obsolete("Use TBConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.")]
        string GetReleaseStringForDocumentUserVersion([NotNull] VersionNumber documentUserVersion);
    }
}
