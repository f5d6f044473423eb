using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using System.Reflection;
using System.Security.Principal;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Data.Sys;
/// <summary>
/// A connection to a Topobase System Database
/// </summary>
public class SysConnection : Connection
{
	/// <summary>
	/// The DefaultMAPSYSUserName
	/// </summary>
	public const string DefaultMAPSYSUserName = "MAPSYS";
	/// <summary>
	/// The DefaultTBSysUserName
	/// </summary>
	[Obsolete("Use DefaultMAPSYSUserName instead", false)]
	public const string DefaultTBSysUserName = "MAPSYS";

	/// <summary>
	/// The name of the settings table
	/// </summary>
	public const string SettingsTableName = "TB_SETTINGS";

	/// <summary>
	/// The name of the version table
	/// </summary>
	public const string VERSION_TABLE_NAME = "VERSION";

	/// <summary>
	/// The version number attribute of the version table
	/// </summary>
	public const string VERSION_ATTR_VERSION_NUMBER = "VERSION_NUMBER";

	/// <summary>
	/// The caption attribute of the version table
	/// </summary>
	public const string VERSION_ATTR_CAPTION = "CAPTION";

	/// <summary>
	/// The minimal version attribute of the version table
	/// </summary>
	public const string VERSION_ATTR_MIN_VERSION = "MIN_VERSION";

	/// <summary>
	/// The minimal version reason attribute of the version table
	/// </summary>
	public const string VERSION_ATTR_MIN_VERSION_REASON = "MIN_VERSION_REASON";

	private readonly ISysConnection iSysConnection;
	private bool? isGuestUser;
	private bool metaTablesLoaded;

	/// <summary>
	/// The rest of the IM Meta Info
	/// ... Documents, Workspaces, UserGroups, Users
	/// </summary>
	private Documents documents;

	private Workspaces workspaces;
	private UserGroups userGroups;
	private Users users;
	private UserGroupWorkspaces ugw;

	private FunctionalItemList functionalItemList;
	private FunctionalItemFilterList functionalItemFilterList;
	private TbSettingList settingList;
	private TbSettingsCollectionList settingCollectionList;

	private WorkspaceDocumentList workspaceDocumentList = null;

	#region Events

	/// <summary>
	/// The one beeing called after a user gets removed 
	/// </summary>
	public event UserRemovingEventHandler UserRemoving;
	/// <summary>
	/// Called after a user gets removed
	/// </summary>
	/// <param name="e">The UserEventArgs containing the User which was removed</param>
	internal virtual void OnUserRemoving([NotNull] UserEventArgs e)
	{
		UserRemoving?.Invoke(this, e);
	}

	/// <summary>
	/// The one beeing called after a usergroup gets removed 
	/// </summary>
	public event UserGroupRemovingEventHandler UserGroupRemoving;
	/// <summary>
	/// Called after a usergroup gets removed
	/// </summary>
	/// <param name="e">The UserGroupEventArgs containing the UserGroup which was removed</param>
	internal virtual void OnUserGroupRemoving([NotNull] UserGroupEventArgs e)
	{
		UserGroupRemoving?.Invoke(this, e);
	}

	/// <summary>
	/// Occurs when the MetaTables are loaded
	/// </summary>
	public event EventHandler MetaTablesLoaded;

	/// <summary>
	/// Raises the <see cref="MetaTablesLoaded"/> event.
	/// </summary>
	/// <param name="e">Empty event arguments.</param>
	internal virtual void OnMetaTablesLoaded([NotNull] EventArgs e)
	{
		MetaTablesLoaded?.Invoke(this, e);
	}
	#endregion

	#region TopobaseVersion

	/// <summary>
	/// The version number of the current Topobase that is running
	/// </summary>
	[Obsolete("Do not use this field anymore. The assembly version is decoupled from the data model version.", false)]
	public static readonly string TopobaseVersion = InitVersionNumber();

	[NotNull]
	[Obsolete("Can be deleted as soon as field TopobaseVersion gets deleted", false)]
	private static string InitVersionNumber()
	{
		var v = typeof(SysConnection).Assembly.GetName().Version;
		return ((VersionNumber)v).ToString();
	}
	#endregion

	#region constructor

