using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System.Xml;

namespace Autodesk.Connectivity.WebServices
{
	[XmlType()]
	[Serializable]
	public sealed class ItemRollbackLifeCycleStateCommandEventArgs : WebServiceCommandEventArgs
	{
		public readonly long ItemIterationId;

		public Item ReturnValue
		{
			get;
			private set;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ItemRollbackLifeCycleStateCommandEventArgs(long itemIterationId)
		{
			ItemIterationId = itemIterationId;
		}

		internal override void SetReturnValue(object[] results)
		{
			ReturnValue = Util.DeepCopy((Item)results[0]);
		}
	}
	[XmlType()]
	[Serializable]
	[GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class Acct
	{
		private string nameField;

		private string emailField;

		private AuthTyp authField;

		private bool isActField;

		[XmlAttribute()]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[XmlAttribute()]
		public string Email
		{
			get
			{
				return this.emailField;
			}
			set
			{
				this.emailField = value;
			}
		}

		[XmlAttribute()]
		public AuthTyp Auth
		{
			get
			{
				return this.authField;
			}
			set
			{
				this.authField = value;
			}
		}

		[XmlAttribute()]
		public bool IsAct
		{
			get
			{
				return this.isActField;
			}
			set
			{
				this.isActField = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Acct()
		{
		}
	}
	[XmlType()]
	[Serializable]
	[GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class PasswordPolicySetting
	{
		private PasswordPolicyOptions passwordPolicyOptionsField;

		private int minPasswordLengthField;

		[XmlAttribute()]
		public PasswordPolicyOptions PasswordPolicyOptions
		{
			get
			{
				return this.passwordPolicyOptionsField;
			}
			set
			{
				this.passwordPolicyOptionsField = value;
			}
		}

		[XmlAttribute()]
		public int MinPasswordLength
		{
			get
			{
				return this.minPasswordLengthField;
			}
			set
			{
				this.minPasswordLengthField = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public PasswordPolicySetting()
		{
		}
	}
	[XmlType()]
	[Serializable]
	[GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class ProfileAttr
	{
		private long userGrpIdField;

		private long attrIdField;

		private string valueField;

		[XmlAttribute()]
		public long UserGrpId
		{
			get
			{
				return this.userGrpIdField;
			}
			set
			{
				this.userGrpIdField = value;
			}
		}

		[XmlAttribute()]
		public long AttrId
		{
			get
			{
				return this.attrIdField;
			}
			set
			{
				this.attrIdField = value;
			}
		}

		[XmlAttribute()]
		public string Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ProfileAttr()
		{
		}
	}
	[XmlType()]
	[Serializable]
	[GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class ProfileAttrDef
	{
		private long idField;

		private string nameField;

		private string activeDirMapField;

		private ProfileAssoc assocField;

		[XmlAttribute()]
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

		[XmlAttribute()]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[XmlAttribute()]
		public string ActiveDirMap
		{
			get
			{
				return this.activeDirMapField;
			}
			set
			{
				this.activeDirMapField = value;
			}
		}

		[XmlAttribute()]
		public ProfileAssoc Assoc
		{
			get
			{
				return this.assocField;
			}
			set
			{
				this.assocField = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ProfileAttrDef()
		{
		}
	}
	[XmlType()]
	[Serializable]
	[GeneratedCode("WebServiceProxyUpdater", "1.0.0.0")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class EmailTemplate
	{
		private long idField;

		private string nameField;

		private string descField;

		private string subjectField;

		private byte[] templateField;

		private bool isDefaultField;

		[XmlAttribute()]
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

		[XmlAttribute()]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[XmlAttribute()]
		public string Desc
		{
			get
			{
				return this.descField;
			}
			set
			{
				this.descField = value;
			}
		}

		[XmlAttribute()]
		public string Subject
		{
			get
			{
				return this.subjectField;
			}
			set
			{
				this.subjectField = value;
			}
		}

		[XmlAttribute(DataType="base64Binary")]
		public byte[] Template
		{
			get
			{
				return this.templateField;
			}
			set
			{
				this.templateField = value;
			}
		}

		[XmlAttribute()]
		public bool IsDefault
		{
			get
			{
				return this.isDefaultField;
			}
			set
			{
				this.isDefaultField = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public EmailTemplate()
		{
		}
	}
}
