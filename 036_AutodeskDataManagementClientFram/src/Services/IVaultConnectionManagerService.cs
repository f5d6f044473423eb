/*
 * Manages Vault connections: product support checks, listing vaults and reading password policy on
 * a server, changing passwords, logging in and out, and reusing existing connections. Three events
 * report when a connection is established, reused or released. LogIn comes in two forms, by user
 * name and password or by IAutodeskAccount, and LogInWithUserLicense mirrors them, adding an
 * autodeskIdToken to the password form.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Forms.Controls;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	public interface IVaultConnectionManagerService
	{
		event EventHandler<ConnectionEventArgs> ConnectionEstablished;
		event EventHandler<ConnectionEventArgs> ConnectionReused;
		event EventHandler<ConnectionEventArgs> ConnectionReleased;

		bool IsProductSupported(string serverName, VaultProduct product);
		void SetProductRequirements(VaultProductRequirements productConfiguration);
		GetAvailableVaultsResult GetAvailableVaults( string serverName );
		PasswordPolicySetting GetPasswordPolicySetting( string serverName );
		void ChangeVaultAccountPassword( string serverName, string userName, string oldPassword, string newPassword );
		/// <summary>
		/// progressCallback receives a message and a LoginStates value and returns a bool to the
		/// login code on each call.
		/// </summary>
		LogInResult LogIn( string serverName, string vaultName, string userName, string password, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback );
		LogInResult LogIn( string serverName, string vaultName, IAutodeskAccount autodeskAccount, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback );

		LogInResult LogInWithUserLicense( string serverName, string vaultName, string userName, string password, string autodeskIdToken, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback );
		LogInResult LogInWithUserLicense( string serverName, string vaultName, IAutodeskAccount autodeskAccount, AuthenticationFlags authFlags, Func<string, LoginStates, bool> progressCallback );

		/// <summary>
		/// LogOut takes the Connection itself and returns a bool.
		/// </summary>
		bool LogOut( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection connection );
		void CloseAllConnections();
		SiteCompatibilityResult GetSiteCompatibilityWithVault( string serverName, string vaultName );
		/// <summary>
		/// Matches on server, vault, user name, password and authentication flags, the same inputs
		/// LogIn takes.
		/// </summary>
		Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection GetExistingConnection( string serverName, string vaultName, string userName, string password, AuthenticationFlags authFlags );
		/// <summary>
		/// Attach and CacheConnections are hidden from IntelliSense and property grids.
		/// </summary>
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.ComponentModel.Browsable( false )]
		void Attach( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection connection );

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.ComponentModel.Browsable( false )]
		bool CacheConnections
		{
			get;
			set;
		}
	}
}
