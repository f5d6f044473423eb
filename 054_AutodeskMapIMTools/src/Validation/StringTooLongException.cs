using System;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value rejected because it needs more bytes than its target holds.
	/// </summary>
	[Serializable]
	public class StringTooLongException : ValidationException
	{
		public StringTooLongException(string message, object value, ValidationTarget validationTarget, int maxSizeInBytes)
			: base(message, value, validationTarget)
		{
			MaxSizeInBytes = maxSizeInBytes;
		}

		public int MaxSizeInBytes { get; private set; }
	}
}
