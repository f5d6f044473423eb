using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Forms
{
    public abstract class DbSpecificFormSqlHelper : IDbSpecificType
    {
        public abstract string SqlHelperUpper(string field);

        protected DbSpecificFormSqlHelper()
        {
        }

        /// <summary>
        /// It return child of DbSpecificFormSqlHelper class according to connection type.
        /// </summary>
        /// <param name="connection"> connection to sql.</param>
        /// <returns> return DbSpecificFormSqlHelper(which is parent class).</returns>
        public static DbSpecificFormSqlHelper Create(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            DbSpecificFormSqlHelper hanlder;
            if (!connection.TryGetDbSpecificInstance(out hanlder))
            {
                // Registers the generic helper only on a miss, so a type registered earlier for
                // this connection's database wins.
                connection.RegisterDbSpecificType<DbSpecificFormSqlHelper, CommonFormSqlHelper>(false);
                // Second lookup returns the instance from the type just registered.
                connection.TryGetDbSpecificInstance(out hanlder);
            }
            return hanlder;
        }
    }
}
