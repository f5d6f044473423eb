/*
 * Marked obsolete with error set to true, so any reference to it fails to compile. It keeps a
 * CommonConnection and answers the indexer for a named object by reading
 * connection.Connection.Privileges.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Structure;


namespace Autodesk.Map.IM.Data.Provider.Common
{
    [Obsolete("No longer used. Please use " + nameof(IStructureSupport) + "." + nameof(IStructureSupport.GetPrivileges) + " to get the privileges of an object.", true)]
    public class CommonPrivileges
    {
        private readonly CommonConnection connection;

        protected CommonPrivileges(CommonConnection connection)
        {
            if(connection==null) throw new ArgumentNullException("connection");

            this.connection = connection;
        }

        public CommonConnection Connection
        {
            get { return connection; }
        }

        public virtual ICollection<PrivilegeType> this[string objectName]
        {
            get { return connection.Connection.Privileges[objectName]; }
        }
    }
}
