using System;

namespace Autodesk.Map.IM.Tools.Validation
{
	/// <summary>
	/// A value being validated as a target; handlers add the rejections they find.
	/// </summary>
	public class ValidatingEventArgs : EventArgs
	{
		public ValidatingEventArgs(object value, ValidationTarget validationTarget, ValidationExceptions validationExceptions)
		{
			if (validationExceptions == null) throw new ArgumentNullException("validationExceptions");
			Value = value;
			ValidationTarget = validationTarget;
			ValidationExceptions = validationExceptions;
		}

		public object Value { get; private set; }

		public ValidationTarget ValidationTarget { get; private set; }

		public ValidationExceptions ValidationExceptions { get; private set; }

		public bool IsValid
		{
			get { return ValidationExceptions.Count == 0; }
		}
	}
}
