using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.WebServices
{
	public interface IExternalSyncService
	{
		ExtSyncTask AddExtSyncTask(long entityId, string entityClassId, string extSyncConfigId, string workflowType, string desc, NameValuePair[] taskParamArray);

		ExtSyncTask[] AddExtSyncTasks(long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions);

		void CleanupExtSyncInfos(string[] infoNames);

		void DeleteExtSyncTaskById(long taskId);

		ExtSyncConfig[] GetAllExtSyncConfigs();

		ExtSyncConfig GetExtSyncConfig(string id);

		bool GetExtSyncEnabled();

		EntAttr GetExtSyncInfoByItemIterationId(long itemIterationId, string infoName);

		EntAttr GetExtSyncInfoByItemMasterId(long itemMasterId, string infoName);

		ExtSyncTask GetExtSyncTask(long taskId);

		ExtSyncTask[] GetExtSyncTasks();

		ExtSyncTask ReserveExtSyncTaskById(long taskId);

		ExtSyncTask ResubmitExtSyncTaskById(long taskId);

		ExtSyncConfig SetExtSyncConfig(string id, string config);

		void UpdateExtSyncTaskResult(long taskId, bool succeed, string message);
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public enum ExtSyncStatus
	{

		Ready,

		Running,

		Success,

		Failure,

		Suspended,
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class ExtSyncConfig
	{

		private string idField;

		private string contentField;

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Content
		{
			get
			{
				return this.contentField;
			}
			set
			{
				this.contentField = value;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public ExtSyncConfig()
		{
		}
	}

	[System.Diagnostics.DebuggerStepThrough]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("WebServiceProxyUpdater", "1.0.0.0")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	public class ExtSyncTask
	{

		private NameValuePair[] paramArrayField;

		private long idField;

		private string typeField;

		private string descriptionField;

		private long vaultIdField;

		private int priorityField;

		private string entityIdField;

		private string entityClassIdField;

		private string extSyncConfigIdField;

		private string workflowTypeField;

		private long createUserIdField;

		private string createUserNameField;

		private System.DateTime createDateField;

		private ExtSyncStatus statusCodeField;

		private string statusMsgField;

		[System.Xml.Serialization.XmlArrayAttribute(Order = 0)]
		public NameValuePair[] ParamArray
		{
			get
			{
				return this.paramArrayField;
			}
			set
			{
				this.paramArrayField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public long Id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string Description
		{
			get
			{
				return this.descriptionField;
			}
			set
			{
				this.descriptionField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public long VaultId
		{
			get
			{
				return this.vaultIdField;
			}
			set
			{
				this.vaultIdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public int Priority
		{
			get
			{
				return this.priorityField;
			}
			set
			{
				this.priorityField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string EntityId
		{
			get
			{
				return this.entityIdField;
			}
			set
			{
				this.entityIdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string EntityClassId
		{
			get
			{
				return this.entityClassIdField;
			}
			set
			{
				this.entityClassIdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ExtSyncConfigId
		{
			get
			{
				return this.extSyncConfigIdField;
			}
			set
			{
				this.extSyncConfigIdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string WorkflowType
		{
			get
			{
				return this.workflowTypeField;
			}
			set
			{
				this.workflowTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public long CreateUserId
		{
			get
			{
				return this.createUserIdField;
			}
			set
			{
				this.createUserIdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string CreateUserName
		{
			get
			{
				return this.createUserNameField;
			}
			set
			{
				this.createUserNameField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public System.DateTime CreateDate
		{
			get
			{
				return this.createDateField;
			}
			set
			{
				this.createDateField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public ExtSyncStatus StatusCode
		{
			get
			{
				return this.statusCodeField;
			}
			set
			{
				this.statusCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string StatusMsg
		{
			get
			{
				return this.statusMsgField;
			}
			set
			{
				this.statusMsgField = value;
			}
		}

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public ExtSyncTask()
		{
		}
	}

	public abstract class ExternalSyncServiceBase : ServiceBase<IExternalSyncService>, IExternalSyncServiceWebService, IWebService, IExternalSyncService
	{
		internal const string RelativeUrl = "/AutodeskDM/Services/v32/ExternalSyncService.svc";

		protected ExternalSyncServiceBase(IExternalSyncServiceWebServiceInternal service) : base(service, service)
		{
		}

		protected ExtSyncTask AddExtSyncTask_(long entityId, string entityClassId, string extSyncConfigId, string workflowType, string desc, NameValuePair[] taskParamArray)
		{
			return Service.AddExtSyncTask(entityId, entityClassId, extSyncConfigId, workflowType, desc, taskParamArray);
		}

		protected ExtSyncTask[] AddExtSyncTasks_(long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions)
		{
			return Service.AddExtSyncTasks(entityIds, entityClassId, extSyncConfigId, workflowType, descriptions);
		}

		protected void CleanupExtSyncInfos_(string[] infoNames)
		{
			Service.CleanupExtSyncInfos(infoNames);
		}

		protected void DeleteExtSyncTaskById_(long taskId)
		{
			Service.DeleteExtSyncTaskById(taskId);
		}

		protected ExtSyncConfig[] GetAllExtSyncConfigs_()
		{
			return Service.GetAllExtSyncConfigs();
		}

		protected ExtSyncConfig GetExtSyncConfig_(string id)
		{
			return Service.GetExtSyncConfig(id);
		}

		protected bool GetExtSyncEnabled_()
		{
			return Service.GetExtSyncEnabled();
		}

		protected EntAttr GetExtSyncInfoByItemIterationId_(long itemIterationId, string infoName)
		{
			return Service.GetExtSyncInfoByItemIterationId(itemIterationId, infoName);
		}

		protected EntAttr GetExtSyncInfoByItemMasterId_(long itemMasterId, string infoName)
		{
			return Service.GetExtSyncInfoByItemMasterId(itemMasterId, infoName);
		}

		protected ExtSyncTask GetExtSyncTask_(long taskId)
		{
			return Service.GetExtSyncTask(taskId);
		}

		protected ExtSyncTask[] GetExtSyncTasks_()
		{
			return Service.GetExtSyncTasks();
		}

		protected ExtSyncTask ReserveExtSyncTaskById_(long taskId)
		{
			return Service.ReserveExtSyncTaskById(taskId);
		}

		protected ExtSyncTask ResubmitExtSyncTaskById_(long taskId)
		{
			return Service.ResubmitExtSyncTaskById(taskId);
		}

		protected ExtSyncConfig SetExtSyncConfig_(string id, string config)
		{
			return Service.SetExtSyncConfig(id, config);
		}

		protected void UpdateExtSyncTaskResult_(long taskId, bool succeed, string message)
		{
			Service.UpdateExtSyncTaskResult(taskId, succeed, message);
		}

		public virtual ExtSyncTask AddExtSyncTask(long entityId, string entityClassId, string extSyncConfigId, string workflowType, string desc, NameValuePair[] taskParamArray)
		{
			return AddExtSyncTask_(entityId, entityClassId, extSyncConfigId, workflowType, desc, taskParamArray);
		}

		public virtual ExtSyncTask[] AddExtSyncTasks(long[] entityIds, string entityClassId, string extSyncConfigId, string workflowType, string[] descriptions)
		{
			return AddExtSyncTasks_(entityIds, entityClassId, extSyncConfigId, workflowType, descriptions);
		}

		public virtual void CleanupExtSyncInfos(string[] infoNames)
		{
			CleanupExtSyncInfos_(infoNames);
		}

		public virtual void DeleteExtSyncTaskById(long taskId)
		{
			DeleteExtSyncTaskById_(taskId);
		}

		public virtual ExtSyncConfig[] GetAllExtSyncConfigs()
		{
			return GetAllExtSyncConfigs_();
		}

		public virtual ExtSyncConfig GetExtSyncConfig(string id)
		{
			return GetExtSyncConfig_(id);
		}

		public virtual bool GetExtSyncEnabled()
		{
			return GetExtSyncEnabled_();
		}

		public virtual EntAttr GetExtSyncInfoByItemIterationId(long itemIterationId, string infoName)
		{
			return GetExtSyncInfoByItemIterationId_(itemIterationId, infoName);
		}

		public virtual EntAttr GetExtSyncInfoByItemMasterId(long itemMasterId, string infoName)
		{
			return GetExtSyncInfoByItemMasterId_(itemMasterId, infoName);
		}

		public virtual ExtSyncTask GetExtSyncTask(long taskId)
		{
			return GetExtSyncTask_(taskId);
		}

		public virtual ExtSyncTask[] GetExtSyncTasks()
		{
			return GetExtSyncTasks_();
		}

		public virtual ExtSyncTask ReserveExtSyncTaskById(long taskId)
		{
			return ReserveExtSyncTaskById_(taskId);
		}

		public virtual ExtSyncTask ResubmitExtSyncTaskById(long taskId)
		{
			return ResubmitExtSyncTaskById_(taskId);
		}

		public virtual ExtSyncConfig SetExtSyncConfig(string id, string config)
		{
			return SetExtSyncConfig_(id, config);
		}

		public virtual void UpdateExtSyncTaskResult(long taskId, bool succeed, string message)
		{
			UpdateExtSyncTaskResult_(taskId, succeed, message);
		}
	}

	public sealed class ExternalSyncService : ExternalSyncServiceBase
	{
		internal ExternalSyncService(IExternalSyncServiceWebServiceInternal service) : base(service)
		{
		}

	}
}
