using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.DataModel.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Version = System.Version;


namespace Autodesk.Map.IM.DataModel
{
  /// <summary>
  /// <para>Class to access common utilities concerning data model.</para>
  /// <para>If you need to work with specific data model versions, use the
  /// namespaces <c>Autodesk.Map.IM.DataModel.SystemUser</c> and
  /// <c>Autodesk.Map.IM.DataModel.DocumentUser</c>.</para>
  /// </summary>
  /// <remarks><para>Every member of this class is thread-safe.</para></remarks>
  internal class DataModelService: IDataModelService, IService, IDisposable
  {
    private static readonly object thisLock = new object();
    /// <summary>
    /// Lazy with the default mode is thread-safe, so the latest version is computed once per
    /// process on first access.
    /// </summary>
    private static readonly Lazy<Version> latestSystemUserVersion = new Lazy<Version>(DataModel.SystemUser.SystemUserDataModel.GetLatestDataModelVersion);
    private static readonly Lazy<Version> latestIndustryModelVersion = new Lazy<Version>(DataModel.DocumentUser.DocumentUserDataModel.GetLatestDataModelVersion);
    private static HashMap<VersionNumber, string> versionToReleaseStringSystemUser;
    private static HashMap<VersionNumber, string> versionToReleaseStringDocumentUser;

    /// <summary>
    /// Each call triggers initialization first, so the map is never null when returned.
    /// </summary>
    [NotNull]
    private static HashMap<VersionNumber, string> VersionToReleaseStringSystemUser
    {
      get
      {
        InitVersionNumberToReleaseStringSystemUser();
        return versionToReleaseStringSystemUser;
      }
    }

    [NotNull]
    private static HashMap<VersionNumber, string> VersionToReleaseStringDocumentUser
    {
      get
      {
        InitVersionNumberToReleaseStringDocumentUser();
        return versionToReleaseStringDocumentUser;
      }
    }
    #region IDisposable implementation

    /// <inheritdoc/>
    public void Dispose()
    {
    }
    #endregion IDisposable implementation

    #region IService Members

    /// <inheritdoc/>
    bool IService.IsCompatible([NotNull] IService service)
    {
      // Never reports compatibility with another service instance.
      return false;
    }

    /// <inheritdoc/>
    void IService.RegisterRequiredServices()
    {
    }

    #endregion

    #region IDataModelService Members

    /// <inheritdoc/>
    public Version LatestSystemUserVersion
    {
      get
      {
        return latestSystemUserVersion.Value;
      }
    }

    /// <inheritdoc/>
    public Version LatestIndustryModelVersion
    {
      get
      {
        return latestIndustryModelVersion.Value;
      }
    }

    /// <inheritdoc/>
    public string LatestVersionReleaseString
    {
      get { return GetLatestVersionReleaseString(); }
    }


    /// <inheritdoc/>
    public string GetLegacyReleaseStringForSystemUserVersion(VersionNumber systemUserVersion)
    {
      if (systemUserVersion == null) { throw new ArgumentNullException("systemUserVersion"); }

      string result;
      // TryGetValue leaves result null for unknown versions, so callers must handle null, for
      // example development or beta builds.
      VersionToReleaseStringSystemUser.TryGetValue(systemUserVersion, out result);

      return result;
    }

    /// <inheritdoc/>
    public string GetLegacyReleaseStringForIndustryModelUserVersion(VersionNumber industryModelVersion)
    {
      if (industryModelVersion == null) { throw new ArgumentNullException("industryModelVersion"); }

      string result;
      VersionToReleaseStringDocumentUser.TryGetValue(industryModelVersion, out result);

      return result;
    }

    /// <inheritdoc/>
    public bool UpdateIndustryModelUser(TBConnection connection)
    {
      if (connection == null) { throw new ArgumentNullException("connection"); }

      var dataModelHandler = Autodesk.Map.IM.DataModel.DataModelFactory.GetInstance(connection).CreateDataModelHandler();

      // Passes null for both optional arguments of the handler; the return value is the handler's
      // success flag.
      return dataModelHandler.UpdateDocumentUser(connection, null, null);
    }

    #endregion IDataModelService Members


    #region Obsolete Methods

    /// <summary>
    /// Gets the latest Topobase version number for the Topobase system user data model.
    /// </summary>
    /// <returns>The latest version number or <c>null</c> if an error occurred.</returns>
    [Obsolete("Use property LatestSystemUserVersion instead")]
    public Version GetLatestSystemUserVersion()
    {
      return LatestSystemUserVersion;
    }

