using System;
using Autodesk.Map.IM.SqlSheet.DbDependent;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// What the sheet knows about one database type: its connection identifier, the login control
    /// that asks for it (none when the type cannot be logged into from the sheet) and the
    /// DbSpecific class that runs the type's own SQL.
    /// </summary>
    public class DbProperties
    {
        private readonly Type _LoginControlType;
        private readonly Type _DbSpecificType;
        private ILoginControl _LoginControl;

        public DbProperties(ConnectionIdentifier connectionIdentifier, Type loginControlType, Type dbSpecificType)
        {
            ConnectionIdentifier = connectionIdentifier;
            _LoginControlType = loginControlType;
            _DbSpecificType = dbSpecificType;
        }

        public ConnectionIdentifier ConnectionIdentifier { get; }

        /// <summary>
        /// One control per database type, made on first use; null when the type has none.
        /// </summary>
        public ILoginControl LoginControl
        {
            get
            {
                if (_LoginControl == null && _LoginControlType != null)
                {
                    _LoginControl = (ILoginControl)Activator.CreateInstance(_LoginControlType);
                }
                return _LoginControl;
            }
        }

        public DbSpecific CreateDbSpecificInstance(SqlEngine sqlEngine)
        {
            return (DbSpecific)Activator.CreateInstance(_DbSpecificType, sqlEngine);
        }

        public override string ToString()
        {
            return ConnectionIdentifier.DatabaseType;
        }
    }
}
