/*
 * Builds download specs from the data controller's view of the given files, choosing for each
 * either its latest version or its consumable version.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class RefreshDataProvider : DownloadDataProvider
    {
        public RefreshDataProvider(DataController controller, IList<IFile> files, bool getLatest = false)
        {
            DataController = controller;
            // Specs follow the status list rather than the input list, so their count and order
            // are those returned by GetFileStatus.
            var statusList = DataController.GetFileStatus(files);
            Files = new List<DownloadSpec>();
            foreach (var status in statusList)
            {
                var file = status.File;
                Files.Add(new DownloadSpec
                {
                    File = file,
                    Version = getLatest ? DataController.GetLatestVersion(file) : DataController.GetConsumableVersion(file)
                });
            }
        }
    }
}
