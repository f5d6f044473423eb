using System;

namespace Autodesk.Map.IM.Tools.DataValidation
{
	/// <summary>
	/// Chooses which validation rules apply to a class; without it only the type's own rules apply.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class ValidationSettingsAttribute : Attribute
	{
		/// <summary>
		/// Creates the attribute with the rules to apply.
		/// </summary>
		public ValidationSettingsAttribute(EnabledRules enabledRules)
		{
			EnabledRules = enabledRules;
		}

		/// <summary>
		/// The rules to apply.
		/// </summary>
		public EnabledRules EnabledRules { get; }

		/// <summary>
		/// Gets the attribute of the type or of its base classes, or <see langword="null" />.
		/// </summary>
		public static ValidationSettingsAttribute GetFromType(Type type)
		{
			return (ValidationSettingsAttribute)GetCustomAttribute(type, typeof(ValidationSettingsAttribute), true);
		}
	}
}
