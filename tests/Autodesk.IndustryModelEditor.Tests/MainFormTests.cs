using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.IndustryModelEditor.Tests
{
    public class MainFormTests
    {
        private const string DataModel =
            "<StructureVersioning>" +
            "<Version>2.6.0.0</Version>" +
            "<UpdateVersions>" +
            "<UpdateVersionNode Version=\"1.0.0.0\">" +
            "<Description>First version</Description>" +
            "<Topics><TopicNode Name=\"WATER\" /></Topics>" +
            "</UpdateVersionNode>" +
            "</UpdateVersions>" +
            "</StructureVersioning>";

        [Fact]
        public void LoadFile_ShowsTheFilesEditingVersionAsTheTreesRoot()
        {
            string file = Path.Combine(Path.GetTempPath(), "ime-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, DataModel);
            try
            {
                // As the form's Load does: the editor's tree node classes are registered. (Load itself
                // reads the settings beside the entry assembly, which a test host has not.)
                new CustomTreeNodeFactory().RegisterCustomTreeNodeProvider(typeof(MainForm).Assembly);
                using (var form = new MainForm())
                {
                    form.LoadFile(new FileInfo(file));

                    var tree = (TreeView)typeof(MainForm).GetField("treeStructure", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    CustomTreeNode root = Assert.IsAssignableFrom<CustomTreeNode>(Assert.Single(tree.Nodes.Cast<TreeNode>()));
                    UpdateVersionNode version = Assert.IsType<UpdateVersionNode>(root.Object);
                    Assert.Equal("WATER", Assert.Single(version.Topics).Name);
                    Assert.Contains(Path.GetFileName(file), form.Text);
                    // the version's topics stand under it, with the file's one topic
                    CustomTreeNode topics = root.Nodes.OfType<CustomTreeNode>().Single(node => node.Object == version.Topics);
                    Assert.Equal("WATER", Assert.Single(topics.Nodes.Cast<TreeNode>()).Text);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
