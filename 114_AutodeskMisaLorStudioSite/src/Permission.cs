/*
 * Pairs a User with a ResourceAccess level and translates between that level and the XML
 * permission codes r, rw and n used in resource headers. The internal constructor turns an XML
 * code into an access level, and IsEqualTo compares against either an XML entry or another
 * Permission by user name and access. Equals and GetHashCode instead rely on the User's own
 * equality, so the two kinds of comparison can differ.
 */
using System;

namespace Autodesk.MisaLor.Studio.Site
{
    public class Permission
    {
        /// <summary>
        /// Constructs a Permission object that has a User and a ResourceAccess
        /// for every user and group found in the XML resource document
        /// </summary>
        /// <param name="user"></param>
        /// <param name="permissions"></param>
        internal Permission(User user, Comm.PermissionsType permissions)
        {
            // A null user is rejected at once; a code other than r, rw or n leaves resourceAccess
            // at the enum's default value.
            if (user == null)
                throw new ArgumentNullException();
            this.user = user;
            switch (permissions)
            {
                case Comm.PermissionsType.r:
                    this.resourceAccess = ResourceAccess.ReadOnly;
                    break;
                case Comm.PermissionsType.rw:
                    this.resourceAccess = ResourceAccess.ReadWrite;
                    break;
                case Comm.PermissionsType.n:
                    this.resourceAccess = ResourceAccess.None;
                    break;
            }
        }

        /// <summary>
        /// True only when the names match exactly and the XML code is the one that corresponds to
        /// this object's access level; any other access value yields false.
        /// </summary>
        internal bool IsEqualTo(Comm.ResourceSecurityTypeUsersUser xmlPermission)
        {
            bool isEqual = false;

            if (this.user.Name == xmlPermission.Name)
            {
                if (this.resourceAccess == ResourceAccess.ReadWrite)
                    isEqual = (xmlPermission.Permissions == Comm.PermissionsType.rw);
                else if (this.resourceAccess == ResourceAccess.ReadOnly)
                    isEqual = (xmlPermission.Permissions == Comm.PermissionsType.r);
                else if (this.resourceAccess == ResourceAccess.None)
                    isEqual = (xmlPermission.Permissions == Comm.PermissionsType.n);
            }

			return isEqual;
        }

        // Public, default constructor
        public Permission()
        {
        }

        // RW, public Properties
        public User User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
            }
        }
        public ResourceAccess ResourceAccess
        {
            get
            {
                return resourceAccess;
            }
            set
            {
                resourceAccess = value;
            }
        }

        /// <summary>
        /// Matches by user name and access level only, not by User identity; both this and the
        /// argument need a non-null user.
        /// </summary>
        internal bool IsEqualTo(Permission permission)
        {
            return (this.user.Name == permission.user.Name) && (this.resourceAccess == permission.resourceAccess);
        }

        public override bool Equals(object obj)
        {
            if (obj is Permission)
            {
                Permission other = obj as Permission;
                return this.ResourceAccess.Equals(other.ResourceAccess) && this.User.Equals(other.User);
             }
            return false;
        }

        /// <summary>
        /// Summing the two hashes keeps objects that Equals treats as equal on the same hash, as
        /// long as User.GetHashCode agrees with User.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ResourceAccess.GetHashCode() + this.User.GetHashCode();
        }

        // Private data members
        User user;
        ResourceAccess resourceAccess;
    }
}
