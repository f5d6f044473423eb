using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider
{
    /// <summary>
    /// The operations the connected user may run on database objects, by object name, as the
    /// structure support of the connection's database reads them from its grants.
    /// </summary>
    public class Privileges
    {
        private readonly Connection connection;

        public Privileges([NotNull] Connection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        [NotNull]
        public ICollection<PrivilegeType> this[[NotNull] string objectName]
        {
            get
            {
                if (String.IsNullOrEmpty(objectName)) throw new ArgumentNullException("objectName");
                return connection.StructureSupport.GetPrivileges(objectName);
            }
        }

        /// <summary>
        /// True if <paramref name="privileges"/> holds every one of <paramref name="operations"/>.
        /// </summary>
        public static bool HasPrivileges([CanBeNull] ICollection<PrivilegeType> privileges, [NotNull] IEnumerable<PrivilegeType> operations)
        {
            if (operations == null) throw new ArgumentNullException("operations");
            return operations.All(o => privileges != null && privileges.Contains(o));
        }
    }
}
