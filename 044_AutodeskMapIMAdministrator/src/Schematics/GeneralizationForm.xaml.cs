/*
 * Runs a WPF dialog that creates or edits a location definition, which ties a name to one point,
 * one line string, one polygon and one collection feature class. The constructor picks create mode
 * when no definition is passed. Otherwise it edits a clone of the given definition and keeps the
 * original for the final update. Four combo boxes are filled with feature classes of each geometry
 * type, leaving out topology support classes and sorting by caption, and the name box is bound
 * with length and uniqueness rules. Text and selection handlers recompute whether Create or Save
 * is enabled, and the New buttons create a feature class behind a status form and reload the
 * matching combo. Save validates, copies the selections into the definition, then either updates
 * the original's name or adds the new definition before closing.
 */
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WinFormsMessageBox = System.Windows.Forms.MessageBox;
using WinFormsMessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using WinFormsMessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Autodesk.Map.IM.Administrator.Schematics
{
    /// <summary>
    /// Interaction logic for GeneralizationForm.xaml
    /// Main form for Locations feature.
    /// </summary>
    public partial class GeneralizationForm
    {
        /// <summary>
        /// Source of the feature classes, topologies and location definitions that every load,
        /// validation and save step reads.
        /// </summary>
        private Data.TBConnection connection;
        /// <summary>
        /// Working definition used as the DataContext and edited by the form: a fresh object in
        /// create mode, a clone of the caller's object in edit mode.
        /// </summary>
        private Data.Doc.LocationDef locationDef;
        /// <summary>
        /// Caller's definition in edit mode, null in create mode; on save only its Name is
        /// overwritten before it is passed to Update.
        /// </summary>
        private Data.Doc.LocationDef originalLocationDef;
        /// <summary>
        /// Starts true and is cleared by the constructor when no definition is given; it decides
        /// the title, which button shows, whether the combos are locked and how OnSave persists.
        /// </summary>
        private bool isEditMode = true;

        /// <summary>
        /// Receives the warnings written when feature class creation or saving fails.
        /// </summary>
        private readonly log4net.ILog logger =
            log4net.LogManager.GetLogger(typeof(SchemaPlanForm));

        /// <summary>
        /// Caption comparer.
        /// </summary>
        private class FeatureClassCaptionComparer : IComparer<Data.FeatureClass>
        {
            /// <summary>
            /// Orders classes by ordinal caption comparison, so uppercase sorts before lowercase:
            /// "Pipe" precedes "pipe" because 'P' is 80 and 'p' is 112. A null class or an empty
            /// caption compares equal to anything, so such entries get no fixed place in the sorted
            /// list.
            /// </summary>
            public int Compare(Data.FeatureClass fc1, Data.FeatureClass fc2)
            {
                if (fc1 == null || fc2 == null)
                    return 0;
                if (String.IsNullOrEmpty(fc1.Caption) || String.IsNullOrEmpty(fc2.Caption))
                    return 0;
                return String.Compare(fc1.Caption, fc2.Caption, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <c>GeneralizationForm</c> class.
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="locationDef">LocationDef</param>
        public GeneralizationForm(TBConnection connection, LocationDef locationDef)
        {
            // A null definition means create mode, with a new empty LocationDef as the working
            // object.
            if (locationDef == null)
            {
                isEditMode = false;
                this.locationDef = new LocationDef();
            }
            else
            {
                // The form edits a clone so that cancelling leaves the caller's object unchanged;
                // only OnSave writes back to the original.
                originalLocationDef = locationDef;
                this.locationDef = CloneLocationDefinition(locationDef);
            }
            // Connection must be set before InitializeUI and InitializeBinding, because both read
            // feature classes and location definitions from it.
            Connection = connection;
            // InitializeComponent has to run first because it creates the named controls that the
            // next two calls fill and bind.
            InitializeComponent();
            InitializeUI();
            InitializeBinding();

            // Since this form is in CREATE_MODE
            if (!isEditMode)
            {
                // DataContext is not yet set, so the name box is still empty, ControlsAreValid
                // fails and the Create button starts disabled.
                SetCreateSaveButtonStatus();
            }
            // Setting the DataContext last lets the Name binding made in InitializeBinding resolve
            // against the working definition, which shows the existing name in edit mode.
            DataContext = this.locationDef;
        }

        #region Properties

        public Data.TBConnection Connection
        {
            get
            {
                return connection;
            }
            set
            {
                connection = value;
            }
        }

        /// <summary>
        /// Exposes the working definition so callers can read the result after the dialog closes;
        /// in create mode this is the same object added to the connection.
        /// </summary>
        public LocationDef LocationDef
        {
            get
            {
                return locationDef;
            }
            set
            {
                locationDef = value;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Fills all four combos from the current working definition, then switches title, buttons
        /// and enabled grids for the active mode.
        /// </summary>
        private void InitializeUI()
        {
            nameTBox.Focus();
            LoadPointFCs();
            LoadLineFCs();
            LoadPolygonFCs();
            LoadCollectionFCs();

            if (isEditMode)
            {
                Title = Properties.Resources.EditGeneralizationTitle;
                // In edit mode the feature class choices are locked, so only the name can change,
                // which matches OnSave writing back only the name.
                LocationPointGrid.IsEnabled = false;
                LocationLineStringGrid.IsEnabled = false;
                LocationPolygonGrid.IsEnabled = false;
                LocationCollectionGrid.IsEnabled = false;
                CreateBTN.Visibility = Visibility.Collapsed;
                SaveBTN.Visibility = Visibility.Visible;
            }
            else
            {
                Title = Properties.Resources.CreateGeneralizationTitle;
                CreateBTN.Visibility = Visibility.Visible;
                SaveBTN.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Binds the name box to LocationDef.Name with two rules. One limits the length to the
        /// attribute's maximum and the other rejects names already used by another definition on
        /// the connection.
        /// </summary>
        private void InitializeBinding()
        {
            // Get max length of location name
            string name = ReflectionUtilities.GetPropertyName<LocationDef, string>(def => def.Name);
            // The maximum length comes from the attribute metadata of LocationDef.Name. When none
            // is recorded, GetValueOrDefault yields 0, which TextBox.MaxLength treats as no limit.
            int maxLenName = AttributeCache
                                .GetAttribute(connection, typeof(LocationDef), name)
                                .GetMaxLength()
                                .GetValueOrDefault();
            nameTBox.MaxLength = maxLenName;

            // Requires between 1 and maxLenName characters; with a maximum of 30, the error text
            // is formatted with 30.
            StringRangeValidationRule stringValidationRule = new StringRangeValidationRule();
            stringValidationRule.MinimumLength = 1;
            stringValidationRule.MaximumLength = maxLenName;
            stringValidationRule.ErrorMessage = string.Format(
                Properties.Resources.LocationNameRange, maxLenName);
            // Checks the typed name against the connection's existing location definitions.
            LocationNameValidationRule locationNameValidationRule = new LocationNameValidationRule();
            locationNameValidationRule.LocationDefList = Connection.LocationDefs;
            locationNameValidationRule.ErrorMessage = Properties.Resources.LocationNameAlreadyExists;
            if (isEditMode) // if we are in edit mode, we ignore the Current Location Name for validation
                locationNameValidationRule.CurrentLocationName = locationDef.Name;

            Binding binding = new Binding("Name");
            // PropertyChanged makes both rules run on every keystroke, and NotifyOnValidationError
            // raises Validation.Error events for each failure, so errors show while typing. The
            // length rule is added first, so it is checked before the uniqueness rule.
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.TwoWay;
            binding.NotifyOnValidationError = true;
            binding.ValidationRules.Add(stringValidationRule);
            binding.ValidationRules.Add(locationNameValidationRule);

            nameTBox.SetBinding(TextBox.TextProperty, binding);
        }

        /// <summary>
        /// Finds the ID of the definition's current point class (-1 when the lookup returns null),
        /// lists all point classes except topology support classes, sorts them by caption and
        /// reselects the one with that ID.
        /// </summary>
        private void LoadPointFCs()
        {
            long fcPointID = -1;
            Data.FeatureClass oldFC;
            if (locationDef != null)
            {
                Data.FeatureClass fcPoint = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                if (fcPoint != null)
                {
                    fcPointID = fcPoint.ID;
                }
            }

            // Clearing first keeps a reload after OnNewPoint from duplicating entries.
            pointsCBox.Items.Clear();
            List<Data.FeatureClass> pointFCs = new List<Data.FeatureClass>();
            foreach (Data.FeatureClass fc in Connection.FeatureClasses)
            {
                if (fc.Type == Data.FeatureClassType.Point)
                {
                    pointFCs.Add(fc);
                }
            }
            // Support classes of every topology are removed. List.Remove returns false for classes
            // not in the list, so support classes of other geometry types are passed over without
            // error.
            foreach (Data.Doc.Topologies.Topology top in Connection.Topologies)
            {
                foreach (Data.FeatureClass fc in top.SupportFeatureClasses)
                {
                    pointFCs.Remove(fc);
                }
            }
            pointFCs.Sort(new FeatureClassCaptionComparer());
            oldFC = null;
            foreach (Data.FeatureClass fc in pointFCs)
            {
                pointsCBox.Items.Add(fc);
                // Remembers the entry whose ID matches the definition. If that class was filtered
                // out, nothing is selected and ControlsAreValid stays false until the user picks
                // one.
                if (fc.ID == fcPointID)
                {
                    oldFC = fc;
                }
            }
            if (oldFC != null)
            {
                pointsCBox.SelectedItem = oldFC;
            }
        }

        /// <summary>
        /// Same steps as LoadPointFCs, for line string classes and the definition's
        /// LineFeatureClassID.
        /// </summary>
        private void LoadLineFCs()
        {
            long fcLineStringID = -1;
            Data.FeatureClass oldFC;
            if (locationDef != null)
            {
                Data.FeatureClass fcLine = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                if (fcLine != null)
                {
                    fcLineStringID = fcLine.ID;
                }
            }

            linesCBox.Items.Clear();
            List<Data.FeatureClass> lineFCs = new List<Data.FeatureClass>();
            foreach (Data.FeatureClass fc in Connection.FeatureClasses)
            {
                if (fc.Type == Data.FeatureClassType.LineString)
                {
                    lineFCs.Add(fc);
                }
            }
            foreach (Data.Doc.Topologies.Topology top in Connection.Topologies)
            {
                foreach (Data.FeatureClass fc in top.SupportFeatureClasses)
                {
                    lineFCs.Remove(fc);
                }
            }
            lineFCs.Sort(new FeatureClassCaptionComparer());
            oldFC = null;
            foreach (Data.FeatureClass fc in lineFCs)
            {
                linesCBox.Items.Add(fc);
                if (fc.ID == fcLineStringID)
                {
                    oldFC = fc;
                }
            }
            if (oldFC != null)
            {
                linesCBox.SelectedItem = oldFC;
            }
        }

        /// <summary>
        /// Same steps as LoadPointFCs, for polygon classes and the definition's
        /// PolygonFeatureClassID.
        /// </summary>
        private void LoadPolygonFCs()
        {
            long fcPolygonStringID = -1;
            Data.FeatureClass oldFC;
            if (locationDef != null)
            {
                Data.FeatureClass fcPolygon = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                if (fcPolygon != null)
                {
                    fcPolygonStringID = fcPolygon.ID;
                }
            }

            polygonsCBox.Items.Clear();
            List<Data.FeatureClass> plyFCs = new List<Data.FeatureClass>();
            foreach (Data.FeatureClass fc in Connection.FeatureClasses)
            {
                if (fc.Type == Data.FeatureClassType.Polygon)
                {
                    plyFCs.Add(fc);
                }
            }
            foreach (Data.Doc.Topologies.Topology top in Connection.Topologies)
            {
                foreach (Data.FeatureClass fc in top.SupportFeatureClasses)
                {
                    plyFCs.Remove(fc);
                }
            }
            plyFCs.Sort(new FeatureClassCaptionComparer());
            oldFC = null;
            foreach (Data.FeatureClass fc in plyFCs)
            {
                polygonsCBox.Items.Add(fc);
                if (fc.ID == fcPolygonStringID)
                {
                    oldFC = fc;
                }
            }
            if (oldFC != null)
            {
                polygonsCBox.SelectedItem = oldFC;
            }
        }

        /// <summary>
        /// Same steps as LoadPointFCs, for collection classes and the definition's
        /// CollectionFeatureClassID.
        /// </summary>
        private void LoadCollectionFCs()
        {
            long fcCollectionStringID = -1;
            Data.FeatureClass oldFC = null;
            if (locationDef != null)
            {
                Data.FeatureClass fcCollection = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];
                if (fcCollection != null)
                {
                    fcCollectionStringID = fcCollection.ID;
                }
            }

            collectionsCBox.Items.Clear();
            List<Data.FeatureClass> collectionFCs = new List<Data.FeatureClass>();
            foreach (Data.FeatureClass fc in Connection.FeatureClasses)
            {
                if (fc.Type == Data.FeatureClassType.Collection)
                {
                    collectionFCs.Add(fc);
                }
            }
            foreach (Data.Doc.Topologies.Topology top in Connection.Topologies)
            {
                foreach (Data.FeatureClass fc in top.SupportFeatureClasses)
                {
                    collectionFCs.Remove(fc);
                }
            }
            collectionFCs.Sort(new FeatureClassCaptionComparer());
            oldFC = null;
            foreach (Data.FeatureClass fc in collectionFCs)
            {
                collectionsCBox.Items.Add(fc);
                if (fc.ID == fcCollectionStringID)
                {
                    oldFC = fc;
                }
            }
            if (oldFC != null)
            {
                collectionsCBox.SelectedItem = oldFC;
            }
        }

        /// <summary>
        /// Rplaces space with underscore.
        /// </summary>
        /// <param name="locationName"></param>
        /// <returns></returns>
        private string ReplaceSpaceWithUnderscore(string locationName)
        {
            // Null or empty input is returned as is. Otherwise every space becomes an underscore:
            // "Main Site_X" becomes "Main_Site_X".
            if (!string.IsNullOrEmpty(locationName))
            {
                locationName = locationName.Replace(" ", "_");
            }
            return locationName;
        }

        /// <summary>
        /// Enables the visible Create or Save button only when errorCollector lists no invalid
        /// controls and ControlsAreValid passes; every other path ends with the button disabled.
        /// </summary>
        private void SetCreateSaveButtonStatus()
        {
            if (errorCollector.InvalidControls != null && errorCollector.InvalidControls.Count > 0)
            {
                EnableDisableButton(false);
                return;
            }
            else
            {
                if (ControlsAreValid())
                {
                    EnableDisableButton(true);
                    return;
                }
            }
            EnableDisableButton(false);
        }

        /// <summary>
        /// Touches only the button that is visible in the current mode: Save in edit mode, Create
        /// in create mode.
        /// </summary>
        private void EnableDisableButton(bool buttonStatus)
        {
            if (isEditMode)
            {
                SaveBTN.IsEnabled = buttonStatus;
            } 
            else
            {                
                CreateBTN.IsEnabled = buttonStatus;
            }           
        }
        /// <summary>
        /// Controls the validity of created or saved 
        /// location. 
        /// </summary>
        /// <returns></returns>
        private bool ControlsAreValid()
        {
            bool valid = true;

            //1. Check if name textbox is empty or not
            if (nameTBox != null)
            {
                // A name made only of whitespace also fails: "   " trims to "", which is empty.
                if (string.IsNullOrEmpty(nameTBox.Text) || string.IsNullOrEmpty(nameTBox.Text.Trim()))
                {
                    valid = false;
                    return valid;
                }
            }

            //2.Check for point,line,polygon and Collection
            // combo already created or not
            if (pointsCBox != null && pointsCBox.SelectedItem == null) {
                valid = false;
            }
            else if (linesCBox != null && linesCBox.SelectedItem == null) {
                valid = false;
            }
            else if (polygonsCBox != null && polygonsCBox.SelectedItem == null) {
                valid = false;
            }
            else if (collectionsCBox != null && collectionsCBox.SelectedItem == null) {
                valid = false;
            }
         
            return valid;
        }

        /// <summary>
        /// Runs the feature class dialog's creation inside a modal status form and passes the
        /// result back through an ObjectContainer. It returns null when form is null or when the
        /// background step caught an error and left the container empty.
        /// </summary>
        private Data.FeatureClass CreateNewFeatureClass(FeatureClassForm form,
            string statusText)
        {
            Data.FeatureClass newFC = null;
            if (form != null)
            {
                try
                {
                    // The wait cursor is restored in finally, so it is reset even when the status
                    // form throws.
                    this.Cursor = Cursors.Wait;
                    StatusForm<object> sForm =
                        StatusForm<object>
                        .CreateContinuousForm(CreateFeatureClassBackground);
                    sForm.Status =
                        string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.MainFormCreatingFeatureClass, form.FeatureClassName);
                    ObjectContainer oc = new ObjectContainer();
                    // The argument order here must match the casts in
                    // CreateFeatureClassBackground: the form first, the container second.
                    sForm.SetParameters(form, oc);
                    sForm.ShowDialog();
                    // The as cast yields null when creation failed and oc.O was never assigned.
                    newFC = oc.O as Data.FeatureClass;
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            return newFC;
        }

        /// <summary>
        /// Creates the feature class inside a form.
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="parameters">Parameter</param>
        private void CreateFeatureClassBackground(IStatusDisplay form,
            params object[] parameters)
        {
            // parameters arrive in the order given to SetParameters in CreateNewFeatureClass.
            FeatureClassForm fcForm = (FeatureClassForm)parameters[0];
            ObjectContainer oc = (ObjectContainer)parameters[1];
            try
            {
                oc.O = fcForm.CreateFeatureClass();
            }
            //The FC name is already in use.
            catch (FeatureClassNameAlreadyUsedException ex)
            {
                WinFormsMessageBox.Show(ex.Message,
                    Config.ProductInfo.CurrentProductName,
                    WinFormsMessageBoxButtons.OK,
                    WinFormsMessageBoxIcon.Hand);
            }
            catch (IMException ex)
            {
                logger.Warn(string.Format(CultureInfo.InvariantCulture,
                    "The following FeatureClass cannot be created:\r\n" +
                    "- Name: {0}\r\n" +
                    "- Caption: {1}\r\n" +
                    "- Type: {2}",
                    fcForm.FeatureClassName,
                    fcForm.FeatureClassCaption,
                    fcForm.FeatureClassType), ex);
                WinFormsMessageBox.Show(ex.Message,
                    Config.ProductInfo.CurrentProductName,
                    WinFormsMessageBoxButtons.OK,
                    WinFormsMessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Builds a new LocationDef holding only the name and the four feature class IDs; other
        /// properties of the source are not copied. A null input returns null.
        /// </summary>
        private LocationDef CloneLocationDefinition(LocationDef locationDef)
        {
            LocationDef ld = null;
            if (locationDef is not null)
            {
                ld = new LocationDef();
                ld.Name = locationDef.Name;
                ld.CollectionFeatureClassID = locationDef.CollectionFeatureClassID;
                ld.LineFeatureClassID = locationDef.LineFeatureClassID;
                ld.PointFeatureClassID = locationDef.PointFeatureClassID;
                ld.PolygonFeatureClassID = locationDef.PolygonFeatureClassID;
            }

            return ld;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every name or combo change re-runs SetCreateSaveButtonStatus, so the button tracks the
        /// current input.
        /// </summary>
        private void OnLocationNameChanged(object sender, TextChangedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void OnPointFeatureClassChanged(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void OnLineStringFeatureClassChanged(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void OnPolygonFeatureClassChanged(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }

        private void OnCollectionFeatureClassChanged(object sender, RoutedEventArgs e)
        {
            SetCreateSaveButtonStatus();
        }


        /// <summary>
        /// Proposes a class name made of the location name, an underscore and the type description,
        /// with all spaces turned into underscores. Once the class is created, the cache is reset,
        /// its ID is stored and the point combo is reloaded so the new class appears selected.
        /// </summary>
        private void OnNewPoint(object sender, RoutedEventArgs args)
        {
            string newPointName = ReplaceSpaceWithUnderscore(nameTBox.Text + "_" + Data.FeatureClassType.Point.GetEnumDescription());

            FeatureClassForm form =
               new FeatureClassForm(Connection,
               Data.FeatureClassType.Point, newPointName, false);

            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Data.FeatureClass newFC = CreateNewFeatureClass(form,
                    Properties.Resources.SchematicsCreatePointFeatureClass);
                if (newFC != null)
                {
                    // The cache reset has to come before LoadPointFCs so the new class is
                    // enumerated. The ID has to be set first too, because the reload selects by
                    // locationDef.PointFeatureClassID.
                    Connection.FeatureClasses.Reset();
                    locationDef.PointFeatureClassID = newFC.ID;
                    LoadPointFCs();
                }
            }
        }

        /// <summary>
        /// Same flow as OnNewPoint for a line string class; the result goes into LineFeatureClassID
        /// and the line combo is reloaded.
        /// </summary>
        private void OnNewLine(object sender, RoutedEventArgs args)
        {
            string newLineName = ReplaceSpaceWithUnderscore(nameTBox.Text + "_" + Data.FeatureClassType.LineString.GetEnumDescription());
            FeatureClassForm form =
                new FeatureClassForm(Connection,
                Data.FeatureClassType.LineString, newLineName, false);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Data.FeatureClass newFC = CreateNewFeatureClass(form,
                    Properties.Resources.SchematicsCreateLineStringFeatureClass);
                if (newFC != null)
                {
                    Connection.FeatureClasses.Reset();
                    locationDef.LineFeatureClassID = newFC.ID;
                    LoadLineFCs();
                }
            }
        }

        /// <summary>
        /// Same flow as OnNewPoint for a polygon class; the result goes into PolygonFeatureClassID
        /// and the polygon combo is reloaded.
        /// </summary>
        private void OnNewPolygon(object sender, RoutedEventArgs args)
        {
            string newPolygonName =ReplaceSpaceWithUnderscore(nameTBox.Text + "_" + Data.FeatureClassType.Polygon.GetEnumDescription());

            FeatureClassForm form =
                new FeatureClassForm(Connection,
                Data.FeatureClassType.Polygon, newPolygonName, false);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Data.FeatureClass newFC = CreateNewFeatureClass(form,
                    Properties.Resources.SchematicsCreatePolygonStringFeatureClass);
                if (newFC != null)
                {
                    Connection.FeatureClasses.Reset();
                    locationDef.PolygonFeatureClassID = newFC.ID;
                    LoadPolygonFCs();
                }
            }
        }

        /// <summary>
        /// Same flow as OnNewPoint for a collection class; the result goes into
        /// CollectionFeatureClassID and the collection combo is reloaded.
        /// </summary>
        private void OnNewCollection(object sender, RoutedEventArgs args)
        {
            string newCollectionName = ReplaceSpaceWithUnderscore(nameTBox.Text + "_" + Data.FeatureClassType.Collection.GetEnumDescription());

            FeatureClassForm form =
                new FeatureClassForm(Connection,
                Data.FeatureClassType.Collection, newCollectionName, false);
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Data.FeatureClass newFC = CreateNewFeatureClass(form,
                    Properties.Resources.SchematicsCreateCollectionStringFeatureClass);
                if (newFC != null)
                {
                    Connection.FeatureClasses.Reset();
                    locationDef.CollectionFeatureClassID = newFC.ID;
                    LoadCollectionFCs();
                }
            }
        }

        /// <summary>
        /// Checks the working definition through the validation wrapper, then the controls. It
        /// copies the name and the four selected IDs into the definition and persists it according
        /// to the mode. Validation failures keep the dialog open, while persistence errors close it
        /// with a false result.
        /// </summary>
        private void OnSave(object sender, RoutedEventArgs args)
        {
            // The wrapper validates the working definition against the connection's rules; its
            // Error text goes into the dialog shown on failure.
            DynamicValidationBaseNotifyWrapper<LocationDef> dvwLocationDef = new DynamicValidationBaseNotifyWrapper<LocationDef>(locationDef, connection);
            if (!dvwLocationDef.IsValid)
            {
                TaskDialog.Show(null, Properties.Resources.InputValidationError, Properties.Resources.CreateGeneralizationTitle, TaskDialogButtons.OK, TaskDialogIcons.Error, dvwLocationDef.Error);
                // The dialog stays open so the user can correct the input.
                return;
            }

            if (ControlsAreValid())
            {
                Data.FeatureClass pointFC =
                    pointsCBox.SelectedItem as Data.FeatureClass;
                Data.FeatureClass lineFC =
                    linesCBox.SelectedItem as Data.FeatureClass;
                Data.FeatureClass polygonFC =
                    polygonsCBox.SelectedItem as Data.FeatureClass;
                Data.FeatureClass collectionFC =
                    collectionsCBox.SelectedItem as Data.FeatureClass;

                // Re-checks each selection after the as casts, since a selected item that is not a
                // FeatureClass would give null.
                if (pointFC != null && lineFC != null
                    && polygonFC != null && collectionFC != null)
                {
                    locationDef.Name = nameTBox.Text;
                    locationDef.PointFeatureClassID = pointFC.ID;
                    locationDef.LineFeatureClassID = lineFC.ID;
                    locationDef.PolygonFeatureClassID = polygonFC.ID;
                    locationDef.CollectionFeatureClassID = collectionFC.ID;

                    try
                    {
                        if (isEditMode)
                        {
                            // Nothing is written when the working copy reports no modification.
                            // Only Name is copied to the original, so ID changes made in the clone
                            // do not reach the Update call.
                            if (locationDef.IsModified)
                            {
                                originalLocationDef.Name= locationDef.Name;
                                Connection.LocationDefs.Update(originalLocationDef);                                
                            }
                        }
                        else
                        {
                            // Create mode adds the definition through a status form.
                            // SaveLocationInBackground receives locationDef as parameters[0].
                            StatusForm<object> sForm =
                            StatusForm<object>
                            .CreateContinuousForm(SaveLocationInBackground);
                            sForm.Status =
                                string.Format(CultureInfo.CurrentCulture,
                                 Properties.Resources.SaveLocationDefinition, locationDef.Name);

                            sForm.SetParameters(locationDef);
                            sForm.ShowDialog();
                        }
                        DialogResult = true;
                        Close();
                    }
                    catch (IMException ex)
                    {
                        logger.Warn(string.Format(CultureInfo.InvariantCulture,
                            "There is an error occured during saving or updating" +
                                                    " the following generalization:\r\n" +
                                                    "- Name: {0}", locationDef.Name));

                        MessageBox.Show(ex.Message, Properties.Resources.Error,
                  MessageBoxButton.OK, MessageBoxImage.Error);
                        DialogResult = false;
                        Close();
                    }
                        
                }
                else
                {
                    // Reached when a selected item is not a FeatureClass; the dialog closes with a
                    // false result.
                    logger.Warn(string.Format(CultureInfo.InvariantCulture,
                        "There is an error occured, i.e. one of the selected FeatureClasses is null:\r\n" +
                        "- Name: {0}", locationDef.Name));
                    MessageBox.Show(Properties.Resources.CannotSaveLocation,
                      Properties.Resources.CannotSaveLocationTitle, MessageBoxButton.OK,
                      MessageBoxImage.Error);
                    DialogResult = false;
                    Close();
                }
            }
            else
            {
                // Missing name or selections only raise a warning, and the dialog stays open for
                // correction.
                MessageBox.Show(Properties.Resources.CannotSaveLocation,
                      Properties.Resources.CannotSaveLocationTitle, MessageBoxButton.OK,
                      MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Closes without saving; in edit mode the original is untouched because all edits went to
        /// the clone.
        /// </summary>
        private void OnCancel(object sender, RoutedEventArgs args)
        {
            DialogResult = false;
            Close();
        }

        private void OnHelp(object sender, RoutedEventArgs args)
        {
            HelpUtility.ShowDesktopHelp(Properties.Resources.help_CreateGeneralization);
        }

        /// <summary>
        /// Adds the definition on the dispatcher thread. A direct call is made when already on it;
        /// otherwise Dispatcher.Invoke marshals the call and waits until it finishes, so the add is
        /// complete when the status work ends.
        /// </summary>
        private void SaveLocationInBackground(IStatusDisplay form,
            params Object[] parameters)
        {
            LocationDef ld = (LocationDef)parameters[0];
            if (Dispatcher.CheckAccess())
            {
                AddLocation(ld);
            }
            else
            {
                // Adds the location on the UI thread when called from another thread
                Dispatcher.Invoke(new AddLocationHandler(this.AddLocation), ld);
            }
        }

        /// <summary>
        /// The only place where create mode adds a definition to the connection's LocationDefs; the
        /// parameter shadows the field of the same name.
        /// </summary>
        private void AddLocation(LocationDef locationDef)
        {
            Connection.LocationDefs.Add(locationDef);
        }

        /// <summary>
        /// Gives Dispatcher.Invoke a concrete delegate type for AddLocation.
        /// </summary>
        private delegate void AddLocationHandler(LocationDef locationDef);

        #endregion
    }
}
