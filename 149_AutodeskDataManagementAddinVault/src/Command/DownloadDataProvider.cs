/*
 * Carries the inputs of a download workflow: a configuration, the options and one spec per file.
 * The workflow's questions about overwriting unsaved or older files and updating properties go
 * through GetPromptAnswer, using prompt keys borrowed from the open and check-out providers and
 * the file name as the only argument. Only Options is saved and restored, as an XML string.
 */
using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class DownloadDataProvider : VaultDataProvider, IDownloadProvider
    {
        #region Implementation of IDownloadProvider

        public DownloadConfiguration Configuration { get; set; }
        public DownloadOptions Options { get; set; }
        public IList<DownloadSpec> Files { get; set; }

        public bool CanOverwriteUnsaved(IFile file)
        {
            return GetPromptAnswer(OpenDataProvider.ReloadWithUnsavedEditsPrompt, new string[]{file.Name});
        }

        public bool CanOverwriteOlder(IFile file)
        {
            return GetPromptAnswer(OpenDataProvider.GetOlderVersionPrompt, new string[] { file.Name });
        }

        public bool CanUpdateProperties(IFile file)
        {
            return GetPromptAnswer(CheckOutDataProvider.PromptUpdateProperties, new string[] { file.Name });
        }

        #endregion

        #region Implementation of IDataProvider

        /// <summary>
        /// Only Options is written out; Configuration and Files are not part of the saved data.
        /// </summary>
        public string Serialize()
        {
            return Autodesk.DataManagement.Addin.Framework.Utilities.StringXmlSerializer.Serialize(Options);
        }

        public void Deserialize(string data)
        {
            // Options already set in code are kept, so the data is applied only when nothing was
            // set before.
            if (Options == null)
                Options = Autodesk.DataManagement.Addin.Framework.Utilities.StringXmlSerializer.Deserialize(typeof(DownloadOptions), data) as DownloadOptions;
        }

        #endregion
    }
}
