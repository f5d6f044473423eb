namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI.Pages {
    #region Using Directives

    using System.Collections.Generic;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using System.ComponentModel;
    using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
    using Autodesk.Infrastructure.SpatialReferenceMgd;
    using System.Diagnostics;
    using Autodesk.Map.IM.CoordinateSystem.Factory;
    using Autodesk.Map.IM.ExceptionDialog;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
    using Autodesk.Map.IM.Tools.Extensions;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;
    using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI;
    using Gis.UI.CoordinateSystem.Controls;
    using System.IO;
    using System.Globalization;
    #endregion

    /// <summary>
    /// Select files page
    /// </summary>
    public partial class SelectFilesPage : BasePage {
        #region Constructors and Destructors



        /// <summary>
        /// Instantiates a new <see cref="SelectFilesPage"/> class.
        /// </summary>
        public SelectFilesPage() {
            this.InitializeComponent();
        }



        #endregion

        #region Public Methods

        /// <summary>
        /// Method that will be called to initialize the UI
        /// </summary>
        public override void InitUI() {
            // Handlers are attached here rather than in the constructor, so they only run once the
            // page is shown and the DataContext holding the ImportDataObject is set.
            this.lbxSelectedFiles.SelectionChanged += this.lbxSelectedFiles_SelectionChanged;
            this.tbxDefinitionFile.TextChanged += this.tbxDefinitionFile_TextChanged;

            // With no importer the list and the definition box stay empty; SetButtonState below
            // then disables Add, Remove and View.
            if (this.ImportDataObject.Importer != null) {
                this.FillFileListBox();
                this.LoadSettings();
            }

            this.SetButtonState();

            // This page only selects input, so the wizard must not allow finishing from here.
            this.Controller.HideButton("FinishButton");
        }



        /// <summary>
        /// Method that gets called to allow the user interface to tidy up
        /// </summary>
        public override void CleanUpUI() {
            // Saving runs on every page exit, so the text in the definition box is written to the
            // settings even if it names no valid file.
            this.SaveSettings();

            base.CleanUpUI();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The on validate semantical errors and warnings handler
        /// </summary>
        /// <param name="validationErrors">The validation errors.</param>
        /// <param name="validationWarnings">The validation warnings.</param>
        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings) {
            // These checks dereference Importer without a null check, so validation assumes an
            // importer exists by this point.
            if (!this.ImportDataObject.Importer.CoordinateFileSelected) {
                validationErrors.Add(Properties.Resources.NoCoordinateFileSelected);
            }

            if (!this.ImportDataObject.Importer.DefinitionFileSelected) {
                validationErrors.Add(Properties.Resources.NoDefinitionFileSelected);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the import data object
        /// </summary>
        public ImportDataObject ImportDataObject {
            get { 
                return (ImportDataObject)this.DataContext;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the settings.
        /// </summary>
        private void LoadSettings() {
            // A definition file already set on the importer wins over the saved name, so going
            // back to this page keeps the current choice.
            if(this.ImportDataObject.Importer.DefinitionFile != null) {
                this.tbxDefinitionFile.Text = this.ImportDataObject.Importer.DefinitionFile.FullName;
            }
            else if (!string.IsNullOrEmpty(this.ImportDataObject.Settings.DefinitionFileName)) {
                this.tbxDefinitionFile.Text = this.ImportDataObject.Settings.DefinitionFileName;
                string errorMessage;
                // The error message is ignored here; an invalid saved name leaves the text in the
                // box and the result of ToFileInfo on the importer.
                this.ImportDataObject.Importer.DefinitionFile = this.tbxDefinitionFile.Text.ToFileInfo(false, false, out errorMessage);
            }
        }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        private void SaveSettings() {
            // The raw box text is stored, including an empty string when the user cleared it.
            this.ImportDataObject.Settings.DefinitionFileName = this.tbxDefinitionFile.Text;
            this.ImportDataObject.UpdateSettings();

            this.ImportDataObject.Settings.Save(Settings.DefaultDependency);
        }

        /// <summary>
        /// Fills the file list box with the files that were found in the import path.
        /// </summary>
        private void FillFileListBox() {
            Importer importer = this.ImportDataObject.Importer;
            if (importer == null) {
                return;
            }

            // The list is rebuilt from importer.Files each time, so importer.Files stays the only
            // source of truth and the selection is lost.
            this.lbxSelectedFiles.Items.Clear();

            foreach (FileInfo item in importer.Files) {
                this.lbxSelectedFiles.Items.Add(item);
            }
        }

        /// <summary>
        /// Sets the buttons state.
        /// </summary>
        private void SetButtonState() {
            Importer importer = this.ImportDataObject.Importer;

            if (importer == null) {
                this.btnAdd.IsEnabled = this.btnRemove.IsEnabled = this.btnView.IsEnabled = false;
            } else {
                this.btnAdd.IsEnabled = true;
                // Remove and View act on the selection, so both need at least one selected item.
                this.btnRemove.IsEnabled = this.btnView.IsEnabled = this.lbxSelectedFiles.SelectedItem != null;
            }
        }
        #endregion

        #region Private Event Handling

        /// <summary>
        /// Event handler for the click event of the btnManageDef control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnManageDef_Click(object sender, RoutedEventArgs e) {
            try {
                string errorMessage;
                // The returned FileInfo is discarded; this call only validates the path text
                // before the manager opens.
                this.tbxDefinitionFile.Text.ToFileInfo(false, false, out errorMessage);

                if (!string.IsNullOrEmpty(errorMessage)) {
                    TaskDialog.Show(Properties.Resources.ErrMessageInvalidDefinitionFile,
                                    Properties.Resources.Title,
                                    TaskDialogButtons.OK,
                                    TaskDialogIcons.Error,
                                    errorMessage,
                                    false);
                    return;
                }

                // Try to find a file in the import path
                string firstImportFile = null;

                Importer importer = this.ImportDataObject.Importer;
                // The first import file is handed to the format manager, presumably as sample
                // data; it stays null when no files are listed.
                if (importer != null && importer.Files.Count > 0) {
                    firstImportFile = importer.Files[0].FullName;
                }

                FormatDefinition formatDefinition = null;
                if (!string.IsNullOrEmpty(this.tbxDefinitionFile.Text)) {
                    try {
                        formatDefinition = FormatDefinition.Load(this.tbxDefinitionFile.Text);
                    } catch (FormatDefinitionException) {
                        // Handled below
                    }

                    // A definition that fails to load still opens the manager, seeded with the
                    // typed path so saving can overwrite that file.
                    if (formatDefinition == null) {
                        TaskDialog.Show(Properties.Resources.ParsingSelectedDefinitionFileFailed,
                                    Properties.Resources.Title,
                                    TaskDialogButtons.OK,
                                    TaskDialogIcons.Information,
                                    null,
                                    false);
                        formatDefinition = new FormatDefinition { Path = this.tbxDefinitionFile.Text };
                    }
                } else {
                    // An empty box opens the manager with a blank definition and no path.
                    formatDefinition = new FormatDefinition();
                }
                // Bring up the format manager
                using (FormatManager formatManager = new FormatManager(this.ImportDataObject.Document, formatDefinition, firstImportFile)) {
                    formatManager.ShowDialog();
                    // Setting the text raises TextChanged, which also assigns the importer's
                    // DefinitionFile; the explicit assignment below repeats it with the same path.
                    this.tbxDefinitionFile.Text = formatManager.FormatDefinition.Path;

                    // An empty path after the dialog closes leaves the importer's definition file
                    // as TextChanged set it, cleared to null.
                    if(string.IsNullOrEmpty(formatManager.FormatDefinition.Path)) {
                        return;
                    }
                    this.ImportDataObject.Importer.DefinitionFile = new FileInfo(formatManager.FormatDefinition.Path);
                }
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Event handler for the Click event of the btnSelectDef.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnSelectDef_Click(object sender, RoutedEventArgs e) {
            try {
                Importer importer = this.ImportDataObject.Importer;
                if (importer == null) {
                    return;
                }

                OpenFileDialog openFileDialog = new OpenFileDialog {
                    CheckFileExists = true, 
                    CheckPathExists = true, 
                    ValidateNames = true,
                    Filter = Properties.Resources.FileOpenDialogDefFilter,
                    Title = Properties.Resources.Title
                };

                // ShowDialog returns null or false when cancelled; only a true result changes the
                // definition file.
                bool? result = openFileDialog.ShowDialog();
                if (result.HasValue && result.Value) {
                    FileInfo definitionFile = new FileInfo(openFileDialog.FileName);

                    importer.DefinitionFile = definitionFile;
                    // The importer is updated before the text, and TextChanged then assigns the
                    // same path again.
                    this.tbxDefinitionFile.Text = definitionFile.FullName;
                }

                this.SetButtonState();
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Event handler for the Click event of the btnView.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnView_Click(object sender, RoutedEventArgs e) {
            try {
                System.Collections.IList selectedItems = this.lbxSelectedFiles.SelectedItems;

                // Each selected file is opened in turn; a missing file asks OK to skip it or
                // Cancel to stop viewing the rest.
                foreach (FileInfo fileInfo in selectedItems) {
                    if (!fileInfo.Exists) {
                        TaskDialogResult result = TaskDialog.Show(String.Format(CultureInfo.CurrentCulture,
                                                                                Properties.Resources.FileDoesntExistInImportDialog,
                                                                                fileInfo.FullName),
                                                                  Properties.Resources.Title,
                                                                  TaskDialogButtons.OK | TaskDialogButtons.Cancel,
                                                                  TaskDialogIcons.Error,
                                                                  null,
                                                                  false);

                        if (result != TaskDialogResult.Cancel) {
                            continue;
                        }

                        // User wants to stop!
                        return;
                    }

                    // Try to see if the file is associated with a process
                    try {
                        // This launches the file through its shell association; a Win32Exception
                        // means no association, which falls back to the text editor named in
                        // resources.
                        Process.Start(fileInfo.FullName);
                    } catch (Win32Exception) {
                        // No associated application found
                        try {
                            // Try to open it in the text editor
                            Process.Start(Properties.Resources.TextEditor, fileInfo.FullName);
                        } catch (Win32Exception) {
                            // This is reached only when both the association and the text editor
                            // fail; the loop then continues with the next file.
                            TaskDialog.Show(String.Format(CultureInfo.CurrentCulture,
                                                          Properties.Resources.NoAssociatedApplicationForFileExtension,
                                                          fileInfo.Extension),
                                            Properties.Resources.Title,
                                            TaskDialogButtons.OK,
                                            TaskDialogIcons.Error,
                                            null,
                                            false);
                        }
                    }
                }
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Event handler for the Click event of the btnRemove
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnRemove_Click(object sender, RoutedEventArgs e) {
            try {
                Importer importer = this.ImportDataObject.Importer;
                if (importer == null) {
                    return;
                }

                // SelectedItems is a live view of the list box, but only importer.Files is changed
                // in the loop, so the view stays stable until FillFileListBox runs.
                System.Collections.IList selectedItems = this.lbxSelectedFiles.SelectedItems;

                // We need to decrement the counter, since Remove will actually change the length of the list
                for (int i = selectedItems.Count - 1; i >= 0; i--) {
                    // Removal relies on FileInfo reference equality, which holds because the list
                    // box items are the same instances as in importer.Files.
                    importer.Files.Remove((FileInfo)selectedItems[i]);
                }

                this.FillFileListBox();
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Event handler for the Click event of the btnAdd
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void btnAdd_Click(object sender, RoutedEventArgs e) {
            try {
                Importer importer = this.ImportDataObject.Importer;

                if (importer == null) {
                    return;
                }

                OpenFileDialog openFileDialog = new OpenFileDialog {
                    CheckFileExists = true,
                    CheckPathExists = true,
                    ValidateNames = true,
                    Multiselect = true, 
                    Filter = Properties.Resources.FileOpenDialogTextFilter,
                    Title = Properties.Resources.Title
                };

                bool? result = openFileDialog.ShowDialog();
                if (result.HasValue && result.Value) {
                    // Try to see if there are any duplicative file names, if so, they will no be added.
                    Autodesk.Map.IM.Collections.Generic.HashSet<string> fileNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.CurrentCultureIgnoreCase);

                    foreach (FileInfo fileInfo in importer.Files) {
                        fileNames.Put(fileInfo.FullName);
                    }

                    foreach (string filename in openFileDialog.FileNames) {
                        // Names picked twice in the same dialog are not put into the set, so only
                        // files already in the list are filtered out.
                        if (!fileNames.Contains(filename)) {
                            FileInfo fileInfo = new FileInfo(filename);
                            importer.Files.Add(fileInfo);
                        }
                    }

                    this.FillFileListBox();
                }
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Called when [lbx selected files selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void lbxSelectedFiles_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                this.SetButtonState();
            }catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        /// <summary>
        /// Called when [TextChanged].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.TextChangedEventArgs"/> instance containing the event data.</param>
        private void tbxDefinitionFile_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                // An empty box skips straight to clearing the importer's definition file.
                if(!string.IsNullOrEmpty(this.tbxDefinitionFile.Text)) {
                    try {
                        // The FileInfo constructor throws on invalid paths but never checks that
                        // the file exists; a successful assignment returns early so the clearing
                        // below is skipped.
                        this.ImportDataObject.Importer.DefinitionFile = new FileInfo(this.tbxDefinitionFile.Text);
                        return;
                    }catch (ArgumentException) {
                        
                    } catch(Exception ex) {
                        // These two exceptions mean the text is not a usable path; the user is
                        // told and the definition is cleared. Any other exception goes to the
                        // outer handler.
                        if (ex is PathTooLongException|| ex is NotSupportedException) {
                            TaskDialog.Show(Properties.Resources.ErrMessageInvalidDefinitionFile,
                                    Properties.Resources.Title,
                                    TaskDialogButtons.OK,
                                    TaskDialogIcons.Error,
                                    ex.Message,
                                    false);
                        } else {
                            throw;
                        }
                    }
                }

                // Remove if string is empty or invalid
                this.ImportDataObject.Importer.DefinitionFile = null;  
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }

        #endregion

        private void buttonBrowseCoordinateSystem_Click(object sender, RoutedEventArgs e) {
            try {
                // A null result means the user cancelled the picker, and the current source system
                // is left unchanged.
                var definition = CoordinateSystemLibrary.SelectLibraryEntity<Autodesk.Infrastructure.SpatialReferenceMgd.DefinitionBase>(DefinitionType.Geographic, false, Window.GetWindow(this), null);

                if (definition == null) {
                    return;
                }

                var csFactory = new CoordinateSystemFactory();

                // Create a coordinate system from code
                this.ImportDataObject.Importer.SourceCoordinateSystem = csFactory.CoordinateSystems().CreateFromCode(definition.Id);

                // Enable the transformation
                if (!this.ImportDataObject.Importer.IsCoordinateSystemTransformationEnabled) {
                    this.ImportDataObject.Importer.IsCoordinateSystemTransformationEnabled = true;
                }
            } catch (Exception ex) {
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }
    }
}
