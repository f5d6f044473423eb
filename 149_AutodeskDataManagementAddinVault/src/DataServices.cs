/*
 * Static helpers here open Vault dialogs and hand the user's choices back through out parameters,
 * returning the dialog's bool result. Folder browsing passes a navigation model built from the
 * data controller to UIServices.BrowseFolder. The advanced check-in, check-out, update-properties
 * and undo-check-out helpers share one sequence. Each wraps the single association graph in a list
 * and builds an items source from it, the data controller and the requested files. It then pairs
 * that source with an options object, either the caller's default or a new one, in a view model
 * and shows a dependency tree dialog. Only when that dialog returns true is the options object
 * written to the out parameter.
 */
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.UI;
using Autodesk.DataManagement.Addin.UI.Currency;
using Autodesk.DataManagement.Addin.Vault.Model;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.Vault
{
    public static class DataServices
    {
        /// <summary>
        /// Presents a dialog for selecting a Vault folder.
        /// </summary>
        /// <param name="dc">Data controller instance.</param>
        /// <param name="selectedVaultPath">Vault folder path.</param>
        public static bool GetVaultFolderPath(
            DataController dc,
            out string selectedVaultPath)
        {
            // The navigation model's second argument is null; whatever BrowseFolder writes to the
            // out path and its bool result go straight back to the caller.
            return UIServices.BrowseFolder(
                new VaultFolderNavigationModel(dc, null),
                out selectedVaultPath);
        }

        /// <summary>
        /// Present UI for choosing CheckIn options.
        /// </summary>
        public static bool GetCheckInOptions(
            out CheckInOptions options,
            DataController dataController,
            CheckInOptions defaultOption = null,
            string checkOutComment = null,
            bool isVisualizationEnabled = true,
            bool isJobServerEnabled = false,
            bool useAdvancedOptions = false,
            IFileAssociationGraph fileGraphSource = null,
            IList<IFile> requestedFiles = null
            )
        {
            // Only this branch uses dataController, fileGraphSource and requestedFiles; the simple
            // dialog below never receives them.
            if (useAdvancedOptions)
            {
                // As an out parameter it must be set before returning; it stays null if the dialog
                // is cancelled.
                options = null;

                // fileGraphSource becomes the only graph in the list, even when left at its null
                // default.
                var itemsSource = new CheckInItemsSource(
                    new List<IFileAssociationGraph>() {
                        fileGraphSource
                    },
                    dataController,
                    requestedFiles
                    );
                // Build runs before the view model is created so the dialog is shown with the
                // items already prepared.
                itemsSource.Build();


                var checkInOption = defaultOption ?? new CheckInOptions();

                // The third argument is true only when no default was passed, which is exactly the
                // case where a fresh options object was just created.
                var viewModel = new UI.ViewModel.AdvancedCheckInViewModel(itemsSource, checkInOption, (defaultOption == null))
                {
                    Comment = checkOutComment,
                    IsVisualizationEnabled = isVisualizationEnabled,
                    IsJobServerEnabled = isJobServerEnabled,
                };
                var result = UIServices.ShowDependencyTreeDialog(viewModel);
                if (result)
                {
                    // The object handed to the view model is returned, so the caller gets whatever
                    // values it holds after the dialog closes.
                    options = checkInOption;
                }

                return result;
            }
            else
            {
                // The simple dialog gets null as its second argument and false for the last three,
                // so isJobServerEnabled is not forwarded on this path.
                return UIServices.ShowCheckinDialog(
                    out options,
                    null,
                    defaultOption,
                    checkOutComment,
                    isVisualizationEnabled,
                    false,
                    false,
                    false
                    );
            }
            
        }

        /// <summary>
        /// Same build, view model and dialog sequence as advanced check-in, using the check-out
        /// items source.
        /// </summary>
        public static bool GetCheckOutOptions(
            DataController dataController,
            IFileAssociationGraph childrenGraph,
            IList<IFile> requestedFiles,
            out CheckOutOptions options,
            CheckOutOptions defaultOption = null)
        {
            options = null;

            var itemsSource = new CheckOutItemsSource(
                new List<IFileAssociationGraph>() { childrenGraph},
                dataController,
                requestedFiles
                );
            itemsSource.Build();
            
            var checkOutOption = defaultOption ?? new CheckOutOptions();

            var viewModel = new UI.ViewModel.CheckOutViewModel(itemsSource,
                checkOutOption,
                (defaultOption == null)
                );

            var result = UIServices.ShowDependencyTreeDialog(viewModel);

            // On false the out value stays null, even when a defaultOption was supplied.
            if (result)
                options = checkOutOption;

            return result;
        }

        /// <summary>
        /// Differs from GetCheckOutOptions only in the items source class; the options type and
        /// CheckOutViewModel are the same.
        /// </summary>
        public static bool GetUpdatePropertiesOptions(
            DataController dataController,
            IFileAssociationGraph childrenGraph,
            IList<IFile> requestedFiles,
            out CheckOutOptions options,
            CheckOutOptions defaultOption = null)
        {
            options = null;

            var itemsSource = new UpdatePropertiesItemsSource(
                new List<IFileAssociationGraph>() { childrenGraph },
                dataController,
                requestedFiles
                );
            itemsSource.Build();

            var checkOutOption = defaultOption ?? new CheckOutOptions();

            var viewModel = new UI.ViewModel.CheckOutViewModel(itemsSource,
                checkOutOption,
                (defaultOption == null)
                );

            var result = UIServices.ShowDependencyTreeDialog(viewModel);

            if (result)
                options = checkOutOption;

            return result;
        }

        /// <summary>
        /// Same sequence again with undo-check-out items source, options and view model.
        /// </summary>
        public static bool GetUndoCheckOutOptions(
            DataController dataController,
            IFileAssociationGraph childrenGraph,
            IList<IFile> requestedFiles,
            out UndoCheckOutOptions options,
            UndoCheckOutOptions defaultOption = null)
        {
            options = null;

            var itemsSource = new UndoCheckOutItemsSource(
                new List<IFileAssociationGraph>() { childrenGraph },
                dataController,
                requestedFiles
                );
            itemsSource.Build();

            var undoCheckOutOptions = defaultOption ?? new UndoCheckOutOptions();
            var viewModel = new UI.ViewModel.UndoCheckOutViewModel(itemsSource,
                undoCheckOutOptions,
                (defaultOption == null)
                );

            var result = UIServices.ShowDependencyTreeDialog(viewModel);

            if (result)
            {
                options = undoCheckOutOptions;
            }

            return result;
        }
    }
}
