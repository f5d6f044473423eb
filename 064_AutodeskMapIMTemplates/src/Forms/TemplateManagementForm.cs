namespace Autodesk.Map.IM.Templates.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.Templates;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Exception.DbException;
    using Autodesk.Map.IM.Forms.Desktop;
    using Autodesk.Map.IM.Graphic;
    using Autodesk.Map.IM.ImportExport;
    using Autodesk.Map.IM.ImportExport.Exceptions;
    using Autodesk.Map.IM.Map;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Templates.DataModel;
    using Autodesk.Map.IM.Templates.ImportExport;
    using Autodesk.Map.IM.Templates.Properties;

    /// <summary>
    /// Template management form.
    /// It allows to view, create and modify templates and template objects.
    /// </summary>
    public class TemplateManagementForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Specifies if and which operation is executed, when this dialog is shown.
        /// </summary>
        public enum StartupOption
        {
            /// <summary>
            /// No operation is executed on startup of this dialog.
            /// </summary>
            None,

            /// <summary>
            /// The import dialog is shown.
            /// </summary>
            RunImport,

            /// <summary>
            /// The export dialog is shown.
            /// </summary>
            RunExport
        }

        #region Member fields

        /// <summary>
        /// The startup option.
        /// </summary>
        private StartupOption startupOption;

        /// <summary>
        /// The template TreeView controller.
        /// </summary>
        private TemplateTreeController templateTreeController;

        /// <summary>
        /// The template information controller.
        /// </summary>
        private TemplateInfoController templateInfoController;

        /// <summary>
        /// A flag determining whether the GUI is being refreshed.
        /// </summary>
        private bool refreshingUi;

        /// <summary>
        /// The currently active document.
        /// </summary>
        private Autodesk.Map.IM.Forms.Document document;

        /// <summary>
        /// A flag determining whether a new template is created.
        /// </summary>
        private bool createNewTemplateMode;

        /// <summary>
        /// The place holder for the new template which is created by the client.
        /// </summary>
        private TemporaryNewTemplateNode tempNewTemplateNode;

        /// <summary>
        /// The click-point the user has chosen in order to create a new template.
        /// When the user did not chose a point yet this field is null.
        /// </summary>
        private Point newTemplatePoint;

        /// <summary>
        /// The orientation the user has chosen in order to create a new template.
        /// When the user did not chose a orientation yet this field is undefined (<see cref="double.NaN"/>).
        /// </summary>
        private MathOrientation newTemplateOrientation;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateManagementForm"/> class. 
        /// This parameterless ctor can only be used for calls to <see cref="TemplateManagementForm.GetInstance"/>!
        /// </summary>
        public TemplateManagementForm()
        {
            // Only builds the designer controls and leaves document null, so OnLoad returns early
            // and the Document property throws for an instance made this way.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateManagementForm"/> class.
        /// </summary>
        /// <param name="tbDocument">The Topobase document.</param>
        public TemplateManagementForm(Autodesk.Map.IM.Forms.Document tbDocument)
            : this()
        {
            // A document is required because OnLoad, the controllers and every database action
            // read its Connection.
            if (tbDocument == null)
            {
                throw new ArgumentNullException("tbDocument");
            }

            this.document = tbDocument;
        }

        #endregion

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="startupOption">The startup option.</param>
        /// <returns>The <see cref="DialogResult"/>.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "That is not our fault. Method is called by Hook (System.Collections.Generic.ICollection`1 Autodesk.Map.IM.Templates.TemplateManagementPlugIn.CurrentlySelectedTemplateExplorers.get())")]
        public DialogResult ShowDialog(StartupOption startupOption)
        {
            // The option is only stored here; OnShown reads it once the window is visible and then
            // resets it to None.
            this.startupOption = startupOption;
            return base.ShowDialog();
        }

        #region Event definitions and raising them

        /// <summary>
        /// Occurs when dialog is initialized.
        /// </summary>
        public event EventHandler<EventArgs> DialogInitialized;

        /// <summary>
        /// Raises the <see cref="DialogInitialized"/> event.
        /// </summary>
        /// <param name="eventArgs">
        /// An instance of <see cref="EventArgs"/> that is passed to the raised event.
        /// </param>
        private void OnDialogInitialized(EventArgs eventArgs)
        {
            // Handlers are called synchronously with this form as sender; OnLoad raises the event
            // only after both controllers exist and are wired, so subscribers can use the
            // controller properties.
            if (this.DialogInitialized != null)
            {
                this.DialogInitialized(this, eventArgs);
            }
        }

        #endregion

        #region Member properties

        /// <summary>
        /// Gets the currently active document.
        /// </summary>
        public Autodesk.Map.IM.Forms.Document Document
        {
            get
            {
                // The field is null only when the parameterless constructor was used, because the
                // other constructor rejects null.
                if (this.document == null)
                {
                    throw new InvalidOperationException("This property must not be accessed, if the parameterless ctor has used");
                }

                return this.document;
            }
        }

        #region Template management related

        /// <summary>
        /// Gets the template tree controller.
        /// </summary>
        /// <value>The template tree controller.</value>
        public TemplateTreeController TemplateTreeController
        {
            get
            {
                // The controller is created in OnLoad, so reading this before the dialog has
                // loaded throws instead of returning null.
                if (this.templateTreeController == null)
                {
                    throw new InvalidOperationException("This property must not be accessed, if the Dialog has not been shown yet");
                }

                return this.templateTreeController;
            }
        }

        /// <summary>
        /// Gets the template information controller.
        /// </summary>
        /// <value>The template information controller.</value>
        public TemplateInfoController TemplateInfoController
        {
            get
            {
                // Same rule as TemplateTreeController: the controller only exists after OnLoad has
                // run.
                if (this.templateInfoController == null)
                {
                    throw new InvalidOperationException("This property must not be accessed, if the Dialog has not been shown yet");
                }

                return this.templateInfoController;
            }
        }

        #endregion

        #endregion

        #region Create new template

        /// <summary>
        /// Sets the create new template mode. The mode must be set to true be for calling <see cref="LoadCreateTemplateInfo"/> and must be set to false after template creation.
        /// </summary>
        /// <param name="enable">A value indicating whether <code>true</code> to enter create new template mode and <code>false</code> to leave it. </param>
        /// <param name="parentFeatureClass">The feature class as parent of the new template or null. parentFeatureClass only needs to be set when <code>enable</code> is set to true.</param>
        public void SetCreateNewTemplateMode(bool enable, FeatureClass parentFeatureClass)
        {
            try
            {
                // Raising refreshingUi makes HandleTemplateTreeNodeSelecting and CheckInTree
                // ignore the node and highlight changes made below, so no unsaved-changes prompt
                // appears while the mode switches.
                this.refreshingUi = true;

                this.createNewTemplateMode = enable;

                // Both values are reset on every switch, including entry; LoadCreateTemplateInfo
                // therefore assigns the chosen point and orientation only after calling this
                // method, or they would be wiped.
                this.newTemplatePoint = null;
                this.newTemplateOrientation = new MathOrientation(double.NaN);

                // Import, feature highlight and feature delete are turned off while creating, and
                // Save and Cancel are turned on; when leaving the mode the reverse holds.
                this.btnImport.Enabled = !enable;
                this.btnSave.Enabled = enable;
                this.btnCancel.Enabled = enable;
                this.btnFeatureHighlight.Enabled = !enable;
                this.btnFeatureDelete.Enabled = !enable;

                // When leaving the mode the tree is enabled again before the temporary node is
                // removed, which is the reverse of the order used on entry.
                if (!enable)
                {
                    this.TemplateTreeController.EnableControl = true;
                }

                // Any placeholder node left from an earlier create-mode entry is removed and its
                // highlight cleared, so at most one temporary node is ever in the tree.
                if (this.tempNewTemplateNode != null)
                {
                    this.templateTreeController.RemoveNode(this.tempNewTemplateNode);
                    this.tempNewTemplateNode = null;
                    this.templateTreeController.HighlightedNodes = null;
                }

                // The placeholder is added only when entering the mode with a parent class; with a
                // null class the mode is still entered but nothing is shown in the tree.
                if (enable && parentFeatureClass != null)
                {
                    this.tempNewTemplateNode = this.templateTreeController.CreateTemporaryTemplateNode(
                        parentFeatureClass, true);

                    // EnsureVisible expands and scrolls the tree so the placeholder can be seen,
                    // and it is then highlighted as the only highlighted node.
                    this.tempNewTemplateNode.TreeViewNode.EnsureVisible();

                    this.templateTreeController.HighlightedNodes = new List<TemplateTreeNode>(new[] { this.tempNewTemplateNode });
                }

                // The tree is disabled only after the placeholder has been inserted and
                // highlighted, and the tree buttons panel follows the same enabled state.
                if (enable)
                {
                    this.TemplateTreeController.EnableControl = false;
                }

                this.pnlTreeButtons.Enabled = !enable;
            }
            finally
            {
                // Clearing the flag in finally keeps the selection and check handlers working
                // again even if a controller call above throws.
                this.refreshingUi = false;
            }
        }

        /// <summary>
        ///  Loads the template information to create a new template object.
        /// </summary>
        /// <param name="point">The <see cref="Point"/>.</param>
        /// <param name="orientation">The orientation.</param>
        /// <param name="featureClass">The selected <see cref="FeatureClass"/>.</param>
        /// <param name="selectedFeatures">The selected <see cref="FeatureList"/>.</param>
        /// <exception cref="InvalidOperationException">If any template-control is dirty</exception>
        /// <exception cref="ArgumentNullException">If any parameter is <code>null</code></exception>
        /// <exception cref="ArgumentException">If <c>orientation</c> is infinity or NaN.</exception>
        public void LoadCreateTemplateInfo(Point point, MathOrientation orientation, FeatureClass featureClass, FeatureList selectedFeatures)
        {
            // Works out the template features for the selection through the document's connection
            // before validation; the second overload then checks every argument and the form
            // state.
            ICollection<TemplateFeatureInformation> templateFeatures = TemplateAdministration.GetFeaturesForTemplate(
                this.Document.Connection, selectedFeatures, false, true);

            this.LoadCreateTemplateInfo(point, orientation, featureClass, selectedFeatures, templateFeatures);
        }

        /// <summary>
        ///  Loads the template information to create a new template object.
        /// </summary>
        /// <param name="point">The <see cref="Point"/>.</param>
        /// <param name="orientation">The orientation.</param>
        /// <param name="featureClass">The selected <see cref="FeatureClass"/>.</param>
        /// <param name="selectedFeatures">The selected <see cref="FeatureList"/>.</param>
        /// <param name="templateFeatures">The selected features to template features</param>
        /// <exception cref="InvalidOperationException">If any template-control is dirty</exception>
        /// <exception cref="ArgumentNullException">If any parameter is <code>null</code></exception>
        /// <exception cref="ArgumentException">If <c>orientation</c> is infinity or NaN.</exception>
        public void LoadCreateTemplateInfo(Point point, MathOrientation orientation, FeatureClass featureClass, FeatureList selectedFeatures, ICollection<TemplateFeatureInformation> templateFeatures)
        {
            // All four reference arguments are checked before any state changes, so a rejected
            // call leaves the form as it was.
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            if (selectedFeatures == null)
            {
                throw new ArgumentNullException("selectedFeatures");
            }

            if (templateFeatures == null)
            {
                throw new ArgumentNullException("templateFeatures");
            }

            // The orientation becomes the template's stored orientation, so NaN (the form's own
            // marker for no orientation chosen) and infinities are refused.
            if (double.IsInfinity(orientation.Value) || double.IsNaN(orientation.Value))
            {
                throw new ArgumentException("Parameter has to be valid double number", "orientation");
            }

            // A new template may only be started when the details hold no unsaved edits, the tree
            // controller is not busy and the form is not already in create mode; otherwise
            // InvalidOperationException is thrown without a message.
            if (this.templateInfoController.Dirty || this.templateTreeController.Busy || this.createNewTemplateMode)
            {
                throw new InvalidOperationException();
            }

            // Entering the mode resets point and orientation, so they are stored right after this
            // call; the details control is filled last.
            this.SetCreateNewTemplateMode(true, featureClass);

            this.newTemplatePoint = point;
            this.newTemplateOrientation = orientation;

            this.templateInfoController.LoadNewTemplateInfo(featureClass, selectedFeatures, templateFeatures);
        }

        #endregion

        #region Helper

        /// <summary>
        /// Loads the templates into tree.
        /// </summary>
        /// <param name="selectRoot">
        /// A value indicating whether <code>true</code> to select and expand the root node; otherwise <code>false</code>.
        /// </param>
        private void LoadTemplatesIntoTree(bool selectRoot)
        {
            // The flag is set only around LoadTemplates, so selecting the root afterwards still
            // goes through HandleTemplateTreeNodeSelecting; callers have already handled unsaved
            // edits at that point.
            this.refreshingUi = true;
            try
            {
                this.templateTreeController.LoadTemplates();
            }
            finally
            {
                this.refreshingUi = false;
            }

            if (selectRoot)
            {
                this.templateTreeController.SelectedNode = this.templateTreeController.Root;
            }
        }

        /// <summary>
        /// Checks the passed templates on the tree control.
        /// </summary>
        /// <param name="toSelect">The templates to select.</param>
        /// <param name="expandParentNodes">
        /// A value indicating whether <code>true</code> to expand parent nodes of the selected one; otherwise <code>false</code>.
        /// </param>
        /// <exception cref="InvalidOperationException">If the TemplateTreeNode has not been loaded</exception>
        private void CheckInTree(ICollection<Template> toSelect, bool expandParentNodes)
        {
            // While the UI is being refreshed the request is dropped completely, including the
            // expansion of parent nodes.
            if (this.refreshingUi)
            {
                return;
            }

            // Setting CheckedTemplates replaces the whole set of checks; the import handler passes
            // an empty list to clear all checks before importing.
            this.templateTreeController.CheckedTemplates = toSelect;

            if (expandParentNodes)
            {
                this.templateTreeController.ExpandParentsOfSelected();
            }
        }

        /// <summary>
        /// Highlights the passed features.
        /// </summary>
        /// <param name="featuresToHighlight">The features to highlight.</param>
        private void HighlightFeatures(ICollection<Feature> featuresToHighlight)
        {
            // Nothing is sent to the map when the list is empty or when the map reports that
            // HighlightFeatures is not available; otherwise only the feature IDs are passed, in
            // list order.
            if (featuresToHighlight.Count > 0 && this.document.Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                var ids = new List<long>();

                foreach (Feature feature in featuresToHighlight)
                {
                    ids.Add(feature.FID);
                }

                this.document.Map.HighlightFeatures(ids.ToArray(), MapLogic.HighlightModes.Highlight, false);
            }
        }

        /// <summary>
        /// Handles the given <paramref name="fileIOException"/>.
        /// </summary>
        /// <param name="fileIOException">The file io exception.</param>
        /// <returns>
        ///   <code>true</code> if the exception was handled successfully; otherwise, <code>false</code>.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "io", Justification = "This identifier represents a camel cased expression which is not a type.")]
        private bool HandleFileIOException(Exception fileIOException)
        {
            // The handler shows its own task-style message; a false result tells the caller the
            // exception was not recognised, and the export and import handlers then rethrow it.
            var handler = new FileIOExceptionHandler(this, true) { UseTaskDialogStyle = true };
            return handler.Handle(fileIOException);
        }

        /// <summary>
        /// Proceeds only if any changes will be lost by the use of <code>true</code>.
        /// </summary>
        /// <param name="refreshTemplateInfo">
        /// A value indicating whether <code>true</code> to refresh the template info when <code>true</code> is passed; otherwise <code>false</code>.
        /// </param>
        /// <returns>
        /// <code>true</code> if and only if no changes will be lost or the user left pressed 'yes' if asked; otherwise <code>false</code>.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        private bool ProceedOnHandleDirty(bool refreshTemplateInfo)
        {
            // Create mode is checked first, so an unsaved new template gets its own question even
            // when the details controller is also dirty.
            string question;
            if (this.createNewTemplateMode)
            {
                question = Resources.NewTemplateNotSavedContinue;
            }
            else if (this.templateInfoController.Dirty)
            {
                question = Resources.TemplateNotSavedContinue;
            }
            else
            {
                return true;
            }

            // Any answer other than Yes, including closing the dialog, keeps the pending changes
            // and returns false.
            if (TaskDialogResult.Yes != TaskDialog.Show(
                this,
                question,
                Resources.TitleTopobaseTemplates,
                TaskDialogButtons.YesNo,
                TaskDialogIcons.Warning))
            {
                return false;
            }

            // Refresh reloads the details from the database and so discards the edits the user
            // just agreed to lose; callers that leave create mode themselves pass false and
            // refresh afterwards.
            if (refreshTemplateInfo)
            {
                this.templateInfoController.Refresh();
            }

            return true;
        }

        private Template CreateNewTemplateInDatabase()
        {
            // Writes one template from the current details (name, features, relations, feature
            // tracking flag and checked feature classes) using the point and orientation stored by
            // LoadCreateTemplateInfo; database and template exceptions reach the save handler,
            // which shows them.
            return DocumentPlugIn.CreateTemplateInDB(this.Document.Connection, this.TemplateInfoController.TemplateName,
                                       this.TemplateInfoController.TemplateFeatures,
                                       this.TemplateInfoController.TemplateRelations, this.newTemplatePoint,
                                       this.newTemplateOrientation,
                                       this.TemplateInfoController.TemplateFeatureTrackingEnabled,
                                       this.TemplateInfoController.CheckedFeatureClasses);
        }

        /// <summary>
        /// Tries to execute the passed <paramref name="safeUpdateCode"/> and handles possible database exceptions.
        /// </summary>
        /// <param name="safeUpdateCode">The method to execute.</param>
        /// <param name="errorMessage">The error message when the method fails.</param>
        /// <param name="reloadMetaInfoOnError">
        /// A value indicating whether <code>true</code> to reload the templates and template explorer meta info when the method fails; otherwise <code>false</code>.
        /// </param>
        /// <returns>
        /// A value indicating whether <code>true</code> the passed <paramref name="safeUpdateCode"/> could be executed without any exceptions; otherwise <code>false</code>.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Constraint demanded by other part of the application.")]
        private bool SafeUpdateTemplate(MethodInvoker safeUpdateCode, string errorMessage, bool reloadMetaInfoOnError)
        {
            // The flag lets the finally block know whether a handled failure needs the connection
            // caches reset, while the method still returns its result from the try or catch.
            bool doReload = false;

            try
            {
                // Returns true only if the delegate finished without throwing; exceptions other
                // than database and invalid-template ones pass through unhandled.
                safeUpdateCode();
                return true;
            }
            catch (DatabaseException dbex)
            {
                // A lost connection is rethrown without a message, and because doReload is still
                // false the caches are not reset either.
                if (dbex is NotConnectedToDbException)
                {
                    throw;
                }

                TaskDialog.Show(this, errorMessage, Resources.TitleTopobaseTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, dbex.Message);
                doReload = reloadMetaInfoOnError;
                return false;
            }
            catch (InvalidTemplateException ex)
            {
                TaskDialog.Show(this, errorMessage, Resources.TitleTopobaseTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, ex.Message);
                doReload = reloadMetaInfoOnError;
                return false;
            }
            finally
            {
                // This runs after the catch has chosen its return value, so doReload is already
                // set; resetting the template, template explorer and reference row lists makes
                // later reads go back to the database instead of the failed in-memory state.
                if (doReload)
                {
                    this.document.Connection.Templates.Reset();
                    this.document.Connection.TemplateExplorers.Reset();
                    this.document.Connection.ReferenceRows.Reset();
                }
            }
        }

        #endregion

        #region overrides

        /// <summary>
        /// <inheritdoc cref="Form.OnFormClosing"/>
        /// <para>
        /// This implementation checks whether there is unsaved data which will be lost on closing this dialog. If there is unsaved data, the user will be asked if he really wants to close the dialog.
        /// </para>
        /// </summary>
        /// <param name="e">Contains information about the event.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The base call goes first so FormClosing subscribers can cancel; the user is asked
            // about unsaved changes only when nobody has cancelled yet.
            base.OnFormClosing(e);

            if (!e.Cancel && !this.ProceedOnHandleDirty(false))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnLoad"/>
        /// <para>
        /// This implementation initializes everything.
        /// </para>
        /// </summary>
        /// <param name="e">Contains information about the event.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // A null document means the parameterless constructor was used, so no controllers are
            // created and the controller properties keep throwing.
            if (this.document == null)
            {
                // due to the forms designer
                return;
            }

            // The window icon depends on which product is currently running.
            this.Icon = (Autodesk.Map.IM.Config.Product.IMEditor == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                          ? Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.ADSK_Genuine)
                          : Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.ImageResources.Desktop.IconNames.Applicationicon);

            //// Create template controllers.
            this.templateTreeController = new TemplateTreeController(this.document.Connection, this.treeTemplates);
            // The first load runs before the handlers below are attached, so any events the
            // controller raises during it are not handled by this form.
            this.LoadTemplatesIntoTree(false);
            this.templateTreeController.Cleared += this.HandleTemplateTreeCleared;
            this.templateTreeController.TemplateTreeNodeSelecting += this.HandleTemplateTreeNodeSelecting;
            this.templateTreeController.TemplateTreeNodesCheckedChanged += this.HandleTemplateTreeNodesCheckedChanged;
            this.templateTreeController.TemplateNodeRenaming += this.TemplateTreeTemplateNodeRenaming;

            // The info controller gets a reference to the tree controller so the two can
            // coordinate; the events below keep the Save, Cancel and feature buttons in step with
            // the details.
            this.templateInfoController = new TemplateInfoController(this.document.Connection, this.templateManagementCtrl);
            this.templateInfoController.TemplateTree = this.templateTreeController;
            this.templateInfoController.TemplateLoaded += this.HandleTemplateLoaded;
            this.templateInfoController.TemplateModified += this.HandleTemplateModified;
            this.templateInfoController.TemplateFeaturesSelected += this.HandleTemplateFeaturesSelected;

            this.OnDialogInitialized(new EventArgs());
        }

        /// <summary>
        /// <inheritdoc cref="Form.OnShown"/>
        /// <para>
        /// This implementation shows the import or export dialog when <c>runImport</c> or <c>runExport</c> was passed.
        /// </para>
        /// </summary>
        /// <param name="e">Contains information about the event.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Without a startup option the dialog just opens; otherwise the matching button's
            // Click handler runs exactly as if the user had pressed it.
            if (this.startupOption == StartupOption.None)
            {
                return;
            }

            try
            {
                // PerformClick raises Click only when the button can be selected, i.e. is enabled
                // and visible, so nothing happens if that button is disabled at this point.
                switch (this.startupOption)
                {
                    case StartupOption.RunExport:
                        this.btnExport.PerformClick();
                        break;
                    case StartupOption.RunImport:
                        this.btnImport.PerformClick();
                        break;
                }
            }
            finally
            {
                // The option is cleared in finally so it runs at most once, even when the click
                // handler throws.
                this.startupOption = StartupOption.None;
            }
        }
        #endregion

        #region event handling

        #region tool buttons

        /// <summary>
        /// Handles the click event of the export button.
        /// The event is processed only if export is possible and at least one template is checked for export.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event args.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Hook needs to catch any general exception.")]
        private void HandleExportClick(object sender, EventArgs e)
        {
            // Unsaved edits are handled before anything else; agreeing reloads the details, and an
            // empty set of checked templates then ends the handler without a message.
            if (!this.ProceedOnHandleDirty(true))
            {
                return;
            }

            ICollection<Template> templatesToExport = this.templateTreeController.CheckedTemplates;
            if (templatesToExport.Count == 0)
            {
                return;
            }

            string lastUsedImportExportDirectory = this.GetLastUsedImportExportDirectory();
            string defaultExportFilename = this.GetDefaultExportFilename();

            // The save dialog may be shown twice. Trace: attemptsOnFault starts at 1; if
            // ShowDialog throws InvalidOperationException, directory and file name are cleared and
            // continue jumps to the condition, where --attemptsOnFault gives 0 >= 0, so the dialog
            // is shown again with empty values; a second failure finds attemptsOnFault == 0 and
            // rethrows.
            const int maxAttemptsOnFault = 1;
            int attemptsOnFault = maxAttemptsOnFault;
            do
            {
                this.exportSaveAsDialog.InitialDirectory = lastUsedImportExportDirectory;
                this.exportSaveAsDialog.FileName = defaultExportFilename;
                try
                {
                    // Cancelling the save dialog ends the export without a message.
                    if (DialogResult.OK != this.exportSaveAsDialog.ShowDialog(this))
                    {
                        return;
                    }
                }
                catch (InvalidOperationException)
                {
                    if (0 == attemptsOnFault)
                    {
                        // the show dialog already failed before; no more attempts this time...
                        throw;
                    }

                    lastUsedImportExportDirectory = string.Empty;
                    defaultExportFilename = string.Empty;

                    continue;
                }

                // Reached only when the dialog returned OK, which leaves the loop with the chosen
                // file name.
                break;
            }
            while (--attemptsOnFault >= 0);

            Stream exportStream;
            try
            {
                // The chosen file's directory is saved as the last used location before the file
                // is opened, so it is stored even when opening then fails.
                var exportFileInfo = new FileInfo(this.exportSaveAsDialog.FileName);
                this.SaveLastUsedImportExportDirectory(exportFileInfo.DirectoryName);

                exportStream = this.exportSaveAsDialog.OpenFile();
            }
            catch (Exception fileIOException)
            {
                // File errors the handler recognises end the export after its message; any other
                // exception is rethrown.
                if (!this.HandleFileIOException(fileIOException))
                {
                    throw;
                }

                return;
            }

            try
            {
                // All checked templates go into one exporter and are written to the stream in a
                // single Export call.
                var exporter = new XmlTemplateExporter(this.document.Connection);

                foreach (Template template in templatesToExport)
                {
                    exporter.AddTemplate(template);
                }

                exporter.Export(exportStream);
            }
            catch (Exception exportException)
            {
                // With DirectOutput off the handler only collects error texts, which are then
                // joined into the details of one export failure message; exceptions it does not
                // recognise are rethrown.
                var exportExceptionHandler = new TemplateImportExportExceptionHandler(this);
                exportExceptionHandler.DirectOutput = false;
                if (!exportExceptionHandler.Handle(exportException))
                {
                    throw;
                }

                TaskDialog.Show(this, Resources.ErrorTemplateExportFail, Resources.TitleExportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, StringExtensions.Concatenate(exportExceptionHandler.Errors));
                return;
            }
            finally
            {
                // The stream is closed whether export succeeded, failed with a handled error or
                // threw, so the file is not left open.
                if (exportStream != null)
                {
                    exportStream.Close();
                    exportStream.Dispose();
                }
            }

            // The success message is only reached when no exception occurred, because every
            // failure path above returns or rethrows.
            TaskDialog.Show(this, Resources.MsgTemplateExportSuccessfull, Resources.TitleExportTemplates, TaskDialogButtons.Close, TaskDialogIcons.Information);
        }

        /// <summary>
        /// Gets the default export filename.
        /// </summary>
        /// <returns>The export filename as string.</returns>
        private string GetDefaultExportFilename()
        {
            // A clone of the current culture's date format is used, so the '-' separator only
            // affects this name: the short date pattern keeps its order but its separator
            // characters become '-'.
            var defaultDateSettings = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
            defaultDateSettings.DateSeparator = "-";

            // Name parts are cleaned in two steps: every character that is not a word character or
            // a space becomes a space, then runs of whitespace collapse to one space and the ends
            // are trimmed. Example: "Water: Main/Net" becomes "Water  Main Net" and then "Water
            // Main Net".
            var filterNonLettersAndNumbers = new Regex(@"[^\w ]", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            var combineMultipleWhiteSpaces = new Regex(@"(\s)+", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

            string date = DateTime.Now.ToString("d", defaultDateSettings);

            // With every node checked, the file is named after the document using the "all"
            // pattern.
            if (this.TemplateTreeController.UncheckedNodes.Count == 0)
            {
                string defaultDocumentName = this.Document.Name ?? string.Empty;
                defaultDocumentName = filterNonLettersAndNumbers.Replace(defaultDocumentName, " ");
                defaultDocumentName = combineMultipleWhiteSpaces.Replace(defaultDocumentName, " ").Trim();

                return string.Format(Resources.TemplatesExportFilePattern_All, defaultDocumentName, date);
            }

            int featureClassNodesCount = 0;
            FeatureClassNode aFeatureClassNode = null;
            TemplateTreeNode aCheckedNode = null;
            bool foundAnyNode = false;

            ICollection<TemplateTreeNode> checkedNodes = this.TemplateTreeController.CheckedNodes;
            // Counts checked feature class nodes and remembers the first checked node; a second
            // feature class node returns the mixed pattern at once.
            foreach (TemplateTreeNode checkedNode in checkedNodes)
            {
                if (checkedNode is FeatureClassNode)
                {
                    if (++featureClassNodesCount > 1)
                    {
                        return string.Format(Resources.TemplatesExportFilePattern_Misc, date);
                    }

                    aFeatureClassNode = (FeatureClassNode)checkedNode;
                }

                if (!foundAnyNode)
                {
                    aCheckedNode = checkedNode;
                    foundAnyNode = true;
                }
            }

            // Exactly one checked feature class node names the file after that class, using its
            // caption or its name when the caption is null.
            if (1 == featureClassNodesCount)
            {
                string fcFilename = aFeatureClassNode.FeatureClass.Caption ?? aFeatureClassNode.FeatureClass.Name;
                fcFilename = filterNonLettersAndNumbers.Replace(fcFilename, " ");
                fcFilename = combineMultipleWhiteSpaces.Replace(fcFilename, " ").Trim();

                return string.Format(Resources.TemplatesExportFilePattern_FeatureClass, fcFilename, date);
            }

            // Only when the single checked node is a template node is the file named "template
            // name + space + date"; any other mix, such as two template nodes, falls through to
            // the mixed pattern.
            if (1 == checkedNodes.Count && aCheckedNode is TemplateNode)
            {
                string templateFilename = ((TemplateNode)aCheckedNode).Template.Name ?? string.Empty;
                templateFilename = filterNonLettersAndNumbers.Replace(templateFilename, " ");
                templateFilename = combineMultipleWhiteSpaces.Replace(templateFilename, " ").Trim();

                return string.Format("{0} {1}", templateFilename, date);
            }

            return string.Format(Resources.TemplatesExportFilePattern_Misc, date);
        }

        /// <summary>
        /// Gets the last used import export directory or - if no such is directory stored - the user documents directory.
        /// </summary>
        /// <returns>Returns the last output location</returns>
        [SuppressMessage("Microsoft.Security", "CA2106:SecureAsserts", Justification = "It is really necessary to assert here.")]
        private string GetLastUsedImportExportDirectory()
        {
            // Uses the per-user settings; an empty stored location falls back to the user's
            // documents folder.
            TemplateSettings settings = TemplateSettings.GetInstane(
                this.document, Dependency.CurrentUser);
            string importExportDirectory =
                string.IsNullOrEmpty(settings.LastUsedImportExportLocation)
                    ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                    : settings.LastUsedImportExportLocation;

            // If the documents folder also resolves to empty, the temp path is tried, and a
            // SecurityException there yields an empty string so the dialogs open at their default
            // location.
            if (!string.IsNullOrEmpty(importExportDirectory))
            {
                return importExportDirectory;
            }

            try
            {
                return Path.GetTempPath();
            }
            catch (System.Security.SecurityException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets the last used import export directory.
        /// </summary>
        /// <param name="importExportDirectory">The import export directory.</param>
        private void SaveLastUsedImportExportDirectory(string importExportDirectory)
        {
            // The directory is written even when it is the same as before, and the settings are
            // saved at once in the current-user scope.
            TemplateSettings settings = TemplateSettings.GetInstane(
                this.document, Dependency.CurrentUser);
            // Saved with the same Dependency.CurrentUser scope used for reading.
            settings.LastUsedImportExportLocation = importExportDirectory;
            settings.Save(Dependency.CurrentUser);
        }

        /// <summary>
        /// Handles the click event of the duplicate button.
        /// The event is processed only if at least one template is selected to duplicate.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Hook needs to catch any general exception.")]
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        private void HandleDuplicateClick(object sender, EventArgs e)
        {
            // Unlike export and import, duplicating first checks that something is checked and
            // only then asks about unsaved edits.
            ICollection<Template> templatesToExport = this.templateTreeController.CheckedTemplates;
            if (templatesToExport.Count == 0)
            {
                return;
            }

            if (!this.ProceedOnHandleDirty(true))
            {
                return;
            }

            var duplicates = new List<Template>();
            try
            {
                // Each template gets its own duplicator; the first exception ends the loop, and
                // the copies made before it stay in the duplicates list.
                foreach (Template template in templatesToExport)
                {
                    var duplicator = new TemplateDuplicator(this.document.Connection);
                    duplicates.Add(duplicator.DuplicateTemplate(template));
                }
            }
            catch (Exception duplicateException)
            {
                // Recognised errors are shown together as a partial-duplication message and the
                // handler carries on to refresh the tree; unrecognised ones are rethrown.
                var exportExceptionHandler = new TemplateImportExportExceptionHandler(this);
                exportExceptionHandler.DirectOutput = false;
                if (!exportExceptionHandler.Handle(duplicateException))
                {
                    throw;
                }

                TaskDialog.Show(this, Resources.ErrorNotAllDuplicated, Resources.TitleDuplicateTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, StringExtensions.Concatenate(exportExceptionHandler.Errors));
            }

            // The tree is rebuilt with the root selected, then only the copies that were created
            // are checked and their parent nodes expanded.
            this.LoadTemplatesIntoTree(true);
            this.CheckInTree(duplicates, true);
        }

        /// <summary>
        /// Handles the click event of the import button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Hook needs to catch any general exception.")]
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", MessageId = "stream", Justification = "Dispose method may be executed multiple times.")]
        private void HandleImportClick(object sender, EventArgs e)
        {
            if (!this.ProceedOnHandleDirty(true))
            {
                return;
            }

            string lastUsedImportExportDirectory = this.GetLastUsedImportExportDirectory();

            this.importOpenDialog.InitialDirectory = lastUsedImportExportDirectory;
            // Cancelling the open dialog ends the import without a message.
            if (DialogResult.OK != this.importOpenDialog.ShowDialog(this))
            {
                return;
            }

            ICollection<Template> importedTemplates = null;

            string importFile = this.importOpenDialog.FileName;
            // An empty file name is reported to the user instead of being opened.
            if (string.IsNullOrEmpty(importFile))
            {
                TaskDialog.Show(this, Resources.ErrorInvalidImportFileSelected, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark);
                return;
            }

            Stream importStream;
            try
            {
                var importFileInfo = new FileInfo(importFile);
                // As in export, the directory is saved before the file is opened, so a later open
                // failure still updates the stored location.
                this.SaveLastUsedImportExportDirectory(importFileInfo.DirectoryName);

                importStream = this.importOpenDialog.OpenFile();
            }
            catch (Exception fileIOException)
            {
                if (!this.HandleFileIOException(fileIOException))
                {
                    throw;
                }

                return;
            }

            try
            {
                // globalHandling is captured by the callback below; once the user ticks
                // apply-to-all, that choice is stored here and returned for every later conflict
                // without showing the dialog again.
                ConflictHandling? globalHandling = null;
                XmlTemplateImporter templateImporter = null;
                var importSettings = new XmlTemplateImportSettings
                {
                    TemplateHandling = ConflictHandling.Callback,
                    TemplateConflictHandler = (string currentTemplateName, out string newTemplateName) =>
                        {
                            // The out parameter is always set to null here, so this callback never
                            // proposes its own new name.
                            newTemplateName = null;
                            if (globalHandling.HasValue)
                            {
                                return globalHandling.Value;
                            }

                            NamingConflictDialog conflictDialog;
                            TaskDialogResult confirmation;
                            do
                            {
                                conflictDialog = new NamingConflictDialog
                                {
                                    Title = Resources.NamingConflictWindowTitle,
                                    MainTask = Resources.NamingConflictMainInstruction
                                };

                                // The three choices are replacing the existing template, skipping
                                // it, or importing under a free name that the importer suggests;
                                // the importer is read when the callback runs, so it must already
                                // be assigned below by then.
                                conflictDialog.AddButton(1001, string.Format(Resources.NamingConflictImportAndReplaceButton, currentTemplateName));
								conflictDialog.AddButton(1002, string.Format(Resources.NamingConflictDontImportButton, currentTemplateName));
								conflictDialog.AddButton(1003, string.Format(Resources.NamingConflictImportButKeep, templateImporter.CreateNonExistingTemplateName(currentTemplateName)));

                                Autodesk.Windows.TaskDialogResult choice = conflictDialog.ShowDialog(this.Handle);

                                // Cancel does not end the callback directly: the user must
                                // confirm. Answering No shows the choice dialog again; answering
                                // Yes leaves the loop and this conflict gets Skip.
                                if (Autodesk.Windows.TaskDialogResult.Cancel == choice)
                                {
                                    confirmation = TaskDialog.Show(this, Resources.CancelWholeImport, Resources.TitleImportTemplates, TaskDialogButtons.YesNo, TaskDialogIcons.Warning);

                                    // if confirmation is no we loop back to the choice dialog
                                }
                                else
                                {
                                    // A normal choice is returned at once; with apply-to-all it is
                                    // also stored so later conflicts reuse it.
                                    bool applyToAll = conflictDialog.ApplyToAll;
                                    if (applyToAll)
                                    {
                                        globalHandling = conflictDialog.SelectedConflictHandling;
                                        return (ConflictHandling)globalHandling;
                                    }

                                    return conflictDialog.SelectedConflictHandling;
                                }
                            }
                            while (TaskDialogResult.No == confirmation);

                            return ConflictHandling.Skip;
                        }
                };

                // Clears all checks before importing so that only the imported templates are
                // checked after the tree reload at the end.
                this.CheckInTree(new List<Template>(), true);

                try
                {
                    // The importer is created and assigned before ReadIn, so the conflict callback
                    // can use it from then on.
                    templateImporter = new XmlTemplateImporter(this.document.Connection, importSettings);
                    templateImporter.ReadIn(importStream);

                    // A tbsys version mismatch or a document version mismatch is not an error by
                    // itself; the user may continue, and any other answer than Yes ends the import
                    // with the stream closed by the outer finally.
                    if (!templateImporter.IsTbsysVersionMatch &&
                        TaskDialogResult.Yes != TaskDialog.Show(
                        this,
                        Resources.ErrorTbsysVersionMismatchContinue,
                        Resources.TitleImportTemplates,
                        TaskDialogButtons.YesNo,
                        TaskDialogIcons.Warning))
                    {
                        return;
                    }

                    if (!templateImporter.IsDocumentVersionMatch &&
                        TaskDialogResult.Yes != TaskDialog.Show(
                        this,
                        Resources.ErrorDocumentVersionMismatchContinue,
                        Resources.TitleImportTemplates,
                        TaskDialogButtons.YesNo,
                        TaskDialogIcons.Warning))
                    {
                        return;
                    }

                    // Show dm code warnings as separate dialog of dialog indicating potential skipped templates or reference rows
                    ICollection<DMCodeNumber> unresolvedModuleCodes = templateImporter.MissingOrNotMatchingModuleCodes;
                    // Unresolved module codes are listed one per line in the details of a continue
                    // question; declining ends the import before any template is written.
                    if (unresolvedModuleCodes.Count > 0)
                    {
                        // Ask for confirmation when module code of objects can not be imported
                        var notMatchingMessage = new StringBuilder();
                        notMatchingMessage.AppendLine(Resources.MessageInvalidModuleCodes);
                        notMatchingMessage.AppendLine();
                        foreach (DMCodeNumber dmCode in unresolvedModuleCodes)
                        {
                            notMatchingMessage.AppendLine(string.Format(Resources.TxtInvalidDmCodePoint, dmCode));
                        }

                        if (TaskDialogResult.Yes != TaskDialog.Show(this, Resources.ErrorModuleCodesMismatchContinue, Resources.TitleImportTemplates, TaskDialogButtons.YesNo, TaskDialogIcons.Warning, notMatchingMessage.ToString()))
                        {
                            return;
                        }
                    }
                }
                catch (ModuleCodeNotFoundException)
                {
                    // A module code that cannot be found and a module code version mismatch each
                    // end the import with their own message; the mismatch message shows the file's
                    // module version next to the latest version from TemplateUpdatePlugin.
                    TaskDialog.Show(this, Resources.ErrorTemplateImportNotResolved, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, Resources.ErrorTemplateDmCodeNotFound);
                    return;
                }
                catch (ModuleCodeVersionMismatchException moduleCodeVersionMismatchException)
                {
                    VersionNumber currentVersion =
                        new TemplateUpdatePlugin().GetLatestVersion();
                    TaskDialog.Show(this, Resources.ErrorTemplateImportNotResolved, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, string.Format(CultureInfo.CurrentCulture, Resources.ErrorTemplateDmCodeVersionMismatch, moduleCodeVersionMismatchException.XmlModuleVersion, currentVersion));
                    return;
                }
                catch (Exception preImportException)
                {
                    // Any other failure while reading the file goes through the import/export
                    // handler, which collects error texts; unrecognised exceptions are rethrown.
                    TemplateImportExportExceptionHandler exceptionHandler = new TemplateImportExportExceptionHandler(this);
                    exceptionHandler.DirectOutput = false;
                    if (!exceptionHandler.Handle(preImportException))
                    {
                        throw;
                    }
                    TaskDialog.Show(this, Resources.ErrorTemplateImportFail, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, StringExtensions.Concatenate(exceptionHandler.Errors));
                    return;
                }

                // The listener collects the importer's log messages during ImportTemplates; the
                // using block disposes it after the result dialog.
                using (var importLogListener = new ImportLogListener(templateImporter))
                {
                    string mergedErrors = null;
                    string mergedInformations = null;

                    try
                    {
                        // importedTemplates stays null when this call throws, which later stops
                        // the success message from appearing.
                        importedTemplates = templateImporter.ImportTemplates();
                    }
                    catch (TemplateNameExistsException)
                    {
                        // this exception has been handled already (skipped by user)
                    }
                    catch (Exception importException)
                    {
                        var exceptionHandler = new TemplateImportExportExceptionHandler(this);
                        exceptionHandler.DirectOutput = false;
                        if (!exceptionHandler.Handle(importException))
                        {
                            throw;
                        }

                        // For a handled import failure the main text is the not-resolved message
                        // and the collected errors, one per line, go first into the warning
                        // details.
                        var mergedErrorsBuilder = new StringBuilder();
                        mergedErrors = Resources.ErrorTemplateImportNotResolved;
                        foreach (string subException in exceptionHandler.Errors)
                        {
                            mergedErrorsBuilder.AppendLine(subException);
                        }

                        mergedInformations = mergedErrorsBuilder.ToString();
                    }

                    string partialDomains;
                    string skippedTemplates;
                    string invalidAccessSettings;
                    string referenceRowWarnings;
                    string skippedReferenceRows;
                    // Each out string is empty when its category has no entries, so empty
                    // categories add nothing below.
                    this.ReadWarnings(importLogListener, out partialDomains, out skippedTemplates, out invalidAccessSettings, out referenceRowWarnings, out skippedReferenceRows);

                    var importWarnings = new StringBuilder();
                    if (!string.IsNullOrEmpty(mergedInformations))
                    {
                        importWarnings.AppendLine(mergedInformations);
                    }

                    if (!string.IsNullOrEmpty(partialDomains))
                    {
                        importWarnings.AppendLine(partialDomains);
                    }

                    if (!string.IsNullOrEmpty(skippedTemplates))
                    {
                        importWarnings.AppendLine(skippedTemplates);
                    }

                    if (!string.IsNullOrEmpty(invalidAccessSettings))
                    {
                        importWarnings.AppendLine(invalidAccessSettings);
                    }

                    if (!string.IsNullOrEmpty(referenceRowWarnings))
                    {
                        importWarnings.AppendLine(referenceRowWarnings);
                    }

                    if (!string.IsNullOrEmpty(skippedReferenceRows))
                    {
                        importWarnings.AppendLine(skippedReferenceRows);
                    }

                    // Only one dialog is shown, chosen in this order: an error when the import
                    // failed, a warning when any warnings were collected, and success only when
                    // templates were imported and there were no warnings.
                    if (!string.IsNullOrEmpty(mergedErrors))
                    {
                        TaskDialog.Show(this, mergedErrors, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark, importWarnings.ToString());
                    }
                    else if (importWarnings.Length > 0)
                    {
                        TaskDialog.Show(this, Resources.WarningTemplateImportResolved, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.Warning, importWarnings.ToString());
                    }
                    else if (importedTemplates != null)
                    {
                        TaskDialog.Show(this, Resources.MsgTemplateImportSuccessfull, Resources.TitleImportTemplates, TaskDialogButtons.Close, TaskDialogIcons.Information);
                    }
                }
            }
            finally
            {
                // Closing the stream in finally also covers the early returns above after version,
                // module code or read failures.
                if (importStream != null)
                {
                    importStream.Close();
                    importStream.Dispose();
                }
            }

            // Reached only when the import was not cancelled or stopped early, because a return
            // inside the try skips these lines; the imported templates are checked and their
            // parents expanded.
            this.LoadTemplatesIntoTree(true);
            this.CheckInTree(importedTemplates, true);
        }

        /// <summary>
        /// Reads the warning messages on import.
        /// </summary>
        /// <param name="importLogListener">The import log listener.</param>
        /// <param name="partialDomains">The partial domains string to fill.</param>
        /// <param name="skippedTemplates">The skipped templates string to fill.</param>
        /// <param name="invalidAccessSettings">The invalid access settings string to fill.</param>
        /// <param name="referenceRowWarnings">The reference row warnings string to fill.</param>
        /// <param name="skippedReferenceRows">The skipped reference rows string to fill.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Refactoring useless.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Refactoring useless.")]
        private void ReadWarnings(ImportLogListener importLogListener, out string partialDomains, out string skippedTemplates, out string invalidAccessSettings, out string referenceRowWarnings, out string skippedReferenceRows)
        {
            // Partial domain imports are sorted and listed one per line using the bullet format.
            partialDomains = string.Empty;
            ICollection<string> partialDomainImports = importLogListener.PartialDomainImports;
            if (partialDomainImports.Count > 0)
            {
                var sortedList = new List<string>(partialDomainImports);
                sortedList.Sort();

                var result = new StringBuilder();
                result.AppendLine(Resources.MsgPartialDomainImport);
                foreach (string s in sortedList)
                {
                    result.AppendFormat(Resources.StringListItemBullet, s);
                    result.AppendLine();
                }

                partialDomains = result.ToString();
            }

            // Skipped template names are sorted and joined with the separator, and the trailing
            // separator is cut off. Example with separator ", " and names "B","A": "A, B, " loses
            // its last 2 characters and becomes "A, B".
            skippedTemplates = string.Empty;
            ICollection<string> importerSkippedTemplates = importLogListener.SkippedTemplates;
            if (importerSkippedTemplates.Count > 0)
            {
                var sortedList = new List<string>(importerSkippedTemplates);
                sortedList.Sort();

                var result = new StringBuilder();
                result.AppendLine(Resources.WarningTemplatesHaveBeenSkipped);

                foreach (string template in sortedList)
                {
                    result.Append(template).Append(Resources.StringTemplateNameSeparator);
                }

                int seperatorLength = Resources.StringTemplateNameSeparator.Length;
                result.Remove(result.Length - seperatorLength, seperatorLength);
                result.AppendLine();

                skippedTemplates = result.ToString();
            }

            // Invalid access settings use the same sort-and-join layout as skipped templates.
            invalidAccessSettings = string.Empty;
            ICollection<string> accessSettingWarnings = importLogListener.InvalidTemplateAccessSettings;
            if (accessSettingWarnings.Count > 0)
            {
                var sortedList = new List<string>(accessSettingWarnings);
                sortedList.Sort();

                var result = new StringBuilder();
                result.AppendLine(Resources.WarningTemplateHasInvalidAccessSettingDefined);

                foreach (string template in sortedList)
                {
                    result.Append(template).Append(Resources.StringTemplateNameSeparator);
                }

                int seperatorLength = Resources.StringTemplateNameSeparator.Length;
                result.Remove(result.Length - seperatorLength, seperatorLength);
                result.AppendLine();

                invalidAccessSettings = result.ToString();
            }

            // Skipped reference rows are joined the same way, but with their own separator
            // resource.
            skippedReferenceRows = string.Empty;
            ICollection<string> skippedRRs = importLogListener.SkippedReferenceRows;
            if (skippedRRs.Count > 0)
            {
                var sortedList = new List<string>(skippedRRs);
                sortedList.Sort();

                var result = new StringBuilder();
                result.AppendLine(Resources.WarningReferenceRowsNotImported);
                foreach (string rr in sortedList)
                {
                    result.Append(rr).Append(Resources.StringRefRowNameSeparator);
                }

                int seperatorLength = Resources.StringRefRowNameSeparator.Length;
                result.Remove(result.Length - seperatorLength, seperatorLength);
                result.AppendLine();

                skippedReferenceRows = result.ToString();
            }

            // Reference row warnings are not sorted; they are joined with the bullet format and
            // end with a newline.
            referenceRowWarnings = string.Empty;
            ICollection<string> refRowWarnings = importLogListener.ReferenceRowWarnings;
            if (refRowWarnings.Count > 0)
            {
                referenceRowWarnings = Resources.WarningReferenceRowImportWithProblems +
                                       StringExtensions.Concatenate(refRowWarnings, Resources.StringListItemBullet) +
                                       "\n";
            }
        }

        /// <summary>
        /// Handles the template delete click - deletes the selected template.
        /// </summary>
        /// <param name="sender">The button click sender.</param>
        /// <param name="e">The <see cref="EventArgs"/></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Hook must be agnostic against exceptions")]
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Constraint demanded by other part of our architecture.")]
        private void HandleTemplateDeleteClick(object sender, EventArgs e)
        {
            // Only checked templates are deleted, and nothing is asked when none are checked.
            ICollection<Template> templatesToDelete = this.templateTreeController.CheckedTemplates;
            if (templatesToDelete.Count == 0)
            {
                return;
            }

            if (!this.ProceedOnHandleDirty(true))
            {
                return;
            }

            if (TaskDialogResult.Yes != TaskDialog.Show(
                this,
                Resources.DeleteTemplatesContinue,
                Resources.TitleTopobaseTemplates,
                TaskDialogButtons.YesNo,
                TaskDialogIcons.Warning))
            {
                return;
            }

            foreach (Template templateToRemove in templatesToDelete)
            {
                // For a template with feature tracking, both feature group classes must be
                // modifiable in the selected job. If not, OK skips only this template and goes on
                // with the next one, while Cancel stops the whole loop.
                if (templateToRemove.EnableFeatureTracking)
                {
                    FeatureClass documentGroup = this.Document.Connection.FeatureClasses["TB_FEATURE_GROUP"];
                    FeatureClass documentFeatureClass = this.Document.Connection.FeatureClasses["TB_FEATURE_GROUP_FEATURE"];

                    if (!documentGroup.ModifiableInSelectedJob || !documentFeatureClass.ModifiableInSelectedJob)
                    {
                        string questionMessage = string.Format(Resources.TemplateNotRemoveableJobNotCorrect, templateToRemove.Name, documentGroup.Caption, documentFeatureClass.Caption);
                        if (TaskDialogResult.Cancel != TaskDialog.Show(this, questionMessage, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark))
                        {
                            continue;
                        }

                        break;
                    }
                }
                
                try
                {
                    // Each template is removed on its own, so templates removed before a failure
                    // stay deleted.
                    this.Document.Connection.Templates.Remove(templateToRemove);
                }
                catch (Autodesk.Map.IM.Exception.OperationCanceledException ex)
                {
                    // After a cancelled operation or a database error the user chooses: Yes moves
                    // on to the next template, No stops deleting; a lost connection is rethrown
                    // instead.
                    if (TaskDialogResult.No == TaskDialog.Show(
                        this,
                        string.Format(Resources.ErrorTemplateNotDeleted, templateToRemove.Name),
                        Resources.TitleTopobaseTemplates,
                        TaskDialogButtons.YesNo,
                        TaskDialogIcons.ExclamationMark,
                        ex.Message))
                    {
                        break;
                    }
                }
                catch (DatabaseException dbex)
                {
                    if (dbex is NotConnectedToDbException)
                    {
                        throw;
                    }

                    if (TaskDialogResult.No == TaskDialog.Show(
                        this,
                        string.Format(Resources.ErrorTemplateNotDeleted, templateToRemove.Name),
                        Resources.TitleTopobaseTemplates,
                        TaskDialogButtons.YesNo,
                        TaskDialogIcons.ExclamationMark,
                        dbex.Message))
                    {
                        break;
                    }
                }
            }

            // The tree is rebuilt with the root selected whichever way the loop ended, so it shows
            // the templates that were really removed.
            this.LoadTemplatesIntoTree(true);
        }

        /// <summary>
        /// Handles the click event of the cancel button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void HandleCancelClick(object sender, EventArgs e)
        {
            // Passing false avoids a refresh inside the prompt; the details are refreshed below
            // after create mode has been left and the placeholder node removed.
            if (!this.ProceedOnHandleDirty(false))
            {
                return;
            }

            this.SetCreateNewTemplateMode(false, null);
            this.templateInfoController.Refresh();
        }

        /// <summary>
        /// Handles the click event on the close button - closes the dialog.
        /// </summary>
        /// <param name="sender">The close button sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> that belongs to the click event.</param>
        private void HandleCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region template tree

        /// <summary>
        /// Handles the template tree cleared event.
        /// </summary>
        /// <param name="sender">The template tree sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> that belongs to the clear event.</param>
        private void HandleTemplateTreeCleared(object sender, EventArgs e)
        {
            // A cleared tree has no checked templates, so the tree actions are disabled until
            // HandleTemplateTreeNodesCheckedChanged enables them again.
            this.btnExport.Enabled = false;
            this.btnDuplicate.Enabled = false;
            this.btnDelete.Enabled = false;
        }

        /// <summary>
        /// Handles the templateTree node activation.
        /// Prevents the selection of another than the currently selected node.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="cancelEventArgs">Event args.</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Constraint demanded by other part of the application.")]
        private void HandleTemplateTreeNodeSelecting(object sender, TemplateTreeNodeSelectingEventArgs cancelEventArgs)
        {
            // An earlier cancel is kept and the user is not asked again.
            if (cancelEventArgs.Cancel)
            {
                return;
            }

            // Selection changes made by code while refreshing the UI pass without a prompt.
            if (this.refreshingUi)
            {
                return;
            }

            // Moving to another node is blocked if the user keeps unsaved edits; if the user
            // agrees, the details are refreshed first so the edits are dropped.
            cancelEventArgs.Cancel = !this.ProceedOnHandleDirty(true);
        }

        /// <summary>
        /// Handles the <see cref="TemplateTreeController.TemplateTreeNodesCheckedChanged"/> event.
        /// <para>
        /// This implementation enables or disables the tool button depending on the number of checked nodes.
        /// </para>
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> that belongs to this update event.</param>
        private void HandleTemplateTreeNodesCheckedChanged(object sender, EventArgs e)
        {
            // Export, duplicate and delete share one rule: they are enabled exactly when at least
            // one template is checked.
            ICollection<Template> toDelete = this.templateTreeController.CheckedTemplates;
            bool enableButtons = toDelete.Count != 0;

            this.btnExport.Enabled = enableButtons;
            this.btnDuplicate.Enabled = enableButtons;
            this.btnDelete.Enabled = enableButtons;
        }

        /// <summary>
        /// Handles the <see cref="TemplateTreeController.TemplateNodeRenaming"/> event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="eventArgs">The instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Event must be processed whatever exceptions occur")]
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Constraint demanded by other part of our application.")]
        private void TemplateTreeTemplateNodeRenaming(object sender, TemplateNodeRenamingEventArgs eventArgs)
        {
            if (eventArgs.Cancel)
            {
                return;
            }

            // Renaming is refused while the user keeps unsaved edits in the details.
            if (!this.ProceedOnHandleDirty(true))
            {
                eventArgs.Cancel = true;
                return;
            }

            TemplateList templateList = this.document.Connection.Templates;
            // A non-null lookup means another template already uses the new name; the message's
            // button result is ignored and the rename is cancelled.
            Template clashTemplate = templateList[eventArgs.NewName];
            if (clashTemplate != null)
            {
                TaskDialog.Show(this, Resources.TemplateNameAlreadyExist, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                eventArgs.Cancel = true;
                return;
            }

            // The name must also pass the validation of the template name attribute, which shows
            // its own message on failure.
            if (!this.IsTemplateNameValid(eventArgs.NewName))
            {
                eventArgs.Cancel = true;
                return;
            }

            Template template = eventArgs.TemplateNode.Template;
            string oldTemplateName = template.Name;
            // The name is set on the object before the update; if the update fails without a lost
            // connection, the rename is cancelled and the old name is put back on the object, with
            // no cache reset because reloadMetaInfoOnError is false.
            template.Name = eventArgs.NewName;
            if (!this.SafeUpdateTemplate(
                template.Update,
                Resources.ErrorTemplateNotRenamed,
                false))
            {
                eventArgs.Cancel = true;
                template.Name = oldTemplateName;
            }
        }

        #endregion

        #region template info

        /// <summary>
        /// Handles the template loaded event.
        /// </summary>
        /// <param name="sender">The template loaded sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> of the template loaded event.</param>
        private void HandleTemplateLoaded(object sender, EventArgs e)
        {
            // A freshly loaded template has nothing to save or cancel and no selected features, so
            // all four detail buttons start disabled.
            this.btnCancel.Enabled = false;
            this.btnSave.Enabled = false;
            this.btnFeatureDelete.Enabled = false;
            this.btnFeatureHighlight.Enabled = false;
        }

        /// <summary>
        /// Handles the event for template modified.
        /// </summary>
        /// <param name="sender">The template modified sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> of the template modified event.</param>
        private void HandleTemplateModified(object sender, EventArgs e)
        {
            // Any edit enables Save and Cancel; they are disabled again when a template is loaded
            // or create mode is left.
            this.btnCancel.Enabled = true;
            this.btnSave.Enabled = true;
        }

        /// <summary>
        /// Handles the template features selected event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The template features selected event args.</param>
        private void HandleTemplateFeaturesSelected(object sender, TemplateFeaturesSelectedEventArgs e)
        {
            ICollection<Feature> features = e.Features;
            // The feature buttons are only used while creating a template and need at least one
            // selected feature.
            bool enabled = this.createNewTemplateMode && features.Count != 0;

            this.btnFeatureHighlight.Enabled = enabled;
            this.btnFeatureDelete.Enabled = enabled;
        }

        /// <summary>
        /// Handles the template save click.
        /// The method prepares the datarows that need to be created for the new template and calls TemplateAdministration.createtemplate(...).
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event args.</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Constraint demanded by other part of our architecture.")]
        private void HandleTemplateSaveClick(object sender, EventArgs e)
        {
            TBConnection connection = this.document.Connection;

            // The name is trimmed before all checks, so a name made only of spaces counts as
            // empty.
            string newTemplateName = this.templateInfoController.TemplateName;
            if (!string.IsNullOrEmpty(newTemplateName))
            {
                newTemplateName = newTemplateName.Trim();
            }

            if (string.IsNullOrEmpty(newTemplateName))
            {
                TaskDialog.Show(this, Resources.TemplateNameMustNotBeEmpty, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                this.templateInfoController.ManagementControl.TemplateNameTextBox.Focus();
                return;
            }

            if (!this.IsTemplateNameValid(newTemplateName))
            {
                return;
            }

            // At least one checked feature class is required, both when creating and when
            // updating.
            ICollection<FeatureClass> accessFeatureClasses = this.templateInfoController.CheckedFeatureClasses;
            if (accessFeatureClasses.Count == 0)
            {
                TaskDialog.Show(this, Resources.NoAccessFeatureClassSelected, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                return;
            }

            string oldTemplateName;
            bool doRename;
            bool recalculateTemplateNewlySelectedNodes;
            Template newTemplate;
            ICollection<TemplateNode> recentlyAddedTemplateNodes;
            TemplateNode newSelectedTemplateNode;

            // Create new template process
            if (this.createNewTemplateMode)
            {
                // In create mode the trimmed name must not exist yet and the details must hold at
                // least one template feature.
                if (connection.Templates[newTemplateName] != null)
                {
                    TaskDialog.Show(this, Resources.TemplateNameAlreadyExist, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                    this.templateInfoController.ManagementControl.TemplateNameTextBox.Focus();
                    return;
                }

                if (this.templateInfoController.TemplateFeatures.Count == 0)
                {
                    TaskDialog.Show(this, Resources.NoFeaturesAvailableToCreateTemplate, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                    return;
                }

                try
                {
                    // A lost connection ends the save without a message; other database errors and
                    // invalid template errors show their message and keep create mode, so the user
                    // can correct the input.
                    newTemplate = this.CreateNewTemplateInDatabase();
                }
                catch (DatabaseException dbex)
                {
                    if (!(dbex is NotConnectedToDbException))
                    {
                        TaskDialog.Show(this, dbex.Message, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                    }

                    return;
                }
                catch (InvalidTemplateException ex)
                {
                    TaskDialog.Show(this, ex.Message, Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                    return;
                }

                // Only after the database write succeeded is create mode left, the placeholder
                // removed and the tree reloaded with the root selected.
                this.SetCreateNewTemplateMode(false, null);
                this.LoadTemplatesIntoTree(true);

                recentlyAddedTemplateNodes = this.TemplateTreeController.GetTemplateNodes(newTemplate);
                newSelectedTemplateNode = null;
                // If the new template appears under several nodes, the loop keeps the last one and
                // selects it; only the new template ends up checked.
                foreach (TemplateNode recentlyAddedTemplateNode in recentlyAddedTemplateNodes)
                {
                    newSelectedTemplateNode = recentlyAddedTemplateNode;
                }

                if (newSelectedTemplateNode != null)
                {
                    this.TemplateTreeController.SelectedNode = newSelectedTemplateNode;
                }

                this.TemplateTreeController.CheckedTemplates = new List<Template>(new[] { newTemplate });
                return;
            }

            // Update existing template process
            Template selectedTemplate = this.templateInfoController.SelectedTemplate;
            oldTemplateName = selectedTemplate.Name;
            // The comparison is ordinal and case-sensitive, so changing only the letter case
            // counts as a rename and goes through the name check.
            doRename = !oldTemplateName.Equals(newTemplateName);
            if (doRename)
            {
                if (connection.Templates[newTemplateName] != null)
                {
                    TaskDialog.Show(this, string.Format(Resources.TemplateDoesAlreadyExist, newTemplateName), Resources.TitleTopobaseTemplates, TaskDialogButtons.OkCancel, TaskDialogIcons.ExclamationMark);
                    this.templateInfoController.ManagementControl.TemplateNameTextBox.Focus();
                    return;
                }
            }

            // Reference records are written first, one template feature at a time; a feature whose
            // wrapper type is Undefined gets a null reference record ID.
            foreach (KeyValuePair<TemplateFeature, ReferenceRowWrapper> keyValuePair in this.TemplateInfoController.GetFeatureToReferenceRecords(true))
            {
                TemplateFeature templateFeat = keyValuePair.Key;
                ReferenceRowWrapper wrapper = keyValuePair.Value;

                // The wrapper is not yet set in the teplate feature instance
                if (WrappedRowType.Undefined == wrapper.WrappedRowType)
                {
                    templateFeat.ReferenceRecordID = null;
                }
                else
                {
                    templateFeat.ReferenceRecordID = wrapper.ReferenceRow.ID;
                }

                // The first failed update resets the connection caches, reloads the tree and
                // stops, so access rights and the rename are not applied.
                if (!this.SafeUpdateTemplate(templateFeat.Update, Resources.ErrorRefRecordsNotUpdated, true))
                {
                    this.ReloadTemplateTree(selectedTemplate);
                    return;
                }
            }

            // Works out the difference between the checked feature classes and the existing
            // template explorers. Example: checked class IDs {1,2,3} and existing explorers for
            // {2,4}: the explorer for 4 is removed, 2 is taken out of the set, and new explorers
            // are created for 1 and 3.
            var selectedFC = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (FeatureClass fc in accessFeatureClasses)
            {
                bool isPresent = selectedFC.Put(fc.ID);
            }

            var toRemove = new List<TemplateExplorer>();
            var toAdd = new List<TemplateExplorer>();

            ICollection<TemplateExplorer> preSelectedTemplateExplorers = connection.TemplateExplorers[selectedTemplate];
            foreach (TemplateExplorer preSelectedTemplateExplorer in preSelectedTemplateExplorers)
            {
                if (!selectedFC.Contains(preSelectedTemplateExplorer.FeatureClassId))
                {
                    toRemove.Add(preSelectedTemplateExplorer);
                }
                else
                {
                    selectedFC.Remove(preSelectedTemplateExplorer.FeatureClassId);
                }
            }

            foreach (long notPreSelectedTemplate in selectedFC)
            {
                var templateExplorer = new TemplateExplorer(notPreSelectedTemplate, (long)selectedTemplate.ID);
                toAdd.Add(templateExplorer);
            }

            // Removals and additions run in one guarded call, and the result decides whether the
            // rename is tried.
            recalculateTemplateNewlySelectedNodes = this.SafeUpdateTemplate(
                () =>
                {
                    TemplateExplorerList metaDataList = this.document.Connection.TemplateExplorers;
                    foreach (TemplateExplorer removeable in toRemove)
                    {
                        metaDataList.Remove(removeable);
                    }

                    foreach (TemplateExplorer addable in toAdd)
                    {
                        metaDataList.Add(addable);
                    }
                },
                Resources.ErrorAccessNotUpdated,
                true);

            // The rename is applied last and only if the access update succeeded; a failure resets
            // the connection caches.
            if (recalculateTemplateNewlySelectedNodes && doRename)
            {
                this.SafeUpdateTemplate(
                    () =>
                    {
                        selectedTemplate.Name = newTemplateName;
                        selectedTemplate.Update();
                    },
                    Resources.ErrorTemplateNotRenamed,
                    true);
            }

            // The tree is reloaded in every update case, so it reflects the database after partial
            // failures as well.
            this.ReloadTemplateTree(selectedTemplate);
        }

        /// <summary>
        /// <inheritdoc cref="Autodesk.Map.IM.Data.DataValidation.AttributeCache.IsValid"/>
        /// In addition if something if wrong, a task dialog will be shown.
        /// </summary>
        /// <param name="templateName">
        /// <inheritdoc cref="Autodesk.Map.IM.Data.DataValidation.AttributeCache.IsValid(string,string)"/>
        /// </param>
        /// <returns>
        /// <inheritdoc cref="Autodesk.Map.IM.Data.DataValidation.AttributeCache.IsValid(Autodesk.Map.IM.Data.Provider.Connection,string,string)"/>
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        private bool IsTemplateNameValid(string templateName)
        {
            // Validates against the NAME_NUMBER attribute of TB_TEMPLATE, and a failed result is
            // shown with the attribute's own error message.
            Autodesk.Map.IM.Data.Attribute attribute = Autodesk.Map.IM.Data.DataValidation.AttributeCache.GetAttribute(this.Document.Connection, "TB_TEMPLATE", "NAME_NUMBER");
            Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult result = attribute.IsValid(templateName);

            if (result != Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed)
            {
                TaskDialog.Show(this, attribute.GetValidationErrorMessage(result, true, true), Resources.TitleTopobaseTemplates, TaskDialogButtons.Close, TaskDialogIcons.ExclamationMark);
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Updates tree after DB operation with templates.
        /// </summary>
        /// <param name="selectedTemplate">
        /// The template to be chosen after calls to DB were done.
        /// </param>
        private void ReloadTemplateTree(Template selectedTemplate)
        {
            // The current selection must be a template node here; its full path is captured before
            // the reload because the reload replaces all nodes.
            TemplateNode previousSelectedNode = this.templateTreeController.SelectedNode as TemplateNode;
            string previousSelectedNodePath = previousSelectedNode.TreeViewNode.FullPath;

            // Reloading selects the root, which stays selected if no node for the template is
            // found below.
            this.LoadTemplatesIntoTree(true);

            // Retains the selection if no modification in tree was done
            ICollection<TemplateNode> recentlySelectedTemplateNodes =
                this.templateTreeController.GetTemplateNodes(selectedTemplate);

            // First choice is the node at the same path as before; if the template now sits
            // elsewhere, the first of its nodes is selected instead.
            foreach (TemplateNode recentlySelectedTemplateNode in recentlySelectedTemplateNodes)
            {
                if (recentlySelectedTemplateNode.TreeViewNode.FullPath.Equals(previousSelectedNodePath))
                {
                    this.templateTreeController.SelectedNode = recentlySelectedTemplateNode;
                    return;
                }
            }

            // Chooses a node with the same template as before if nothing was chosen until now
            // If no node for the template can be found no selection happens
            if (recentlySelectedTemplateNodes.Count > 0)
            {
                foreach (TemplateNode recentlyAddedTemplateNode in recentlySelectedTemplateNodes)
                {
                    this.templateTreeController.SelectedNode = recentlyAddedTemplateNode;
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles the template feature highlight click.
        /// It selects all features on map, that are connected to the template features.
        /// </summary>
        /// <param name="sender">The highlight button sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> that belongs to the highlight click event.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity is ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Coupling is ok")]
        private void HandleFeatureHighlightClick(object sender, EventArgs e)
        {
            ICollection<Autodesk.Map.IM.Data.Feature> checkedFeatures = this.templateInfoController.GetSelectedFeatures();
            // Outside create mode or without selected features the two feature buttons are
            // disabled and nothing is highlighted.
            if (!this.createNewTemplateMode || checkedFeatures == null || checkedFeatures.Count == 0)
            {
                this.btnFeatureDelete.Enabled = false;
                this.btnFeatureHighlight.Enabled = false;
                return;
            }

            var highlightFeatures = new List<Feature>();

            foreach (Feature feature in checkedFeatures)
            {
                // A feature that is not in an attribute table is highlighted directly; its class
                // is also checked against the utility entities below.
                if (!feature.FeatureClass.IsAttributeTable)
                {
                    // feature is direct connected with map
                    highlightFeatures.Add(feature);
                }

                foreach (Utility utility in this.Document.Connection.Utilities)
                {
                    foreach (UtilityEntity utilEntity in utility.Dictionary)
                    {
                        // For each utility, the first entity whose attribute class matches the
                        // feature's class adds every geometry feature whose FID_ATTR equals the
                        // feature's FID, passed as a bound Int64 parameter; the break stops at
                        // that entity for this utility.
                        if (feature.FeatureClass.Equals(utilEntity.AttrFeatureClass))
                        {
                            // feature is connected to the peers of the utility features connected with the map.
                            foreach (Feature feat in utilEntity.GeomFeatureClass.GetFeatures(
                                "FID_ATTR = :fid",
                                new[] { new Autodesk.Map.IM.Data.Provider.DataParameter("fid", Autodesk.Map.IM.Data.Provider.DbDataType.Int64, feature.FID, ParameterDirection.Input) }))
                            {
                                highlightFeatures.Add(feat);
                            }

                            break;
                        }
                    }
                }
            }

            this.HighlightFeatures(highlightFeatures);
        }

        /// <summary>
        /// Handles the template feature delete click.
        /// </summary>
        /// <param name="sender">The delete button sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> that belongs to the delete click event.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", Justification = "No RTL support for our products.")]
        private void HandleFeatureDeleteClick(object sender, EventArgs e)
        {
            ICollection<Autodesk.Map.IM.Data.Feature> checkedFeatures = this.TemplateInfoController.GetSelectedFeatures();
            // Uses the same guard as the highlight handler before asking anything.
            if (!this.createNewTemplateMode || checkedFeatures == null || checkedFeatures.Count == 0)
            {
                this.btnFeatureDelete.Enabled = false;
                this.btnFeatureHighlight.Enabled = false;
                return;
            }

            string questionMessage;
            int count = checkedFeatures.Count;

            // One feature gets the singular question; more features get the plural one with the
            // count filled in using the current culture.
            if (1 == count)
            {
                questionMessage = Resources.RemoveFeatureQuestion;
            }
            else
            {
                questionMessage = string.Format(
                    CultureInfo.CurrentCulture, Resources.RemoveFeaturesQuestion, count);
            }

            if (TaskDialogResult.Yes != TaskDialog.Show(this, questionMessage, Resources.TitleTopobaseTemplates, TaskDialogButtons.YesNo, TaskDialogIcons.Warning))
            {
                return;
            }

            // Only the selection in the details is removed; nothing is written to the database
            // until the template is saved.
            this.TemplateInfoController.RemoveSelectedTemplateFeatures();
        }
        #endregion

        #region Bunch of initializers

        /// <summary>
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </summary>
        /// <param name="disposing">
        /// <inheritdoc cref="IDisposable.Dispose"/>
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not when called from a
            // finalizer.
            if (disposing && components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is managed by form designer.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Managed by forms designer.")]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateManagementForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.treeTemplates = new System.Windows.Forms.TreeView();
            this.pnlTreeButtons = new System.Windows.Forms.Panel();
            this.btnDuplicate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlMainButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.templateManagementCtrl = new Autodesk.Map.IM.Templates.Forms.TemplateManagementControl();
            this.pnlInfoButtons = new System.Windows.Forms.Panel();
            this.btnFeatureHighlight = new System.Windows.Forms.Button();
            this.btnFeatureDelete = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.exportSaveAsDialog = new System.Windows.Forms.SaveFileDialog();
            this.importOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlTreeButtons.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.pnlMainButtons.SuspendLayout();
            this.pnlInfoButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel2);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlTreeButtons, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.treeTemplates);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // treeTemplates
            // 
            this.treeTemplates.CheckBoxes = true;
            resources.ApplyResources(this.treeTemplates, "treeTemplates");
            this.treeTemplates.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawAll;
            this.treeTemplates.Name = "treeTemplates";
            // 
            // pnlTreeButtons
            // 
            this.pnlTreeButtons.Controls.Add(this.btnDuplicate);
            this.pnlTreeButtons.Controls.Add(this.btnDelete);
            this.pnlTreeButtons.Controls.Add(this.btnExport);
            resources.ApplyResources(this.pnlTreeButtons, "pnlTreeButtons");
            this.pnlTreeButtons.Name = "pnlTreeButtons";
            // 
            // btnDuplicate
            // 
            resources.ApplyResources(this.btnDuplicate, "btnDuplicate");
            this.btnDuplicate.Name = "btnDuplicate";
            this.btnDuplicate.UseVisualStyleBackColor = true;
            this.btnDuplicate.Click += new System.EventHandler(this.HandleDuplicateClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.HandleTemplateDeleteClick);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.HandleExportClick);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.pnlMainButtons, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.templateManagementCtrl, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.pnlInfoButtons, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // pnlMainButtons
            // 
            this.tableLayoutPanel2.SetColumnSpan(this.pnlMainButtons, 2);
            this.pnlMainButtons.Controls.Add(this.btnClose);
            this.pnlMainButtons.Controls.Add(this.btnImport);
            resources.ApplyResources(this.pnlMainButtons, "pnlMainButtons");
            this.pnlMainButtons.Name = "pnlMainButtons";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.HandleCloseClick);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.HandleImportClick);
            // 
            // templateManagementCtrl
            // 
            resources.ApplyResources(this.templateManagementCtrl, "templateManagementCtrl");
            this.templateManagementCtrl.Name = "templateManagementCtrl";
            // 
            // pnlInfoButtons
            // 
            this.pnlInfoButtons.Controls.Add(this.btnFeatureHighlight);
            this.pnlInfoButtons.Controls.Add(this.btnFeatureDelete);
            this.pnlInfoButtons.Controls.Add(this.btnCancel);
            this.pnlInfoButtons.Controls.Add(this.btnSave);
            resources.ApplyResources(this.pnlInfoButtons, "pnlInfoButtons");
            this.pnlInfoButtons.Name = "pnlInfoButtons";
            // 
            // btnFeatureHighlight
            // 
            resources.ApplyResources(this.btnFeatureHighlight, "btnFeatureHighlight");
            this.btnFeatureHighlight.Name = "btnFeatureHighlight";
            this.btnFeatureHighlight.UseVisualStyleBackColor = true;
            this.btnFeatureHighlight.Click += new System.EventHandler(this.HandleFeatureHighlightClick);
            // 
            // btnFeatureDelete
            // 
            resources.ApplyResources(this.btnFeatureDelete, "btnFeatureDelete");
            this.btnFeatureDelete.Name = "btnFeatureDelete";
            this.btnFeatureDelete.UseVisualStyleBackColor = true;
            this.btnFeatureDelete.Click += new System.EventHandler(this.HandleFeatureDeleteClick);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.HandleTemplateSaveClick);
            // 
            // exportSaveAsDialog
            // 
            this.exportSaveAsDialog.DefaultExt = "tbtx";
            resources.ApplyResources(this.exportSaveAsDialog, "exportSaveAsDialog");
            // 
            // importOpenDialog
            // 
            this.importOpenDialog.DefaultExt = "tbtx";
            resources.ApplyResources(this.importOpenDialog, "importOpenDialog");
            // 
            // TemplateManagementForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.splitContainer1);
            this.MinimizeBox = false;
            this.Name = "TemplateManagementForm";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlTreeButtons.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.pnlMainButtons.ResumeLayout(false);
            this.pnlInfoButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region auto-generated member fields

        #region Memberfields visible by forms designer

        /// <summary>
        /// The designer components container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The splitter-container containing tree controls for navigatioin and a placeholder for the template management control.
        /// </summary>
        private SplitContainer splitContainer1;

        /// <summary>
        /// The left panel containing the main navigation tree control for navigation 
        /// and its content related buttons (export / delete).
        /// </summary>
        private TableLayoutPanel tableLayoutPanel2;

        /// <summary>
        /// A place holder for tre template management control.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// The navigation tree.
        /// </summary>
        private TreeView treeTemplates;

        /// <summary>
        /// The tree control export button.
        /// </summary>
        private Button btnExport;

        /// <summary>
        /// The tree control duplicate button.
        /// </summary>
        private Button btnDuplicate;

        /// <summary>
        /// The tree control delete button.
        /// </summary>
        private Button btnDelete;

        /// <summary>
        /// A panel containing the main buttons of this dialog.
        /// </summary>
        private FlowLayoutPanel pnlMainButtons;

        /// <summary>
        /// A panel containing the template content related buttons (save, cancel).
        /// </summary>
        private Panel pnlInfoButtons;

        /// <summary>
        /// the template content save button.
        /// </summary>
        private Button btnSave;

        /// <summary>
        /// the template content cancel button.
        /// </summary>
        private Button btnCancel;

        /// <summary>
        /// The template management control.
        /// </summary>
        private TemplateManagementControl templateManagementCtrl;

        /// <summary>
        /// The dialog close button.
        /// </summary>
        private Button btnClose;

        /// <summary>
        /// The dialog import control button.
        /// </summary>
        private Button btnImport;

        /// <summary>
        /// The save-as dialog for templates export.
        /// </summary>
        private SaveFileDialog exportSaveAsDialog;

        /// <summary>
        /// The open-file dialog for templates import.
        /// </summary>
        private OpenFileDialog importOpenDialog;
        /// <summary>
        /// The delete buttons on main panel.
        /// </summary>
        private Button btnFeatureDelete;
        /// <summary>
        /// The highlight buttons on main panel.
        /// </summary>
        private Button btnFeatureHighlight;

        /// <summary>
        /// The buttons for treen.
        /// </summary>
        private Panel pnlTreeButtons;

        /// <summary>
        /// The tree container.
        /// </summary>
        private Panel panel3;

        #endregion

        #endregion
    }
}