    /// <summary>
    /// <para>Gets the latest Topobase version number for the Topobase with Industry Model extension.</para>
    /// </summary>
    /// <returns>The latest version number or <c>null</c> if an error occurred.</returns>
    [Obsolete("Use property LatestIndustryModelVersion instead")]
    [NotNull]
    public Version GetLatestDocumentUserVersion()
    {
      return LatestIndustryModelVersion;
    }

    /// <summary>
    /// <para>Updates the Industry Model data model.</para>
    /// <para>This method is <c>thread-safe</c>.</para>
    /// </summary>
    /// <param name="connection">The connection which needs to be updated.</param>
    /// <returns><c>true</c> if everything went well, <c>false</c> otherwise.</returns>
    [ExceptionDoc(typeof(ArgumentNullException), "if... connection... is null.")]
    [DelegationMethod]
    [Obsolete("Use UpdateIndustryModelUser instead.")]
    public bool UpdateDocumentUser([NotNull] TBConnection connection)
    {
      return UpdateIndustryModelUser(connection);
    }

    /// <summary>
    /// <para>Gets the release string that is used commonly in public communication for the specified
    /// system user version.</para>
    /// <para>If the version number of the system user version
    /// is not known, because it is a development or beta version, just the
    /// version number string is returned. Normally, you should show the
    /// release string to end-users, as they may not know the version numbers.</para>
    /// </summary>
    /// <param name="systemUserVersion">The version for which the release string is needed.</param>
    /// <returns>The release string or an empty string if <paramref name="systemUserVersion"/>
    /// is not known or <c>null</c>.</returns>
    /// <remarks><para>This method is useful when dealing with external data that are
    /// created by the system user, for instance.</para>
    /// <para>This method must not be changed during development or between Topobase versions. Particularly, methods with different versions must
    /// return different strings for each version.</para>
    /// <para>This method is thread-safe.</para></remarks>
    /// <exception cref="ArgumentNullException">if... <paramref name="systemUserVersion"/>... is 
    /// <c>null</c>.</exception>
    [NotNull]
    [ExceptionDoc(typeof(ArgumentNullException), "if... systemUserVersion... is null.")]
    [DelegationMethod]
    [Obsolete("Use SysConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.")]
    public string GetReleaseStringForSystemUserVersion([NotNull] VersionNumber systemUserVersion)
    {
      var releaseString = GetLegacyReleaseStringForSystemUserVersion(systemUserVersion);
      // Falls back to the version text, so an unknown 9.0.60 yields "9.0.60" rather than null.
      return releaseString ?? systemUserVersion.ToString();
    }

    /// <summary>
    /// <para>Gets the release string that is used commonly in public communication
    /// for the specified Industry Model version.</para>
    /// <para>If the version number of the document user version
    /// is not known, because it is a development or beta version, just the version
    /// number string is returned. Normally, you should show the
    /// release string to end-users, as they may not know the version numbers.</para>
    /// </summary>
    /// <remarks><para>This method is thread-safe.</para></remarks>
    /// <param name="documentUserVersion">The version for which the release
    /// string is needed.</param>
    /// <returns>The release string or an empty string if the document user
    /// version is not known.</returns>
    /// <exception cref="ArgumentNullException">if... <paramref name="documentUserVersion"/>... is
    /// <c>null</c>.</exception>
    [NotNull]
    [ExceptionDoc(typeof(ArgumentNullException), "if... documentUserVersion... is null.")]
    [Obsolete("Use TBConnection.GetCurrentDataModelVersion (use the out parameter) or, when appropriate, LatestVersionReleaseString instead.")]
    public string GetReleaseStringForDocumentUserVersion([NotNull] VersionNumber documentUserVersion)
    {
      var releaseString = GetLegacyReleaseStringForIndustryModelUserVersion(documentUserVersion);
      // Same fallback as the system-user variant: unknown versions return their own version
      // string.
      return releaseString ?? documentUserVersion.ToString();
    }
    #endregion Obsolete Methods


