using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a referenced intersection name required for intersection settings does not exist.
	/// </summary>
	[Serializable]
	public sealed class IntersectionNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="intersectionName">intersection name required for intersection settings that cannot be found.</param>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		public IntersectionNotExistsException ([NotNull] string intersectionName) : base(String.Format(Resources.errorIntersectionNotExist, intersectionName)) { }

		/// <summary>
		/// Deserialization constructor. The intersection name is kept only in the formatted message
		/// and has no field of its own to restore.
		/// </summary>
		private IntersectionNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
