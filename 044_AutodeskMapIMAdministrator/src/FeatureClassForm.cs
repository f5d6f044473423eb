using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Label = System.Windows.Forms.Label;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Binding=System.Windows.Forms.Binding;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Util.Help;
using JetBrains.Annotations;
using log4net;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using ListBox = System.Windows.Forms.ListBox;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Forms.RadioButton;
using TabControl = System.Windows.Forms.TabControl;
using TabPage = System.Windows.Forms.TabPage;
using TextBox = System.Windows.Forms.TextBox;
using Attribute=Autodesk.Map.IM.Data.Attribute;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Administrator
{
  using AreaTopology = Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology;
  using Utility = Autodesk.Map.IM.Data.Utility;
	internal class FeatureClassForm : System.Windows.Forms.Form
	{
      /// <summary>
      /// Connection used for schema lookups, validation and writes; each constructor assigns it
      /// before anything reads it.
      /// </summary>
      private TBConnection tbConnection;
      /// <summary>
      /// Topic the new class is created under. It is set from the constructor's parent arguments,
      /// then replaced whenever cbxTopics changes selection or a topic is created through the link.
      /// HandleCreateFeatureClassClick refuses OK while it is null.
      /// </summary>
      private Topic _parentTopic;
      /// <summary>
      /// Passed unchanged to the FeatureClass constructor in CreateFeatureClass. It holds the
      /// parent class's ID when a parent class was given, long.MinValue when only a topic was
      /// given, and the field default 0 when neither was.
      /// </summary>
      private long _parentFeatureClassID;
		  internal GeometrySettingsControl gsControl;

      /// <summary>
      /// Set from the Yes/No prompt in HandleCreateFeatureClassClick when a model class is chosen;
      /// ApplyModelFeatureClassSettings copies the model's missing attributes only when it is true.
      /// </summary>
      private bool createMissingModelAttributes;

	    /// <summary>
	    /// The class being edited. It stays null in create mode and in topic mode, and
	    /// SaveModelFeatureClassSettings relies on that to do nothing in those modes.
	    /// </summary>
	    private FeatureClass featureClass;

      /// <summary>
      /// Filled by HandleEditFeatureClassClick from the perimeter buffer box when the job tab is
      /// present; otherwise it keeps its default 0, which JobBuffer then returns.
      /// </summary>
      private double jobBuffer;
      /// <summary>
      /// Sample feature that the template preview is evaluated against. The edit constructor gives
      /// its empty attributes sample values so the preview has text for the tokens.
      /// </summary>
      private Feature dummyFeature;

	    /// <summary>
	    /// Set only by SetEditMode; butOK_Click uses it to choose between the edit checks and the
	    /// create checks.
	    /// </summary>
	    private bool isEdit;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
    private System.Windows.Forms.Panel pnlButtons;
    private System.Windows.Forms.TabPage tabPageJobSettings;
    private System.Windows.Forms.Label lblUnit;
    private System.Windows.Forms.TextBox tbxPerimeterBuffer;
    private System.Windows.Forms.Label lblAdditionalBuffer;
    private System.Windows.Forms.ComboBox cbxPerimeterFC;
    private System.Windows.Forms.Label lblPerimeterFC;
    private System.Windows.Forms.TabPage tabPageFeatureExplorerSettings;
    private System.Windows.Forms.Panel pnlFill;
    private System.Windows.Forms.Panel pnlFillFill;
    private System.Windows.Forms.Label lblFcDisplayPreview;
    private System.Windows.Forms.TextBox tbxDisplayPreview;
    private System.Windows.Forms.Panel pnlFillTop;
    private System.Windows.Forms.Panel pnlFillTopFill;
    private System.Windows.Forms.TextBox tbxTemplate;
    private System.Windows.Forms.Label lblStringEditor;
    private System.Windows.Forms.Button btnPaste;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.Button btnCut;
    private System.Windows.Forms.Panel pnlFillTopTop;
    private System.Windows.Forms.ListBox lbItemsRightSide;
    private System.Windows.Forms.ListBox lbItemsLeftSide;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.Label lblItemsToDisplayForFc;
    private System.Windows.Forms.Panel pnlTop;
    private System.Windows.Forms.Label lblDefineDisplaySettings;
	    /// <summary>
	    /// Parallel to lbItemsRightSide.Items: entry i is the template token that btnAdd_Click
	    /// inserts when right-hand item i is selected. It is rebuilt from scratch each time the
	    /// left list changes selection.
	    /// </summary>
	    private List<string> representationValues;
    private Button btnHelp;
    private IContainer components;
	  private ErrorProvider errorProvider;
	  private FeatureClassValidator featureClassValidator;
    private ToolTip toolTipView;
    private TabPage tabPageFeatureClassProperties;
    private FlowLayoutPanel pageGeneralflowLayoutPanel;
    private Panel panelType;
    private FlowLayoutPanel flowLayoutPanel1;
    private RadioButton checkCreateNew;
    private RadioButton checkCreateFromView;
    private Panel panelView;
    private ListBox listViews;
    private Label label2;
    private Panel panelFeatureclass;
    private TextBox tbxFeatureClassName;
    private CheckBox cbxReadOnly;
    private LinkLabel lblCreateTopic;
    private Label lblFeatureClassName;
    private TextBox tbxFeatureClassCaption;
    private Label lblModelFeatureClass;
    private Label lblTopic;
    private Label lblFeatureClassCaption;
    private ComboBox cbxModelFeatureClass;
    private ComboBox cbxTopics;
    private ComboBox cbxFeatureClassType;
    private Label label1;
    private TabPage tabPagePointFeatureClassSettings;
    internal PointFeatureClassSettings pointFeatureClassSettingsControl;
      private TabPage tabPageGeomSettings;
      private TabControl tabControl;
    private Panel panelGeom;
    private Label lblGeom;
    private Label lblCreateFC;
    private ToolTip toolTipButton;
      /// <summary>
      /// Combo entry pairing a localized caption with its FeatureClassType. ToString supplies the
      /// text the combo box displays, and selection code compares the FeatureClassType property.
      /// </summary>
      private class ComboBoxItemFeatureClassType
        {
            private FeatureClassType _type;
            private string _text;

            public ComboBoxItemFeatureClassType(string text, FeatureClassType type)
            {
                _text = text;
                _type = type;
            }

            public FeatureClassType FeatureClassType
            {
                get
                {
                    return _type;
                }
            }

          public override string ToString()
            {
                return _text;
            }
        }
        
        #region functions
        /// <summary>
        /// Constructor for creating a new topologic object.
        /// </summary>
        /// <param name="tbConnection">The connection.</param>
        public FeatureClassForm(TBConnection tbConnection, FeatureClassType defaultType, string defaultName, bool nameIsReadOnly)
          : this(tbConnection, null, null, defaultType, true, defaultName, nameIsReadOnly)
		{
        }

        /// <summary>
        /// Same as the previous overload, with the name locked. Because nameIsReadOnly is passed as
        /// true, a null or empty defaultName makes the private constructor throw
        /// ArgumentNullException.
        /// </summary>
        public FeatureClassForm(TBConnection tbConnection, FeatureClassType defaultType, string defaultName)
            : this(tbConnection, null, null, defaultType, true, defaultName, true)
        {
        }

        /// <summary>
        /// Creates a child feature class under the given topic or parent class. The type starts at
        /// Attribute and stays selectable, and no name is preset.
        /// </summary>
        public FeatureClassForm(TBConnection tbConnection, Topic parentTopic, FeatureClass parentFeatureClass)
            : this(tbConnection, parentTopic, parentFeatureClass, FeatureClassType.Attribute, false, null, false)
		{
        }
        
        /// <summary>
        /// Constructor for creating a new topologic object as a child to the given object.
        /// </summary>
        private FeatureClassForm([NotNull]TBConnection tbConnection, Topic parentTopic,FeatureClass parentFeatureClass,
          FeatureClassType defaultType, bool typeIsReadOnly, string defaultName, bool nameIsReadOnly)
		{
            #region Preconditions
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            // A locked name box could never be filled in, so a fixed name must be supplied; for
            // example, nameIsReadOnly true with defaultName "" throws here.
            if (nameIsReadOnly)
            {
                if (defaultName == null || defaultName.Length == 0)
                {
                    throw new ArgumentNullException("defaultName", "The defaultName parameter can not be null when nameIsReadOnly is true.");
                }
            }
            #endregion

			// InitializeComponent has to run before anything else, because the controls and the
			// error provider used below are created there.
			InitializeComponent();
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

		  this.tbConnection = tbConnection;
      // Removes the job and explorer tabs, which create mode does not use. The fixed width it sets
      // is replaced by CalculateWidth at the end of this constructor.
      SetCreateMode();

      bool isRootFeatureClass = true;

      // Decides whether the Label type is offered and which topic and parent ID are kept. Trace: a
      // parent class with LabelID -1 and type Polygon keeps isRootFeatureClass true, so Label is
      // listed. A parent with LabelID 0 or type Dimension drops it, and so does a topic given
      // without a parent class.
      if (parentFeatureClass != null)
        {
            if (parentFeatureClass.LabelID >= 0 || parentFeatureClass.Type == FeatureClassType.Dimension)
            {
                // anotation feature classes only
                isRootFeatureClass = false;
            }

            _parentTopic = parentFeatureClass.ParentTopic;
            _parentFeatureClassID = parentFeatureClass.ID;
        }
        else if (parentTopic != null) 
        {
          isRootFeatureClass = false;
          _parentTopic = parentTopic;
          _parentFeatureClassID = long.MinValue;
        }

        // Must run before the type selection loop below, which searches the items this adds.
        LoadFeatureClassTypes(isRootFeatureClass);

        gsControl.Connection = this.tbConnection;
        // The SRID panel is switched off. The coordinate system is preset by FillUpSRIDCombo from
        // the parent class, or from the connection default when there is no parent class.
        gsControl.SRIDPanelEnabled = false;
        // Coordinate extents are hidden when the database type string is exactly "SQLite"
        // (ordinal, case-sensitive comparison). The edit constructors repeat the same test.
        gsControl.ShowMinMax =
          !(string.Equals("SQLite", tbConnection.Identifier.DatabaseType, StringComparison.Ordinal));

        ICsDescription csDesc;
        
        if (parentFeatureClass != null)
        {
            csDesc = parentFeatureClass.CoordinateSystem; 
        }
        else
        {
            //never return null but the default cs description
            csDesc = tbConnection.DefaultCoordinateSystem;
        }
        gsControl.FillUpSRIDCombo(this.tbConnection.Identifier, this.tbConnection, csDesc);
        // A connection default of 3 dimensions maps to setting 1, and any other value maps to 2.
        // The edit constructor applies the same mapping to the edited class's dimensions.
        gsControl.DimensionSettings = (tbConnection.DefaultDimension == 3 ? 1 : 2);


        //Select the right GeometryType
        foreach (ComboBoxItemFeatureClassType geoType in this.cbxFeatureClassType.Items)
        {
            // Selecting an item raises cbxFeatureClassType_SelectedIndexChanged, which enables
            // gsControl for every type except Attribute. If defaultType is not among the loaded
            // items, for example Label when it was left out, nothing is selected.
            if (geoType.FeatureClassType == defaultType)
            {
                this.cbxFeatureClassType.SelectedItem = geoType;
                break;
            }
        }

        // LoadTopics selects _parentTopic when it was set above, so the topic combo shows the
        // parent's topic.
        LoadTopics();
        
		    // The topic can be chosen, or a new one created, only for a class with no parent topic
		    // or parent class; otherwise the topic is fixed.
		    lblCreateTopic.Enabled = cbxTopics.Enabled = (parentTopic == null && parentFeatureClass == null);

        // Creates the validator that the next line and the name assignment below depend on.
        SetUpFeatureClassValidatorBindings();
        // A single assignment chain: when the name is locked, both the name box and the
        // validator's table-existence check are turned off.
        tbxFeatureClassName.Enabled = featureClassValidator.TableExistenceValidationEnabled = !nameIsReadOnly;

        if (defaultName != null)
        {
            // this is deferred setting the property intentionally, after the table existence flag above;
            // otherwise a fixed name whose table exists would get a validation error.
            featureClassValidator.NameProperty = defaultName;
            featureClassValidator.CaptionProperty = defaultName;
        }
        // Fills the model combo, with its blank first entry selected, so ModelFeatureClass returns
        // null until the user picks a class.
        InitModelFeatureClassList();
        // The overloads that take a default type pass true here, so their type cannot be changed;
        // the child-class overload passes false.
        cbxFeatureClassType.Enabled = !typeIsReadOnly;

        // Sizes the form to fit the tab headers left after SetCreateMode removed two pages.
        this.Width = this.CalculateWidth();
    }

    /// <summary>
    /// Fills the type combo in a fixed order. The Label entry is added only when the flag is true,
    /// so a search of the items for Label finds nothing otherwise. Items are appended without
    /// clearing, so each constructor calls this once.
    /// </summary>
    private void LoadFeatureClassTypes(bool isRootFeatureClass)
    {
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Attribute, FeatureClassType.Attribute));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Centroid, FeatureClassType.Centroid));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Collection, FeatureClassType.Collection));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.CompoundLineString, FeatureClassType.CompoundLineString));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.CompoundPolygon, FeatureClassType.CompoundPolygon));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Dimension, FeatureClassType.Dimension));
      if (isRootFeatureClass)
      {
        cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Label, FeatureClassType.Label)); // only as child-feature class
      }
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.LineString, FeatureClassType.LineString));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Polygon, FeatureClassType.Polygon));
      cbxFeatureClassType.Items.Add(new ComboBoxItemFeatureClassType(Properties.Resources.Point, FeatureClassType.Point));
    }

      public FeatureClassForm (TBConnection connection, FeatureClass featureClass)
		{
			if(featureClass == null) return;
          
        this.featureClass = featureClass;
        this.tbConnection = connection;
			InitializeComponent();
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

			// The validator has to exist before SetEditMode, which switches off its
			// table-existence check, and before the name and caption are assigned below.
			SetUpFeatureClassValidatorBindings();
			SetEditMode(connection);

			// Name and caption are assigned through the validator rather than the text boxes,
			// because FeatureClassName and FeatureClassCaption read them back from it.
			featureClassValidator.NameProperty = featureClass.Name;
			featureClassValidator.CaptionProperty = featureClass.Caption;
                        
            // only allow label feature classes as child feature classes
          LoadFeatureClassTypes(featureClass.Type == FeatureClassType.Label);
          
          //Select the right GeometryType
			foreach( ComboBoxItemFeatureClassType geoType in this.cbxFeatureClassType.Items)
			{	
				// Finds the edited class's type; the Label entry exists here only because the call
				// above passes true for Label classes. The selection raises
				// cbxFeatureClassType_SelectedIndexChanged with featureClass already set.
				if( geoType.FeatureClassType == featureClass.Type)
				{
					this.cbxFeatureClassType.SelectedItem = geoType;
					break;
				}
			}

		    // The topic combo holds only the class's own topic, selected at index 0; SetEditMode
		    // has already disabled it.
		    cbxTopics.Items.Add(featureClass.ParentTopic);
            cbxTopics.SelectedIndex = 0;
            
            // The job tab stays only for job-enabled classes that are not attribute tables.
            // Otherwise it is removed, and HandleEditFeatureClassClick then skips the buffer
            // check.
            if (featureClass.IsJobEnabled && !featureClass.IsAttributeTable)
			{
                this.FillPerimeterCombo(connection, featureClass);

				if (featureClass.PerimeterFeatureClass != null)
				{
                    // The filter in FillPerimeterCombo can leave out the class's current perimeter
                    // class, for example one that has a perimeter class of its own. It is added
                    // back so it can still be shown as selected.
                    if (!((IList) cbxPerimeterFC.Items).Contains(featureClass.PerimeterFeatureClass))
                    {
                        cbxPerimeterFC.Items.Add(featureClass.PerimeterFeatureClass);
                    }
					this.cbxPerimeterFC.SelectedItem = featureClass.PerimeterFeatureClass;
				}

                // Formatted in the current culture to match the current-culture parse in
                // HandleEditFeatureClassClick, so an unchanged value parses back.
                tbxPerimeterBuffer.Text = featureClass.JobBuffer.ToString(CultureInfo.CurrentCulture);
			}
			else
			{
				tabControl.TabPages.Remove(tabPageJobSettings);
			}


		  // The geometry control is disabled for attribute tables, and its SRID and
		  // tolerance/buffer parts are disabled for every edited class.
		  gsControl.Enabled = !featureClass.IsAttributeTable;
        gsControl.SRIDPanelEnabled = false;
        gsControl.ToleranceBufferEnabled = false;
        gsControl.ShowMinMax =
          !(string.Equals("SQLite", tbConnection.Identifier.DatabaseType, StringComparison.Ordinal));

        gsControl.Connection = featureClass.Connection;
		  gsControl.SelectedFeatureClass = featureClass;
        gsControl.DimensionSettings = (featureClass.Dimensions == 3 ? 1 : 2);

        cbxReadOnly.Checked = featureClass.ReadOnly;
        // The read-only checkbox caption depends on whether the class's table exists, and the
        // model combo is disabled when the table does not exist.
        cbxReadOnly.Text = featureClass.TableDoesNotExist ? Properties.Resources.FcReadOnlyTableNotExists :
                                                            Properties.Resources.FcReadyOnlyTableExists;
        cbxModelFeatureClass.Enabled = !featureClass.TableDoesNotExist;

        this.btnAdd.Image = IconAsImage.GetIconAsImage("HlnkFwd");
        this.btnCopy.Image = IconAsImage.GetIconAsImage("Copy");
        this.btnCut.Image = IconAsImage.GetIconAsImage("Cut");
        this.btnPaste.Image = IconAsImage.GetIconAsImage("Paste");

        // Selecting the first category raises lbItemsLeftSide_SelectedIndexChanged, which fills
        // the right list and representationValues with the attribute tokens.
        this.lbItemsLeftSide.SelectedIndex = 0;
        // The label texts from the designer serve as format strings: their {0} receives the class
        // caption and the class name.
        this.lblItemsToDisplayForFc.Text = string.Format(lblItemsToDisplayForFc.Text, this.featureClass.Caption);
        this.lblFcDisplayPreview.Text = string.Format(lblFcDisplayPreview.Text, this.featureClass.Name);

        // For an existing table, the row with the smallest primary key is loaded as the preview
        // feature. With primary key FID the condition reads FID = (select min(FID) from <table
        // name as the SQL builder writes it>).
        if (this.featureClass.Exists())
        {
            try
            {
                StringBuilder nameCondition = new StringBuilder();
                // Only the table name is appended directly; the {0} placeholders are filled with
                // the primary key name by the string.Format call below.
                nameCondition.Append("{0} = (select min({0}) from ");
                var schemaInfo = connection.GetSchemaInfo();
                var table = schemaInfo.GetTable(this.featureClass.Name);
                var builder = connection.CreateSqlBuilder();
                builder.AppendTableName(nameCondition, table);
                nameCondition.Append(")");

                FeatureList demoSource = this.featureClass.GetFeatures(true,
                             string.Format(nameCondition.ToString(),
                             this.featureClass.Attributes.PrimaryKey.Name));
                // An empty table leaves dummyFeature null, so the fallback below builds one.
                if (demoSource.Count != 0)
                {
                    dummyFeature = demoSource[0];
                }
            }
            catch(DatabaseException exp)
            {
              // Connectivity errors are rethrown, so the constructor fails. Other database errors
              // only mean there is no sample row; they are logged at Info level.
              if (exp is DatabaseConnectivityException || exp is NotConnectedToDbException)
              {
                throw;
              }
              LogManager.GetLogger(GetType()).Info("Unable to get demonstration feature for template.", exp);
            }
        }

        if (dummyFeature == null)
        {
            // Fallback used when the table is missing or empty, or the query failed; the loop
            // below fills the empty attributes of the new feature.
            dummyFeature = this.featureClass.CreateFeature(123);
        }

        // Only DBNull attributes get sample values. Values read from a real row are kept, so the
        // preview shows real data where it exists.
        foreach (Attribute attr in dummyFeature.Attributes)
        {
            if (attr.IsDBNull)
            {
                switch (attr.Type)
                {
                    case DataType.Boolean:
                        // Booleans get 1, and dates and times get the current moment; types not
                        // listed in this switch stay empty.
                        attr.Value = 1;
                        break;

                    case DataType.Date:
                    case DataType.Time:
                        attr.Value = DateTime.Now;
                        break;

                    case DataType.Char:
                    case DataType.Text:
                    case DataType.Varchar2:
                    case DataType.NVarchar2:
                    case DataType.Blob:
                        // Fills the resource pattern with the class and attribute captions
                        // compacted by GetStringForDummyValue, then cuts the result to the column
                        // length. With Length 10 and a 25-character result, only the first 10
                        // characters remain.
                        string classValue = GetStringForDummyValue(featureClass.Caption);
                        string attrValue = GetStringForDummyValue(attr.Caption);
                        string attributeValue =
                            string.Format(Properties.Resources.TemplateDummyStringAttributeValue, classValue, attrValue);
                        if (attr.Length < attributeValue.Length)
                        {
                            attributeValue = attributeValue.Substring(0, attr.Length);
                        }
                        attr.Value = attributeValue;
                        break;

                    case DataType.Number:
                        bool domainValueSet = false;
                        // A numeric column that references a domain gets the ID of the domain's
                        // first entry, or null for an empty domain, so domain tokens in the
                        // template resolve. The first relation that has a parent domain wins.
                        foreach (Relation relation in connection.Relations[featureClass.Name, attr.Name])
                        {
                            if (relation.ParentDomain != null)
                            {
                                Domain domain = relation.ParentDomain;
                                attr.Value = domain.Entries.Count == 0 ? null : (long?)domain.Entries[0].ID;
                                domainValueSet = true;
                                break;
                            }
                        }
                        if (!domainValueSet)
                        {
                            // Without a domain, the sample number is shaped by the column's
                            // precision and scale in GetNumberForDummyValue.
                            attr.Value = GetNumberForDummyValue(attr.Precision, attr.Scale);
                        }
                        break;
                }
            }
        }

        //if this value is empty in the database it will not be set with the correct default.        
        if (string.IsNullOrEmpty(featureClass.Representation)) {
          // Setting the text raises tbxTemplate_TextChanged, which evaluates the template on
          // dummyFeature; that is why dummyFeature is assigned above, before this point.
          this.tbxTemplate.Text = FeatureClass.DefaultRepresentation;
        }
        else {
          this.tbxTemplate.Text = featureClass.Representation;
        }
        //Set up controls for ElevationXSpecified property
        //Enabled unless the parent feature class is a polygon feature class.
        if (featureClass.Dimensions > 2 && 
          featureClass.Type != FeatureClassType.Polygon && featureClass.Type != FeatureClassType.CompoundPolygon)
        {
          // Within the 3D non-polygon case, a Polygon or CompoundPolygon parent turns the checkbox
          // off, and any other parent, or none, turns it on. Classes with two dimensions or of a
          // polygon type skip this block, and the checkbox keeps its current Enabled state.
          if (featureClass.ParentFeatureClass != null &&
              (featureClass.ParentFeatureClass.Type ==FeatureClassType.CompoundPolygon ||
               featureClass.ParentFeatureClass.Type == FeatureClassType.Polygon))
          {
            pointFeatureClassSettingsControl.cbxUserDefinedElevation.Enabled = false;
          }
          else
          {
            pointFeatureClassSettingsControl.cbxUserDefinedElevation.Enabled = true;
          }
        }
       
        


        // The checkbox texts are replaced by resource prompts, and each box is checked from the
        // class's stored flag.
        pointFeatureClassSettingsControl.cbxUserDefinedElevation.Text = Properties.Resources.PromptZValue;
        pointFeatureClassSettingsControl.cbxUserDefinedElevation.Checked = featureClass.UserDefinedElevation;

        pointFeatureClassSettingsControl.cbxUserDefinedOrientation.Text = Properties.Resources.PromptOrientationValue;
        pointFeatureClassSettingsControl.cbxUserDefinedOrientation.Checked = featureClass.UserDefinedOrientation;

        // Rebuilt here so that the stored model class can be selected from it.
        this.InitModelFeatureClassList();
        
        //Select the corresponding model FC in the list
        if (featureClass.ModelFeatureClass != null)
        {
            this.cbxModelFeatureClass.SelectedItem = featureClass.ModelFeatureClass;
        }
        
        // The settings control receives the class's current flags. HandleEditFeatureClassClick
        // later compares them with the control's values to detect attributes that would be
        // dropped.
        this.pointFeatureClassSettingsControl.PointnumberAttribute = this.featureClass.DefaultPointNumberAttributeDefined;
        this.pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes = this.featureClass.DefaultReliabilityAndAccuracyAttributesDefined;
        this.pointFeatureClassSettingsControl.UserDefinedOrientation = featureClass.UserDefinedOrientation;
        this.pointFeatureClassSettingsControl.UserDefinedElevation = featureClass.UserDefinedElevation;

        this.Width = this.CalculateWidth();

    }

		public FeatureClassForm(TBConnection connection, Topic topic)
		{
			if(topic == null) return;
          
            this.tbConnection = connection;
			InitializeComponent();
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);

			SetUpFeatureClassValidatorBindings();
			SetEditMode(connection);

			// The title set by SetEditMode is replaced for topic mode.
			this.Text = Properties.Resources.EditFeatureClassesTitle;

			//Can not edit name because of feature classes might exist which uses this name but not 
			//in the tbConnection given
			this.tbxFeatureClassCaption.Enabled = false;
		  

			// The perimeter combo leaves out every job-enabled class of the topic, so none of them
			// can be picked as a perimeter.
			FillPerimeterCombo(connection, topic);

			bool jobEnablingFeatureClassExist = false;
			if (topic.HasFeatureClasses)
			{
				// Each job-enabled, non-attribute class overwrites the buffer text. The loop stops
				// at the first one whose perimeter class is in the combo and selects that class;
				// if none qualifies, the buffer of the last job-enabled class visited remains.
				foreach (FeatureClass featureClass in topic.FeatureClasses)
				{
					if (featureClass.IsJobEnabled && !featureClass.IsAttributeTable)
					{
                        tbxPerimeterBuffer.Text = featureClass.JobBuffer.ToString(CultureInfo.CurrentCulture);
                        
                        jobEnablingFeatureClassExist = true;
						if (featureClass.PerimeterFeatureClass != null &&
                            ((IList) cbxPerimeterFC.Items).Contains(featureClass.PerimeterFeatureClass))
						{
							this.cbxPerimeterFC.SelectedItem = featureClass.PerimeterFeatureClass;
							break;
						}
					}
				}
			}

		    if (!jobEnablingFeatureClassExist)
		    {
		        tabControl.TabPages.Remove(tabPageJobSettings);
		        // This width change is superseded by the CalculateWidth call at the end of the
		        // constructor.
		        Width -= 50;
		    }

		    // Of the five designer pages, topic mode keeps only the point, geometry and, when
		    // present, job tabs.
		    tabControl.TabPages.Remove(tabPageFeatureExplorerSettings);
		    tabControl.TabPages.Remove(tabPageFeatureClassProperties);
        
        gsControl.Connection = connection;
        gsControl.SRIDPanelEnabled = false;
        gsControl.ToleranceBufferEnabled = false;
        gsControl.ShowMinMax =
                  !(string.Equals("SQLite", tbConnection.Identifier.DatabaseType, StringComparison.Ordinal));
        
        // Dimensions, model class and caption cannot be changed for a whole topic.
        gsControl.DimensionEnabled = false;

        cbxModelFeatureClass.Enabled = false;

        Width = CalculateWidth();
		}
        
        /// <summary>
        /// Calculates the width of the form the calculation is a bit complicated because the tab visibility properties
        /// are not updated immediatly.
        /// </summary>
        /// <returns></returns>
        private int CalculateWidth()
        {
            // Sums the header rectangles of the pages still in the tab control and adds 32. With
            // three headers of 90 pixels each, the form becomes 302 pixels wide.
            int width = 0;
            for (int i = 0, length = tabControl.TabPages.Count; i < length; i++)
            {
                Rectangle tabRect = tabControl.GetTabRect(i);
                width += tabRect.Width;
            }
            return width + 32;
        }

        protected override void OnClosed(EventArgs e)
        {
          // Stops the SRID combo's asynchronous coordinate-system loading before the form finishes
          // closing.
          this.gsControl.cbxSRID.CancelSrsLoadingAsynch();
          base.OnClosed(e);
        }

        #endregion functions (public)

        #region eventhandling

		private void cbxFeatureClassType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Raised whenever a type is selected, including the selections made by the
			// constructors. Attribute classes get no geometry settings, so gsControl is disabled
			// for them; the featureClass passed below is null in create mode.
			FeatureClassType selectedType = ((ComboBoxItemFeatureClassType) this.cbxFeatureClassType.SelectedItem).FeatureClassType;
			switch (selectedType)
			{
				case FeatureClassType.Attribute:
					gsControl.Enabled = false;
					break;

				default:
					gsControl.Enabled = true;
					break;
			}

            //Will enable/disalbe depending on cbx selected value and the feature class type.
            pointFeatureClassSettingsControl.SetEnabledState(featureClass, selectedType);
        }

        private void cbxTopics_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The as-cast yields null when nothing is selected, and HandleCreateFeatureClassClick
			// then rejects the OK click.
			_parentTopic = cbxTopics.SelectedItem as Topic;
		}

		/// <summary>
		/// butOK carries DialogResult.OK from the designer, so a click closes the dialog unless a
		/// check sets DialogResult to None. That is how each failed check below keeps the form
		/// open.
		/// </summary>
		private void butOK_Click(object sender, EventArgs e)
		{
			//Check name
            if (!featureClassValidator.IsValid)
            {
                //featureClassValidator.IsValid returns false if there are unsupported values in the text boxes
                //so we need to check the NotifyInvalidProperties and show a message box.
                if (!featureClassValidator.NotifyInvalidProperties())
                {
                    // Shown only when NotifyInvalidProperties returned false; the validator's
                    // Error text is the detail line.
                    TaskDialog.Show(this, Properties.Resources.ErrorCouldNotCreateOrUpdateFeatureClass,
                                    ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error,
                                    featureClassValidator.Error, false);
                }

				DialogResult = DialogResult.None;
				return;
			}

			if (isEdit)
			{
				HandleEditFeatureClassClick();
			}
			else 
			{
				HandleCreateFeatureClassClick();
			}
		}

	    private void HandleEditFeatureClassClick()
	    {
	        // Clears error icons from earlier attempts; ErrorProvider.Clear removes them from all
	        // controls, including the template box.
	        errorProvider.Clear();

	        //Check buffer
	        if (tabControl.TabPages.Contains(tabPageJobSettings))
	        {
	            decimal jobBufferTest;
	            // The text is parsed with the current culture into jobBuffer, and its
	            // invariant-culture string must then also parse as decimal. decimal.TryParse does
	            // not accept exponents by default, so a value printed in exponent notation, such
	            // as 1e20 ("1E+20"), is rejected even though the double parse succeeded.
	            if (!double.TryParse(tbxPerimeterBuffer.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out jobBuffer)
	                ||
	                !decimal.TryParse(jobBuffer.ToString(CultureInfo.InvariantCulture), out jobBufferTest))
	            {
	                MessageBox.Show(Properties.Resources.EditFcWrongJobBuffer, Properties.Resources.Error,
	                                MessageBoxButtons.OK, MessageBoxIcon.Error);
	                // Switches to the job tab and focuses the buffer box so the user can correct
	                // the value.
	                tabControl.SelectedTab = tabPageJobSettings;
	                tbxPerimeterBuffer.Select();
	                DialogResult = DialogResult.None;
	                return;
	            }
	        }

	        // Unchecking point-number or reliability/accuracy attributes that the class has would
	        // remove them, so the user confirms first. There is one combined prompt when both are
	        // unchecked, otherwise a prompt for the one affected; Cancel keeps the dialog open.
	        if (featureClass.DefaultPointNumberAttributeDefined && !pointFeatureClassSettingsControl.PointnumberAttribute &&
	            featureClass.DefaultReliabilityAndAccuracyAttributesDefined && !pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes)
	        {
	            if (DialogResult.OK !=
	                MessageBox.Show(Properties.Resources.DeletePointNumberAccuracyAndReliabilityAttribute,
	                                ProductInfo.CurrentProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
	            {
	                DialogResult = DialogResult.None;
	                return;
	            }
	        }
	        else if (featureClass.DefaultPointNumberAttributeDefined && !pointFeatureClassSettingsControl.PointnumberAttribute)
	        {
	            if (DialogResult.OK != MessageBox.Show(Properties.Resources.DeletePointNumberAttribute,
	                                                   ProductInfo.CurrentProductName, MessageBoxButtons.OKCancel,
	                                                   MessageBoxIcon.Question))
	            {
	                DialogResult = DialogResult.None;
	                return;
	            }
	        }
	        else if (featureClass.DefaultReliabilityAndAccuracyAttributesDefined &&
	                 !pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes)
	        {
	            if (DialogResult.OK != MessageBox.Show(Properties.Resources.DeleteAccuracyAndReliabilityAttributes,
	                                                   ProductInfo.CurrentProductName, MessageBoxButtons.OKCancel,
	                                                   MessageBoxIcon.Question))
	            {
	                DialogResult = DialogResult.None;
	                return;
	            }
	        }

          // Model changes are saved here, before the caption and extent checks below, so they are
          // written even when one of those checks then keeps the dialog open.
          SaveModelFeatureClassSettings();

          // The caption box is disabled in topic mode, so the empty-caption check applies only
          // when a single class is edited.
          if (tbxFeatureClassCaption.Enabled && featureClassValidator.CaptionProperty.Trim() == "")
	        {
	            MessageBox.Show(Properties.Resources.FeatureClassCaptionCannotBeEmpty, Properties.Resources.Error,
	                            MessageBoxButtons.OK, MessageBoxIcon.Error);
	            DialogResult = DialogResult.None;
	            return;
	        }

	      // No constructor removes the geometry page, so gsControl validates its input on each
	      // Save; a failure switches to that page.
	      if (tabControl.Contains(tabPageGeomSettings) && !gsControl.ValidateUserInput(errorProvider))
	      {
	        tabControl.SelectTab(tabPageGeomSettings);
	        this.DialogResult = DialogResult.None;
	        return;
	      }
	      
        // Each axis needs its minimum strictly below its maximum; for example, MinX 100 with MaxX
        // 100 is rejected.
        if (gsControl.MinX >= gsControl.MaxX ||
                gsControl.MinY >= gsControl.MaxY ||
                gsControl.MinZ >= gsControl.MaxZ)
            {
                MessageBox.Show(Properties.Resources.MinCoordinatesSmallerThanMaxCoordinates, Properties.Resources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
            
	        DialogResult = DialogResult.OK;
	    }

        private void HandleCreateFeatureClassClick()
		{
			//Void any error messages
			errorProvider.Clear();
       
            #region Geom settings

            // Geometry input is validated first, for every type, before the topic and name checks.
            if (!gsControl.ValidateUserInput(errorProvider))
	        {
	            tabControl.SelectTab(tabPageGeomSettings);
	            this.DialogResult = DialogResult.None;
	            return;
	        }
        
            // Same extent rule as in the edit path: min must be below max on X, Y and Z.
            if (gsControl.MinX >= gsControl.MaxX ||
                gsControl.MinY >= gsControl.MaxY ||
                gsControl.MinZ >= gsControl.MaxZ)
            {
                MessageBox.Show(Properties.Resources.MinCoordinatesSmallerThanMaxCoordinates, Properties.Resources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
                return;
            }
        
            #endregion

            #region Check parent topic (not selected)

            // _parentTopic is null when no topic is selected, for example when the connection has
            // no topics.
            if (_parentTopic == null)
            {
                MessageBox.Show(Properties.Resources.NoParentTopicSelected, Properties.Resources.Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.None;
                return;
            }

            #endregion

            // A feature class of the same name already known to the connection blocks creation;
            // the validator's own checks ran earlier in butOK_Click.
            if (tbConnection.FeatureClasses[featureClassValidator.NameProperty] != null)
            {
                MessageBox.Show(String.Format(Properties.Resources.Msg_FeatureClassNameAlreadyUsed, featureClassValidator.NameProperty),
            
                    Properties.Resources.Error);
                this.DialogResult = DialogResult.None;
                return;
            }

            // A view-backed class reuses the selected view's name, so the view needs the companion
            // objects its type requires and an FID column.
            if (checkCreateFromView.Checked)
            {
                string viewName = featureClassValidator.NameProperty;
                ISchemaInfo sInfo = tbConnection.GetSchemaInfo();

                if (FeatureClassType == FeatureClassType.Dimension)
                {

                    // Dimension classes need both <name>_L and <name>_P; the non-short-circuit &
                    // performs both lookups even when the first one fails. For a view V, a missing
                    // V_P alone is enough to reject it.
                    if (!(sInfo.TryGetTable(viewName + "_L", out _) &
                        sInfo.TryGetTable(viewName + "_P", out _)))
                    {
                        MessageBox.Show(Properties.Resources.DimensionViewNeedsPAndL, Properties.Resources.Error);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
                else
                {
                    // Compound line and compound polygon classes need a <name>_L object; other
                    // geometry types need no companion.
                    if ((FeatureClassType == FeatureClassType.CompoundLineString ||
                        FeatureClassType == FeatureClassType.CompoundPolygon)
                        & !sInfo.TryGetTable(viewName + "_L", out _))
                    {
                        MessageBox.Show(Properties.Resources.CompoundViewNeedsL, Properties.Resources.Error);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }

                // FID must be an attribute of the view itself.
                var view = new DBTable(tbConnection, viewName);
                if (!view.Attributes.Contains("FID"))
                {
                    MessageBox.Show(Properties.Resources.ViewNeedsFid, Properties.Resources.Error);
                    DialogResult = DialogResult.None;
                    return;
                }
                try
                {
                    // Any exception while loading or enumerating the attributes is reported with
                    // its message, and the dialog stays open.
                    view.Attributes.Load();
                    // enumerating the attributes reveals unsupported data types
                    foreach (var attribute in view.Attributes)
                    {
                    }
                }
                catch (System.Exception exc)
                {
                    MessageBox.Show(Properties.Resources.ViewContainsUnsuportedDataType + "\n\r" + exc.Message, Properties.Resources.Error);
                    DialogResult = DialogResult.None;
                    return;
                }

            }

            // The answer is only stored here; the attributes are copied later by
            // ApplyModelFeatureClassSettings during CreateFeatureClass.
            if (ModelFeatureClass != null)
            {
                createMissingModelAttributes = MessageBox.Show(Properties.Resources.AddModelAttributes, Properties.Resources.Info, 
                    MessageBoxButtons.YesNo) == DialogResult.Yes;
            }

            // OK is set before the last-used geometry settings are stored, so they are written at
            // this point, before the caller creates the class, and only for non-Attribute types.
            DialogResult = DialogResult.OK;

			//Store geom settings only when at least on feature class was created.
			if(this.FeatureClassType != FeatureClassType.Attribute)
            {
                // Written for all users; a missing coordinate system is stored as "0".
                Database db = new Database(tbConnection, Guid.Empty.ToString());
                db.Write("TOPOBASE", "LAST_DIMENSION", Dependency.AllUsers, gsControl.Dimensions.ToString());
                db.Write("TOPOBASE", "LAST_TOLERANCE", Dependency.AllUsers, gsControl.Tolerance);
                db.Write("TOPOBASE", "LAST_SRID", Dependency.AllUsers, gsControl.CoordinateSystem == null ? 0.ToString() : gsControl.CoordinateSystem.Id.ToString());
			}
    }

	    private void btnHelpClick(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_CreateFeatureClassForm);
        }

        private void tbxFeatureClassName_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the name box. The caption is filled only when the name is
            // non-empty, the name has no validation error and the caption is still empty. "pipe
            // line" becomes "Pipe Line", while ToTitleCase leaves all-capital words such as "PIPE"
            // unchanged.
            if (featureClassValidator == null || featureClassValidator.NameProperty == null)
            {
                return;
            }

            // The property name for the validator's per-property error lookup is taken from the
            // lambda rather than written as a string.
            string propertyName = ReflectionUtilities.GetPropertyName<FeatureClassValidator, string>(fClassVal => fClassVal.NameProperty);
			if (!string.IsNullOrEmpty(featureClassValidator.NameProperty) && 
                string.IsNullOrEmpty(featureClassValidator[propertyName]) &&
                string.IsNullOrEmpty(featureClassValidator.CaptionProperty))
            {
                featureClassValidator.CaptionProperty = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(
                    featureClassValidator.NameProperty);
            }

        }

        private void lblCreateTopic_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On OK the new topic is created, then looked up again by name in tbConnection.Topics.
            // That makes _parentTopic the same instance LoadTopics puts into the combo, so it can
            // be selected there.
            CreateTopicForm ctf = new CreateTopicForm(tbConnection);
            if (ctf.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Topic newTopic = ctf.CreateTopic();
                    if (newTopic != null)
                    {
                        _parentTopic = tbConnection.Topics[newTopic.Name];
                        LoadTopics();
                        
                    }
                }
                catch (IMException exp)
                {
                    // A creation error is reported, and the topic list is left unchanged.
                    DialogResult dr = MessageBox.Show(String.Format(Autodesk.Map.IM.Administrator.Properties.Resources.MainFormOperationFailed,
                                                    exp.Message), ProductInfo.CurrentProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void checkCreateFromView_CheckedChanged(object sender, EventArgs e)
        {
            // Raised on both checking and unchecking, and the name is cleared either way. A
            // view-backed class takes its name from the chosen view, so the name box is disabled
            // and the read-only box is checked.
            panelView.Visible = checkCreateFromView.Checked;
            featureClassValidator.NameProperty = "";
            tbxFeatureClassName.Enabled = !checkCreateFromView.Checked;
            cbxReadOnly.Checked = checkCreateFromView.Checked;
            if (checkCreateFromView.Checked)
            {
                // The view already exists in the schema, so the table-existence check would reject
                // its name.
                featureClassValidator.TableExistenceValidationEnabled = false;

                // LoadViews selects the first view, which raises listViews_SelectedIndexChanged
                // and fills in the name and the type.
                LoadViews();
            }
            else
            {
                featureClassValidator.TableExistenceValidationEnabled = true;
                featureClassValidator.NameProperty = "";
            }

        }

        private void listViews_KeyUp(object sender, KeyEventArgs e)
        {
            // F5 reloads the views, picking up views created since the list was filled.
            if (e.KeyCode == Keys.F5)
            {
                LoadViews();
                e.Handled = true;
            }
        }

        private void CreateFeatureClassForm_Load(object sender, EventArgs e)
        {

            this.Icon = Icons.GetWindowIcon(Autodesk.Map.IM.Administrator.Properties.Resources.TopobaseAdminIconName);

            // The view panel starts hidden; checkCreateFromView_CheckedChanged shows it.
            panelView.Visible = false;
            Refresh();

            // Name and caption lengths are limited to the TB_DICTIONARY column lengths, falling
            // back to 0 when no length is known.
            tbxFeatureClassName.MaxLength = AttributeCache.GetAttribute(tbConnection, "TB_DICTIONARY", "F_CLASS_NAME").GetMaxLength() ?? 0;
            tbxFeatureClassCaption.MaxLength = AttributeCache.GetAttribute(tbConnection, "TB_DICTIONARY", "CAPTION").GetMaxLength() ?? 0;
        }

        private void FeatureClassForm_Closing(object sender, CancelEventArgs e)
        {
            // Registered by SetUpFeatureClassValidatorBindings; detaches the text boxes from the
            // validator as the form closes.
            RemoveFeatureClassValidatorBindings();
        }
 

        private void listViews_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the view's displayed text as the feature class name and derives the type from
            // the view's geometry.
            featureClassValidator.NameProperty = listViews.Text;
            SetFeatureClassType(featureClassValidator.NameProperty);
        }

        private void SetFeatureClassType(string viewname)
        {
            // Starts as Attribute and stays so unless the view has a GEOM column containing a
            // point, polygon or line string.
            FeatureClassType fileType = FeatureClassType.Attribute;
            ISchemaInfo sinfo = tbConnection.GetSchemaInfo();

            ITable table;
            IAttribute attr;
            if (sinfo.TryGetTable(viewname, out table) && table.TryGetAttribute("GEOM", out attr))
            {
                // table has geom?
                fileType = FeatureClassType.Attribute;

                //determine geom type or schema table
                Query q = new Query();
                QTable t = new QTable(table);
                QField f = new QField(attr);
                try
                {
                    // Rows are scanned until the first non-null geometry of one of the three
                    // kinds. Null geometries and other geometry types are skipped, so a view whose
                    // GEOM values are all null stays Attribute.
                    foreach (Record record in q.Select(f).From(t).Execute(tbConnection))
                    {
                        Geometry geometry = record.GetGeometry(0);
                        if (geometry != null)
                        {
                            // Qualified with its namespace because System.Drawing.Point is also in
                            // scope.
                            if (geometry is Autodesk.Map.IM.Graphic.Point)
                            {
                                fileType = FeatureClassType.Point;
                                break;
                            }
                            else if (geometry is Polygon)
                            {
                                fileType = FeatureClassType.Polygon;
                                break;
                            }
                            else if (geometry is LineString) // there's no fallback from point to polygon; so first
                            {                                // check if it's a point. if not => linestring => last chance
                                fileType = FeatureClassType.LineString;
                                break;
                            }
                        }
                    }
                }
                catch (TableViewNotExistsException)
                {
                }
                catch (MissingOrInvalidColumnNameException)
                {
                }
            }

            // select it
            foreach (ComboBoxItemFeatureClassType item in cbxFeatureClassType.Items)
            {
                // The loop has no break, but each type is added once by LoadFeatureClassTypes, so
                // at most one item matches. Selecting it raises
                // cbxFeatureClassType_SelectedIndexChanged.
                if (item.FeatureClassType == fileType)
                {
                    this.cbxFeatureClassType.SelectedItem = item;
                }
            }
        }


        private void listViews_MouseMove(object sender, MouseEventArgs e)
        {
            // The list box's Tag holds the last mouse position. A move reported at the same
            // position returns early, so the tooltip is reset only when the pointer actually
            // moves.
            var listBox = (ListBox)sender;


            System.Drawing.Point? oldPoint = null;
            if (listBox.Tag is System.Drawing.Point)
            {
                oldPoint = (System.Drawing.Point)listBox.Tag;
            }

            var newPoint = e.Location;
            if (oldPoint != null && oldPoint.Equals(newPoint))
            {
                return;
            }

            listBox.Tag = newPoint;

            string tooltipText = null;
            // IndexFromPoint returns -1 outside any item; then tooltipText stays null and is
            // passed as the tooltip text.
            int item = listViews.IndexFromPoint(e.Location);
            if (item > -1)
            {
                var o = listViews.Items[item];
                if (o is KeyValueItem)
                {
                    // The tooltip shows the item's Value, a colon, then its Key on the next line;
                    // LoadViews builds the items from the view definition and the view name.
                    tooltipText = String.Format("{0}:\n{1}",
                        ((KeyValueItem)o).Value, ((KeyValueItem)o).Key);
                }
            }
            this.toolTipView.SetToolTip(listViews, tooltipText);
        }
        #endregion 

        #region properties
        public string FeatureClassName
		{
			get
			{
				// Read from the validator, which is bound to the name box, not from the text box
				// itself.
				return featureClassValidator.NameProperty;
			}
		}

		public string FeatureClassCaption
		{
			get
			{
                // Whitespace is trimmed from both ends; null or empty captions are returned as
                // they are.
                string classCaption = featureClassValidator.CaptionProperty;
                if (!String.IsNullOrEmpty(classCaption))
                {
		            classCaption = classCaption.Trim();
                }
                return classCaption;
			}
		}


		public FeatureClassType FeatureClassType
		{
			get
			{
				// Requires a selected item. With none, the cast gives null, and reading its
				// FeatureClassType throws NullReferenceException.
				FeatureClassType type = ((ComboBoxItemFeatureClassType) this.cbxFeatureClassType.SelectedItem).FeatureClassType;
				return type;
			}
		}

        public FeatureClass ModelFeatureClass
        {
            get
            {
                // Index 0 is the blank entry InitModelFeatureClassList adds, meaning no model
                // class.
                if (cbxModelFeatureClass.SelectedIndex == 0)
                {
                    return null;
                }
                return (FeatureClass)cbxModelFeatureClass.SelectedItem;
            }
        }
        
        public long PerimeterFeatureClassID
		{
			get
			{
                // The first item is a placeholder string from FillPerimeterCombo, so selecting it,
                // or nothing at all, yields -1.
                object selectedItem = cbxPerimeterFC.SelectedItem;
				if (selectedItem is FeatureClass)
				{
					return ((FeatureClass)selectedItem).ID;
				}
                else 
                {
                    return -1;
                }
			}
		}

        /// <summary>
        /// Determines if the new feature class is read only.
        /// </summary>
        public bool ReadOnly
        {
            get { return cbxReadOnly.Checked; }
        }

        public bool UserDefinedElevation
        {
          get { return pointFeatureClassSettingsControl.UserDefinedElevation; }
        }
        public bool UserDefinedOrienation
        {
          get { return pointFeatureClassSettingsControl.UserDefinedOrientation;}
        }

        public double JobBuffer
        {
            get { return jobBuffer; }
        }

        public string Representation
        {
          // Returns the raw template text; whether the preview evaluated successfully is not
          // checked here.
          get { return tbxTemplate.Text; }
        }
        #endregion

        /// <summary>
        /// Nearly all mandatory settings in this class will be initialized, except the ones, that cannot be auto-filled
        /// and are given in non-ModifyMode (like name and caption or parentFeatureClass/-Topic)
        /// </summary>
        public FeatureClass CreateFeatureClass()
        {
          FeatureClass fc = null;
          // Reads the controls' current state, so it gives the intended result after the dialog
          // returned OK in create mode.
          bool createFromView = checkCreateFromView.Checked;
          // Attribute and Dimension classes are created without geometry settings. Every other
          // type passes the dimensions, tolerance, coordinate system, spatial mask and extents
          // from gsControl.
          if (this.FeatureClassType == FeatureClassType.Attribute ||
                    this.FeatureClassType == FeatureClassType.Dimension)
          {
            fc = new FeatureClass(tbConnection, FeatureClassName, FeatureClassCaption, FeatureClassType, _parentTopic, _parentFeatureClassID);
            // ReadOnly is assigned before Create, so the class is created with the flag already
            // set.
            fc.ReadOnly = cbxReadOnly.Checked;
            fc.Create(createFromView);
          }
          else
          {
            fc = new FeatureClass(tbConnection, FeatureClassName, FeatureClassCaption, FeatureClassType,
              _parentTopic, _parentFeatureClassID, gsControl.Dimensions, gsControl.Tolerance,
              gsControl.CoordinateSystem, gsControl.SpatialMask, gsControl.MinX, gsControl.MaxX, gsControl.MinY,
              gsControl.MaxY, gsControl.MinZ, gsControl.MaxZ);
            fc.ReadOnly = cbxReadOnly.Checked;
            fc.Create(createFromView);

            if (FeatureClassType == FeatureClassType.Point && pointFeatureClassSettingsControl.PointnumberAttribute)
            {
              fc.AddDefaultPointNumberAttribute();
            }

            if (FeatureClassType == FeatureClassType.Point && pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes)
            {
              fc.AddDefaultReliabilityAndAccuracyAttributes();
            }

            // Orientation and elevation flags apply only to Point and Centroid classes, and each
            // change is saved with its own Update.
            if (FeatureClassType == FeatureClassType.Point || FeatureClassType == FeatureClassType.Centroid)
            {
              if (pointFeatureClassSettingsControl.UserDefinedOrientation)
              {
                fc.UserDefinedOrientation = true;
                fc.Update();
              }
            }
            if (FeatureClassType == FeatureClassType.Point || FeatureClassType == FeatureClassType.Centroid)
            {
              if (pointFeatureClassSettingsControl.UserDefinedElevation)
              {
                fc.UserDefinedElevation = true;
                fc.Update();
              }
            }

            // For 3D classes, elevation input is forced off where the geometry belongs to a
            // polygon: on a polygon class and its children, or on a class whose parent is a
            // polygon. Trace: a 3D Point class under a Polygon parent with elevation checked is
            // first saved with true above, then saved again with false here.
            if (fc.Dimensions > 2)
            {
              if (fc.Type == FeatureClassType.Polygon || fc.Type ==FeatureClassType.CompoundPolygon)
              {
                foreach (FeatureClass child in fc.ChildFeatureClasses)
                {
                  child.UserDefinedElevation = false;
                  child.Update();
                }
                fc.UserDefinedElevation = false;
                fc.Update();
              }
              else
              {
                if (fc.ParentFeatureClass !=null)
                {
                  if (fc.ParentFeatureClass.Type ==FeatureClassType.Polygon || fc.ParentFeatureClass.Type == FeatureClassType.CompoundPolygon)
                  {
                    fc.UserDefinedElevation = false;
                    fc.Update();
                  }
                }
              }
            }
          }
          
          if (fc != null)
          {
            // Read-only is pushed down to every descendant through SetChildFeatureClassesReadOnly,
            // and the model settings are then stored for the new class.
            if (fc.ReadOnly)
            {
              //set also all children to read only
              this.SetChildFeatureClassesReadOnly(fc, true);
            }
            this.ApplyModelFeatureClassSettings(fc);
          }

          return fc;
        }

        private void SetCreateMode()
        {
            this.Text = Properties.Resources.FeatureClassFormCreateTitle;
            tabControl.TabPages.Remove(tabPageJobSettings);
            tabControl.TabPages.Remove(tabPageFeatureExplorerSettings);
            // This fixed width is replaced by CalculateWidth when the create constructor finishes.
            this.Width = 450;
        }

        private void SetEditMode(TBConnection connection)
        {
            // Requires the validator to exist, since this method turns off its table-existence
            // check. Setting isEdit routes butOK_Click to HandleEditFeatureClassClick.
            this.Text = Properties.Resources.FeatureClassFormEditTitle;
            isEdit = true;
            butOK.Text = Properties.Resources.Save;
            butOK.Enabled = true;

            // The create-only choices are hidden or locked: creation source, view list, name, type
            // and topic.
            panelType.Visible = false;
            panelView.Visible = false;
            tbxFeatureClassName.Enabled = false;
            featureClassValidator.TableExistenceValidationEnabled = false;
            cbxFeatureClassType.Enabled = false;
            lblCreateTopic.Enabled = cbxTopics.Enabled = false;
            lblCreateTopic.Visible = false;
            checkCreateNew.Checked = false;
            // The buffer box starts at 0 in current-culture format; the constructors overwrite it
            // when a job-enabled class supplies a value.
            tbxPerimeterBuffer.Text = 0.ToString(CultureInfo.CurrentCulture);
            SetUnitLabel(connection);
        }

        private void lbItemsLeftSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds lbItemsRightSide and representationValues together so that index i in one
            // matches index i in the other. Index 0 lists attributes, 1 dictionary and topic
            // values, 2 units and 3 separator characters.
            int index = lbItemsLeftSide.SelectedIndex;
            lbItemsRightSide.Items.Clear();
            representationValues = new List<string>();
            switch (index)
            {
                case 0:
                    //Attributes, fill with all Attributes of the featureclass
                    var attrs = new List<Attribute>();
                    // Relies on featureClass being set, as it is in single-class edit mode, where
                    // the edit constructor first raises this handler.
                    foreach (var attr in featureClass.Attributes)
                    {
                        if (attr.Type != DataType.Geometry)
                        {
                            attrs.Add(attr);
                        }
                    }

                    // Sorted by caption, ignoring case in the current culture.
                    attrs.Sort(delegate(Attribute x, Attribute y) { return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption); });
                    foreach (Attribute attr in attrs)
                    {
                        this.lbItemsRightSide.Items.Add(attr.Caption);
                        Domain dom = null;
                        // The domain comes from the first parent relation whose child column
                        // matches the attribute name (case-insensitive) and whose parent table is
                        // a known domain.
                        foreach (Relation rel in featureClass.ParentRelations)
                        {
                            if (string.Equals(rel.ChildColumnName, attr.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                                dom = featureClass.Connection.Domains[rel.ParentTableName];
                                if (dom != null)
                                {
                                    break;
                                }
                            }
                        }

                        // Without a domain the token is the attribute name in braces, for example
                        // {STATUS}.
                        if (dom == null)
                        {
                            representationValues.Add("{" + attr.Name + "}");
                        }
                        else
                        {
                            //Check, whether more than one attribute of the feature class has
                            //a relation to the same domain; in this case, they can not be distinct
                            //by domain name only
                            bool anotherRelationToSameDomainExists = false;
                            // Example: attributes STATE_A and STATE_B that both reference domain
                            // D_STATE give {D_STATE[STATE_A].Value} and {D_STATE[STATE_B].Value},
                            // while a single referencing attribute gives {D_STATE.Value}.
                            foreach (Relation rl in featureClass.ParentRelations)
                            {
                                if (string.Equals(dom.Name, rl.ParentTableName, StringComparison.InvariantCultureIgnoreCase)
                                    &&
                                    !string.Equals(attr.Name, rl.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    anotherRelationToSameDomainExists = true;
                                    break;
                                }
                            }
                            if (anotherRelationToSameDomainExists)
                            {
                                representationValues.Add("{" + dom.Name + "[" + attr.Name + "].Value}");
                            }
                            else
                            {
                                representationValues.Add("{" + dom.Name + ".Value}");
                            }
                        }
                    }
                    break;

                case 1:
                    //Tables, fill with defaults
                    lbItemsRightSide.Items.Add(Properties.Resources.RepresentationValueCaption);
                    representationValues.Add("{TB_DICTIONARY.Caption}");
                    lbItemsRightSide.Items.Add(Properties.Resources.RepresentationValueName);
                    representationValues.Add("{TB_DICTIONARY.F_Class_Name}");
                    lbItemsRightSide.Items.Add(Properties.Resources.RepresentationValueTopic);
                    representationValues.Add("{TB_TOPIC[TB_DICTIONARY.Topic_ID].Caption}");
                    // Tokens for the attribute's class caption and name are offered only when the
                    // class has an F_CLASS_ID_ATTR column.
                    if (featureClass.Attributes.Contains("F_CLASS_ID_ATTR"))
                    {
                        this.lbItemsRightSide.Items.Add(Properties.Resources.RepresentationValueAttrCaption);
                        representationValues.Add("{TB_DICTIONARY[F_CLASS_ID_ATTR].Caption}");
                        this.lbItemsRightSide.Items.Add(Properties.Resources.RepresentationValueAttrName);
                        representationValues.Add("{TB_DICTIONARY[F_CLASS_ID_ATTR].F_Class_Name}");
                    }
                    break;

                case 2:
                    //Units, fill with all names of the unit types according to the given dependencies
                    var units = new List<UnitTypeDefinition>();
                    // Unit types other than Unknown are listed, sorted by default caption, and
                    // each token names its unit type, for example {TB_UNIT[Length].Symbol}.
                    foreach (UnitTypeDefinition unit in UnitTypeDefinitions.UnitTypeDefs())
                    {
                        if (unit.UnitType != MeasuringUnitType.Unknown)
                        {
                            units.Add(unit);
                        }
                    }
                    units.Sort(delegate(UnitTypeDefinition x, UnitTypeDefinition y)
                               {
                                   return StringComparer.CurrentCultureIgnoreCase.Compare(x.DefaultCaption, y.DefaultCaption);
                               });
                    
                    foreach (UnitTypeDefinition unit in units)
                    {
                        this.lbItemsRightSide.Items.Add(unit.DefaultCaption);
                        representationValues.Add("{TB_UNIT[" + unit.UnitType.ToString() + "].Symbol}");
                    }
                    break;

                case 3:
                    //other values, fill with simple strings
                    string[] stringsForCaptions =
                        {
                            Properties.Resources.RepresentationSpace, Properties.Resources.RepresentationComma,
                            Properties.Resources.RepresentationFullStop, Properties.Resources.RepresentationColon,
                            Properties.Resources.RepresentationQuotation, Properties.Resources.RepresentationHyphen,
                            Properties.Resources.RepresentationVerticalBar
                        };
                    string[] stringsForDefaults = { " ", ",", ".", ":", "\"", "-", "|" };

                    // Sorting both arrays with the captions as keys keeps each caption paired with
                    // its literal character after the order changes.
                    Array.Sort(stringsForCaptions, stringsForDefaults, StringComparer.CurrentCultureIgnoreCase);
                    for (int i = 0; i < stringsForCaptions.Length; i++)
                    {
                        lbItemsRightSide.Items.Add(stringsForCaptions[i]);
                        representationValues.Add(stringsForDefaults[i]);
                    }
                    break;
            }//END SWITCH
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Replaces the template's current selection with the token for the selected right-hand
            // item, or inserts it at the caret, then selects the inserted token. Example: text
            // "ab", caret at 1 and token "{X}" give "a{X}b" with characters 1 to 3 selected.
            int index = lbItemsRightSide.SelectedIndex;
            if (index >= 0)
            {
                int selStart = tbxTemplate.SelectionStart;
                int selLength = tbxTemplate.SelectionLength;
                string text = tbxTemplate.Text;
                if (selLength > 0)
                {
                    text = text.Remove(selStart, selLength);
                }
                text = text.Insert(selStart, representationValues[index]);
                // Assigning the text raises tbxTemplate_TextChanged, which refreshes the preview.
                tbxTemplate.Text = text;
                tbxTemplate.Select(selStart, representationValues[index].Length);
                // Moves focus back to the template box so the new selection is visible.
                tbxTemplate.Select();
            }
        }
        
        private void tbxTemplate_TextChanged(object sender, EventArgs e)
        {
            // Evaluates the template against dummyFeature, which has to be set before any template
            // text is assigned; the edit constructor does this in that order.
            Feature feature = dummyFeature;	// convenience variable
            string val;
            if (feature.GetStringForUser(this.tbxTemplate.Text, out val))
            {
                // Clear removes every error icon on the form, not only the template's.
                this.errorProvider.Clear();
            }
            else
            {
                this.errorProvider.SetError(this.tbxTemplate, Properties.Resources.FeatureRepresentationInvalid);
                // An invalid template gets an error icon and an empty preview.
                val = string.Empty;
            }
            this.tbxDisplayPreview.Text = val;
        }

        private void btnCut_Click(object sender, EventArgs e)
        {
            // The edit buttons are not tab stops; Select returns focus to the template after each
            // action.
            tbxTemplate.Cut();
            tbxTemplate.Select();
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            tbxTemplate.Copy();
            tbxTemplate.Select();
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            tbxTemplate.Paste();
            tbxTemplate.Select();
        }

        private void SetUnitLabel(TBConnection connection)
        {
            // The label shows the symbol of the connection's length unit, inserted into the
            // jobEnablingUnitText resource.
            UnitDefinition area = UnitDefinitions.UnitDef(
               connection.GetUnit(MeasuringUnitType.Length));


            lblUnit.Text = String.Format(Properties.Resources.jobEnablingUnitText,
                area.DefaultSymbol);
        }

        /// <summary>
		/// Fills the perimeter ComboBox. A Feature Class appears in the list if it is
		/// a polygon feature class and if it is not used for job enabling. This is checked
		/// by TopologyOffset, Areas and Intersections. The ComboBox is also disabled if
		/// the Feature Class does not allow a perimeter feature class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="featureClass">The Feature Class.</param>
		private void FillPerimeterCombo(TBConnection connection, FeatureClass featureClass)
		{
			// Starts from the shared list, then removes the edited class so it cannot be its own
			// perimeter, and disables the combo when the class allows no perimeter class.
			FillPerimeterCombo(connection);
			if (cbxPerimeterFC.Items.Contains(featureClass))
			{
				cbxPerimeterFC.Items.Remove(featureClass);
			}
            if (!featureClass.PerimeterFeatureClassAllowed)
            {
                this.cbxPerimeterFC.Enabled = false;
            }
		}


        /// <summary>
		/// Fills the perimeter ComboBox. A Feature Class appears in the list if it is
		/// a polygon feature class and if it is not used for job enabling. This is checked
		/// by TopologyOffset, Areas and Intersections.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="topic">The Topic.</param>
		private void FillPerimeterCombo(TBConnection connection, Topic topic)
		{
			FillPerimeterCombo(connection);
			// Removes every job-enabled class of the topic from the list built by the shared
			// overload.
			foreach (FeatureClass fClass in topic.FeatureClasses)
			{
				if (fClass.IsJobEnabled && cbxPerimeterFC.Items.Contains(fClass))
				{
					cbxPerimeterFC.Items.Remove(fClass);
				}
			}
		}

		/// <summary>
		/// Fills the perimeter ComboBox. A Feature Class appears in the list if it is
		/// a polygon feature class and if it is not used for job enabling. This is checked
		/// by TopologyOffset, Areas and Intersections.
		/// </summary>
		/// <param name="connection">The connection.</param>
		private void FillPerimeterCombo(TBConnection connection)
		{
			// The placeholder string at index 0 is selected by default, and
			// PerimeterFeatureClassID maps it to -1. Items are appended without clearing, so this
			// runs once per form.
			cbxPerimeterFC.Items.Add(Properties.Resources.NoFeatureClass);
			cbxPerimeterFC.SelectedIndex = 0;

            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> used = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();

            // Collects the polygon classes of area topologies and every intersection class; the
            // loop below excludes them.
            foreach (Topology topology in connection.Topologies)
            {
                AreaTopology areaTopology = topology as AreaTopology;
                if (areaTopology != null)
                {
                    used.Add(areaTopology.PolygonClass);
                }
            }

            foreach (Intersection intersection in connection.Intersections)
            {
                if (intersection.IntersectionFeatureClass != null)
                {
                    used.Add(intersection.IntersectionFeatureClass);
                }
            }

			foreach (FeatureClass fClass in connection.FeatureClasses)
			{
				// A candidate must be a Polygon class that was not collected above, is job-enabled
				// itself and has no perimeter class of its own.
				if (fClass.Type == FeatureClassType.Polygon
                    && !used.Contains(fClass)
                    && fClass.IsJobEnabled
                    && fClass.PerimeterFeatureClass == null)
				{
					cbxPerimeterFC.Items.Add(fClass);
			    }
			}
		}

        private static string GetStringForDummyValue(string caption)
        {
            // Removes whitespace, capitalizes the first letter of each word and lowercases the
            // rest. "water MAIN pipe" becomes "WaterMainPipe", and an empty caption gives an empty
            // string.
            StringBuilder b = new StringBuilder();
            bool first = true;
            foreach (char c in caption)
            {
                if (char.IsWhiteSpace(c))
                {
                    first = true;
                }
                else
                {
                    if (first)
                    {
                        b.Append(char.ToUpper(c, CultureInfo.CurrentCulture));
                        first = false;
                    }
                    else
                    {
                        b.Append(char.ToLower(c, CultureInfo.CurrentCulture));
                    }
                }
            }
            return b.ToString();
        }

        private static object GetNumberForDummyValue(int precision, int scale)
        {
            // Returns a sample whose digits fit the column: scale picks the number of decimals (0,
            // 1, 2, or 3 for any other scale) and precision the total digits. Traces: scale 1 with
            // precision 3 gives 12.3, scale 2 with precision 4 gives 12.34, and scale 0 with
            // precision 2 gives the integer 12. The integer cases return a boxed int, the others a
            // double.
            switch (scale)
            {
                case 0:
                    switch (precision)
                    {
                        // With scale 0, precision 0 returns 123.456, the same value as the widest
                        // fallback of the last branch.
                        case 0:
                            return 123.456;
                        case 1:
                            return 1;
                        case 2:
                            return 12;
                        default:
                            return 123;
                    }
                case 1:
                    switch (precision)
                    {
                        case 1:
                            return 0.1;
                        case 2:
                            return 1.2;
                        case 3:
                            return 12.3;
                        default:
                            return 123.4;
                    }
                case 2:
                    switch (precision)
                    {
                        case 2:
                            return 0.12;
                        case 3:
                            return 1.23;
                        case 4:
                            return 12.34;
                        default:
                            return 123.45;
                    }
                default:
                    switch (precision)
                    {
                        case 3:
                            return 0.123;
                        case 4:
                            return 1.234;
                        case 5:
                            return 12.345;
                        default:
                            return 123.456;
                    }
            }
        }

        private void LoadViews()
        {
            // Clears the list and the cached schema, so views created since the last load appear.
            listViews.Items.Clear();

            //reload
            tbConnection.ClearCachedSchemaInfo();
            ISchemaInfo sInfo = tbConnection.GetSchemaInfo();

            foreach (ITable table in sInfo.GetAllViews())
            {
                bool isValid = true;
                // A view is listed only if no feature class already has its name, it is not
                // TB_TMP_FEATURE and its name is entirely upper case (invariant culture);
                // "Pipe_View" would be skipped.
                if (tbConnection.FeatureClasses.Contains(table.Name))
                {
                    isValid = false;
                }
                if (table.Name == "TB_TMP_FEATURE")
                {
                    isValid = false;
                }
                if( !table.Name.Equals( table.Name.ToUpperInvariant(), StringComparison.InvariantCulture ) )
                {
                    isValid = false;
                }
                if (isValid)
                {
                    listViews.Items.Add(new KeyValueItem(table.ViewDefinition, table.Name));
                }
            }

            // With no views, a placeholder item is shown instead, and SelectionMode None keeps it
            // from being selected.
            if (listViews.Items.Count > 0)
            {
                // SelectionMode must be One before SelectedIndex is set, because ListBox throws
                // when an index is selected in None mode. Selecting index 0 raises
                // listViews_SelectedIndexChanged.
                listViews.SelectionMode = SelectionMode.One;
                listViews.SelectedIndex = 0;
            }
            else
            {
                listViews.SelectionMode = SelectionMode.None;
                listViews.Items.Add(new KeyValueItem(Autodesk.Map.IM.Administrator.Properties.Resources.NoViewAvailable, Autodesk.Map.IM.Administrator.Properties.Resources.NoViewAvailable));
            }
        }

        private void LoadTopics()
        {
            //Fill cbxTopics
            cbxTopics.Items.Clear();
            // Reloads all topics, then selects _parentTopic when set, otherwise the first topic,
            // or none when the connection has no topics. Selecting raises
            // cbxTopics_SelectedIndexChanged, which updates _parentTopic.
            foreach (Topic topic in tbConnection.Topics)
            {
                cbxTopics.Items.Add(topic);
            }
            //Select corresponding topic
            if (this._parentTopic != null)
            {
                cbxTopics.SelectedItem = this._parentTopic;
            }
            else if (cbxTopics.Items.Count > 0)
            {
                cbxTopics.SelectedIndex = 0;
            }
            else
            {
                cbxTopics.SelectedIndex = -1;
            }
        }

        private void SetChildFeatureClassesReadOnly(FeatureClass featureClass, bool readOnly)
        {
          // Walks the whole child tree depth-first, saving each child with Update before
          // descending into that child's own children.
          foreach (FeatureClass child in featureClass.ChildFeatureClasses)
          {
            child.ReadOnly = readOnly;
            child.Update();
            SetChildFeatureClassesReadOnly(child, readOnly);
          }
        }

        /// <summary>
        /// Fill model feature class list with all suifable feature matching the topology-support-featureclass-condition
        /// </summary>
        private void InitModelFeatureClassList()
        {
            // Index 0 is a blank string meaning no model; ModelFeatureClass and
            // SaveModelFeatureClassSettings treat that index as none.
            cbxModelFeatureClass.Items.Clear();
            cbxModelFeatureClass.Items.Add("");
            cbxModelFeatureClass.SelectedIndex = 0;
            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> usedFeatureClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
            //all fcs also used as topology feature classes would create a loop
            foreach (Topology topology in tbConnection.Topologies)
            {
                foreach (FeatureClass fc in topology.SupportFeatureClasses)
                {
                    usedFeatureClasses.Put(fc);
                }
            }
            //all fcs also used as utilty feature classes would create a loop
            foreach (Utility utility in tbConnection.Utilities)
            {
                foreach (UtilityEntity entity in utility.Dictionary)
                {
                    usedFeatureClasses.Put(entity.AttrFeatureClass);
                }
            }

            List<FeatureClass> fcs = new List<FeatureClass>();
            // Only Attribute classes that were not collected above are offered, sorted by caption.
            foreach (FeatureClass fc in tbConnection.FeatureClasses)
            {
                if (fc.Type == FeatureClassType.Attribute && !usedFeatureClasses.Contains(fc))
                {
                    fcs.Add(fc);
                }
            }
            fcs.Sort(FeatureClass.FeatureClassByCaptionComparer.Instance);
            foreach (FeatureClass fc in fcs)
            {
                cbxModelFeatureClass.Items.Add(fc);
            }
        }

        private void ApplyModelFeatureClassSettings(FeatureClass fc)
        {
            //store new settings in source table
            fc.ModelFeatureClassID = (
                ModelFeatureClass == null ? null : (long?)ModelFeatureClass.ID);
            // Saves the chosen model ID, or null when none is selected, on the new class.
            fc.Update();

            //attributes of referenced table and optionally also the model_name attribute
            //will be copied
            if (createMissingModelAttributes && ModelFeatureClass != null)
            {
                // Collects each non-system attribute of the model, except MODEL_NAME, that the new
                // class lacks, and creates it through CreateAttribute. This runs only when the
                // user answered Yes at OK time.
                List<Attribute> missingAttributes = new List<Attribute>();
                foreach (Attribute attr in ModelFeatureClass.Attributes)
                {
                    if (!attr.IsSystemAttribute && 
                        !String.Equals(attr.Name, "MODEL_NAME", StringComparison.InvariantCultureIgnoreCase) &&
                        !fc.Attributes.Contains(attr.Name))
                    {
                        missingAttributes.Add(attr);
                    }
                }

                if (missingAttributes.Count != 0)
                {
                    foreach(Attribute attr in missingAttributes)
                    {
                        CreateAttribute(attr, fc);
                    }
                }

                // MODEL_NAME is added to the model class, not to the new class, as a nullable text
                // column of length 255, when the model does not already have it.
                if (!ModelFeatureClass.Attributes.Contains("MODEL_NAME"))
                {
                    Attribute modelName = new Attribute(ModelFeatureClass, "MODEL_NAME", 
                        DataType.Text, 255);
                    modelName.Caption = Properties.Resources.AttributeCaptionModelName;
                    modelName.Description = Properties.Resources.AttributeDescriptionModelName;
                    modelName.Nullable = true;
                    ModelFeatureClass.Attributes.Add(modelName);
                }
            }

        }

        private void CreateAttribute(Attribute template, FeatureClass fc)
        {
            // Throws ArgumentNullException for a null template or class, and
            // ArgumentOutOfRangeException when the class already has an attribute of that name;
            // both callers filter out existing names first.
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (fc == null)
            {
                throw new ArgumentNullException("fc");
            }
            if (fc.Attributes.Contains(template.Name))
            {
                throw new ArgumentOutOfRangeException("template");
            }

            // Copies type, caption, default, description, length, nullability, precision and scale
            // from the template.
            Attribute attr = new Attribute(fc, template.Name, template.Type);
            attr.Caption = template.Caption;
            attr.Default = template.Default;
            attr.Description = template.Description;
            attr.Length = template.Length;
            attr.Nullable = template.Nullable;
            attr.Precision = template.Precision;
            attr.Scale = template.Scale;
            //unit-workaround (strange behavior needs further investigation)
            if (attr.Unit.Unit != MeasuringUnit.Unknown)
            {
                // The template's unit is copied only when the new attribute's own unit is not
                // Unknown.
                attr.UnitID = (long)template.Unit.Unit;
            }

            fc.Attributes.Add(attr);
            // Each relation of the template's table whose child column equals the template name
            // (case-sensitive ordinal comparison) is recreated on the new class, pointing to the
            // same parent table and column.
            foreach (Relation rel in tbConnection.Relations[template.Table.Name, false, true]) //load relations of the parent class
            {
                if (string.Equals(template.Name, rel.ChildColumnName))
                {
                    //copy relation to the child class, internal-relation-type 'D' not supported on db level
                    string newType;
                    if ("D".Equals(rel.RelationType, StringComparison.InvariantCulture))
                    {
                        newType = "N";
                    }
                    else
                    {
                        newType = rel.RelationType;
                    }
                    Relation newRelation = new Relation(tbConnection, fc.Name, attr.Name,
                        rel.ParentTableName, rel.ParentColumnName, newType);
                    tbConnection.Relations.Add(newRelation);
                }
            }
        }

		/// <summary>
		/// Saving the model feature class settings. 
		/// </summary>
		/// <remarks>This applies to edit fc only, in which
		/// case all attributes which are found in the model but not in the child class
		/// will be copied after confirmation of the the user.</remarks>
        private void SaveModelFeatureClassSettings()
        {
            // Does nothing in create and topic modes, where featureClass is null. Index 0 clears
            // the model ID; otherwise the ID is changed and saved only when it differs from the
            // stored one.
            if (featureClass != null)
            {
                if (cbxModelFeatureClass.SelectedIndex == 0)
                {
                    featureClass.ModelFeatureClassID = null;
                }
                else
                {
                    FeatureClass newModel = (FeatureClass)cbxModelFeatureClass.SelectedItem;
                    if (featureClass.ModelFeatureClassID != newModel.ID)
                    {
                        featureClass.ModelFeatureClassID = newModel.ID;
                        featureClass.Update();
                    }
                    
                    // Runs on every Save with a model selected: if the model has non-system
                    // attributes, other than MODEL_NAME, that the class lacks, the user is asked
                    // whether to copy them.
                    List<Attribute> missingAttributes = new List<Attribute>();
                    foreach(Attribute attr in featureClass.ModelFeatureClass.Attributes)
                    {
                        if (!attr.IsSystemAttribute &&
                            !String.Equals("MODEL_NAME", attr.Name, StringComparison.InvariantCultureIgnoreCase) &&
                            !featureClass.Attributes.Contains(attr.Name))
                        {
                            missingAttributes.Add(attr);
                        }
                    }
                    if (missingAttributes.Count > 0)
                    {
                        if (DialogResult.Yes == MessageBox.Show(Properties.Resources.AddModelAttributes, Properties.Resources.Info, MessageBoxButtons.YesNo))
                        {
                            foreach (Attribute attr in missingAttributes)
                            {
                                CreateAttribute(attr, featureClass);
                            }
                        }
                    }

                    // As in ApplyModelFeatureClassSettings, MODEL_NAME is ensured on the model
                    // class itself.
                    if (!featureClass.ModelFeatureClass.Attributes.Contains("MODEL_NAME"))
                    {
                        Attribute modelNameAttr = new Attribute(featureClass.ModelFeatureClass,
                            "MODEL_NAME",
                            DataType.Text, 255);
                        modelNameAttr.Caption = Properties.Resources.AttributeCaptionModelName;
                        modelNameAttr.Description = Properties.Resources.AttributeDescriptionModelName;
                        modelNameAttr.Nullable = true;

                        featureClass.ModelFeatureClass.Attributes.Add(modelNameAttr);
                    }
                }
            }
        }

		/// <summary>
		/// Set up data bindings for FeatureClassValidator. Controls are bound and data sources are set.
		/// </summary>
		private void SetUpFeatureClassValidatorBindings()
		{
			// A new validator is created on each call. The error provider uses it as its data
			// source, so the validator's per-property errors appear beside the bound boxes.
			featureClassValidator = new FeatureClassValidator(tbConnection);

            //bind error provider
            this.errorProvider.DataSource = featureClassValidator;

			//bind controls
			this.tbxFeatureClassName.DataBindings.Add(new Binding("text", featureClassValidator, "NameProperty", false, DataSourceUpdateMode.OnPropertyChanged));
			// OnPropertyChanged pushes each keystroke into the validator, so validation and the
			// caption auto-fill see the current text.
			this.tbxFeatureClassCaption.DataBindings.Add(new Binding("text", featureClassValidator, "CaptionProperty", false, DataSourceUpdateMode.OnPropertyChanged));
			
			//remove validator bindings when closing the form
			this.Closing += FeatureClassForm_Closing;
		}

		/// <summary>
		/// Remove the bindings between controls and the FeatureClassValidator.
		/// </summary>
		private void RemoveFeatureClassValidatorBindings()
		{
		    // Called from the Closing handler so the text boxes stop writing into the validator.
		    tbxFeatureClassName.DataBindings.Clear();
		    tbxFeatureClassCaption.DataBindings.Clear();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container owns the error provider and both tooltips, so disposing it
			// releases them.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureClassForm));
          this.butOK = new System.Windows.Forms.Button();
          this.butCancel = new System.Windows.Forms.Button();
          this.pnlButtons = new System.Windows.Forms.Panel();
          this.btnHelp = new System.Windows.Forms.Button();
          this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
          this.tbxTemplate = new System.Windows.Forms.TextBox();
          this.toolTipView = new System.Windows.Forms.ToolTip(this.components);
          this.btnPaste = new System.Windows.Forms.Button();
          this.btnCopy = new System.Windows.Forms.Button();
          this.btnCut = new System.Windows.Forms.Button();
          this.btnAdd = new System.Windows.Forms.Button();
          this.tabPageGeomSettings = new System.Windows.Forms.TabPage();
          this.panelGeom = new System.Windows.Forms.Panel();
          this.lblGeom = new System.Windows.Forms.Label();
          this.gsControl = new Autodesk.Map.IM.Administrator.GeometrySettingsControl();
          this.tabPagePointFeatureClassSettings = new System.Windows.Forms.TabPage();
          this.pointFeatureClassSettingsControl = new Autodesk.Map.IM.Administrator.PointFeatureClassSettings();
          this.tabPageFeatureClassProperties = new System.Windows.Forms.TabPage();
          this.pageGeneralflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
          this.panelType = new System.Windows.Forms.Panel();
          this.lblCreateFC = new System.Windows.Forms.Label();
          this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
          this.checkCreateNew = new System.Windows.Forms.RadioButton();
          this.checkCreateFromView = new System.Windows.Forms.RadioButton();
          this.panelView = new System.Windows.Forms.Panel();
          this.label2 = new System.Windows.Forms.Label();
          this.listViews = new System.Windows.Forms.ListBox();
          this.panelFeatureclass = new System.Windows.Forms.Panel();
          this.tbxFeatureClassName = new System.Windows.Forms.TextBox();
          this.cbxReadOnly = new System.Windows.Forms.CheckBox();
          this.lblCreateTopic = new System.Windows.Forms.LinkLabel();
          this.lblFeatureClassName = new System.Windows.Forms.Label();
          this.tbxFeatureClassCaption = new System.Windows.Forms.TextBox();
          this.lblModelFeatureClass = new System.Windows.Forms.Label();
          this.lblTopic = new System.Windows.Forms.Label();
          this.lblFeatureClassCaption = new System.Windows.Forms.Label();
          this.cbxModelFeatureClass = new System.Windows.Forms.ComboBox();
          this.cbxTopics = new System.Windows.Forms.ComboBox();
          this.cbxFeatureClassType = new System.Windows.Forms.ComboBox();
          this.label1 = new System.Windows.Forms.Label();
          this.tabControl = new System.Windows.Forms.TabControl();
          this.tabPageJobSettings = new System.Windows.Forms.TabPage();
          this.lblUnit = new System.Windows.Forms.Label();
          this.tbxPerimeterBuffer = new System.Windows.Forms.TextBox();
          this.lblAdditionalBuffer = new System.Windows.Forms.Label();
          this.cbxPerimeterFC = new System.Windows.Forms.ComboBox();
          this.lblPerimeterFC = new System.Windows.Forms.Label();
          this.tabPageFeatureExplorerSettings = new System.Windows.Forms.TabPage();
          this.pnlFill = new System.Windows.Forms.Panel();
          this.pnlFillFill = new System.Windows.Forms.Panel();
          this.lblFcDisplayPreview = new System.Windows.Forms.Label();
          this.tbxDisplayPreview = new System.Windows.Forms.TextBox();
          this.pnlFillTop = new System.Windows.Forms.Panel();
          this.pnlFillTopFill = new System.Windows.Forms.Panel();
          this.lblStringEditor = new System.Windows.Forms.Label();
          this.pnlFillTopTop = new System.Windows.Forms.Panel();
          this.lbItemsRightSide = new System.Windows.Forms.ListBox();
          this.lbItemsLeftSide = new System.Windows.Forms.ListBox();
          this.lblItemsToDisplayForFc = new System.Windows.Forms.Label();
          this.pnlTop = new System.Windows.Forms.Panel();
          this.lblDefineDisplaySettings = new System.Windows.Forms.Label();
          this.toolTipButton = new System.Windows.Forms.ToolTip(this.components);
          this.pnlButtons.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
          this.tabPageGeomSettings.SuspendLayout();
          this.panelGeom.SuspendLayout();
          this.tabPagePointFeatureClassSettings.SuspendLayout();
          this.tabPageFeatureClassProperties.SuspendLayout();
          this.pageGeneralflowLayoutPanel.SuspendLayout();
          this.panelType.SuspendLayout();
          this.flowLayoutPanel1.SuspendLayout();
          this.panelView.SuspendLayout();
          this.panelFeatureclass.SuspendLayout();
          this.tabControl.SuspendLayout();
          this.tabPageJobSettings.SuspendLayout();
          this.tabPageFeatureExplorerSettings.SuspendLayout();
          this.pnlFill.SuspendLayout();
          this.pnlFillFill.SuspendLayout();
          this.pnlFillTop.SuspendLayout();
          this.pnlFillTopFill.SuspendLayout();
          this.pnlFillTopTop.SuspendLayout();
          this.pnlTop.SuspendLayout();
          this.SuspendLayout();
          // 
          // butOK
          // 
          resources.ApplyResources(this.butOK, "butOK");
          this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.butOK.Name = "butOK";
          this.butOK.Click += new System.EventHandler(this.butOK_Click);
          // 
          // butCancel
          // 
          resources.ApplyResources(this.butCancel, "butCancel");
          this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.butCancel.Name = "butCancel";
          // 
          // pnlButtons
          // 
          this.pnlButtons.Controls.Add(this.btnHelp);
          this.pnlButtons.Controls.Add(this.butCancel);
          this.pnlButtons.Controls.Add(this.butOK);
          resources.ApplyResources(this.pnlButtons, "pnlButtons");
          this.pnlButtons.Name = "pnlButtons";
          // 
          // btnHelp
          // 
          resources.ApplyResources(this.btnHelp, "btnHelp");
          this.btnHelp.Name = "btnHelp";
          this.btnHelp.UseVisualStyleBackColor = true;
          this.btnHelp.Click += new System.EventHandler(this.btnHelpClick);
          // 
          // errorProvider
          // 
          this.errorProvider.ContainerControl = this;
          // 
          // tbxTemplate
          // 
          resources.ApplyResources(this.tbxTemplate, "tbxTemplate");
          this.errorProvider.SetIconAlignment(this.tbxTemplate, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbxTemplate.IconAlignment"))));
          this.tbxTemplate.Name = "tbxTemplate";
          this.tbxTemplate.TextChanged += new System.EventHandler(this.tbxTemplate_TextChanged);
          // 
          // btnPaste
          // 
          resources.ApplyResources(this.btnPaste, "btnPaste");
          this.btnPaste.Name = "btnPaste";
          this.btnPaste.TabStop = false;
          this.toolTipButton.SetToolTip(this.btnPaste, resources.GetString("btnPaste.ToolTip"));
          this.btnPaste.UseVisualStyleBackColor = true;
          this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
          // 
          // btnCopy
          // 
          resources.ApplyResources(this.btnCopy, "btnCopy");
          this.btnCopy.Name = "btnCopy";
          this.btnCopy.TabStop = false;
          this.toolTipButton.SetToolTip(this.btnCopy, resources.GetString("btnCopy.ToolTip"));
          this.btnCopy.UseVisualStyleBackColor = true;
          this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
          // 
          // btnCut
          // 
          resources.ApplyResources(this.btnCut, "btnCut");
          this.btnCut.Name = "btnCut";
          this.btnCut.TabStop = false;
          this.toolTipButton.SetToolTip(this.btnCut, resources.GetString("btnCut.ToolTip"));
          this.btnCut.UseVisualStyleBackColor = true;
          this.btnCut.Click += new System.EventHandler(this.btnCut_Click);
          // 
          // btnAdd
          // 
          resources.ApplyResources(this.btnAdd, "btnAdd");
          this.btnAdd.Name = "btnAdd";
          this.toolTipButton.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
          this.btnAdd.UseVisualStyleBackColor = true;
          this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
          // 
          // tabPageGeomSettings
          // 
          this.tabPageGeomSettings.BackColor = System.Drawing.SystemColors.Control;
          this.tabPageGeomSettings.Controls.Add(this.panelGeom);
          resources.ApplyResources(this.tabPageGeomSettings, "tabPageGeomSettings");
          this.tabPageGeomSettings.Name = "tabPageGeomSettings";
          // 
          // panelGeom
          // 
          this.panelGeom.Controls.Add(this.lblGeom);
          this.panelGeom.Controls.Add(this.gsControl);
          resources.ApplyResources(this.panelGeom, "panelGeom");
          this.panelGeom.Name = "panelGeom";
          // 
          // lblGeom
          // 
          resources.ApplyResources(this.lblGeom, "lblGeom");
          this.lblGeom.Name = "lblGeom";
          // 
          // gsControl
          // 
          this.gsControl.DimensionChecked = true;
          this.gsControl.DimensionSettings = 0;
          this.gsControl.GeomSettingsControlHeight = 454;
          resources.ApplyResources(this.gsControl, "gsControl");
          this.gsControl.Name = "gsControl";
          this.gsControl.SpatialRelateSettingsChecked = true;
          this.gsControl.ToleranceAndBufferChecked = false;
          this.gsControl.XCoordChecked = false;
          this.gsControl.YCoordChecked = false;
          this.gsControl.ZCoordChecked = false;
          // 
          // tabPagePointFeatureClassSettings
          // 
          this.tabPagePointFeatureClassSettings.BackColor = System.Drawing.SystemColors.Control;
          this.tabPagePointFeatureClassSettings.Controls.Add(this.pointFeatureClassSettingsControl);
          resources.ApplyResources(this.tabPagePointFeatureClassSettings, "tabPagePointFeatureClassSettings");
          this.tabPagePointFeatureClassSettings.Name = "tabPagePointFeatureClassSettings";
          // 
          // pointFeatureClassSettingsControl
          // 
          this.pointFeatureClassSettingsControl.BackColor = System.Drawing.SystemColors.Control;
          resources.ApplyResources(this.pointFeatureClassSettingsControl, "pointFeatureClassSettingsControl");
          this.pointFeatureClassSettingsControl.Name = "pointFeatureClassSettingsControl";
          this.pointFeatureClassSettingsControl.PointnumberAttribute = false;
          this.pointFeatureClassSettingsControl.ReliabilityAndAccuracyAttributes = false;
          this.pointFeatureClassSettingsControl.UserDefinedElevation = false;
          this.pointFeatureClassSettingsControl.UserDefinedOrientation = false;
          // 
          // tabPageFeatureClassProperties
          // 
          this.tabPageFeatureClassProperties.BackColor = System.Drawing.SystemColors.Control;
          this.tabPageFeatureClassProperties.Controls.Add(this.pageGeneralflowLayoutPanel);
          resources.ApplyResources(this.tabPageFeatureClassProperties, "tabPageFeatureClassProperties");
          this.tabPageFeatureClassProperties.Name = "tabPageFeatureClassProperties";
          // 
          // pageGeneralflowLayoutPanel
          // 
          this.pageGeneralflowLayoutPanel.Controls.Add(this.panelType);
          this.pageGeneralflowLayoutPanel.Controls.Add(this.panelView);
          this.pageGeneralflowLayoutPanel.Controls.Add(this.panelFeatureclass);
          resources.ApplyResources(this.pageGeneralflowLayoutPanel, "pageGeneralflowLayoutPanel");
          this.pageGeneralflowLayoutPanel.Name = "pageGeneralflowLayoutPanel";
          // 
          // panelType
          // 
          resources.ApplyResources(this.panelType, "panelType");
          this.panelType.Controls.Add(this.lblCreateFC);
          this.panelType.Controls.Add(this.flowLayoutPanel1);
          this.panelType.Name = "panelType";
          // 
          // lblCreateFC
          // 
          resources.ApplyResources(this.lblCreateFC, "lblCreateFC");
          this.lblCreateFC.Name = "lblCreateFC";
          // 
          // flowLayoutPanel1
          // 
          this.flowLayoutPanel1.Controls.Add(this.checkCreateNew);
          this.flowLayoutPanel1.Controls.Add(this.checkCreateFromView);
          resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
          this.flowLayoutPanel1.Name = "flowLayoutPanel1";
          // 
          // checkCreateNew
          // 
          resources.ApplyResources(this.checkCreateNew, "checkCreateNew");
          this.checkCreateNew.Checked = true;
          this.checkCreateNew.Name = "checkCreateNew";
          this.checkCreateNew.TabStop = true;
          this.checkCreateNew.UseVisualStyleBackColor = true;
          // 
          // checkCreateFromView
          // 
          resources.ApplyResources(this.checkCreateFromView, "checkCreateFromView");
          this.checkCreateFromView.Name = "checkCreateFromView";
          this.checkCreateFromView.UseVisualStyleBackColor = true;
          this.checkCreateFromView.CheckedChanged += new System.EventHandler(this.checkCreateFromView_CheckedChanged);
          // 
          // panelView
          // 
          resources.ApplyResources(this.panelView, "panelView");
          this.panelView.Controls.Add(this.label2);
          this.panelView.Controls.Add(this.listViews);
          this.panelView.Name = "panelView";
          // 
          // label2
          // 
          resources.ApplyResources(this.label2, "label2");
          this.label2.Name = "label2";
          // 
          // listViews
          // 
          this.listViews.FormattingEnabled = true;
          resources.ApplyResources(this.listViews, "listViews");
          this.listViews.Name = "listViews";
          this.listViews.Sorted = true;
          this.listViews.SelectedIndexChanged += new System.EventHandler(this.listViews_SelectedIndexChanged);
          this.listViews.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listViews_MouseMove);
          this.listViews.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViews_KeyUp);
          // 
          // panelFeatureclass
          // 
          resources.ApplyResources(this.panelFeatureclass, "panelFeatureclass");
          this.panelFeatureclass.Controls.Add(this.tbxFeatureClassName);
          this.panelFeatureclass.Controls.Add(this.cbxReadOnly);
          this.panelFeatureclass.Controls.Add(this.lblCreateTopic);
          this.panelFeatureclass.Controls.Add(this.lblFeatureClassName);
          this.panelFeatureclass.Controls.Add(this.tbxFeatureClassCaption);
          this.panelFeatureclass.Controls.Add(this.lblModelFeatureClass);
          this.panelFeatureclass.Controls.Add(this.lblTopic);
          this.panelFeatureclass.Controls.Add(this.lblFeatureClassCaption);
          this.panelFeatureclass.Controls.Add(this.cbxModelFeatureClass);
          this.panelFeatureclass.Controls.Add(this.cbxTopics);
          this.panelFeatureclass.Controls.Add(this.cbxFeatureClassType);
          this.panelFeatureclass.Controls.Add(this.label1);
          this.panelFeatureclass.Name = "panelFeatureclass";
          // 
          // tbxFeatureClassName
          // 
          resources.ApplyResources(this.tbxFeatureClassName, "tbxFeatureClassName");
          this.tbxFeatureClassName.Name = "tbxFeatureClassName";
          this.tbxFeatureClassName.Leave += new System.EventHandler(this.tbxFeatureClassName_Leave);
          // 
          // cbxReadOnly
          // 
          resources.ApplyResources(this.cbxReadOnly, "cbxReadOnly");
          this.cbxReadOnly.Name = "cbxReadOnly";
          this.cbxReadOnly.UseVisualStyleBackColor = true;
          this.cbxReadOnly.AutoSize = true;
          // 
          // lblCreateTopic
          // 
          resources.ApplyResources(this.lblCreateTopic, "lblCreateTopic");
          this.lblCreateTopic.Name = "lblCreateTopic";
          this.lblCreateTopic.TabStop = true;
          this.lblCreateTopic.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblCreateTopic_LinkClicked);
          // 
          // lblFeatureClassName
          // 
          this.lblFeatureClassName.FlatStyle = System.Windows.Forms.FlatStyle.System;
          resources.ApplyResources(this.lblFeatureClassName, "lblFeatureClassName");
          this.lblFeatureClassName.Name = "lblFeatureClassName";
          // 
          // tbxFeatureClassCaption
          // 
          resources.ApplyResources(this.tbxFeatureClassCaption, "tbxFeatureClassCaption");
          this.tbxFeatureClassCaption.Name = "tbxFeatureClassCaption";
          // 
          // lblModelFeatureClass
          // 
          this.lblModelFeatureClass.FlatStyle = System.Windows.Forms.FlatStyle.System;
          resources.ApplyResources(this.lblModelFeatureClass, "lblModelFeatureClass");
          this.lblModelFeatureClass.Name = "lblModelFeatureClass";
          // 
          // lblTopic
          // 
          this.lblTopic.FlatStyle = System.Windows.Forms.FlatStyle.System;
          resources.ApplyResources(this.lblTopic, "lblTopic");
          this.lblTopic.Name = "lblTopic";
          // 
          // lblFeatureClassCaption
          // 
          this.lblFeatureClassCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
          resources.ApplyResources(this.lblFeatureClassCaption, "lblFeatureClassCaption");
          this.lblFeatureClassCaption.Name = "lblFeatureClassCaption";
          // 
          // cbxModelFeatureClass
          // 
          this.cbxModelFeatureClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          resources.ApplyResources(this.cbxModelFeatureClass, "cbxModelFeatureClass");
          this.cbxModelFeatureClass.Name = "cbxModelFeatureClass";
          this.cbxModelFeatureClass.SelectedIndexChanged += new System.EventHandler(this.cbxTopics_SelectedIndexChanged);
          // 
          // cbxTopics
          // 
          this.cbxTopics.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          resources.ApplyResources(this.cbxTopics, "cbxTopics");
          this.cbxTopics.Name = "cbxTopics";
          this.cbxTopics.SelectedIndexChanged += new System.EventHandler(this.cbxTopics_SelectedIndexChanged);
          // 
          // cbxFeatureClassType
          // 
          this.cbxFeatureClassType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          resources.ApplyResources(this.cbxFeatureClassType, "cbxFeatureClassType");
          this.cbxFeatureClassType.Name = "cbxFeatureClassType";
          this.cbxFeatureClassType.SelectedIndexChanged += new System.EventHandler(this.cbxFeatureClassType_SelectedIndexChanged);
          // 
          // label1
          // 
          this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
          resources.ApplyResources(this.label1, "label1");
          this.label1.Name = "label1";
          // 
          // tabControl
          // 
          this.tabControl.Controls.Add(this.tabPageFeatureClassProperties);
          this.tabControl.Controls.Add(this.tabPagePointFeatureClassSettings);
          this.tabControl.Controls.Add(this.tabPageGeomSettings);
          this.tabControl.Controls.Add(this.tabPageJobSettings);
          this.tabControl.Controls.Add(this.tabPageFeatureExplorerSettings);
          resources.ApplyResources(this.tabControl, "tabControl");
          this.tabControl.Name = "tabControl";
          this.tabControl.SelectedIndex = 0;
          // 
          // tabPageJobSettings
          // 
          this.tabPageJobSettings.BackColor = System.Drawing.SystemColors.Control;
          this.tabPageJobSettings.Controls.Add(this.lblUnit);
          this.tabPageJobSettings.Controls.Add(this.tbxPerimeterBuffer);
          this.tabPageJobSettings.Controls.Add(this.lblAdditionalBuffer);
          this.tabPageJobSettings.Controls.Add(this.cbxPerimeterFC);
          this.tabPageJobSettings.Controls.Add(this.lblPerimeterFC);
          resources.ApplyResources(this.tabPageJobSettings, "tabPageJobSettings");
          this.tabPageJobSettings.Name = "tabPageJobSettings";
          // 
          // lblUnit
          // 
          resources.ApplyResources(this.lblUnit, "lblUnit");
          this.lblUnit.Name = "lblUnit";
          // 
          // tbxPerimeterBuffer
          // 
          resources.ApplyResources(this.tbxPerimeterBuffer, "tbxPerimeterBuffer");
          this.tbxPerimeterBuffer.Name = "tbxPerimeterBuffer";
          // 
          // lblAdditionalBuffer
          // 
          resources.ApplyResources(this.lblAdditionalBuffer, "lblAdditionalBuffer");
          this.lblAdditionalBuffer.Name = "lblAdditionalBuffer";
          // 
          // cbxPerimeterFC
          // 
          this.cbxPerimeterFC.DisplayMember = "Caption";
          this.cbxPerimeterFC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          resources.ApplyResources(this.cbxPerimeterFC, "cbxPerimeterFC");
          this.cbxPerimeterFC.Name = "cbxPerimeterFC";
          this.cbxPerimeterFC.ValueMember = "Caption";
          // 
          // lblPerimeterFC
          // 
          resources.ApplyResources(this.lblPerimeterFC, "lblPerimeterFC");
          this.lblPerimeterFC.Name = "lblPerimeterFC";
          // 
          // tabPageFeatureExplorerSettings
          // 
          this.tabPageFeatureExplorerSettings.BackColor = System.Drawing.SystemColors.Control;
          this.tabPageFeatureExplorerSettings.Controls.Add(this.pnlFill);
          this.tabPageFeatureExplorerSettings.Controls.Add(this.pnlTop);
          resources.ApplyResources(this.tabPageFeatureExplorerSettings, "tabPageFeatureExplorerSettings");
          this.tabPageFeatureExplorerSettings.Name = "tabPageFeatureExplorerSettings";
          // 
          // pnlFill
          // 
          this.pnlFill.Controls.Add(this.pnlFillFill);
          this.pnlFill.Controls.Add(this.pnlFillTop);
          resources.ApplyResources(this.pnlFill, "pnlFill");
          this.pnlFill.Name = "pnlFill";
          // 
          // pnlFillFill
          // 
          this.pnlFillFill.Controls.Add(this.lblFcDisplayPreview);
          this.pnlFillFill.Controls.Add(this.tbxDisplayPreview);
          resources.ApplyResources(this.pnlFillFill, "pnlFillFill");
          this.pnlFillFill.Name = "pnlFillFill";
          // 
          // lblFcDisplayPreview
          // 
          resources.ApplyResources(this.lblFcDisplayPreview, "lblFcDisplayPreview");
          this.lblFcDisplayPreview.Name = "lblFcDisplayPreview";
          // 
          // tbxDisplayPreview
          // 
          resources.ApplyResources(this.tbxDisplayPreview, "tbxDisplayPreview");
          this.tbxDisplayPreview.BackColor = System.Drawing.SystemColors.Window;
          this.tbxDisplayPreview.Name = "tbxDisplayPreview";
          this.tbxDisplayPreview.ReadOnly = true;
          this.tbxDisplayPreview.TabStop = false;
          // 
          // pnlFillTop
          // 
          this.pnlFillTop.Controls.Add(this.pnlFillTopFill);
          this.pnlFillTop.Controls.Add(this.pnlFillTopTop);
          resources.ApplyResources(this.pnlFillTop, "pnlFillTop");
          this.pnlFillTop.Name = "pnlFillTop";
          // 
          // pnlFillTopFill
          // 
          this.pnlFillTopFill.Controls.Add(this.tbxTemplate);
          this.pnlFillTopFill.Controls.Add(this.lblStringEditor);
          this.pnlFillTopFill.Controls.Add(this.btnPaste);
          this.pnlFillTopFill.Controls.Add(this.btnCopy);
          this.pnlFillTopFill.Controls.Add(this.btnCut);
          resources.ApplyResources(this.pnlFillTopFill, "pnlFillTopFill");
          this.pnlFillTopFill.Name = "pnlFillTopFill";
          // 
          // lblStringEditor
          // 
          resources.ApplyResources(this.lblStringEditor, "lblStringEditor");
          this.lblStringEditor.Name = "lblStringEditor";
          // 
          // pnlFillTopTop
          // 
          this.pnlFillTopTop.Controls.Add(this.lbItemsRightSide);
          this.pnlFillTopTop.Controls.Add(this.lbItemsLeftSide);
          this.pnlFillTopTop.Controls.Add(this.btnAdd);
          this.pnlFillTopTop.Controls.Add(this.lblItemsToDisplayForFc);
          resources.ApplyResources(this.pnlFillTopTop, "pnlFillTopTop");
          this.pnlFillTopTop.Name = "pnlFillTopTop";
          // 
          // lbItemsRightSide
          // 
          resources.ApplyResources(this.lbItemsRightSide, "lbItemsRightSide");
          this.lbItemsRightSide.FormattingEnabled = true;
          this.lbItemsRightSide.Name = "lbItemsRightSide";
          // 
          // lbItemsLeftSide
          // 
          resources.ApplyResources(this.lbItemsLeftSide, "lbItemsLeftSide");
          this.lbItemsLeftSide.Items.AddRange(new object[] {
            resources.GetString("lbItemsLeftSide.Items"),
            resources.GetString("lbItemsLeftSide.Items1"),
            resources.GetString("lbItemsLeftSide.Items2"),
            resources.GetString("lbItemsLeftSide.Items3")});
          this.lbItemsLeftSide.Name = "lbItemsLeftSide";
          this.lbItemsLeftSide.SelectedIndexChanged += new System.EventHandler(this.lbItemsLeftSide_SelectedIndexChanged);
          // 
          // lblItemsToDisplayForFc
          // 
          resources.ApplyResources(this.lblItemsToDisplayForFc, "lblItemsToDisplayForFc");
          this.lblItemsToDisplayForFc.Name = "lblItemsToDisplayForFc";
          // 
          // pnlTop
          // 
          this.pnlTop.Controls.Add(this.lblDefineDisplaySettings);
          resources.ApplyResources(this.pnlTop, "pnlTop");
          this.pnlTop.Name = "pnlTop";
          // 
          // lblDefineDisplaySettings
          // 
          resources.ApplyResources(this.lblDefineDisplaySettings, "lblDefineDisplaySettings");
          this.lblDefineDisplaySettings.Name = "lblDefineDisplaySettings";
          // 
          // FeatureClassForm
          // 
          this.AcceptButton = this.butOK;
          resources.ApplyResources(this, "$this");
          this.CancelButton = this.butCancel;
          this.Controls.Add(this.tabControl);
          this.Controls.Add(this.pnlButtons);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "FeatureClassForm";
          this.Load += new System.EventHandler(this.CreateFeatureClassForm_Load);
          this.pnlButtons.ResumeLayout(false);
          ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
          this.tabPageGeomSettings.ResumeLayout(false);
          this.panelGeom.ResumeLayout(false);
          this.panelGeom.PerformLayout();
          this.tabPagePointFeatureClassSettings.ResumeLayout(false);
          this.tabPageFeatureClassProperties.ResumeLayout(false);
          this.pageGeneralflowLayoutPanel.ResumeLayout(false);
          this.panelType.ResumeLayout(false);
          this.panelType.PerformLayout();
          this.flowLayoutPanel1.ResumeLayout(false);
          this.flowLayoutPanel1.PerformLayout();
          this.panelView.ResumeLayout(false);
          this.panelView.PerformLayout();
          this.panelFeatureclass.ResumeLayout(false);
          this.panelFeatureclass.PerformLayout();
          this.tabControl.ResumeLayout(false);
          this.tabPageJobSettings.ResumeLayout(false);
          this.tabPageJobSettings.PerformLayout();
          this.tabPageFeatureExplorerSettings.ResumeLayout(false);
          this.pnlFill.ResumeLayout(false);
          this.pnlFillFill.ResumeLayout(false);
          this.pnlFillFill.PerformLayout();
          this.pnlFillTop.ResumeLayout(false);
          this.pnlFillTopFill.ResumeLayout(false);
          this.pnlFillTopFill.PerformLayout();
          this.pnlFillTopTop.ResumeLayout(false);
          this.pnlTop.ResumeLayout(false);
          this.ResumeLayout(false);

		}
		#endregion
    }
}
