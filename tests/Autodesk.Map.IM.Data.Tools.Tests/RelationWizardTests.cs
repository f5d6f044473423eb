/*
 * Stores one parent-child relation in TB_RELATIONS and shows the relation wizard control in a
 * form. It checks that the tree lists the child table under PIPE, and that selecting the child
 * yields a subquery on the parent's FID.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools.Desktop;
using Xunit;

namespace Autodesk.Map.IM.Data.Tools.Tests
{
    public partial class RecordReaderWriterTests
    {
        [Fact]
        public void TreeFollowsTheStoredRelationsAndBuildsTheFeatureQuery()
        {
            var tools = new ConnectionTools(connection);
            tools.Execute("create table TB_RELATIONS (PARENT_TABLE_NAME varchar(30), PARENT_COLUMN_NAME varchar(30), CHILD_TABLE_NAME varchar(30), CHILD_COLUMN_NAME varchar(30))");
            tools.Execute("insert into TB_RELATIONS values ('PIPE', 'ID', 'VALVE', 'PIPE_ID')");

            using (var form = new Form())
            using (var control = new SqlRelationWizzardControl())
            {
                form.Controls.Add(control);
                form.Show();
                // Refresh reads the relations of the PIPE table from the given connection.
                control.Refresh(connection, "PIPE");
                var tree = control.Controls.OfType<TreeView>().Single();
                tree.Nodes[0].Expand();
                Assert.Equal(new[] { "VALVE" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.Equal("select * from VALVE \r\n  where PIPE_ID in (select ID from PIPE\r\n where fid={fid})", control.Sql);
                tree.SelectedNode = tree.Nodes[0];
                // Selecting the root table itself yields no query text.
                Assert.Equal("", control.Sql);
                form.Close();
            }
        }
    }
}
