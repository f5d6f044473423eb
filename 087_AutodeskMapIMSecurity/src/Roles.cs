/*
 * Loads the roles that hold TOPOBASE_SECURITY and keeps them in a list that is filled lazily.
 * Enumeration and `Create` reload it whenever it is empty. `Create` makes a new role together with
 * a generated direct-grant role. `Drop` removes a role's guests, its direct-grant role and the
 * role itself. Only the public `Refresh` raises `Refreshed`, so the automatic reloads stay silent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Security
{
    public class Roles:IEnumerable<Role>
    {
        private Security _Security;


        #region Events

        /// <summary>
        /// Raised with null event arguments after an explicit public refresh, not after the lazy
        /// reloads done during enumeration or `Create`.
        /// </summary>
        public event EventHandler Refreshed;
        
        #endregion

        #region Initialization

        private List<Role> _Items=new List<Role>();

        

        public Roles(Security security)
        {
            _Security = security;
        }

        private void OnRefreshed()
        {
			Refreshed?.Invoke(this, null);
        }
        
        #endregion


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        internal Security GetSecurity()
        {
            return _Security;
        }

        public void Refresh()
        {
            Refresh(true);
        }

        private void Refresh(bool raiseRefreshEvent)
        {
            Security security=GetSecurity();

            security.UpdateStatusBar(Properties.Resources.LoadRoles);

            int counter = 0;
            // The last stored count, or 100 if none is stored, serves as the progress total, since
            // the number of rows is unknown before reading.
            int roleCount = security.DiskSettings.ReadInt32("SecurityAdmin", "RoleCount", Settings.Dependency.CurrentUser, 100);

            
            
            // Clearing replaces the list; `Role` objects handed out earlier stay valid but are no
            // longer part of this collection.
            _Items.Clear();

            string sql = "select role from dba_roles r where exists (select 1 from dba_role_Privs where GRANTED_ROLE='TOPOBASE_SECURITY' and grantee=r.role) order by role";

            using(Data.Provider.Command com=new Data.Provider.Command(sql, security.Connection))
            {
                using(Data.Provider.DataReader dr=com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        counter++;
                        security.UpdateStatusBar(counter, roleCount);

                        Role role = new Role(this, dr.GetString(0));                        
                        _Items.Add(role);
                    }
                }
            }

            // The actual count is stored for the next load; for example, 42 roles found now make
            // the next progress bar run out of 42.
            security.DiskSettings.Write("SecurityAdmin", "RoleCount", Settings.Dependency.CurrentUser, counter);

            security.UpdateStatusBar("", 0, 0);

            if (raiseRefreshEvent)
            {
                OnRefreshed();
            }            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public Role this[string roleName]
        {
            get
            {
                // Both sides are upper-cased, so lookup ignores case. Iterating `this` may first
                // load the list; null is returned when no role matches.
                roleName=roleName.ToUpper();
                foreach(Role role in this)
                {
                    if(role.Name.ToUpper()==roleName)
                    {
                        return role;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="role"></param>
        public void Drop(Role role)
        {
            // Guests are dropped before the roles, so they are never left in place without the
            // role. Errors from the direct-grant DROP ROLE statement are then cleared, so a missing
            // direct-grant role does not show up as a failure.
            role.GuestUsers.DropAll();
            
            GetSecurity().ExecuteAndLogg("DROP ROLE " + role.DirectGrantRoleName);
            GetSecurity().Errors.Clear();
            GetSecurity().ExecuteAndLogg("DROP ROLE " + role.Name);

            // The list entry is removed only if the statement dropping the role itself added no
            // errors, so a failed drop keeps the role visible.
            if (GetSecurity().Errors.Count == 0)
            {
                _Items.Remove(role);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="roleName"></param>
        /// <returns></returns>
        public Role Create(string roleName)
        {
            // Example: ` gis_editors ` becomes `GIS_EDITORS` before validation, which then
            // requires a leading letter and only letters, digits, `_`, `$` or `#`.
            roleName=roleName.Trim().ToUpper();

            if (roleName.Length == 0 || !char.IsLetter(roleName[0]) ||
                !roleName.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#'))
            {
                throw new ArgumentException("Invalid role name: " + roleName, nameof(roleName));
            }

            
            // Loading first matters: if the new role were added to an empty, unloaded list,
            // enumeration would no longer reload, and the list would show only this role.
            if (_Items.Count == 0)
            {
                Refresh(false);
            }
            if (GetSecurity().GetLongValue("select count(*) from dba_roles where upper(role)='" + roleName.Replace("'", "''") + "'") == 0)
            {
                
                GetSecurity().ExecuteAndLogg("create role " + roleName);
                GetSecurity().ExecuteAndLogg("grant TOPOBASE_SECURITY to " + roleName);


                string directGrantRoleName = "";
                do
                {
                    // A GUID without dashes is 32 hex digits, so this is 35 characters. The
                    // substring keeps `TB_` plus the first 27 digits, giving 30 characters.
                    directGrantRoleName = "TB_" + Guid.NewGuid().ToString().Replace("-", "");
                    directGrantRoleName = directGrantRoleName.Substring(0, 30);
                } 
                while (GetSecurity().GetLongValue("select count(*) from dba_roles where upper(role)='" + directGrantRoleName + "'") != 0);
                
                GetSecurity().ExecuteAndLogg("create role " + directGrantRoleName);
                GetSecurity().ExecuteAndLogg("grant TOPOBASE_SECURITY_GRANT to " + directGrantRoleName);
                // Granting the new role to the direct-grant role gives the link that
                // `Role.DirectGrantRoleName` searches for.
                GetSecurity().ExecuteAndLogg("grant " + roleName + " to " + directGrantRoleName);

                Role role = new Role(this, roleName);
                _Items.Add(role);

                return role;
            }
            // For a role that already exists, the loaded entry is returned; this is null if that
            // role does not hold TOPOBASE_SECURITY.
            return this[roleName];            
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<Role> GetEnumerator()
        {
            // An empty list triggers a silent reload. When no matching roles exist, every
            // enumeration queries the database again.
            if (_Items.Count == 0)
            {
                Refresh(false);
            }
            return _Items.GetEnumerator();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            if (_Items.Count == 0)
            {
                Refresh(false);
            }
            return _Items.GetEnumerator();            
        }
    }
}
