using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces
{
	/// <summary>
	/// Allows for the client to pass in a custom GoTo provider.
	/// </summary>
    public interface ICustomGoToProvider
    {
        /// <summary>
        /// Replaces the default go-to behaviour for a single file iteration.
        /// </summary>
        void GoToFileLocation(FileIteration entity);
    }
}
