using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Profile.Administrator;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Profile.Tests
{
    /// <summary>
    /// The administration makes the profile admin page from the tbp's DocumentAdminPage entry; the
    /// page shows the profile design tree of the document's connection.
    /// </summary>
    public class ProfileAdminPageTests
    {
        static ProfileAdminPageTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void TheTbpNamesTheProfileAdminPageWhoseTreeShowsTheConnection()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Profile.tbp"));
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single();

            // the entry names the page class (under Mono the page itself cannot be loaded: it holds the
            // WPF designer window)
            Assert.Equal("Autodesk.Map.IM.Profile.Administrator.ProfileAdminPage", definition.Namespace + "." + definition.ClassName);

            // the profile design tree the page shows
            var profileTree = new ProfileTreeView();
            var tree = profileTree.Controls.OfType<TreeView>().Single();
            Assert.Throws<InvalidOperationException>(() => profileTree.Connection);

            var identifier = SqliteFile.CreateNew();
            try
            {
                using (var connection = new TBConnection(identifier, new SysConnection(identifier)))
                {
                    // a closed connection: the single root tells that there is no data source
                    profileTree.Connection = connection;
                    Assert.Equal("No data source", tree.Nodes.Cast<TreeNode>().Single().Text);

                    // an open one without the profile topic: the root names the data source and holds nothing
                    connection.OpenSimple();
                    // the topics the connection loads with its meta tables: none here
                    using (var command = new Data.Provider.Command("create table TB_TOPIC (ID integer primary key, NAME varchar(100), CAPTION varchar(100), TOPIC_ID integer)", connection))
                        command.ExecuteNonQuery();
                    typeof(TBConnection).GetField("_topics", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new Data.Topics(connection));
                    profileTree.RefreshTreeView();
                    var root = tree.Nodes.Cast<TreeNode>().Single();
                    Assert.Equal(connection.Identifier.SafeConnectionString, root.Text);
                    Assert.Empty(root.Nodes);
                }
            }
            finally
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Delete(identifier.FileName);
            }
        }
    }
}
