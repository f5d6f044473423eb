/*
 * Stores an SQL text as rows of at most 4000 characters each, inserted in text order through a
 * RecordWriter and all tagged with the given configuration ID.
 */
#nullable disable
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.OracleDataImport
{
    class Utils
    {
        public static void SaveSqlText(Connection connection, string tableName, long configId, string sqlText)
        {
            RecordWriter writer = new RecordWriter(connection, tableName);
            string st = sqlText;
            string remainder;
            // A 9000-character text gives three rows of 4000, 4000 and 1000 characters; an empty
            // text inserts no row.
            while (st != "")
            {
                remainder = "";
                if (st.Length > 4000)
                {
                    remainder = st.Substring(4000);
                    st = st.Substring(0, 4000);
                }
                writer.Clear();
                writer.WriteNext("ID");
                writer.WriteNext("SEQ");
                writer.Write("CONFIG_ID", configId);
                writer.Write("SQL_TEXT", st);
                writer.Insert();
                st = remainder;
            }
        }
    }
}