	/// <summary>
	/// Creates a new Systemconnection.
	/// </summary>
	/// <param name="identifier">A <see cref="ConnectionIdentifier"/> to be used to connect to the system database.</param>
	[DelegationMethod]
	public SysConnection([NotNull] ConnectionIdentifier identifier)
		: base(identifier)
	{
		iSysConnection = Factory.GetInstance(this).CreateSysConnection(this);
		InvokeSysConnectionCreated();
	}

	/// <summary>
	/// Creates a new Systemconnection.
	/// </summary>
	/// <param name="identifier">A <see cref="ConnectionIdentifier"/> to be used to connect to the system database.</param>
	/// <param name="pooling">If true the connection gets pooled and used again when a new connection to the same database and
	/// with the same username and the same parameters is opened.</param>
	[DelegationMethod]
	public SysConnection([NotNull] ConnectionIdentifier identifier, bool pooling)
		: base(identifier, pooling)
	{
		iSysConnection = Factory.GetInstance(this).CreateSysConnection(this);
		InvokeSysConnectionCreated();
	}

	private void InvokeSysConnectionCreated()
	{
		if (GetType() == typeof(SysConnection))
		{
			InvokeConnectionCreated();
		}
	}
	#endregion

	#region CurrentDataModelVersion/LatestDataModelVersion

	/// <summary>
	/// The VERSION in the TB_VERSION table of the database.
	/// </summary>
	[NotNull]
	[DelegationMethod]
	[Obsolete("Use CurrentDataModelVersion.ToString() instead", false)]
	public string UserCurrentVersion => CurrentDataModelVersion.ToString();

	/// <summary>
	/// The VERSION in the TB_VERSION table of the database
	/// </summary>
	[NotNull]
	public VersionNumber CurrentDataModelVersion
	{
		get
		{
			return GetCurrentDataModelVersion(out _);
		}
	}

	/// <summary>
	/// The VERSION in the TB_VERSION table of the database
	/// </summary>
	[NotNull]
	public VersionNumber GetCurrentDataModelVersion([CanBeNull] out string versionReleaseString)
	{
		return GetCurrentDataModelVersion(out versionReleaseString, out _, out _);
	}

