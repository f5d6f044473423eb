using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.Provider;
using System;
using System.Data.Common;

namespace Autodesk.Map.IM.Data.DAL
{
    /// <summary>
    /// This abstract class is used as a marker type for Data specific ISqlHelper interfaces.
    /// </summary>
    public abstract class DbSpecificDataSqlHelper : IDbSpecificType
    {
        /// <summary>
        /// A helper method that produces valid SQL code to select value from desired <paramref name="field"/> converting value to upper case letters.
        /// </summary>
        /// <param name="field">String that represents the name of the field to be selected.</param>
        /// <returns>The target SQL expression.</returns>
        public abstract string SqlHelperUpper(string field);


        /// <summary>
        /// Obtains the <see cref="DbSpecificDataSqlHelper"/> instance registered for the <see cref="Connection"/>. Will register the <see cref="CommonDataSqlHelper"/> as Provider if no type is registered.
        /// </summary>
        /// <param name="connection">The connection to obtain the type registration from.</param>
        /// <returns>The registered <see cref="DbSpecificDataSqlHelper"/>.</returns>
        public static DbSpecificDataSqlHelper Create(Connection connection)
        {
            if (null == connection)
                throw new ArgumentNullException("connection");

            DbSpecificDataSqlHelper dbSqlHelper = null;
            // Uses the helper registered for this connection's database type if there is one.
            if (!connection.TryGetDbSpecificInstance(out dbSqlHelper))
            {
                // false is passed on registration; the common helper is the fallback for databases
                // without their own.
                connection.RegisterDbSpecificType<DbSpecificDataSqlHelper, CommonDataSqlHelper>(false);
                // The result of this second lookup is not checked, so the return value relies on
                // the registration above taking effect.
                connection.TryGetDbSpecificInstance(out dbSqlHelper);
            }

            return dbSqlHelper;
        }
    }
}
