/*
 * Builds a WPF dialog that creates a new schema plan or edits an existing one. Construction loads
 * the logical topologies, the point and line feature classes that are not support classes of any
 * topology, and the plan's settings sorted by caption. It then binds the name box to the plan with
 * two validation rules. Each control change re-runs SetCreateSaveButtonStatus, which checks the
 * error collector and ControlsAreValid to enable Create or Save. Creating a feature class or
 * saving the plan runs through a continuous StatusForm whose callback returns its result in an
 * ObjectContainer.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Validation;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using log4net;
using Autodesk.Map.IM.Schematics.Core;
using Binding = System.Windows.Data.Binding;
using ComboBox = System.Windows.Controls.ComboBox;
using MenuItem = System.Windows.Controls.MenuItem;
using TextBox = System.Windows.Controls.TextBox;
using Autodesk.Map.IM.Tools.Localization;

#endregion Imports

#region NameSpace

namespace Autodesk.Map.IM.Administrator.Schematics
{
  public partial class SchemaPlanForm : Window
  {

    #region Variables
	
    /// <summary>
    /// Source of the topologies, feature classes, location definitions and attribute metadata that
    /// every loader and validation rule reads.
    /// </summary>
    private Autodesk.Map.IM.Data.TBConnection connection;
    private Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan schemaPlan;
    private Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan> schemaPlanList;
    /// <summary>
    /// Settings of the plan; assigning through the Settings property also sorts their default view
    /// by caption.
    /// </summary>
    private Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSettingList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting> settings;
    /// <summary>
    /// Filled in the constructor before InitializeComponent, because the topology combo box binds
    /// to it.
    /// </summary>
    private ObservableCollection<Autodesk.Map.IM.Data.Doc.Topologies.Topology> filteredTopologyCollection = new ObservableCollection<Autodesk.Map.IM.Data.Doc.Topologies.Topology>();
    private readonly ILog logger = LogManager.GetLogger(typeof(SchemaPlanForm));
    /// <summary>
    /// Key of the setting that ControlsAreValid requires to be a positive floating-point number.
    /// </summary>
    private const string MULTILINE_OFFSET_KEY = "MultilineOffset";

    #endregion Variables

	#region Delegates

	/// <summary>
	/// The delegate to Save SchemaPlan in background
	/// </summary>
	/// <returns></returns>
	private delegate bool SaveSchemaPlanHandler();

	#endregion Delegates
	
    #region Construction

	/// <summary>
    /// SchemaPlanForm (Connection, SchemaPlanList) 
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="schemaPlanList"></param>
    public SchemaPlanForm(Autodesk.Map.IM.Data.TBConnection connection, Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan> schemaPlanList)
      : this(connection, new Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan>(connection).CreateSchemaPlan(), schemaPlanList)
    { }


    /// <summary>
    /// SchemaPlanForm (Connection, Schema Plan, Schema Plan List) 
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="schemaPlan"></param>
    /// <param name="schemaPlanList"></param>
    public SchemaPlanForm(Autodesk.Map.IM.Data.TBConnection connection, Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan schemaPlan, Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan> schemaPlanList)
    {
      // Connection and SchemaPlan must be assigned first, because the settings list, the topology
      // loop and the loaders all read them.
      Connection = connection;
      SchemaPlan = schemaPlan;
      SchemaPlanList = schemaPlanList;

      // Goes through the property setter, so the settings view is already sorted when the list box
      // is bound in InitializeUI.
      this.Settings = new Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSettingList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting>(SchemaPlan);

      // Only logical topologies, on which schema plans are built, are offered. The topology combo box binds to this collection by
      // element name, so it has to be filled before InitializeComponent creates the bindings.
      foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Connection.Topologies)
      {
        if (topology.Type == Autodesk.Map.IM.Data.TopologyType.Logical)
        {
          filteredTopologyCollection.Add(topology);
        }
      }
      // The named controls only exist after InitializeComponent, so InitializeUI and
      // InitializeBinding must run after it.
      InitializeComponent();

      InitializeUI();
      InitializeBinding();
      // Set last; the "Name" binding made in InitializeBinding resolves against this plan once it
      // is the DataContext.
      this.DataContext = schemaPlan;
    }
	
    #endregion Construction

    #region Properties

    /// <summary>
    /// Gets and sets the connection
    /// </summary>
    public Autodesk.Map.IM.Data.TBConnection Connection
    {
      get { return connection; }
      set { connection = value; }
    }

    /// <summary>
    /// Gets and sets the selected SchemaPlan
    /// </summary>
    public Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan SchemaPlan
    {
      get { return schemaPlan; }
      set { schemaPlan = value; }
    }

    /// <summary>
    /// Gets and sets the schemaPlanList
    /// </summary>
    private Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlanList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan> SchemaPlanList
    {
      get { return schemaPlanList; }
      set { schemaPlanList = value; }
    }

    /// <summary>
    /// Gets and sets the Schema Setting
    /// </summary>
    public Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSettingList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting> Settings
    {
      get { return settings; }
      set
      {
        settings = value;
        // Sorting changes the shared default view, so any control bound to the same collection
        // shows the caption order.
        SortCollection(settings);
      }
    }

    /// <summary>
    /// Public so the XAML binding can read it; replacing the collection after InitializeComponent
    /// does not rebind the combo box by itself.
    /// </summary>
    public ObservableCollection<Autodesk.Map.IM.Data.Doc.Topologies.Topology> FilteredTopologyCollection
    {
        get { return filteredTopologyCollection; }
        set { filteredTopologyCollection = value; }
    }
    #endregion Properties

    #region Methods

    /// <summary>
    /// Sort the collection by the caption
    /// </summary>
    /// <param name="collection"></param>
    private void SortCollection(ICollection collection)
    {
      // A null collection, for example before settings are assigned, is left alone.
      if (collection == null) { return; }
      ICollectionView collectionView = CollectionViewSource.GetDefaultView(collection);

      if (collectionView.CanSort)
      {
        // Clearing first stops repeated assignments from stacking duplicate sort descriptions;
        // Refresh reapplies the new order. A view that cannot sort keeps the original order.
        collectionView.SortDescriptions.Clear();
        SortDescription sd = new SortDescription("Caption", ListSortDirection.Ascending);
        collectionView.SortDescriptions.Add(sd);
        collectionView.Refresh();
      }
    }

    /// <summary>
    /// Initializes the UI controls
    /// </summary>
    private void InitializeUI()
    {
      this.nameTBox.Focus();

      // Each pair holds an enum value and its localized text, which is what the combo box shows.
      IList<KeyValuePair<Enum, string>> typesList = EnumLocalize.GetList(typeof(SchemaTypes));
      // Remove compares the whole key/value pair. The Undef entry only drops out if its
      // localized text is exactly empty.
      typesList.Remove(new KeyValuePair<Enum, string>(SchemaTypes.Undef, string.Empty));
      this.typesCBox.ItemsSource = typesList;

      // Sorts by the pair's localized text, so the order follows the display language and not the
      // enum values.
      SortDescription sortTypes = new SortDescription(@"Value", ListSortDirection.Ascending);
      ((CollectionView)this.typesCBox.Items).SortDescriptions.Add(sortTypes);

      // set the schema setting collection
      this.settingsLBox.ItemsSource = this.Settings;
      // A plan without settings hides the settings group; OnSchemaPlanTypeChanged evaluates this
      // again later.
      if (this.Settings.Count == 0)
      {
        this.SettingsGBox.Visibility = Visibility.Collapsed;
      }

      // Both loaders read the plan's current feature classes, so the plan must be set before these
      // calls.
      LoadPointFCs();
      LoadLineFCs();

      // A new plan gets the Create button. For an existing plan the type, topology and location
      // grids are locked, so only the name and settings stay editable, and Save replaces Create.
      if (SchemaPlan.New)
      {
        this.Title = Autodesk.Map.IM.Administrator.Properties.Resources.CreateSchemaPlanTitle;
        this.CreateBTN.Visibility = Visibility.Visible;
        this.SaveBTN.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.Title = Autodesk.Map.IM.Administrator.Properties.Resources.EditSchemaPlanTitle;
        this.typesCBox.IsEnabled = false;
        this.topologyCBox.IsEnabled = false;
        this.LocationPointGrid.IsEnabled = false;
        this.LocationLineStringGrid.IsEnabled = false;
        this.CreateBTN.Visibility = Visibility.Collapsed;
        this.SaveBTN.Visibility = Visibility.Visible;

      }
    }

    /// <summary>
    /// Initializes the UI Bindings
    /// </summary>
    private void InitializeBinding()
    {
      // Turns the lambda into the property name string, used to look up the metadata of the
      // location definition's name attribute.
      string nameMemberName = ReflectionUtilities.GetPropertyName((Autodesk.Map.IM.Data.Doc.LocationDef def) => def.Name);
      // When the attribute reports no maximum length, 0 is used for both the text box limit and
      // the range rule.
      int maxLength = connection.GetAttribute(typeof(Autodesk.Map.IM.Data.Doc.LocationDef), nameMemberName).GetMaxLength() ?? 0;
      this.nameTBox.MaxLength = maxLength;

      StringRangeValidationRule nameRule = new StringRangeValidationRule()
      {
        MinimumLength = 1,
        MaximumLength = maxLength,
        ErrorMessage = string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.SchematicsNameRange, maxLength),
      };

      // Checks the typed name against the connection's existing location definitions.
      LocationNameValidationRule locationNameRule = new LocationNameValidationRule()
      {
        LocationDefList = Connection.LocationDefs,
        ErrorMessage = Autodesk.Map.IM.Administrator.Properties.Resources.SchematicNameAlreadyExists
      };

      // For an existing plan the rule is given the plan's current name; a new plan leaves it
      // unset.
      if (!SchemaPlan.New)
      {
        locationNameRule.CurrentLocationName = this.SchemaPlan.Name;
      }

      // PropertyChanged validates on every keystroke. NotifyOnValidationError raises validation
      // error events for the text box, in addition to the error collector check in
      // SetCreateSaveButtonStatus.
      Binding binding = new Binding("Name")
      {
        UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
        Mode = BindingMode.TwoWay,
        NotifyOnValidationError = true
      };

      // The length rule runs before the duplicate-name rule.
      binding.ValidationRules.Add(nameRule);
      binding.ValidationRules.Add(locationNameRule);

      this.nameTBox.SetBinding(TextBox.TextProperty, binding);
    }

    /// <summary>
    /// Loads the Point Feature Classes
    /// </summary>
    private void LoadPointFCs()
    {
      // -1 serves as the ID when the plan has no point feature class, so no candidate matches it.
      long fcId = -1L;
      FeatureClass fc = schemaPlan.PointFeatures;
      if (fc != null)
      {
        fcId = fc.ID;
      }

      this.pointsCBox.Items.Clear();
      List<FeatureClass> fcList = new List<FeatureClass>();
      // Starts with every point feature class of the connection.
      foreach (FeatureClass item in Connection.FeatureClasses)
      {
        if (item.Type == FeatureClassType.Point)
        {
          fcList.Add(item);
        }
      }

      // Removes the support feature classes of all topologies, not only logical ones. Removal uses
      // the list's equality check on FeatureClass.
      foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Connection.Topologies)
      {
        foreach (FeatureClass sfc in topology.SupportFeatureClasses)
        {
          fcList.Remove(sfc);
        }
      }

      // Orders the list by caption using the ordinal comparer defined at the end of this class.
      fcList.Sort(new FeatureClassCaptionComparer());

      FeatureClass fcLocalized = null;
      // Finds the list instance whose ID equals the plan's. Example: if the plan holds a class
      // with ID 17, it is switched to the ID-17 object in the combo box, so the selection refers
      // to an item actually in the list. If there is no match, the plan keeps its value.
      foreach (FeatureClass item in fcList)
      {
        this.pointsCBox.Items.Add(item);
        if (item.ID == fcId)
        {
          fcLocalized = item;
        }
      }
      if (fcLocalized != null)
      {
        schemaPlan.PointFeatures = fcLocalized;
      }
    }

    /// <summary>
    /// Loads the Line Feature Classes
    /// </summary>
    private void LoadLineFCs()
    {
      // Same steps as LoadPointFCs, but for line string feature classes and the plan's
      // LineFeatures.
      long fcId = -1L;
      FeatureClass fc = schemaPlan.LineFeatures;
      if (fc != null)
      {
        fcId = fc.ID;
      }

      this.linesCBox.Items.Clear();
      List<FeatureClass> fcList = new List<FeatureClass>();
      foreach (FeatureClass item in Connection.FeatureClasses)
      {
        if (item.Type == FeatureClassType.LineString)
        {
          fcList.Add(item);
        }
      }

      foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Connection.Topologies)
      {
        foreach (FeatureClass sfc in topology.SupportFeatureClasses)
        {
          fcList.Remove(sfc);
        }
      }
      // Sorted by caption like the point list.
      fcList.Sort(new FeatureClassCaptionComparer());

      // The plan is re-pointed to the list instance with the same ID, as for points.
      FeatureClass fcLocalized = null;
      foreach (FeatureClass item in fcList)
      {
        this.linesCBox.Items.Add(item);
        if (item.ID == fcId)
        {
          fcLocalized = item;
        }
      }
      if (fcLocalized != null)
      {
        schemaPlan.LineFeatures = fcLocalized;
      }
    }

    /// <summary>
    /// Replace spaces with underscore
    /// </summary>
    /// <param name="schemaPlanName"></param>
    private string ReplaceSpaceWithUnderscore(string schemaPlanName)
    {
      // Null or empty input is returned unchanged; otherwise every space becomes an underscore,
      // e.g. "Water Net_X" becomes "Water_Net_X".
      if (!String.IsNullOrEmpty(schemaPlanName))
        schemaPlanName = schemaPlanName.Replace(" ", "_");
      return schemaPlanName;
    }

    /// <summary>
    /// Controls flagged by the error collector disable the button before the field checks run. The
    /// button is enabled only when there are none and ControlsAreValid passes.
    /// </summary>
    private void SetCreateSaveButtonStatus()
    {
        if (errorCollector.InvalidControls != null && errorCollector.InvalidControls.Count > 0)
        {
            EnableDisableButton(false);
            return;
        }
        if (ControlsAreValid())
        {
            EnableDisableButton(true);
            return;
        }

        EnableDisableButton(false);
    }
    private void EnableDisableButton(bool buttonStatus)
    {
        // Only the button that InitializeUI made visible is toggled: Create for a new plan, Save
        // otherwise.
        if (this.SchemaPlan.New)
        {
            this.CreateBTN.IsEnabled = buttonStatus;
            return;
        }
        this.SaveBTN.IsEnabled = buttonStatus;
    }
    /// <summary>
    /// Check whether the controls are valid
    /// </summary>
    /// <returns></returns>
    private bool ControlsAreValid()
    {
      // Starts as valid; the checks run in order and the first one that fails decides the result.
      bool isValid = true;

      // A type must be selected, and a type whose localized description is empty counts as not
      // selected.
      if ((this.typesCBox != null && this.typesCBox.SelectedValue == null) || string.IsNullOrEmpty(EnumLocalize.GetEnumDescription((SchemaTypes)this.typesCBox.SelectedValue)))
      {
        isValid = false;
      }
      else if (this.topologyCBox != null && this.topologyCBox.SelectedItem == null)
      {
        isValid = false;
      }
      else if (this.pointsCBox != null && this.pointsCBox.SelectedItem == null)
      {
        isValid = false;
      }
      else if (this.linesCBox != null && this.linesCBox.SelectedItem == null)
      {
        isValid = false;
      }
      else if ((this.nameTBox != null) && (string.IsNullOrEmpty(this.nameTBox.Text) || string.IsNullOrEmpty(this.nameTBox.Text.Trim())))
      {
        isValid = false;
      }
      else
      {
        // Reached only when the combo boxes and the name pass. Each setting is checked according
        // to its key, and the loop stops at the first invalid one.
        foreach (SchemaSetting setting in this.Settings)
        {
          // The value must parse as an integer in the current culture and equal a defined
          // MultilineDistribution value.
          if (typeof(Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.MultilineDistribution).Name == setting.Key)
          {
            int distributionValue;
            if (!int.TryParse(setting.Value, System.Globalization.NumberStyles.Integer, CultureInfo.CurrentCulture, out distributionValue))
            {
              isValid = false;
              break;
            }

            // Each non-matching value sets isValid to false and a match sets it back to true and
            // stops. Example: with defined values 0 and 1, "1" matches on the second pass, while
            // "2" leaves isValid false and ends the outer loop.
            foreach (int intValue in System.Enum.GetValues(typeof(Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.MultilineDistribution)))
            {
              if (intValue == distributionValue)
              {
                isValid = true;
                break;
              }

              isValid = false;
            }

            if (isValid)
            {
              continue;
            }

            break;
          }
          else if (typeof(Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.DirectionPriority).Name == setting.Key)
          {
            int distributionValue;
            if (!int.TryParse(setting.Value, System.Globalization.NumberStyles.Integer, CultureInfo.CurrentCulture, out distributionValue))
            {
              isValid = false;
              break;
            }

            foreach (int intValue in System.Enum.GetValues(typeof(Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting.DirectionPriority)))
            {
              if (intValue == distributionValue)
              {
                isValid = true;
                break;
              }

              isValid = false;
            }

            if (isValid)
            {
              continue;
            }

            break;
          }
          else if (MULTILINE_OFFSET_KEY == setting.Key)
          {
            // Must parse in the current culture and be strictly greater than zero: "0" and "-1.5"
            // fail, and a decimal comma is needed where the culture uses one.
            double distanceValue;
            if (!double.TryParse(setting.Value, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out distanceValue))
            {
              isValid = false;
              break;
            }
            else if (distanceValue <= 0d)
            {
              isValid = false;
              break;
            }

            continue;
          }
          else if (setting.Value == string.Empty)
          {

            isValid = false;
            break;
          }
        }
      }

      return isValid;
    }

    /// <summary>
    /// Creates a new FeatureClass
    /// </summary>
    /// <param name="form"></param>
    /// <param name="statusText"></param>
    private FeatureClass CreateNewFeatureClass(FeatureClassForm form, string statusText)
    {
      // Stays null when no form is passed or the background creation fails.
      FeatureClass createdFeatureClass = null;

      if (form != null)
      {
        try
        {
          // The wait cursor is restored in the finally block even if the status dialog throws.
          this.Cursor = System.Windows.Input.Cursors.Wait;

          // The status form runs CreateFeatureClassBackground. That callback returns nothing, so
          // the created class travels back through resultContainer.
          StatusForm<Object> statusForm = StatusForm<object>.CreateContinuousForm(CreateFeatureClassBackground);
          statusForm.Status = string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormCreatingFeatureClass, form.FeatureClassName);

          ObjectContainer resultContainer = new ObjectContainer();
          // Order must match the indices read in CreateFeatureClassBackground: form at 0,
          // container at 1.
          statusForm.SetParameters(new object[] { form, resultContainer });
          statusForm.ShowDialog();

          // Null when the callback never set the container, which is the case after a handled
          // failure.
          createdFeatureClass = resultContainer.O as FeatureClass;
        }
        finally
        {
          this.Cursor = System.Windows.Input.Cursors.Arrow;
        }
      }

      return createdFeatureClass;
    }

    /// <summary>
    /// Creates a new FeatureClass in background.
    /// </summary>
    /// <param name="form"></param>
    /// <param name="parameters"></param>
    private void CreateFeatureClassBackground(IStatusDisplay form, params object[] parameters)
    {
      // Parameters are cast by position, matching the array built in CreateNewFeatureClass.
      FeatureClassForm fcForm = (FeatureClassForm)parameters[0];
      ObjectContainer resultContainer = (ObjectContainer)parameters[1];
      try
      {
        resultContainer.O = fcForm.CreateFeatureClass();
      }
      catch (FeatureClassNameAlreadyUsedException e)
      {
        System.Windows.Forms.MessageBox.Show(e.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      catch (IMException exc)
      {
        logger.Warn(string.Format(CultureInfo.InvariantCulture, "The following FeatureClass cannot be created:\r\n- Name: {0}\r\n- Caption: {1}\r\n- Type: {2}", fcForm.FeatureClassName, fcForm.FeatureClassCaption, fcForm.FeatureClassType), exc);

        System.Windows.Forms.MessageBox.Show(exc.Message, ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// Event Handler when the schema plan name changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSchemaPlanNameChanged(object sender, TextChangedEventArgs e)
    {
      // Every change handler re-evaluates the Create or Save button state.
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when the schema plan type changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSchemaPlanTypeChanged(object sender, RoutedEventArgs e)
    {
      // Shows the settings group only when the plan has settings, then re-evaluates the button.
      if (this.Settings.Count == 0)
      {
        this.SettingsGBox.Visibility = Visibility.Collapsed;
      }
      else
      {
        this.SettingsGBox.Visibility = Visibility.Visible;
      }
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when the topology changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnTopologyChanged(object sender, RoutedEventArgs e)
    {
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when the feature class point changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnPointFeatureClassChanged(object sender, RoutedEventArgs e)
    {
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when the feature class line string changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnLineStringFeatureClassChanged(object sender, RoutedEventArgs e)
    {
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when the settings change
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSettingsValueChanged(object sender, TextChangedEventArgs e)
    {
      SetCreateSaveButtonStatus();
    }

    /// <summary>
    /// Event Handler when a new point feature class should be created
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnNewPoint(object sender, RoutedEventArgs args)
    {
      // Default name: plan name, underscore, localized point type text, with all spaces turned
      // into underscores.
      string fcName = ReplaceSpaceWithUnderscore(this.schemaPlan.Name + "_" + EnumLocalize.GetEnumDescription(FeatureClassType.Point));
      FeatureClassForm form = new FeatureClassForm(Connection, FeatureClassType.Point, fcName, false);

      // The feature class is created only when the user confirms the dialog with OK.
      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        FeatureClass createdFeatureClass =
          CreateNewFeatureClass(form, Autodesk.Map.IM.Administrator.Properties.Resources.
                                        SchematicsCreatePointFeatureClass); ;
        if (createdFeatureClass != null)
        {
          // The collection is reset before LoadPointFCs so the rebuilt list includes the new
          // class. The plan is then pointed at the reloaded instance found by ID.
          Connection.FeatureClasses.Reset();

          LoadPointFCs();
          schemaPlan.PointFeatures = Connection.FeatureClasses[createdFeatureClass.ID];
        }
      }
    }

    /// <summary>
    /// Event Handler when a new line feature class should be created
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnNewLine(object sender, RoutedEventArgs args)
    {
      // Line string counterpart of OnNewPoint: the same naming, creation, reset and reload steps.
      string fcName = ReplaceSpaceWithUnderscore( this.schemaPlan.Name + "_" + EnumLocalize.GetEnumDescription(FeatureClassType.LineString));
      FeatureClassForm form = new FeatureClassForm(Connection, FeatureClassType.LineString, fcName, false);

      if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        FeatureClass createdFeatureClass =
          CreateNewFeatureClass(form, Autodesk.Map.IM.Administrator.Properties.Resources.
                                        SchematicsCreateLineStringFeatureClass); ;
        if (createdFeatureClass != null)
        {
          // Reset has to come before LoadLineFCs, otherwise the new class would be missing from
          // the combo box.
          Connection.FeatureClasses.Reset();

          LoadLineFCs();
          schemaPlan.LineFeatures = Connection.FeatureClasses[createdFeatureClass.ID];
        }
      }
    }

    /// <summary>
    /// Event Handler for saving the schema plan
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnSave(object sender, RoutedEventArgs args)
    {
      // Re-checks the field rules at click time; the error collector is not consulted here.
      if (ControlsAreValid())
      {
        StatusForm<Object> statusForm = StatusForm<object>.CreateContinuousForm(SaveSchemaPlanInBackground);
        statusForm.Status = string.Format(Autodesk.Map.IM.Administrator.Properties.Resources.SaveSchemaPlan, SchemaPlan.Name);

        ObjectContainer resultContainer = new ObjectContainer();
        // Order must match the indices read in SaveSchemaPlanInBackground: plan, settings,
        // container.
        statusForm.SetParameters(new object[] { SchemaPlan, this.Settings, resultContainer });
        statusForm.ShowDialog();

        // The dialog closes after the status form whether the save succeeded or not; the
        // container's true or false becomes the DialogResult.
        this.DialogResult = (Boolean?)resultContainer.O;
        this.Close();
      }
      else
      {
        System.Windows.MessageBox.Show(Autodesk.Map.IM.Administrator.Properties.Resources.CannotSaveSchemaPlan, Autodesk.Map.IM.Administrator.Properties.Resources.CannotSaveSchemaPlanTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
      }
    }

    /// <summary>
    /// Event Handler for saving the schema plan in background
    /// </summary>
    /// <param name="form"></param>
    /// <param name="parameters"></param>
    private void SaveSchemaPlanInBackground(IStatusDisplay form, params object[] parameters)
    {
      Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan schemaPlan = (Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaPlan)parameters[0];
      Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSettingList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting> settings = (Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSettingList<Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting>)parameters[1];
      ObjectContainer resultContainer = (ObjectContainer)parameters[2];

      bool result;
      // When the callback already runs on the UI thread, Save is called directly. Otherwise
      // Dispatcher.Invoke runs it synchronously on the UI thread and returns its bool.
      if (this.Dispatcher.CheckAccess())
      {
        result = SaveSchemaPlan();
      }
      else
      {
        result = (bool)this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal,
            new SaveSchemaPlanHandler(SaveSchemaPlan));
      }

      if (result)
      {
        // Set to true before the settings are saved. The first setting that fails logs, shows an
        // error, sets false and returns, so later settings are not attempted.
        resultContainer.O = true;

        foreach (Autodesk.Map.IM.Schematics.Core.BusinessObjects.SchemaSetting setting in settings)
        {
          if (!setting.Save())
          {
            logger.Warn(string.Format(CultureInfo.InvariantCulture, "An error occured during saving the following setting:\r\n- Caption: {0}\r\n- Key: {1}\r\n- Value: {2}", setting.Caption, setting.Key, setting.Value));

            Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Autodesk.Map.IM.Administrator.Properties.Resources.SaveSettingFailed, Autodesk.Map.IM.Administrator.Properties.Resources.SaveSettingFailedTitle, TaskDialogButtons.OK, TaskDialogIcons.Error);
            resultContainer.O = false;
            return;
          }
        }
      }
      else
      {
        // When the plan itself fails to save, none of the settings are saved.
        resultContainer.O = false;

        logger.Warn(string.Format(CultureInfo.InvariantCulture, "An error occured during saving the following schema plan:\r\n- Name: {0}", schemaPlan.Name));
        Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(Autodesk.Map.IM.Administrator.Properties.Resources.SaveSchemaPlanFailed, Autodesk.Map.IM.Administrator.Properties.Resources.SaveSchemaPlanFailedTitle, TaskDialogButtons.OK, TaskDialogIcons.Error);
      }
    }

    /// <summary>
    /// Save SchemaPlan
    /// </summary>
    /// <returns></returns>
    private bool SaveSchemaPlan()
    {
      // Saves the form's SchemaPlan property, which is the same object OnSave passes to the
      // background callback.
      return SchemaPlan.Save();

    }

    /// <summary>
    /// Event Handler for cancel command
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnCancel(object sender, RoutedEventArgs args)
    {
      // An existing plan is reset to drop the edits that the two-way bindings wrote into it. A new
      // plan is not reset.
      if (!this.SchemaPlan.New)
      {
        this.SchemaPlan.Reset();
      }

      this.DialogResult = false;
      this.Close();
    }

    /// <summary>
    /// Event Handler when help should be shown
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnHelp(object sender, RoutedEventArgs args)
    {
      HelpUtility.ShowDesktopHelp(Autodesk.Map.IM.Administrator.Properties.Resources.help_CreateSchematics);
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// Compares FeatureClasses by their caption.
    /// </summary>
    private class FeatureClassCaptionComparer : IComparer<FeatureClass>
    {
      #region IComparer<FeatureClass> Members

      /// <summary>
      /// Null items or empty captions compare as equal (0). Otherwise the comparison is ordinal, so
      /// uppercase letters sort before lowercase: "Zeta" comes before "alpha".
      /// </summary>
      public int Compare(FeatureClass fc1, FeatureClass fc2)
      {
        if (fc1 == null || fc2 == null)
        {
          return 0;
        }

        if (string.IsNullOrEmpty(fc1.Caption) || string.IsNullOrEmpty(fc2.Caption))
        {
          return 0;
        }

        return string.Compare(fc1.Caption, fc2.Caption, StringComparison.Ordinal);
      }

      #endregion
    }

    #endregion Classes
  }
}
#endregion NameSpace
