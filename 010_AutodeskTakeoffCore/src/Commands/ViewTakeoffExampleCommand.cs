/*
 * Lets the user pick a takeoff file, starting in the samples folder, and opens it through
 * OpenCommand. The dialog starts in a Samples folder under the application's startup path, which
 * is created if missing. A chosen file whose extension appears in the dialog's filter text is
 * opened; any other file gets a not-supported message captioned with the product name.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class ViewTakeoffExampleCommand : ACommand
    {
        public ViewTakeoffExampleCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
            Enabled = true;
        }

        public override void DoExecute()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            string defaultDetailPath = GetDefaultTakeoffExamplePath();
            dialog.InitialDirectory = defaultDetailPath;

            dialog.Title = Resources.Commands.STR_OPENPROJECT_TITLE;
            dialog.Filter = Resources.Commands.STR_OPENPROJECT_FILTER;
            dialog.FileName = String.Empty;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Both strings are uppercased with the current culture, so case is ignored; the
                // test is a plain substring search over the whole filter text, so an extension
                // matching any part of it passes.
                string filter = dialog.Filter.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
                string extension = Path.GetExtension(dialog.FileName).ToUpper(System.Globalization.CultureInfo.CurrentCulture);

                if (filter.Contains(extension))
                {
                    OpenCommand openCmd = new OpenCommand(TakeoffInstance)
                    {
                        FileName = dialog.FileName
                    };
                    openCmd.Execute();
                }
                else
                {
                    string strMessage = Resources.Commands.STR_NOT_SUPPORTED_FILE;
                    MessageBox.Show(strMessage, TakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
            }
            // The dialog is disposed after either outcome, including when the user cancels.
            dialog.Dispose();
        }

        private String GetDefaultTakeoffExamplePath()
        {
            string defaultDetailPath = Application.StartupPath;
            // The folder is created on demand, so the dialog always has an existing directory to
            // start in.
            defaultDetailPath += "\\Samples";

            if (!Directory.Exists(defaultDetailPath))
            {
                Directory.CreateDirectory(defaultDetailPath);
            }

            return defaultDetailPath;
        }
    }
}
