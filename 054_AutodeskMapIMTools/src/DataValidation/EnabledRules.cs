using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Possible validation rules.
	/// </summary>
	[Flags]
	public enum EnabledRules : byte
	{
		/// <summary>
		/// No validation rules.
		/// </summary>
		None = 0,

		/// <summary>
		/// Type validation rules.
		/// </summary>
		TypeValidationRules = 1,

		/// <summary>
		/// Defined properties on explicit types/instances.
		/// </summary>
		CustomTypeValidationRulesPerType = 2
	}
}
