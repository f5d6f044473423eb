/*
 * Hooks for extending property handling on the entity classes in SupportedEntityClasses: adding
 * custom definitions, decorating existing ones, and running code before and after property values
 * are fetched.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces
{
	public interface IPropertyExtensionProvider
	{
		string[] SupportedEntityClasses { get; }
		IEnumerable<PropertyDefinition> GetCustomPropertyDefinitions( Connection vltConn, PropertyDefinitionDictionary existingPropDefs );
		void DecoratePropertyDefinitions( Connection vltConn, PropertyDefinitionDictionary existingPropDefs );
		/// <summary>
		/// Both hooks take the entities, definitions, the resultValues collection and settings, so
		/// a provider can write into the results on either side of the fetch.
		/// </summary>
		void PreGetPropertyValues( Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings );
		void PostGetPropertyValues( Connection vltConn, IEnumerable<IEntity> entities, PropertyDefinitionDictionary propDefs, PropertyValues resultValues, PropertyValueSettings settings );
	}
}
