using System;
using System.IO;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    /// <summary>
    /// The explorer's statements on an SQLite model with an empty TB_EXPLORER_STMT. The tbp files are
    /// listed once per application domain, and PlugInHandlerTests fixes this domain's to a folder
    /// with a broken one, so the model is opened in a domain of its own, whose tbp files are the
    /// ones beside the tests (the SQLite data access factory's among them).
    /// </summary>
    public class TreeExplorerTests
    {
        [Fact]
        public void AStatementAddedWithAnIdIsStoredUnderThatId()
        {
            AppDomain domain = AppDomain.CreateDomain("TreeExplorerTests", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var model = (ExplorerModel)domain.CreateInstanceAndUnwrap(typeof(ExplorerModel).Assembly.FullName, typeof(ExplorerModel).FullName);
                Assert.Equal("Pipes", model.AddStatementAndReadItBack(42, "Pipes"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private sealed class ExplorerModel : MarshalByRefObject
        {
            /// <summary>
            /// Adds a statement with the given id, as the explorer administrator does, and gives the
            /// name of the statement that a newly loaded explorer holds under that id (null if none).
            /// </summary>
            public string AddStatementAndReadItBack(long id, string name)
            {
                if (ProductInfo.CurrentlyRunning == Product.Unknown)
                    ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
                TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
                SqliteFile file = SqliteFile.CreateNew();
                SqliteFile sysFile = SqliteFile.CreateNew();
                try
                {
                    using (var sysConnection = new SysConnection(sysFile))
                    using (var connection = new TBConnection(file, sysConnection))
                    {
                        connection.OpenSimple();
                        using (var command = new Command("create table TB_EXPLORER_STMT (ID integer primary key, ACTIVE integer, CATEGORY_ID integer, DESIGNER varchar(255), DESKTOP_ICON varchar(255), DRAW_ALL_RECORDS integer, EXPANDED integer, ITEM_NAME varchar(255), NAME varchar(255), PRIORITY integer, SEARCH_ATTR_NAME varchar(255), SELECT_STMT varchar(4000), WEB_ICON varchar(255))", connection))
                        {
                            command.ExecuteNonQuery();
                        }
                        using (var command = new Command("create table TB_EXPLORER_STMT_TYPE (ID integer primary key, STMT_ID integer, TYPE_NAME varchar(255))", connection))
                        {
                            command.ExecuteNonQuery();
                        }

                        new TreeExplorer(connection, null).Statements.Add(id, name, "admin", "SELECT 0, '@'");

                        TreeStatement statement = new TreeExplorer(connection, null).Statements[id];
                        return statement == null ? null : statement.Name;
                    }
                }
                finally
                {
                    Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                    File.Delete(file.FileName);
                    File.Delete(sysFile.FileName);
                }
            }
        }
    }
}
