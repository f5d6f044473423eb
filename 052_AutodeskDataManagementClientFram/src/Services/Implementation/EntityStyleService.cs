using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;


namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	/// <summary>
	/// Holds cell style handlers per property system name and one shared list of row style
	/// handlers; nothing here locks, so callers must not add handlers while others read them.
	/// </summary>
	internal class EntityStyleService : IEntityStyleService
	{
		/// <summary>
		/// Keys use the default ordinal, case-sensitive comparison, so system names must match
		/// exactly in case.
		/// </summary>
		private Dictionary<string, List<Action<Style, IEntity, PropertyDefinition, object>>> m_columnStyles = new Dictionary<string, List<Action<Style, IEntity, PropertyDefinition, object>>>();
		private List<Action<Style, IEntity>> m_entityStyles = new List<Action<Style, IEntity>>();

		/// <summary>
		/// adds a handler to determine the style of a grid cell for a column with a specific property definition.
		/// </summary>
		/// <param name="propDefSystemName">system name of the property definition the handler corresponds to.</param>
		/// <param name="GetColumnStyleHandler">the function to evaluate</param>
		/// <param name="clearExisting">remove all existing handlers for this property before adding</param>
		public void AddColumnStyleHandler(string propDefSystemName, Action<Style, IEntity, PropertyDefinition, object> GetColumnStyleHandler, bool clearExisting = false)
		{
			List<Action<Style, IEntity, PropertyDefinition, object>> handlers = null;
			// An existing list is reused and added to, so handlers run in the order they were
			// registered.
			if(m_columnStyles.TryGetValue(propDefSystemName, out handlers))
			{
				// clearExisting affects only this property's list; handlers of other properties
				// stay.
				if(clearExisting)
				{
					handlers.Clear();
				}
				handlers.Add(GetColumnStyleHandler);
				return;
			}
			// The first handler for a name creates its list; a null name throws from the
			// dictionary.
			m_columnStyles.Add(propDefSystemName, new List<Action<Style, IEntity, PropertyDefinition, object>>());
			m_columnStyles[propDefSystemName].Add(GetColumnStyleHandler);
		}

		/// <summary>
		/// adds a handler to determine the style of a grid line (row).
		/// </summary>
		/// <param name="GetEntityStyleHandler">the function to evaluate</param>
		/// <param name="clearExisting">remove all existing handlers for this property before adding</param>
		public void AddEntityStyleHandler(Action<Style, IEntity> GetEntityStyleHandler, bool clearExisting = false)
		{
			if(clearExisting)
			{
				// This clears every row handler, since there is only one row list.
				m_entityStyles.Clear();
			}
			m_entityStyles.Add(GetEntityStyleHandler);
		}

		/// <summary>
		/// resolves a collection of handlers for the given property definition.
		/// to determine the style of a grid cell .
		/// </summary>
		/// <param name="propDefSystemName">system name of the property definition.</param>
		/// <returns>collection of handlers for this property</returns>
		public IEnumerable<Action<Style, IEntity, PropertyDefinition, object>> GetColumnStyleHandlers(string propDefSystemName)
		{
			List<Action<Style, IEntity, PropertyDefinition, object>> handlers = null;
			// An unknown name gives a new empty list that is not stored, so adding to it registers
			// nothing.
			if(!m_columnStyles.TryGetValue(propDefSystemName, out handlers))
			{
				handlers = new List<Action<Style, IEntity, PropertyDefinition, object>>();
			}
			// The stored list itself is returned, so later additions show up in an enumeration
			// already handed out.
			return handlers;
		}

		/// <summary>
		/// Returns the collection of handlers to determine the style of a grid line (row).
		/// </summary>
		/// <returns>collection of handlers</returns>
		public IEnumerable<Action<Style, IEntity>> GetEntityStyleHandlers()
		{
			// there is just 1 list of grid line handlers
			return m_entityStyles;
		}
	}
}