	/// <summary>
	/// The VERSION in the TB_VERSION table of the database
	/// </summary>
	[NotNull]
	public VersionNumber GetCurrentDataModelVersion([CanBeNull] out string versionReleaseString, [CanBeNull] out VersionNumber minimalVersionNumber, [CanBeNull] out string minimalVersionNumberReason)
	{
		try
		{
			string sql = string.Format("select {0}, {1}, {2}, {3} from {4}", VERSION_ATTR_VERSION_NUMBER, VERSION_ATTR_CAPTION, VERSION_ATTR_MIN_VERSION, VERSION_ATTR_MIN_VERSION_REASON, VERSION_TABLE_NAME);
			using (Command command = new Command(sql, this))
			{
				using (DataReader reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						versionReleaseString = reader.GetString(1);
						VersionNumber.TryParse(reader.GetString(2) ?? string.Empty, out minimalVersionNumber);
						minimalVersionNumberReason = reader.GetString(3);
						return VersionNumber.Parse(reader.GetString(0) ?? string.Empty);
					}
				}
			}
		}
		catch (Exception.DbException.MissingOrInvalidColumnNameException)
		{
			// There may be database configurations with the TB_VERSION table but no available attributes
			// for the version release string and the minimum version number. Selecting all resulted
			// in errors for this kind of database. This is why only the VERSION_NUMBER (the only
			// attribute that has been around long enough) is selected.

			string sql = string.Format("select {0} from {1}", VERSION_ATTR_VERSION_NUMBER, VERSION_TABLE_NAME);
			using (var command = new Command(sql, this))
			{
				using (var reader = command.ExecuteReader())
				{
					if (reader.Read())
					{
						versionReleaseString = null;
						minimalVersionNumber = null;
						minimalVersionNumberReason = null;
						return VersionNumber.Parse(reader.GetString(0) ?? string.Empty);
					}
				}
			}
		}
		versionReleaseString = null;
		minimalVersionNumber = null;
		minimalVersionNumberReason = null;
		// A first version for which the VERSION table exists
		return new VersionNumber(3, 0, 0);
	}

	/// <summary>
	/// The latest System User version that this application was built for.
	/// This is provided by the IDataModelService registered with the ServiceRegistry.
	/// </summary>
	[NotNull]
	[DelegationMethod]
	[Obsolete("Use LatestDataModelVersion.ToString() instead", false)]
	public string UserLatestVersion => LatestDataModelVersion.ToString();

	/// <summary>
	/// The latest System User version that this application was built for.
	/// This is provided by the IDataModelService registered with the ServiceRegistry.
	/// </summary>
	[NotNull]
	public VersionNumber LatestDataModelVersion
	{
		get
		{
			return GetLatestDataModelVersion(out _);
		}
	}

	/// <summary>
	/// The latest System User version that this application was built for.
	/// This is provided by the IDataModelService registered with the ServiceRegistry.
	/// </summary>
	/// <param name="versionReleaseString">A full version release string for the version number returned by this method.
	/// For example "3.2 Release 2016 (Build 16.0.38.1-1)". Might be <c>null</c>.</param>
	/// <returns>A non-null version number.</returns>
	/// <exception cref="System.InvalidOperationException">Thrown when the IDataModelService can't be resolved.</exception>
	[NotNull]
	public VersionNumber GetLatestDataModelVersion([CanBeNull] out string versionReleaseString)
	{
		PlugInSupport.EnsurePlugInsLoaded(PlugInType.ServiceRegistryContainer);
		var dataModelService = (IDataModelService)ServiceRegistry.GlobalServices.GetService(typeof(IDataModelService));
		if (dataModelService == null)
		{
			throw new InvalidOperationException("The internal data model can't be loaded. No version number is available since no IDataModelService service is available.");
		}
		VersionNumber latestSystemUserVersion = (VersionNumber)dataModelService.LatestSystemUserVersion;
		versionReleaseString = dataModelService.LatestVersionReleaseString;
		return latestSystemUserVersion;
	}
	#endregion

	#region IsTopobaseSystemUser / IsGuest

	/// <summary>
	/// Indicates is this connection is a connection to a Topobase System Database or not
	/// </summary>
	[DelegationMethod]
	public bool IsTopobaseSystemUser
	{
		get
		{
			return iSysConnection.IsTopobaseSystemUser;
		}
	}

	/// <summary>
	/// Indicates wether the dbuser of this connection is the Topobase guest user.
	/// </summary>
	[DelegationMethod]
	public bool IsGuestUser
	{
		get
		{
			if (!isGuestUser.HasValue)
			{
				isGuestUser = iSysConnection.IsGuestUser;
			}

			return isGuestUser.Value;
		}
	}
	#endregion

	#region SetSelectedUser & SetSelectedUserToOSUser

	/// <summary>
	/// Tries to set the selected user for subsequent operations, that have no user parameter
	/// </summary>
	/// <param name="name">Name of the selected user</param>
	/// <param name="password">Password of the user</param>
	/// <returns>User</returns>
	/// <exception cref="InvalidUsernameException">If the username is invalid for the current connection</exception>
	/// <exception cref="InvalidPasswordException">If the password is invalid for the current connection</exception>
	[NotNull]
	public User SetSelectedUser([NotNull] string name, [CanBeNull] string password)
	{
		if (name == null)
		{
			throw new InvalidUsernameException("name");
		}
		var user = Users[name];
		if (user == null)
		{
			throw new InvalidUsernameException(name);
		}
		if (string.IsNullOrEmpty(password))
		{
			password = name.ToUpper();
		}
		if (user.Password != null && !user.Password.Equals(password))
		{
			throw new InvalidPasswordException();
		}
		SelectedUser = user;
		return user;
	}

	/// <summary>
	/// Sets the current user to the os user or "olduser" (topobase 4 user)
	/// </summary>
	[NotNull]
	[BlameCallerForException(typeof(InvalidUsernameException))]
	public User SetSelectedUserToOSUser()
	{
		// http://msdn.microsoft.com/en-us/library/system.environment.username.aspx
		string osUserName = System.Environment.UserName;
		return SetSelectedUserToOSUser(osUserName);
	}

	/// <summary>
	/// Sets the current user to the os user or "olduser" (topobase 4 user)
	/// </summary>
	/// <param name="loginPrincipal">The WindowsPrincipal corresponding to the login user; can't be <c>null</c>.</param>
	[NotNull]
	[BlameCallerForException(typeof(InvalidUsernameException))]
	public User SetSelectedUserToOSUser([NotNull] IPrincipal loginPrincipal)
	{
		if (loginPrincipal == null)
		{
			throw new ArgumentNullException("loginPrincipal");
		}
		string osUserName = loginPrincipal.Identity.Name;
		int domainLoc = osUserName.IndexOf("\\\\", StringComparison.Ordinal);
		// The result for Terminal Server sessions contains two '\' characters
		// and BOTH characters have to be removed.
		if (domainLoc > 0)
		{
			osUserName = osUserName.Substring(domainLoc + 2);
		}
		domainLoc = osUserName.IndexOf("\\", StringComparison.Ordinal);
		if (domainLoc > 0)
		{
			osUserName = osUserName.Substring(domainLoc + 1);
		}
		return SetSelectedUserToOSUser(osUserName);
	}

	[NotNull]
	private User SetSelectedUserToOSUser([NotNull] string osUserName)
	{
		if (osUserName == null)
		{
			throw new InvalidUsernameException(osUserName);
		}
		var user = Users[osUserName];
		if (user == null)
		{
			throw new InvalidUsernameException(osUserName);
		}
		SelectedUser = user;
		return user;
	}
	#endregion

	#region SelectedUser
	[CanBeNull]
	private string selectedUserName;

	/// <summary>
	/// The selected system database user, or <c>null</c> if no user is selected.
	/// </summary>
	[CanBeNull]
	public User SelectedUser
	{
		get
		{
			if (selectedUserName == null)
			{
				return null;
			}
			return Users[selectedUserName];
		}
		set
		{
			if (value == null)
			{
				selectedUserName = null;
			}
			else
			{
				selectedUserName = value.Name;
			}
		}
	}
	#endregion

	#region References to the IM Metatable collections

	/// <summary>
	/// The collection of documents
	/// </summary>
	[CanBeNull]
	public Documents Documents
	{
		get
		{
			return documents;
		}
	}

	/// <summary>
	/// The collection of workspaces
	/// </summary>
	[CanBeNull]
	public Workspaces Workspaces
	{
		get
		{
			return workspaces;
		}
	}

	/// <summary>
	/// Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of <see cref="DocumentViews"/>.
	/// </summary>
	[CanBeNull]
	[Obsolete("Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of DocumentViews.", false)]
	public DocumentViews DocumentViews
	{
		get
		{
			return new DocumentViews(this);
		}
	}

	/// <summary>
	/// Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of <see cref="WorkspaceDocumentViews"/>. Use property <see cref="WorkspaceDocument"/> instead.
	/// </summary>
	[CanBeNull]
	[Obsolete("Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of WorkspaceDocumentViews. Use property WorkspaceDocument instead.", false)]
	public WorkspaceDocumentViews WorkspaceDocumentViews
	{
		get
		{
			return new WorkspaceDocumentViews(this);
		}
	}

	/// <summary>
	/// Details of the document used in the workspace.
	/// </summary>
	[CanBeNull]
	public WorkspaceDocumentList WorkspaceDocumentList
	{
		get
		{
			return workspaceDocumentList;
		}
	}

	/// <summary>
	/// Viewports are now Document dependent, use TBConnection.Viewports
	/// </summary>
	[CanBeNull]
	[Obsolete("Viewports are now Document dependent, use TBConnection.Viewports", true)]
	public Viewports Viewports
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Viewports are now Document dependent, use TBConnection.Viewports
	/// </summary>
	[CanBeNull]
	[Obsolete("Viewports are now Document dependent, use TBConnection.Viewports", true)]
	public DocumentViewViewports DocumentViewViewports
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList
	/// </summary>
	[CanBeNull]
	[Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList", true)]
	public DocumentViewExplorerGroups DocumentViewExplorerGroups
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// The collection of usergroups
	/// </summary>
	[CanBeNull]
	public UserGroups UserGroups
	{
		get
		{
			return userGroups;
		}
	}

	/// <summary>
	/// The collection of users
	/// </summary>
	[NotNull]
	public Users Users
	{
		get
		{
			if (users == null)
			{
				users = new Users(this);
			}
			return users;
		}
	}

	/// <summary>
	/// The collection of usergroup workspaces
	/// </summary>
	[CanBeNull]
	public UserGroupWorkspaces UserGroupWorkspaces
	{
		get
		{
			return ugw;
		}
	}

	/// <summary>
	/// The collection of functional items
	/// </summary>
	[CanBeNull]
	public FunctionalItemList FunctionalItems
	{
		get
		{
			return functionalItemList;
		}
	}

	/// <summary>
	/// The collection of functional item filters
	/// </summary>
	[CanBeNull]
	public FunctionalItemFilterList FunctionalItemFilters
	{
		get
		{
			return functionalItemFilterList;
		}
	}

	/// <summary>
	/// The collection of settings
	/// </summary>
	[CanBeNull]
	public TbSettingList TbSettings
	{
		get
		{
			return settingList;
		}
	}

	/// <summary>
	/// The collection of setting collections
	/// </summary>
	[CanBeNull]
	public TbSettingsCollectionList TbSettingCollections
	{
		get
		{
			return settingCollectionList;
		}
	}
	#endregion

	#region Loading of the MetaData

	/// <summary>
	/// Loads all MetaData for the selected user
	/// </summary>
	public void LoadMetaTables()
	{
		Users.Reset();
		if (SelectedUser != null)
		{
			ILog performanceLogger = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
			Guid opId = Guid.Empty;
			try
			{
				if (performanceLogger.IsDebugEnabled)
				{
					opId = Guid.NewGuid();
					performanceLogger.DebugFormat(PerformanceStrings.BeginOperation, opId, "LoadMetaTable System");
					if (PerformanceStrings.LogStackTrace)
					{
						performanceLogger.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
					}
				}

				Hashtable connections = new Hashtable();
				if (Documents != null)
				{
					for (int i = 0; i < Documents.Count; i++)
					{
						var doc = Documents[i];
						if (doc.TBConnectionIsOpen)
						{
							connections.Add(doc.ID, doc.TBConnection);
						}
					}
				}

				// Remove the Cached Schema Info and re-prefetch it
				this.ClearCachedSchemaInfo();
				this.GetSchemaInfo().PreFetch(TableMetaData.sysMetaTableNamesPreFetch);

				if (workspaces == null)
				{
					workspaces = new Workspaces(this);
				}
				if (documents == null)
				{
					documents = new Documents(this);
				}
				if (userGroups == null)
				{
					userGroups = new UserGroups(this);
				}
				if (ugw == null)
				{
					ugw = new UserGroupWorkspaces(this);
				}
				if (functionalItemList == null)
				{
					functionalItemList = new FunctionalItemList(this);
				}
				if (functionalItemFilterList == null)
				{
					functionalItemFilterList = new FunctionalItemFilterList(this);
				}
				if (settingList == null)
				{
					settingList = new TbSettingList(this);
				}
				if (settingCollectionList == null)
				{
					settingCollectionList = new TbSettingsCollectionList(this);
				}
				if (workspaceDocumentList == null)
				{
					workspaceDocumentList = new WorkspaceDocumentList(this);
				}

				workspaces.Load();
				documents.Load(connections);
				userGroups.Load();
				ugw.Load();
				functionalItemList.Reset();
				functionalItemFilterList.Reset();
				settingList.Reset();
				settingCollectionList.Reset();
				workspaceDocumentList.Reset();

				OnMetaTablesLoaded(EventArgs.Empty);
				metaTablesLoaded = true;
			}
			finally
			{
				performanceLogger.DebugFormat(PerformanceStrings.EndOperation, opId);
			}
		}
	}

	/// <summary>
	/// True if the metatables where loaded, false otherwise
	/// </summary>
	public bool HasMetaTablesLoaded
	{
		get
		{
			return metaTablesLoaded;
		}
	}
	#endregion

	#region CheckVersion

	/// <summary>
	/// Checks the version of the system database, determining if it can be used with the current 
	/// topobase version or not.
	/// </summary>
	/// <returns>int value indicating, if the version of the database is compatible or not</returns>
	/// <remarks>
	/// For an enumeration of the values see <br />
	/// StructureVersionAutoInstallable <br />
	/// StructureVersionCompatible <br />
	/// StructureVersionNumberFormatException <br />
	/// StructureVersionOutDated <br />
	/// </remarks>
	public int CheckStructureVersion()
	{
		return CheckStructureVersion(out _);
	}

	/// <summary>
	/// Checks the version of the system database, determining if it can be used with the current 
	/// topobase version or not.
	/// </summary>
	/// <returns>int value indicating, if the version of the database is compatible or not</returns>
	/// <remarks>
	/// For an enumeration of the values see <br />
	/// StructureVersionAutoInstallable <br />
	/// StructureVersionCompatible <br />
	/// StructureVersionNumberFormatException <br />
	/// StructureVersionOutDated <br />
	/// </remarks>
	public int CheckStructureVersion([CanBeNull] out string errorMessage)
	{
		return CheckStructureVersion(out errorMessage, out _);
	}

	/// <summary>
	/// Checks the version of the system database, determining if it can be used with the current 
	/// topobase version or not.
	/// </summary>
	/// <returns>int value indicating, if the version of the database is compatible or not</returns>
	/// <remarks>
	/// For an enumeration of the values see <br />
	/// StructureVersionAutoInstallable <br />
	/// StructureVersionCompatible <br />
	/// StructureVersionNumberFormatException <br />
	/// StructureVersionOutDated <br />
	/// </remarks>
	public int CheckStructureVersion([CanBeNull] out string errorMessage, [CanBeNull] out string versionNumberDetails)
	{
		IDbDataModel dataModel = Factory.GetInstance(this).CreateDbDataModel(this);
		if (!dataModel.CheckDataModelCompatibility(out errorMessage))
		{
			versionNumberDetails = string.Empty;
			return (int)StructureVersionNumberError.Undefined;
		}

		VersionNumber applicationVersion = GetLatestDataModelVersion(out string applicationVersionReleaseString);
		VersionNumber systemUserVersion = GetCurrentDataModelVersion(out string systemUserVersionReleaseString, out var minimalVersionNumber, out string minimalVersionReason);
		if (string.Equals(applicationVersionReleaseString, systemUserVersionReleaseString, StringComparison.CurrentCultureIgnoreCase)
				&& applicationVersion != systemUserVersion)
		{
			systemUserVersionReleaseString = null;
		}
		else if (!string.Equals(applicationVersionReleaseString, systemUserVersionReleaseString, StringComparison.CurrentCultureIgnoreCase)
			&& applicationVersion == systemUserVersion)
		{
			systemUserVersionReleaseString = applicationVersionReleaseString;
		}

		int? returnResult = null;
		if (VersionNumber.CompatibleWith(applicationVersion, systemUserVersion))
		{
			if (minimalVersionNumber != null && minimalVersionNumber > applicationVersion)
			{
				errorMessage = !string.IsNullOrEmpty(minimalVersionReason) ? minimalVersionReason : Resources.ApplicationTooOldToConnectToSystemUserFallbackText;
				returnResult = (int)StructureVersionNumberError.Undefined;
			}
			else
			{
				errorMessage = null;
				returnResult = (int)StructureVersionNumberError.NoUpdate;
			}
		}
		else
		{
			errorMessage = null;
		}

		applicationVersionReleaseString = applicationVersionReleaseString ?? applicationVersion.ToString();

		if (string.IsNullOrEmpty(systemUserVersionReleaseString))
		{
			var dataModelService = default(IDataModelService);
			if (ServiceRegistry.GlobalServices.TryGetService(out dataModelService))
			{
				systemUserVersionReleaseString = dataModelService.GetLegacyReleaseStringForSystemUserVersion(systemUserVersion);
			}
			if (string.IsNullOrEmpty(systemUserVersionReleaseString))
			{
				systemUserVersionReleaseString = systemUserVersion.ToString();
			}
		}
		if (returnResult == (int)StructureVersionNumberError.NoUpdate)
		{
			versionNumberDetails = null;
		}
		else if (minimalVersionNumber == null || minimalVersionNumber <= applicationVersion)
		{
			versionNumberDetails = string.Format(Resources.SysConnectionVersionNumberDetailsFormat, applicationVersionReleaseString,
				systemUserVersionReleaseString);
		}
		else
		{
			versionNumberDetails = string.Format(Resources.SysConnectionVersionNumberDetailsFormatWithMinVersion,
				applicationVersionReleaseString, systemUserVersionReleaseString, minimalVersionNumber);
		}

		if (returnResult == null)
		{
			returnResult = applicationVersion.CompareTo(systemUserVersion);
			// Can only check if Database is newer or not, can't check minor version here, this version has no minor 
			if (returnResult > (int)StructureVersionNumberError.NoUpdate)
			{
				if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.MergeClient)
				{
					errorMessage = Resources.ApplicationNewerThanSystemDataModel;
				}
				else
				{
					errorMessage = string.Format(Resources.ApplicationNewerThanSystemDataModelUpdateAdvice, Resources.ApplicationNewerThanSystemDataModel);
				}
			}
			else if (returnResult < (int)StructureVersionNumberError.NoUpdate)
			{
				errorMessage = Resources.SystemDataModelNewerThanApplication;
			}
			else
			{
				versionNumberDetails = null;
			}
		}

		bool databaseModified = dataModel.HasPendingUpdates(out var dataModelUpdateSteps);
		if (returnResult > (int)StructureVersionNumberError.NoUpdate || (returnResult == (int)StructureVersionNumberError.NoUpdate && databaseModified))
		{
			if (returnResult > (int)StructureVersionNumberError.NoUpdate)
			{
				if (databaseModified)
				{
					errorMessage = string.Format(Resources.DbDataModelHasToBeUpdatedX, errorMessage);
				}
			}
			else
			{
				errorMessage = string.Format(Resources.DbDataModelHasToBeUpdatedX, string.Empty);
				returnResult = (int)StructureVersionNumberError.RequiredUpdate;
			}

			if (databaseModified)
			{
				var detailsBuilder = new System.Text.StringBuilder();
				detailsBuilder.AppendLine(Resources.DbDataModelAvailableUpdates);
				foreach (var updateStep in dataModelUpdateSteps)
				{
					detailsBuilder.Append("- ");
					detailsBuilder.AppendLine(updateStep.Key);
				}
				if (!string.IsNullOrEmpty(versionNumberDetails))
				{
					detailsBuilder.Append(versionNumberDetails);
				}
				versionNumberDetails = detailsBuilder.ToString();
			}
		}

		return returnResult.Value;
	}
	#endregion
}

