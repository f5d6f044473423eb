/*
 * Drives a wizard page that lists the industry model documents and their modules found through the
 * system connection, preselects those that are not up to date, and lets the user choose which to
 * process. InitUI loads the list once, through a status form that runs GetSystemDocuments with the
 * page's data object as its parameter, and stores the result on the shared
 * ServerAdministratorDataObject. The check box handlers flip Selected on plain document entries,
 * and each selection change ends in EnableDisableNextLinks. The wait cursor set by the constructor
 * is cleared at the end of InitUI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.IndustryModelSetup.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.ImageResources.Desktop;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
    /// <summary>
    /// Interaction logic for SelectIndustryModelsPage.xaml
    /// </summary>
    public partial class SelectIndustryModelsPage : BasePage
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectIndustryModelsPage()
        {
            // Set cursor to wait during loading
            // needed, otherwise wrong cursor is shown for parent window
            Mouse.OverrideCursor = Cursors.Wait;

            InitializeComponent();
        }

        /// <summary>
        /// Gets the DataObject
        /// </summary>
        /// <value>
        /// The DataObject.
        /// </value>
        public ServerAdministratorDataObject DataObject
        {
            // Casts the page's DataContext; a null DataContext gives null, and a DataContext of
            // any other type throws InvalidCastException.
            get { return (ServerAdministratorDataObject)DataContext; }
        }

        private void SelectAllCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if ((DataObject != null) && (DataObject.SystemDocuments != null))
            {
                foreach (DocumentInfo documentInfo in DataObject.SystemDocuments)
                {
                    // The exact type comparison, unlike an "is" test, skips entries of derived
                    // types such as the ModuleInfo rows added to the same collection, and
                    // up-to-date documents are never touched.
                    if (documentInfo.GetType().Equals(typeof(DocumentInfo)) &&
                        (documentInfo.IsUpToDate == false))
                    {
                        documentInfo.Selected = true;
                    }
                }
                EnableDisableNextLinks();
            }
        }

        private void SelectAllCheckBox_UnChecked(object sender, RoutedEventArgs e)
        {
            // Clears the grid's current row before the documents are deselected.
            DataGrid.SelectedItem = null;
            if ((DataObject != null) && (DataObject.SystemDocuments != null))
            {
                foreach (DocumentInfo documentInfo in DataObject.SystemDocuments)
                {
                    if (documentInfo.GetType().Equals(typeof(DocumentInfo)) &&
                        (documentInfo.IsUpToDate == false))
                    {
                        documentInfo.Selected = false;
                    }
                }
            }
            // Runs even when no documents are loaded, unlike the checked handler where the call
            // sits inside the null check.
            EnableDisableNextLinks();
        }

        private void CheckBoxCheckedChanged(object sender, RoutedEventArgs e)
        {
            // Recomputes the Next link state after a single check box changes.
            EnableDisableNextLinks();
        }

        /// <summary>
        /// InitUI. Note: Override this method to implement your own pages functionality.
        /// </summary>
        public override void InitUI()
        {
            SelectAllCheckBox.IsEnabled = false;
            // The list is loaded only when the data object has none yet, so returning to this page
            // reuses the cached collection instead of querying again.
            if (DataObject.SystemDocuments == null)
            {
                try
                {
                    Controller.DisableUiBeforeBackgroundThread();
                    GetSystemDocuments(true);
                }
                finally
                {
                    // Runs in finally so the wizard UI is re-enabled even if loading throws.
                    Controller.EnableUiAfterBackgroundThread();
                }
            }

            bool wasItemsSelected = false;
            foreach (DocumentInfo documentInfo in DataObject.SystemDocuments)
            {
                if (documentInfo.GetType().Equals(typeof(DocumentInfo)))
                {
                    if (documentInfo.IsUpToDate == false)
                    {
                        documentInfo.Selected = true;
                        wasItemsSelected = true;
                    }

                    // An outdated module selects its parent document even when the document itself
                    // is up to date; a current document with one outdated module is therefore
                    // still preselected.
                    foreach (ModuleInfo moduleInfo in documentInfo.Modules)
                    {
                        if (moduleInfo.IsUpToDate == false)
                        {
                            documentInfo.Selected = true;
                            wasItemsSelected = true;
                        }
                    }
                }
            }

            // The select-all box is enabled and checked only when preselection found something to
            // update.
            if (wasItemsSelected)
            {
                SelectAllCheckBox.IsEnabled = true;
                SelectAllCheckBox.IsChecked = true;
            }
            else
            {
                SelectAllCheckBox.IsEnabled = false;

                // No Industry Model is shown or can be updated.
                // Change the cancel button to resemble a close button instead...
                Button cancelButton = Controller.GetButton("CancelButton");
                // GetButton may return null, in which case the relabelling and focus are skipped.
                if (cancelButton != null)
                {
                    cancelButton.Content = Properties.Resources.ButtonClose;
                    cancelButton.Focus();
                }

                // Falls back to a resource text when no system connection is known, so the message
                // below always has a user name to format.
                string topobaseUsername = (DataObject.SystemConnectionIdentifier!=null)
                                          ? DataObject.SystemConnectionIdentifier.ShortConnectionString
                                          : Properties.Resources.TopobaseUserUnknown;

                SemanticalErrorsAndWarningsImage = WPFIcons.Information32;

                // No industry model is shown?
                if ((DataObject.SystemDocuments == null) ||
                    (DataObject.SystemDocuments.Count == 0))
                {
                    // An empty or missing list means no industry model exists at all, which gets a
                    // different header and message than a list whose entries are all current.
                    ValidationHeader = Properties.Resources.ValidationHeaderTitleNoIndustryModelFound;

                    SemanticalErrorsAndWarnings = new List<string>
                {
                    string.Format(Properties.Resources.InformationMap3DSystemUserContainsNoIndustryModel, topobaseUsername, ProductInfo.AdminProductName, ProductInfo.ServerAdminProductName)
                };
                }
                else
                {
                    ValidationHeader = Properties.Resources.ValidationHeaderTitleNoIndustryModelToUpdate;

                    SemanticalErrorsAndWarnings = new List<string>
                {
                    string.Format(Properties.Resources.InformationMap3DSystemUserContainsNoIndustryModelToUpdate, topobaseUsername, ProductInfo.ServerAdminProductName)
                };
                }
            }

            // reset cursor
            Mouse.OverrideCursor = null;

            // Called last, after preselection, so the Next link reflects the selections just made.
            EnableDisableNextLinks();
        }

        private void EnableDisableNextLinks()
        {
            bool isAtLeastOneItemSelected = false;
            // Scans the whole flat list, document and module entries alike, and stops at the first
            // selected one.
            foreach (DocumentInfo documentInfo in DataObject.SystemDocuments)
            {
                if (documentInfo.Selected)
                {
                    isAtLeastOneItemSelected = true;
                    break;
                }
            }

            if (isAtLeastOneItemSelected)
            {
                Controller.EnableNextLink();
            }
            else
            {
                Controller.DisableFollowingNavigationLinks();
            }
        }

        /// <summary>
        /// Job body for the background form; parameters[0] must be the
        /// ServerAdministratorDataObject, otherwise it throws InvalidOperationException.
        /// </summary>
        private void GetSystemDocuments([CanBeNull] IStatusDisplay status, [CanBeNull] object[] parameters)
        {
            if (status == null)
            {
                // A dummy display lets the progress updates below run unconditionally when no
                // status display is supplied.
                status = new DummyStatusDisplay();
            }

            ObservableCollection<DocumentInfo> systemDocuments = new ObservableCollection<DocumentInfo>();
            ServerAdministratorDataObject adminDataObject = parameters[0] as ServerAdministratorDataObject;
            if (adminDataObject == null)
            {
                throw new InvalidOperationException("parameter[0] has not been correctly set");
            }

            // get system connection from admins login
            ConnectionIdentifier connectionIdentifier = adminDataObject.SystemConnectionIdentifier;

            // The system connection is opened and closed here, while the admin connection is taken
            // as is from the data object and is neither opened nor closed by this method.
            SysConnection connection = new SysConnection(connectionIdentifier);
            // use admin connection for the modules
            Connection adminConnection = adminDataObject.AdminConnection;
            try
            {
                connection.Open();
                Documents sysDocuments = new Documents(connection);
                // Loads all documents; the count then becomes the progress maximum, one step per
                // document.
                sysDocuments.Load(null);

                status.Maximum = sysDocuments.Count;
                status.Value = 0;

                foreach (Document sysDocument in sysDocuments)
                {
                    status.Status = string.Format(Properties.Resources.ProcessingDocument0, sysDocument.Name);
                    DocumentInfo searchDevelopmentDocumentInfo;
                    // When CreateDocumentInfo returns false the document is left out of the list,
                    // but progress still advances for it.
                    if (DocumentInfo.CreateDocumentInfo(sysDocument, adminConnection, connection, out searchDevelopmentDocumentInfo))
                    {
                        systemDocuments.Add(searchDevelopmentDocumentInfo);
                        // Modules are appended right after their document, giving a flat order
                        // such as document A, A's modules, document B, B's modules.
                        foreach (ModuleInfo moduleInfo in searchDevelopmentDocumentInfo.Modules)
                        {
                            systemDocuments.Add(moduleInfo);
                        }
                    }

                    status.Value++;
                }
                // Leaves the progress bar at its end value once the loop is done.
                status.Value = status.Maximum;
            }
            finally
            {
                // Closing in finally releases the system connection even when loading or creating
                // document entries throws.
                connection.Close();
            }

            // Assigned only after the loop completes, so a failure leaves the data object's
            // previous list unchanged.
            adminDataObject.SystemDocuments = systemDocuments;
        }

        private void GetSystemDocuments(bool inBackground)
        {
            if (!inBackground)
            {
                GetSystemDocuments(null, null);
            }

            // Wraps the parameterised overload as the job that the status form runs.
            Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object> backgroundJob = new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<object>(GetSystemDocuments);

            StatusForm<object> backgroundTaskForm = new StatusForm<object>(backgroundJob)
            {
                Text = string.Format(Properties.Resources.GettingTopobaseDocuments, DataObject.SystemConnectionIdentifier.SafeConnectionString)
            };
            // Supplies the data object that the job reads back as parameters[0].
            backgroundTaskForm.SetParameters(new object[] { DataObject });
            backgroundTaskForm.Type = ProgressBarType.ContinuousProgressBar;
            // Runs the job on the GUI thread, which is where the resulting collection is then
            // assigned to the data object.
            backgroundTaskForm.DoJobInGuiThread = true;

            backgroundTaskForm.ShowAndStartJobInGuiThread();
        }
    }
}
