namespace Autodesk.Connectivity.WebServices.WCF.ExternalSyncSvc
{
	#region Using Directives

	using System.CodeDom.Compiler;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.ServiceModel;
	using System.ServiceModel.Channels;

	#endregion

	[GeneratedCode("System.ServiceModel", "4.0.0.0"),
		DebuggerStepThrough,
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
	internal sealed class ExternalSyncServiceClient : WebServiceBaseWCF<ExternalSyncService>, ExternalSyncService, IExternalSyncServiceWebServiceInternal
	{
		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public ExternalSyncServiceClient()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public ExternalSyncServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
		{
		}

		public ExtSyncTask AddExtSyncTask(long entityId, string entityClassId, string extSyncConfigId, string workflowType, string desc, NameValuePair[] taskParamArray)
		{
			return Channel.AddExtSyncTask(entityId, entityClassId, extSyncConfigId, workflowType, desc, taskParamArray);
		}

		public ExtSyncTask[] AddExtSyncTasks(long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions)
		{
			return Channel.AddExtSyncTasks(entityIds, entityClassId, extSyncConfigId, workflowType, descriptions);
		}

		public void CleanupExtSyncInfos(string[] infoNames)
		{
			Channel.CleanupExtSyncInfos(infoNames);
		}

		public void DeleteExtSyncTaskById(long taskId)
		{
			Channel.DeleteExtSyncTaskById(taskId);
		}

		public ExtSyncConfig[] GetAllExtSyncConfigs()
		{
			return Channel.GetAllExtSyncConfigs();
		}

		public ExtSyncConfig GetExtSyncConfig(string id)
		{
			return Channel.GetExtSyncConfig(id);
		}

		public bool GetExtSyncEnabled()
		{
			return Channel.GetExtSyncEnabled();
		}

		public EntAttr GetExtSyncInfoByItemIterationId(long itemIterationId, string infoName)
		{
			return Channel.GetExtSyncInfoByItemIterationId(itemIterationId, infoName);
		}

		public EntAttr GetExtSyncInfoByItemMasterId(long itemMasterId, string infoName)
		{
			return Channel.GetExtSyncInfoByItemMasterId(itemMasterId, infoName);
		}

		public ExtSyncTask GetExtSyncTask(long taskId)
		{
			return Channel.GetExtSyncTask(taskId);
		}

		public ExtSyncTask[] GetExtSyncTasks()
		{
			return Channel.GetExtSyncTasks();
		}

		public ExtSyncTask ReserveExtSyncTaskById(long taskId)
		{
			return Channel.ReserveExtSyncTaskById(taskId);
		}

		public ExtSyncTask ResubmitExtSyncTaskById(long taskId)
		{
			return Channel.ResubmitExtSyncTaskById(taskId);
		}

		public ExtSyncConfig SetExtSyncConfig(string id, string config)
		{
			return Channel.SetExtSyncConfig(id, config);
		}

		public void UpdateExtSyncTaskResult(long taskId, bool succeed, string message)
		{
			Channel.UpdateExtSyncTaskResult(taskId, succeed, message);
		}
	}
}
