using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when a reference to a file is invalid.
	/// </summary>
	[Serializable]
	public sealed class FileNotExistsException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="fileName">FileName that cannot be found.</param>
		/// <add key="public">All</add>
		/// <exclude accessor="all"/>
		public FileNotExistsException ([NotNull] string fileName) : base(String.Format(Resources.errorFileNotFound, fileName)) { }

		/// <summary>
		/// Deserialization constructor. The file name lives only in the formatted message, so
		/// nothing extra is restored here and there is no GetObjectData override.
		/// </summary>
		private FileNotExistsException ([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
