/*
 * Stores and loads, for one user group, which filter names apply to each dialog bar. SaveFilter
 * deletes all of the group's rows in TB_GN_DIALOG_BAR_FILTER and then writes one row per name. Its
 * input is a Hashtable keyed by bar ID whose values enumerate DictionaryEntry items. LoadFilter
 * rebuilds that same shape, giving every row of TB_GN_DIALOG_BAR an inner Hashtable, which is
 * empty when the group has no names for that bar.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;

namespace Autodesk.Map.IM.GroupAdmin
{
    internal class DialogToolbarFilterUtil
    {
        public DialogToolbarFilterUtil()
        {
        }

        /// <summary>
        /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal:
        /// "O'Neil" becomes "O''Neil"; null stays null.
        /// </summary>
        private static string QuoteSql(string value)
        {
            return value?.Replace("'", "''");
        }

        public void SaveFilter(Connection connection, Hashtable filters, String UserGroupId)
        {
            // save the filter configuration for a user-group to the GN_DIALOG_BAR_FILTER table
            ConnectionTools connectionTools = new ConnectionTools(connection);
            // Deleting first makes the save a full replacement: a name missing from filters is
            // removed from the table rather than kept.
            connectionTools.Execute("delete from TB_GN_DIALOG_BAR_FILTER where usergroup_id='" + QuoteSql(UserGroupId) + "'");

            IDictionaryEnumerator Enumerator_1;
            RecordWriter recordWriter = new RecordWriter(connection, "TB_GN_DIALOG_BAR_FILTER");
            Enumerator_1 = filters.GetEnumerator();
            while (Enumerator_1.MoveNext())
            {
                // each object is a menu resp. a toolbar
                DictionaryEntry entry1;
                object current1 = Enumerator_1.Current;
                entry1 = (current1 == null) ? default(DictionaryEntry) : (DictionaryEntry)current1;
                // The outer key is converted to a long for bar_id; a key that cannot be converted
                // makes Conversions throw.
                long test = Conversions.ToLong(entry1.Key);

                IEnumerator Enumerator_2 = null;
                try
                {
                    // Each value must enumerate DictionaryEntry items, as the Hashtables built by
                    // LoadFilter do; only their keys are written.
                    Enumerator_2 = ((IEnumerable)entry1.Value).GetEnumerator();
                    while (Enumerator_2.MoveNext())
                    {
                        // each element of that is a filter
                        DictionaryEntry entry2;
                        object current2 = Enumerator_2.Current;
                        entry2 = (current2 == null) ? default(DictionaryEntry) : (DictionaryEntry)current2;
                        recordWriter.Clear();
                        // Every row gets a fresh GUID string as its ID, so the same name saved
                        // twice produces two distinct rows.
                        recordWriter.Write("ID", Guid.NewGuid().ToString());
                        recordWriter.Write("bar_id", test);
                        recordWriter.Write("name", Conversions.ToString(entry2.Key));
                        recordWriter.Write("usergroup_id", UserGroupId);
                        recordWriter.Insert();
                    }
                }
                finally
                {
                    (Enumerator_2 as IDisposable)?.Dispose();
                }
            }
        }

        public void LoadFilter(Connection connection, Hashtable filters, String UserGroupId)
        {
            // load the filter configuration for a user-group from the GN_DIALOG_BAR_FILTER table
            RecordReader recordReader = new RecordReader(connection);
            // A second reader is used because the per-bar query runs while the first reader is
            // still positioned on its row.
            RecordReader recordReader2 = new RecordReader(connection);

            filters.Clear();
            recordReader.Open("select * from TB_GN_DIALOG_BAR");
            while (recordReader.Read())
            {
                long barId = recordReader.LngValue("ID");
                Hashtable barFilters = new Hashtable();
                string name;

                // Every bar gets an entry, even when the inner query finds no rows, so callers can
                // look up any bar ID read from TB_GN_DIALOG_BAR.
                filters.Add(barId, barFilters);
                recordReader2.Open("select * from TB_GN_DIALOG_BAR_FILTER where bar_id=" + Conversions.ToString(barId) + " and usergroup_id='" + QuoteSql(UserGroupId) + "'");
                while (recordReader2.Read())
                {
                    name = recordReader2.StrValue("name");
                    // Duplicate rows with the same name collapse into one entry, whose key and
                    // value are both the name.
                    if (barFilters.ContainsKey(name) == false)
                    {
                        barFilters.Add(name, name);
                    }
                }
                recordReader2.Close();
            }
            recordReader.Close();
        }
    }
}
