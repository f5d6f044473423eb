using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Carries a value to a validation delegate and its verdict back.
	/// </summary>
	public class CustomValidationEventArgs : EventArgs
	{
		public CustomValidationEventArgs(object targetValue)
		{
			TargetValue = targetValue;
			IsValid = true;
		}

		/// <summary>The value being validated.</summary>
		public object TargetValue { get; private set; }

		public bool IsValid { get; set; }

		public string ErrorMessage { get; set; }
	}
}
