using System.Collections;
using System.Net;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// A class that maintains username/password pairs that are used when
    /// a resource references another resource that is "protected" by
    /// username/password credentials, ie. a feature source that uses
    /// credentials to authenticate access to the underlying database.
    /// </summary>
    internal class CredentialTable
    {
        /// <summary>
        /// Two levels: the site URL maps to a table that maps each user name to its
        /// NetworkCredential.
        /// </summary>
        Hashtable table;

        internal CredentialTable()
        {
            table = new Hashtable();
        }

        internal void AddCredential(NetworkCredential credential, string siteUrl, string userName)
        {
            // Removing first lets the Add below replace an existing entry, since Hashtable.Add
            // throws ArgumentException on a duplicate user name.
            this.RemoveCredential(siteUrl, userName);

            Hashtable userTable = table[siteUrl] as Hashtable;
            if (userTable == null)
            {
                userTable = new Hashtable();
                table.Add(siteUrl, userTable);
            }

            userTable.Add(userName, credential);
        }

        /// <summary>
        /// Returns null when the site or user is unknown. A null siteUrl throws
        /// ArgumentNullException from the Hashtable indexer.
        /// </summary>
        internal NetworkCredential GetCredential(string siteUrl, string userName)
        {
            NetworkCredential credential = null;
            Hashtable userTable = table[siteUrl] as Hashtable;
            if (userTable != null)
            {
                credential = userTable[userName] as NetworkCredential;
            }

            return credential;
        }

        void RemoveCredential(string siteUrl, string userName)
        {
            Hashtable userTable = table[siteUrl] as Hashtable;
            if (userTable != null && userTable[userName] != null)
            {
                userTable.Remove(userName);
            }
        }
    }
}
