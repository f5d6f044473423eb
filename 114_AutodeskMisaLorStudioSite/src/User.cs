/*
 * Immutable record of a user or group, created only through its internal constructor. Equality and
 * hashing rest on the group flag and the name together, so a user and a group with the same name
 * stay distinct.
 */
namespace Autodesk.MisaLor.Studio.Site
{
    public class User
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The user name or group name</param>
        /// <param name="fullName">The full name. Always empty if creating a group.</param>
        /// <param name="description">Description</param>
        /// <param name="isGroup">specified whether to create a group or an user</param>
        internal User(string name, string fullName, string description, bool isGroup)
        {
            this.name = name;
            // Groups carry no full name, so any value passed for a group is replaced by an empty
            // string.
            this.fullName = isGroup? "" : fullName;
            this.description = description;
            this.isGroup = isGroup;
        }

        #region Properties

        public string Name
        {
            get { return this.name; }
        }

        public string Description
        {
            get { return this.description; }
        }

        public string FullName
        {
            get { return this.fullName; }
        }

        public bool IsGroup
        {
            get { return this.isGroup; }
        }

        #endregion

        #region object members

        public override bool Equals(object obj)
        {
            if (obj is User)
            {
                User user = obj as User;
                // Description and full name are ignored. The name comparison is ordinal and
                // case-sensitive, and a null name throws.
                return (this.isGroup.Equals(user.IsGroup) && this.Name.Equals(user.Name));
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Combines exactly the fields Equals compares, so equal users get equal hashes. The
            // sum wraps on overflow in the default unchecked context.
            return this.IsGroup.GetHashCode()+this.Name.GetHashCode();
        }

        #endregion

        #region private members

        private string	name;
        private	string	description;
        private	bool	isGroup;
        private	string	fullName;

        #endregion
    }
}
