using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.IndustryModelEditor.Tests
{
    public class MainFormTests
    {
        static MainFormTests()
        {
            // the settings that the editor ships beside its exe, where the settings manager looks
            // for those of the running program (here the test host)
            string bin = Path.GetDirectoryName(typeof(MainFormTests).Assembly.Location);
            File.Copy(Path.Combine(bin, "Autodesk.IndustryModelEditor.settings.json"),
                      Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, Assembly.GetEntryAssembly().GetName().Name + ".settings.json"), true);
        }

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

        [Fact]
        public void StartWithAFile_SelectsTheEditingVersionNodeWithoutAnError()
        {
            string file = Path.Combine(Path.GetTempPath(), "ime-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<StructureVersioning><Version>2.6.0.0</Version><UpdateVersions>" +
                "<UpdateVersionNode Version=\"1.0.0.0\"><Topics><TopicNode Name=\"WATER\" /></Topics></UpdateVersionNode>" +
                "<UpdateVersionNode Version=\"1.1.0.0\"><Topics><TopicNode Name=\"SEWER\" /></Topics></UpdateVersionNode>" +
                "</UpdateVersions></StructureVersioning>");
            // the user's data folder, which an installation makes: the version node's menu keeps a setting there
            bool madeDataFolder = !Directory.Exists(InstallationInfo.DataDirectory);
            Directory.CreateDirectory(InstallationInfo.DataDirectory);
            var messages = new List<string>();
            try
            {
                new CustomTreeNodeFactory().RegisterCustomTreeNodeProvider(typeof(MainForm).Assembly);
                using (var form = new MainForm())
                using (var closer = new Timer { Interval = 100 })
                {
                    // a message box the editor shows is noted and closed
                    closer.Tick += (sender, e) =>
                    {
                        foreach (Form shown in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                        {
                            messages.Add(string.Join(" ", shown.Controls.Cast<Control>().Select(c => c.Text)));
                            shown.Close();
                        }
                    };
                    closer.Start();
                    var tree = (TreeView)typeof(MainForm).GetField("treeStructure", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    // as Main does with a file argument, on the shown tree (the form's Load is left out as above)
                    Assert.NotEqual(IntPtr.Zero, tree.Handle);
                    form.LoadFile(new FileInfo(file));
                    Application.DoEvents();

                    var menu = (ContextMenuStrip)typeof(MainForm).GetField("cmnuTree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                    Assert.Empty(messages);
                    Assert.Equal("1.1.0.0", Assert.IsType<UpdateVersionNode>(((CustomTreeNode)tree.SelectedNode).Object).VersionElement);
                    // the version node refuses to be cut: its item is there, disabled
                    Assert.False(menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Name == "Cut").Enabled);
                    Assert.True(menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Name == "ExportToTextFile").Enabled);
                }
            }
            finally
            {
                File.Delete(file);
                if (madeDataFolder)
                    Directory.Delete(InstallationInfo.DataDirectory, true);
            }
        }
    }
}
