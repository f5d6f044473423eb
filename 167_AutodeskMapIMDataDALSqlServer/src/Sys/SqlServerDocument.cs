namespace Autodesk.Map.IM.Data.DAL.SqlServer.Sys
{
    using System;
    using System.Data.Common;
    using System.Linq;
    using System.Text;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Autodesk.Map.IM.Data.DAL.Sys.Common;
    using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using SqlServerCommand = Provider.Command;

    /// <summary>
    /// Documents on MSSQL platforms.
    /// </summary>
    public class SqlServerDocument : IDocument
    {
        #region NonPublic Fields

        /// <summary>
        /// The document
        /// </summary>
        private readonly Document document;

        #endregion NonPublic Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="SqlServerDocument" /> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <exception cref="ArgumentNullException"><paramref name="document"/> is <see langword="null" />.</exception>
        public SqlServerDocument([NotNull] Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.document = document;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Removes the document from the underlying data base management system.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public void Drop(Connection connection)
        {
            // The cast throws InvalidCastException when the document was not opened with a SQL
            // Server identifier, before any connection is closed.
            var documentIdentifier = (ConnectionIdentifier.SqlServer)document.ConnectionIdentifier;

            // The document's own connection is closed first because SQL Server refuses to drop a
            // database that still has open sessions on it.
            if (document.TBConnectionIsOpen)
            {
                document.TBConnection.Close();
                document.TBConnection.Dispose();
            }

            var sb = new StringBuilder();
            sb.Append("drop database ");
            // The catalog name goes through AppendIdentifier rather than plain concatenation so
            // that names with spaces or brackets still form one valid identifier.
            SqlServerObjectName.AppendIdentifier(documentIdentifier.InitialCatalog, sb);
            var dropStatement = sb.ToString();
            // A null connection falls back to the document's connection; the caller's connection
            // is not disposed here, only the command.
            using (var cmd = new SqlServerCommand(dropStatement, connection ?? document.Connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the <see cref="Provider.ConnectionIdentifier"/> with which this document is accessed.
        /// Results have not been tested for built-in connections (system user, guest user).
        /// </summary>
        /// <param name="sysConnection">The system connection.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The fully initialized (at least all documented properties) <see cref="Provider.ConnectionIdentifier"/> with which to access this <see cref="Document"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sysConnection" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="identifier" /> is <see langword="null" />.</exception>
        [NotNull]
        public ConnectionIdentifier GetConnectionIdentifier([NotNull] SysConnection sysConnection, [NotNull] ConnectionIdentifier identifier)
        {
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            // Only a SQL Server system identifier can supply defaults; for any other kind the
            // given identifier is returned unchanged, not a copy.
            var sysConnectionIdentifier = sysConnection.Identifier as ConnectionIdentifier.SqlServer;

            if (sysConnectionIdentifier == null)
            {
                return identifier;
            }

            // Work on a clone so the caller's identifier is never modified.
            var result = (ConnectionIdentifier.SqlServer)identifier.Clone();

            if (string.IsNullOrEmpty(result.ServerName))
            {
                result.ServerName = sysConnectionIdentifier.ServerName;
            }

            // Authentication is filled in as one unit: with no mode set, user name and password
            // are taken from the system connection too, overwriting any user name already on the
            // copy.
            if (string.IsNullOrEmpty(result.AuthenticationMode))
            {
                result.AuthenticationMode = sysConnectionIdentifier.AuthenticationMode;
                result.UserName = sysConnectionIdentifier.UserName;
                result.Password = sysConnectionIdentifier.Password;
            }

            return result;
        }

        /// <summary>
        /// Returns the a minimal substition of the <see cref="Provider.ConnectionIdentifier"/>, so that a <see cref="GetConnectionIdentifier"/> reproduces it.
        /// Results have not been tested for built-in connections (system user, guest user).
        /// </summary>
        /// <param name="sysConnection">The system connection.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns>The minimal connection identifier which reproduces the given identifier.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="sysConnection" /> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="identifier" /> is <see langword="null" />.</exception>
        [NotNull]
        public ConnectionIdentifier SetConnectionIdentifier([NotNull] SysConnection sysConnection, [NotNull] ConnectionIdentifier identifier)
        {
            if (sysConnection == null)
            {
                throw new ArgumentNullException("sysConnection");
            }
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            // This is the inverse of GetConnectionIdentifier: fields equal to the system
            // connection are cleared so that filling them in again reproduces the same identifier.
            var sysConnectionIdentifier = sysConnection.Identifier as ConnectionIdentifier.SqlServer;

            if (sysConnectionIdentifier == null)
            {
                return identifier;
            }

            var result = (ConnectionIdentifier.SqlServer)identifier.Clone();

            // Server names are compared ignoring case; the authentication mode below is compared
            // exactly.
            if (string.Equals(sysConnectionIdentifier.ServerName, result.ServerName, StringComparison.OrdinalIgnoreCase))
            {
                result.ServerName = null;
            }

            if (string.Equals(sysConnectionIdentifier.AuthenticationMode, result.AuthenticationMode, StringComparison.Ordinal))
            {
                switch (sysConnectionIdentifier.AuthenticationMode)
                {
                    // With Windows authentication no user name or password is needed, so a
                    // matching mode alone lets all three fields be cleared.
                    case "WindowsAuthentication":
                        result.AuthenticationMode = null;
                        result.UserName = null;
                        result.Password = null;
                        break;
                    case "SQLServerAuthentication":
                        // With SQL Server authentication the credentials are cleared only when
                        // both match: user name ignoring case, password exactly. Otherwise all
                        // three are kept, because a null mode would bring back the system user's
                        // credentials.
                        if (string.Equals(result.UserName, sysConnectionIdentifier.UserName, StringComparison.OrdinalIgnoreCase) && string.Equals(result.Password, sysConnectionIdentifier.Password, StringComparison.Ordinal))
                        {
                            result.AuthenticationMode = null;
                            result.UserName = null;
                            result.Password = null;
                        }

                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Updates any outdated settings of the document, based on the given identifier.
        /// </summary>
        /// <param name="connectionIdentifier">The connection identifier.</param>
        public void Update([NotNull] ConnectionIdentifier connectionIdentifier)
        {
        }

        #endregion
    }
}
