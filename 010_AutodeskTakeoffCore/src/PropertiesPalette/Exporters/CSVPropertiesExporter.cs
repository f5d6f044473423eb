/*
 * Writes a tree list to a comma-separated file encoded as UTF-8 with a byte-order mark. The file
 * gets a caption row, then each top-level node followed by its direct children. Deeper descendants
 * are not written.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Export;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Exporters
{
    internal class CsvPropertiesExporter : IPropertiesExporter
    {
        private const string cutString = ",";
        #region IPropertiesExporter Members

        public void Export(string fileName, TreeList treeList)
        {
            // FileMode.Create overwrites any existing file with the same name.
            FileStream fileStream = new FileStream(fileName, FileMode.Create);
            Encoding enc = new UTF8Encoding(true);
            StreamWriter streamWriter = new StreamWriter(fileStream, enc);
            for (int i = 0; i < treeList.Nodes.Count; i++)
            {
                // The caption row is written inside the loop on the first node, so a tree with no
                // nodes produces a file without a header.
                if (i == 0)
                {
                    DevExpressExporterHelper.WriteCaptionInfoIntoStream(streamWriter, treeList.Columns, cutString);
                }
                DevExpressExporterHelper.WriteNodeInfoIntoStream(streamWriter, treeList.Nodes[i], treeList.Columns, cutString);
                if (treeList.Nodes[i].HasChildren)
                {
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeList.Nodes[i].Nodes)
                    {
                        DevExpressExporterHelper.WriteNodeInfoIntoStream(streamWriter, node, treeList.Columns, cutString);
                    }
                }
            }

            streamWriter.Flush();
            streamWriter.Close();
            fileStream.Close();
        }
        #endregion
    }
}
