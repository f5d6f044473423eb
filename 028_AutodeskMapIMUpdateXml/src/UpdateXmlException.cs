using System;
using JetBrains.Annotations;
using System.Runtime.Serialization;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// The exception that is thrown when there is an error related to UpdateXml.
	/// </summary>
	[Serializable]
	public abstract class UpdateXmlException : IndustryModelException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateXmlException"/> class.
		/// </summary>
		protected UpdateXmlException()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateXmlException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		protected UpdateXmlException([NotNull] string message)
			: base(message)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateXmlException"/> class with a specified error
		/// message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">
		/// The exception that is the cause of the current exception, or a null reference (<code>Nothing</code> in
		/// VisualBasic) if no inner exception is specified.
		/// </param>
		protected UpdateXmlException([NotNull] string message, [CanBeNull] System.Exception inner)
			: base(message, inner)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateXmlException"/> class with serialized data.
		/// </summary>
		/// <param name="info">
		/// The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being
		/// thrown.
		/// </param>
		/// <param name="context">
		/// The <see cref="StreamingContext"/> that contains contextual information about the source or
		/// destination.
		/// </param>
		protected UpdateXmlException([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }
	}
}
