/*
 * Holds the settable absolute path of the extension handler manager configuration file.
 */
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	public interface IApplicationConfigurationService
	{
		FilePathAbsolute ExtensionHandlerManagerConfigFilePath { get; set;}
	}
}
