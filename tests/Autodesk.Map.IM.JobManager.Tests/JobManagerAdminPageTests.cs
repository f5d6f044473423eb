/*
 * Builds the job manager's admin pieces the way the program would and checks what they show. One
 * test reads the plug-in file from the test output folder, creates its single document admin page
 * and searches the page's whole control tree. The other opens two fresh SQLite files, one behind a
 * system connection and one behind a workspace connection, and puts them into a document made
 * through its non-public constructor. It then creates by hand the tables the security form reads
 * and writes, and drives the form through two open, edit and save rounds. Each test instance gets
 * its own files, and Dispose removes them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Administrator;
using Autodesk.Map.IM.TbpReader;
using Xunit;
using Button = System.Windows.Forms.Button;
using Control = System.Windows.Forms.Control;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The job template admin page joins the document administration through the plug-in file; it hosts the
    /// topology jobs checker's settings page.
    /// </summary>
    public class JobManagerAdminPageTests
    {
        [Fact]
        public void ThePlugInFileGivesTheDocumentAdministrationTheJobTemplatePageWithTheTopologyChecker()
        {
            // The plug-in file is expected next to the test assembly; Single fails the test if the
            // file declares no admin page or more than one.
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.JobManager.tbp")));
            var definition = file.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single();

            // not disposed: the checker page unhooks itself from the document it is given on first activation
            var page = Assert.IsType<JobManagerAdminPage>(new Forms.PlugIn(definition).CreateInstance());
            // The list holds every descendant, not only direct children, so each control below is
            // found at any depth of nesting, and the tree is walked once for all three searches.
            var controls = All(page).ToList();
            Assert.Contains(controls, c => c is TopologyJobsChecker.TopologyJobsCheckerAdminPage);
            Assert.Contains(controls, c => c is Forms.SqlTreeView.SqlTreeView);
            // The button is recognised only by its caption, so any change to that text makes this
            // check fail.
            Assert.Contains(controls, c => c is Button && c.Text == "Security...");
        }

        /// <summary>
        /// Yields each control before its own children, depth first, by recursing into every child;
        /// a control without children adds nothing beyond itself.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child))
                    yield return grandChild;
            }
        }
    }

    /// <summary>
    /// The template security form of the admin page, on an SQLite workspace with two user groups and two job
    /// templates: a template unticked for a group is restricted for it, one ticked again is free.
    /// </summary>
    public class UserGroupSecurityConfigurationFormTests : IDisposable
    {
        /// <summary>
        /// Overrides the log-out of the system connection with an empty body, so that step does
        /// nothing to the test's connection.
        /// </summary>
        private sealed class TestApplication : ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        /// <summary>
        /// Two separate empty database files: one for the workspace, one for the system connection
        /// that holds the user groups.
        /// </summary>
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        private readonly DocumentImplementation document;

        /// <summary>
        /// Runs once per process for this class; the product is set only while none is known, so a
        /// value already set by another class stays.
        /// </summary>
        static UserGroupSecurityConfigurationFormTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.IMEditor);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// The workspace connection is built on the system connection and opened before the
        /// document is given it; the template and group lists are created last, after the tables
        /// they read.
        /// </summary>
        public UserGroupSecurityConfigurationFormTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            // DocumentImplementation has no public constructor, so reflection builds it with the
            // application's document collection as its only argument; its private connection field
            // is then set directly instead of through a log-in.
            document = (DocumentImplementation)Activator.CreateInstance(typeof(DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            typeof(DocumentImplementation).GetField("mConnection", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, connection);

            // The group table lives in the system database and the two template tables in the
            // workspace; each table's first column becomes its primary key.
            CreateTable(sysConnection.GetSchemaInfo(), "TB_USERGROUP", Text("ID", 36), Text("NAME", 100), Text("DESCRIPTION", 100));
            CreateTable(connection.GetSchemaInfo(), "TB_JOB_TEMPLATE", Number(connection.GetSchemaInfo(), "ID"), Text("NAME", 100));
            CreateTable(connection.GetSchemaInfo(), "TB_JOB_TEMPLATE_UG_RESTR", Number(connection.GetSchemaInfo(), "ID"), Number(connection.GetSchemaInfo(), "JOB_TEMPLATE_ID", true), Text("USER_GROUP_ID", 36));
            var structure = Factory.GetInstance(connection).CreateStructureSupport(connection);
            structure.CreateSequence("TB_JOB_TEMPLATE_S", 1);
            // the lists a logged-in workspace loads with its meta tables
            typeof(TBConnection).GetField("_jobTemplates", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, new JobTemplateList(connection));
            typeof(SysConnection).GetField("userGroups", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sysConnection, new UserGroups(sysConnection));
        }

        /// <summary>
        /// Every column but ID is nullable; text IDs of 36 characters match USER_GROUP_ID in the
        /// restriction table, which refers to the groups.
        /// </summary>
        private IAttribute Text(string name, int length)
        {
            return connection.GetSchemaInfo().CreateAttribute(name, name != "ID", DataType.Varchar2, null, null, length, null);
        }

        private static IAttribute Number(ISchemaInfo schema, string name, bool nullable = false)
        {
            return schema.CreateAttribute(name, nullable, DataType.Number, 10, 0, null, null);
        }

        /// <summary>
        /// The first column given is the primary key, under a constraint named after the table with
        /// _PK; at least one column is required, or indexing columns[0] throws.
        /// </summary>
        private static void CreateTable(ISchemaInfo schema, string name, params IAttribute[] columns)
        {
            schema.CreateTable(name, columns.ToList(), name + "_PK", new[] { columns[0] }, null);
        }

        /// <summary>
        /// The connections are closed and the SQLite pools cleared before deleting, since a pooled
        /// handle can keep a file open and make File.Delete fail.
        /// </summary>
        public void Dispose()
        {
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        [Fact]
        public void ATemplateUntickedForAGroup_IsRestrictedForItAndTickedAgainIsFree()
        {
            var editors = sysConnection.UserGroups.Add("Editors", null);
            sysConnection.UserGroups.Add("Viewers", null);
            var roads = new JobTemplate(connection) { Name = "Roads" };
            connection.JobTemplates.Add(roads);
            connection.JobTemplates.Add(new JobTemplate(connection) { Name = "Pipes" });

            using (var form = new UserGroupSecurityConfigurationForm(document))
            {
                form.SelectedUserGroup = editors;
                // With no restriction rows yet, both templates start ticked for the group.
                Assert.All(Enumerable.Range(0, 2), i => Assert.True(form.Templates.GetItemChecked(i)));
                // Items are looked up by name, so the check does not depend on the list's order.
                form.Templates.SetItemChecked(form.Templates.Items.IndexOf("Roads"), false);
                form.Save();
            }
            // Unticking writes exactly one restriction, for the selected group only; the untouched
            // Pipes template gets none, and Viewers, never selected, gets none on Roads either.
            Assert.Equal(new[] { editors.ID }, roads.UserGroupRestrictionList.Select(r => r.UserGroupId));
            Assert.Empty(connection.JobTemplates["Pipes"].UserGroupRestrictionList);

            // A new form reads the stored restriction back, so the untick must have survived the
            // save.
            using (var form = new UserGroupSecurityConfigurationForm(document))
            {
                form.SelectedUserGroup = editors;
                Assert.False(form.Templates.GetItemChecked(form.Templates.Items.IndexOf("Roads")));
                form.Templates.SetItemChecked(form.Templates.Items.IndexOf("Roads"), true);
                form.Save();
            }
            // Ticking again removes the restriction instead of leaving it behind.
            Assert.Empty(roads.UserGroupRestrictionList);
        }
    }
}
