using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a requested workflow does not exist.
	/// </summary>
	[Serializable]
	public sealed class WorkflowNotExistsException : StructureUpdateException {
		/// <summary>
		/// Gets the requested workflow name.
		/// </summary>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public readonly string WorkflowName;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="workflowName">The requested workflow name</param>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		internal WorkflowNotExistsException ([NotNull] string workflowName) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextWorkflowNotExists, workflowName)) {
			// Kept as a separate field so handlers can tell which workflow was requested. The
			// message is formatted with the current culture and may differ between languages.
			WorkflowName = workflowName;
		}

		private WorkflowNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) {
			// Reads back the value written under "WorkflowName" in GetObjectData. Both sides must
			// use the same key string.
			WorkflowName = info.GetString("WorkflowName");
		}

		/// <summary>
		/// Gets the SerializationInfo populated with data.
		/// </summary>
		/// <param name="info">Serialization info, which will be populated with data</param>
		/// <param name="context">Streaming context</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		[SuppressMessage("CodeRush.Security", "CR0035:FindSecurityVulnerabilities", Justification = "That Base is called has a special meaning.")]
		public override void GetObjectData([NotNull] SerializationInfo info, StreamingContext context) {
			// Adds the only field this type has beyond the base exception. Without it, the name
			// would be lost when the exception is serialized across a boundary.
			info.AddValue("WorkflowName", WorkflowName);
			// Must run so the base message and stack state are serialized too. Otherwise the
			// deserialized instance would lose them.
			base.GetObjectData(info, context);
		}
	}
}
