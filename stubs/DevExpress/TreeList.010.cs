// Stands in for the DevExpress WinForms suite: DevExpress.XtraTreeList.TreeList, writing the tree to an XML file (member part 010 calls).
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        /// <summary>
        /// Writes every node, nested as in the tree, with one attribute per column caption.
        /// </summary>
        public void ExportToXml(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("TreeList");
            doc.AppendChild(root);
            ExportNodes(doc, root, Nodes);
            doc.Save(fileName);
        }

        private void ExportNodes(XmlDocument doc, XmlElement parent, TreeNodeCollection nodes)
        {
            foreach (TreeNode treeNode in nodes)
            {
                XmlElement element = doc.CreateElement("Node");
                DevExpress.XtraTreeList.Nodes.TreeListNode node = treeNode as DevExpress.XtraTreeList.Nodes.TreeListNode;
                for (int i = 0; i < Columns.Count; i++)
                {
                    string caption = string.IsNullOrEmpty(Columns[i].Caption) ? "Column" + i : Columns[i].Caption;
                    element.SetAttribute(XmlConvert.EncodeLocalName(caption), node != null ? node.GetDisplayText(i) : (i == 0 ? treeNode.Text : string.Empty));
                }
                if (Columns.Count == 0)
                {
                    element.SetAttribute("Text", treeNode.Text);
                }
                parent.AppendChild(element);
                ExportNodes(doc, element, treeNode.Nodes);
            }
        }
    }
}
