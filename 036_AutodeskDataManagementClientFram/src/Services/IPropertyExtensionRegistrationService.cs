/*
 * Registry for property extension providers: they are added one at a time and read back together
 * as an enumerable.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Interfaces;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	public interface IPropertyExtensionRegistrationService
	{
		void AddPropertyExtensionProvider( IPropertyExtensionProvider provider );
		IEnumerable<IPropertyExtensionProvider> GetPropertyExtensionProviders();
	}
}
