using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value rejected because it holds characters its target does not allow.
	/// </summary>
	[Serializable]
	public class InvalidCharactersException : ValidationException
	{
		public InvalidCharactersException(string message, object value, ValidationTarget validationTarget, IEnumerable<char> invalidCharacters)
			: base(message, value, validationTarget)
		{
			InvalidCharacters = invalidCharacters.Distinct().ToArray();
		}

		public char[] InvalidCharacters { get; private set; }
	}
}
