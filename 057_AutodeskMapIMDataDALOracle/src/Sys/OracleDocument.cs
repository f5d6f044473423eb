/*
 * Performs schema-level operations for one Oracle-backed Document. Drop removes the document's
 * user in a fixed order. It lists the user's tables, revokes the privileges the user granted,
 * drops the tables, locks the account, kills the user's sessions and finally drops the user,
 * retrying while it is in use. SetConnectionIdentifier and GetConnectionIdentifier work as a pair:
 * the first clears a service name equal to the system connection's, and the second fills an empty
 * one back in from it. Update changes the user's password when it differs from the one in use.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception.DbException;

#endregion

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    public class OracleDocument : IDocument
    {
        /// <summary>
        /// Supplies the connection identifier that Drop reads and the live connection that Update
        /// runs on.
        /// </summary>
        private readonly Document document;

        public OracleDocument([JetBrains.Annotations.NotNull] Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            this.document = document;
        }

        /// <summary>
        ///   Drops all objects within the document from the database identified by the connection.
        /// </summary>
        public void Drop(Connection connection)
        {
            // The user to drop comes from the document's identifier, while every statement runs on
            // the connection passed in. The cast requires an Oracle identifier. The name is
            // upper-cased once, and userNameLiteral doubles its quotes for use inside '...'
            // literals.
            var documentOracleIdentifier = (ConnectionIdentifier.Oracle)this.document.ConnectionIdentifier;
            string userName = documentOracleIdentifier.UserName.ToUpperInvariant();
            string userNameLiteral = userName.Replace("'", "''");

            ICollection<string> tableNames = new List<string>();
            using (var cmd = connection.CreateCommand())
            {
                // Lists the user's tables, leaving out secondary objects and temporary tables. All
                // names are read in full before any table is dropped.
                cmd.CommandText =
                    "select table_name from all_tables where upper(OWNER)='" +
                    userName.Trim().ToUpperInvariant().Replace("'", "''") + "'" +
                    "  AND secondary = 'N' AND TEMPORARY = 'N'";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tableNames.Add(reader.GetString(0));
                    }
                }
            }

            // First revoke access on the user's objects from all grantees.
            using (var cmd = connection.CreateCommand())
            {
                // Each grant the user made on its own objects is revoked from its grantee, using a
                // separate command while this reader is still open. Owner and object name are
                // quoted; the grantee name is inserted exactly as read.
                cmd.CommandText =
                    string.Format("select table_name, GRANTEE from user_tab_privs where grantor=owner and owner='{0}'", userNameLiteral);
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        using (var cmd1 = connection.CreateCommand())
                        {
                            cmd1.CommandText =
                                string.Format("revoke all on {0}.{1} from {2}", QuoteIdentifier(userName), QuoteIdentifier(reader.GetString(0)), reader.GetString(1));
                            cmd1.ExecuteNonQuery();
                        }
                    }
                }
            }

            // Drop the tables within a transaction, as tables can have foreign keys.
            using (var transaction = connection.BeginTransaction())
            {
                // Names containing '$' are not dropped here and remain until the user itself is
                // dropped with CASCADE.
                foreach (string tableName in tableNames)
                {
                    // skip tables whose name contains '$'
                    if (!tableName.Contains("$"))
                    {
                        using (var cmd = connection.CreateCommand())
                        {
                            // CASCADE CONSTRAINTS also removes foreign keys in other tables that
                            // refer to this one, so the order of the names does not matter.
                            cmd.CommandText = "DROP TABLE " + QuoteIdentifier(userName) + "." + QuoteIdentifier(tableName) + " CASCADE CONSTRAINTS";
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                transaction.Commit();
            }

            // Kill all sessions
            var sids = new HashMap<int, int>();
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText =
                    "select sid, serial# from v$session where username = '" + userNameLiteral + "'";
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Keyed by SID, with the serial number as value, because killing a session
                        // needs both.
                        sids.Add(reader.GetInt32(0), reader.GetInt32(1));
                    }
                }
            }

            if (sids.Count > 0)
            {
                using (var cmd = connection.CreateCommand())
                {
                    // The account is locked before the kills, so the user cannot log in again
                    // between the kills and the drop. This happens only when at least one session
                    // exists.
                    cmd.CommandText = "Alter user " + QuoteIdentifier(userName) + " account lock";
                    cmd.ExecuteNonQuery();
                }

                foreach (KeyValuePair<int, int> pair in sids)
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        // Builds the 'sid,serial#' form: SID 123 with serial 4567 gives kill
                        // session '123,4567'.
                        cmd.CommandText = "alter system kill session '" +
                                          pair.Key + "," + pair.Value + "'";
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            // The user name is quoted to allow a user name with mixed case or special characters.
            // While the user is still in use the drop is retried.
            int noLoop = 0;
            var isUserDropped = false;
            // Only UserCurrentlyInUseException is retried; each failure waits 3 seconds and then
            // counts. The 81st failure rethrows with the user name, after about 243 seconds of
            // waiting in total. Any other exception ends the loop at once.
            while (!isUserDropped)
            {
                try
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "DROP USER " + QuoteIdentifier(userName) + " CASCADE";
                        cmd.ExecuteNonQuery();
                        isUserDropped = true;
                    }
                }
                catch (UserCurrentlyInUseException ex)
                {
                    Thread.Sleep(3000);
                    noLoop++;
                    if (noLoop > 80)
                    {
                        throw new UserCurrentlyInUseException(userName, ex);
                    }
                }
            }
        }

        /// <summary>
        ///   Processes a connection identifier for a new document.
        /// </summary>
        /// <param name="sysConnection">
        ///   The connection being used.
        /// </param>
        /// <param name="identifier">
        ///   The initial values for the new connection identifier.
        /// </param>
        /// <returns>
        ///   A processed connection identifier.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        public ConnectionIdentifier SetConnectionIdentifier(
            [JetBrains.Annotations.NotNull]
            SysConnection sysConnection,
            [JetBrains.Annotations.NotNull]
            ConnectionIdentifier identifier)
        {
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            var sysIdentifier = sysConnection.Identifier as ConnectionIdentifier.Oracle;

            // When the system connection is not Oracle, the given identifier is returned
            // unchanged, as the same instance.
            if (sysIdentifier == null)
            {
                return identifier;
            }

            // Works on a clone so the caller's identifier stays unmodified. The cast fails if the
            // given identifier is not an Oracle one.
            var ret = (ConnectionIdentifier.Oracle)identifier.Clone();

            // A service name equal to the system connection's, ignoring case, is cleared: "ORCL"
            // against "orcl" becomes null. A different name is kept, and GetConnectionIdentifier
            // restores a cleared one.
            if (String.Equals(sysIdentifier.ServiceName, ret.ServiceName, StringComparison.OrdinalIgnoreCase))
            {
                ret.ServiceName = null;
            }

            return ret;
        }

        /// <summary>
        ///   Gets a processed connection identifier.
        /// </summary>
        /// <param name="sysConnection">
        ///   The connection being used.
        /// </param>
        /// <param name="identifier">
        ///   The base for the processed connection identifier.
        /// </param>
        /// <returns>
        ///   A processed connection identifier.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        public ConnectionIdentifier GetConnectionIdentifier(
            [JetBrains.Annotations.NotNull]
            SysConnection sysConnection,
            [JetBrains.Annotations.NotNull]
            ConnectionIdentifier identifier)
        {
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            var sysIdentifier = sysConnection.Identifier as ConnectionIdentifier.Oracle;

            if (sysIdentifier == null)
            {
                return identifier;
            }

            var ret = (ConnectionIdentifier.Oracle)identifier.Clone();

            // Reverses SetConnectionIdentifier: a null or empty service name is replaced with the
            // system connection's, and an explicit one is kept.
            if (string.IsNullOrEmpty(ret.ServiceName))
            {
                ret.ServiceName = sysIdentifier.ServiceName;
            }

            return ret;
        }

        /// <summary>
        ///   Update the password for an existing user
        /// </summary>
        /// <remarks>
        ///   Do not call directly only from within SchemaManager
        /// </remarks>
        public void Update([JetBrains.Annotations.NotNull] ConnectionIdentifier connectionIdentifier)
        {
            if (connectionIdentifier == null)
            {
                throw new ArgumentNullException("connectionIdentifier");
            }

            // Compares against the identifier of the document's live connection; both identifiers
            // must be Oracle ones.
            var dbIdentifier = document.TBConnection.Identifier as ConnectionIdentifier.Oracle;
            var newIdentifier = connectionIdentifier as ConnectionIdentifier.Oracle;

            if (dbIdentifier == null || newIdentifier == null)
            {
                throw new ArgumentException("Only Oracle is supported");
            }

            // The statement runs only when the passwords differ under an ordinal, case-sensitive
            // comparison. Equal passwords issue no SQL.
            if (!String.Equals(dbIdentifier.Password, newIdentifier.Password))
            {
                using (var command = document.TBConnection.CreateCommand())
                {
                    string userName = newIdentifier.UserName == null ? null : newIdentifier.UserName.ToUpperInvariant();
                    // Both the upper-cased user name and the password are double-quoted, so the
                    // password keeps its exact case.
                    string sql = "alter user " + QuoteIdentifier(userName) + " identified by " + QuoteIdentifier(newIdentifier.Password);
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        ///   Encloses a value in double quotes for use as a quoted Oracle name.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            // Rejects names containing a double quote, because one would end the quoted name
            // early. Otherwise the value is wrapped as it is: scott becomes "scott". Quoted Oracle
            // names are case-sensitive, which is why the callers here upper-case user names first.
            // A null name gives an empty pair of quotes.
            if (name != null && name.IndexOf('"') >= 0)
            {
                throw new ArgumentException("A quoted Oracle name must not contain a double quote.");
            }
            return "\"" + name + "\"";
        }
    }
}
