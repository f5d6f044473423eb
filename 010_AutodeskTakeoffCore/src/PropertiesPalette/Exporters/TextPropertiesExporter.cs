/*
 * Exports a DevExpress TreeList as tab-separated UTF-8 text through DevExpressExporterHelper: a
 * caption row built from the columns, then each top-level node followed by its direct children.
 */
using System.Text;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Export;
using System.IO;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Exporters
{
    class TextPropertiesExporter : IPropertiesExporter
    {
        private const string cutString = "\t";

        #region IPropertiesExporter 成员

        public void Export(string fileName, TreeList treeList)
        {
            // FileMode.Create truncates an existing file of the same name.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            // Passing true makes the writer emit a UTF-8 byte order mark at the start.
            Encoding en = new UTF8Encoding(true);
            StreamWriter sw = new StreamWriter(fs, en);

            for (int i = 0; i < treeList.Nodes.Count; i++)
            {
                // The caption row is written inside the loop, so an empty tree produces a file
                // with no rows at all.
                if (i == 0)
                {
                    DevExpressExporterHelper.WriteCaptionInfoIntoStream(sw, treeList.Columns, cutString);
                }

                DevExpressExporterHelper.WriteNodeInfoIntoStream(sw, treeList.Nodes[i], treeList.Columns, cutString);

                // Only one level below the roots is exported, so grandchildren are not written.
                if (treeList.Nodes[i].HasChildren)
                {
                    foreach (TreeListNode node in treeList.Nodes[i].Nodes)
                    {
                        DevExpressExporterHelper.WriteNodeInfoIntoStream(sw, node, treeList.Columns, cutString);
                    }
                }
            }
            // The writer is flushed and closed before the underlying stream so that buffered text
            // reaches the file.
            sw.Flush();
            sw.Close();
            fs.Close();
        }
        #endregion
    }
}
