using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    /// <summary>
    /// The data model tree that the administrator's data model editor is built on. (Its folders for an open
    /// document need the document's loaded meta data: topics, domains, location definitions, schema plans, which a
    /// bare SQLite file does not have, so the open branch is followed in the code only.)
    /// </summary>
    public class TBTreeFormTests
    {
        static TBTreeFormTests()
        {
            TbpReader.TbpFile.DefaultDirectories = new[] { new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        private static TreeNode OnlyNode(TBTreeForm tree)
        {
            return tree.TBTreeView.Nodes.Cast<TreeNode>().Single();
        }

        [Fact]
        public void WithoutAnOpenDocumentTheTreeHoldsOnlyThePlaceholder()
        {
            SqliteFile identifier = SqliteFile.CreateNew();
            try
            {
                using (var connection = new TBConnection(identifier, new SysConnection(identifier)))
                using (var tree = new TBTreeForm())
                {
                    // a document connection that is not open
                    tree.Connection = connection;
                    Assert.Equal("No document available", OnlyNode(tree).Text);
                    Assert.Empty(OnlyNode(tree).Nodes.Cast<TreeNode>());
                    Assert.Same(tree.RootNode, OnlyNode(tree));

                    // no connection at all: the tree is rebuilt, not added to
                    tree.Connection = null;
                    Assert.Equal("No document available", OnlyNode(tree).Text);
                    Assert.Equal(string.Empty, tree.RootNodeName);
                }
            }
            finally
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                System.IO.File.Delete(identifier.FileName);
            }
        }
    }
}
