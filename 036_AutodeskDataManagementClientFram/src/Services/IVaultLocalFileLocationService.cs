/*
 * Gives the common local folder for Vault data and builds a per-connection folder path from
 * options. An extended interface, hidden from editor browsing, adds a setter for the common path.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis; 

using Autodesk.DataManagement.Client.Framework.Currency;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	public interface IVaultLocalFileLocationService
	{
		FolderPathAbsolute VaultCommonPath { get; }
		/// <summary>
		/// The three options choose whether the path is specific to the server, to a server version
		/// through CommonPreferenceVersionRequirements, and to the vault.
		/// </summary>
		FolderPathAbsolute GetVaultCommonConnectionPath( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn, bool serverSpecific, CommonPreferenceVersionRequirements serverVersionSpecific, bool vaultSpecific );
	}
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	public interface IVaultLocalFileLocationServiceInternal : IVaultLocalFileLocationService
	{
		/// <summary>
		/// Lets the common path be replaced by a custom folder, since VaultCommonPath has only a
		/// getter.
		/// </summary>
		void SetVaultCommonPath( FolderPathAbsolute customFolderPath );
	}
}
