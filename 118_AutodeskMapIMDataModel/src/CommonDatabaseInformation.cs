using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.DataModel.Properties;

namespace Autodesk.Map.IM.DataModel
{
  /// <summary>
  /// Component to get information about the database.
  /// </summary>
  /// <remarks><para>Every method of this class is thread-safe</para>
  /// <para>Note that this class has no protected members whatsoever.</para></remarks>
  public abstract class CommonDatabaseInformation : IDatabaseInformation
  {
    /// <summary>
    /// Gets the latest version number as a string.
    /// </summary>
    /// <value>A string.</value>
    [NotNull]
    protected string LatestVersionReleaseString
    {
      get { return DataModelService.GetLatestVersionReleaseString(); }
    }


    /// <inheritdoc/>
    public abstract SystemUserInfo GetSystemUserInfo(
      Connection adminConnection, 
      ConnectionIdentifier systemUserIdentifier);


    /// <summary>
    /// Gets the Topobase system user information.
    /// </summary>
    /// <remarks>This method is obsolete. Use <see cref="GetSystemUserInfo"/> instead.</remarks>
    /// <param name="adminConnection">The connection that has admin rights.</param>
    /// <param name="systemUserIdentifier">The connection that has read-only rights.</param>
    /// <returns>An <see cref="ObservableCollection{InformationCollectionEntry}"/> containing the installed database version, the database version required for the TBC version and
    /// information about the modules.</returns>
    [Obsolete("Use GetSystemUserInfo().InformationItems instead.")]
    public ObservableCollection<InformationCollectionEntry> GetTopobaseSystemUserInfo(Connection adminConnection, ConnectionIdentifier systemUserIdentifier)
    {
      return GetSystemUserInfo(adminConnection, systemUserIdentifier).InformationItems;
    }

    /// <inheritdoc/>
    public virtual void SystemUserStatus(Connection adminConnection, string userName, out bool exists, out bool locked, out bool passwordExpired)
    {
      // Base behaviour reports a missing, unlocked, unexpired user; subclasses for a concrete
      // database override this.
      exists = false;
      locked = false;
      passwordExpired = false;
    }

    /// <inheritdoc/>
    public virtual bool DatabaseUserIsLocked(Connection adminConnection, ConnectionIdentifier identifier)
    {
      return false;
    }


    /// <summary>
    /// Determines whether the Topobase system user exists.
    /// </summary>
    /// <param name="adminConnection">The connection that has admin rights.</param>
    /// <param name="topobaseUserName">The name of the Topobase system user.</param>
    /// <returns><c>true</c> if the Topobase system user exists, <c>false</c> otherwise.</returns>
    /// <remarks>
    /// <para>This staff method must only be used by the topobase framework external bootstrapper!</para>
    /// <para>This method is obsolete! Use the overloaded <see cref="TopobaseUserExists(Connection,ConnectionIdentifier)"/> method instead!</para>
    /// </remarks>
    [Obsolete("Use overloaded method with ConnectionIdentifier instead")]
    public virtual bool TopobaseUserExists(Connection adminConnection, string topobaseUserName)
    {
      return false;
    }

    /// <inheritdoc/>
    public virtual bool IndustryModelExists(Connection adminConnection, ConnectionIdentifier connectionIdentifier)
    {
      if (connectionIdentifier == null)
      {
        throw new ArgumentNullException("connectionIdentifier");
      }

      // A null admin connection yields false instead of throwing, so callers without admin rights
      // get "does not exist" rather than an error.
      return adminConnection != null && Factory.GetInstance(adminConnection).CreateDatabaseInfo(adminConnection).UserExists(connectionIdentifier);
    }


    /// <summary>
    /// Gets the Topobase users that may be used for establishing a Topobase connection.
    /// </summary>
    /// <param name="adminConnection">The admin connection to the Topobase database.</param>
    /// <returns>Returns a list of all Topobase users that may be used for establishing a Topobase connection.</returns>
    /// <remarks>This method is obsolete! Use <see cref="GetSystemUsers"/> instead!</remarks>
    [Obsolete("Use GetSystemUsers instead")]
    [NotNull]
    public ObservableCollection<ConnectionIdentifier> GetTopobaseSystemUsers(Connection adminConnection)
    {
      return GetSystemUsers(adminConnection);
    }

    /// <inheritdoc/>
    [NotNull]
    public virtual ObservableCollection<ConnectionIdentifier> GetSystemUsers(Connection adminConnection)
    {
      // Returns a new empty collection each call, never null, as the NotNull contract requires.
      return new ObservableCollection<ConnectionIdentifier>();
    }


    /// <summary>
    /// Gets the Topobase main users for the specified Topobase system user.
    /// </summary>
    /// <param name="systemUserIdentifier">The user identifier for the user for which the main users are returned.</param>
    /// <param name="adminConnection">The admin connection to the Topobase database.</param>
    /// <returns>An observable collection with the Topobase users for the specified Topobase system user that may
    /// be used for establishing Topobase connections or an empty observable collection if the Topobase system user
    /// doesn't exist or doesn't have rights on any Topobase users.</returns>
    /// <remarks>This method is obsolete! Use <see cref="GetRestrictedUsers"/> instead!</remarks>
    [Obsolete("Use GetRestrictedUsers instead")]
    public ObservableCollection<ConnectionIdentifier> GetTopobaseMainUsers(ConnectionIdentifier systemUserIdentifier, Connection adminConnection)
    {
      return GetRestrictedUsers(systemUserIdentifier, adminConnection);
    }

