/*
 * Holds the schema owners on whose tables a role has privileges, read from dba_tab_privs,
 * excluding owners that own a TB_USER table. New users are stored in upper case. A template's
 * privileges can optionally be loaded and written at once. A new user that has a TB_INFO table but
 * no STRUCTURE synonym gets an EXECUTE grant and a synonym for STRUCTURE in the schema named in
 * TB_INFO. Removing a user revokes the role's privileges on that owner's objects and drops every
 * guest user's synonyms pointing into it, with progress on the status bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Security.Properties;

namespace Autodesk.Map.IM.Security
{
  /// <summary>
  /// A collection of <see cref="DataUser" /> objects
  /// </summary>
  public class DataUsers : IEnumerable<DataUser>, IEnumerable
  {
    private Role _Role;
    private List<DataUser> _DataUsers = new List<DataUser>();

    internal DataUsers(Role role)
    {
      this._Role = role;
      Refresh();
    }

    internal Role GetRole()
    {
      return _Role;
    }

    public void Refresh()
    {
      _DataUsers.Clear();

      // MINUS removes owners that own a TB_USER table and also returns each owner once, sorted by
      // name. Quotes in the role name are doubled for the SQL literal.
      string select = "select distinct(owner) from dba_tab_privs where grantee='" + _Role.Name.Replace("'", "''") + "'" +
        " minus " +
        " select owner from all_tables where table_name='TB_USER' order by owner";

      using (Command command = new Command(select, _Role.GetRoles().GetSecurity().Connection))
      {
        using (DataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
              DataUser dataUser = new DataUser(this, reader.GetString(0));
              _DataUsers.Add(dataUser);
          }
        }
      }
    }

    /// <summary>
    /// Return <see langword="true" /> if <see cref="DataUser" /> is included in this object
    /// </summary>
    /// <param name="userName">Database user name</param>
    public bool Contains(string userName)
    {
      // This comparison ignores case, unlike the string indexer below.
      userName = userName.ToUpper();

      foreach (DataUser dataUser in _DataUsers)
      {
        if (dataUser.Name.ToUpper() == userName)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Return number of <see cref="DataUser" /> objects
    /// </summary>
    public int Count
    {
      get { return _DataUsers.Count; }
    }

    /// <summary>
    /// Return <see cref="DataUser" /> with the argument database user name
    /// </summary>
    /// <param name="userName">Database user name</param>
    public DataUser this[string userName]
    {
      get
      {
        foreach (DataUser dataUser in _DataUsers)
        {
          // This is an exact, case-sensitive match, and Add stores names in upper case.
          if (dataUser.Name == userName)
          {
            return dataUser;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Return <see cref="DataUser" /> at the argument index position (zero based)
    /// </summary>
    /// <param name="index">Index position (zero based)</param>
    public DataUser this[int index]
    {
      get { return _DataUsers[index]; }
    }

    /// <summary>
    /// Add <see cref="DataUser" /> with <see cref="Privileges" />based on the argument templete file
    /// </summary>
    /// <param name="userName">Database user name</param>
    /// <param name="templateFile">Path to templete file</param>
    public DataUser Add(string userName, string templateFile)
    {
      // The public overload always creates default privileges: it loads the template if one is
      // given, then runs UpdatePrivileges.
      return Add(userName, templateFile, true);
    }


    /// <summary>
    /// A user that already exists (compared case-insensitively) is looked up and returned without
    /// loading a template or adding the structure privilege. An empty templateFile skips loading
    /// but still runs UpdatePrivileges when createDefaultPrivileges is true.
    /// </summary>
    internal DataUser Add(string userName, string templateFile, bool createDefaultPrivileges)
    {
      userName = userName.ToUpper();
      if (!Contains(userName))
      {
        DataUser dataUser = new DataUser(this, userName);
        _DataUsers.Add(dataUser);
        if (createDefaultPrivileges)
        {
          if (templateFile.Length > 0)
          {
            dataUser.LoadSettings(templateFile);
          }
          dataUser.UpdatePrivileges();
        }
        // Runs for every newly added user, whether or not default privileges were created.
        AddStructurePrivilege(userName);
        return dataUser;
      }

      return this[userName];
    }

    private void AddStructurePrivilege(string userName)
    {
      Security security = GetRole().GetRoles().GetSecurity();

      // Both checks must pass: the user owns no STRUCTURE synonym yet, and a TB_INFO table exists
      // in its schema.
      if (security.GetLongValue("select count(*) from all_synonyms where synonym_name='STRUCTURE' and owner = '" + userName.Replace("'", "''") + "'") == 0 
           && security.GetLongValue("select count(*) from all_tables where table_name='TB_INFO' and owner='" + userName.Replace("'", "''") + "'") > 0)
      {
        // The schema holding STRUCTURE is read from the TB_INFO row with that ID; a null or empty
        // value skips both statements.
        string tableSchema = security.GetStringValue("select value_char from " + userName + ".TB_INFO where ID=1002");

        if (!string.IsNullOrEmpty(tableSchema))
        {
          string sqlString = "GRANT EXECUTE ON  " + tableSchema + ".STRUCTURE TO " + userName;
          security.ExecuteSql(sqlString);

          sqlString = "CREATE OR REPLACE SYNONYM " + userName + ".STRUCTURE FOR " + tableSchema + ".STRUCTURE";
          security.ExecuteSql(sqlString);
        }
      }
    }

    /// <summary>
    /// Remove <see cref="DataUser" />
    /// </summary>
    /// <param name="dataUser"></param>
    public void Remove(DataUser dataUser)
    {
      // Unknown users are ignored. The user leaves the list before any SQL runs, so it stays
      // removed even if a statement fails.
      if (_DataUsers.Contains(dataUser))
      {
        _DataUsers.Remove(dataUser);

        Security security = _Role.GetRoles().GetSecurity();

        security.UpdateStatusBar(string.Format(Resources.RemovePriviligesFromXY,_Role.Name));

        string selectString = " from dba_tab_privs where grantee='" + _Role.Name.Replace("'", "''") + "' and owner='" + dataUser.Name.Replace("'", "''") + "'";
        // The count over the same filter sets the progress total for the revoke loop.
        int progressCount = Convert.ToInt32(security.GetLongValue("select count(*)" + selectString));
        int t = 0;
        using (Command command = new Command("select privilege, table_name" + selectString, security.Connection))
        {
          using (DataReader reader = command.ExecuteReader())
          {
            while (reader.Read())
            {
              t++;
              security.UpdateStatusBar( t, progressCount);
              
              // Each row becomes one REVOKE of that privilege on owner.table from the role, run
              // through ExecuteAndLogg.
              selectString = "REVOKE " + reader.GetString(0) + " ON " + dataUser.Name + "." + reader.GetString(1) + " FROM " + _Role.Name;
              security.ExecuteAndLogg (selectString);
            }
          }
        }
        
        //loop for guest users and remove the synonyms		
        foreach (GuestUser guestUser in _Role.GuestUsers)
        {
          security.UpdateStatusBar(string.Format(Resources.RemoveSynonymsFromXY, guestUser.Name));
          
          // Only synonyms owned by this guest user that point to tables of the removed owner are
          // selected.
          selectString = " from dba_synonyms where owner='" + guestUser.Name.Replace("'", "''") + "' and TABLE_OWNER='" + dataUser.Name.Replace("'", "''") + "'";
          progressCount = Convert.ToInt32(security.GetLongValue("select count(*)" + selectString));
          
          using (Command command = new Command("select SYNONYM_NAME " + selectString, security.Connection))
          {
            using (DataReader reader = command.ExecuteReader())
            {
              while (reader.Read())
              {
                // t is not reset, so it keeps counting from the revoke loop while progressCount is
                // this guest's synonym count.
                t++;
                security.UpdateStatusBar( t, progressCount);
                
                selectString = "DROP SYNONYM " + guestUser.Name + "." + reader.GetString(0);
                security.ExecuteAndLogg(selectString);
              }
            }
          }
        }
        // Clears the status text once all guest users are processed.
        security.UpdateStatusBar("");
      }
    }

    #region IEnumerable<DataUser> Members

    /// <summary>
    /// Return a typed enumerator for all <see cref="DataUser" /> in this collection
    /// </summary>
    public IEnumerator<DataUser> GetEnumerator()
    {
      // Enumerates the live list, so adding or removing users during enumeration invalidates the
      // enumerator.
      return _DataUsers.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Return an enumerator for all <see cref="DataUser" /> in this collection
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return _DataUsers.GetEnumerator();
    }
    #endregion
  }
}
