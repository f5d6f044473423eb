using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when an attempt is made to get or delete an attribute that does not exist.
	/// </summary>
	[Serializable]
	public sealed class AttributeNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="tableName">Name of the table not containing the attribute</param>
		/// <add key="public">internal</add>
		internal AttributeNotExistsException ([NotNull] string tableName, [NotNull] string attributeName) : base(string.Format(Resources.errorNotContainsAttribute2, tableName, attributeName)) { }

		/// <inheritdoc />
		/// <add key="public">All</add>
		private AttributeNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
