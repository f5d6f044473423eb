/*
 * Reads and writes per-user-group document toolbar filters in TB_GN_DOCUMENT_BAR_FILTER, one row
 * per bar id and item name. The filters argument maps each bar id (long) to a Hashtable of names;
 * LoadFilter fills it from the database, and SaveFilter replaces the group's stored rows with its
 * contents.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;

namespace Autodesk.Map.IM.GroupAdmin
{
    internal class DocumentToolbarFilterUtil
    {
        public DocumentToolbarFilterUtil()
        {
        }

        public void SaveFilter(Connection connection, Hashtable filters, string UserGroupId)
        {
            // Single quotes are doubled so the id can sit inside a quoted SQL literal; a null id
            // becomes an empty string.
            string safeUserGroupId = (UserGroupId ?? "").Replace("'", "''");

            // first delete all filter for usergroup
            {
                // Saving is delete-then-insert, so an empty filters table leaves the group with no
                // rows.
                var withBlock = new ConnectionTools(connection);
                withBlock.Execute("delete from TB_GN_DOCUMENT_BAR_FILTER where usergroup_id='" + safeUserGroupId + "'");
            }

            // run throw all filter and save it
            DictionaryEntry filter;
            DictionaryEntry barsFilter;
            long barsId;
            var writer = new RecordWriter(connection, "TB_GN_DOCUMENT_BAR_FILTER");
            foreach (DictionaryEntry barsFilter_loopVariable in filters)
            {
                barsFilter = barsFilter_loopVariable;
                barsId = Conversions.ToLong(barsFilter.Key);
                foreach (DictionaryEntry filter_loopVariable in (IEnumerable)barsFilter.Value)
                {
                    filter = filter_loopVariable;
                    {
                        var withBlock1 = writer;
                        withBlock1.Clear();
                        // Each row gets a new GUID string as its ID.
                        withBlock1.Write("ID", Guid.NewGuid().ToString());
                        withBlock1.Write("bar_id", barsId);
                        // The key is typed object, so this Write is late-bound and its overload is
                        // chosen at run time from the key's actual type.
                        NewLateBinding.LateCall(writer, null, "Write", new object[] { "name", filter.Key }, null, null, null, true);
                        // write actual user group id
                        withBlock1.Write("usergroup_id", UserGroupId);
                        withBlock1.Insert();
                    }
                }
            }
        }

        public void LoadFilter(Connection connection, Hashtable filters, string UserGroupId)
        {
            // Two readers are needed because each bar's filter query runs while the bar reader is
            // still open.
            RecordReader reader = new(connection), reader2 = new(connection);
            string safeUserGroupId = (UserGroupId ?? "").Replace("'", "''");
            filters.Clear();
            reader.Open("select * from TB_GN_DOCUMENT_BAR");
            while (reader.Read())
            {
                long id = reader.LngValue("ID");
                var filter = new Hashtable();
                // Every bar gets an entry even with no filter rows, so callers can look up any
                // existing bar id.
                filters.Add(id, filter);
                reader2.Open("select * from TB_GN_DOCUMENT_BAR_FILTER where bar_id=" + Conversions.ToString(id) + " and usergroup_id='" + safeUserGroupId + "'");
                string value;
                while (reader2.Read())
                {
                    value = reader2.StrValue("name");
                    // Duplicate name rows for the same bar collapse into one entry.
                    if (!filter.ContainsKey(value))
                    {
                        filter.Add(value, value);
                    }
                }

                reader2.Close();
            }

            reader.Close();
        }
    }
}
