/*
 * Loads the objects of one data user's schema that privileges can be set on (tables, views,
 * sequences, synonyms, packages and functions) and attaches the role's current privileges to them.
 * Refresh runs three queries in order. The first lists the objects. The second finds the names
 * granted to the role's direct-grant role. The third reads the role's privileges on this owner's
 * objects, matched to loaded objects by name. Synonyms take the type of their target and are left
 * out when that type is missing or not a DbObjectType name. Object and privilege counts from one
 * run are stored in disk settings per machine user and used as progress totals for the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Security
{
  /// <summary>
  /// A collection of <see cref="DbObjects" />
  /// </summary>
  public class DbObjects : IEnumerable<DbObject>, IEnumerable
  {
    private DataUser _DataUser;
    private List<DbObject> _UserObjects = new List<DbObject>();
    /// <summary>
    /// Name-keyed lookup used while attaching privileges; key comparison is exact and
    /// case-sensitive.
    /// </summary>
    private Hashtable _NameItemList = new Hashtable();

    internal DbObjects(DataUser dataUser)
    {
      this._DataUser = dataUser;
      Refresh();
    }

    internal DataUser GetDataUser()
    {
      return _DataUser;
    }

    public void Refresh()
    {
      _NameItemList.Clear();
      _UserObjects.Clear();
      Role role = GetDataUser().GetDataUsers().GetRole();
      Security security = role.GetRoles().GetSecurity();

      // On Oracle 10 the synonym-type query is not ordered by NAMESPACE, and a PACKAGE BODY result
      // is mapped to PACKAGE.
      bool usePublicForSynonym = Helper.IsOracle10(security.Connection.ServerVersion );

      
      int t = 0;
      // Default progress totals of 500 objects and 1000 privileges apply until a first run has
      // stored real counts.
      int progressCount = security.DiskSettings.ReadInt32("SecurityAdministrator", _DataUser.Name + "_OBJECT_COUNT", Dependency.CurrentMachineUser, 500);

      string ownerName = _DataUser.Name.Replace("'", "''");
      // The fourth column is the synonym's target table and is empty for the other types. UNION
      // removes duplicate rows, and the result is sorted by name.
      string select = "select table_name as objectName, 'TABLE', owner, ''  from dba_tables where owner='" + ownerName + "' " +
        " union select view_name as objectName, 'VIEW', owner,'' from dba_views where owner='" + ownerName + "'" +
        " union select sequence_name as objectName, 'SEQUENCE', SEQUENCE_OWNER as owner,'' from dba_sequences where SEQUENCE_OWNER='" + ownerName + "'" +
        " union select synonym_name as objectName, 'SYNONYM', TABLE_OWNER as owner, TABLE_NAME from dba_synonyms where owner='" + ownerName + "'" +
        " union select distinct(object_name)  as objectName, 'PACKAGE', owner, '' from dba_objects where owner='" + ownerName + "' and OBJECT_TYPE='PACKAGE'" +
        " union select distinct(object_name)  as objectName, 'FUNCTION', owner, '' from dba_objects where owner='" + ownerName + "' and OBJECT_TYPE='FUNCTION'" +
        " order by objectName";

      using (Command command = new Command(select, security.Connection))
      {
        using (DataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            bool addObject = true;
            string objectName = reader.GetString(0);
            string objectType = reader.GetString(1);
            string objectOwner = reader.GetString(2);
            string tableName = reader.GetString(3);
            SynonymDefinition synonymDefinition = null;

            // Non-synonyms use their own name as the table name, so the value is never empty
            // below.
            if (string.IsNullOrEmpty(tableName))
            {
              tableName = objectName;
            }

            // Empty names and names containing $ are skipped and do not count toward progress.
            if (!string.IsNullOrEmpty(objectName) && !objectName.Contains("$"))
            {
              t++;
              security.UpdateStatusBar(t, progressCount);

              // Enum.Parse ignores case and throws if the text is not a DbObjectType name. For
              // synonyms this first value is replaced below.
              DbObjectType dbObjectType = (DbObjectType)Enum.Parse(typeof(DbObjectType), objectType, true);

              if (objectType == "SYNONYM")
              {
                // The target's owner and table come from the third and fourth columns.
                synonymDefinition = new SynonymDefinition(objectOwner, tableName);
                string selectType;

                // When the target name has several object types, the NAMESPACE ordering decides
                // which row comes first.
                selectType = "select OBJECT_TYPE from dba_objects where OBJECT_NAME='" + tableName.Replace("'", "''") + "' and OWNER='" + objectOwner.Replace("'", "''") + "'";
                if (!usePublicForSynonym)
                {
                  selectType += " order by NAMESPACE";
                }
                objectType = security.GetStringValue(selectType);
                if (usePublicForSynonym && objectType.Equals("PACKAGE BODY", StringComparison.InvariantCultureIgnoreCase))
                {
                  //in Oracle 10 we query with 'PUBLIC' as OWNER - and the result is different depending on user e.g. if user has type with same
                  //name as the package - type will be returned instead
                  objectType = "PACKAGE";
                }

                // An empty type means the target was not found. The synonym is left out and,
                // except for TB_STYLE, reported in Errors.
                if (string.IsNullOrEmpty(objectType))
                {
                  if (objectName != "TB_STYLE") //TB_STYLE can stay be invalid - no actuall error
                  {
                    security.Errors.Add("Synonym " + objectName + " on " + objectOwner + "." + tableName + " is invalid.");
                  }
                  addObject = false;
                }
                else
                {
                  // A type text that does not parse leaves the synonym out without an error entry.
                  if (!Enum.TryParse(objectType, true, out dbObjectType))
                  {
                    addObject = false;
                  }
                }
              }

              if (addObject)
              {
                DbObject dbObject = new DbObject(this, objectName, dbObjectType, synonymDefinition);
                _UserObjects.Add(dbObject);
                _NameItemList.Add(objectName, dbObject);
              }
            }
          }
        }
      }

      // Deduplicated names of objects the direct-grant role has privileges on; membership later
      // sets DirectGrant.
      List<string> directGrant = new List<string>();

      select = "select table_name from dba_tab_privs where grantee='" + role.DirectGrantRoleName.Replace("'", "''") + "' and owner='" + ownerName + "'";
      using (Command command = new Command(select, security.Connection))
      {
        using (DataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            string tableName = reader.GetString(0);
            if (!directGrant.Contains(tableName))
            {
              directGrant.Add(tableName);
            }
          }
        }
      }

      // t counts only objects that passed the name filter. It is saved here so the next Refresh
      // has a progress total.
      security.DiskSettings.Write("SecurityAdministrator", _DataUser.Name + "_OBJECT_COUNT", Dependency.CurrentMachineUser, t);

      t = 0;
      progressCount = security.DiskSettings.ReadInt32("SecurityAdministrator", _DataUser.Name + "_PRIV_COUNT", Dependency.CurrentMachineUser, 1000);
      select = "select owner,table_name,privilege from dba_tab_privs where grantee='" + role.Name.Replace("'", "''") + "' and owner='" + ownerName + "'";
      using (Command command = new Command(select, security.Connection))
      {
        using (DataReader reader = command.ExecuteReader())
        {
          while (reader.Read())
          {
            t++;
            security.UpdateStatusBar(t, progressCount);
            string tableName = reader.GetString(1);
            // Privileges on objects that were not loaded, such as $ names or invalid synonyms, are
            // ignored.
            if (_NameItemList.ContainsKey(tableName))
            {
              var directGrantPrivilege = directGrant.Contains(tableName);
              DbObject dbObject = (DbObject)_NameItemList[tableName];
              // Each row adds one privilege. DirectGrant and DirectGrantOriginal both get the
              // loaded value, and repeated rows for the same object write the same value.
              dbObject.Privileges.Add(reader.GetString(2), true);
              dbObject.Privileges.DirectGrant = directGrantPrivilege;
              dbObject.Privileges.DirectGrantOriginal = directGrantPrivilege;
            }
          }
        }
      }
      security.DiskSettings.Write("SecurityAdministrator", _DataUser.Name + "_PRIV_COUNT", Dependency.CurrentMachineUser, t);
      security.UpdateStatusBar(0, 0);
    }


    /// <summary>
    /// Return <see cref="DbObject" /> at argument index position (zero based)
    /// </summary>
    /// <param name="index">Index position (zero based)</param>
    public DbObject this[int index]
    {
      get { return _UserObjects[index]; }
    }

    /// <summary>
    /// Return <see cref="DbObject" /> with argument name
    /// </summary>
    /// <param name="objectName">DbObject name</param>
    public DbObject this[string objectName]
    {
      get
      {
        // A case-insensitive linear search, unlike the exact hashtable lookup used during Refresh.
        objectName = objectName.ToUpper();
        foreach (DbObject dbObject in _UserObjects)
        {
          if (dbObject.Name.ToUpper() == objectName)
          {
            return dbObject;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Retturn number of <see cref="DbObject" /> in this collection
    /// </summary>
    public int Count
    {
      get { return _UserObjects.Count; }
    }

    #region IEnumerable<DbObject> Members

    /// <summary>
    /// Return a typed enumerator for all <see cref="DbObject" /> in this collection
    /// </summary>
    public IEnumerator<DbObject> GetEnumerator()
    {
      return _UserObjects.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    /// <summary>
    /// Return an enumerator for all <see cref="DbObject" /> in this collection
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return _UserObjects.GetEnumerator();
    }

    #endregion
  }
}
