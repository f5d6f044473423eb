/*
 * Internal cache keyed by connection, string key and ECacheScope, with contains, get, remove and
 * insert, plus removal of all items for one connection in a scope.
 */
using System;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	internal interface IVaultCacheService
	{
		Boolean Contains( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn, string key, ECacheScope scope );
		object Get( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn, string key, ECacheScope scope );
		void Remove( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn, string key, ECacheScope scope );
		/// <summary>
		/// Dependency keys, absolute expiration and sliding expiration are optional and null by
		/// default, so a plain call passes none of them.
		/// </summary>
		void Insert( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn, string key, ECacheScope scope, object current, string[] dependencyKeys = null, DateTime? absoluteExpiration = null, TimeSpan? slidingExpiration = null );
		void RemoveVaultConnectionCachedItems( Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection vltConn, ECacheScope scope );
	}
}
