using System;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value rejected because it is null or empty.
	/// </summary>
	[Serializable]
	public class EmptyStringException : ValidationException
	{
		public EmptyStringException(string message, object value, ValidationTarget validationTarget)
			: base(message, value, validationTarget)
		{
		}
	}
}
