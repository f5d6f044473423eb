using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Exception thrown when an attempt is made to run an utility model that does not exist.
	/// </summary>
	[Serializable]
	public sealed class UtilityModelNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="utilityName">The utility name that does not exist</param>
		/// <add key="public">internal</add>
		internal UtilityModelNotExistsException ([NotNull] string utilityName) : base(String.Format(Resources.errorUtilityModelNotExist, utilityName)) {
		}

		/// <summary>
		/// Rebuilds the exception during deserialization. The utility name is not kept as a field,
		/// so after a round trip it can only be read back from the message text.
		/// </summary>
		private UtilityModelNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
