/*
 * Reuses the check-out data provider for an update-properties run, so every file is reported as
 * updatable. Options come from the update-properties service instead of the check-out one. They
 * are fetched once, cached, and then converted into CheckOutOptions for the workflow.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using DialogResult = System.Windows.Forms.DialogResult;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.Cache;
using Autodesk.DataManagement.Addin.Framework.Tracer;
using Autodesk.DataManagement.Addin.Workflow;
using Autodesk.DataManagement.Addin.Framework.Core;
using Autodesk.DataManagement.Addin.Framework.Currency;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
    public class UpdatePropertiesDataProvider : CheckOutDataProvider
    {
        public override bool CanUpdateProperties(IFile file)
        {
            return true;
        }

        public override CheckOutOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
        {
            // The service is asked only while the cache is empty, and later calls reuse its
            // result. When the service returns false, the caller gets null instead of options.
            if (_options == null)
            {
                if (DataServices.GetUpdatePropertiesOptions(DataController, childrenGraph, requestedFiles, out _options, _defaultOptions) == false)
                    return null;
            }
            HashSet<IFile> selectedIds = null;
            // A null selection leaves SelectedFiles null. Otherwise the ids go into a set, so
            // duplicate ids collapse to a single entry.
            if (_options.SelectedIds != null)
            {
                selectedIds = new HashSet<IFile>();
                foreach (var id in _options.SelectedIds)
                {
                    selectedIds.Add(id as IFile);
                }
            }

            CheckOutOptions checkOutOptions = new CheckOutOptions
            {
                Comment = _options.Comment,
                SelectedFiles = selectedIds,
                GetLatestVersion = _options.GetLatestVersion,
            };

            return checkOutOptions;
        }
    }
}
