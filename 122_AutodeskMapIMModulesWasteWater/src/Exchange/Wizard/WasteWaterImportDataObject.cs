using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater;
using Autodesk.Map.IM.Modules.Common;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard
{
    /// <summary>
    /// The data object used during the Import of data into a pipe network.
    /// </summary>
    public class WasteWaterImportDataObject : WizardDataObject
    {
        /// <summary>
        /// The actual document (Asset Database), where the import will execute.
        /// </summary>
        private readonly Document mainDocument;

        /// <summary>
        /// Name of the selected Importer.
        /// </summary>
        private string selectedImporterName;

        /// <summary>
        /// The Importer that is selected by the user.
        /// </summary>
        private IImporter selectedImporter;

        /// <summary>
        /// Import, that is edited
        /// </summary>
        private Import import;

        private ImportController controller;

        /// <summary>
        /// A collection of selected files to import
        /// </summary>
        private readonly ObservableCollection<FileInfo> selectedFiles = new ObservableCollection<FileInfo>();

        /// <summary>
        /// A collection of errors that have occurred during import
        /// </summary>
        private readonly ObservableCollection<string> importErrors = new ObservableCollection<string>();

        /// <summary>
        /// A collection of warnings that have occurred during import
        /// </summary>
        private readonly List<string> importWarnings = new List<string>();

        /// <summary>
        /// A boolean value to determine if selected files are valid to import.
        /// </summary>
        private bool selectedFilesValid;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WasteWaterImportDataObject" /> class.
        /// </summary>
        /// <param name="importDocument">Document the wizard is opened on, holding the import data</param>
        /// <param name="mainDocument">Source data document containing structures which is used during the connection process</param>
        /// <exception cref="ArgumentNullException"><paramref name="importDocument"/> or <paramref name="mainDocument"/> is null.</exception>
        public WasteWaterImportDataObject([NotNull] Document importDocument, [NotNull] Document mainDocument) : base(importDocument)
        {
            // The base constructor has already received importDocument before this check runs.
            if (importDocument == null)
            {
                throw new ArgumentNullException("importDocument");
            }
            if (mainDocument == null)
            {
                throw new ArgumentNullException("mainDocument");
            }

            this.mainDocument = mainDocument;
            // The wizard refreshes all bindings when a job is selected on the main document. This
            // subscription is never removed here, so the main document's connection keeps this
            // object alive.
            MainDocument.Connection.JobSelected += MainDocument_JobSelected;
            SelectedFiles.CollectionChanged += SelectedFiles_CollectionChanged;
            // HasImportErrors is computed from ImportErrors. This handler is what makes bindings
            // to HasImportErrors update.
            ImportErrors.CollectionChanged += ImportErrors_CollectionChanged;
        }

        [NotNull]
        internal ImportController Controller
        {
            // Reading the controller before one has been assigned throws. It cannot be reset to
            // null once set.
            get
            {
                if (controller == null)
                {
                    throw new InvalidOperationException("Controller is not set");
                }
                return controller;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                controller = value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A new list is built on each read, including a database query, so it should not be read
        /// repeatedly in a loop.
        /// </summary>
        [NotNull]
        public ICollection<Import> OpenImports
        {
            get
            {
                long? importId = null;
                var result = new List<Import>();
                // A committed import is no longer open. The import being edited is listed first
                // and its FID is remembered, so the database loop below can skip it.
                if (Import != null && Import.StepsCompleted != ImportSteps.Last)
                {
                    result.Add(Import);
                    importId = Import.FID;
                }
                var featureClass = ImportDocument.Connection.FeatureClasses.Get("WW_IMPORT");
                // Only imports whose STEPS_COMPLETED differs from the Committed step are read, and
                // the step is passed as an integer parameter. Each one found is wrapped in a new
                // Import instance on every call.
                foreach (Feature feature in featureClass.GetFeatures("not STEPS_COMPLETED = :value",
                                                                     new[] { new DataParameter("value", DbDataType.Int32, (int)ImportSteps.Last, System.Data.ParameterDirection.Input) }))
                {
                    // A null importId never equals an FID, but the explicit check keeps the intent
                    // clear when no import is being edited.
                    if (importId != null && importId == feature.FID)
                    {
                        // We are already editing this import, and we don't
                        // want to add it twice, or load if from file.
                        continue;
                    }
                    result.Add(new Import(feature));
                }
                return result;
            }
        }

        /// <summary>
        /// This property contains the import data that is being edited by this data object.
        /// If this value is null, the user must choose one existing import, or create a new one.
        /// </summary>
        [CanBeNull]
        public Import Import
        {
            get
            {
                return import;
            }
            set
            {
                // The comparison is by FID, so assigning another object that stands for the same
                // import keeps the selected files. Any switch to or from null clears them.
                if (value == null || import == null || value.FID != import.FID)
                {
                    // If the import is not set,
                    // or the new import is different,
                    // we need to reset the selected files.
                    SelectedFiles.Clear();
                }
                import = value;
                // Passing null raises the change notification for every property, so pages bound
                // to SelectedImporter, SelectedFiles, OpenImports and the rest all refresh when
                // the edited import changes.
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Gets the document that the Wizard was Opened on.
        /// </summary>
        [NotNull]
        public Document ImportDocument
        {
            get { return Document; }
        }

        /// <summary>
        /// The actual document (Asset Database), where the import will execute.
        /// </summary>
        [NotNull]
        public Document MainDocument
        {
            get { return mainDocument; }
        }

        /// <value>
        /// Names of the registered Importer
        /// </value>
        [NotNull]
        public ICollection<string> RegisteredImporterNames
        {
            // The live registry collection is returned, not a copy.
            get { return ExchangeRegistry.RegisteredImporters; }
        }

        /// <summary>
        /// Gets the time at which this Import was started.
        /// </summary>
        /// <value>The start time.</value>
        public DateTime StartImportTime { get; set; }

        /// <summary>
        /// Gets or sets the time at which this import was ended.
        /// </summary>
        public DateTime EndImportTime { get; set; }

        /// <summary>
        /// Name of the selected Importer.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is null or empty.</exception>
        /// <exception cref="ArgumentException">
        /// No such importer is registered.
        /// </exception>
        [CanBeNull]
        public string SelectedImporterName
        {
            get
            {
                return selectedImporterName;
            }
            set
            {
                // Null and empty are both rejected. Once a name is set it can never be cleared
                // back to null through this setter.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }

                // The name must match an entry in ExchangeRegistry.RegisteredImporters exactly as
                // that collection's Contains compares it.
                if (!ExchangeRegistry.RegisteredImporters.Contains(value))
                {
                    throw new ArgumentException("No such importer is registered.", "value");
                }

                // Changing the importer clears the selected files, because files chosen for one
                // importer may not suit another. Clearing also raises CollectionChanged, which
                // resets SelectedFilesValid.
                selectedImporterName = value;
                SelectedFiles.Clear();
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Gets the importer instance that is selected by the user.
        /// </summary>
        [CanBeNull]
        public IImporter SelectedImporter
        {
            get
            {
                if (string.IsNullOrEmpty(SelectedImporterName))
                {
                    // No importer selected yet.
                    return null;
                }

                // The cached importer is kept as long as its name still matches the selection,
                // ignoring case. A new instance is created only after the selected name changes.
                if (selectedImporter == null || !string.Equals(selectedImporter.Name, SelectedImporterName, StringComparison.CurrentCultureIgnoreCase))
                {
                    selectedImporter = ExchangeRegistry.CreateImporterInstance(SelectedImporterName);
                    // A freshly created importer writes features into the import document and
                    // reads from the main document, so both connections must be set before it is
                    // returned.
                    selectedImporter.FeatureFactory = new FeatureFactory(ImportDocument.Connection);
                    selectedImporter.MainConnection = MainDocument.Connection;
                }

                return selectedImporter;
            }
        }

        [NotNull]
        public ObservableCollection<FileInfo> SelectedFiles
        {
            get
            {
                return selectedFiles;
            }
        }

        public bool SelectedFilesValid
        {
            get
            {
                return selectedFilesValid;
            }
            set
            {
                // The notification is raised only on an actual change, which avoids redundant
                // refreshes while files are edited repeatedly.
                if (selectedFilesValid != value)
                {
                    selectedFilesValid = value;
                    OnPropertyChanged("SelectedFilesValid");
                }
            }
        }

        [NotNull]
        public ObservableCollection<string> ImportErrors
        {
            get
            {
                return importErrors;
            }
        }

        /// <summary>
        /// Unlike the errors, this is a plain List, so adding warnings raises no change
        /// notification.
        /// </summary>
        [NotNull]
        public List<string> ImportWarnings
        {
            get
            {
                return importWarnings;
            }
        }

        public bool HasImportErrors
        {
            get
            {
                return ImportErrors.Count > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the import document is in an editing state.
        /// </summary>
        /// <value><c>true</c> if the import document has been edited; otherwise, <c>false</c>.</value>
        internal bool IsEditingImportDocument { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the main document is in an editing state.
        /// </summary>
        /// <value><c>true</c> if the main document has been edited; otherwise, <c>false</c>.</value>
        internal bool IsEditingMainDocument { get; set; }
        #endregion

        #region Event Handlers

        private void MainDocument_JobSelected([NotNull] object sender, [NotNull] JobEventArgs e)
        {
            OnPropertyChanged(null);
        }

        private void SelectedFiles_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or clear makes the earlier validation stale, so the files must be
            // validated again before the import can continue.
            SelectedFilesValid = false;
            OnPropertyChanged("SelectedFiles");
        }

        /// <summary>
        /// Handles the CollectionChanged event of the ImportErrors collection.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void ImportErrors_CollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("HasImportErrors");
        }
        #endregion

        #region Other static methods

        [NotNull]
        internal static string CheckForNullOrEmpty([CanBeNull] string value)
        {
            // Replaces a null or empty value with "-" for display.
            return string.IsNullOrEmpty(value) ? "-" : value;
        }

        #endregion
    }
}
