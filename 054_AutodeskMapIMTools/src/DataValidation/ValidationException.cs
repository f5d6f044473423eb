using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// An exception that represents any <see cref="ValidationRule" /> failing 
	/// when a call is made by setting the mode to "ThrowException".
	/// </summary>
	[Serializable]
	public class ValidationException : System.InvalidOperationException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:ValidationException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
        /// <remarks>Do not call with a resource string. This message is not translated!!</remarks>
		public ValidationException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ValidationException" /> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The inner exception.</param>
		public ValidationException(string message, System.Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:ValidationException" /> class.
		/// </summary>
		public ValidationException()
		{ }
	}
}
