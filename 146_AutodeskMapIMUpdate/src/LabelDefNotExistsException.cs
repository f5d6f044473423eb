using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Exception thrown when the specified label definition does not exist.
	/// </summary>
	[Serializable]
	public sealed class LabelDefNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="labelDefId">The label class id</param>
		/// <param name="labelFCName">The label feature class</param>
		/// <add key="public">All</add>
		public LabelDefNotExistsException (long labelDefId, [NotNull] string labelFCName) : base(string.Format(Resources.errorLabelIdNotExist2,labelDefId,labelFCName)) { }
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="labelDefName">The label name</param>
		/// <param name="labelFCName">The label feature class</param>
		/// <add key="public">All</add>
		public LabelDefNotExistsException([NotNull] string labelDefName, [NotNull] string labelFCName) : base(string.Format(Resources.errorLabelIdNotExist2,labelDefName,labelFCName)) { }

		/// <summary>
		/// Serialization constructor used when the exception is rebuilt from serialized data. No
		/// fields are added, so the message and inner state come back only through the base class.
		/// Keep it private because the type is sealed and only the serializer calls it.
		/// </summary>
		private LabelDefNotExistsException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
