using System;
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
	/// <summary>
	/// Keeps the column settings set for this process, per server, vault and property system
	/// name. Settings hold images and functions, so they are kept as copies in memory. A column
	/// with no stored settings gives null: DynamicColumnConfiguration then builds the settings
	/// from the property definition.
	/// </summary>
	internal class ColumnSettingsService : IColumnSettingsService
	{
		private readonly object m_lock = new object();
		private readonly Dictionary<string, ColumnSettings> m_settings = new Dictionary<string, ColumnSettings>(StringComparer.OrdinalIgnoreCase);

		public void SetColumnSettings(Connection conn, string propertySystemName, ColumnSettings settings)
		{
			string key = getKey(conn, propertySystemName);
			lock (m_lock)
			{
				// Null forgets what was stored, so the column falls back to its definition again.
				if (settings == null)
					m_settings.Remove(key);
				else
					m_settings[key] = new ColumnSettings(settings);
			}
		}

		public ColumnSettings GetColumnSettings(Connection conn, string propertySystemName)
		{
			ColumnSettings settings;
			lock (m_lock)
			{
				if (!m_settings.TryGetValue(getKey(conn, propertySystemName), out settings))
					return null;
			}
			// A copy, so that a caller's changes are stored only through SetColumnSettings.
			return new ColumnSettings(settings);
		}

		private static string getKey(Connection conn, string propertySystemName)
		{
			if (propertySystemName == null)
				throw new ArgumentNullException("propertySystemName");
			return (conn == null ? string.Empty : conn.Server + "|" + conn.Vault) + "|" + propertySystemName;
		}
	}
}
