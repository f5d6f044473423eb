
/*
 * Declares the common shape of a Vault entity: its class, two long identifiers, a name, a cloaked
 * flag and a Link.
 */
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	public interface IEntity
	{
		EntityClass EntityClass { get; }
		long EntityIterationId { get; }
		long EntityMasterId { get; }
		string EntityName { get; }
		bool IsCloaked { get; }
		/// <summary>
		/// LinkInfo is the only member with a setter, so implementers must accept it being assigned
		/// after the entity exists.
		/// </summary>
		Link LinkInfo { get; set; }
	}
}
