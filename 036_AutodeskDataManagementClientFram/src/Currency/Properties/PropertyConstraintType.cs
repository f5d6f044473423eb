using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	/// <summary>
	/// Indicates the manner in which a constraint is applied.  The logic, UI, validation or a combination of these.
	/// </summary>
	public enum PropertyConstraintType
	{
		/// <summary>
		/// Controls the minimum length of a property value. Applies to String DataType.
		/// </summary>
		MinimumLength,
		/// <summary>
		/// Controls the maximum length of a property value. Applies to String DataType.
		/// </summary>
		MaximumLength,
		/// <summary>
		/// Controls the upper and lower case state of property values. Applies to String DataType.
		/// </summary>
		Case,
		/// <summary>
		/// Controls the minimum value of a property. Applies to Numeric and Money DataTypes.
		/// </summary>
		MinimumValue,
		/// <summary>
		/// Controls the maximum value of a property. Applies to Numeric and Money DataTypes.
		/// </summary>
		MaximumValue,
		/// <summary>
		/// Controls the minimum value of a property. Applies to Timestamp (Date/Time) DataTypes.
		/// </summary>
		MinimumDate,
		/// <summary>
		/// Controls the maximum value of a property. Applies to Timestamp (Date/Time) DataTypes.
		/// </summary>
		MaximumDate,
		/// <summary>
		/// Indicates whether the property can have an empty value.
		/// </summary>
		RequiresValue,
		/// <summary>
		/// Forces the property value to be selected from a predefined list.
		/// </summary>
		EnforceListOfValues
	}
}
