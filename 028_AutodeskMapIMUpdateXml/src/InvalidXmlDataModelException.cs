using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

using Autodesk.Map.IM.Update.Xml.Properties;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The exception that is thrown when updating a data model throw the update XML API fails because the XML
	/// representation of the update data is invalid.
	/// </summary>
	[Serializable]
	public sealed class InvalidXmlDataModelException : UpdateXmlException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidXmlDataModelException"/> class with a specified
		/// error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public InvalidXmlDataModelException([NotNull] string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidXmlDataModelException"/> class.
		/// </summary>
		/// <param name="innerException">
		/// The exception that is the cause of the current exception, or a null reference (<code>Nothing</code> in
		/// VisualBasic) if no inner exception is specified.
		/// </param>
		/// <exclude/>
		public InvalidXmlDataModelException([CanBeNull] System.Exception innerException)
			: base(Resources.ExceptionTextInvalidXmlDataModel, innerException)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidXmlDataModelException"/> class with serialized
		/// data.
		/// </summary>
		/// <param name="info">
		/// The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being
		/// thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="StreamingContext"/> that contains contextual information about the source or
		/// destination.
		/// </param>
		private InvalidXmlDataModelException([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
