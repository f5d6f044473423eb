using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services
{
	/// <summary>
	/// Turns an entity class and moniker into a numeric id.
	/// </summary>
	public interface IEntityIDGenerationService
	{
		/// <summary>
		/// Generates a unique id based on the an entity class and a string (name, hash, etc.)
		/// </summary>
		/// <param name="entityClass">The entity class of the object.</param>
		/// <param name="entityMoniker">A string (name, hash, etc.) that uniquely identifies the object.</param>
		/// <returns>A serialized unique id suitable for use as a dictionary key.</returns>
		long Generate( EntityClass entityClass, string entityMoniker );
	}
}
