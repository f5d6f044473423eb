using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Specialized;

#region " Class Selection "

/// <summary>
/// Writes id lists into TB_GN_SELECTION under a case id, so a query can filter through a subselect
/// instead of a long literal list.
/// </summary>
public class Selection
{
    /// <summary>
    /// Creates a temporary set of ids based on ids in the SelectionTable in the specified document.
    /// The sql expression for ID's is returned, use it in your query.
    /// </summary>
    /// <param name="document"></param>
    /// <param name="caseId">Unique identifier to this operation </param>
    /// <param name="list">Array of imap.Document fids</param>
    /// <returns></returns>
    public static string CreateSelectionEntries(Document document, System.Guid caseId, long[] list)
    {
        string sql;
        var count = 0;
        var index = 0;
        var caseIdString = caseId.ToString();
        document.ApplicationObject.Info.Show(My.Resources.Resources.PrepareFilter);
        var userId = document.ApplicationObject.User.ID.ToString();

        // Rows from an earlier run with the same case id are removed first, so reusing a case id
        // replaces its entries.
        DeleteSelectionEntries(document, caseId);

        var writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(document.Connection, "TB_GN_SELECTION");
        var total = list.Length;
        foreach (var fid in list)
        {
            count++;
            index++;

            // Progress is updated every 100 rows: index reaches 100, resets to 0 and reports count
            // 100, 200, ...
            if (index > 99)
            {
                index = 0;
                document.ApplicationObject.Info.Update(string.Format(My.Resources.Resources.PrepareXofY, count, total));
            }

            writer.Clear();
            writer.Write("ID", System.Guid.NewGuid().ToString());
            writer.Write("USER_ID", userId);
            writer.Write("CASE_ID", caseIdString);
            writer.Write("KEYVALUE", fid);
            writer.Insert();
        }

        document.ApplicationObject.Info.Hide();

        // Entries stay in the table until DeleteSelectionEntries is called with the same case id.
        sql = "select keyvalue from TB_GN_SELECTION where case_id='" + caseIdString + "'";

        return sql;
    }

    /// <summary>
    /// Creates a temporary set of ids based on ids in the SelectionTable in the specified document.
    /// The sql expression for ID's is returned, use it in your query.
    /// </summary>
    /// <param name="sourceDocument"></param>
    /// <param name="targetDocument">Document to operate on</param>
    /// <param name="sql"></param>
    /// <param name="caseId">Unique identifier to this operation </param>
    /// <returns></returns>
    public static string CreateSelectionEntries(Document sourceDocument, Document targetDocument, string sql, System.Guid caseId)
    {
        string newSql;
        var count = 0;
        var index = 0;
        var caseIdString = caseId.ToString();

        sourceDocument.ApplicationObject.Info.Show(My.Resources.Resources.PrepareFilter);

        var userId = sourceDocument.ApplicationObject.User.ID.ToString();

        // Rows are read from the source document but deleted and written in the target document.
        DeleteSelectionEntries(targetDocument, caseId);

        var column = "";
        var reader = new Autodesk.Map.IM.Data.Tools.RecordReader(sourceDocument.Connection);
        var writer = new Autodesk.Map.IM.Data.Tools.RecordWriter(targetDocument.Connection, "TB_GN_SELECTION");

        // Only the first column of the query is used as the key.
        reader.Open(sql);
        // use integer or char as the key
        column = Conversions.ToString(Microsoft.VisualBasic.Interaction.IIf(reader.DataType(0) == Data.DataType.Long, "KEYVALUE", "CHARVALUE"));

        while (reader.Read() == true)
        {
            var keyvalue = reader.StrValue(0);
            count += 1;
            index += 1;

            if (index > 99)
            {
                index = 0;
                sourceDocument.ApplicationObject.Info.Update(string.Format(My.Resources.Resources.PrepareX, count));
            }

            writer.Clear();
            writer.Write("ID", System.Guid.NewGuid().ToString());
            writer.Write("USER_ID", userId);
            writer.Write("CASE_ID", caseIdString);
            writer.Write(column, keyvalue);
            writer.Insert();
        }
        reader.Close();

        sourceDocument.ApplicationObject.Info.Hide();

        newSql = "select " + column + " from TB_GN_SELECTION where case_id='" + caseId + "'";

        return newSql;
    }

    public static void DeleteSelectionEntries(Document document, System.Guid caseId)
    {
        document.ConnectionTools.ExecuteNonQuery("delete from TB_GN_SELECTION where CASE_ID=:p1", caseId.ToString());
    }

    /// <summary>
    /// Convert an array of imap.Document fid's into an expression that can be used as a filter
    /// in a query over the TB_GN_SELECTION table.
    /// </summary>
    /// <param name="document"></param>
    /// <param name="caseId">Unique identifier to this operation </param>
    /// <param name="fids"></param>
    /// <returns></returns>
    public static object CreateFidFilter(Document document, System.Guid caseId, long[] fids)
    {
        // Null or empty input returns an empty string.
        object result = "";
        if (fids != null && fids.Length > 0)
        {
            // Up to 50 fids are listed inline, e.g. {1,2,3} gives "FID in (1,2,3)"; 51 or more go
            // through the selection table.
            if (fids.Length < 51)
            {
                var sb = new System.Text.StringBuilder();
                sb.Append("FID in (");
                foreach (long fidItem in fids)
                {
                    sb.Append(fidItem);
                    sb.Append(",");
                }
                // Drops the trailing comma left by the loop.
                result = sb.ToString().Substring(0, sb.Length - 1);
                result += ")";
            }
            else
            {
                // Gives "fid in (select keyvalue from TB_GN_SELECTION where case_id='...')".
                result = "fid in (" + CreateSelectionEntries(document, caseId, fids) + ")";
            }
        }
        return result;
    }
}
#endregion
