using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	/// <summary>
	/// Zero is AllProperties, so an unset option clears definitions as well as values.
	/// </summary>
	public enum PropertyCacheClearOptions
	{
		/// <summary>
		/// Clear the property values and definitions.
		/// </summary>
		AllProperties = 0,
		/// <summary>
		/// Clear only the property values
		/// </summary>
		DynamicProperties = 1
	}
}