/// <summary>
/// Abstractbase for the MetaTables of the system database
/// </summary>
public abstract class SysMetaTableRow
{
	/// <summary>
	/// The SysConnection to be used to work with this row
	/// </summary>
	protected SysConnection myConnection;

	/// <summary>
	/// The referenced table
	/// </summary>
	protected DBTable table;

	/// <summary>
	/// The row this object is working on
	/// </summary>
	protected Row myRow;

	/// <summary>
	/// Creates a SysMetaTableRow
	/// </summary>
	/// <param name="connection">The connection the row belongs to</param>
	/// <param name="row">An existing Row to use</param>
	internal SysMetaTableRow(SysConnection connection, Row row)
	{
		myConnection = connection;
		table = row.Table as DBTable;
		myRow = row;
	}

	/// <summary>
	/// Creates a new SysMetaTableRow
	/// </summary>
	/// <param name="connection">The connection the row belongs to</param>
	/// <param name="table">The DBTable the Row belongs to</param>
	internal SysMetaTableRow(SysConnection connection, DBTable table)
	{
		myConnection = connection;
		this.table = table;
		myRow = table.CreateRow();
	}

	/// <summary>
	/// Gets/Sets the ID of this Objekt
	/// </summary>
	public Guid ID
	{
		get
		{
			return myRow.Attributes.Get("ID").ValueGuid;
		}
		set
		{
			myRow.Attributes.Get("ID").Value = value;
		}
	}

