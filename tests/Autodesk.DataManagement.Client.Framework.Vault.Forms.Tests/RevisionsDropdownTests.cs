/*
 * Checks the classic revisions drop-down inside a shown form: a historical revision loaded
 * read-only, and revision or version loads that fail. Both load methods return a task that may
 * finish only while the UI thread pumps messages, so the tests call Application.DoEvents in a loop
 * for up to 20 seconds and then expect an error message and no selected entity.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The drop-down of an entity's revisions or versions.</summary>
    public class RevisionsDropdownTests
    {
        /// <summary>
        /// The control must hold exactly one direct LookUpEdit child; its Text is what the user
        /// sees.
        /// </summary>
        private static DevExpress.XtraEditors.LookUpEdit Editor(Control control)
        {
            return control.Controls.OfType<DevExpress.XtraEditors.LookUpEdit>().Single();
        }

        [Fact]
        public void AHistoricalRevision_IsShownReadOnlyWithItsVersionAndState()
        {
            // A file built with a null connection, version 7, revision label B and lifecycle state
            // Released.
            var file = new FileIteration(null, new File
            {
                Id = 7, Name = "a.ipt", VerNum = 7,
                FileRev = new FileRev { RevDefId = 1, Label = "B" },
                FileLfCyc = new FileLfCyc { LfCycStateName = "Released" },
            });
            using (var form = new Form())
            using (var control = new ClassicRevisionsDropdownControl())
            {
                form.Controls.Add(control);
                form.Show();

                control.LoadHistoricalRevisionReadOnly(file, true);

                // The shown text joins the revision label, the version number in parentheses and,
                // after five spaces, the state name.
                Assert.Equal("B (7)     Released", Editor(control).Text);
                Assert.True(control.IsReadOnly);
                // A read-only historical revision offers no selected entity.
                Assert.Null(control.GetSelectedEntity());
            }
        }

        [Fact]
        public void AFailedRevisionLoad_IsReportedBesideTheField()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var file = new FileIteration(conn, new File { Id = 7, Name = "a.ipt", VerNum = 7 });
            using (var form = new Form())
            using (var control = new ClassicRevisionsDropdownControl())
            {
                form.Controls.Add(control);
                form.Show();

                var load = control.LoadRevisions(conn, file, true);
                // A load that failed before LoadRevisions returned is already over; a pending one
                // can only finish when this thread pumps messages, so it is still loading here.
                if (!load.IsCompleted)
                    Assert.Throws<Exception>(() => control.GetSelectedEntity());
                // Pumps messages every 10 ms until the load completes or 20 seconds pass; the
                // assertion after the loop fails if the time ran out.
                var watch = Stopwatch.StartNew();
                while (!load.IsCompleted && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                Assert.True(load.IsCompleted);
                // A failed load leaves a non-empty ErrorMessage and still no selected entity.
                Assert.False(string.IsNullOrEmpty(control.ErrorMessage));
                Assert.Null(control.GetSelectedEntity());
            }
        }

        [Fact]
        public void AFailedVersionLoad_LeavesNoSelectedEntity()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var file = new FileIteration(conn, new File { Id = 7, Name = "a.ipt", VerNum = 7 });
            using (var form = new Form())
            using (var control = new ClassicRevisionsDropdownControl())
            {
                form.Controls.Add(control);
                form.Show();

                // Versions follow the same pattern as revisions: pump messages until the load is
                // done, then check the error text.
                var load = control.LoadVersions(conn, file, true);
                var watch = Stopwatch.StartNew();
                while (!load.IsCompleted && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }

                Assert.True(load.IsCompleted);
                Assert.False(string.IsNullOrEmpty(control.ErrorMessage));
                Assert.Null(control.GetSelectedEntity());
            }
        }
    }
}
