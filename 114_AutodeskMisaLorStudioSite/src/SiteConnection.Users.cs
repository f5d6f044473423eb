/*
 * Asks the site for the members of one group and turns each user entry into a User.
 */
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    public partial class SiteConnection
    {
        /// <summary>
        /// The members of a group, asked of the site each time.
        /// </summary>
        public User[] GetUsers(string groupName)
        {
            // Unlike the parameterless GetUsers, this is not cached: each call sends a request to
            // the site.
            UserList members = this.requestManager.EnumerateUsers(groupName);
            List<User> result = new List<User>();
            if (members.Items != null)
            {
                foreach (object item in members.Items)
                {
                    // Any entry that is not a user, such as a group, is skipped.
                    UserListUser user = item as UserListUser;
                    if (user != null)
                    {
                        // False marks the entry as a user rather than a group.
                        result.Add(new User(user.Name, user.FullName, user.Description, false));
                    }
                }
            }
            return result.ToArray();
        }
    }
}
