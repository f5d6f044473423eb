/*
 * Represents one database role by name. It creates its data users and guest users collections only
 * on first access and finds the name of its direct-grant role when asked. The `Roles` parent leads
 * to the shared `Security` connection used by both collections.
 */
using System.Data;
using System.Linq;
using System.Text;

namespace Autodesk.Map.IM.Security
{
    public class Role
    {
        private DataUsers _DataUsers;
        private Roles _Roles;
        private GuestUsers _GuestUsers;
        private string _Name="";
        private string _DirectGrantRoleName="";

        internal Role(Roles roles,string  name)
        {
            _Roles=roles;
            _Name=name;
        }

        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public DataUsers DataUsers
        {
            get
            {
                // Built on first access only, so the same instance and its pending privilege
                // changes persist for this role.
                if (_DataUsers == null)
                {
                    _DataUsers = new DataUsers(this);
                }                
            
                return _DataUsers;
            }
        }

        public GuestUsers GuestUsers
        {
            get
            {
                if (_GuestUsers == null)
                {
                    // Creating `GuestUsers` immediately queries the database, so the first read of
                    // this property costs a round trip.
                    _GuestUsers = new GuestUsers(this);
                }                
                return _GuestUsers;
            }
        }
        
        public override string ToString()
        {
            return Name;
        }

        internal Roles GetRoles()
        {
            return _Roles;
        }

        public void UpdatePrivileges()
        {
            // Each data user applies its own pending privilege changes; roles that have no data
            // users do nothing.
            foreach (DataUser dataUser in DataUsers)
            {
                dataUser.UpdatePrivileges();
            }
        }

        internal string DirectGrantRoleName
        {
            get
            {
                // A found name is cached. If the query returns no row the field stays empty, so
                // the query runs again on the next read.
                if (_DirectGrantRoleName.Length == 0)
                {
                    // The direct-grant role is the one granted both this role and
                    // TOPOBASE_SECURITY_GRANT, which is the pair `Roles.Create` grants to it.
                    string sql = "select role from dba_roles r where "+
                                 " exists (select 1 from dba_role_Privs where GRANTED_ROLE='"+Name+"' and grantee=r.role) and "+
                                 " exists (select 1 from dba_role_Privs where GRANTED_ROLE='TOPOBASE_SECURITY_GRANT' and grantee=r.role)";

                    using (Data.Provider.Command com=new Data.Provider.Command(sql, GetRoles().GetSecurity().Connection))
                    {
                        using(Data.Provider.DataReader dr=com.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                _DirectGrantRoleName = dr.GetString(0);
                            }
                        }
                    }
                }
                return _DirectGrantRoleName;
            }
        }
    }
}