    /// <inheritdoc/>
    public virtual ObservableCollection<ConnectionIdentifier> GetRestrictedUsers(ConnectionIdentifier systemUserIdentifier, Connection adminConnection)
    {
      return new ObservableCollection<ConnectionIdentifier>();
    }


    /// <summary>
    /// <para>Gets all DMCodes and their version numbers from the topobase document user.</para>
    /// <para>The method returns a hash map whose keys are the DMCodes and the values version numbers and the localized display names. The localized display names
    /// can be an empty string or <c>null</c> if localized display names are stored in the document user.</para>
    /// </summary>
    /// <param name="documentConnection">The connection for which to return the DMCodes and version numbers.</param>
    /// <param name="adminConnection">The admin connection that may have access to the information whether a restricted user is locked. If this argument is
    /// <c>null</c>, no lock information will be retrieved and all users will be returned, regardless of whether there are locked.</param>
    /// <returns>A hash map of DMCodes and version numbers and names. The hash map is empty if there are no DMCodes, <c>null</c> 
    /// if DMCode or version numbers are invalid or unset.</returns>
    public virtual HashMap<DMCodeNumber, Tuple<VersionNumber, string>> GetDmCodeVersions(TBConnection documentConnection, Connection adminConnection)
    {
      if (documentConnection == null) { throw new ArgumentNullException("documentConnection"); }

      ITable versionTable;
      // The version table must exist in the document schema; without it no version can be
      // reported, so this is a hard failure rather than an empty map.
      if (!documentConnection.GetSchemaInfo().TryGetTable("TB_VERSION", out versionTable))
      {
        throw new InvalidOperationException("Can't find the TB_VERSION table to get the version number.");
      }
      
      var idField = new QField(versionTable.GetAttribute("ID"));
      var dmCodeField = new QField(versionTable.GetAttribute("DATA_MODEL_CODE"));
      var versionField = new QField(versionTable.GetAttribute("VERSION_NUMBER"));

      SelectClause versionQuery;
      IAttribute captionAttribute;
      // The CAPTION column is optional, so the query selects it only when present and column index
      // 3 is read only in that case.
      if (versionTable.TryGetAttribute("CAPTION", out captionAttribute))
      {
        var captionField = new QField(captionAttribute);

        versionQuery = new Query().
          Select(idField, dmCodeField, versionField, captionField);
      }
      else
      {
        versionQuery = new Query().
          Select(idField, dmCodeField, versionField);
      }

      DataModelService dataModelService = null;
      var result = new HashMap<DMCodeNumber, Tuple<VersionNumber, string>>();
      foreach (var record in
        versionQuery.
          From(new QTable(versionTable)).
          Execute(documentConnection) as IEnumerable<Record>
      )
      {
        // The ID column is read as non-nullable; a row with a null ID throws here.
        long dmcodeId = record.GetInt64(0).Value;
        string dmcode = record.GetString(1);
        string versionString = record.GetString(2);
        string displayName = null;
        if (captionAttribute != null)
        {
          displayName = record.GetString(3);
        }

        // The version string is parsed before any checks, so a malformed VERSION_NUMBER fails the
        // whole call instead of skipping the row.
        var version = new VersionNumber(versionString);

        // Only the row with ID 1001 gets release-name handling; every other row keeps its stored
        // caption, which may be null.
        if (dmcodeId == 1001)
        {
          // The service is created lazily and at most once per call, and only when a 1001 row is
          // present.
          dataModelService = dataModelService ?? new DataModelService();

          // A missing caption falls back to the legacy release table, which returns null for
          // versions it does not list.
          if (string.IsNullOrEmpty(displayName))
          {
            displayName = dataModelService.GetLegacyReleaseStringForIndustryModelUserVersion(version);
          }

          // A caption that names the latest release but sits on an older version is dropped, so an
          // outdated model is not shown under the current release name. The match ignores case
          // under the current culture.
          if (string.Equals(dataModelService.LatestVersionReleaseString, displayName, StringComparison.CurrentCultureIgnoreCase)
            && ((VersionNumber)dataModelService.LatestIndustryModelVersion != version))
          {
            displayName = null;
          }
        }


        // An empty or null data model code maps to the default DMCodeNumber, so two such rows
        // share one key.
        var dmcodeNumber = string.IsNullOrEmpty(dmcode) ? new DMCodeNumber() : new DMCodeNumber(dmcode);
        // Add is used, not the indexer, so a duplicate code depends on how HashMap.Add treats an
        // existing key.
        result.Add(dmcodeNumber, Tuple.Create(version, displayName));
      }

      return result;
    }


    /// <inheritdoc/>
    public virtual bool IsGuestUser(ConnectionIdentifier documentUserIdentifier, Connection adminConnection)
    {
      return false;
    }


    /// <inheritdoc/>
    public virtual bool HasRequiredPrivilegesTo(Connection adminConnection, AdminUserPrivilegeTo privilege, out string error)
    {
      // Delegates with a null identifier, so overrides need only implement the four-argument
      // overload.
      return HasRequiredPrivilegesTo(adminConnection, null, privilege, out error);
    }

    /// <inheritdoc/>
    public virtual bool HasRequiredPrivilegesTo(Connection adminConnection, [CanBeNull] ConnectionIdentifier connectionIdentifier, AdminUserPrivilegeTo privilege, out string error)
    {
      // The base class reports every privilege as granted with no error message; subclasses that
      // check privileges must override this.
      error = null;
      return true;
    }


    /// <inheritdoc/>
    public virtual bool SupportsRestrictedUser
    {
      // False by default, matching the base GetRestrictedUsers, which always returns an empty
      // collection.
      get { return false; }
    }
  }
}
