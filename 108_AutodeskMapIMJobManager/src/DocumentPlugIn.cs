/*
 * Wires the job manager into a document. On Load it checks the job configuration in the desktop
 * client and registers the TBJOBMANAGER command under the document's name. For job-enabled Oracle
 * connections within a version range it also shows a warning. Unload unregisters the same command
 * and document pair. The command checks privileges, then shows and raises the job manager form; if
 * the connection is not job-enabled it writes a message through the command adapter instead.
 * IsPlugInAvailable depends on SupportsJobs, while the command separately tests IsJobEnabled.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.JobManager.Desktop;
using Autodesk.Map.IM.JobManager.Properties;

namespace Autodesk.Map.IM.JobManager
{
    public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        public DocumentPlugIn()
        {
            Load += new EventHandler(this.DocumentPlugIn_Load);
            Unload += new EventHandler(this.DocumentPlugIn_Unload);
        }

        private void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            bool jobSettingOk;
            // The configuration check runs only while the desktop client is the running product, so inside this
            // branch the CAD host branch below is not reached.
            if (ProductInfo.CurrentlyRunning == Product.Client && !this.Document.Connection.CheckJobConfiguration(out jobSettingOk))
            {
                if (ProductInfo.CurrentlyRunning != Product.AutoCAD)
                {
                    MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.InvalidJobConfiguration, this.Document.Name), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    Application.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.InvalidJobConfiguration, this.Document.Name), ProductInfo.CurrentProductName);
                }
            }

            // A missing registry throws, which aborts Load after any configuration message has
            // been shown and before the command is registered.
            var registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (registry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }
            // The key is the command name plus Document.Name, and DocumentPlugIn_Unload must pass
            // the same pair.
            registry.Register("TBJOBMANAGER", Document.Name,
                               TBJOBMANAGER_DoCommand);

            if(Document.Connection.IsJobEnabled)
            {
                string message = null;
                // Only Oracle is examined; any other database type leaves message null, so no
                // warning is shown.
                switch(Document.Connection.Identifier.DatabaseType)
                {
                    case "Oracle":
                        IDatabaseVersion databaseVersion = Factory.GetInstance(Document.Connection).CreateDatabaseInfo(Document.Connection).GetDatabaseVersion();

                        if((databaseVersion.CompareVersionTo(new int[] { 11 }) >= 0)
                            && (databaseVersion.CompareVersionTo(new int[] { 11, 1, 0, 7 }) < 0))
                        {
                            System.Text.StringBuilder versionStringBuilder = new System.Text.StringBuilder();

                            int[] versionNumbers = databaseVersion.VersionNumbers;
                            // Uses at most four components, each followed by a dot. For example
                            // {11, 1, 0, 6, 2} yields "11.1.0.6." before the trailing dot is
                            // trimmed.
                            for(int i = 0; (i < 4) &&(i < versionNumbers.Length); ++i)
                            {
                                versionStringBuilder.Append(versionNumbers[i]);
                                versionStringBuilder.Append('.');
                            }

                            --versionStringBuilder.Length;  // Trailing '.' is dropped

                            message = string.Format(Resources.WarningOracle_11_1_Jobs, versionStringBuilder);
                        }
                        break;
                }

                if(!string.IsNullOrEmpty(message))
                {
                    Application.ShowErrorMessage(null, null, message);
                }
            }
        }
        
        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            var registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (registry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }
            // Unregisters under the same command name and document name used in
            // DocumentPlugIn_Load.
            registry.Unregister("TBJOBMANAGER", Document.Name);
        }

        private void TBJOBMANAGER_DoCommand(params object[] args)
        {
            // The adapter is required even though only the branch for non-job-enabled connections
            // uses it, so a missing adapter throws in either case.
            var commandAdapter = Document.ApplicationObject.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
            if (commandAdapter == null)
            {
                throw new InvalidOperationException("No CommandAdapter service found");
            }

            if (Document.Connection.IsJobEnabled)
            {
                string errorMessage;
                // Privileges are checked on every command run; if they are insufficient, the form
                // is not opened.
                if (!Document.Connection.Jobs.HasSufficientPrivilegesToBeExecuted(out errorMessage))
                {
                    MessageBox.Show(
                        String.Format(Resources.JobManagerCouldNotStart, errorMessage), 
                        Resources.jobManager, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Warning);
                    return;
                }

                // After Show, a minimized window is restored to Normal and brought to the front,
                // so repeating the command makes an open form visible again.
                FormJobManager formJobManager = FormJobManager.Instance(this.Document);
                formJobManager.Show();
                if (formJobManager.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                    formJobManager.WindowState = System.Windows.Forms.FormWindowState.Normal;
                formJobManager.BringToFront();
            }
            else
            {
                commandAdapter.WriteMessage(Resources.errDocumentNotJobEnabled);
            }
        }

        /// <summary>
        /// A document whose connection supports jobs gets the plug-in even if jobs are not enabled,
        /// and the command then reports that case.
        /// </summary>
        public override bool IsPlugInAvailable
        {
            get
            {
                return Document.Connection.SupportsJobs;
            }
        }
    }
}
