/*
 * Manages entity categories: listing them, finding one by id or name, reading a category's glyph,
 * and adding, updating, copying, deleting and choosing the default.
 */
using System.Collections;
using System.Collections.Generic; 
using System.Diagnostics.CodeAnalysis;

using System.Drawing;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	public interface ICategoryManager
	{
		/// <summary>
		/// The following overloads add filters, first by entity class id and then by enabled state.
		/// </summary>
		IEnumerable<EntityCategory> GetAvailableCategories();

		IEnumerable<EntityCategory> GetAvailableCategories( string eclassId );

		IEnumerable<EntityCategory> GetAvailableCategories( string eclassId, bool enabledOnly );

		EntityCategory FindCategory( long categoryId );

		/// <summary>
		/// useDisplayName chooses how categoryName is matched; FindCategoryByDisplayName takes the
		/// same class id and name without the flag.
		/// </summary>
		EntityCategory FindCategory( string entityClassId, string categoryName, bool useDisplayName );

		EntityCategory FindCategoryByDisplayName( string entityClassId, string categoryName );

		ImageInfo GetCategoryGlyph( EntityCategory category );

		EntityCategory AddCategory( EntityClass eclass, string name, Color color, string description, bool isDefault, bool isEnabled );

		EntityCategory UpdateCategory( EntityCategory updatedCategory );

		EntityCategory CopyCategory( long sourceId, string name, Color color, string description, bool isEnabled );

		/// <summary>
		/// Returns a bool and fills restrictions, a list of web service Restriction objects,
		/// through an out parameter, so a caller should inspect both.
		/// </summary>
		bool DeleteCategory( EntityCategory category, out List<Restriction> restrictions );

		/// <summary>
		/// Takes both the new and the old default, so the caller must know the current default
		/// before switching.
		/// </summary>
		void SetDefaultCategory( EntityCategory newDefaultCategory, EntityCategory oldDefaultCategory );

		IEnumerable<EntityCategory> GetAssociatedCategories( long propDefId, string entityClassId );
	}
}
