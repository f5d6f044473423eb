/*
 * Keeps a DbProperties entry for each connection identifier whose manager call returns one, and
 * finds an entry by database type string. It hands out one lazily created DbSpecific for the
 * engine's current connection and drops it when the engine raises ConnectionChanged or Reset is
 * called. GetSpecific instead builds a new one on each call.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.SqlSheet.DbDependent
{
	public class DbTools
	{

        private readonly SqlEngine _SqlEngine;
        private DbSpecific _DbSpecific;

        /// <summary>
        /// May return null; Initialize skips identifiers for which it does.
        /// </summary>
        private DbProperties GetDbProperties(ConnectionIdentifier connectionIdentifier)
        {
            return DbPropertiesManager.Create(connectionIdentifier);
		}

        private List<DbProperties> _DbProperties = new List<DbProperties>();

		public DbTools(SqlEngine sqlEngine)
		{
			_SqlEngine = sqlEngine;
            _SqlEngine.ConnectionChanged += _SqlEngine_ConnectionChanged;

            Initialize();
		}

        void _SqlEngine_ConnectionChanged(object sender, EventArgs e)
        {
            // Clearing the cache makes the next Specific call build an instance for the new
            // connection's database type.
            _DbSpecific = null;
        }

        public void Reset()
        {
            _DbSpecific = null;
        }

		public DbSpecific Specific
		{
			get
			{
                if (_DbSpecific == null)
                {
                    // Requires a registered entry for the current database type; if lookup returns
                    // null, the next line fails with a null reference.
                    var dbProperties = GetDbProperties(_SqlEngine.Connection.Identifier.DatabaseType);
                    _DbSpecific = dbProperties.CreateDbSpecificInstance(_SqlEngine);
                }
                return _DbSpecific;
			}
		}

		/// <summary>
		/// The connection only chooses the database type; the new instance is still bound to this
		/// tool's engine, not to that connection.
		/// </summary>
		public DbSpecific GetSpecific(Connection connection)
		{
            var dbProperties = GetDbProperties(connection.Identifier.DatabaseType);
            return dbProperties.CreateDbSpecificInstance(_SqlEngine);
		}

		/// <summary>
		/// Returns the first entry whose database type string is an exact, case-sensitive match, or
		/// null.
		/// </summary>
		internal DbProperties GetDbProperties(string databaseType)
		{
			foreach (DbProperties dbProperties in _DbProperties)
			{
                if (dbProperties.ConnectionIdentifier.DatabaseType == databaseType)
				{
					return dbProperties;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the live list, so changes by a caller affect later lookups.
		/// </summary>
		public List<DbProperties> GetAllDbProperties()
		{
			return _DbProperties;
		}

		private void Initialize()
		{
            foreach (ConnectionIdentifier connectionIdentifier in ConnectionIdentifier.CreateConnectionIdentifiers())
            {
                DbProperties dbProperties = GetDbProperties(connectionIdentifier);
                if(dbProperties != null)
                    _DbProperties.Add(dbProperties);
            }

		}
	}
}