    #region Private methods.

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Is checked")]
    private static void InitVersionNumberToReleaseStringSystemUser()
    {
      // The check runs outside the lock, so concurrent first callers may each build a map; the
      // last assignment wins and all maps hold the same entries.
      if (versionToReleaseStringSystemUser == null)
      {
        // The map is filled fully in a local before publishing, so readers never see a partly
        // filled table.
        var temp = new HashMap<VersionNumber, string>();

        // Entries must stay stable: each shipped version must keep its own distinct release
        // string, since callers show these names to users.
        temp[new VersionNumber(4, 0, 39)] = Resources.ReleaseStringTopobase2007;
        temp[new VersionNumber(4, 0, 55)] = Resources.ReleaseStringTopobase2007UpdateRelease1;

        temp[new VersionNumber(5, 0, 44)] = Resources.ReleaseStringTopobase2008;
        temp[new VersionNumber(5, 0, 61)] = Resources.ReleaseStringTopobase2008UpdateRelease1;

        temp[new VersionNumber(6, 0, 74)] = Resources.ReleaseStringTopobase2009;
        temp[new VersionNumber(6, 0, 87)] = Resources.ReleaseStringTopobase2009UpdateRelease1;

        temp[new VersionNumber(7, 0, 41)] = Resources.ReleaseStringTopobase2010;
        temp[new VersionNumber(7, 0, 72)] = Resources.ReleaseStringTopobase2010UpdateRelease1;
        temp[new VersionNumber(7, 0, 84)] = Resources.ReleaseStringTopobase2010UpdateRelease2;
        temp[new VersionNumber(7, 0, 110)] = Resources.ReleaseStringTopobase2010UpdateRelease3;

        temp[new VersionNumber(8, 0, 37)] = Resources.ReleaseStringTopobase2011Beta1;
        temp[new VersionNumber(8, 0, 49)] = Resources.ReleaseStringTopobase2011Beta2;
        temp[new VersionNumber(8, 0, 64)] = Resources.ReleaseStringTopobase2011;
        // The update number is inserted into a format resource, so 8.0.87 reads as update 1 and
        // 8.0.122 as update 2.
        temp[new VersionNumber(8, 0, 87)] = string.Format(Resources.ReleaseStringTopobase2011UpdateX, 1);
        temp[new VersionNumber(8, 0, 122)] = string.Format(Resources.ReleaseStringTopobase2011UpdateX, 2);

        temp[new VersionNumber(9, 0, 35)] = string.Format(Resources.ReleaseStringMap2012BetaX, 1);
        temp[new VersionNumber(9, 0, 39)] = string.Format(Resources.ReleaseStringMap2012BetaX, 2);
        temp[new VersionNumber(9, 0, 53)] = Resources.ReleaseStringMap2012RTM;
        lock (thisLock)
        {
          versionToReleaseStringSystemUser = temp;
        }
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Is checked")]
    private static void InitVersionNumberToReleaseStringDocumentUser()
    {
      if (versionToReleaseStringDocumentUser == null)
      {
        var temp = new HashMap<VersionNumber, string>();

        // Document-user numbers differ from system-user numbers for the same release; 5.0.44 is
        // 2008 update 1 here but 2008 on the system side.
        temp[new VersionNumber(4, 0, 26)] = Resources.ReleaseStringTopobase2007;

        temp[new VersionNumber(5, 0, 43)] = Resources.ReleaseStringTopobase2008;
        temp[new VersionNumber(5, 0, 44)] = Resources.ReleaseStringTopobase2008UpdateRelease1;

        temp[new VersionNumber(6, 0, 89)] = Resources.ReleaseStringTopobase2009;

        temp[new VersionNumber(7, 0, 26)] = Resources.ReleaseStringTopobase2010;

        temp[new VersionNumber(8, 0, 12)] = Resources.ReleaseStringTopobase2011Beta1;
        temp[new VersionNumber(8, 0, 22)] = Resources.ReleaseStringTopobase2011Beta2;
        temp[new VersionNumber(8, 0, 30)] = Resources.ReleaseStringTopobase2011;
        temp[new VersionNumber(8, 0, 31)] = string.Format(Resources.ReleaseStringTopobase2011UpdateX, 1);
        temp[new VersionNumber(8, 0, 33)] = string.Format(Resources.ReleaseStringTopobase2011UpdateX, 2);

        temp[new VersionNumber(9, 0, 13)] = string.Format(Resources.ReleaseStringMap2012BetaX, 1);
        temp[new VersionNumber(9, 0, 15)] = string.Format(Resources.ReleaseStringMap2012BetaX, 2);
        temp[new VersionNumber(9, 0, 48)] = Resources.ReleaseStringMap2012RTM;

        lock (thisLock)
        {
          versionToReleaseStringDocumentUser = temp;
        }
      }
    }

    [NotNull]
    internal static string GetLatestVersionReleaseString()
    {
      // This value also drives the caption check in GetDmCodeVersions, so changing it changes
      // which captions are dropped there.
      return Resources.ReleaseStringIndustryModel2023RTM;
    }
    #endregion Private methods.
  }
}
