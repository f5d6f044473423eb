using System;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value that a validator rejected, with the target it was checked as.
	/// </summary>
	[Serializable]
	public class ValidationException : System.Exception
	{
		public ValidationException(string message, object value, ValidationTarget validationTarget)
			: base(message)
		{
			Value = value;
			ValidationTarget = validationTarget;
		}

		public object Value { get; private set; }

		public ValidationTarget ValidationTarget { get; private set; }
	}
}
