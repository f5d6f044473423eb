#region Using Directives

using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.CoordinateSystem.API;

#endregion

namespace Autodesk.Map.IM.CoordinateSystem.MisaLorApi
{
	/// <summary>This exception is thrown when a specified coordinate system is not valid or does not exist.</summary>
	[Serializable]
	public class InvalidCoordinateSystemException : CoordinateSystemException
	{
		/// <summary>Initializes a new instance of the <see cref="InvalidCoordinateSystemException"/> class.</summary>
		public InvalidCoordinateSystemException()
		{
		}

		/// <summary>Initializes a new instance of the <see cref="InvalidCoordinateSystemException"/> class with a specified error message.</summary>
		/// <param name="message">The message that describes the error.</param>
		public InvalidCoordinateSystemException(string message)
			: base(message)
		{
		}


		/// <summary>Initializes a new instance of the <see cref="InvalidCoordinateSystemException"/> class.</summary>
		/// <param name="message">The error message that explains the reason for the exception.</param>
		/// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, 
		/// the current exception is raised in a catch block that handles the inner exception.</param>
		public InvalidCoordinateSystemException([NotNull] string message, [CanBeNull] System.Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
