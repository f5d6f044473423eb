using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a referenced form does not exist.
	/// </summary>
	[Serializable]
	public sealed class FormsNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName">file not found</param>
		/// <param name="invalidForms">Forms not found</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public FormsNotExistsException ([NotNull] string fileName, [NotNull] ArrayList invalidForms) : base(String.Format(String.Format(Resources.errorFormsNotFound, fileName, String.Concat(invalidForms.ToArray())))) { }

		/// <summary>
		/// Deserialization constructor. The invalid form names were joined into the message with
		/// String.Concat, which adds no separator, so they cannot be split back out.
		/// </summary>
		private FormsNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
