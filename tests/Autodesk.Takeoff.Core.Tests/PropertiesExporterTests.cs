/*
 * Exports a two-level tree through each exporter, which is found by type name and created through
 * reflection, and compares the file line by line. The first line holds the column captions, and
 * each root and each of its children follows. CSV quotes a value that holds a comma; the text form
 * separates fields with tabs.
 */
using System;
using System.IO;
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Export;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class PropertiesExporterTests
    {
        [Theory]
        [InlineData("CsvPropertiesExporter", "Name,Qty|Wall,\"1,5\"|Door,2|")]
        [InlineData("TextPropertiesExporter", "Name\tQty|Wall\t1,5|Door\t2|")]
        public void ExportWritesCaptionsRootsAndTheirChildrenOnly(string exporterName, string expected)
        {
            TreeList tree = new TreeList();
            tree.Columns.Add().Caption = "Name";
            tree.Columns.Add().Caption = "Qty";
            TreeListNode wall = new TreeListNode { Text = "Wall" };
            wall.SetValue(1, "1,5");
            TreeListNode door = new TreeListNode { Text = "Door" };
            door.SetValue(1, 2);
            ((System.Windows.Forms.TreeNode)door).Nodes.Add(new TreeListNode { Text = "Handle" });   // below the first level: not written
            ((System.Windows.Forms.TreeNode)wall).Nodes.Add(door);
            ((System.Windows.Forms.TreeView)tree).Nodes.Add(wall);

            // The true arguments make a missing type throw and allow a non-public constructor.
            Type type = typeof(IPropertiesExporter).Assembly.GetType("Autodesk.Takeoff.Core.PropertiesPalette.Exporters." + exporterName, true);
            IPropertiesExporter exporter = (IPropertiesExporter)Activator.CreateInstance(type, true);
            string file = Path.GetTempFileName();
            try
            {
                exporter.Export(file, tree);
                // Joining with | and adding a trailing | puts one | after every line, matching the
                // expected string.
                Assert.Equal(expected, string.Join("|", File.ReadAllLines(file)) + "|");
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
