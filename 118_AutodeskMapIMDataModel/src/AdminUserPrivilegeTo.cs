using JetBrains.Annotations;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// Represents user `ADMIN` Privileges.
    /// </summary>
    public enum AdminUserPrivilegeTo
    {
        /// <summary>
        /// Represents Privilege to create a user
        /// </summary>
        CreateSystemUser,

        /// <summary>
        /// Represents Privilege to drop a user
        /// </summary>
        DropUser,

        /// <summary>
        /// Represents Privilege to manage a database
        /// </summary>
        ManageDatabase,

        /// <summary>
        /// Represents Privilege to log in as the administrator (the set-up wizard's (165) connect
        /// step); no provider asks for more than the open connection
        /// </summary>
        Administrator
    }
}
