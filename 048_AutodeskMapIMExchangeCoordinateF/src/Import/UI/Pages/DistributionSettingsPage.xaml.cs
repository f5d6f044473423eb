/*
 * Lets the user pick where the features from a coordinate-file import are distributed: into one
 * attribute feature class, or through a Survey project whose field codes map to documents and
 * feature classes. InitUI wires the selection handlers, fills the combo boxes from the document's
 * connection and then restores the saved choices; the handlers push each choice into
 * ImportDataObject.Importer as it changes. CleanUpUI copies the current selections back into
 * ImportDataObject.Settings and persists them. Two flags carry state between calls:
 * surveyAvailable records whether Survey groups could be read, and surveySubscribed records
 * whether the page listens to the shared TBSurveyApplication instance. ListViewItemFieldCode is
 * the row type shown in the field code list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Database;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.Client;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Import.UI.Pages
{
    using Exception = System.Exception;
    using Dialog = Autodesk.Map.IM.ExceptionDialog.Dialog;
    /// <summary>
    /// Used to define the settings for the Feature distribution.
    /// </summary>
    public partial class DistributionSettingsPage : BasePage
    {
        /// <summary>
        /// Set by LoadSurveyGroups: true once the groups were read, false when reading threw
        /// LoadLayerObjectsException. LoadSettings uses it to decide whether the Survey option may
        /// be offered. If the Importer is null it keeps its previous value.
        /// </summary>
        private bool surveyAvailable;
        /// <summary>
        /// True while this page's handlers are attached to TBSurveyApplication.Instance.
        /// SubscribeSurveyApp sets it and only surveyApp_Closed clears it, so the flag survives
        /// CleanUpUI and lets InitUI reattach when the user comes back to the page.
        /// </summary>
        private bool surveySubscribed;

        public DistributionSettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handlers are registered before anything is loaded so that the selections made in
        /// LoadSettings fire them and push the restored choices into the Importer. LoadSurveyGroups
        /// must run before LoadSettings because it sets surveyAvailable.
        /// </summary>
        public override void InitUI()
        {
            // Register all necessary eventhandlers
            cbxSurveyGroups.SelectionChanged += cbxSurveyGroups_SelectionChanged;
            cbxSurveyProjects.SelectionChanged += cbxSurveyProjects_SelectionChanged;
            cbxFeatureClasses.SelectionChanged += cbxFeatureClasses_SelectionChanged;
            rbnFeatureClass.Checked += rbnFeatureClass_Checked;
            rbnSurveyPorject.Checked += rbnSurveyPorject_Checked;

            // Without an Importer the combo boxes stay empty and no saved selection is restored.
            if (ImportDataObject.Importer != null)
            {

                //Load settings from settings object
                LoadSurveyGroups();
                LoadFeatureClasses();
                LoadSettings();
            }

            if (surveySubscribed)
            {
                // Reattaches to a Survey application that was opened from this page earlier and is
                // still open.
                SubscribeSurveyApp(TBSurveyApplication.Instance);
            }

            // The Finish button is hidden while this page is shown.
            Controller.HideButton("FinishButton");
        }

        /// <summary>
        /// Cleanup ui and save the settings.
        /// </summary>
        public override void CleanUpUI()
        {
            // Set the correct values to the settings object

            SaveSettings();

            if (surveySubscribed)
            {
                // Only the handlers are detached; surveySubscribed stays true so that InitUI can
                // subscribe again.
                UnsubscribeSurveyApp(TBSurveyApplication.Instance);
            }

            base.CleanUpUI();
        }
        /// <summary>
        /// Relies on the values that the selection and radio button handlers have already pushed
        /// into the Importer, not on the controls themselves.
        /// </summary>
        protected override void OnValidateSemanticalErrorsAndWarnings(ref IList<string> validationErrors, ref IList<string> validationWarnings)
        {
            // Check for empty fields or invalid values
            if (!ImportDataObject.Importer.DistributionSettingsValid)
            {
                validationErrors.Add(Properties.Resources.NoSurveyProjectOrFCSelected);
            }

        }

        public ImportDataObject ImportDataObject
        {
            // Null when no DataContext is set; a DataContext of another type makes the cast throw.
            get { return (ImportDataObject)DataContext; }
        }

        /// <summary>
        /// This method checks which method of Distribution should be used, and load the
        /// corresponding saved settings
        /// </summary>
        private void LoadSettings()
        {
            // Hidden by default; shown only when Survey cannot be used through this connection but
            // some open document carries the Survey data model.
            txtSurveyInfo.Visibility = Visibility.Collapsed;

            // Restores the saved mode. Only the radio button that becomes checked raises Checked,
            // and its handler updates Importer.DistributeWithFC and enables the matching grid.
            if (surveyAvailable)
            {
                //If it is possible to use the Survey project as distribution target
                rbnFeatureClass.IsChecked = ImportDataObject.Settings.DistributeWithFC;
                rbnSurveyPorject.IsChecked = !ImportDataObject.Settings.DistributeWithFC;
            }
            else
            {
                //Set to correct setting
                rbnFeatureClass.IsChecked = true;
                rbnSurveyPorject.IsChecked = false;

                //Disable all other user controls (default mode should be selected)
                grdSurveyProject.IsEnabled = false;
                rbnSurveyPorject.IsEnabled = false;

                // Check if Survey can be enabled still, this is the case if there is a survey database already in the currents Workspace
                var doc = ImportDataObject.Importer.Application.Documents.Cast<Document>().FirstOrDefault(
                    document => document.Connection.DataModelCodes.ContainsKey(SurveyStructureUpdater.DMCode));

                // The search runs over every open document in the application; the name of the
                // first one whose connection lists the Survey data model code is shown in the info
                // text.
                if (doc != null)
                {
                    txtSurveyInfo.Visibility = Visibility.Visible;
                    txtSurveyInfo.Text = string.Format(Properties.Resources.SurveyDocumentFoundInWorkspace, doc.Name);
                }
            }

            // The order matters. Selecting the group fires cbxSurveyGroups_SelectionChanged, which
            // refills cbxSurveyProjects with that group's projects and selects the first one. Only
            // after that can the saved project be found. Example: saved group FID 5 and project
            // FID 12 load group 5's projects, and the loop below then selects project 12. If 12 is
            // not in group 5, the selection falls back to the first project.
            if (surveyAvailable)
            {
                //Load the saved SurveyProject
                long surveyProjectGroupFID = ImportDataObject.Settings.SelectedSurveyProjectGroupFid;
                SurveyProjectGroup surveyProjectGroup = null;

                long surveyProjectFID = ImportDataObject.Settings.SelectedSurveyProjectFid;
                SurveyProject surveyProject = null;

                // Select the current Survey Project Group list item
                foreach (SurveyProjectGroup prjGrp in cbxSurveyGroups.Items)
                {
                    if (prjGrp.FID != surveyProjectGroupFID)
                    {
                        continue;
                    }

                    surveyProjectGroup = prjGrp;
                    break;
                }

                // Null when the saved FID matches no group, for example the 0 that SaveSettings
                // stores when nothing was selected; this clears the selection before the fallback
                // below.
                cbxSurveyGroups.SelectedItem = surveyProjectGroup;

                // Nothing selected, use first group if possible
                if (cbxSurveyGroups.SelectedItem == null && cbxSurveyGroups.Items.Count > 0)
                {
                    cbxSurveyGroups.SelectedItem = cbxSurveyGroups.Items[0];
                }

                // Select the current Survey Project list item
                foreach (SurveyProject prj in cbxSurveyProjects.Items)
                {
                    if (prj.FID != surveyProjectFID)
                    {
                        continue;
                    }

                    surveyProject = prj;
                    break;
                }

                cbxSurveyProjects.SelectedItem = surveyProject;

                // Nothing selected, use first project if possible
                if (cbxSurveyProjects.SelectedItem == null && cbxSurveyProjects.Items.Count > 0)
                {
                    cbxSurveyProjects.SelectedItem = cbxSurveyProjects.Items[0];
                }
            }

            // Load the FC that is saved
            var fClassId = ImportDataObject.Settings.SelectedFClassId;
            FeatureClass featureClass = null;

            //Select the current FeatureClass list item
            foreach (var featureClassItem in cbxFeatureClasses.Items)
            {
                // The items are held as object, so anything that is not a FeatureClass is skipped
                // before comparing IDs.
                if (featureClassItem is not FeatureClass)
                {
                    continue;
                }

                var fClass = featureClassItem as FeatureClass;
                if (fClass.ID != fClassId)
                {
                    continue;
                }

                featureClass = fClass;
                break;
            }

            if (featureClass != null)
            {
                cbxFeatureClasses.SelectedItem = featureClass;
            }

            // No selection, select first item in list if possible
            if (cbxFeatureClasses.SelectedItem == null && cbxFeatureClasses.Items.Count > 0)
            {
                // Selecting an item here fires cbxFeatureClasses_SelectionChanged, so the Importer
                // receives the feature class even when nothing was saved.
                cbxFeatureClasses.SelectedItem = cbxFeatureClasses.Items[0];
            }
        }

        /// <summary>
        /// Save the Distribution settings to the settingsobject
        /// </summary>
        private void SaveSettings()
        {
            //Survey Project selected?
            if (cbxSurveyGroups.SelectedItem != null && cbxSurveyGroups.SelectedItem is SurveyProjectGroup)
            {
                // A missing selection is stored as 0, which LoadSettings then treats as no match
                // and replaces with the first list item.
                ImportDataObject.Settings.SelectedSurveyProjectGroupFid = ((SurveyProjectGroup)cbxSurveyGroups.SelectedItem).FID;
            }
            else
            {
                ImportDataObject.Settings.SelectedSurveyProjectGroupFid = 0;
            }

            if (cbxSurveyProjects.SelectedItem != null && cbxSurveyProjects.SelectedItem is SurveyProject)
            {
                ImportDataObject.Settings.SelectedSurveyProjectFid = ((SurveyProject)cbxSurveyProjects.SelectedItem).FID;
            }
            else
            {
                ImportDataObject.Settings.SelectedSurveyProjectFid = 0;
            }

            //FeatureClass selected?
            if (cbxFeatureClasses.SelectedItem != null && cbxFeatureClasses.SelectedItem is FeatureClass)
            {
                ImportDataObject.Settings.SelectedFClassId = ((FeatureClass)cbxFeatureClasses.SelectedItem).ID;
            }
            else
            {
                ImportDataObject.Settings.SelectedFClassId = 0;
            }

            //A radiobutton is checked?
            if (rbnFeatureClass.IsChecked != null)
            {
                ImportDataObject.Settings.DistributeWithFC = rbnFeatureClass.IsChecked.Value;
            }

            //Save settings to a file, to be used again when after the Wizard is Canceled or Closed
            ImportDataObject.Settings.Save(Settings.DefaultDependency);
        }

        //Survey project groups
        private void LoadSurveyGroups()
        {
            // The list is cleared first so that a reload requested by the Survey application does
            // not duplicate groups. Clearing also drops the current selection, which runs the
            // group handler and empties the project list. Any exception other than
            // LoadLayerObjectsException propagates to the caller.
            try
            {
                cbxSurveyGroups.Items.Clear();
                SurveyProjectGroups surveyProjectGroups = new SurveyProjectGroups(ImportDataObject.Document.Connection);
                foreach (var prjGrp in surveyProjectGroups)
                {
                    cbxSurveyGroups.Items.Add(prjGrp);
                }
                //this fails if there is no survey installed on the server.
                //it is possible that a survey exists in the data and then we will fail
                surveyAvailable = true;

                // Sorting the view by Name does not change the collection; the FID lookups in
                // LoadSettings are unaffected.
                SortDescription itemListSort = new SortDescription("Name", ListSortDirection.Ascending);
                cbxSurveyGroups.Items.SortDescriptions.Add(itemListSort);
            }
            catch (LoadLayerObjectsException)
            {
                surveyAvailable = false;
            }
        }

        /// <summary>
        /// Only attribute feature classes qualify: any that are read-only or that lack both Select
        /// and Update privileges are skipped. Then, for each utility, the attribute feature class
        /// of each entity whose geometry feature class is of attribute type is added, and the
        /// utility's point feature class is removed from the list.
        /// </summary>
        private void LoadFeatureClasses()
        {
            foreach (FeatureClass featureClass in ImportDataObject.Importer.Document.Connection.FeatureClasses)
            {
                if (featureClass.Type != FeatureClassType.Attribute ||
                    featureClass.ReadOnly ||
                    !featureClass.IsDatabaseOperationAllowed(Autodesk.Map.IM.Data.Provider.PrivilegeType.Select, Autodesk.Map.IM.Data.Provider.PrivilegeType.Update))
                {
                    continue;
                }

                cbxFeatureClasses.Items.Add(featureClass);
            }

            foreach (Autodesk.Map.IM.Data.Utility utility in ImportDataObject.Importer.Document.Connection.Utilities)
            {
                foreach (UtilityEntity utEntity in utility.Dictionary)
                {
                    if (utEntity.GeomFeatureClass.Type != FeatureClassType.Attribute)
                    {
                        continue;
                    }

                    cbxFeatureClasses.Items.Add(utEntity.AttrFeatureClass);
                }

                cbxFeatureClasses.Items.Remove(utility.PointFeatureClass);
            }

            // The list is sorted by Caption, the text the user sees.
            SortDescription itemListSort = new SortDescription("Caption", ListSortDirection.Ascending);
            cbxFeatureClasses.Items.SortDescriptions.Add(itemListSort);
        }

        /// <summary>
        /// Rebuilds the project list for the chosen group. A null or non-group selection, as after
        /// LoadSurveyGroups clears the list, leaves the project list empty.
        /// </summary>
        private void cbxSurveyGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                cbxSurveyProjects.Items.Clear();
                var pg = cbxSurveyGroups.SelectedItem as SurveyProjectGroup;
                if (pg == null)
                {
                    return;
                }

                foreach (SurveyProject s in pg.Projects)
                {
                    cbxSurveyProjects.Items.Add(s);
                }

                // The guard adds the Name sort only once, because the project list is refilled on
                // every group change.
                if (cbxSurveyProjects.Items.SortDescriptions.Count == 0)
                {
                    SortDescription itemListSort = new SortDescription("Name", ListSortDirection.Ascending);
                    cbxSurveyProjects.Items.SortDescriptions.Add(itemListSort);
                }

                if (cbxSurveyProjects.Items.Count > 0)
                {
                    // Selecting the first project fires cbxSurveyProjects_SelectionChanged, which
                    // passes it to the Importer and fills the field code list.
                    cbxSurveyProjects.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }

        /// <summary>
        /// Passes the chosen project to the Importer and builds one row for each document
        /// distribution of its field code list. A null project or a null field code list empties
        /// the list view.
        /// </summary>
        private void cbxSurveyProjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SurveyProject project = cbxSurveyProjects.SelectedItem as SurveyProject;
                if (project == null)
                {
                    ImportDataObject.Importer.SurveyProject = null;
                    lvFieldCodes.ItemsSource = null;
                    return;
                }

                ImportDataObject.Importer.SurveyProject = project;

                // getting the fieldcodeList
                SurveyFieldCodeList fieldCodeList = project.FieldCodeList;
                if (fieldCodeList == null)
                {
                    lvFieldCodes.ItemsSource = null;
                    return;
                }

                SurveyDocumentDistributions documentDistributions = new SurveyDocumentDistributions(ImportDataObject.Document.Connection, project.FID, fieldCodeList);
                ObservableCollection<ListViewItemFieldCode> list = new ObservableCollection<ListViewItemFieldCode>();
                foreach (var dd in documentDistributions)
                {
                    // Rows start with empty strings because ListViewItemFieldCode rejects null. If
                    // the document name is empty, both columns stay blank. If the document is not
                    // open, a placeholder text is shown and the feature class column stays blank.
                    // If the feature class is found, its caption is shown.
                    string document = string.Empty;
                    string featureClass = string.Empty;

                    if (!String.IsNullOrEmpty(dd.DocumentName))
                    {
                        Document findDocument = ImportDataObject.Importer.Application.Documents[dd.DocumentName];
                        if (findDocument != null)
                        {
                            document = findDocument.Name;
                            if (!String.IsNullOrEmpty(dd.FeatureClassName))
                            {
                                var table = findDocument.Connection.FeatureClasses[dd.FeatureClassName];
                                if (table != null)
                                {
                                    featureClass = table.Caption;
                                }
                            }
                        }
                        else
                        {
                            document = Properties.Resources.DocumentNotAccessible;
                        }

                    }

                    // A null field code makes the constructor throw; the catch below reports it
                    // and the list view keeps its previous contents.
                    list.Add(new ListViewItemFieldCode(dd.FieldCode, document, featureClass));
                }

                lvFieldCodes.ItemsSource = list;
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }

        private void cbxFeatureClasses_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                FeatureClass fc = cbxFeatureClasses.SelectedItem as FeatureClass;
                // Any selected item that is not a FeatureClass sets the Importer's feature class
                // to null.
                ImportDataObject.Importer.FeatureClass = fc;
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }

        /// <summary>
        /// This handler and rbnSurveyPorject_Checked mirror each other. Checked fires only when a
        /// button becomes checked, so each handler derives DistributeWithFC from its own button and
        /// enables only the grid that matches the mode.
        /// </summary>
        private void rbnFeatureClass_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (rbnFeatureClass.IsChecked != null)
                {
                    ImportDataObject.Importer.DistributeWithFC = rbnFeatureClass.IsChecked.Value;
                }

                grdFeatureClass.IsEnabled = ImportDataObject.Importer.DistributeWithFC;
                grdSurveyProject.IsEnabled = !ImportDataObject.Importer.DistributeWithFC;
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }

        private void rbnSurveyPorject_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (rbnSurveyPorject.IsChecked != null)
                {
                    ImportDataObject.Importer.DistributeWithFC = !rbnSurveyPorject.IsChecked.Value;
                }

                grdFeatureClass.IsEnabled = ImportDataObject.Importer.DistributeWithFC;
                grdSurveyProject.IsEnabled = !ImportDataObject.Importer.DistributeWithFC;
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }

        /// <summary>
        /// This function opens up the survey project window, so the user can change or create survey projects.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpenSurvey_Click(object sender, RoutedEventArgs e)
        {
            // Only plug-ins whose object is exactly SurveyPlugIn are used; derived types fail the
            // GetType comparison.
            try
            {
                //Open Survey in edit mode with groupbox selected
                foreach (PlugIn doc in ImportDataObject.Importer.Document.PlugIns)
                {
                    if (doc.PlugInObject.GetType() == typeof(SurveyPlugIn))
                    {
                        var survey = (SurveyPlugIn)doc.PlugInObject;
                        if (survey != null)
                        {
                            //Open the survey application - it does a BringToFront and FocusDialog if it has already been opened.
                            TBSurveyApplication surveyApp = TBSurveyApplication.Instance;
                            // IsLoaded is read before the command runs, so the code can tell
                            // whether this call opened the application for the first time.
                            bool loaded = surveyApp.IsLoaded;
                            survey.SurveyApplicationCommand();
                            if (!loaded)
                            {
                                //The application has been loaded the very first time,
                                //we therefore need to select which project details should be opened
                                long groupFid = -1, projectFid = -1;
                                // A value of -1 is passed for a group or project that is not
                                // selected.
                                if (cbxSurveyGroups.SelectedItem != null)
                                {
                                    groupFid = ((SurveyProjectGroup)cbxSurveyGroups.SelectedItem).FID;
                                }
                                if (cbxSurveyProjects.SelectedItem != null)
                                {
                                    projectFid = ((SurveyProject)cbxSurveyProjects.SelectedItem).FID;
                                }
                                surveyApp.SelectSurveyProjectSelection(groupFid, projectFid, -1);
                            }
                            // Subscribing lets changes made in the Survey application reload the
                            // groups on this page.
                            SubscribeSurveyApp(surveyApp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Dialog.ShowExceptionDialog(ex, true);
            }
        }
        
        /// <summary>
        /// Removing each handler before adding it keeps a single attachment when this method is
        /// called more than once.
        /// </summary>
        private void SubscribeSurveyApp(TBSurveyApplication surveyApp)
        {
            surveyApp.ProjectsSelectionChanged -= cache_PropertyChanged;
            surveyApp.ProjectsSelectionChanged += cache_PropertyChanged;
            surveyApp.Closed -= surveyApp_Closed;
            surveyApp.Closed += surveyApp_Closed;
            surveySubscribed = true;
        }

        /// <summary>
        /// Leaves surveySubscribed unchanged; CleanUpUI depends on that so InitUI can subscribe
        /// again later.
        /// </summary>
        private void UnsubscribeSurveyApp(TBSurveyApplication surveyApp)
        {
            surveyApp.ProjectsSelectionChanged -= cache_PropertyChanged;
            surveyApp.Closed -= surveyApp_Closed;
        }

        /// <summary>
        /// Once the Survey application closes, the flag is cleared so that InitUI does not reattach
        /// to it.
        /// </summary>
        private void surveyApp_Closed(object sender, EventArgs e)
        {
            UnsubscribeSurveyApp(TBSurveyApplication.Instance);
            surveySubscribed = false;
        }

        // Get the changes made in Survey selection
        private void cache_PropertyChanged(object sender, ProjectsSelectionChangedEventArgs e)
        {
            // Only changes to the group or project selection reload the groups; other change names
            // are ignored. After the reload, no group is selected.
            if (e.ProjectSelectionChangedName == "SurveyProjectGroupSelection" || e.ProjectSelectionChangedName == "SurveyProjectSelection")
            {
                LoadSurveyGroups();
            }
        }
    }

    /// <summary>
    /// Type definition for the objects that will be put into the list.
    /// This object is here to clean up a little bit.
    /// </summary>
    public class ListViewItemFieldCode
    {
        /// <summary>
        /// Read-only fields that are set once in the constructor, so a row cannot change after it
        /// has been added to the list.
        /// </summary>
        private readonly string document;
        private readonly string featureClass;
        private readonly string fieldCode;

        /// <summary>
        /// Rejects null for each of the three values; callers pass string.Empty for any document or
        /// feature class that is unknown.
        /// </summary>
        public ListViewItemFieldCode(string fieldCode, string document, string featureClass)
        {
            if (fieldCode == null)
            {
                throw new ArgumentNullException("fieldCode");
            }

            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            this.fieldCode = fieldCode;
            this.document = document;
            this.featureClass = featureClass;
        }

        /// <summary>
        /// The three properties are get-only views of the constructor arguments.
        /// </summary>
        public string FieldCode
        {
            get { return fieldCode; }
        }

        public string Document
        {
            get { return document; }
        }

        public string FeatureClass
        {
            get { return featureClass; }
        }
    }
}
