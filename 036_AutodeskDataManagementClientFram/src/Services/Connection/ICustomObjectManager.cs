/*
 * Reads custom objects by id and manages their definitions: fetching one or all, adding, updating
 * and deleting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Services;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	public interface ICustomObjectManager
	{
		IDictionary<long, CustomObject> GetCustomObjectsByIds( IEnumerable<long> coIds );

		CustomObjectDefinition GetCustomObjectDefinitionById( long defId );

		IEnumerable<CustomObjectDefinition> GetCustomObjectDefinitions();

		/// <summary>
		/// Adding takes a name, singular and plural display names, an Icon and a web services ACE
		/// array for the proxy access list; updating passes an ACE array again with the changed
		/// definition.
		/// </summary>
		CustomObjectDefinition AddCustomObjectDefinition( string name, string dispName, string dispNamePlural, Icon image, ACE[] proxyAcl );

		void DeleteCustomObjectDefinition( long defId );

		CustomObjectDefinition UpdateCustomObjectDefinition( CustomObjectDefinition def, ACE[] proxyAcl );
	}
}
