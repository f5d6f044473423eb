/*
 * Implements IRemoteEntity with only an Id, which only this class can set.
 */
using System;

using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault
{
	public class VaultItem : IRemoteEntity
	{
		public String Id { get; private set; }
	}
}
