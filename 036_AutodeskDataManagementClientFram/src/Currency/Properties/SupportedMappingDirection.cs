namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	/// <summary>
	/// Same names as MappingDirection but ReadWrite and WriteToContentSource are swapped in order;
	/// numeric casts between the two enums mismatch.
	/// </summary>
	public enum SupportedMappingDirection
	{
		/// <summary>
		/// Read content source information and write to Vault.
		/// </summary>
		WriteToVault,
		/// <summary>
		/// Mapped information is read and written to both Vault and content source.
		/// </summary>
		ReadWrite,
		/// <summary>
		/// Read Vault information and write to content source.
		/// </summary>
		WriteToContentSource,
		/// <summary>
		/// There is no flow of information between Vault and content source.
		/// </summary>
		None
	}
}
