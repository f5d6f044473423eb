/*
 * Keeps an in-memory, priority-ordered list of the user groups that one user belongs to, mirrored
 * on the TB_USER_USERGROUP link table. The constructor binds a DBTable on the user's connection
 * and calls Load, which reads the user's link rows sorted by PRIORITY and resolves each group ID
 * through the connection's UserGroups. Add, Remove and Clear write to the table and then adjust
 * the list. IncreasePriority and DecreasePriority reorder the list, rewrite PRIORITY for every
 * entry and reload it. The membership checks, GetIds and HasPermission all read the same cached
 * list, so it reflects the database only as of the last Load or edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    public class UserUserGroups : IEnumerable<UserGroup>
    {
        public const string TABLE_NAME = "TB_USER_USERGROUP";
        public const string ATTR_ID = "ID";
        public const string ATTR_USER_ID = "USER_ID";
        public const string ATTR_USERGROUP_ID = "USERGROUP_ID";
        public const string ATTR_PRIORITY = "PRIORITY";
        private User _user;
        private DBTable _table;
        /// <summary>
        /// Cached groups in PRIORITY order; the index in this list is the priority that
        /// SaveNewPriority writes back.
        /// </summary>
        private List<UserGroup> _userUserGroups = new List<UserGroup>();

        internal UserUserGroups(User user)
        {
            _user = user;
            _table = new DBTable((Connection)user.Connection, TABLE_NAME);
            // The list is filled at construction, so Count and the indexer are usable immediately.
            Load();
        }

        public User User
        {
            get { return _user; }
        }

        public void Load()
        {
            // Load replaces the whole cache, discarding any order that was not saved.
            _userUserGroups.Clear();

            DataParameter[] parameters = new[]
                {
                    new DataParameter("UserId", DbDataType.String, User.ID.ToString(), ParameterDirection.Input)
                };

            // Rows come back sorted by PRIORITY, so list order follows the stored priorities; the
            // user ID is bound as a string parameter.
            foreach (Row uugRow in _table.GetRows("USER_ID=:UserId", parameters, ATTR_PRIORITY))
            {
                Guid userGroupId = uugRow.Attributes.Get(ATTR_USERGROUP_ID).ValueGuid;
                UserGroup userGroup = _user.Connection.UserGroups[userGroupId];

                // A link row whose group ID yields no group from the connection's UserGroups is
                // skipped, so Count can be lower than the number of link rows.
                if (userGroup != null)
                {
                    _userUserGroups.Add(userGroup);
                }
            }
        }

        public void Add([NotNull] UserGroup userGroup)
        {
            // Duplicates are screened through Contains, which compares group names, not IDs.
            if (!Contains(userGroup))
            {
                Row uugRow = _table.CreateRow();
                uugRow.Attributes.Get(ATTR_ID).Value = Guid.NewGuid().ToString();
                uugRow.Attributes.Get(ATTR_USER_ID).Value = _user.ID.ToString();
                uugRow.Attributes.Get(ATTR_USERGROUP_ID).Value = userGroup.ID.ToString();
                // The new link gets the current count as its priority, so it goes last: with
                // groups at 0, 1 and 2 it gets 3.
                uugRow.Attributes.Get(ATTR_PRIORITY).Value = _userUserGroups.Count;

                // The group joins the cache only when the insert reports success, keeping the list
                // in step with the table.
                if (_table.InsertRow(ref uugRow))
                {
                    _userUserGroups.Add(userGroup);
                }
            }
        }

        public void Remove(UserGroup userGroup)
        {
            if (Contains(userGroup))
            {
                DataParameter[] parameters = new[]
                    {
                        new DataParameter("UserId", DbDataType.String, User.ID.ToString(), ParameterDirection.Input),
                        new DataParameter("UserGroupId", DbDataType.String, userGroup.ID.ToString(),
                                          ParameterDirection.Input)
                    };

                // All link rows for this user and group ID are deleted, then the group is dropped
                // from the cache.
                _table.DeleteRows("USER_ID=:UserId and USERGROUP_ID=:UserGroupId", parameters);
                _userUserGroups.Remove(userGroup);
            }
        }

        public void Clear()
        {
            DataParameter[] parameters = new[] { new DataParameter("UserId", DbDataType.String, User.ID.ToString(), ParameterDirection.Input) };

            // Deletes every link row of this user in one statement, without checking the cache
            // first.
            _table.DeleteRows("USER_ID=:UserId", parameters);
            _userUserGroups.Clear();
        }

        /// <summary>
        /// Determins wether a user is in a defined User Group.
        /// </summary>
        /// <param name="userGroup">The UserGroup.</param>
        /// <returns></returns>
        public bool Contains(UserGroup userGroup)
        {
            // Membership by group object is decided by its name, case-insensitively.
            return Contains(userGroup.Name);
        }

        public bool Contains(Guid userGroupId)
        {
            foreach (UserGroup ug in _userUserGroups)
            {
                if (ug.ID == userGroupId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(string userGroupName)
        {
            // The argument is trimmed and upper-cased; stored names are only upper-cased, so "
            // admin " matches a group named "Admin".
            userGroupName = userGroupName.Trim().ToUpper();

            foreach (UserGroup ug in _userUserGroups)
            {
                if (ug.Name.ToUpper() == userGroupName)
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsAny(string userGroupNames)
        {
            // Wrapping the list in semicolons lets each name be matched as a whole token: "Admin;
            // Editors" becomes ";ADMIN;EDITORS;", so group "EDIT" does not match.
            userGroupNames = ";" + userGroupNames.Trim().ToUpper() + ";";
            userGroupNames = userGroupNames.Replace(" ", "");

            foreach (UserGroup ug in _userUserGroups)
            {
                if (userGroupNames.Contains(";" + ug.Name.ToUpper() + ";"))
                {
                    return true;
                }
            }
            return false;
        }

        public int Count
        {
            get { return _userUserGroups.Count; }
        }

        public UserGroup this[int index]
        {
            get { return _userUserGroups[index]; }
        }

        /// <summary>
        /// Swaps the group with its predecessor; for the first group or one not in the list (index
        /// -1) nothing happens.
        /// </summary>
        public void IncreasePriority(UserGroup userGroup)
        {
            int iCur = _userUserGroups.IndexOf(userGroup);
            if ((iCur > 0) & (_userUserGroups.Count > 1))
            {
                UserGroup genUG = _userUserGroups[iCur - 1];
                _userUserGroups[iCur] = genUG;
                _userUserGroups[iCur - 1] = userGroup;
                SaveNewPriority();
            }
        }

        public void DecreasePriority(UserGroup userGroup)
        {
            int iCur = _userUserGroups.IndexOf(userGroup);
            // For example [A,B,C] with A becomes [B,A,C]; for the last group or one not in the
            // list nothing happens.
            if ((iCur >= 0) & (iCur < _userUserGroups.Count - 1) & (_userUserGroups.Count > 1))
            {
                UserGroup genUG = _userUserGroups[iCur + 1];
                _userUserGroups[iCur] = genUG;
                _userUserGroups[iCur + 1] = userGroup;
                SaveNewPriority();
            }
        }

        /// <summary>
        /// Writes each group's list index as PRIORITY, one query per group, then reloads so the
        /// cache matches the stored order.
        /// </summary>
        private void SaveNewPriority()
        {
            int i = 0;
            foreach (UserGroup userGroup in _userUserGroups)
            {
                DataParameter[] parameters = new DataParameter[]
                {
                    new DataParameter("UserId", DbDataType.String, User.ID.ToString(), ParameterDirection.Input),
                    new DataParameter("UserGroupId", DbDataType.String, userGroup.ID.ToString(), ParameterDirection.Input),
                };

                foreach (Row userUGRow in _table.GetRows("USER_ID=:UserId and USERGROUP_ID=:UserGroupId", parameters))
                {
                    Row modUserUGRow = userUGRow;
                    // Every matching link row for this user and group receives the same priority
                    // value.
                    modUserUGRow.Attributes.Get(ATTR_PRIORITY).Value = i;
                    _table.UpdateRow(ref modUserUGRow);
                }
                i++;
            }
            Load();
        }

        public string GetIds()
        {
            StringBuilder sb = new StringBuilder();

            foreach (UserGroup ug in _userUserGroups)
            {
                sb.Append(",'");
                sb.Append(ug.ID);
                sb.Append("'");
            }

            // Yields a quoted, comma-separated ID list such as 'id1','id2'; Substring(1) drops the
            // leading comma, and an empty list yields a pair of empty quotes.
            return sb.Length > 0 ? sb.ToString().Substring(1) : "''";
        }

        /// <summary>
        /// Determins wether a list of user groups is allowed to work with other object
        /// </summary>
        /// <param name="groupsWithNoPermission"></param>
        /// <returns></returns>
        public bool HasPermission(string groupsWithNoPermission)
        {
            // The argument is a semicolon-separated list of group names that have no permission,
            // matched whole and case-insensitively.
            groupsWithNoPermission = ";" + groupsWithNoPermission.ToUpper() + ";";
            int ugcount = 0;
            int nopermission = 0;

            foreach (UserGroup userGroupWithPermission in this)
            {
                if (groupsWithNoPermission.Contains(";" + userGroupWithPermission.Name.ToUpper() + ";"))
                {
                    nopermission++;
                }
                else
                {
                    ugcount++;
                }
            }
            // True if the user has at least one group not in the list, or has no groups in it at
            // all; for groups A and B with "A" the result is true, for group A alone it is false.
            return ((ugcount > 0) | (nopermission == 0));
        }

        public IEnumerator<UserGroup> GetEnumerator()
        {
            return _userUserGroups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _userUserGroups.GetEnumerator();
        }
    }
}
