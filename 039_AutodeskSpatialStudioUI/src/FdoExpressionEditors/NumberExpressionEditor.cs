/*
 * Provides a dialog form for building a numeric expression from a feature class's numeric
 * properties, constants and the four arithmetic operators, using either a component builder or
 * freeform text. SetFeatureData loads the property names that may be used. Assigning Expression
 * parses the text into componentList, which is the model behind builderList; each list row shows
 * the rendered string of the component at the same index. Button, radio, combo and text handlers
 * edit the selected component and re-render its row, and an idle callback copies the selected
 * component back into the controls whenever updateEditor is set. Switching to freeform text, OK
 * and Cancel rebuild the expression string from the components, and Closing asks before discarding
 * changes made before a Cancel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.Fdo;
using FdoUtil = Autodesk.Spatial.Studio.Fdo.FdoUtil;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.Feature;




namespace Autodesk.Spatial.Studio.UI.FdoExpressionEditors
{
	/// <summary>
	/// Numeric field expression editor.
	/// This is a subset of the string expression editor designed to just 
    /// handle arithmetic on numeric properties and constants.
	/// </summary>
	public class NumberExpressionEditor : System.Windows.Forms.Form, IdleInterface
	{
		private System.Windows.Forms.ComboBox propertyComboBox;
		private System.Windows.Forms.ListBox builderList;
		private System.Windows.Forms.RadioButton propertyRadioButton;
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
		private System.Windows.Forms.Panel operationPanel;
		private System.Windows.Forms.Panel propertyPanel;
		private System.Windows.Forms.Panel clausePanel;
		private System.Windows.Forms.Panel spacerPanel;
		private System.Windows.Forms.Panel toolbarSpacerPanel;
		private System.Windows.Forms.Panel radioButtonPanel;
		private System.Windows.Forms.ToolBar operatorToolBar;
		private System.Windows.Forms.ToolBarButton plusButton;
		private System.Windows.Forms.ToolBarButton minusButton;
		private System.Windows.Forms.ToolBarButton multiplyButton;
		private System.Windows.Forms.ToolBarButton divideButton;
		private System.Windows.Forms.TextBox constantTextBox;
		private System.Windows.Forms.ImageList tinyImageList;
		private System.Windows.Forms.RadioButton constantRadioButton;
		private System.Windows.Forms.CheckBox negativeCheckBox;
		private System.Windows.Forms.ToolBarButton buttonSeparator1;
		private System.Windows.Forms.ToolBarButton buttonSeparator2;
		private System.Windows.Forms.ToolBarButton buttonSeparator3;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// These operator tokens are written into ExpressionComponent.Operator by the operator
		/// buttons and NewComponent, and the idle handler compares against them to decide which
		/// button shows as pushed, so one token drives both the stored text and the button state.
		/// </summary>
		private static string PLUS_STRING = "+";
		private static string MINUS_STRING  = "-";
		private static string MULTIPLY_STRING  = "*";
		private static string DIVIDE_STRING  = "/";


		/// <summary>
		/// Holds the trimmed id from SetFeatureData; an empty value skips schema reading, so no
		/// properties are offered.
		/// </summary>
		private string resourceId;
		private string featureClassName;
		/// <summary>
		/// Holds the class from the last SetFeatureData call whose qualified name matched exactly,
		/// or null when none matched.
		/// </summary>
		private FeatureClass featureClass = null;
		/// <summary>
		/// Numeric properties of the matched class, filled in step with propertyNames and the
		/// property combo box items so that one index refers to the same property in all three.
		/// </summary>
		private System.Collections.ArrayList properties;
		/// <summary>
		/// Passed to the parser and the validator as the set of property names an expression may
		/// reference.
		/// </summary>
		private System.Collections.ArrayList propertyNames;
		/// <summary>
		/// Item i of builderList shows element i of this list, so every insert, remove or replace
		/// is done on both lists at the same index.
		/// </summary>
		private System.Collections.ArrayList componentList;	// element of FdoExpression builder
		/// <summary>
		/// Current expression text, trimmed. In freeform mode it follows the text box on every
		/// change; in builder mode only RebuildExpression refreshes it.
		/// </summary>
		private string expression;
		/// <summary>
		/// True while the freeform editor is shown. It decides whether OK and Cancel rebuild from
		/// components and which editor the Expression setter shows.
		/// </summary>
		private bool advancedEditing;
		/// <summary>
		/// Set by Cancel and cleared by OK, so the Closing handler knows whether to ask before
		/// discarding edits.
		/// </summary>
		private bool cancelRequest;
		/// <summary>
		/// Raised while code, rather than the user, changes controls, so the change handlers don't
		/// write those values back into the selected component.
		/// </summary>
		private bool ignoreUiEvents = false;
		/// <summary>
		/// Together with initialExpression this records the text the dialog opened with: the
		/// baseline is captured on the first assignment, or on any assignment while the form is
		/// hidden, and Closing compares it with the current expression.
		/// </summary>
		private bool expressionSet = false;
		private string initialExpression = "";
		/// <summary>
		/// Asks the idle handler to load the selected component into the operator, negative,
		/// property and constant controls; the handler clears it after one pass.
		/// </summary>
		private bool updateEditor = false;
		/// <summary>
		/// Set only on a selection change, so the idle pass blanks the property choice and constant
		/// text before loading the newly selected component; editing a field never sets it.
		/// </summary>
		private bool eraseSettings = false;
		/// <summary>
		/// Holds warning text queued while the form is hidden. The VisibleChanged handler shows it
		/// once and resets it to empty.
		/// </summary>
		private string showWarningOnVisible = string.Empty;

		/// <summary>
		/// Registers for idle callbacks, builds the controls, sizes the form for the builder
		/// layout, and then tries the builder display with the empty expression.
		/// </summary>
		public NumberExpressionEditor()
		{
			advancedEditing = false;
			expression = "";
			properties = new ArrayList();
			propertyNames = new ArrayList();
			componentList = new ArrayList();
            // Paired with RemoveIdle in Dispose. The callback does nothing until updateEditor is
            // set.
            IdleManager.Instance().AddIdle(this, 1);

			InitializeComponent();
			operationCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);

			operatorToolBar.ButtonSize = Size.Empty;
			builderToolBar.ButtonSize = Size.Empty;
			advancedToolBar.ButtonSize = Size.Empty;
			editorToolBar.ButtonSize = Size.Empty;


			// Enter clicks okButton and Escape clicks cancelButton, so closing from the keyboard
			// goes through the same component checks as the buttons.
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;

			// Closing runs for every close, including the title-bar button, but it only prompts
			// when cancelRequest is set.
			this.Closing += new CancelEventHandler(ExpressionEditor_Closing);

			// adjust height
			int outsideHeight = this.Height - this.ClientRectangle.Height;
			// Adds the non-client height (title bar and borders) to the spacer, toolbar, builder
			// and bottom panels, leaving advancedPanel out. For example, a 30-pixel frame with
			// panels of 8, 28, 200 and 40 gives a height of 306.
			this.Height = outsideHeight + spacerPanel.Height + toolbarPanel.Height 
				+ builderPanel.Height + bottomPanel.Height;

			// Starts in builder mode with the freeform toolbar hidden; TryToDisplayBasicEditor
			// then sets the panels to match.
			builderButton.Pushed = true;
			advancedToolBar.Visible = false;
            
			// Lets a warning produced while the form was hidden appear once the form is shown.
			this.VisibleChanged += new EventHandler(NumberExpressionEditor_VisibleChanged);

            
			this.TryToDisplayBasicEditor();
		}

		/// <summary>
		/// Opens the host application's context help topic for this dialog; the F1 HelpRequested
		/// handler forwards here too.
		/// </summary>
		private void captionBar_HelpButtonClick(object sender, EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(), "number_expression_dialog_box");
		}

        /// <summary>
        /// Sets the feature source and the feature class whose numeric properties can be used.
        /// </summary>
        /// <param name="resourceId">Resource id of the feature source.</param>
        /// <param name="featureClassName">Qualified name of the feature class.</param>
        public void SetFeatureData(string resourceId, string featureClassName)
		{
			// initialize
			this.resourceId = resourceId.Trim();
			this.featureClassName = featureClassName;
			// All property state is reset first, so calling again with another class or an empty
			// id leaves no stale entries from the previous call.
			this.featureClass = null;
			this.properties.Clear();
			this.propertyNames.Clear();
			this.propertyComboBox.Items.Clear();

            // With an empty id nothing is read, featureClass stays null and the combo box stays
            // empty.
            if (this.resourceId.Length > 0)
            {
                ArrayList featureClasses = new ArrayList();
                // ReadSchema fills featureClasses, and only the class whose qualified name matches
                // exactly is used.
                FdoUtil.ReadSchema(this.resourceId, this.featureClassName, featureClasses);
                
                foreach (FeatureClass cl in featureClasses)
                {
                    if (cl.QualifiedName == this.featureClassName)
			        {
                        this.featureClass = cl;
                        foreach (FeatureProperty property in cl.FeatureProperties)
                        {
                            // Only these seven numeric types qualify; properties of any other data
                            // type are skipped, so the combo box lists only properties that
                            // arithmetic can use.
                            if (property.DataType == FeatureDataType.DataType_Double ||
                                property.DataType == FeatureDataType.DataType_Decimal ||
                                property.DataType == FeatureDataType.DataType_Single ||
                                property.DataType == FeatureDataType.DataType_Int64 ||
                                property.DataType == FeatureDataType.DataType_Int32 ||
                                property.DataType == FeatureDataType.DataType_Int16 ||
                                property.DataType == FeatureDataType.DataType_Byte)
                            {
                                properties.Add(property);
                                propertyNames.Add(property.Name);
                                propertyComboBox.Items.Add(property.Name);
                            }
                        }
					}
				}
			}
		}

        /// <summary>
        /// Sets or gets expression.
        /// </summary>
        public string Expression
        {
            get
            {
                return this.expression;
            }
            // Assigning trims the text, cancels any pending idle refresh and redisplays the
            // current editor. In builder mode the text is reparsed into componentList, and a
            // syntax error or unsupported elements switch the dialog to freeform with a message.
            set
            {
                // show the initial expression on first dialog load
                if (!expressionSet || !Visible)
                {
                    // Assignments made while the dialog is visible, after the first one, don't
                    // move the baseline that the Closing prompt compares against.
                    this.expressionSet = true;
                    this.initialExpression = value;
                }

                this.expression = value.Trim();
                // Cleared so that a pending refresh for the old selection does not run;
                // TryToDisplayBasicEditor sets it again when it refills the list.
                this.updateEditor = false;

                if (this.advancedEditing)
                    this.DisplayAdvancedEditor();
                else
                    this.TryToDisplayBasicEditor();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Removing the idle registration here pairs with the AddIdle call in the constructor.
			if (disposing)
			{
                IdleManager.Instance().RemoveIdle(this);
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberExpressionEditor));
			this.builderPanel = new System.Windows.Forms.Panel();
			this.clausePanel = new System.Windows.Forms.Panel();
			this.propertyPanel = new System.Windows.Forms.Panel();
			this.constantTextBox = new System.Windows.Forms.TextBox();
			this.propertyComboBox = new System.Windows.Forms.ComboBox();
			this.radioButtonPanel = new System.Windows.Forms.Panel();
			this.propertyRadioButton = new System.Windows.Forms.RadioButton();
			this.constantRadioButton = new System.Windows.Forms.RadioButton();
			this.operationPanel = new System.Windows.Forms.Panel();
			this.operatorToolBar = new System.Windows.Forms.ToolBar();
			this.plusButton = new System.Windows.Forms.ToolBarButton();
			this.buttonSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.minusButton = new System.Windows.Forms.ToolBarButton();
			this.buttonSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.multiplyButton = new System.Windows.Forms.ToolBarButton();
			this.buttonSeparator3 = new System.Windows.Forms.ToolBarButton();
			this.divideButton = new System.Windows.Forms.ToolBarButton();
			this.tinyImageList = new System.Windows.Forms.ImageList(this.components);
			this.negativeCheckBox = new System.Windows.Forms.CheckBox();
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
			this.propertyCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.operationCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.builderPanel.SuspendLayout();
			this.clausePanel.SuspendLayout();
			this.propertyPanel.SuspendLayout();
			this.radioButtonPanel.SuspendLayout();
			this.operationPanel.SuspendLayout();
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
			resources.ApplyResources(this.clausePanel, "clausePanel");
			this.clausePanel.Controls.Add(this.propertyPanel);
			this.clausePanel.Controls.Add(this.operationPanel);
			this.clausePanel.Controls.Add(this.propertyCaptionBar);
			this.clausePanel.Controls.Add(this.operationCaptionBar);
			this.clausePanel.Name = "clausePanel";
			this.helpProvider.SetShowHelp(this.clausePanel, ((bool)(resources.GetObject("clausePanel.ShowHelp"))));
			// 
			// propertyPanel
			// 
			this.propertyPanel.Controls.Add(this.constantTextBox);
			this.propertyPanel.Controls.Add(this.propertyComboBox);
			this.propertyPanel.Controls.Add(this.radioButtonPanel);
			resources.ApplyResources(this.propertyPanel, "propertyPanel");
			this.propertyPanel.Name = "propertyPanel";
			this.helpProvider.SetShowHelp(this.propertyPanel, ((bool)(resources.GetObject("propertyPanel.ShowHelp"))));
			this.propertyPanel.TabStop = true;
			// 
			// constantTextBox
			// 
			resources.ApplyResources(this.constantTextBox, "constantTextBox");
			this.constantTextBox.Name = "constantTextBox";
			this.helpProvider.SetShowHelp(this.constantTextBox, ((bool)(resources.GetObject("constantTextBox.ShowHelp"))));
			this.constantTextBox.TextChanged += new System.EventHandler(this.constantTextBox_TextChanged);
			// 
			// propertyComboBox
			// 
			resources.ApplyResources(this.propertyComboBox, "propertyComboBox");
			this.propertyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.propertyComboBox.Name = "propertyComboBox";
			this.helpProvider.SetShowHelp(this.propertyComboBox, ((bool)(resources.GetObject("propertyComboBox.ShowHelp"))));
			this.propertyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPropertySelectedIndexChanged);
			// 
			// radioButtonPanel
			// 
			this.radioButtonPanel.Controls.Add(this.propertyRadioButton);
			this.radioButtonPanel.Controls.Add(this.constantRadioButton);
			resources.ApplyResources(this.radioButtonPanel, "radioButtonPanel");
			this.radioButtonPanel.Name = "radioButtonPanel";
			this.helpProvider.SetShowHelp(this.radioButtonPanel, ((bool)(resources.GetObject("radioButtonPanel.ShowHelp"))));
			this.radioButtonPanel.TabStop = true;
			// 
			// propertyRadioButton
			// 
			this.propertyRadioButton.Checked = true;
			resources.ApplyResources(this.propertyRadioButton, "propertyRadioButton");
			this.propertyRadioButton.Name = "propertyRadioButton";
			this.helpProvider.SetShowHelp(this.propertyRadioButton, ((bool)(resources.GetObject("propertyRadioButton.ShowHelp"))));
			this.propertyRadioButton.TabStop = true;
			this.propertyRadioButton.CheckedChanged += new System.EventHandler(this.propertyRadioButton_CheckedChanged);
			// 
			// constantRadioButton
			// 
			resources.ApplyResources(this.constantRadioButton, "constantRadioButton");
			this.constantRadioButton.Name = "constantRadioButton";
			this.helpProvider.SetShowHelp(this.constantRadioButton, ((bool)(resources.GetObject("constantRadioButton.ShowHelp"))));
			this.constantRadioButton.TabStop = true;
			// 
			// operationPanel
			// 
			this.operationPanel.Controls.Add(this.operatorToolBar);
			this.operationPanel.Controls.Add(this.negativeCheckBox);
			resources.ApplyResources(this.operationPanel, "operationPanel");
			this.operationPanel.Name = "operationPanel";
			this.helpProvider.SetShowHelp(this.operationPanel, ((bool)(resources.GetObject("operationPanel.ShowHelp"))));
			this.operationPanel.TabStop = true;
			// 
			// operatorToolBar
			// 
			this.operatorToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.plusButton,
																							this.buttonSeparator1,
																							this.minusButton,
																							this.buttonSeparator2,
																							this.multiplyButton,
																							this.buttonSeparator3,
																							this.divideButton});
			resources.ApplyResources(this.operatorToolBar, "operatorToolBar");
			this.operatorToolBar.Divider = false;
			this.operatorToolBar.ImageList = this.tinyImageList;
			this.operatorToolBar.Name = "operatorToolBar";
			this.helpProvider.SetShowHelp(this.operatorToolBar, ((bool)(resources.GetObject("operatorToolBar.ShowHelp"))));
			this.operatorToolBar.TabStop = true;
			this.operatorToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.operatorToolBar_ButtonClick);
			// 
			// plusButton
			// 
			resources.ApplyResources(this.plusButton, "plusButton");
			// 
			// buttonSeparator1
			// 
			resources.ApplyResources(this.buttonSeparator1, "buttonSeparator1");
			// 
			// minusButton
			// 
			resources.ApplyResources(this.minusButton, "minusButton");
			// 
			// buttonSeparator2
			// 
			resources.ApplyResources(this.buttonSeparator2, "buttonSeparator2");
			// 
			// multiplyButton
			// 
			resources.ApplyResources(this.multiplyButton, "multiplyButton");
			// 
			// buttonSeparator3
			// 
			resources.ApplyResources(this.buttonSeparator3, "buttonSeparator3");
			// 
			// divideButton
			// 
			resources.ApplyResources(this.divideButton, "divideButton");
			// 
			// tinyImageList
			// 
			this.tinyImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.tinyImageList, "tinyImageList");
			this.tinyImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// negativeCheckBox
			// 
			resources.ApplyResources(this.negativeCheckBox, "negativeCheckBox");
			this.negativeCheckBox.BackColor = System.Drawing.SystemColors.Control;
			this.negativeCheckBox.Name = "negativeCheckBox";
			this.helpProvider.SetShowHelp(this.negativeCheckBox, ((bool)(resources.GetObject("negativeCheckBox.ShowHelp"))));
			this.negativeCheckBox.UseVisualStyleBackColor = false;
			this.negativeCheckBox.CheckedChanged += new System.EventHandler(this.OnNegativeCheckedChanged);
			// 
			// builderList
			// 
			resources.ApplyResources(this.builderList, "builderList");
			this.builderList.BackColor = System.Drawing.SystemColors.Window;
			this.builderList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.builderList.Name = "builderList";
			this.builderList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.helpProvider.SetShowHelp(this.builderList, ((bool)(resources.GetObject("builderList.ShowHelp"))));
			this.builderList.SelectedIndexChanged += new System.EventHandler(this.OnComponentListSelectedIndexChanged);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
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
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.cancelButton, "cancelButton");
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
			this.operationCaptionBar.HelpKeyword = "HelpID_FdoExpressionEditors_NumberExpressionEditor.htm";
			this.operationCaptionBar.Name = "operationCaptionBar";
			this.helpProvider.SetShowHelp(this.operationCaptionBar, ((bool)(resources.GetObject("operationCaptionBar.ShowHelp"))));
			this.operationCaptionBar.TabStop = false;
			// 
			// NumberExpressionEditor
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
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NumberExpressionEditor_HelpRequested);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumberExpressionEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.builderPanel.ResumeLayout(false);
			this.clausePanel.ResumeLayout(false);
			this.propertyPanel.ResumeLayout(false);
			this.propertyPanel.PerformLayout();
			this.radioButtonPanel.ResumeLayout(false);
			this.operationPanel.ResumeLayout(false);
			this.operationPanel.PerformLayout();
			this.toolbarPanel.ResumeLayout(false);
			this.advancedPanel.ResumeLayout(false);
			this.advancedPanel.PerformLayout();
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void NumberExpressionEditor_HelpRequested(object sender,
			System.Windows.Forms.HelpEventArgs hlpevent)
		{
            captionBar_HelpButtonClick(sender, hlpevent);
		}

		/// <summary>
		/// Shows, once, a message that TryToDisplayBasicEditor queued while the form was hidden; an
		/// empty string means nothing is queued.
		/// </summary>
		private void NumberExpressionEditor_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible && showWarningOnVisible != string.Empty)
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, showWarningOnVisible);
				showWarningOnVisible = string.Empty;
			}
		}

		private void editorToolBar_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The XOR is true only when the clicked button names the other mode. In builder mode,
			// Advanced gives false ^ true = true and switches modes, while Builder gives false ^
			// false = false and only restores the pushed states.
			if (this.advancedEditing ^ e.Button == this.advancedButton)
			{	
				// Only dispose of incomplete components and rebuild the 
				// expression if we are showing switching editors.
				// or if we are saving the expression
				this.advancedEditing = (e.Button == this.advancedButton);
				// Going back to the builder does not rebuild anything: it reparses the freeform
				// text, which can fall back to freeform again with a warning.
				if (advancedEditing)
				{
					// Invalid components must be dropped before switching to freeform, because the
					// expression is rebuilt from componentList. If the user declines, the Advanced
					// button is released and builder mode stays.
					string reason = LocalizedStrings.GetString("ExpressionEditors.SwitchingDeletesComponents");
					if (HasNoIncompleteComponents(reason, false))
					{
						RebuildExpression();
						this.DisplayAdvancedEditor();
					}
					else
					{
						this.advancedButton.Pushed = false;
						this.advancedEditing = false;
					}
				}
				else
					this.TryToDisplayBasicEditor();

            }
			else
			{
				// Make sure the same button can't be toggled twice
				this.advancedButton.Pushed = this.advancedEditing;
				this.builderButton.Pushed = !this.advancedEditing;
			}
		}

		/// <summary>
		/// Returns true when every component is valid or the invalid ones were removed, and false
		/// only when the user answers No, in which case componentList is left untouched. With
		/// removeWithoutAsking the prompt is skipped and invalid components are removed directly.
		/// </summary>
		private bool HasNoIncompleteComponents(string reason, bool removeWithoutAsking)
		{
			// Remove invalid components, moving their unmatched brackets
			// to the neighbouring components.
			bool noneInvalid = true;
			bool remove = removeWithoutAsking;		
			foreach (ExpressionComponent ec in componentList)
			{
				// ANDs every IsValid value together; an empty list counts as all valid.
				noneInvalid &= ec.IsValid;
			}

			if (!noneInvalid)
			{
				if (!removeWithoutAsking)
				{
					string message = LocalizedStrings.GetString("ExpressionEditors.ContainsIncompleteComponents") 
						+ "\n" + reason + "\n" + LocalizedStrings.GetString("ExpressionEditors.Continue");
					FormsUtilities.AssertDialogOwner(this);
					DialogResult result = MessageBox.Show(this, message, 
						LocalizedStrings.GetString("ExpressionEditors.DeleteIncompleteComponents"), 
						MessageBoxButtons.YesNo);
					remove = (result == DialogResult.Yes);
				}

				if (remove)
				{
					bool keepLooking = false;
					// The loop ends once a pass finds no invalid component, which is when
					// keepLooking turns true.
					while (!keepLooking)
					{
						ExpressionComponent offender = null;
						// Each pass picks only the first invalid component, so removal proceeds
						// left to right, one component per pass.
						foreach (ExpressionComponent ec in componentList)
						{
							if (!ec.IsValid && offender == null)
								offender = ec;
						}
						if (offender != null)
						{
							// remove the offender from the list after remembering its index
							int offendingIndex = componentList.IndexOf(offender);
							componentList.Remove(offender);

							// get the difference of opens then closes.
							// If its open brackets apply them to the next component
							// If its closed bracket, apply it to the commponent before
							int deltaBrackets = offender.OpenBrackets - offender.CloseBrackets;
							// For example, an offender with OpenBrackets 2 and CloseBrackets 0
							// gives a delta of 2, so the component that moved into its index gains
							// two open brackets. With OpenBrackets 0 and CloseBrackets 1 the delta
							// is -1, and the preceding component gains one close bracket.
							if (deltaBrackets > 0) 
							{
								ExpressionComponent la = (ExpressionComponent)componentList[offendingIndex];
								la.OpenBrackets += deltaBrackets;
							}
							else if (deltaBrackets < 0) 
							{
								ExpressionComponent la = (ExpressionComponent)componentList[offendingIndex - 1];
								la.CloseBrackets -= deltaBrackets;
							}
						}
						keepLooking = offender == null;
					}
					// After removal the remaining list is treated as valid, so callers go ahead.
					noneInvalid = true;
				}	// remove bad components
			}	// none are invalid
			return noneInvalid;
		}

		/// <summary>
		/// Setting freeformTextBox.Text raises OnAdvancedTextChanged when the text changes, which
		/// stores the trimmed text back into expression.
		/// </summary>
		private void DisplayAdvancedEditor()
		{
			freeformTextBox.Text = expression;
			builderPanel.Visible = false;
			builderToolBar.Visible = false;
			advancedPanel.Visible = true;
			advancedToolBar.Visible = true;
			// Make sure the same button can't be toggled twice
			advancedButton.Pushed = true;
			builderButton.Pushed = false;
		}

		/// <summary>
		/// Hands expression, componentList and the known property names to the parser, then either
		/// fills builderList from the components or falls back to the freeform editor with a
		/// message. When the form is hidden, the message is queued in showWarningOnVisible instead
		/// of shown.
		/// </summary>
		private void TryToDisplayBasicEditor()
		{
			// set builder panel contents based on current expression
			FdoExpressionParser.ParsingResult result = FdoExpressionParser.ParseExpression(this.expression, 
				this.componentList, this.propertyNames);
		
			if (result == FdoExpressionParser.ParsingResult.SyntaxError)
			{
				string message = LocalizedStrings.GetString("ExpressionEditors.SyntaxError") 
					+ "\n" + LocalizedStrings.GetString("ExpressionEditors.CannotDisplayInBuilder");
				if (!Visible) 
					showWarningOnVisible = message;
				else
				{
					FormsUtilities.AssertDialogOwner(this);
					MessageBox.Show(this, message);
				}
				// Setting the flag keeps the mode consistent with the panel now shown, so OK and
				// Cancel skip the component rebuild.
				advancedEditing = true;
				this.DisplayAdvancedEditor();
			}
			else if (result == FdoExpressionParser.ParsingResult.AdvancedSyntax)
			{
                StringBuilder message = new StringBuilder();
				message.Append(LocalizedStrings.GetString("ExpressionEditors.AdvancedElements") + "\n\n");
				// Each problem adds a localized text looked up by its code, followed by the
				// offending fragment.
				foreach (FdoProblem problem in FdoExpressionParser.Problems)
				{
                    message.Append("  " + LocalizedStrings.GetString("NumberExpressionEditor.ProblemCode" + problem.Code.ToString()) + "\n");
                    message.Append("    " + problem.Fragment + "\n");
                }
				message.Append("\n" + LocalizedStrings.GetString("ExpressionEditors.CannotDisplayInBuilder"));
				if (!Visible) 
					showWarningOnVisible = message.ToString();
				else
				{
					FormsUtilities.AssertDialogOwner(this);
					MessageBox.Show(this, message.ToString());
				}
				advancedEditing = true;
				this.DisplayAdvancedEditor();
			}
			else
			{
				// There was no expression to be found.  An initial holder is in order.
				if (componentList.Count == 0)
				{
					// A builder with no components still needs one row to select and edit; this
					// first row gets an empty operator, which renders as nothing.
					ExpressionComponent ec = new ExpressionComponent();
						ec.Operator = "";
					componentList.Add(ec);
				}

				// add collected componentList element components and display
				builderList.Items.Clear();
				foreach (ExpressionComponent page in componentList)
					builderList.Items.Add(this.CreateComponentString(page, true));

				// Selecting row 0 raises OnComponentListSelectedIndexChanged, which marks the
				// editor for refresh and asks for the old field values to be erased.
				builderList.SelectedIndex = 0;
				// Makes the idle pass load the selected row into the controls even if no selection
				// event fired.
				updateEditor = true;
				builderPanel.Visible = true;
				builderToolBar.Visible = true;
				advancedPanel.Visible = false;
				advancedToolBar.Visible = false;
				// Make sure the same button can't be toggled twice
				advancedButton.Pushed = false;
				builderButton.Pushed = true;			
				m_bIdleRequested = true; // for some reason need one more pass after increment
			}
		}

		/// <summary>
		/// Renders one component as operator, open brackets, optional minus, operand and close
		/// brackets, each followed by a space. For example, operator "*", one open bracket,
		/// Negative and operand "Area" render as "* ( - Area ". The display passes true so
		/// constants show in the current culture; RebuildExpression passes false so the stored
		/// invariant text goes into the expression.
		/// </summary>
		private string CreateComponentString(ExpressionComponent component, bool useCurrentNumberFormat)
		{
			// A null operator or an empty operand shows a localized placeholder, while an empty
			// operator, as on the first component, shows nothing.
			StringBuilder builderString = new StringBuilder();

			// If the operator is null, show the operator dropdown with empty value
			if (component.Operator == null)
				builderString.Append(LocalizedStrings.GetString("NumberExpressionEditor.Operator"));
			else if (String.Compare(component.Operator, "") != 0)
				builderString.Append(component.Operator + " ");

			// prefix with open brackets.
			if (component.OpenBrackets > 0)
			{
				for (int i=0; i < component.OpenBrackets; i++)
					builderString.Append("(");
				builderString.Append(" ");	
			}

			// containing the negative and operand
			if (component.Negative)
				builderString.Append("- ");

			// If the operand is null, show the operand dropdown with empty value
			if (component.Operand == null || String.Compare(component.Operand, "") == 0)
				builderString.Append(LocalizedStrings.GetString("NumberExpressionEditor.Operand"));
			else 
			{
				// Constants are stored with invariant formatting and reparsed here for display, so
				// a stored "1.5" appears as "1,5" under a culture that uses a decimal comma.
				if (component.IsConstant && useCurrentNumberFormat)
				{
					double number;
					Double.TryParse(component.Operand, NumberStyles.Float, 
						NumberFormatInfo.InvariantInfo, out number);
					builderString.Append(number.ToString(NumberFormatInfo.CurrentInfo) + " ");
				}
				else
					builderString.Append(component.Operand + " ");	
			}
            
			// Suffixed with the close brackets
			if (component.CloseBrackets > 0)
			{
				for (int i=0; i < component.CloseBrackets; i++)
					builderString.Append(")");
				builderString.Append(" ");	
			}

			return builderString.ToString();
		}

		/// <summary>
		/// New is always enabled; Delete, Group and Ungroup follow the current selection.
		/// </summary>
		private void EnableToolbarButtons()
		{
			this.newButton.Enabled = true;
			this.deleteButton.Enabled = CanDelete();
			this.groupButton.Enabled = CanGroup();
			this.ungroupButton.Enabled = CanUngroup();
		}

		/// <summary>
		/// Delete needs exactly one selected row.
		/// </summary>
		private bool CanDelete()
		{
			int selectedItemCount = this.builderList.SelectedIndices.Count;
			// can delete only if a single item is selected
			return selectedItemCount == 1
				&& !(this.builderList.SelectedIndex > this.builderList.Items.Count - 1);
		}

		/// <summary>
		/// A single selected row can always be grouped. For several rows, the selection must be
		/// contiguous, and its running bracket count (opens minus closes) must never go below zero
		/// before the last row and must not end above zero.
		/// </summary>
		private bool CanGroup()
		{
			bool canGroup = this.builderList.SelectedIndices.Count > 0;
			
			// Only two or more components can be grouped.
			if (this.builderList.SelectedIndices.Count > 1) 
			{
				// The begining and end of components must enclose full expressions
				if (!SelectionIsContinuous())
					canGroup = false;
				else
				{
					int start = this.builderList.SelectedIndices[0];
					int end = this.builderList.SelectedIndices[this.builderList.SelectedIndices.Count - 1];
					int countOfGroups = 0;

					// Count how many closing brackets are in each componentList element 
					// in the selection compared to openings.  
					// A negative count indicates a component with a closing that
					// doesn't match an opening.
					for (int i = start; i <= end; i++) 
					{
						ExpressionComponent ec = (ExpressionComponent)componentList[i];
						countOfGroups += ec.OpenBrackets;
						countOfGroups -= ec.CloseBrackets;
						
						// For example, rows with (open, close) of (1,0), (0,0), (0,1) run 1, 1, 0
						// and allow grouping, while (0,1), (1,0) drops to -1 on the first row and
						// blocks it.
						if (countOfGroups < 0 && i != end)
							canGroup = false;
					}

					// Leftover opens mean a group starts inside the selection but ends after it.
					if (countOfGroups > 0)
						canGroup = false;
				}
			}
			return canGroup;
		}

		/// <summary>
		/// A single selected row needs both an open and a close bracket. Several rows must be
		/// contiguous, keep at least one open bracket pending on every row before the last, and
		/// have a last row that closes something.
		/// </summary>
		private bool CanUngroup()
		{
			bool canUngroup = true;
			// Alteast one item should be selected to ungroup
			if (this.builderList.SelectedIndices.Count == 0) 
				canUngroup = false;
			else
			{
				// A single item can be ungrouped if it bracketted
				if (this.builderList.SelectedIndices.Count == 1) 
				{
					ExpressionComponent ec = (ExpressionComponent)componentList[this.builderList.SelectedIndex];
						canUngroup = ec.OpenBrackets != 0 && ec.CloseBrackets != 0;
				}
				// The selected components must have opening and closing brackets 
				// of any grouping contained within them.
				else 
				{
					if (!SelectionIsContinuous())
						canUngroup = false;
					else
					{
						int start = this.builderList.SelectedIndices[0];
						int end = this.builderList.SelectedIndices[this.builderList.SelectedIndices.Count - 1];
						int countOfGroups = 0;
						
						// Count how many closing brackets are in each componentList element 
						// in the selection compared to openings.  
						// A negative count indicates a component with a closing that
						// doesn't match an opening.
						for (int i = start; i <= end; i++) 
						{
							ExpressionComponent ec = (ExpressionComponent)componentList[i];
							countOfGroups += ec.OpenBrackets;
							countOfGroups -= ec.CloseBrackets;

							// For example, (1,0), (0,0), (0,1) keeps a count of 1 before the last
							// row and passes, while (1,1), (0,0), (0,1) drops to 0 on the first
							// row and fails, because that group closes before the selection ends.
							if (countOfGroups < 1 && i < end)
								canUngroup = false;
						}
						ExpressionComponent lastOne = (ExpressionComponent)componentList[end];
						if (lastOne.CloseBrackets == 0)
							canUngroup = false;
					}
				}
			}
			return canUngroup;
		}

		/// <summary>
		/// Walks the selected indices in the order SelectedIndices returns them and fails on any
		/// jump of more than one; for example, 2, 3, 5 fails at 5. The first index is compared with
		/// itself, and an empty selection counts as continuous.
		/// </summary>
		private bool SelectionIsContinuous()
		{
			bool isContinuous = true;
			bool isFirst = true;
			int lastIndex = 0;

			foreach (int index in this.builderList.SelectedIndices)
			{
				if (isFirst)
				{
					lastIndex = index;
					isFirst = false;
				}

				if (index - lastIndex > 1)
					isContinuous = false;
				lastIndex = index;
			}
			return isContinuous;

		}

		/// <summary>
		/// In freeform mode this keeps expression in step with the text box, trimmed, so OK can
		/// close without a rebuild.
		/// </summary>
		private void OnAdvancedTextChanged(object sender, EventArgs e)
		{
			expression = freeformTextBox.Text.Trim();
		}

		/// <summary>
		/// Checks the current expression against propertyNames without touching componentList, and
		/// reports a syntax error, the invalid-property problems, or success in a message box.
		/// </summary>
		private void advancedToolBar_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			FdoExpressionParser.ParsingResult result = 
				FdoExpressionParser.ValidateExpression(expression, propertyNames);
		
			if (result == FdoExpressionParser.ParsingResult.SyntaxError)
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, LocalizedStrings.GetString("ExpressionEditors.SyntaxError"));
			}
			else if (result == FdoExpressionParser.ParsingResult.InvalidProperties)
			{
                StringBuilder message = new StringBuilder();
				foreach (FdoProblem problem in FdoExpressionParser.Problems)
				{
                    message.Append(LocalizedStrings.GetString("NumberExpressionEditor.ProblemCode" + problem.Code.ToString()) + "\n");
                    message.Append("  " + problem.Fragment + "\n");
                }
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, message.ToString());
			}
			else 
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, LocalizedStrings.GetString("ExpressionEditors.SyntaxCorrect"));
			}
		}

		/// <summary>
		/// Ignored while the code itself changes the list. Otherwise it defers the control refresh
		/// to the idle pass, asks that pass to clear the old field values, and updates which
		/// builder buttons are enabled.
		/// </summary>
		private void OnComponentListSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				this.updateEditor = true;
				m_bIdleRequested = true; // for some reason need one more pass after increment
				this.eraseSettings = true;
				this.EnableToolbarButtons();
			}
		}

		private void builderToolBar_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == newButton) NewComponent();
			else if (e.Button == deleteButton) DeleteComponent();
			else if (e.Button == groupButton) GroupComponents();
			else if (e.Button == ungroupButton) UnGroupComponents();
		}

		/// <summary>
		/// Inserts a component after the selected row, or at index 0 when nothing is selected, and
		/// gives it the operator whose button is pushed; when the list is empty, no operator is
		/// assigned.
		/// </summary>
		private void NewComponent()
		{
			ExpressionComponent ec = new ExpressionComponent();
			
			// only add an operator if there are
			// any components in the list, still.
			if (componentList.Count > 0) 
			{
				if (this.plusButton.Pushed)
					ec.Operator = PLUS_STRING;
				else if (this.minusButton.Pushed)
					ec.Operator = MINUS_STRING;
				else if (this.multiplyButton.Pushed)
					ec.Operator = MULTIPLY_STRING;
				else if (this.divideButton.Pushed)
					ec.Operator = DIVIDE_STRING;
			}
			// Insert at the next position.
			int insertIndex = this.builderList.SelectedIndex + 1;

			// Reselect the same element. This will 
			// update the drop-downs in the editor toolbar
			componentList.Insert(insertIndex, ec);
			builderList.Items.Insert(insertIndex, 
				this.CreateComponentString(ec, true));
			// Clearing and then setting the index makes the selection event fire even if the index
			// is unchanged, so the idle pass reloads the controls.
			builderList.SelectedIndex = -1;
			builderList.SelectedIndex = insertIndex;
			updateEditor = true;

			EnableToolbarButtons();
			m_bIdleRequested = true; // for some reason need one more pass after increment
		}

		/// <summary>
		/// Removes the selected component and hands its unmatched brackets to a neighbour so
		/// grouping stays balanced. For example, deleting a row with two opens and one close moves
		/// one open bracket to the next row.
		/// </summary>
		private void DeleteComponent()
		{
			int deleteIndex = builderList.SelectedIndex;
			ExpressionComponent ec = (ExpressionComponent)componentList[deleteIndex];
			int deltaBrackets = ec.OpenBrackets - ec.CloseBrackets;
			if (deltaBrackets > 0) 
			{
				ec = (ExpressionComponent)componentList[deleteIndex + 1];
				ec.OpenBrackets += deltaBrackets;
				builderList.Items[deleteIndex + 1] = this.CreateComponentString(ec, true);
			}
			else if (deltaBrackets < 0) 
			{
				ec = (ExpressionComponent)componentList[deleteIndex - 1];
				ec.CloseBrackets -= deltaBrackets;
				builderList.Items[deleteIndex - 1] = this.CreateComponentString(ec, true);
			}
			this.componentList.RemoveAt(deleteIndex);
			this.builderList.Items.RemoveAt(deleteIndex);

			//If the change was the first element but not the only one ensure it 
			// doesn't contain an operator.
			if (deleteIndex == 0 && componentList.Count > 0)
			{
				ec = (ExpressionComponent)componentList[deleteIndex];
				ec.Operator = "";
				string s = this.CreateComponentString(ec, true);
				builderList.Items[0] = s;
			}

			// Reselect the same element. This will 
			// update the drop-downs in the editor toolbar
			if (!(builderList.Items.Count - 1 < deleteIndex)) 
			{
				
				// If rows remain at or after deleteIndex, the row that moved up is selected;
				// otherwise the new last row is selected, and nothing is selected when the list is
				// empty.
				builderList.SelectedIndex = -1;
				builderList.SelectedIndex = deleteIndex;
			}
			else if (!(builderList.Items.Count < 1)) 
				builderList.SelectedIndex = builderList.Items.Count - 1;

			updateEditor = true;
			EnableToolbarButtons();
			m_bIdleRequested = true; // for some reason need one more pass after increment
		}

		/// <summary>
		/// Wraps the selection in one more bracket pair by adding an open bracket to its first row
		/// and a close bracket to its last. The Group button is enabled only when CanGroup allows
		/// it.
		/// </summary>
		private void GroupComponents()
		{
			int firstIndex = builderList.SelectedIndices[0];
			int lastIndex = builderList.SelectedIndices[this.builderList.SelectedIndices.Count - 1];

			// Add what was the open and closing brackets
			ExpressionComponent ec1 = (ExpressionComponent)componentList[firstIndex];
			ExpressionComponent ec2 = (ExpressionComponent)componentList[lastIndex];
			ec1.OpenBrackets += 1; 
			ec2.CloseBrackets += 1;
			this.builderList.Items[firstIndex] = this.CreateComponentString(ec1, true);
			this.builderList.Items[lastIndex] = this.CreateComponentString(ec2, true);
			// Select the components again because the activated list item loses focus
			this.builderList.SetSelected(firstIndex, true);
			this.builderList.SetSelected(lastIndex, true);
			this.updateEditor = true;
			EnableToolbarButtons();
			m_bIdleRequested = true; // for some reason need one more pass after increment
		}

		/// <summary>
		/// Does the reverse of GroupComponents: it takes one open bracket from the first selected
		/// row and one close bracket from the last. The Ungroup button is enabled only when
		/// CanUngroup allows it.
		/// </summary>
		private void UnGroupComponents()
		{
			int firstIndex = builderList.SelectedIndices[0];
			int lastIndex = builderList.SelectedIndices[this.builderList.SelectedIndices.Count - 1];

			// Remove what was the open and closing brackets
			ExpressionComponent ec1 = (ExpressionComponent)componentList[firstIndex];
			ExpressionComponent ec2 = (ExpressionComponent)componentList[lastIndex];
			ec1.OpenBrackets -= 1; 
			ec2.CloseBrackets -= 1;
			this.builderList.Items[firstIndex] = this.CreateComponentString(ec1, true);
			this.builderList.Items[lastIndex] = this.CreateComponentString(ec2, true);
			
			// Select the components again because the activated list item loses focus
			this.builderList.SetSelected(firstIndex, true);
			this.builderList.SetSelected(lastIndex, true);
			this.updateEditor = true;
			EnableToolbarButtons();
			m_bIdleRequested = true; // for some reason need one more pass after increment
		}

		/// <summary>
		/// Sets the selected component's operator from the clicked button and re-renders its row;
		/// the idle pass then updates which operator button looks pushed.
		/// </summary>
		private void operatorToolBar_ButtonClick(object sender, 
			System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ExpressionComponent selectedComponent = 
				(ExpressionComponent)componentList[builderList.SelectedIndex];
			if (e.Button == plusButton) selectedComponent.Operator = PLUS_STRING;
			else if (e.Button == minusButton) selectedComponent.Operator = MINUS_STRING;
			else if (e.Button == multiplyButton) selectedComponent.Operator = MULTIPLY_STRING;
			else if (e.Button == divideButton) selectedComponent.Operator = DIVIDE_STRING;
			updateEditor = true;
			UpdateCurrentComponentInList();
			m_bIdleRequested = true; // for some reason need one more pass after increment
		}

		/// <summary>
		/// Copies the negative check box into the selected component, except while the idle pass is
		/// setting the box.
		/// </summary>
		private void OnNegativeCheckedChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				ExpressionComponent selectedComponent = 
					(ExpressionComponent)this.componentList[builderList.SelectedIndex];
					selectedComponent.Negative = this.negativeCheckBox.Checked;
				this.UpdateCurrentComponentInList();
			}
		}

		/// <summary>
		/// Only the property radio button is wired, but checking the constant button unchecks it,
		/// so both switches arrive here. It records the operand kind and takes the operand from the
		/// matching control; an unparsable constant stores "0", because TryParse yields zero on
		/// failure.
		/// </summary>
		private void propertyRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				ExpressionComponent selectedComponent = 
					(ExpressionComponent)componentList[builderList.SelectedIndex];
				selectedComponent.IsConstant = constantRadioButton.Checked;

                if (this.propertyRadioButton.Checked)
                    selectedComponent.Operand = this.propertyComboBox.Text;
                else
                {
                    double number;
                    Double.TryParse(this.constantTextBox.Text, NumberStyles.Float, 
                        NumberFormatInfo.CurrentInfo, out number);
                    // Stored with invariant formatting so the rebuilt expression does not depend
                    // on the user's culture; for example, "2,5" under a decimal-comma culture is
                    // stored as "2.5".
                    selectedComponent.Operand = number.ToString(NumberFormatInfo.InvariantInfo);
                }

				updateEditor = true;

				this.UpdateCurrentComponentInList();
				m_bIdleRequested = true; // for some reason need one more pass after increment
			}
		}

		private void OnPropertySelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				ExpressionComponent selectedComponent = (ExpressionComponent)this.componentList[
					this.builderList.SelectedIndex];
					selectedComponent.Operand = this.propertyComboBox.Text;
				this.UpdateCurrentComponentInList();
			}
		}

		/// <summary>
		/// Only text that parses in the current culture replaces the operand; an unparsable entry
		/// keeps the previous operand but still re-renders the row.
		/// </summary>
		private void constantTextBox_TextChanged(object sender, EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				ExpressionComponent selectedComponent = 
					(ExpressionComponent)componentList[builderList.SelectedIndex];
				double number;
				if (Double.TryParse(this.constantTextBox.Text, 
						NumberStyles.Float, NumberFormatInfo.CurrentInfo, out number))
						selectedComponent.Operand = number.ToString(NumberFormatInfo.InvariantInfo);
                
                this.UpdateCurrentComponentInList();
			}

		}

		/// <summary>
		/// Re-renders the selected row from its component, with UI events suppressed so that any
		/// events raised by replacing the item don't schedule a refresh that would clear the fields
		/// being edited.
		/// </summary>
		private void UpdateCurrentComponentInList()
		{
			ignoreUiEvents = true;
			int selectedIndex = builderList.SelectedIndex;
			ExpressionComponent selectedComponent = (ExpressionComponent)componentList[selectedIndex];
			builderList.Items[selectedIndex] = this.CreateComponentString(selectedComponent, true);
			ignoreUiEvents = false;
			
		}

		/// <summary>
		/// Concatenates the rendered components, with constants in invariant form, and trims the
		/// trailing space. For example, "Area" with an empty operator followed by "*" with constant
		/// 2 yields "Area * 2".
		/// </summary>
		private void RebuildExpression()
		{
			string rebuiltExpression = "";
			foreach (ExpressionComponent ec in componentList)
				rebuiltExpression += CreateComponentString(ec, false);
			expression = rebuiltExpression.Trim();
		}

		/// <summary>
		/// In builder mode, invalid components must be dropped first, and answering No keeps the
		/// dialog open. The expression is rebuilt either way, so it reflects the current components
		/// even when the dialog stays open.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			bool okToContinue = true;
			if (!advancedEditing)
			{
				string reason = LocalizedStrings.GetString("ExpressionEditors.DeletedBeforeSaving");
				okToContinue = this.HasNoIncompleteComponents(reason, false);
				RebuildExpression();
			}
			if (okToContinue)
			{
				this.DialogResult = DialogResult.OK;
				// Cleared so that the Closing handler does not ask about discarding changes.
				this.cancelRequest = false;
				this.Close();
			}
		}

		/// <summary>
		/// Silently drops invalid components and rebuilds, so Closing compares a well-formed
		/// expression with the initial one; Escape reaches here through CancelButton.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{ 
			if (!advancedEditing) 
			{
				// Don't ask if the user is sure that can be rebuilt if we cancel
				HasNoIncompleteComponents(string.Empty, true);
				RebuildExpression();
			}
			this.cancelRequest = true;
			this.Close();
		}

		/// <summary>
		/// Asks only when Cancel started the close, a baseline expression was recorded and the
		/// current text differs from it; answering No cancels the close and keeps the dialog open.
		/// </summary>
		private void ExpressionEditor_Closing(object sender, CancelEventArgs e)
		{
			if (this.cancelRequest && this.expressionSet && this.initialExpression != this.expression)
			{
				string message = LocalizedStrings.GetString("ExpressionEditors.CancellingDiscardsChanges") 
					+ "\n" + LocalizedStrings.GetString("ExpressionEditors.Continue");
				FormsUtilities.AssertDialogOwner(this);
				if (DialogResult.Yes == MessageBox.Show(this, message, 
					LocalizedStrings.GetString("ExpressionEditors.DiscardChanges"), 
					MessageBoxButtons.YesNo)) 
					e.Cancel = false;
				else 
				{
					e.Cancel = true;
					// The builder list is refilled so it matches the components kept by Cancel.
					if (!advancedEditing)
						TryToDisplayBasicEditor();
				}
			}
		}

        #region IdleInterface Members
        /// <summary>
        /// Exposed to the idle manager; handlers set the flag to true after changes that need the
        /// idle refresh.
        /// </summary>
        bool IdleInterface.IdleRequested { get { return m_bIdleRequested; } set { m_bIdleRequested = value; } }

        private bool m_bIdleRequested = false;

        int IdleInterface.Priority { get { return m_iPriority; } set { m_iPriority = value; } }

        private int m_iPriority = 0;


        /// <summary>
        /// Runs only when updateEditor is set. It enables the operation and property panels for a
        /// single selection, blanks the fields if a selection change asked for it, and then loads
        /// the selected component into the controls with UI events suppressed, so nothing is
        /// written back to the component.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (updateEditor)
            {
                this.ignoreUiEvents = true;
                this.operationPanel.Enabled = (this.builderList.SelectedIndices.Count == 1);
                this.propertyPanel.Enabled = (this.builderList.SelectedIndices.Count == 1);

                // Only wipe the slate clean when the selection is changed.
                // Updating a property should not clear its ComboBox or TextBox.  
                if (this.eraseSettings)
                {
                    this.propertyComboBox.SelectedIndex = -1;
                    this.constantTextBox.Text = "";
                    this.eraseSettings = false;
                }

                // Set the GUI to the items contained in the selected component.
                if (this.operationPanel.Enabled && this.builderList.SelectedIndex > -1)
                {
                    ExpressionComponent selectedComponent =
                        (ExpressionComponent)this.componentList[this.builderList.SelectedIndex];
                    // The first row has no operator, so its operator buttons are disabled.
                    this.operatorToolBar.Enabled = (this.builderList.SelectedIndex > 0);
                    this.plusButton.Pushed = (selectedComponent.Operator == PLUS_STRING);
                    this.minusButton.Pushed = (selectedComponent.Operator == MINUS_STRING);
                    this.multiplyButton.Pushed = (selectedComponent.Operator == MULTIPLY_STRING);
                    this.divideButton.Pushed = (selectedComponent.Operator == DIVIDE_STRING);
                    this.negativeCheckBox.Checked = selectedComponent.Negative;
                    this.propertyRadioButton.Checked = !selectedComponent.IsConstant;
                    this.propertyComboBox.Enabled = !selectedComponent.IsConstant;
                    this.constantRadioButton.Checked = selectedComponent.IsConstant;
                    this.constantTextBox.Enabled = selectedComponent.IsConstant;

                    if (selectedComponent.IsConstant)
                    {
                        double number;
                        Double.TryParse(selectedComponent.Operand, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out number);
                        // Shows the stored invariant text in the current culture, the reverse of
                        // the conversion in constantTextBox_TextChanged.
                        this.constantTextBox.Text = number.ToString(NumberFormatInfo.CurrentInfo);
                    }
                    else
                        this.propertyComboBox.Text = selectedComponent.Operand;
                }
                this.ignoreUiEvents = false;
                // Cleared last, so one request produces exactly one refresh.
                this.updateEditor = false;
            }
        }

        #endregion IdleInterface Members
    }

}
