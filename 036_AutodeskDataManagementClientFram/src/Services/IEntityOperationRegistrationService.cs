/*
 * Registry of entity operation providers: AddProvider stores one, and GetProvider looks one up by
 * entity class id.
 */
using Autodesk.DataManagement.Client.Framework.Currency;

using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	public interface IEntityOperationRegistrationService
	{
		void AddProvider( IEntityOperationProvider provider );
		IEntityOperationProvider GetProvider( string entityClassId );
	}
}
