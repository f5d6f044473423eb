/*
 * Hands out file identity caches through the Cache property and through CreatePrivateCache. Hidden
 * from editor browsing.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	public interface IFileIdentityCacheService
	{
		IFileIdentityCache Cache { get; }
		/// <summary>
		/// Cache is a get-only property while this is a method, so each call can yield its own
		/// instance.
		/// </summary>
		IFileIdentityCache CreatePrivateCache();
	}
}