	/// <summary>
	/// The sysconnection this object is bound to.
	/// </summary>
	public SysConnection Connection
	{
		get
		{
			return myConnection;
		}
	}

	/// <summary>
	/// The row this object is working on.
	/// </summary>
	public Row Row
	{
		get
		{
			return myRow;
		}
	}
	/// <summary>
	/// Returns true if any of the attributes of this object has been modified but not yet updated
	/// </summary>
	public virtual bool Modified
	{
		get
		{
			foreach (Attribute attrib in myRow.Attributes)
			{
				if (attrib.Modified)
				{
					return true;
				}
			}
			return false;
		}
		set
		{
			foreach (Attribute attrib in myRow.Attributes)
			{
				attrib.Modified = value;
			}
		}
	}

	/// <summary>
	/// Updates this object in the attached systemdatabase
	/// </summary>
	/// <returns>
	/// true, if the update was successful or there was no need to update
	/// false, if an error occurred.
	/// </returns>
	public virtual bool Update()
	{
		if (!Modified)
		{
			return true;
		}

		if (table.UpdateRow(ref myRow))
		{
			Modified = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets this object to the state it had when last updated from the attached systemdatabase
	/// </summary>
	public void Reset()
	{
		Reset(table.GetRow(ID));
	}

	/// <summary>
	/// Resets this object to the state it had when last updated from the attached systemdatabase
	/// </summary>
	internal virtual void Reset(Row row)
	{
		myRow = row;
	}
}
