/*
 * Keeps an in-memory list of the guest accounts that belong to one role and runs the Oracle
 * statements that list, create and drop those accounts. The list is loaded from the dictionary
 * views in `Refresh`, which the constructor calls. It changes only through `Drop`, `DropAll`, a
 * successful `Create` or another `Refresh`. `Create` builds and grants the account, then checks it
 * by logging on as the new user. It copies spatial metadata and synonyms from each data user of
 * the role, and finally raises the created event. All statements go through the `Security` object
 * reached via the role, so its connection, error list and status bar are shared with the other
 * collections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Exception.DbException;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.Desktop;
using M=Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Security
{
    public class GuestUsers :IEnumerable<GuestUser>
    {

        /// <summary>
        /// Owning role; its name is concatenated into every query and grant here, and its `Roles`
        /// parent leads to the shared `Security` object.
        /// </summary>
        private Role _Role;
        /// <summary>
        /// Ordered as the refresh query returns it (by grantee), with later `Create` calls appended
        /// at the end.
        /// </summary>
        private List<GuestUser> _GuestUsers=new List<GuestUser>();

        internal GuestUsers(Role role)
        {
            _Role = role;
            // Loading in the constructor means that simply creating this collection, which
            // `Role.GuestUsers` does on first access, runs a database query.
            Refresh();
        }

        internal Role GetRole()
        {
            return _Role;
        }

        public void Refresh()
        {

            // Clearing first makes a refresh replace the list rather than append duplicates of
            // accounts already held.
            _GuestUsers.Clear();

            // A guest is a grantee that holds both TOPOBASE_SECURITY and this role but not DBA. So
            // an account granted DBA never appears here even if it has the other two roles.
            string sql = "select GRANTEE from dba_Role_privs where granted_role='TOPOBASE_SECURITY' and GRANTEE in (select grantee from dba_Role_privs where granted_role='" + _Role.Name + "') " +
                " and GRANTEE not in " + 
                " (select grantee from dba_Role_privs where GRANTED_ROLE='DBA') order by grantee";
            
            using(Command com=new Command(sql, _Role.GetRoles().GetSecurity().Connection))
            {
                using(DataReader dr=com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Names come back as stored in `dba_role_privs`, which for unquoted Oracle
                        // identifiers is upper case; the string indexer relies on that.
                        GuestUser guestUser = new GuestUser(this, dr.GetString(0));
                        _GuestUsers.Add(guestUser);
                    }
                }
            }


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="guestUser"></param>
        public void Drop(GuestUser guestUser)
        {

            Security sec = GetRole().GetRoles().GetSecurity();

            // CASCADE also drops everything the user owns, such as the synonyms created for it in
            // `Create`.
            using (Command com = new Command("drop user " + guestUser.Name + " cascade", sec.Connection))
            {
                com.ExecuteNonQuery();
            }

            // Listeners are told the name only after the DROP has run without throwing; the second
            // argument is always empty here.
            sec.RaiseGuestUserDeletedEvent(guestUser.Name, "");

            // Removing the instance passed in only affects the list if it is the same object held
            // here, as `List.Remove` matches by equality.
            _GuestUsers.Remove(guestUser);
        }

        public void DropAll()
        {
            Security sec = GetRole().GetRoles().GetSecurity();
            int count = 0;
            foreach (GuestUser guestUser in _GuestUsers)
            {
                count++;
                // The progress count is 1-based against the total, so with 3 guests the status bar
                // shows 1/3, 2/3, 3/3.
                sec.UpdateStatusBar(string.Format(Properties.Resources.DropGuestUserXY, guestUser.Name), count, _GuestUsers.Count);

                // Unlike `Drop`, this goes through `ExecuteSql` rather than a `Command`.
                sec.ExecuteSql("drop user " + guestUser.Name + " cascade");
                sec.RaiseGuestUserDeletedEvent(guestUser.Name, "");
            
            }
            // The list is cleared once after the loop, because removing items inside the foreach
            // would make the list enumerator throw.
            _GuestUsers.Clear();
            // An empty text with 0/0 resets the status bar after the progress display.
            sec.UpdateStatusBar("",0,0);
        }

        /// <summary>
        /// Creates Guest User given username, password and role
        /// </summary>
        /// <param name="guestUserName"></param>
        /// <param name="password"></param>
        /// <param name="passwordExpires"></param>
        /// <param name="defaultTablespace"></param>
        /// <param name="temporaryTablespace"></param>
        /// <returns></returns>
        [CanBeNull]
        public GuestUser Create(string guestUserName, string password,bool passwordExpires, string defaultTablespace, string temporaryTablespace)
        {
            
            

            // Stays null on every early-return path, so a null result means the account was not
            // added to this collection.
            GuestUser guestUser = null;






            // The name must start with a letter and contain only letters, digits, `_`, `$` or `#`,
            // because it is concatenated unquoted into the statements below.
            CheckIdentifier(guestUserName, nameof(guestUserName));
            // These three values are wrapped in double quotes below, so a double quote inside them
            // is rejected before any SQL runs.
            CheckQuotedValue(password, nameof(password));
            CheckQuotedValue(defaultTablespace, nameof(defaultTablespace));
            CheckQuotedValue(temporaryTablespace, nameof(temporaryTablespace));

            Security security = GetRole().GetRoles().GetSecurity();

            // Emptying the shared error list first means the `Errors.Count` check below sees only
            // failures from the statements of this call.
            security.Errors.Clear();

            // Example: name GUEST1, password `pw`, expiring, tablespace USERS and no temporary
            // tablespace give `CREATE USER GUEST1 IDENTIFIED BY "pw" PASSWORD EXPIRE  DEFAULT
            // TABLESPACE "USERS" PROFILE DEFAULT ACCOUNT UNLOCK`.
            string sqlCreateUser = "CREATE USER " + guestUserName +
                                   " IDENTIFIED BY \"" + password + "\"";

            if(passwordExpires)
            {
                sqlCreateUser += " PASSWORD EXPIRE ";
            }
            // An empty string leaves the clause out and lets the database default apply; the
            // length check throws if the value is null.
            if (defaultTablespace.Length > 0)
            {
                sqlCreateUser += @" DEFAULT TABLESPACE """ + defaultTablespace + @"""";
            }
            if (temporaryTablespace.Length > 0)
            {
                sqlCreateUser += @" TEMPORARY TABLESPACE """ + temporaryTablespace + @"""";
            }
            sqlCreateUser+=" PROFILE DEFAULT ACCOUNT UNLOCK";

            security.ExecuteAndLogg(sqlCreateUser);

            sqlCreateUser = "GRANT CONNECT TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);
        
            

            
            // TOPOBASE_SECURITY plus this role is the pair that `Refresh` looks for, so both
            // grants are needed for the account to be listed later.
            sqlCreateUser = "GRANT TOPOBASE_SECURITY TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);
            

            sqlCreateUser = "GRANT TOPOBASE_SECURITY_GUEST TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);
            
            
            sqlCreateUser = "GRANT " + GetRole().Name + " TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);

            
            sqlCreateUser = "GRANT MERGE ANY VIEW TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);
            
            // CREATE TRIGGER is held only for the span of this method; every exit below revokes it
            // again.
            sqlCreateUser = "GRANT CREATE TRIGGER TO " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);
           
            // Any failure among the statements above ends creation here, before the logon test and
            // before the account is added to the list.
            if (security.Errors.Count > 0)
            {
                security.ExecuteAndLogg("REVOKE CREATE TRIGGER FROM " + guestUserName);
                return null;
            }

            // The cast requires the shared connection to be an Oracle one; the clone keeps the
            // admin connection's identifier unchanged while user and password are replaced.
            ConnectionIdentifier.Oracle connectionIdentifier = (ConnectionIdentifier.Oracle)(security.Connection.Identifier.Clone());

            connectionIdentifier.UserName = guestUserName;
            connectionIdentifier.Password = password;
            using (Connection guestUserConnection = new Connection(connectionIdentifier))           
            {
                try
                {
                    // Opening a session as the new user confirms the account and password are
                    // usable before metadata and synonyms are built for it.
                    guestUserConnection.Open();
                }
                catch (DatabaseException ex)
                {
                    TaskDialog.Show(Properties.Resources.ErrorOccurredDuringOperation, ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.CriticalError, ex.Message);

                    security.ExecuteAndLogg("REVOKE CREATE TRIGGER FROM " + guestUserName);
                    return null;
                }

                // Upper-casing matches how Oracle stores the unquoted name, so the list entry, the
                // metadata owner and the string indexer all agree.
                guestUserName=guestUserName.ToUpper();

                guestUser = new GuestUser(this, guestUserName);

                _GuestUsers.Add(guestUser);

                security.UpdateStatusBar(Properties.Resources.CreateSynonyms);

                // Deleting the guest's existing metadata rows first means the copy below does not
                // duplicate rows for a name that already had entries.
                using (var com = new Command("delete from mdsys.sdo_geom_metadata_table where sdo_OWNER='"+guestUserName.Replace("'", "''")+"'", security.Connection))
                {
                    com.ExecuteNonQuery();
                }

                foreach (DataUser dataUser in GetRole().DataUsers)
                {
                    // Every spatial metadata row owned by the data user is copied with the guest
                    // as owner. This lets the guest's synonyms to spatial tables resolve their
                    // geometry metadata.
                    string sqlInsertMetaData = "insert into mdsys.sdo_geom_metadata_table " +
                        "select '"+guestUserName.Replace("'", "''")+"', m.sdo_table_name, m.sdo_column_name, m.sdo_diminfo, m.sdo_srid from mdsys.sdo_geom_metadata_table m where m.sdo_owner='"+dataUser.Name+"'";

                    using (Command comInsertMetaData = new Command(sqlInsertMetaData, security.Connection))
                    {
                        comInsertMetaData.ExecuteNonQuery();                       
                    }


                    // The progress counter restarts for each data user, so the status bar shows
                    // position within that user's objects only.
                    int count = 0;
                    int numDbObjects = dataUser.DbObjects.Count;

                    foreach (DbObject dbObject in dataUser.DbObjects)
                    {
                        count++;

                        security.UpdateStatusBar(count, numDbObjects);

                        Autodesk.Map.IM.Security.Privileges privileges = dbObject.Privileges;
                        // Creates a synonym for each object that has privileges, and also grants
                        // those privileges directly when the object's `DirectGrant` is set.
                        privileges.AddPrivilegesToGuestUser(guestUser);
                    }

                }
                security.UpdateStatusBar("", 0, 0);

                ConnectionTools connectionTools = new ConnectionTools(guestUserConnection);

                // The check runs on the guest's own connection, so `user_synonyms` covers only
                // synonyms the steps above created for this guest.
                if (connectionTools.LngValue("select count(*) from user_synonyms where synonym_name='STRUCTURE'") > 0)
                {
                    using (Command logonTrigger = new Command("STRUCTURE.createOnLogonTrigger", guestUserConnection))
                    {
                        logonTrigger.CommandType = System.Data.CommandType.StoredProcedure;
                        try
                        {
                            // Runs as the guest, while it still holds CREATE TRIGGER; any
                            // exception is caught and ignored so creation continues.
                            logonTrigger.ExecuteNonQuery();
                        }
                        catch
                        {

                        }
                    }
                }
               
                guestUserConnection.Close();

                
            }

            // This revoke runs only on paths that reach this line. The early returns revoke
            // CREATE TRIGGER themselves before leaving.
            sqlCreateUser = "REVOKE CREATE TRIGGER FROM " + guestUserName;
            security.ExecuteAndLogg(sqlCreateUser);


            // The plain password is passed on to listeners of the created event.
            security.RaiseGuestUserCreatedEvent(guestUserName, password);


            return guestUser;
        }

        private static void CheckIdentifier(string name, string paramName)
        {
            // `IsNullOrEmpty` is tested first so that `name[0]` is never read on an empty string.
            // Example: `G_1` passes, while `1G` and `G-1` throw.
            if (string.IsNullOrEmpty(name) || !char.IsLetter(name[0]) ||
                !name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#'))
            {
                throw new ArgumentException("Invalid name: " + name, paramName);
            }
        }

        private static void CheckQuotedValue(string value, string paramName)
        {
            // Null is allowed here; `Create` then handles a null tablespace through its `Length`
            // checks.
            if (value != null && value.IndexOf('"') >= 0)
            {
                throw new ArgumentException("Value must not contain double quotes.", paramName);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public GuestUser this[int index]
        {
            get
            {
                // Out-of-range indexes throw the list's `ArgumentOutOfRangeException`.
                return _GuestUsers[index];
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public GuestUser this[string name]
        {
            get
            {
                // Upper-casing the key matches names as stored, so lookup is case-insensitive; a
                // null name throws here.
                name=name.ToUpper();

                foreach(GuestUser guestUser in _GuestUsers)
                {
                    if(guestUser.Name==name)
                    {
                        return guestUser;
                    }
                }
                // Null, not an exception, signals that no guest of this role has that name.
                return null;
            }
        }

        public int Count
        {
            get
            {
                return _GuestUsers.Count;
            }
        }
      
        

        public void UpdateSdoGeomMetaData()
        {


            Security security=GetRole().GetRoles().GetSecurity();

            int counter = 0;
            // Enumerates the current list without refreshing it, so guests added in the database
            // by other means are skipped until `Refresh`.
            foreach (GuestUser guestUser in this)
            {
                counter++;
                security.UpdateStatusBar(string.Format(Properties.Resources.UpdateSdoMetaDataForXY,guestUser.Name), counter, Count);
                // Each guest recomputes its own metadata; this loop only drives progress display.
                guestUser.UpdateSdoGeomMetaData();
            }

            security.UpdateStatusBar("",0,0);
            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<GuestUser> GetEnumerator()
        {
            // Adding or removing guests while a caller is still enumerating makes the list
            // enumerator throw `InvalidOperationException`.
            return _GuestUsers.GetEnumerator();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _GuestUsers.GetEnumerator();
        }
    }
}
