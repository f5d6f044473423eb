using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Oracle.Sys
{
    /// <summary>
    /// This implementation of <see cref="ISysConnection"/> gives access to some system-wide functionality
    /// like getting the settings which are valid for all datasets of a database, getting the user
    /// associated with the datasource, etc...
    /// </summary>
    public class OracleSysConnection : ISysConnection
    {
        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleSysConnection"/> class.
        /// </summary>
        /// <param name="connection">Connection to an Oracle database.</param>
        public OracleSysConnection([NotNull] Connection connection)
        {
            // Checked eagerly so a missing connection fails here and not on the first query.
            if (connection == null)
            { // this whatif shouldn't happen ever
                throw new System.ArgumentNullException("connection");
            }

            this.connection = connection;
        }

        /// <summary>
        /// Checks if the user is a valid TOPOBASE user.
        /// If the user is not valid it will be rejected to connect to the TOPOBASE datasource
        /// and the application will be closed.
        /// </summary>
        /// <value><c>true</c> if the current user is a TOPOBASE administrator...</value>
        public bool IsTopobaseSystemUser
        {
            get
            {
                int result;

                using (Provider.Command command = connection.CreateCommand())
                {
                    // The following check is done:
                    // 1. If there exists a package STRUCTURE, it comes with a JAVA procedure structure
                    // So it looks if it is the WorkShop schema
                    // 2. It looks for the VERSION table which handles the version number of every table (TOPOBASE extra)
                    // with the new version schema, the table and the column need to exists or a synonyms exsits pointing to another user.
                    // The table VERSION can be owned by another user, there can synonyms for the version table.
                    // In this case, the current user must have access to this table because a synonym is not enough.

                    command.CommandText =
                            @"select case
                                when (exists (select * from USER_OBJECTS where OBJECT_NAME = 'STRUCTURE' and OBJECT_TYPE = 'PACKAGE')
                                or exists (select * from USER_SYNONYMS where TABLE_NAME = 'STRUCTURE'))
                                and (exists (select * from USER_OBJECTS where OBJECT_NAME = 'topobase/management/Structure' and OBJECT_TYPE = 'JAVA CLASS')
                                or exists (select * from USER_SYNONYMS where TABLE_NAME = 'topobase/management/Structure'))
                                and (exists (select * from USER_TABLES where TABLE_NAME = 'VERSION')
                                or exists (select * from USER_SYNONYMS where TABLE_NAME = 'VERSION'))
                                and (exists (select * from user_tab_columns where table_name = 'VERSION' and column_name = 'VERSION_NUMBER')
                                or exists (select * from all_tab_columns where table_name = 'VERSION' and column_name = 'VERSION_NUMBER' and owner = (select table_owner from user_synonyms where TABLE_NAME = 'VERSION')))
                                then 1
                                else 0 end
                                from DUAL";
                    result = System.Convert.ToInt32(command.ExecuteScalar());
                }

                // ExecuteScalar is expected to return exactly 1 or 0 from DUAL.
                return result == 1;
            }
        }

        /// <summary>
        /// Checks if the user is a guest
        /// </summary>
        /// <value><c>true</c> if the current user is a guest.</value>
        public bool IsGuestUser
        {
            get
            {
                int result;

                using (Provider.Command command = connection.CreateCommand())
                {
                    // A user without a VERSION table of its own is a guest; a synonym to another
                    // owner's table does not count here.
                    command.CommandText = @"select case
                                when exists (select * from USER_TABLES where TABLE_NAME = 'VERSION')
                                then 0
                                else 1 end
                                from DUAL";
                    result = System.Convert.ToInt32(command.ExecuteScalar());
                }

                return result == 1;
            }
        }
    }
}
