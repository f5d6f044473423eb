namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
	/// <summary>
	/// ReadWrite is third here but second in SupportedMappingDirection, so map by name rather than
	/// by numeric value.
	/// </summary>
	public enum MappingDirection
	{
		/// <summary>
		/// Read content source information and write to Vault.
		/// </summary>
		WriteToVault,
		/// <summary>
		/// Read Vault information and write to content source.
		/// </summary>
		WriteToContentSource,
		/// <summary>
		/// Mapped information is read and written to both Vault and content source.
		/// </summary>
		ReadWrite,
		/// <summary>
		/// There is no flow of information between Vault and content source.
		/// </summary>
		None
	}
}
