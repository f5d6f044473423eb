using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	/// <summary>
	/// Represents the filter used when retrieving a <see cref="PropertyDefinition"/> or
	/// <see cref="PropertyDefinitionDictionary"/>;
	/// </summary>
	[Flags]
	public enum PropertyDefinitionFilter : int
	{
		/// <summary>
		/// Do not cloak system middle-tier propery definitions.
		/// </summary>
		IncludeSystem = 0x01,
		/// <summary>
		/// Do not cloak custom middle-tier property definitions.
		/// </summary>
		IncludeUserDefined = 0x02,
		/// <summary>
		/// Do not cloak custom property definitions.
		/// </summary>
		IncludeInternal = 0x04,
		/// <summary>
		/// Do not cloak all property definitions.
		/// </summary>
		IncludeAll = 0xffff,
		/// <summary>
		/// Cloak all inactive property definitions.
		/// </summary>
		OnlyActive = 0x10000
	}
}
