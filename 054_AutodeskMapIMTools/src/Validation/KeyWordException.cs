using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value rejected because it is a reserved word of its target.
	/// </summary>
	[Serializable]
	public class KeyWordException : ValidationException
	{
		/// <param name="keyWord">The target whose reserved words hold the value, and the word.</param>
		public KeyWordException(string message, object value, ValidationTarget validationTarget, KeyValuePair<ValidationTarget, string> keyWord)
			: base(message, value, validationTarget)
		{
			KeyWord = keyWord;
		}

		public KeyValuePair<ValidationTarget, string> KeyWord { get; private set; }
	}
}
