/*
 * Writes a tree list's column captions, or one node's display texts, as a single delimited text
 * line per call. Both methods put the delimiter before a column only when that column is not the
 * first and has a non-empty caption, so header and row lines carry the same number of fields.
 */
using System;
using System.IO;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Exporters
{
    public class DevExpressExporterHelper
    {
        public static void WriteNodeInfoIntoStream(StreamWriter sw, TreeListNode treeListNode, TreeListColumnCollection treeListColumns, string cutString)
        {
            string strNodeInfo = string.Empty;
            int j;
            // write info, line by line
            for (j = 0; j < treeListColumns.Count; j++)
            {
                string strColumnCaption = treeListColumns[j].Caption;
                string strItemInfo = treeListNode.GetDisplayText(j);
                // A value containing the delimiter is wrapped in double quotes. With captions "A",
                // "" and "C", values x, y and z, and delimiter ",", the row is "xy,z", matching
                // the header "A,C".
                if (strItemInfo.Contains(cutString)) strItemInfo = "\"" + strItemInfo + "\"";
                if (strColumnCaption != string.Empty && j > 0) strNodeInfo = strNodeInfo + cutString;
                strNodeInfo = strNodeInfo + strItemInfo;
            }
            sw.WriteLine(strNodeInfo);
        }


        public static void WriteCaptionInfoIntoStream(StreamWriter sw, TreeListColumnCollection treeListColumns, string cutString)
        {
            string strCaption = string.Empty;

            for (int j = 0; j < treeListColumns.Count; j++)
            {
                string strColumnCaption = treeListColumns[j].Caption;
                if (strColumnCaption != string.Empty && j > 0) strCaption = strCaption + cutString;
                strCaption = strCaption + strColumnCaption;
            }
            sw.WriteLine(strCaption);
        }
    }
}
