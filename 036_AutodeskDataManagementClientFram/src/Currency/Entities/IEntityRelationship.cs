/*
 * Describes one edge between two entities, a parent and a child, with the AssociationType that
 * classifies the link.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using BaseEntity = Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	/// <summary>
	/// These two attributes hide the interface from IntelliSense and property grids while it
	/// remains public.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IEntityRelationship
	{
		IEntity Parent { get; }
		IEntity Child { get; }
		/// <summary>
		/// AssociationType is the web services enum, so relationship kinds follow the server's
		/// values rather than a framework type.
		/// </summary>
		AssociationType AssociationType { get; }
	}
}
