using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when trying to add an index with an already existing name.
	/// </summary>
	[Serializable]
	public sealed class IndexAlreadyExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="indexName">The name of index already exists exception</param>
		/// <add key="public">internal</add>
		internal IndexAlreadyExistsException ([NotNull] string indexName) : base(String.Format(Resources.errorIndexAlreadyExists1, indexName)) {
		}

		/// <summary>
		/// Restores the exception from serialized data. Nothing beyond the base state is stored, so
		/// the index name survives only inside the formatted message and is not a separate field.
		/// </summary>
		private IndexAlreadyExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
