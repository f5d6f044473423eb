/*
 * Checks two things about the copy-design dialog. Starting copy design on a connection without a
 * licence must throw, and it must leave no dialog open or held as the static instance. A newly
 * built dialog must dock its four views as tabs of one panel on its right, and it must clear its
 * static instance when closed. The static constructor gives the forms library a fresh temporary
 * application folder before either test runs. The first test stands up an in-process vault server
 * behind an anonymous web-service manager, while the second builds the dialog with no settings at
 * all.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.Connectivity.WebServices.Server;
using Autodesk.Connectivity.WebServicesTools;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using DevExpress.XtraBars.Docking;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design dialog: its start stays behind the licence, and it docks its four views.</summary>
    public class CopyDesignDialogTests
    {
        /// <summary>
        /// Runs once, on the class's first use, so both tests share the one temporary folder even
        /// though xUnit creates a new instance of the class for each test.
        /// </summary>
        static CopyDesignDialogTests()
        {
            // The "N" format gives the GUID as 32 hex digits without hyphens, so each run of the
            // test process gets a folder name no earlier run used.
            string folder = Path.Combine(Path.GetTempPath(), "adms-copydesign-tests-" + Guid.NewGuid().ToString("N"));
            FormsLibrary.ApplicationConfiguration.ApplicationFolderPath = new FolderPathAbsolute(folder + Path.DirectorySeparatorChar);
        }

        [Fact]
        public void CopyDesign_WithoutALicence_IsRefusedAndLeavesNoDialog()
        {
            // This is a static property, so it is set before the manager is built and stays set
            // for anything else running later in the same process.
            WebServiceManager.VaultServices = new InProcessVaultServer("TestServer");
            var identities = new ServerIdentities { DataServer = "localhost", FileServer = "localhost" };
            using (var manager = new WebServiceManager(new AnonymousCredentials(identities)))
            {
                var conn = new Connection(manager, "Vault", 1, "designer", "localhost", AuthenticationFlags.Standard);
                // Record.Exception returns the thrown exception, or null if nothing was thrown, so
                // the test can inspect the exception chain instead of failing at the throw.
                Exception refused = Record.Exception(() => Library.CopyDesign(new CopyDesignSettings(conn, null), null, true, true));

                Assert.NotNull(refused);
                Exception inner = refused;
                // Steps inward until a message mentions "licence" or there is no inner exception
                // left, so a refusal wrapped in one or more outer exceptions is still found; if
                // none matches, the loop stops at the innermost exception and the next assert
                // fails there.
                while (inner.InnerException != null && !inner.Message.Contains("licence"))
                {
                    inner = inner.InnerException;
                }
                Assert.Contains("No licence", inner.Message);
                // The static instance and the open-forms list are both checked, so neither a
                // dialog that is registered but never shown nor a visible one may survive the
                // refusal.
                Assert.Null(CopyDesignDialog.Instance);
                Assert.Empty(Application.OpenForms.OfType<CopyDesignDialog>());
            }
        }

        [Fact]
        public void NewDialog_DocksItsFourViewsInOneTabbedPanelAndClosesItsInstance()
        {
            var dialog = new CopyDesignDialog(null, null, false);
            try
            {
                Assert.Same(dialog, CopyDesignDialog.Instance);
                // Single throws unless exactly one dock panel sits directly in the dialog's
                // controls.
                DockPanel container = dialog.Controls.OfType<DockPanel>().Single();
                Assert.Equal(DockingStyle.Right, container.Dock);
                Assert.True(container.Tabbed);
                DockPanel[] panels = container.ChildPanels.ToArray();
                // The tags must come in exactly this order, which is the order of the tabs.
                Assert.Equal(new[] { "WhereUsedPanel", "ActionsPanel", "NamingPanel", "FolderPanel" }, panels.Select(p => (string)p.Tag).ToArray());
                Assert.Equal("FolderPanel", container.ActiveChild.Tag);
                // Each tab panel must hold exactly one control container, and the first control in
                // it is the view whose type is compared.
                Type[] views = panels.Select(p => p.Controls.OfType<ControlContainer>().Single().Controls[0].GetType()).ToArray();
                Assert.Equal(new[] { typeof(CopyDesignWhereUsedControl), typeof(CopyDesignActionsControl), typeof(CopyDesignNamingControl), typeof(CopyDesignFolderViewControl) }, views);

                // Showing the dialog first creates its window handle, so Close goes through the
                // form's closing events rather than only disposing the form.
                dialog.Show();
                dialog.Close();
                Assert.Null(CopyDesignDialog.Instance);
            }
            finally
            {
                // Runs even when an assert fails before Close; disposing a form that Close has
                // already disposed is allowed.
                dialog.Dispose();
            }
        }
    }
}
