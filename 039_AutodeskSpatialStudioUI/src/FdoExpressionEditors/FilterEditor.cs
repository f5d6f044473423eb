/*
 * Provides a modal dialog that edits an FDO filter string in two modes: a builder that shows the
 * filter as a list of FilterCondition rows, and a free-form text box. The Filter property and the
 * text box both supply the filter string. FdoFilterParser.ParseFilter splits that string into
 * conditionList when the builder is shown, and RebuildFilter turns the conditions back into text
 * when switching to advanced mode or closing. conditionList and the builder list box are parallel
 * by index, and each builder control handler edits the condition at the selected index. Handlers
 * write control values back lazily: they set updateEditor and the idle request flag, and
 * Application_Idle repaints the editors with ignoreUiEvents raised so the handlers skip those
 * writes. SetFeatureData loads the schema properties that the parser, the type lookup and the
 * distinct-value query use, so it is expected before Filter is set.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.Fdo;
using FdoUtil = Autodesk.Spatial.Studio.Fdo.FdoUtil;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.Feature;

namespace Autodesk.Spatial.Studio.UI.FdoExpressionEditors
{
	public class FilterEditor : System.Windows.Forms.Form, StyleEditor.IdleInterface
	{
		/// <summary>
		/// Operator meaning "is null". When a condition uses it, CreateConditionString omits the
		/// value part and the idle refresh disables the value box.
		/// </summary>
		static private string NULL_STRING = "NULL";
		static private string LIKE_STRING = "LIKE";

		private System.Windows.Forms.CheckBox notCheckBox;
		private System.Windows.Forms.RadioButton orButton;
		private System.Windows.Forms.RadioButton andButton;
		private System.Windows.Forms.ComboBox valueComboBox;
		private System.Windows.Forms.ComboBox propertyComboBox;
		private System.Windows.Forms.ComboBox operatorComboBox;
		private System.Windows.Forms.ListBox builderList;
		private System.Windows.Forms.RadioButton propertyRadioButton;
		private System.Windows.Forms.RadioButton expressionRadioButton;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Button getValuesButton;
		private System.Windows.Forms.TextBox freeformTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Panel builderPanel;
        private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Panel toolbarPanel;
		private System.Windows.Forms.Panel advancedPanel;	
		private System.Windows.Forms.ToolBar editorToolBar;
		private System.Windows.Forms.ToolBarButton builderButton;
		private System.Windows.Forms.ToolBarButton advancedButton;
		private System.Windows.Forms.ToolBar advancedToolBar;
		private System.Windows.Forms.ToolBarButton validateButton;
		private System.Windows.Forms.ToolBar builderToolBar;
		private System.Windows.Forms.ToolBarButton newButton;
		private System.Windows.Forms.ToolBarButton deleteButton;
		private System.Windows.Forms.ToolBarButton groupButton;
		private System.Windows.Forms.ToolBarButton ungroupButton;
		private System.Windows.Forms.ToolBarButton separator3;
		private System.Windows.Forms.ToolBarButton separator1;
		private System.Windows.Forms.ToolBarButton separator2;
		private System.Windows.Forms.Panel bottomPanel;
		private Autodesk.Gis.Forms.CaptionBar operationCaptionBar;
		private Autodesk.Gis.Forms.CaptionBar propertyCaptionBar;
		private Autodesk.Gis.Forms.CaptionBar conditionCaptionBar;
		private System.Windows.Forms.Label expressionDisplay;
		private System.Windows.Forms.GroupBox horizontalLine;
		private System.Windows.Forms.Panel operationPanel;
		private System.Windows.Forms.Panel propertyPanel;
		private System.Windows.Forms.Panel clausePanel;
		private System.Windows.Forms.Panel conditionPanel;
		private System.Windows.Forms.Panel spacerPanel;
		private System.Windows.Forms.Panel toolbarSpacerPanel;
		private System.Windows.Forms.Panel radioButtonPanel;
        private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Resource and class passed to FdoUtil for the schema read and the distinct-value query,
		/// and forwarded to the expression sub-editor.
		/// </summary>
		private string				resourceId;
		private string				featureClassName;
		FeatureClass				featureClass = null;
		/// <summary>
		/// properties, propertyNames and propertyComboBox.Items are filled together in
		/// SetFeatureData, so the same index refers to the same property in all three.
		/// </summary>
		private ArrayList			properties;
		private ArrayList			propertyNames;
		/// <summary>
		/// Cache of distinct values per property, indexed like properties; a null entry means the
		/// values have not been fetched yet, which enables the Get Values button.
		/// </summary>
		private object[]			propertyValues;
		private bool				allowUserVariable = false;
		private bool				advancedEditing;
		/// <summary>
		/// Holds one FilterCondition per row of builderList, in the same order.
		/// </summary>
		private ArrayList			conditionList;
		/// <summary>
		/// Raised while code writes to controls, so their change handlers do not copy
		/// half-refreshed values back into the selected condition.
		/// </summary>
		private bool				ignoreUiEvents = false;
		private string				filter;
		/// <summary>
		/// filterSet and initialFilter record the filter first handed in, which is the baseline the
		/// Closing handler compares against before discarding changes.
		/// </summary>
		private bool				filterSet = false;
		private string				initialFilter = "";
		private string				featureFilter = "";
		/// <summary>
		/// Set by the Cancel button and cleared by OK; the Closing handler only asks for
		/// confirmation when it is set.
		/// </summary>
		private bool				cancelRequest;
		/// <summary>
		/// Application_Idle refreshes the builder controls only when this is set, and it clears the
		/// flag afterwards.
		/// </summary>
		private bool				updateEditor  = false;
		/// <summary>
		/// Asks the next idle refresh to clear the property and expression editors, because a
		/// different row was selected.
		/// </summary>
		private bool				eraseSettings = false;
		/// <summary>
		/// Warning text held back while the form is hidden; the VisibleChanged handler shows it
		/// once the dialog is on screen.
		/// </summary>
		private string				showWarningOnVisible = string.Empty;


		public FilterEditor()
		{
			ignoreUiEvents		= false;
			advancedEditing		= false;
			filter				= "";
			properties			= new ArrayList();
			propertyNames		= new ArrayList();
			conditionList		= new ArrayList();
            // Registers the form with IdleManager at priority 1 so the Application_Idle callback
            // below can run; Dispose removes the registration.
            IdleManager.Instance().AddIdle(this, 1);

			InitializeComponent();

            operationCaptionBar.HelpButtonClick += new System.EventHandler(this.captionBar_HelpButtonClick);

			builderToolBar.ButtonSize = Size.Empty;
			advancedToolBar.ButtonSize = Size.Empty;
			editorToolBar.ButtonSize = Size.Empty;

			AcceptButton = okButton;
			CancelButton = cancelButton;
			
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FilterEditor_Closing);

            operatorComboBox.Items.Clear();
            // Default operator set; UpdateOperatorComboBox replaces it with the operators that
            // suit the selected condition's type.
            operatorComboBox.Items.AddRange(new object[] { "=", ">", "<", "<=", ">=", "!=", NULL_STRING });

            operatorComboBox.SelectedIndex = -1;
            valueComboBox.Text = "";
            getValuesButton.Enabled = false;

			// Adjust form height to contain all panels, 
			// including the comboBoxes that will be exposed on the "AND" option
			int heightWithoutClient = this.Height - this.ClientRectangle.Height;
			// The height counts the builder panel but not the advanced panel, because
			// DisplayAppropriateEditor shows only one of the two at a time.
			this.Height = heightWithoutClient + spacerPanel.Height + toolbarPanel.Height + builderPanel.Height + bottomPanel.Height;

			builderButton.Pushed = true;
			advancedToolBar.Visible = false;

			VisibleChanged += new EventHandler(FilterEditor_VisibleChanged);

			// With an empty filter and builder mode, this runs the builder branch, which leaves at
			// least one blank condition in the list.
			DisplayAppropriateEditor();
		}

		/// <summary>
		/// Clicking the "help" button will display context-sensitive help
		/// </summary>
		private void captionBar_HelpButtonClick(object sender, EventArgs e)
		{
			// Opens the dialog's topic in the host application's help file.
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(
                AcMapUtil.GetContextHelpFile(), "filter_for_styling_dialog_box");  
		}

        #region IdleInterface Members

        /// <summary>
        /// Set whenever a control refresh is wanted, and exposed through
        /// IdleInterface.IdleRequested.
        /// </summary>
        private bool m_bIdleRequested = false;

        bool IdleInterface.IdleRequested
        {
            get { return m_bIdleRequested; }
            set { m_bIdleRequested = value; }
        }
		
		private int m_iPriority = 0;

        int IdleInterface.Priority
        {
            get { return m_iPriority; }
            set { m_iPriority = value; }
        }

        #endregion

		/// <summary>
		/// Reloads the usable properties of the class whose QualifiedName matches featureClassName.
		/// BLOB, CLOB and DateTime properties are skipped, so they can be neither picked nor
		/// type-matched. If no class matches or resourceId is blank, the lists stay empty.
		/// </summary>
		public void SetFeatureData(string resourceId, string featureClassName)
		{
			this.resourceId = resourceId.Trim();
			this.featureClassName = featureClassName;
			featureClass = null;

			properties.Clear();
			propertyNames.Clear();
			propertyComboBox.Items.Clear();

			if (this.resourceId.Length > 0)
			{
				ArrayList schemaList = new ArrayList();
				FdoUtil.ReadSchema(this.resourceId, this.featureClassName, schemaList);

				// The loop variable shadows the field of the same name, which is why the match is
				// stored through this.featureClass.
				foreach (FeatureClass featureClass in schemaList)
				{
					if (featureClass.QualifiedName == this.featureClassName)
					{
						this.featureClass = featureClass;
						foreach (FeatureProperty property in featureClass.FeatureProperties)
						{
							if (property.DataType != FeatureDataType.DataType_BLOB && 
								property.DataType != FeatureDataType.DataType_Clob && 
								property.DataType != FeatureDataType.DataType_DateTime)
							{
								properties.Add(property);
								propertyNames.Add(property.Name);
								// The combo shows the quoted form from AddQuotesIfNeeded, while
								// propertyNames keeps the raw name for the parser.
								propertyComboBox.Items.Add(AddQuotesIfNeeded(property.Name));
							}
						}
						// A fresh array, sized to the kept properties, drops any distinct values
						// cached for a previous class.
						propertyValues = new object[propertyNames.Count];
					}
				}
			}
		}

		/// <summary>
		/// Wraps a name in double quotes only when it contains a space: Lot Area becomes "Lot
		/// Area", while Area is returned unchanged.
		/// </summary>
		private string AddQuotesIfNeeded(string name)
		{
			if (name.IndexOf(" ") > -1)
				name = '"' + name + '"';

			return name;
		}

		#region properties

		public string Filter
		{
			get {return filter;}
			// The baseline is recorded on the first assignment, and again on any assignment while
			// the form is hidden. Assignments made while visible change only the working filter.
			// The editor is then redisplayed, which reparses in builder mode and can force
			// advanced mode.
			set {
				if (!filterSet || !this.Visible)
				{
					filterSet = true;
					initialFilter = value;
				}
				filter = value.Trim(); 
				DisplayAppropriateEditor(); 
			}
		}

		public string FeatureFilter
		{
			get {return featureFilter;}
			set {
				featureFilter = value;
				// Changing the feature filter discards every cached distinct-value list.
				propertyValues = new object[propertyNames.Count];
			}
		}

		public bool AllowUserVariable
		{
			get { return allowUserVariable; }
			// Requests a refresh so the value list gains or loses the user-variable entry.
			set { 
				allowUserVariable = value;
				updateEditor = true;
                m_bIdleRequested = true;
			}
		}

		#endregion properties

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Unregisters from IdleManager so no idle callback reaches a disposed form.
                IdleManager.Instance().RemoveIdle(this);

				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditor));
            this.builderPanel = new System.Windows.Forms.Panel();
            this.clausePanel = new System.Windows.Forms.Panel();
            this.propertyPanel = new System.Windows.Forms.Panel();
            this.propertyComboBox = new System.Windows.Forms.ComboBox();
            this.radioButtonPanel = new System.Windows.Forms.Panel();
            this.propertyRadioButton = new System.Windows.Forms.RadioButton();
            this.expressionRadioButton = new System.Windows.Forms.RadioButton();
            this.editButton = new System.Windows.Forms.Button();
            this.expressionDisplay = new System.Windows.Forms.Label();
            this.operationPanel = new System.Windows.Forms.Panel();
            this.andButton = new System.Windows.Forms.RadioButton();
            this.orButton = new System.Windows.Forms.RadioButton();
            this.notCheckBox = new System.Windows.Forms.CheckBox();
            this.conditionPanel = new System.Windows.Forms.Panel();
            this.operatorComboBox = new System.Windows.Forms.ComboBox();
            this.getValuesButton = new System.Windows.Forms.Button();
            this.valueComboBox = new System.Windows.Forms.ComboBox();
            this.horizontalLine = new System.Windows.Forms.GroupBox();
            this.builderList = new System.Windows.Forms.ListBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.builderToolBar = new System.Windows.Forms.ToolBar();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.newButton = new System.Windows.Forms.ToolBarButton();
            this.deleteButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.groupButton = new System.Windows.Forms.ToolBarButton();
            this.ungroupButton = new System.Windows.Forms.ToolBarButton();
            this.advancedToolBar = new System.Windows.Forms.ToolBar();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.validateButton = new System.Windows.Forms.ToolBarButton();
            this.editorToolBar = new System.Windows.Forms.ToolBar();
            this.builderButton = new System.Windows.Forms.ToolBarButton();
            this.advancedButton = new System.Windows.Forms.ToolBarButton();
            this.toolbarSpacerPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.freeformTextBox = new System.Windows.Forms.TextBox();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.spacerPanel = new System.Windows.Forms.Panel();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.conditionCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.propertyCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.operationCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.builderPanel.SuspendLayout();
            this.clausePanel.SuspendLayout();
            this.propertyPanel.SuspendLayout();
            this.radioButtonPanel.SuspendLayout();
            this.operationPanel.SuspendLayout();
            this.conditionPanel.SuspendLayout();
            this.toolbarPanel.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // builderPanel
            // 
            this.builderPanel.Controls.Add(this.clausePanel);
            this.builderPanel.Controls.Add(this.builderList);
            resources.ApplyResources(this.builderPanel, "builderPanel");
            this.builderPanel.Name = "builderPanel";
            this.helpProvider.SetShowHelp(this.builderPanel, ((bool)(resources.GetObject("builderPanel.ShowHelp"))));
            this.builderPanel.TabStop = true;
            // 
            // clausePanel
            // 
            this.clausePanel.Controls.Add(this.propertyPanel);
            this.clausePanel.Controls.Add(this.operationPanel);
            this.clausePanel.Controls.Add(this.conditionCaptionBar);
            this.clausePanel.Controls.Add(this.propertyCaptionBar);
            this.clausePanel.Controls.Add(this.operationCaptionBar);
            this.clausePanel.Controls.Add(this.conditionPanel);
            resources.ApplyResources(this.clausePanel, "clausePanel");
            this.clausePanel.Name = "clausePanel";
            this.helpProvider.SetShowHelp(this.clausePanel, ((bool)(resources.GetObject("clausePanel.ShowHelp"))));
            // 
            // propertyPanel
            // 
            this.propertyPanel.Controls.Add(this.propertyComboBox);
            this.propertyPanel.Controls.Add(this.radioButtonPanel);
            this.propertyPanel.Controls.Add(this.editButton);
            this.propertyPanel.Controls.Add(this.expressionDisplay);
            resources.ApplyResources(this.propertyPanel, "propertyPanel");
            this.propertyPanel.Name = "propertyPanel";
            this.helpProvider.SetShowHelp(this.propertyPanel, ((bool)(resources.GetObject("propertyPanel.ShowHelp"))));
            this.propertyPanel.TabStop = true;
            // 
            // propertyComboBox
            // 
            this.propertyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.propertyComboBox, "propertyComboBox");
            this.propertyComboBox.Name = "propertyComboBox";
            this.helpProvider.SetShowHelp(this.propertyComboBox, ((bool)(resources.GetObject("propertyComboBox.ShowHelp"))));
            this.propertyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPropertySelectedIndexChanged);
            // 
            // radioButtonPanel
            // 
            this.radioButtonPanel.Controls.Add(this.propertyRadioButton);
            this.radioButtonPanel.Controls.Add(this.expressionRadioButton);
            resources.ApplyResources(this.radioButtonPanel, "radioButtonPanel");
            this.radioButtonPanel.Name = "radioButtonPanel";
            this.helpProvider.SetShowHelp(this.radioButtonPanel, ((bool)(resources.GetObject("radioButtonPanel.ShowHelp"))));
            this.radioButtonPanel.TabStop = true;
            // 
            // propertyRadioButton
            // 
            resources.ApplyResources(this.propertyRadioButton, "propertyRadioButton");
            this.propertyRadioButton.Checked = true;
            this.propertyRadioButton.Name = "propertyRadioButton";
            this.helpProvider.SetShowHelp(this.propertyRadioButton, ((bool)(resources.GetObject("propertyRadioButton.ShowHelp"))));
            this.propertyRadioButton.TabStop = true;
            this.propertyRadioButton.CheckedChanged += new System.EventHandler(this.propertyRadioButton_CheckedChanged);
            // 
            // expressionRadioButton
            // 
            resources.ApplyResources(this.expressionRadioButton, "expressionRadioButton");
            this.expressionRadioButton.Name = "expressionRadioButton";
            this.helpProvider.SetShowHelp(this.expressionRadioButton, ((bool)(resources.GetObject("expressionRadioButton.ShowHelp"))));
            this.expressionRadioButton.TabStop = true;
            // 
            // editButton
            // 
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.Name = "editButton";
            this.helpProvider.SetShowHelp(this.editButton, ((bool)(resources.GetObject("editButton.ShowHelp"))));
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // expressionDisplay
            // 
            resources.ApplyResources(this.expressionDisplay, "expressionDisplay");
            this.expressionDisplay.Name = "expressionDisplay";
            this.helpProvider.SetShowHelp(this.expressionDisplay, ((bool)(resources.GetObject("expressionDisplay.ShowHelp"))));
            // 
            // operationPanel
            // 
            this.operationPanel.Controls.Add(this.andButton);
            this.operationPanel.Controls.Add(this.orButton);
            this.operationPanel.Controls.Add(this.notCheckBox);
            resources.ApplyResources(this.operationPanel, "operationPanel");
            this.operationPanel.Name = "operationPanel";
            this.helpProvider.SetShowHelp(this.operationPanel, ((bool)(resources.GetObject("operationPanel.ShowHelp"))));
            this.operationPanel.TabStop = true;
            // 
            // andButton
            // 
            this.andButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.andButton, "andButton");
            this.andButton.Name = "andButton";
            this.helpProvider.SetShowHelp(this.andButton, ((bool)(resources.GetObject("andButton.ShowHelp"))));
            this.andButton.TabStop = true;
            this.andButton.UseVisualStyleBackColor = false;
            this.andButton.CheckedChanged += new System.EventHandler(this.OnAndCheckedChanged);
            // 
            // orButton
            // 
            this.orButton.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.orButton, "orButton");
            this.orButton.Name = "orButton";
            this.helpProvider.SetShowHelp(this.orButton, ((bool)(resources.GetObject("orButton.ShowHelp"))));
            this.orButton.TabStop = true;
            this.orButton.UseVisualStyleBackColor = false;
            // 
            // notCheckBox
            // 
            resources.ApplyResources(this.notCheckBox, "notCheckBox");
            this.notCheckBox.BackColor = System.Drawing.SystemColors.Control;
            this.notCheckBox.Name = "notCheckBox";
            this.helpProvider.SetShowHelp(this.notCheckBox, ((bool)(resources.GetObject("notCheckBox.ShowHelp"))));
            this.notCheckBox.UseVisualStyleBackColor = false;
            this.notCheckBox.CheckedChanged += new System.EventHandler(this.OnNotCheckedChanged);
            // 
            // conditionPanel
            // 
            this.conditionPanel.Controls.Add(this.operatorComboBox);
            this.conditionPanel.Controls.Add(this.getValuesButton);
            this.conditionPanel.Controls.Add(this.valueComboBox);
            this.conditionPanel.Controls.Add(this.horizontalLine);
            resources.ApplyResources(this.conditionPanel, "conditionPanel");
            this.conditionPanel.Name = "conditionPanel";
            this.helpProvider.SetShowHelp(this.conditionPanel, ((bool)(resources.GetObject("conditionPanel.ShowHelp"))));
            this.conditionPanel.TabStop = true;
            // 
            // operatorComboBox
            // 
            this.operatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.operatorComboBox, "operatorComboBox");
            this.operatorComboBox.Name = "operatorComboBox";
            this.helpProvider.SetShowHelp(this.operatorComboBox, ((bool)(resources.GetObject("operatorComboBox.ShowHelp"))));
            this.operatorComboBox.SelectedIndexChanged += new System.EventHandler(this.OnOperatorSelectedIndexChanged);
            // 
            // getValuesButton
            // 
            resources.ApplyResources(this.getValuesButton, "getValuesButton");
            this.getValuesButton.Name = "getValuesButton";
            this.helpProvider.SetShowHelp(this.getValuesButton, ((bool)(resources.GetObject("getValuesButton.ShowHelp"))));
            this.getValuesButton.Click += new System.EventHandler(this.getValuesButton_Click);
            // 
            // valueComboBox
            // 
            resources.ApplyResources(this.valueComboBox, "valueComboBox");
            this.valueComboBox.Name = "valueComboBox";
            this.helpProvider.SetShowHelp(this.valueComboBox, ((bool)(resources.GetObject("valueComboBox.ShowHelp"))));
            this.valueComboBox.TextChanged += new System.EventHandler(this.valueComboBox_TextChanged);
            // 
            // horizontalLine
            // 
            resources.ApplyResources(this.horizontalLine, "horizontalLine");
            this.horizontalLine.Name = "horizontalLine";
            this.helpProvider.SetShowHelp(this.horizontalLine, ((bool)(resources.GetObject("horizontalLine.ShowHelp"))));
            this.horizontalLine.TabStop = false;
            // 
            // builderList
            // 
            resources.ApplyResources(this.builderList, "builderList");
            this.builderList.BackColor = System.Drawing.SystemColors.Window;
            this.builderList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.builderList.Name = "builderList";
            this.builderList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.helpProvider.SetShowHelp(this.builderList, ((bool)(resources.GetObject("builderList.ShowHelp"))));
            this.builderList.SelectedIndexChanged += new System.EventHandler(this.OnConditionListSelectedIndexChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "ungroup.ico");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarPanel.Controls.Add(this.builderToolBar);
            this.toolbarPanel.Controls.Add(this.advancedToolBar);
            this.toolbarPanel.Controls.Add(this.editorToolBar);
            this.toolbarPanel.Controls.Add(this.toolbarSpacerPanel);
            resources.ApplyResources(this.toolbarPanel, "toolbarPanel");
            this.toolbarPanel.Name = "toolbarPanel";
            this.helpProvider.SetShowHelp(this.toolbarPanel, ((bool)(resources.GetObject("toolbarPanel.ShowHelp"))));
            this.toolbarPanel.TabStop = true;
            // 
            // builderToolBar
            // 
            resources.ApplyResources(this.builderToolBar, "builderToolBar");
            this.builderToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.separator2,
            this.newButton,
            this.deleteButton,
            this.separator3,
            this.groupButton,
            this.ungroupButton});
            this.builderToolBar.Divider = false;
            this.builderToolBar.ImageList = this.imageList;
            this.builderToolBar.Name = "builderToolBar";
            this.helpProvider.SetShowHelp(this.builderToolBar, ((bool)(resources.GetObject("builderToolBar.ShowHelp"))));
            this.builderToolBar.TabStop = true;
            this.builderToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.builderToolBar_ButtonClick);
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            // 
            // newButton
            // 
            resources.ApplyResources(this.newButton, "newButton");
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            // 
            // separator3
            // 
            resources.ApplyResources(this.separator3, "separator3");
            // 
            // groupButton
            // 
            resources.ApplyResources(this.groupButton, "groupButton");
            // 
            // ungroupButton
            // 
            resources.ApplyResources(this.ungroupButton, "ungroupButton");
            // 
            // advancedToolBar
            // 
            resources.ApplyResources(this.advancedToolBar, "advancedToolBar");
            this.advancedToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.separator1,
            this.validateButton});
            this.advancedToolBar.Divider = false;
            this.advancedToolBar.ImageList = this.imageList;
            this.advancedToolBar.Name = "advancedToolBar";
            this.helpProvider.SetShowHelp(this.advancedToolBar, ((bool)(resources.GetObject("advancedToolBar.ShowHelp"))));
            this.advancedToolBar.TabStop = true;
            this.advancedToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.advancedToolBar_ButtonClick);
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // validateButton
            // 
            resources.ApplyResources(this.validateButton, "validateButton");
            // 
            // editorToolBar
            // 
            resources.ApplyResources(this.editorToolBar, "editorToolBar");
            this.editorToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.builderButton,
            this.advancedButton});
            this.editorToolBar.Divider = false;
            this.editorToolBar.ImageList = this.imageList;
            this.editorToolBar.Name = "editorToolBar";
            this.helpProvider.SetShowHelp(this.editorToolBar, ((bool)(resources.GetObject("editorToolBar.ShowHelp"))));
            this.editorToolBar.TabStop = true;
            this.editorToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.editorToolBar_ButtonClick);
            // 
            // builderButton
            // 
            resources.ApplyResources(this.builderButton, "builderButton");
            // 
            // advancedButton
            // 
            resources.ApplyResources(this.advancedButton, "advancedButton");
            // 
            // toolbarSpacerPanel
            // 
            resources.ApplyResources(this.toolbarSpacerPanel, "toolbarSpacerPanel");
            this.toolbarSpacerPanel.Name = "toolbarSpacerPanel";
            this.helpProvider.SetShowHelp(this.toolbarSpacerPanel, ((bool)(resources.GetObject("toolbarSpacerPanel.ShowHelp"))));
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // advancedPanel
            // 
            this.advancedPanel.Controls.Add(this.freeformTextBox);
            resources.ApplyResources(this.advancedPanel, "advancedPanel");
            this.advancedPanel.Name = "advancedPanel";
            this.helpProvider.SetShowHelp(this.advancedPanel, ((bool)(resources.GetObject("advancedPanel.ShowHelp"))));
            // 
            // freeformTextBox
            // 
            resources.ApplyResources(this.freeformTextBox, "freeformTextBox");
            this.freeformTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.freeformTextBox.CausesValidation = false;
            this.freeformTextBox.Name = "freeformTextBox";
            this.helpProvider.SetShowHelp(this.freeformTextBox, ((bool)(resources.GetObject("freeformTextBox.ShowHelp"))));
            this.freeformTextBox.TextChanged += new System.EventHandler(this.OnAdvancedTextChanged);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.okButton);
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            this.bottomPanel.Name = "bottomPanel";
            this.helpProvider.SetShowHelp(this.bottomPanel, ((bool)(resources.GetObject("bottomPanel.ShowHelp"))));
            // 
            // spacerPanel
            // 
            resources.ApplyResources(this.spacerPanel, "spacerPanel");
            this.spacerPanel.Name = "spacerPanel";
            this.helpProvider.SetShowHelp(this.spacerPanel, ((bool)(resources.GetObject("spacerPanel.ShowHelp"))));
            // 
            // conditionCaptionBar
            // 
            resources.ApplyResources(this.conditionCaptionBar, "conditionCaptionBar");
            this.conditionCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.conditionCaptionBar.HelpKeyword = null;
            this.conditionCaptionBar.Name = "conditionCaptionBar";
            this.helpProvider.SetShowHelp(this.conditionCaptionBar, ((bool)(resources.GetObject("conditionCaptionBar.ShowHelp"))));
            this.conditionCaptionBar.TabStop = false;
            // 
            // propertyCaptionBar
            // 
            resources.ApplyResources(this.propertyCaptionBar, "propertyCaptionBar");
            this.propertyCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.propertyCaptionBar.HelpKeyword = null;
            this.propertyCaptionBar.Name = "propertyCaptionBar";
            this.helpProvider.SetShowHelp(this.propertyCaptionBar, ((bool)(resources.GetObject("propertyCaptionBar.ShowHelp"))));
            this.propertyCaptionBar.TabStop = false;
            // 
            // operationCaptionBar
            // 
            resources.ApplyResources(this.operationCaptionBar, "operationCaptionBar");
            this.operationCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.operationCaptionBar.HelpButtonVisible = true;
            this.operationCaptionBar.HelpKeyword = "HelpID_FdoExpressionEditors_FilterEditor.htm";
            this.operationCaptionBar.Name = "operationCaptionBar";
            this.helpProvider.SetShowHelp(this.operationCaptionBar, ((bool)(resources.GetObject("operationCaptionBar.ShowHelp"))));
            this.operationCaptionBar.TabStop = false;
            // 
            // FilterEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.builderPanel);
            this.Controls.Add(this.advancedPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Controls.Add(this.spacerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FilterEditor_HelpRequested);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.builderPanel.ResumeLayout(false);
            this.clausePanel.ResumeLayout(false);
            this.propertyPanel.ResumeLayout(false);
            this.radioButtonPanel.ResumeLayout(false);
            this.operationPanel.ResumeLayout(false);
            this.conditionPanel.ResumeLayout(false);
            this.toolbarPanel.ResumeLayout(false);
            this.advancedPanel.ResumeLayout(false);
            this.advancedPanel.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion

		private void FilterEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 help shows the same topic as the caption bar's help button.
			captionBar_HelpButtonClick(sender, hlpevent);
		}

		private void FilterEditor_VisibleChanged(object sender, EventArgs e)
		{
			// Shows the deferred parse warning the first time the form becomes visible, then
			// clears it so it is not repeated.
			if (Visible && showWarningOnVisible != string.Empty)
			{
				FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
				MessageBox.Show(this, showWarningOnVisible, LocalizedStrings.GetString("FilterEditor.CannotDisplayInBuilder"));
				showWarningOnVisible = string.Empty;
			}
		}

		#region advanced/builder editing

		private void editorToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The XOR is true only when the clicked button differs from the current mode. For
			// example, clicking Advanced while in builder mode gives false ^ true = true, so the
			// mode switches.
			if (advancedEditing ^ e.Button == advancedButton)
			{
				advancedEditing = e.Button == advancedButton;

				// Entering advanced mode first rebuilds the filter from the builder rows, so the
				// text box shows the current conditions.
				if (advancedEditing)
					RebuildFilter();

				DisplayAppropriateEditor();
			}
			else
			{
				// Clicking the already-active mode's button changes nothing but the button state,
				// so the Pushed states are restored.
				advancedButton.Pushed = advancedEditing;
				builderButton.Pushed = !advancedEditing;
			}
		}

		/// <summary>
		/// Needs a selected row. BOOLEAN conditions get only = and !=, expressions get no NULL, and
		/// only STRING conditions get LIKE. For example, a string property offers = &gt; &lt; &lt;=
		/// &gt;= != NULL LIKE, while a boolean expression offers = and !=.
		/// </summary>
		private void UpdateOperatorComboBox()
		{
			FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];

			operatorComboBox.Items.Clear();
			operatorComboBox.Items.Add("=");

			if (condition.PropertyType != FilterCondition.ConditionPropertyType.BOOLEAN)
				operatorComboBox.Items.AddRange(new object[] {">", "<", "<=", ">="});

			operatorComboBox.Items.Add("!=");

			if (!condition.IsExpression)
				operatorComboBox.Items.Add(NULL_STRING);
			
            if (condition.PropertyType == FilterCondition.ConditionPropertyType.STRING)
    			operatorComboBox.Items.Add(LIKE_STRING);
			
            // A stored operator that is no longer offered, such as LIKE after the property changed
            // to a number, leaves no operator selected.
            if (condition.Operator == null || operatorComboBox.Items.IndexOf(condition.Operator) > -1)
				operatorComboBox.Text = condition.Operator;
			else
				operatorComboBox.SelectedIndex = -1;
		}

		/// <summary>
		/// Removes invalid conditions one at a time, the first one found on each pass, until a pass
		/// finds none. Each removal hands the removed row's unmatched brackets to a neighbour so
		/// the remaining brackets still pair up.
		/// </summary>
		private void RemoveIncompleteConditions()
		{
			bool allValid = false;

			while (!allValid)
			{
				// find the first invalid condition
				FilterCondition invalid = null;

				foreach (FilterCondition condition in conditionList)
					if (!condition.IsValid && invalid == null)
						invalid = condition;

				if (invalid != null)
				{
					int index = conditionList.IndexOf(invalid);
					conditionList.Remove(invalid);
					// Surplus opening brackets go to the row that slides into the removed index,
					// which is the next condition. Surplus closing brackets go to the previous
					// row. For example, a removed row with 2 opens and 0 closes adds 2 opens to
					// its successor.
					int balance = invalid.OpenBrackets - invalid.CloseBrackets;

					// rebalance brackets
					if (balance > 0)
					{
						FilterCondition c = (FilterCondition) conditionList[index];
						c.OpenBrackets += balance;
					}
					else if (balance < 0)
					{
						FilterCondition c = (FilterCondition) conditionList[index-1];
						c.CloseBrackets -= balance;
					}
				}

				allValid = (invalid == null);
			}
		}

		/// <summary>
		/// The single place that shows either editor. Advanced mode needs every builder condition
		/// to be valid. Builder mode needs the filter to parse, and a filter that does not parse or
		/// uses unsupported elements forces advanced mode through a recursive call.
		/// </summary>
		private void DisplayAppropriateEditor()
		{
			if (advancedEditing)
			{
				// if there are incomplete conditions, local filter will not be valid
				// we need to discard conditions to revert to the local filter
				bool allValid = true;
            
				foreach (FilterCondition condition in conditionList)
					allValid &= condition.IsValid;

				// The advanced editor has no builder controls for the idle refresh to update.
				updateEditor = false;

				if (!allValid)
				{
					string warning = 
						LocalizedStrings.GetString("FilterEditor.ContainsIncompleteConditions") + 
						"\n" + LocalizedStrings.GetString("FilterEditor.ContinueAndDiscardIncomplete");

					FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying

					DialogResult reply = MessageBox.Show(this, warning, 
						LocalizedStrings.GetString("FilterEditor.DiscardIncompleteConditions"), MessageBoxButtons.YesNo);

					if (reply == DialogResult.Yes)
					{
						// After the incomplete rows are dropped and the filter is rebuilt, the
						// recursive call finds every condition valid and shows the text box.
						RemoveIncompleteConditions();
						RebuildFilter();
						DisplayAppropriateEditor();
					}
					else
					{
						// Declining keeps the builder rows untouched and stays out of advanced
						// mode.
						advancedButton.Pushed = false;
						advancedEditing = false;
					}
				}
				else
				{
					// Setting the text raises OnAdvancedTextChanged, which stores the trimmed text
					// back into filter; filter is already trimmed here.
					freeformTextBox.Text = filter;
					builderPanel.Visible = false;
					builderToolBar.Visible = false;
					advancedPanel.Visible = true;
					advancedToolBar.Visible = true;
					advancedButton.Pushed = true;
					builderButton.Pushed = false;
				}
			}
			else
			{
				// Fills conditionList from the current filter text, checking property names
				// against propertyNames.
				FdoFilterParser.ParsingResult result = FdoFilterParser.ParseFilter(filter, conditionList, propertyNames);

				if (result == FdoFilterParser.ParsingResult.SYNTAX_ERROR)
				{
					string warning = 
						LocalizedStrings.GetString("FilterEditor.SyntaxError") + "\n" + 
						LocalizedStrings.GetString("FilterEditor.CannotLeaveAdvanced");

					if (!this.Visible)
					{
						// if form's not visible, the mapConfig dialog will display first, obscuring FilterEditor
						// so don't display MessageBox until FilterEditor is visible
						showWarningOnVisible = warning;
					}
					else
					{
						FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
						MessageBox.Show(this, warning, LocalizedStrings.GetString("FilterEditor.CannotDisplayInBuilder"));
					}
					// Forcing advanced mode and recursing shows the unparsable filter in the text
					// box, where it can be corrected.
					advancedEditing = true;
					DisplayAppropriateEditor();
				}
				else if (result == FdoFilterParser.ParsingResult.UNSUPPORTED_ELEMENTS)
				{
					StringBuilder warning = new StringBuilder();
					warning.Append(LocalizedStrings.GetString("FilterEditor.AdvancedElements") + "\n\n");

					foreach (FdoProblem problem in FdoFilterParser.Problems)
					{
						// Each problem code is appended to the key name, so every code needs a
						// matching localized FilterEditor.ProblemCode string.
						warning.Append("  " + LocalizedStrings.GetString("FilterEditor.ProblemCode" + problem.Code.ToString()) + "\n");
						warning.Append("    " + problem.Fragment + "\n");
					}
					warning.Append("\n" + LocalizedStrings.GetString("FilterEditor.CannotLeaveAdvanced"));

					if (!this.Visible)
					{
						showWarningOnVisible = warning.ToString();
					}
					else
					{
						FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
						MessageBox.Show(this, warning.ToString(), LocalizedStrings.GetString("FilterEditor.CannotDisplayInBuilder"));
					}

					advancedEditing = true;
					DisplayAppropriateEditor();
				}
				else	// display builder editors
				{
					// The builder always has at least one row, so selecting index 0 below is valid
					// and handlers indexing conditionList by the selection have a target.
					if (conditionList.Count == 0)
						conditionList.Add(new FilterCondition());

					builderList.Items.Clear();
				
					foreach (object conditionObject in conditionList)
					{
						FilterCondition condition = (FilterCondition) conditionObject;

						// Property rows get their type from the schema by raw name. Types outside
						// string, numeric, DateTime and Boolean leave PropertyType as it was.
						// Expression rows keep the type set when they were switched to
						// expressions.
						if (!condition.IsExpression)
						{
							foreach (FeatureProperty prop in properties)
								if (prop.Name == condition.Property)
								{
									// establish property type
									if (prop.DataType == FeatureDataType.DataType_String)
										condition.PropertyType = FilterCondition.ConditionPropertyType.STRING;
									else if (IsNumericalProperty(prop))
										condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
									else if (prop.DataType == FeatureDataType.DataType_DateTime)
										condition.PropertyType = FilterCondition.ConditionPropertyType.DATE;
									else if (prop.DataType == FeatureDataType.DataType_Boolean)
										condition.PropertyType = FilterCondition.ConditionPropertyType.BOOLEAN;
								}
						}

						builderList.Items.Add(CreateConditionString(condition, true));
					}
				
					// Selecting a row raises the list's selection handler, which marks the editors
					// for clearing and requests the idle refresh.
					builderList.SelectedIndex = 0;
					updateEditor = true;

					builderPanel.Visible = true;
					builderToolBar.Visible = true;
					advancedPanel.Visible = false;
					advancedToolBar.Visible = false;
					advancedButton.Pushed = false;
					builderButton.Pushed = true;
                    m_bIdleRequested = true;
				}
			}
		}

		/// <summary>
		/// Produces the text for one condition in the order: connective, opening brackets, NOT,
		/// property or parenthesised expression, operator, value, closing brackets. userMode gives
		/// the list display, with localized placeholders and culture-formatted numbers; otherwise
		/// it gives raw filter syntax. For example, AND, one open bracket, NOT, Area, &gt; and 10.5
		/// give "AND ( NOT Area &gt; 10.5 ".
		/// </summary>
		private string CreateConditionString(FilterCondition condition, bool userMode)
		{
			StringBuilder stringRep = new StringBuilder();

			//build AND/OR
			if (String.Compare(condition.AndOr, "") != 0)
				stringRep.Append(condition.AndOr + " ");
			
			//build open brackets
			if (condition.OpenBrackets > 0)
			{
				for (int i = 0; i < condition.OpenBrackets; i++)
					stringRep.Append("(");

				stringRep.Append(" ");
			}
			
			//build NOT
			if (condition.Not)
				stringRep.Append("NOT ");

			if (condition.IsExpression)		//build expression
			{
				if (condition.Property == null || condition.Property.Length==0)
					stringRep.Append(LocalizedStrings.GetString("FilterEditor.Expression"));
				else
					stringRep.Append("(" + condition.Property + ") ");
			}
			else							//build property
			{
				if (condition.Property == null || condition.Property.Length==0)
					stringRep.Append(LocalizedStrings.GetString("FilterEditor.Property"));
				else
					stringRep.Append(condition.Property + " ");
			}

			if (condition.Operator == null)
				stringRep.Append(LocalizedStrings.GetString("FilterEditor.Operator"));
			else
				stringRep.Append(condition.Operator + " ");

			// A null operator compares unequal to NULL, so a condition without an operator still
			// shows a value or value placeholder.
			if (String.Compare(condition.Operator, NULL_STRING) != 0)
			{
				//build value
				if (condition.Value == FdoFilterParser.USER_VARIABLE_NAME)
				{
					// The user-variable name is emitted verbatim in both modes.
					stringRep.Append(condition.Value);
				}
				else					
				{
					if (condition.PropertyType == FilterCondition.ConditionPropertyType.STRING)
					{
						if (condition.Value == null)
							stringRep.Append(LocalizedStrings.GetString("FilterEditor.StringValue"));
						else if (String.Compare(condition.Value, "") == 0 || String.Compare(condition.Value, "''") == 0)
						{
							// An empty string value is stored back into the condition as '' (two
							// single quotes). Formatting therefore also changes the condition, and
							// the list shows a localized Empty label in its place.
							condition.Value = "''";

							if (userMode)
								stringRep.Append(LocalizedStrings.GetString("FilterEditor.Empty"));
							else
								stringRep.Append(condition.Value);
						}
						else if (condition.IsExpression || !userMode)
						{
							// Values typed in the builder are already stored in filter form,
							// quoted with embedded quotes doubled, so filter mode emits them
							// unchanged.
							stringRep.Append(condition.Value);
						}
						else
						{
							// if it's not an expression, his string was typed in the builder, 
							// i.e. not including the single quotes from sql filter format
							// so do conversion to filter format
							stringRep.Append(condition.Value.Replace("''", "'"));
						}
					}
					else
					{
						if (condition.Value == null || String.Compare(condition.Value, "") == 0)
							stringRep.Append(LocalizedStrings.GetString("FilterEditor.Value"));
						else if (!condition.IsExpression && userMode && condition.PropertyType == FilterCondition.ConditionPropertyType.NUMBER)
						{
							// if it's not expression format it to show real locale-sensitive value
							double result;
							// Numbers are stored in invariant form and redisplayed in the current
							// culture, so a stored 1234.5 shows as 1234,5 in a comma-decimal
							// culture.
							double.TryParse(condition.Value, System.Globalization.NumberStyles.Float, 
								System.Globalization.NumberFormatInfo.InvariantInfo, out result);
							stringRep.Append(result.ToString(System.Globalization.NumberFormatInfo.CurrentInfo));
						}
						else
							stringRep.Append(condition.Value);	// show "raw value"
					}

					stringRep.Append(" ");
				}
			}
			
			//build close brackets
			if (condition.CloseBrackets > 0)
			{
				for (int i = 0; i < condition.CloseBrackets; i++)
					stringRep.Append(")");

				stringRep.Append(" ");
			}

			return stringRep.ToString();
		}

		private void EnableToolbarButtons()
		{
			newButton.Enabled = true;
			// Delete and group availability depend on the current multi-selection and are
			// recomputed after each change.
			deleteButton.Enabled = CanDelete();
			groupButton.Enabled = CanGroup();
			ungroupButton.Enabled = CanUngroup();
		}

		private bool CanDelete()
		{
			int selected = builderList.SelectedIndices.Count;
			// Deletion is offered only when exactly one row is selected.
			return (selected == 1 && builderList.SelectedIndex <= builderList.Items.Count - 1);
		}

		/// <summary>
		/// A multi-selection can be grouped only when it is contiguous and its brackets balance, so
		/// the new pair cannot cross an existing group. Only the last condition may end below zero,
		/// and the running balance must not end positive. One selection returns true; no selection
		/// returns false.
		/// </summary>
		private bool CanGroup()
		{
			bool valid = true;

			if (builderList.SelectedIndices.Count == 0)
				valid = false;
			else if (builderList.SelectedIndices.Count > 1)
			{
				// ensure that the selection is continuous
				if (!SelectionIsContinuous())
					valid = false;
				else
				{
					// if balance goes negative while iterating from left to right,
					// there is an mismatched grouping parenthesis
					// and if the balance is not zero at the end, there's a mismatch
					int left = builderList.SelectedIndices[0];
					int right = builderList.SelectedIndices[builderList.SelectedIndices.Count-1];
					// For example, selected rows with brackets open 1, none, close 1 give running
					// balances 1, 1, 0, which is allowed, so a new pair can wrap an existing
					// group. A first row that only closes an earlier group gives -1 before the
					// last row, which is rejected.
					int balance = 0;

					for (int i=left; i <= right; i++)
					{
						FilterCondition condition = (FilterCondition) conditionList[i];
						balance += condition.OpenBrackets;
						balance -= condition.CloseBrackets;

						if (balance < 0 && i != right)		// mismatch
							valid = false;
					}

					if (balance > 0)	// mismatch
						valid = false;
				}
			}

			return valid;
		}

		/// <summary>
		/// One selected row can be ungrouped only if it carries both an opening and a closing
		/// bracket. A range must be contiguous and must end on a closing bracket. Its running
		/// balance must stay at least 1 before the last row, so the first row's bracket is the one
		/// the last row closes.
		/// </summary>
		private bool CanUngroup()
		{
			bool valid = true;

			if (builderList.SelectedIndices.Count == 0)
				valid = false;
			else
			{
				// with single selection, there must be a grouping parenthesis
				// on each side of the selection
				if (builderList.SelectedIndices.Count == 1)
				{
					FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];
					if (condition.OpenBrackets == 0 || condition.CloseBrackets == 0)
						valid = false;
				}
				else
				{
					// ensure that the selection is continuous
					if (!SelectionIsContinuous())
						valid = false;
					else
					{
						// if balance goes negative while iterating from left to right,
						// there is an mismatched grouping parenthesis
						// and if the balance is not zero at the end, there's a mismatch
						int left = builderList.SelectedIndices[0];
						int right = builderList.SelectedIndices[builderList.SelectedIndices.Count - 1];
						// For example, rows with open 1, none, close 1 give balances 1, 1, 0,
						// which is allowed. Rows "( A )", "( B", "C )" reach 0 after the first
						// row, so the first bracket closes early and the pair is not the range's
						// own.
						int balance = 0;

						for (int i = left; i <= right; i++)
						{
							FilterCondition condition = (FilterCondition) conditionList[i];
							balance += condition.OpenBrackets;
							balance -= condition.CloseBrackets;

							if (balance < 1 && i < right)		// mismatch
								valid = false;
						}

						FilterCondition lastone = (FilterCondition) conditionList[right];
						if (lastone.CloseBrackets == 0)
							valid = false;
					}
				}
			}

			return valid;
		}

		/// <summary>
		/// ListBox reports SelectedIndices in ascending order, so any step greater than one is a
		/// gap: {2,3,5} fails at 5 - 3 = 2.
		/// </summary>
		private bool SelectionIsContinuous()
		{
			bool continuous = true;
			bool first = true;
			int last = 0;

			foreach (int index in builderList.SelectedIndices)
			{
				if (first)
				{
					last = index;
					first = false;
				}

				if (index-last > 1)
					continuous = false;

				last = index;
			}
			return continuous;
		}

		#endregion advanced/builder editing

		#region Event handlers

		private void OnAdvancedTextChanged(object sender, EventArgs e)
		{
			// Keeps filter in step with the text box, so validation, OK and switching back to the
			// builder all see the latest text.
			filter = freeformTextBox.Text.Trim();
		}

		private void advancedToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Validates the current text against the known property names without touching the
			// builder rows.
			FdoFilterParser.ParsingResult result = FdoFilterParser.ValidateFilter(filter, propertyNames);

			// parsing results are localized
			if (result == FdoFilterParser.ParsingResult.SYNTAX_ERROR)
			{
				FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
				MessageBox.Show(this, LocalizedStrings.GetString("FilterEditor.SyntaxError"));
			}
			else if (result == FdoFilterParser.ParsingResult.PROBLEMS_FOUND)
			{
				StringBuilder errors = new StringBuilder();

				foreach (FdoProblem problem in FdoFilterParser.Problems)
				{
					errors.Append(LocalizedStrings.GetString("FilterEditor.ProblemCode" + problem.Code.ToString()) + "\n");
					errors.Append("  " + problem.Fragment + "\n");
				}
				FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
				MessageBox.Show(this, errors.ToString());
			}
			else
			{
				FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying
				MessageBox.Show(this, LocalizedStrings.GetString("FilterEditor.SyntaxCorrect"));
			}
		}

		private void OnConditionListSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				updateEditor = true;
				// A newly selected row gets its editors cleared before the refresh loads its
				// values.
				eraseSettings = true;
				EnableToolbarButtons();
                m_bIdleRequested = true;
			}
		}
		
		private void builderToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button == newButton)
				NewCondition();
			else if (e.Button == deleteButton)	
				DeleteCondition();
			else if (e.Button == groupButton)	
				GroupConditions();
			else if (e.Button == ungroupButton)	
				UnGroupConditions();
		}

		private void NewCondition()
		{
			FilterCondition condition = new FilterCondition();

			// Every condition after the first needs a connective, taken from the OR radio button,
			// with AND as the default.
			if (conditionList.Count > 0)
				condition.AndOr = orButton.Checked ? "OR" : "AND";

			// The new row goes after the selected one; with no selection, -1 + 1 places it at the
			// top.
			int index = builderList.SelectedIndex + 1;
			conditionList.Insert(index, condition);
			
			builderList.Items.Insert(index, CreateConditionString(condition, true));
			// Clearing the selection first drops any multi-selection, so only the new row ends up
			// selected.
			builderList.SelectedIndex = -1;
			builderList.SelectedIndex = index;
			updateEditor = true;
			EnableToolbarButtons();
            m_bIdleRequested = true;
		}

		/// <summary>
		/// Requires a single selected row, which CanDelete ensures. Unmatched brackets move to
		/// neighbours as in RemoveIncompleteConditions, and each changed neighbour's list text is
		/// regenerated.
		/// </summary>
		private void DeleteCondition()
		{
			int selectedIndex = builderList.SelectedIndex;
			FilterCondition condition = (FilterCondition) conditionList[selectedIndex];

			// rebalance brackets
			int balance = condition.OpenBrackets - condition.CloseBrackets;

			if (balance > 0)			// there's an opening bracket
			{							// attach it to the bracket on the right
				condition = (FilterCondition) conditionList[selectedIndex+1];
				condition.OpenBrackets += balance;
				builderList.Items[selectedIndex+1] = CreateConditionString(condition, true);
			}
			else if (balance < 0)		// there's an closing bracket
			{							// attach it to the bracket on the left
				condition = (FilterCondition) conditionList[selectedIndex-1];
				condition.CloseBrackets -= balance;
				builderList.Items[selectedIndex-1] = CreateConditionString(condition, true);
			}

			conditionList.RemoveAt(selectedIndex);
			builderList.Items.RemoveAt(selectedIndex);
			
			// since condition is deleted, it's the first in the list and none of the rest of
			// the conditionList are concerned at all. but the old first condition has an AndOr 
			// set and the combobox needs to be emptied before the filter is rebuilt
			if (selectedIndex==0 && conditionList.Count > 0)
			{
				condition = (FilterCondition) conditionList[selectedIndex];
				condition.AndOr = "";
				object refreshedString = CreateConditionString(condition, true);
				builderList.Items[0] = refreshedString;
			}
		
			// force the listbox to redraw the contents and select the next condition in the list
			if (builderList.Items.Count-1 >= selectedIndex)
			{
				// Resetting to -1 forces a selection-change event even when the same index stays
				// selected, so the editors reload for the row that moved into it.
				builderList.SelectedIndex = -1;
				builderList.SelectedIndex = selectedIndex;
			}
			else if (builderList.Items.Count >= 1)	// just remove the last one
				builderList.SelectedIndex = builderList.Items.Count - 1;

			updateEditor = true;
			EnableToolbarButtons();
            m_bIdleRequested = true;
		}
		
		/// <summary>
		/// Adds one opening bracket to the first selected row and one closing bracket to the last.
		/// With a single row both land on it: Area &gt; 5 becomes "( Area &gt; 5 )".
		/// </summary>
		private void GroupConditions()
		{
			int left = builderList.SelectedIndices[0];
			int right = builderList.SelectedIndices[builderList.SelectedIndices.Count-1];
			
			FilterCondition leftCondition = (FilterCondition) conditionList[left];
			FilterCondition rightCondition = (FilterCondition) conditionList[right];

			leftCondition.OpenBrackets += 1;
			rightCondition.CloseBrackets += 1;

			builderList.Items[left] = CreateConditionString(leftCondition, true);
			builderList.Items[right] = CreateConditionString(rightCondition, true);

			// Marks both ends of the range as selected again after their items were replaced, so
			// the range stays selected for a following group or ungroup.
			builderList.SetSelected(left, true);
			builderList.SetSelected(right, true);
			
			updateEditor = true;
			EnableToolbarButtons();
            m_bIdleRequested = true;
		}

		/// <summary>
		/// Reverses GroupConditions, removing one bracket at each end of the range. CanUngroup
		/// guarantees both ends still have a bracket to remove.
		/// </summary>
		private void UnGroupConditions()
		{
			int left = builderList.SelectedIndices[0];
			int right = builderList.SelectedIndices[builderList.SelectedIndices.Count-1];
			
			FilterCondition leftCondition = (FilterCondition) conditionList[left];
			FilterCondition rightCondition = (FilterCondition) conditionList[right];

			leftCondition.OpenBrackets -= 1;
			rightCondition.CloseBrackets -= 1;

			builderList.Items[left] = CreateConditionString(leftCondition, true);
			builderList.Items[right] = CreateConditionString(rightCondition, true);

			builderList.SetSelected(left, true);
			builderList.SetSelected(right, true);
			
			updateEditor = true;
			EnableToolbarButtons();
            m_bIdleRequested = true;
		}

		private void OnAndCheckedChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];
				// Only the AND button has a handler. Choosing OR unchecks AND, which raises this
				// same event, so both choices reach the condition.
				condition.AndOr = andButton.Checked ? "AND" : "OR";

				UpdateCurrentConditionInList();
			}
		}

		private void OnNotCheckedChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents && builderList.SelectedIndex > -1)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];
				condition.Not = notCheckBox.Checked;

				UpdateCurrentConditionInList();
			}
		}

		/// <summary>
		/// Wired only to the property radio button, so it runs whenever either radio button becomes
		/// checked. Switching modes discards the value, because a value typed for the old type may
		/// not fit the new one.
		/// </summary>
		private void propertyRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];

				condition.IsExpression = expressionRadioButton.Checked;

				if (propertyRadioButton.Checked)
				{
					condition.Property = propertyComboBox.Text;

					if (propertyComboBox.SelectedIndex > -1)
					{
						// The combo index equals the index into properties because both were
						// filled together.
						FeatureProperty property = properties[propertyComboBox.SelectedIndex] as FeatureProperty;

						if (property.DataType == FeatureDataType.DataType_String)
							condition.PropertyType = FilterCondition.ConditionPropertyType.STRING;
						else if (IsNumericalProperty(property))
							condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
						else if (property.DataType == FeatureDataType.DataType_DateTime)
							condition.PropertyType = FilterCondition.ConditionPropertyType.DATE;
						else if (property.DataType ==  FeatureDataType.DataType_Boolean)
							condition.PropertyType = FilterCondition.ConditionPropertyType.BOOLEAN;
					
						condition.Value = "";
					}
				}
				else
				{
					condition.Property = expressionDisplay.Text;
					// Expressions come from NumberExpressionEditor, so an expression row is typed
					// as a number.
					condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
					condition.Value = "";
				}

				updateEditor = true;
				UpdateCurrentConditionInList();
                m_bIdleRequested = true;
			}
		}

		/// <summary>
		/// Picking a property replaces the condition's property text with the combo text, sets its
		/// type from the schema, and clears its value.
		/// </summary>
		private void OnPropertySelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];

				condition.Property = propertyComboBox.Text;

				if (propertyComboBox.SelectedIndex > -1)
				{
					FeatureProperty property = properties[propertyComboBox.SelectedIndex] as FeatureProperty;

					if (property.DataType == FeatureDataType.DataType_String)
						condition.PropertyType = FilterCondition.ConditionPropertyType.STRING;
					else if (IsNumericalProperty(property))
						condition.PropertyType = FilterCondition.ConditionPropertyType.NUMBER;
					else if (property.DataType == FeatureDataType.DataType_DateTime)
						condition.PropertyType = FilterCondition.ConditionPropertyType.DATE;
					else if (property.DataType ==  FeatureDataType.DataType_Boolean)
						condition.PropertyType = FilterCondition.ConditionPropertyType.BOOLEAN;
					
					condition.Value = "";
				}

				updateEditor = true;
				UpdateCurrentConditionInList();
                m_bIdleRequested = true;
			}
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			int selectedIndex = builderList.SelectedIndex;
			FilterCondition condition = (FilterCondition) conditionList[selectedIndex];

			// The expression editor gets the same resource and class so it can offer the same
			// properties; the condition changes only when that dialog returns OK.
			NumberExpressionEditor numberEditor = new NumberExpressionEditor();
			numberEditor.SetFeatureData(resourceId, featureClassName);
            numberEditor.Expression = condition.Property;

			DialogResult result = numberEditor.ShowDialog();

			if (result == DialogResult.OK)
			{
				condition.Property = numberEditor.Expression;

				updateEditor = true;
				UpdateCurrentConditionInList();
                m_bIdleRequested = true;
			}
		}

		private void OnOperatorSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];
				condition.Operator = operatorComboBox.Text;

				UpdateCurrentConditionInList(); 
			}
		}

		/// <summary>
		/// Converts typed text into FDO filter form before storing it; the idle refresh performs
		/// the reverse conversion.
		/// </summary>
		private void valueComboBox_TextChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				FilterCondition condition = (FilterCondition) conditionList[builderList.SelectedIndex];
				
				// fix the condition object's value property *as valid FDO filter parts*
				if (valueComboBox.Text == FdoFilterParser.USER_VARIABLE_NAME)
					condition.Value = valueComboBox.Text;
				else if (condition.PropertyType == FilterCondition.ConditionPropertyType.STRING)
				{
					// strings must have quotes around them, and any embedded quotes must be doubled up
					string value  = valueComboBox.Text;
					// O'Brien is stored as 'O''Brien'.
					value = value.Replace("'", "''");
					condition.Value = "'" + value + "'";
				}
				else if (condition.PropertyType == FilterCondition.ConditionPropertyType.NUMBER)
				{
					double number;
					// A number parsed in the current culture is stored in invariant form: 1,5 in a
					// comma-decimal culture becomes 1.5. Text that does not parse, such as a
					// half-typed sign, leaves the stored value unchanged.
					if (double.TryParse(valueComboBox.Text, System.Globalization.NumberStyles.Float, 
						System.Globalization.NumberFormatInfo.CurrentInfo, out number))
						condition.Value = number.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				}
				else if (condition.PropertyType == FilterCondition.ConditionPropertyType.BOOLEAN ||
						 condition.PropertyType == FilterCondition.ConditionPropertyType.DATE)
				{
					condition.Value = valueComboBox.Text;
				}

				UpdateCurrentConditionInList();
			}
		}

        private bool IsNumericalProperty(FeatureProperty property)
        {
            // True for Byte, Double, Decimal, Int16, Int32, Int64 and Single; the negated chain is
            // De Morgan for "equals one of the first six".
            return !(property.DataType != FeatureDataType.DataType_Byte &&
                property.DataType != FeatureDataType.DataType_Double &&
                property.DataType != FeatureDataType.DataType_Decimal &&
                property.DataType != FeatureDataType.DataType_Int16 &&
                property.DataType != FeatureDataType.DataType_Int32 &&
                property.DataType != FeatureDataType.DataType_Int64) || property.DataType == FeatureDataType.DataType_Single;
        }

		/// <summary>
		/// Runs the distinct query under a wait cursor and progress bar. A failure shows its
		/// message, and the list is returned with whatever was collected. Because the exception is
		/// caught, the progress bar and cursor are restored either way.
		/// </summary>
		private ArrayList ExecuteQueryDistinct(string property)
		{
			Cursor oldCursor = WaitCursorHandler.SetCursor(this, Cursors.WaitCursor);
			ArrayList values = new ArrayList();
			Autodesk.Spatial.Studio.Fdo.ProgressBar progbar = new Autodesk.Spatial.Studio.Fdo.ProgressBar("Loading data", "Loading...", false);

			try
			{
				FdoUtil.SelectDistinct(resourceId, featureClassName, property, values);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.StackTrace, ex.Message);
			}

			progbar.Done();
			WaitCursorHandler.SetCursor(this, oldCursor);
			return values;
		}

		private void getValuesButton_Click(object sender, EventArgs e)
		{
			// SelectedItem is the display name, which carries quotes for names with spaces.
			ArrayList results = ExecuteQueryDistinct(propertyComboBox.SelectedItem.ToString());
			
			if (results != null)
			{
				// sort the results
				// if it's numerical, first convert to the object type
				ArrayList sorted = new ArrayList();
				FeatureProperty property = properties[propertyComboBox.SelectedIndex] as FeatureProperty;
				
				for (int i = 0; i < results.Count; i++)
				{
					if (IsNumericalProperty(property))
					{
						// Numbers are converted to double so they sort by value: 9 comes before
						// 10, not after 1 as it would when compared as text.
						double order = Convert.ToDouble(results[i]);
						sorted.Add(order);
					}
					else if (property.DataType == FeatureDataType.DataType_Boolean)
						sorted.Add(Convert.ToBoolean(results[i]));
					else if (property.DataType == FeatureDataType.DataType_DateTime || 
							 property.DataType == FeatureDataType.DataType_String)
						sorted.Add(results[i]);
				}
				sorted.Sort();

				object[] sortedResults = new object[results.Count];
				for (int i=0; i < sorted.Count; i++)
					sortedResults[i] = sorted[i];
                
				// The sorted values are cached at the property's index; the refresh then lists
				// them and disables Get Values for that property.
				propertyValues[propertyComboBox.SelectedIndex] = sortedResults;
			}
			
			updateEditor = true;
            m_bIdleRequested = true;
		}

		private void UpdateCurrentConditionInList()
		{
			// Replacing the list item can raise the list's selection event, which would otherwise
			// clear the editors mid-edit.
			ignoreUiEvents = true;
			int selectedIndex = builderList.SelectedIndex;
			FilterCondition condition = (FilterCondition) conditionList[selectedIndex];
			
			// refresh the list in the appropriate location
			object refreshedString = CreateConditionString(condition, true);
			builderList.Items[selectedIndex] = refreshedString;
			ignoreUiEvents = false;
		}

		/// <summary>
		/// Joins the filter-mode text of every row and trims the trailing space: "Area &gt; 10 "
		/// plus "AND Name = 'A' " becomes Area &gt; 10 AND Name = 'A'.
		/// </summary>
		private void RebuildFilter()
		{
			string filterString = "";

			foreach (FilterCondition condition in conditionList)
				filterString += CreateConditionString(condition, false);

			filter = filterString.Trim();
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			bool closing = true;

			// In advanced mode, filter already holds the text box contents, so only the builder
			// needs rebuilding.
			if (!advancedEditing)
			{
				// if there are incomplete conditions, ask the user
				// what to do with the incomplete ones before closing
				bool allValid = true;
            
				foreach (FilterCondition condition in conditionList)
					allValid &= condition.IsValid;

				if (!allValid)
				{
					string warning = 
						LocalizedStrings.GetString("FilterEditor.ContainsIncompleteConditions") + 
						"\n" + LocalizedStrings.GetString("FilterEditor.ContinueAndDiscardIncomplete");

					FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying

					DialogResult reply = MessageBox.Show(this, warning, 
						LocalizedStrings.GetString("FilterEditor.DiscardIncompleteConditions"), MessageBoxButtons.YesNo);

					// Answering No keeps the dialog open, but the filter is still rebuilt from all
					// rows below.
					if (reply == DialogResult.Yes)
						RemoveIncompleteConditions();
					else
						closing = false;
				}

				// otherwise, just rebuild the filter before exiting
				RebuildFilter();
			}

			if (closing)
			{
				this.DialogResult = DialogResult.OK;
				// Clearing the flag stops the Closing handler from asking about discarding
				// changes.
				cancelRequest = false;
				Close();
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Cleans up and rebuilds first, so Closing compares the baseline against the builder's
			// real current filter.
			if (!advancedEditing)
			{
				RemoveIncompleteConditions();
				RebuildFilter();
			}

			cancelRequest = true;
			Close();
		}

		private void FilterEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Asks only when the user cancelled, a baseline filter was supplied, and the working
			// filter differs from that baseline; an unchanged filter closes without a prompt.
			if (cancelRequest && filterSet && initialFilter != filter)
			{
				string cancelWarning = 
					LocalizedStrings.GetString("FilterEditor.CancellingDiscardsChanges") + 
					"\n" + LocalizedStrings.GetString("ExpressionEditors.Continue");

				FormsUtilities.AssertDialogOwner(this);  // prevent the mapConfig dialog from displaying

				if (DialogResult.Yes == MessageBox.Show(this, cancelWarning, 
					LocalizedStrings.GetString("ExpressionEditors.DiscardChanges"), MessageBoxButtons.YesNo))
                    e.Cancel = false;
				else
				{
					e.Cancel = true;
					// The builder list is refilled so it matches the conditions kept above.
					if (!advancedEditing)
						DisplayAppropriateEditor();
				}
			}
		}

        #endregion Event handlers

        #region IdleInterface Members

        /// <summary>
        /// Copies the selected condition into the builder controls. Editors are enabled only when
        /// exactly one row is selected, and AND/OR are disabled on the first row. ignoreUiEvents
        /// stays raised throughout, so the writes below do not feed back through the handlers.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (updateEditor)
            {
                ignoreUiEvents = true;
                operationPanel.Enabled = builderList.SelectedIndices.Count == 1;
                propertyPanel.Enabled = builderList.SelectedIndices.Count == 1;
                conditionPanel.Enabled = builderList.SelectedIndices.Count == 1;

                if (eraseSettings)
                {
                    propertyComboBox.SelectedIndex = -1;
                    expressionDisplay.Text = "";
                    eraseSettings = false;
                }

                if (operationPanel.Enabled && builderList.SelectedIndex > -1)
                {
                    int selectedIndex = builderList.SelectedIndex;
                    FilterCondition condition = (FilterCondition)conditionList[selectedIndex];

                    // AND/OR
                    andButton.Enabled = orButton.Enabled = selectedIndex != 0;

                    if (selectedIndex > 0)
                    {
                        andButton.Checked = condition.AndOr.ToUpper() == "AND";
                        orButton.Checked = condition.AndOr.ToUpper() == "OR";
                    }
                    else
                    {
                        orButton.Checked = andButton.Checked = false;
                    }

                    // NOT
                    notCheckBox.Checked = condition.Not;
                    propertyRadioButton.Checked = !condition.IsExpression;
                    propertyComboBox.Enabled = !condition.IsExpression;
                    expressionRadioButton.Checked = condition.IsExpression;
                    expressionDisplay.Enabled = condition.IsExpression;
                    editButton.Enabled = condition.IsExpression;

                    if (condition.IsExpression)
                        expressionDisplay.Text = condition.Property;
                    else
                        propertyComboBox.Text = condition.Property;

                    UpdateOperatorComboBox();

                    // The value box is disabled when the NULL operator is selected.
                    valueComboBox.Enabled = (string)operatorComboBox.SelectedItem != NULL_STRING;
                    valueComboBox.Items.Clear();

                    // The user-variable entry, when allowed, is listed before any fetched distinct
                    // values.
                    if (allowUserVariable)
                        valueComboBox.Items.Add(FdoFilterParser.USER_VARIABLE_NAME);

                    // Get Values is offered only for a property row whose distinct values are not
                    // cached yet.
                    if (expressionRadioButton.Checked || propertyComboBox.SelectedIndex == -1)
                        getValuesButton.Enabled = false;
                    else if (propertyValues[propertyComboBox.SelectedIndex] == null)
                        getValuesButton.Enabled = true;
                    else
                    {
                        object[] values = (object[])propertyValues[propertyComboBox.SelectedIndex];

                        foreach (object value in values)
                            valueComboBox.Items.Add(value.ToString());

                        getValuesButton.Enabled = false;
                    }

                    if (condition.Value == null)
                        valueComboBox.Text = "";
                    else if (condition.Value == "" || condition.Value == FdoFilterParser.USER_VARIABLE_NAME)
                        valueComboBox.Text = condition.Value;
                    else if (condition.PropertyType == FilterCondition.ConditionPropertyType.STRING)
                    {
                        // if it's not an expression format it to show real locale-sensitive value
                        // surrounded by single quotes, with and embedded quotes doubled up
                        // as specified by the FDO filter format
                        if (condition.Value.Length > 1)
                        {
                            string value = condition.Value.Substring(1, condition.Value.Length - 2);
                            // The reverse of the conversion in valueComboBox_TextChanged:
                            // 'O''Brien' is shown as O'Brien.
                            valueComboBox.Text = value.Replace("''", "'");
                        }
                    }
                    else if (condition.PropertyType == FilterCondition.ConditionPropertyType.NUMBER)
                    {
                        // if it's not an expression format it to show real locale-sensitive value
                        double result;
                        double.TryParse(condition.Value, System.Globalization.NumberStyles.Float,
                            System.Globalization.NumberFormatInfo.InvariantInfo, out result);
                        // Invariant 1.5 is shown as 1,5 in a comma-decimal culture, and
                        // valueComboBox_TextChanged converts it back when typed.
                        valueComboBox.Text = result.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
                    }
                    else
                    {
                        // i.e. date or boolean
                        valueComboBox.Text = condition.Value;     // show "raw value"
                    }
                }

                ignoreUiEvents = false;
                updateEditor = false;
            }
        }

        #endregion IdleInterface Members
    }
}
