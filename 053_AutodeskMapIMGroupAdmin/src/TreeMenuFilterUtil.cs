/*
 * Stores and reads per-user-group menu filter entries whose names are the keys of a
 * caller-supplied Hashtable. Application filters go through the MenuItemFilterList object model,
 * while document filters use SQL against TB_GN_MENU_FILTER. Every save first removes all stored
 * entries of the group and then writes one entry per remaining key, so a save replaces the group's
 * filter rather than merging into it. Every load clears the Hashtable and refills it with
 * name-to-name pairs, either for one group id or, for a user, only the names stored for every one
 * of the user's groups.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.GroupAdmin;

class TreeMenuFilterUtil
{
    public TreeMenuFilterUtil()
    {
    }

    /// <summary>
    /// Mutates the passed Hashtable: for admins the fixed configuration keys are removed from it
    /// before saving, so the caller's table no longer holds them afterwards. Only keys are stored;
    /// values are ignored.
    /// </summary>
    public void SaveTreeMenuFilterApplication(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, string userGroupId, bool isAdmin)
    {
        // Removing these keys means those configuration menu entries are never written for the
        // group when saving as admin.
        if (isAdmin)
        {
            if (filter.ContainsKey("[DOCUMENT]"))
            {
                filter.Remove("[DOCUMENT]");
            }

            if (filter.ContainsKey("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuConfig"))
            {
                filter.Remove("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuConfig");
            }

            if (filter.ContainsKey("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuContextMenuConfig"))
            {
                filter.Remove("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuContextMenuConfig");
            }

            if (filter.ContainsKey("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration|Autodesk.Map.IM.GroupAdmin.MyApplication/MenuApplicationMenuConfig"))
            {
                filter.Remove("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration|Autodesk.Map.IM.GroupAdmin.MyApplication/MenuApplicationMenuConfig");
            }

            if (filter.ContainsKey("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration"))
            {
                filter.Remove("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration");
            }
        }

        // Deleting first makes the save a replacement: keys dropped from the table since the last
        // save disappear from storage, and an empty table leaves the group with no entries.
        DeleteFilter(connection, userGroupId);

        var menuItemFilterList = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(connection);

        foreach (var entry in filter)
        {
            var item = (System.Collections.DictionaryEntry)entry;
            var menuItemFilter = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter();
            menuItemFilter.Name = Convert.ToString(item.Key);
            menuItemFilter.UserGroupId = userGroupId;
            menuItemFilterList.Add(menuItemFilter);
        }
    }

    /// <summary>
    /// Removes every MenuItemFilter whose UserGroupId equals the given id by ordinal,
    /// case-sensitive comparison. Matches are collected into a separate list first so the filter
    /// list is not modified while it is being enumerated.
    /// </summary>
    void DeleteFilter(Data.Provider.Connection connection, string userGroupId)
    {
        var menuItemFilterList = new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(connection);

        var filtersToBeDeleted = new System.Collections.Generic.List<Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilter>();
        foreach (var menuItemFilter in menuItemFilterList)
        {
            if (string.CompareOrdinal(menuItemFilter.UserGroupId, userGroupId) == 0)
            {
                filtersToBeDeleted.Add(menuItemFilter);
            }
        }

        foreach (var menuItemFilter in filtersToBeDeleted)
        {
            menuItemFilterList.Delete(menuItemFilter);
        }
    }

    /// <summary>
    /// Rebuilds the table from the stored application filters of exactly one group; each key is
    /// stored as its own value, and a name stored twice for the group is added only once because of
    /// the ContainsKey check.
    /// </summary>
    public void LoadTreeMenuFilterApplication(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, string userGroupId)
    {
        filter.Clear();
        var menuItemFilterList =
            new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(connection
               );
        foreach (var menuItemFilter in menuItemFilterList)
        {
            if (string.CompareOrdinal(menuItemFilter.UserGroupId, userGroupId) == 0)
            {
                var key = menuItemFilter.Name;
                if (!filter.ContainsKey(key))
                {
                    filter.Add(key, key);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the names shared by all of the user's groups. Each stored name is counted once
    /// per matching group and kept only when its count equals the group count. For example, with
    /// groups A, B and C, a name stored for all three reaches 3 and is kept, while one stored for A
    /// and B stops at 2 and is left out.
    /// </summary>
    public void LoadTreeMenuFilterApplication(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, Data.Sys.User user)
    {
        filter.Clear();
        var userGroupCount = user.UserGroups.Count;


        // load filter
        var menuItemFilterList =
            new Autodesk.Map.IM.Data.Sys.Forms.MenuItemFilterList(connection);
        // Maps each filter name to the number of the user's groups it was stored for; a user with
        // no groups adds nothing here, so the table stays empty.
        var myHashTable = new System.Collections.Generic.Dictionary<string, int>();
        foreach (var menuItemFilter in menuItemFilterList)
        {
            foreach (Data.Sys.UserGroup userGroup in user.UserGroups)
            {
                // Group ids are compared as strings, so the group's ID is turned into text before
                // the ordinal comparison.
                if (string.CompareOrdinal(menuItemFilter.UserGroupId,
                        ((Autodesk.Map.IM.Data.Sys.SysMetaTableRow)userGroup).ID.ToString()) ==
                    0)
                {
                    if (!myHashTable.ContainsKey(menuItemFilter.Name))
                    {
                        myHashTable.Add(menuItemFilter.Name, 0);
                    }

                    myHashTable[menuItemFilter.Name]++;
                }
            }
        }

        foreach (var entry in myHashTable)
        {
            if (entry.Value == userGroupCount)
            {
                var key = entry.Key;
                if (!filter.ContainsKey(key))
                {
                    filter.Add(key, key);
                }
            }
        }
    }

    /// <summary>
    /// Same admin key stripping and replace-on-save as the application variant, but written
    /// straight to TB_GN_MENU_FILTER: one delete statement for the group, then one inserted row per
    /// key.
    /// </summary>
    public void SaveTreeMenuFilterDocument(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, string UserGroupId, bool isAdmin)
    {
        var connectionTools = new Autodesk.Map.IM.Data.Tools.ConnectionTools(connection);
        if (isAdmin)
        {
            if (filter.ContainsKey("[DOCUMENT]"))
            {
                filter.Remove("[DOCUMENT]");
            }

            if (filter.ContainsKey("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuConfig"))
            {
                filter.Remove("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuConfig");
            }

            if (filter.ContainsKey("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuContextMenuConfig"))
            {
                filter.Remove("Autodesk.Map.IM.GroupAdmin.MyDocument/MenuContextMenuConfig");
            }

            if (filter.ContainsKey("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration|Autodesk.Map.IM.GroupAdmin.MyApplication/MenuApplicationMenuConfig"))
            {
                filter.Remove("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration|Autodesk.Map.IM.GroupAdmin.MyApplication/MenuApplicationMenuConfig");
            }

            if (filter.ContainsKey("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration"))
            {
                filter.Remove("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS|Autodesk.Map.IM.Forms.NamedMenuItemType.Configuration");
            }
        }

        // Delete
        connectionTools.Execute("delete from TB_GN_MENU_FILTER where usergroup_id='" +
                                EscapeSqlLiteral(UserGroupId) + "'");

        // One RecordWriter is reused for all rows; Clear resets the previous row's values before
        // each insert, and every row gets a new GUID as its ID.
        var rw = new Data.Tools.RecordWriter(connection, "TB_GN_MENU_FILTER");
        foreach (var entry in filter)
        {
            var item = (System.Collections.DictionaryEntry)entry;
            rw.Clear();
            rw.Write("ID", Guid.NewGuid().ToString());
            rw.Write("name", Convert.ToString(item.Key));
            rw.Write("usergroup_id", UserGroupId);
            rw.Insert();
        }
    }

    public void LoadTreeMenuFilterDocument(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, string UserGroupId)
    {
        filter.Clear();
        var rr = new Data.Tools.RecordReader(connection);
        rr.Open("select * from TB_GN_MENU_FILTER where usergroup_id='" + EscapeSqlLiteral(UserGroupId) + "'");
        while (rr.Read())
        {
            var key = rr.StrValue("name");
            if (!filter.ContainsKey(key))
            {
                filter.Add(key, key);
            }
        }

        rr.Close();
    }

    /// <summary>
    /// Document counterpart of the user overload: the database groups the user's rows by name and
    /// counts them, and a name is kept only when that count equals the number of the user's groups.
    /// </summary>
    public void LoadTreeMenuFilterDocument(Data.Provider.Connection connection,
        System.Collections.Hashtable filter, Data.Sys.User user)
    {
        filter.Clear();
        var userGroupCount = user.UserGroups.Count;

        var rr = new Data.Tools.RecordReader(connection);
        rr.Open("select count(*), name from TB_GN_MENU_FILTER where usergroup_id in (" +
                user.UserGroups.GetIds() + ") group by name");
        while (rr.Read())
        {
            // Column 0 is the count(*) from the select list; the name is read by its column name.
            if (rr.IntValue(0) == userGroupCount)
            {
                var key = rr.StrValue("name");
                if (!filter.ContainsKey(key))
                {
                    filter.Add(key, key);
                }
            }
        }

        rr.Close();
    }

    /// <summary>
    /// Doubles each single quote so the value cannot end the quoted SQL literal early, so ab'c
    /// becomes ab''c; a null input returns null.
    /// </summary>
    static string EscapeSqlLiteral(string value)
    {
        return value?.Replace("'", "''");
    }
}
