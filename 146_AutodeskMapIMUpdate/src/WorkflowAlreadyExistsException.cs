using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a requested workflow already exist.
	/// </summary>
	[Serializable]
	public sealed class WorkflowAlreadyExistsException : StructureUpdateException {
		/// <summary>
		/// Gets the requested workflow name, which already exist.
		/// </summary>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public readonly string WorkflowName;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="workflowName">The already existing requested workflow name</param>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		internal WorkflowAlreadyExistsException ([NotNull] string workflowName) : base(string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextWorkflowExists, workflowName)) {
			// The name is stored apart from the message so callers can read it without parsing
			// localized text. It must also be written in GetObjectData or it is lost on
			// deserialization.
			WorkflowName = workflowName;
		}

		private WorkflowAlreadyExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) {
			// The key must match the one used in GetObjectData exactly. If the key is missing from
			// the data, GetString throws instead of returning null.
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
			// Writes the workflow name under the key that the serialization constructor reads
			// back. Renaming either key breaks reading exceptions that were serialized earlier.
			info.AddValue("WorkflowName", WorkflowName);
			// The base call is required: it stores the message and the other standard exception
			// state. Leaving it out would bring back an exception with only the workflow name.
			base.GetObjectData(info, context);
		}
	}
}
