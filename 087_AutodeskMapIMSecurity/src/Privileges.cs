/*
 * Holds the privilege set of one database object. It keeps the current privileges plus two pending
 * change lists, added and removed since the last `Update`. `Add` and `Remove` only edit these
 * lists and check them against the object type; nothing touches the database until `Update`.
 * `Update` turns the changes into GRANT and REVOKE statements for the role, its guest users and
 * the role's direct-grant role. It also creates or drops guest synonyms, and then resets the
 * change tracking. `AddPrivilegesToGuestUser` applies the current set to one new guest account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Security
{
    /// <summary>
    /// Collection of privileges for a DbObject
    /// </summary>
    public class Privileges:IEnumerable<PrivilegeType>
    {
        private readonly DbObject _DbObject;
        /// <summary>
        /// Current wish for direct grants; `Update` compares it with `_DirectGrantOriginal` to
        /// decide whether guests need grants added or taken away.
        /// </summary>
        private bool _DirectGrant;
        private bool _DirectGrantOriginal;        
        /// <summary>
        /// Never holds duplicates, because `Add` skips privileges already present.
        /// </summary>
        private readonly List<PrivilegeType> _Items=new List<PrivilegeType>();
        /// <summary>
        /// A privilege never sits in both `_AddedItems` and `_RemovedItems`: adding a pending
        /// removal cancels it, and removing a pending addition cancels that.
        /// </summary>
        private readonly List<PrivilegeType> _AddedItems=new List<PrivilegeType>();
        private readonly List<PrivilegeType> _RemovedItems=new List<PrivilegeType>();

        internal Privileges(DbObject dbObject)
        {
            _DbObject = dbObject;
        }

        public DbObject GetDbObject()
        {
            return _DbObject;            
        }


        /// <summary>
        /// Also grant the privileges directly to the guest users of the Role
        /// </summary>
        public bool DirectGrant
        {
            get
            {
                return _DirectGrant;
            }
            set
            {
                _DirectGrant = value;
            }
        }

        /// <summary>
        /// Value of 'Direct Grant' at the last update
        /// </summary>
        internal bool DirectGrantOriginal
        {
            get
            {
                return _DirectGrantOriginal;
            }
            set
            {
                _DirectGrantOriginal = value;
            }
        }

        /// <summary>
        /// Validate the privilege with the type of dbObject
        /// </summary>
        /// <param name="dbObjectType"></param>
        /// <param name="privilegeType"></param>
        /// <returns></returns>
        public static bool IsValidPrivilege(DbObjectType dbObjectType, PrivilegeType privilegeType)
        {

            // Example: a Sequence accepts Select and Alter but not Insert, so `Add(Insert)` on a
            // sequence throws. Any type not listed falls to default and accepts nothing.
            switch(dbObjectType)
            {
                case DbObjectType.Package:
                case DbObjectType.Function:
                    
                    if (privilegeType == PrivilegeType.Execute)
	                {
		                return true;
	                }
                    return false;

                case DbObjectType.Sequence:

                    if (privilegeType==PrivilegeType.Select || privilegeType==PrivilegeType.Alter)
	                {
		                return true;
	                }
                    return false;

                case DbObjectType.Table:
                case DbObjectType.View:
                case DbObjectType.Synonym:
                    if (privilegeType == PrivilegeType.Select || privilegeType == PrivilegeType.Insert || privilegeType == PrivilegeType.Update || privilegeType == PrivilegeType.Delete)
	                {
		                return true;
	                }
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static PrivilegeType GetPrivilegeType(string name)
        {            
            // Matching ignores case, so `select` and `SELECT` both give `Select`; an unknown name
            // throws `ArgumentException`.
            return (PrivilegeType)Enum.Parse(typeof(PrivilegeType),name,true);
        }

        /// <summary>
        /// Number of privileges
        /// </summary>
        public int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="privilegeType"></param>
        /// <returns></returns>
        public bool Contains(PrivilegeType privilegeType)
        {
            return _Items.Contains(privilegeType);
        }

        /// <summary>
        /// Add privilege
        /// </summary>
        /// <param name="privilegeType"></param>
        public void Add(PrivilegeType privilegeType)
        {
            // Public adds are always recorded as changes to be written by `Update`.
            Add(privilegeType, false);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="privilegeName"></param>
        /// <param name="initialization"></param>
        internal void Add(string privilegeName, bool initialization)
        {
            Add(GetPrivilegeType(privilegeName), initialization);
        }

        /// <summary>
        /// Add privilege. Set initialization=true when initializing the privileges for a dbObject
        /// </summary>
        /// <param name="privilegeType"></param>
        /// <param name="initialization"></param>
        internal void Add(PrivilegeType privilegeType, bool initialization)
        {
            // Invalid types throw even during initialization, so loading a privilege that does not
            // fit the object type fails the load.
            if (IsValidPrivilege(_DbObject.ObjectType, privilegeType))
            {
                if (!_Items.Contains(privilegeType))
                {
                    _Items.Add(privilegeType);

                    // With initialization set, the privilege is only noted as already granted, so
                    // `Update` issues no statement for it.
                    if (!initialization)
                    {
                        // Example: Select loaded at init, then `Remove(Select)` and `Add(Select)`.
                        // Both change lists end empty and `Update` returns false if `DirectGrant`
                        // is unchanged.
                        if (_RemovedItems.Contains(privilegeType))
                        {
                            _RemovedItems.Remove(privilegeType);
                        }
                        else
                        {
                            _AddedItems.Add(privilegeType);
                        }
                    }
                }
            }
            else
            {
                throw new System.Exception("Privilige " + privilegeType.ToString() + " is not valid for " + _DbObject.Name);
            }
        }

        /// <summary>
        /// Remove privilege
        /// </summary>
        /// <param name="privilegeType"></param>
        public void Remove(PrivilegeType privilegeType)
        {            
            // Removing a privilege that is absent does nothing, and no type check is made.
            if (_Items.Contains(privilegeType))
            {
                _Items.Remove(privilegeType);

                if (_AddedItems.Contains(privilegeType))
                {
                    _AddedItems.Remove(privilegeType);
                }
                else
                {
                    _RemovedItems.Add(privilegeType);
                }
            }
        }

        public void Clear()
        {
            // The items are copied first because `Remove` deletes from `_Items`, which cannot
            // change while the foreach enumerates it.
            List<PrivilegeType> nRemoveMeList=new List<PrivilegeType>();
            foreach(PrivilegeType privilegeType in _Items)
            {
                nRemoveMeList.Add(privilegeType);
            }
            foreach(PrivilegeType privilegeType in nRemoveMeList)
            {
                Remove(privilegeType);
            }
            // Clearing also turns off direct grants, so `Update` revokes guests' direct grants
            // when it was on before.
            DirectGrant = false;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
        internal bool Update()
        {
            // False means nothing was pending and no statement was issued.
            if (_AddedItems.Count == 0 && _RemovedItems.Count == 0 && DirectGrant == DirectGrantOriginal)
            {
                return false;
            }

            DataUser dataUser=_DbObject.GetUserPrivileges().GetDataUser();
            Role role = dataUser.GetDataUsers().GetRole();
            Security sec = role.GetRoles().GetSecurity();


            foreach (PrivilegeType privilegeType in _AddedItems)
			{
				// Every added privilege is granted to the role. When `DirectGrant` is now on, it
				// is also granted to each guest and to the direct-grant role.
				sec.ExecuteAndLogg("GRANT " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " TO " + role.Name);
				
				if (DirectGrant) 
				{
					foreach(GuestUser guestUser in role.GuestUsers)
					{
						sec.ExecuteAndLogg("GRANT " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " TO " + guestUser.Name);
					}
					sec.ExecuteAndLogg("GRANT ALL ON " + dataUser.Name + "." + _DbObject.Name + " TO " + role.DirectGrantRoleName);
				}
            }

            // All current items being new means the object had no privileges before this update,
            // so guests have no synonym yet. Example: {} plus Select and Insert gives 2 and 2, so
            // synonyms are made; {Select} plus Insert gives 2 and 1, so none are made.
            if (_AddedItems.Count > 0 && _Items.Count == _AddedItems.Count)
            {
                foreach (GuestUser guestUser in role.GuestUsers)
                {
                    sec.ExecuteAndLogg("CREATE OR REPLACE SYNONYM " + guestUser.Name + "." + _DbObject.Name + " FOR " + dataUser.Name + "." + _DbObject.Name);
                }                
            }

            foreach (PrivilegeType privilegeType in _RemovedItems)
			{
				sec.ExecuteAndLogg("REVOKE " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " FROM " + role.Name);
				
				// Direct revokes key on the old setting, since guests only received direct grants
				// if it was on at the last update.
				if (DirectGrantOriginal) 
				{
					foreach(GuestUser guestUser in role.GuestUsers)
					{
						sec.ExecuteAndLogg("REVOKE " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " FROM " + guestUser.Name);
					}
					// The direct-grant role keeps its grants while the object still has privileges
					// and direct granting stays on.
					if (_Items.Count == 0 || !DirectGrant)
					{
						sec.ExecuteAndLogg("REVOKE ALL ON " + dataUser.Name + "." + _DbObject.Name + " FROM " + role.DirectGrantRoleName);
					}
				}
            }

            // Synonyms go once the last privilege was removed in this round, the mirror of the
            // creation rule above.
            if (_Items.Count == 0 && _RemovedItems.Count > 0)
            {
                foreach(GuestUser guestUser in role.GuestUsers)
                {
                    sec.ExecuteAndLogg("DROP SYNONYM " + guestUser.Name + "." + _DbObject.Name);
                }
            }

            if (DirectGrantOriginal != DirectGrant) 
			{
				if(DirectGrant)
				{
					// Privileges added in this round are skipped because the first loop already
					// granted them directly.
					foreach (PrivilegeType privilegeType in _Items)
					{
						if(!_AddedItems.Contains(privilegeType))
						{
							foreach(GuestUser guestUser in role.GuestUsers)
							{
								sec.ExecuteAndLogg("GRANT " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " TO " + guestUser.Name);
							}					
							sec.ExecuteAndLogg("GRANT ALL ON " + dataUser.Name + "." + _DbObject.Name + " TO " + role.DirectGrantRoleName);
						}
					}
				}
				else
				{
					// When direct granting is switched off, only privileges that existed before
					// this round are revoked from guests. Newly added ones were never granted to
					// them directly.
					foreach (PrivilegeType privilegeType in _Items)
					{
						if(!_AddedItems.Contains(privilegeType))
						{
							foreach(GuestUser guestUser in role.GuestUsers)
							{
								sec.ExecuteAndLogg("REVOKE " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " FROM " + guestUser.Name);
							}					
							sec.ExecuteAndLogg("REVOKE ALL ON " + dataUser.Name + "." + _DbObject.Name + " FROM " + role.DirectGrantRoleName);
						}
					}
				}
			} 

            // Resetting the change lists and the original flag makes a second `Update` with no
            // edits return false.
            _AddedItems.Clear();
            _RemovedItems.Clear();
            
            DirectGrantOriginal = DirectGrant;

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="guestUser"></param>
        internal void AddPrivilegesToGuestUser(GuestUser guestUser)
        {
            DataUser dataUser = _DbObject.GetUserPrivileges().GetDataUser();
            
            Security sec = dataUser.GetDataUsers().GetRole().GetRoles().GetSecurity();

            // A synonym is made only for objects with at least one privilege, matching the rule in
            // `Update`.
            if (Count > 0)
            {
                sec.ExecuteAndLogg("CREATE OR REPLACE SYNONYM " + guestUser.Name + "." + _DbObject.Name + " FOR " + dataUser.Name + "." + _DbObject.Name);
            }
            // Direct grants go to this one guest only; the direct-grant role is not touched here.
            if (DirectGrant)
            {
                foreach (PrivilegeType privilegeType in this)
                {
                    sec.ExecuteAndLogg("GRANT " + privilegeType.ToString() + " ON " + dataUser.Name + "." + _DbObject.Name + " TO " + guestUser.Name);
                }
                
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<PrivilegeType> GetEnumerator()
        {
            // Changing the set through `Add`, `Remove` or `Clear` while enumerating makes the list
            // enumerator throw.
            return _Items.GetEnumerator();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Items.GetEnumerator();
        }
    }
}
