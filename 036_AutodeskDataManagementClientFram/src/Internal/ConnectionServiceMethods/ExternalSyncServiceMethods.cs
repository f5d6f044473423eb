using System;
using System.Linq;
using System.ServiceModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.ConnectionServiceMethods
{
    using Connectivity.WebServices;
    using Currency.Connections;

    /// <summary>
	/// Class providing static methods that extend the <see cref="Connection"/> through its <see cref="Connection.WebServiceManager"/> property.<br />
	/// These methods constitute a some sort of additional functionality to the connection.<br />
	/// There is no functional difference between the static methods available on this class and an ordinary extension methods, apart from any editor support,
	/// the desire of the developer that any of those methods be added as part of an extended connection class, or similar scenarios.
	/// </summary>
	/// <remarks>Warning: these methods are not supported by Autodesk Support.</remarks>
	/// <since>Vault SDK 16.0</since>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
	public static class ExternalSyncServiceMethods
	{
		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetAllExtSyncConfigs"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncConfig[] GetAllExtSyncConfigs(this Connection vdfConn)
		{
			// The wrappers below all use one pattern: resolve the service through the checked
			// helper, then pass the arguments through unchanged and return the server's result as
			// is.
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetAllExtSyncConfigs();
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncConfig(System.String)"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncConfig GetExtSyncConfig(this Connection vdfConn, string extSyncConfigId)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncConfig(extSyncConfigId);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.SetExtSyncConfig(System.String,System.String)"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncConfig SetExtSyncConfig(this Connection vdfConn, string extSyncConfigId, string config)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.SetExtSyncConfig(extSyncConfigId, config);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.CleanupExtSyncInfos(System.String[])"/>
		/// <since>Vault SDK 16.0</since>
		public static void CleanupExtSyncInfos(this Connection vdfConn, string[] infoNames)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			// Nothing is returned, so failures reach the caller only as exceptions from the
			// service call.
			externalSyncService.CleanupExtSyncInfos(infoNames);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.AddExtSyncTasks(System.Int64[],System.String,System.String,System.String,System.String[])"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncTask[] AddExtSyncTasks(this Connection vdfConn, long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions)
		{
			// The id array and the descriptions array go to the server untouched; this method
			// checks neither their lengths nor whether they pair up.
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.AddExtSyncTasks(entityIds, entityClassId, extSyncConfigId, workflowType, descriptions);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncInfoByItemMasterId(System.Int64,System.String)"/>
		/// <since>Vault SDK 16.0</since>
		public static EntAttr GetExtSyncInfoByItemMasterId(this Connection vdfConn, long masterId, string infoName)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncInfoByItemMasterId(masterId, infoName);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncInfoByItemIterationId(System.Int64,System.String)"/>
		/// <since>Vault SDK 16.0</since>
		public static EntAttr GetExtSyncInfoByItemIterationId(this Connection vdfConn, long itemIterationId, string infoName)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncInfoByItemIterationId(itemIterationId, infoName);
		}

		/// <seealso cref="M:Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncEnabled"/>
		/// <since>Vault SDK 16.0</since>
		public static bool GetExtSyncEnabled(this Connection vdfConn)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncEnabled();
		}

		/// <seealso cref="Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncTask(System.Int64)"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncTask GetExtSyncTask(this Connection vdfConn, long taskId)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncTask(taskId);
		}

		/// <seealso cref="Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.GetExtSyncTasks"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncTask[] GetExtSyncTasks(this Connection vdfConn)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.GetExtSyncTasks();
		}

		/// <seealso cref="Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.ResubmitExtSyncTaskById(System.Int64)"/>
		/// <since>Vault SDK 16.0</since>
		public static ExtSyncTask ResubmitExtSyncTaskById(this Connection vdfConn, long taskId)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			return externalSyncService.ResubmitExtSyncTaskById(taskId);
		}

		/// <seealso cref="Autodesk.Connectivity.WebServices.ExternalSyncServiceBase.DeleteExtSyncTaskById(System.Int64)"/>
		/// <since>Vault SDK 16.0</since>
		public static void DeleteExtSyncTaskById(this Connection vdfConn, long taskId)
		{
			ExternalSyncService externalSyncService = GetExternalSyncService(vdfConn);

			// As with cleanup, a failed delete shows up only as an exception from the service.
			externalSyncService.DeleteExtSyncTaskById(taskId);
		}

		/// <summary>
		/// Gets the <see cref="Connectivity.WebServices.ExternalSyncService"/> from the specified <paramref name="vdfConn"/>.
		/// </summary>
		/// <param name="vdfConn">VDF connection.</param>
		/// <returns>The <see cref="Connectivity.WebServices.ExternalSyncService"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="vdfConn"/> is null</exception>
		/// <exception cref="ArgumentNullException">Web service manager type of <paramref name="vdfConn"/> is null</exception>
		/// <since>Vault SDK 16.0</since>
		private static ExternalSyncService GetExternalSyncService(Connection vdfConn)
		{
			// Every wrapper in this class calls this helper first, so a null connection fails here
			// with a named argument instead of a NullReferenceException inside the service call.
			if (vdfConn == null)
				throw new ArgumentNullException("vdfConn");

			// The cast to object forces a reference comparison, so any equality operator the
			// manager type defines is bypassed.
			if ((object)vdfConn.WebServiceManager == null)
				throw new ArgumentNullException("WebServiceManager");

			// The service comes from the connection's manager on each call and is never cached
			// here, so the wrappers always follow the manager the connection currently holds.
			return vdfConn.WebServiceManager.ExternalSyncService;
		}
	}
}
