using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when an attempt is made to add an attribute to a table when the table already contains the specified attribute.
	/// </summary>
	[Serializable]
	public sealed class AttributeAlreadyExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="tableName">The name of the table that already contains the attribute</param>
		/// <param name="attributeName">The name of the attribute that the table that already contains</param>
		/// <add key="public">All</add>
		public AttributeAlreadyExistsException ([NotNull] string tableName, [NotNull] string attributeName) : base(String.Format(Resources.errorAlreadyContainsAnAttribute2, tableName, attributeName)) {
		}

		/// <inheritdoc />
		/// <add key="public">All</add>
		private AttributeAlreadyExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) {
		}
	}
}
