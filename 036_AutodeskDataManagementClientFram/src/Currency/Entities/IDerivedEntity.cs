/*
 * Declares an entity that wraps another IEntity and reads and writes property values by a property
 * definition's system name.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis; 
using System.Xml.Serialization;

using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using BaseEntity = Autodesk.DataManagement.Client.Framework.Vault;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	/// <summary>
	/// EditorBrowsable(Never) and Browsable(false) hide the interface from IntelliSense and
	/// property grids, but it stays public and usable.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public interface IDerivedEntity : IEntity
	{
		IEntity BaseEntity
		{
			get;
		}
		/// <summary>
		/// Try pattern: the bool result says whether a value was found, and value carries it out.
		/// </summary>
		bool TryGetPropertyValue(string propDefSystemName, out object value);
		void SetPropertyValue(string propDefSystemName, object value);
	}
}
