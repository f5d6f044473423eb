using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a referenced form does not exist.
	/// </summary>
	[Serializable]
	public sealed class FormNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="dialogName">dialog not found</param>
		/// <param name="fileName">file not found</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public FormNotExistsException ([NotNull] string dialogName, [NotNull] string fileName) : base(String.Format(Resources.errorFormNotFound, dialogName, fileName)) { }

		/// <summary>
		/// Restores the base exception state only. The dialog and file names are carried solely in
		/// the message text and cannot be read back as fields.
		/// </summary>
		private FormNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
