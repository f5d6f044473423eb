/*
 * Two groups of tests. The first reads the shipped GroupAdmin tbp, creates every plug-in it lists
 * by type, and checks that the expected pages appear with their initial state before disposing
 * them. The second saves and loads per-group document menu filters through TreeMenuFilterUtil. It
 * uses a fresh SQLite file holding one hand-made TB_GN_MENU_FILTER table, which is deleted after
 * each test.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.GroupAdmin.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpStartsTheUserGroupsUsersAndUserInterfacePagesTheWorkspacePagesTheDocumentPagesAndTheDocumentPlugIn()
        {
            // The tbp file is expected beside the test assembly.
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.GroupAdmin.tbp")));

            // Each definition is wrapped in a PlugIn and instantiated, giving the actual page
            // objects.
            var adminPages = file.GetPlugInDefinitions(PlugInType.ApplicationAdminPage)
                .Select(d => new Forms.PlugIn(d).CreateInstance()).ToArray();
            // Exactly one user-groups page, and its group list already exists after construction.
            Assert.NotNull(Assert.Single(adminPages.OfType<PageUserGroups>()).ListUserGroups);
            Assert.Single(adminPages.OfType<PageUsers>());
            // the user-interface page holds the menu, tool-bar and commands tabs
            Assert.Equal(3, Assert.Single(adminPages.OfType<PageUserInterface>()).TabControl.TabPages.Count);
            // foreach with an IDisposable loop variable casts each page, so a page type that is
            // not disposable fails here with InvalidCastException.
            foreach (IDisposable page in adminPages)
            {
                page.Dispose();
            }

            var workspacePages = file.GetPlugInDefinitions(PlugInType.WorkspaceAdminPage)
                .Select(d => new Forms.PlugIn(d).CreateInstance()).ToArray();
            Assert.Contains(workspacePages, p => p is PageLicense);
            Assert.Contains(workspacePages, p => p is WorkspaceLicenceAdminPage);
            foreach (IDisposable page in workspacePages)
            {
                page.Dispose();
            }

            // Single() requires the tbp to declare exactly one document plug-in.
            Assert.IsType<MyDocument>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());

            using (var reports = Assert.IsType<DocPageReport>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentOptionPage).Single()).CreateInstance()))
            {
                // the page shows no report tree until a user group is chosen
                Assert.Empty(reports.TreeShow.Nodes);
            }

            var documentAdminPages = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage)
                .Select(d => new Forms.PlugIn(d).CreateInstance()).ToArray();
            // The user-interface page has seven feature-container tabs. The length check below
            // proves this page and the position finder page are the only document admin pages.
            Assert.Equal(7, Assert.Single(documentAdminPages.OfType<DocPageUserInterface>()).tabFeatureContainers.TabPages.Count);
            // the feature search page shows no definition until it is first activated
            Assert.Empty(Assert.Single(documentAdminPages.OfType<DocPagePositionFinder>()).ListDefinitions.Items);
            Assert.Equal(2, documentAdminPages.Length);
            foreach (IDisposable page in documentAdminPages)
            {
                page.Dispose();
            }
        }
    }

    public class TreeMenuFilterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own empty database file.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly Connection connection;

        /// <summary>
        /// Runs once for the class and sets the process-wide tbp search directory.
        /// </summary>
        static TreeMenuFilterTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public TreeMenuFilterTests()
        {
            connection = new Connection(file);
            connection.Open();
            // The filter table is created by hand with only the three columns the save and load
            // use.
            using (var command = new Command("create table TB_GN_MENU_FILTER (ID varchar(40) primary key, NAME varchar(400), USERGROUP_ID varchar(40))", connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The pools are cleared before the delete, so no pooled SQLite connection still holds the
        /// file.
        /// </summary>
        public void Dispose()
        {
            connection.Close();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        /// <summary>
        /// Maps each name to itself; a repeated name collapses to one entry.
        /// </summary>
        private static Hashtable Filter(params string[] names)
        {
            var filter = new Hashtable();
            foreach (var name in names)
            {
                filter[name] = name;
            }
            return filter;
        }

        /// <summary>
        /// The table is seeded with a stale entry, so the empty result for group 8 shows that
        /// loading clears the table before filling it.
        /// </summary>
        private Hashtable Load(string groupId)
        {
            var loaded = Filter("stale");
            new TreeMenuFilterUtil().LoadTreeMenuFilterDocument(connection, loaded, groupId);
            return loaded;
        }

        [Fact]
        public void AGroupsDocumentMenuFilterIsSavedAndReadBack()
        {
            new TreeMenuFilterUtil().SaveTreeMenuFilterDocument(connection, Filter("[DOCUMENT]", "Plot/Print"), "7", false);

            // Ordinal order puts "Plot/Print" first, because 'P' (0x50) sorts before '[' (0x5B).
            Assert.Equal(new[] { "Plot/Print", "[DOCUMENT]" }, Load("7").Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal));
            Assert.Empty(Load("8"));
        }

        [Fact]
        public void AnAdministratorsFilterNeverHidesTheConfigurationEntries()
        {
            var filter = Filter("[DOCUMENT]", "Autodesk.Map.IM.GroupAdmin.MyDocument/MenuConfig", "Plot/Print");
            // Saved with the last argument true: both the [DOCUMENT] and the MenuConfig entries
            // are left out, and only Plot/Print is read back.
            new TreeMenuFilterUtil().SaveTreeMenuFilterDocument(connection, filter, "1", true);

            Assert.Equal(new[] { "Plot/Print" }, Load("1").Keys.Cast<string>());
        }

        [Fact]
        public void SavingReplacesTheGroupsEarlierFilterAndKeepsQuotesInTheGroupId()
        {
            var util = new TreeMenuFilterUtil();
            // The second save for the same group replaces A and B with C. The apostrophe in the
            // group id must survive both the save and the lookup.
            util.SaveTreeMenuFilterDocument(connection, Filter("A", "B"), "O'Neil", false);
            util.SaveTreeMenuFilterDocument(connection, Filter("C"), "O'Neil", false);

            Assert.Equal(new[] { "C" }, Load("O'Neil").Keys.Cast<string>());
        }
    }
}
