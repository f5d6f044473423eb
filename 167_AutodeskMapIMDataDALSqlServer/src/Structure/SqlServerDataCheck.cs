namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure
{
    using System;
    using System.Linq;
    using System.Text;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Data.DAL.Structure.Common;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Data.Sys;
    using SqlServerCommand = Provider.Command;
    using Resources = Properties.Resources;

    /// <summary>
    /// Syntax check of queries into Microsoft SQL Server.
    /// </summary>
    public class SqlServerDataCheck : CommonDataCheck
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerDataCheck" /> class.
        /// </summary>
        /// <param name="connection">The test tb connection to use.</param>
        /// <param name="dataCheck">The <see cref="DataCheck"/> with information about exactly what to reset.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="dataCheck"/> is <see langword="null" />.</exception>
        public SqlServerDataCheck([NotNull] TBConnection connection, [NotNull] DataCheck dataCheck)
            : base(connection, dataCheck)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Limits the first select of the statement to a single row for the syntax check.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <returns>The prepared statement.</returns>
        public override string PrepareSyntaxCheck(string statement)
        {
            // Only the first occurrence of "select" is changed, found ignoring case. It is found
            // as plain text, so it can also match inside a longer name, a string literal or a
            // comment.
            var index = statement.IndexOf("select", StringComparison.OrdinalIgnoreCase);

            if (index < 0)
            {
                // A statement without "select" goes to the syntax check unchanged.
                return statement;
            }

            var sb = new StringBuilder();
            
            // The 6 is the length of "select". Case is kept, e.g. "SELECT a FROM t" becomes
            // "SELECT top 1 a FROM t".
            sb.Append(statement.Substring(0, index + 6));
            sb.Append(" top 1");
            sb.Append(statement.Substring(index + 6));


            return sb.ToString();
        }

        #endregion
    }
}
