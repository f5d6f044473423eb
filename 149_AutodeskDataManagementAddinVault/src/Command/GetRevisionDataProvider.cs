/*
 * Wraps each given file in a DownloadSpec that names only the file, keeping the input order and
 * count, with no version or action chosen and no data controller set.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class GetRevisionDataProvider : DownloadDataProvider
    {
        public GetRevisionDataProvider(IList<IFile> files)
        {
            Files = new List<DownloadSpec>();
            foreach (IFile file in files)
            {
                Files.Add(new DownloadSpec
                {
                    File = file
                });
            }
        }
    }
}
