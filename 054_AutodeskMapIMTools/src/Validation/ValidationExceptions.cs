/*
 * Holds the rejections that validators add while one value is checked. A Count of zero means the
 * value passed, and the messages can be joined into one text for display or for an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// The rejections collected while a value is validated.
	/// </summary>
	public class ValidationExceptions
	{
		private readonly List<ValidationException> exceptions = new List<ValidationException>();

		public IList<ValidationException> Exceptions
		{
			get { return exceptions; }
		}

		public int Count
		{
			get { return exceptions.Count; }
		}

		public void Add(ValidationException exception)
		{
			if (exception == null) throw new ArgumentNullException("exception");
			exceptions.Add(exception);
		}

		/// <summary>All messages, one a line.</summary>
		public string GetExceptionsMessage()
		{
			// Messages keep the order in which the exceptions were added; with none the result is
			// an empty string.
			return String.Join(Environment.NewLine, exceptions.Select(e => e.Message).ToArray());
		}
	}
}
