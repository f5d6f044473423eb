/*
 * A modal dialog for editing a string expression, either as a list of clauses or as free text.
 * Each clause is a property name, a quoted constant or a parenthesized numeric expression, and the
 * clauses are joined with nested concat calls. Setting Expression, or switching to the builder
 * tab, runs ParseExpression/ParseConcat to split the text into Clause objects in componentList; if
 * parsing fails, the dialog shows the error and falls back to the free-text editor. Edits in the
 * builder change those Clause objects, which stay index-parallel with builderList.Items. Handlers
 * only set updateEditor and m_bIdleRequested, and Application_Idle later loads the selected clause
 * into the editing controls. SetFeatureData should run before Expression is set, because parsing
 * checks identifiers against the property lists it fills.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Spatial.Studio.Fdo;
using Autodesk.MisaLor.Studio.Fdo;
using FdoUtil = Autodesk.Spatial.Studio.Fdo.FdoUtil;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.UI.FdoExpressionEditors
{
	public class StringExpressionEditor : System.Windows.Forms.Form, IdleInterface
	{
		/// <summary>
		/// The three kinds of builder clause; Clause.ToString decides how each kind is wrapped when
		/// the expression text is rebuilt.
		/// </summary>
		enum ClauseType
		{
			Property,
			Constant,
			Expression
		};

		class Clause
		{
			/// <summary>
			/// A new clause is a Property with an empty Value; an empty Value is what
			/// HasNoIncompleteComponents treats as incomplete.
			/// </summary>
			public ClauseType Type = ClauseType.Property;
			public string Value = "";

			/// <summary>
			/// Renders the clause as expression text: a property as is, a constant in single
			/// quotes, an expression in parentheses. Text that is already wrapped is not wrapped
			/// again, e.g. Constant abc gives 'abc' and Expression A+1 gives (A+1).
			/// </summary>
			public override string ToString()
			{
				string result = "";
				switch (Type)
				{
					case ClauseType.Property:
						result = Value;
						break;
					case ClauseType.Constant:
						// The length check keeps a lone quote from counting as both the opening
						// and the closing quote, so "'" becomes "'''".
						if (Value.Length >= 2 && Value[0] == '\'' && Value[Value.Length - 1] == '\'')
							result = Value;
						else
							result = "'" + Value + "'";
						break;
					case ClauseType.Expression:
						if (Value.Length >= 2 && Value[0] == '(' && Value[Value.Length - 1] == ')')
							result = Value;
						else
							result = "(" + Value + ")";
						break;
				}
				return result;
			}
		};

		#region windows form designer initialized data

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
		private System.Windows.Forms.ToolBarButton separator1;
		private System.Windows.Forms.ToolBarButton separator2;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Panel propertyPanel;
		private System.Windows.Forms.Panel clausePanel;
		private System.Windows.Forms.Panel spacerPanel;
		private System.Windows.Forms.Panel toolbarSpacerPanel;
		private System.Windows.Forms.Panel radioButtonPanel;
		private System.Windows.Forms.TextBox constantTextBox;
		private System.Windows.Forms.ImageList tinyImageList;
		private System.Windows.Forms.RadioButton constantRadioButton;
		private Autodesk.Gis.Forms.CaptionBar textCaptionBar;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Label expressionDisplay;
		private System.Windows.Forms.RadioButton expressionRadioButton;
		private System.Windows.Forms.HelpProvider helpProvider;

		#endregion windows form designer initialized data

		#region private data members

	    private FeatureClass featureClass = null;					// feature class for expression
		/// <summary>
		/// Set while code writes into the controls, so the change handlers that check it do not
		/// copy those values back into clauses.
		/// </summary>
		private bool ignoreUiEvents = false;						// flag to prevent event response to dynamics
		/// <summary>
		/// Becomes true at the first Expression assignment; ExpressionEditor_Closing only compares
		/// against initialExpression once this is set.
		/// </summary>
		private bool expressionSet = false;							// flag to look for expression change on cancel
		private string initialExpression = "";						// comparison string for cancel
		private IContainer components;								// form components
		private string resourceId;									// database/table name resource identifier
		private string featureClassName;							// name of feature class being queried
		/// <summary>
		/// Schema properties of the matched feature class, without BLOB and CLOB types.
		/// </summary>
		private ArrayList properties;								// list of feature properties 
		/// <summary>
		/// Names used to accept bare identifiers in ParseConcat; the match is case-sensitive.
		/// </summary>
		private ArrayList propertyNames;							// combo box list of feature properties
		/// <summary>
		/// Names of numeric properties; only these are passed to the parser for parenthesized
		/// clauses.
		/// </summary>
		private ArrayList numericalPropertyNames;					// list of feature properties
		/// <summary>
		/// Clause objects in display order; index i matches builderList.Items[i].
		/// </summary>
		private ArrayList componentList;							// current set of expression clauses
		/// <summary>
		/// Tells Application_Idle to reload the editing controls from the selected clause.
		/// </summary>
		private bool updateEditor = false;							// flag to display dynamics
        private string expression;									// current expression
		private bool eraseSettings = false;							// flag to uncheck an item added to the builder list
		/// <summary>
		/// A parse warning raised while the form is hidden waits here until VisibleChanged can show
		/// it.
		/// </summary>
		private string showWarningOnVisible=string.Empty;			// allows the display of warning messages
		private bool advancedEditing;								// current editor state
		/// <summary>
		/// The part of the text not yet consumed; ParseConcat eats it from the front.
		/// </summary>
		private string tmpExpression;								// temporary string for parsing errors
		/// <summary>
		/// Set only by the OK and Cancel buttons; Closing prompts only when it is true.
		/// </summary>
		private bool cancelRequest;									// cancel request 
		private string errorMessage;								// error messages returned from parser

		#endregion private data members

		#region form initialization

		// constructor
		public StringExpressionEditor()
		{
			// The collections must exist before TryToDisplayBasicEditor runs at the end of the
			// constructor.
			advancedEditing = false;
			expression = "";

			// collections of data to populate form controls
			properties = new ArrayList();
			propertyNames = new ArrayList();
			numericalPropertyNames = new ArrayList();
			componentList = new ArrayList();

			// called by IdleManager to update the UI
			StyleEditor.IdleManager.Instance().AddIdle(this, 0);

			// Required designer V.S. NET initialization
			InitializeComponent();
			// Help comes from the caption bar button and from F1 (HelpRequested); both reach
			// captionBar_HelpButtonClick.
			textCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);

			// Allow the images to display properly.  A small buffer gets created when
			// the toolbars are completely autogenerated.
			builderToolBar.ButtonSize = Size.Empty;
			advancedToolBar.ButtonSize = Size.Empty;
			editorToolBar.ButtonSize = Size.Empty;

			// These repeat the assignments made in InitializeComponent.
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Closing += new System.ComponentModel.CancelEventHandler(ExpressionEditor_Closing);

			// resize to create fit
			int delta = Height - this.ClientRectangle.Height;
			// delta is the non-client height (borders and title). The height counts the stacked
			// panels with the builder panel but without advancedPanel, because the two panels are
			// shown in turn.
			this.Height = delta + spacerPanel.Height + toolbarPanel.Height + builderPanel.Height + bottomPanel.Height;

			// set the default tab view
			builderButton.Pushed = true;
			// The form opens on the builder tab; TryToDisplayBasicEditor below may still switch
			// it.
			advancedToolBar.Visible = false;

			// don't display the message until visible
			this.VisibleChanged += new EventHandler(StringExpressionEditor_VisibleChanged);

			// The parser only understands simple configurations.   Display the builder basic unless the
			// expression contains an 'unsupported' syntax.
			TryToDisplayBasicEditor();
		}

		private void captionBar_HelpButtonClick(object sender, EventArgs e)
		{
            // Shows the text-expression topic from the map help file through the host
            // application's help call.
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(AcMapUtil.GetContextHelpFile(),@"text_expression_dialog_box");
		}

		/// <summary>
		/// Pass database and feature information to use when querying 
		/// for properties
		/// </summary>
		/// <param name="resourceId">database information</param>
		/// <param name="featureClassName">feature class information</param>
		public void SetFeatureData(string resourceId, string featureClassName)
		{
			// Trimmed, so an id of only blanks counts as empty below and no schema is read.
			this.resourceId = resourceId.Trim();
			this.featureClassName = featureClassName;
			// Clears every cached schema result first, so a second call does not mix properties of
			// two classes.
			featureClass = null;
			properties.Clear();
			propertyNames.Clear();
			numericalPropertyNames.Clear();
			propertyComboBox.Items.Clear();

			// With no resource id the lists stay empty, and any bare identifier later fails with
			// PropertyNotAvailable.
			if (this.resourceId.Length > 0)
			{
				ArrayList featureClassList = new ArrayList();
				// ReadSchema fills featureClassList; only the entry whose QualifiedName equals
				// featureClassName is used.
				FdoUtil.ReadSchema(this.resourceId, this.featureClassName, featureClassList);

				foreach (FeatureClass fl in featureClassList)
				{
					if (fl.QualifiedName == this.featureClassName)
					{
						featureClass = fl;
						foreach (FeatureProperty fp in fl.FeatureProperties)
						{
							// BLOB and CLOB properties are left out of the combo box and of both
							// name lists.
							if ((fp.DataType != FeatureDataType.DataType_BLOB) && (fp.DataType != FeatureDataType.DataType_Clob))
							{
								properties.Add(fp);
								propertyNames.Add(fp.Name);
								propertyComboBox.Items.Add(fp.Name);

								// save list of those properties that can be tested against expression values
								if ((fp.DataType == FeatureDataType.DataType_Byte) ||
									(fp.DataType == FeatureDataType.DataType_Decimal) ||
									(fp.DataType == FeatureDataType.DataType_Double) ||
									(fp.DataType == FeatureDataType.DataType_Int16) ||
									(fp.DataType == FeatureDataType.DataType_Int32) ||
									(fp.DataType == FeatureDataType.DataType_Int64) ||
									(fp.DataType == FeatureDataType.DataType_Single))
									numericalPropertyNames.Add(fp.Name);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The expression to edit.  Set when the dialog is opened for editing.
		/// </summary>
		public string Expression
		{
			get { return expression; }
			set
			{
				// The baseline for the cancel check is taken on the first set, or on any set while
				// the form is hidden; later sets while it is visible leave it alone.
				if (!expressionSet || !Visible)
				{
					expressionSet = true;
					initialExpression = value;
				}

				// trim blanks off of expression values
				expression = value.Trim();
				// Cleared here; TryToDisplayBasicEditor sets it again when parsing succeeds.
				updateEditor = false;

				// Advanced mode keeps the raw text; otherwise the text is parsed, which may still
				// switch to advanced mode.
				if (advancedEditing)
					DisplayAdvancedEditor();
				else
					TryToDisplayBasicEditor();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Unregisters from IdleManager so it no longer calls Application_Idle on a
				// disposed form.
				StyleEditor.IdleManager.Instance().RemoveIdle(this);

				if (components != null) 
				{
					components.Dispose();
				}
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
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringExpressionEditor));
			this.builderPanel = new System.Windows.Forms.Panel();
			this.clausePanel = new System.Windows.Forms.Panel();
			this.propertyPanel = new System.Windows.Forms.Panel();
			this.expressionDisplay = new System.Windows.Forms.Label();
			this.editButton = new System.Windows.Forms.Button();
			this.constantTextBox = new System.Windows.Forms.TextBox();
			this.propertyComboBox = new System.Windows.Forms.ComboBox();
			this.radioButtonPanel = new System.Windows.Forms.Panel();
			this.constantRadioButton = new System.Windows.Forms.RadioButton();
			this.propertyRadioButton = new System.Windows.Forms.RadioButton();
			this.expressionRadioButton = new System.Windows.Forms.RadioButton();
			this.builderList = new System.Windows.Forms.ListBox();
			this.tinyImageList = new System.Windows.Forms.ImageList(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolbarPanel = new System.Windows.Forms.Panel();
			this.builderToolBar = new System.Windows.Forms.ToolBar();
			this.separator2 = new System.Windows.Forms.ToolBarButton();
			this.newButton = new System.Windows.Forms.ToolBarButton();
			this.deleteButton = new System.Windows.Forms.ToolBarButton();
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
			this.textCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.builderPanel.SuspendLayout();
			this.clausePanel.SuspendLayout();
			this.propertyPanel.SuspendLayout();
			this.radioButtonPanel.SuspendLayout();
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
			this.clausePanel.Controls.Add(this.textCaptionBar);
			this.clausePanel.Name = "clausePanel";
			this.helpProvider.SetShowHelp(this.clausePanel, ((bool)(resources.GetObject("clausePanel.ShowHelp"))));
			// 
			// propertyPanel
			// 
			this.propertyPanel.Controls.Add(this.expressionDisplay);
			this.propertyPanel.Controls.Add(this.editButton);
			this.propertyPanel.Controls.Add(this.constantTextBox);
			this.propertyPanel.Controls.Add(this.propertyComboBox);
			this.propertyPanel.Controls.Add(this.radioButtonPanel);
			resources.ApplyResources(this.propertyPanel, "propertyPanel");
			this.propertyPanel.Name = "propertyPanel";
			this.helpProvider.SetShowHelp(this.propertyPanel, ((bool)(resources.GetObject("propertyPanel.ShowHelp"))));
			this.propertyPanel.TabStop = true;
			// 
			// expressionDisplay
			// 
			resources.ApplyResources(this.expressionDisplay, "expressionDisplay");
			this.expressionDisplay.Name = "expressionDisplay";
			this.helpProvider.SetShowHelp(this.expressionDisplay, ((bool)(resources.GetObject("expressionDisplay.ShowHelp"))));
			// 
			// editButton
			// 
			resources.ApplyResources(this.editButton, "editButton");
			this.editButton.Name = "editButton";
			this.helpProvider.SetShowHelp(this.editButton, ((bool)(resources.GetObject("editButton.ShowHelp"))));
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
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
			this.radioButtonPanel.Controls.Add(this.constantRadioButton);
			this.radioButtonPanel.Controls.Add(this.propertyRadioButton);
			this.radioButtonPanel.Controls.Add(this.expressionRadioButton);
			resources.ApplyResources(this.radioButtonPanel, "radioButtonPanel");
			this.radioButtonPanel.Name = "radioButtonPanel";
			this.helpProvider.SetShowHelp(this.radioButtonPanel, ((bool)(resources.GetObject("radioButtonPanel.ShowHelp"))));
			this.radioButtonPanel.TabStop = true;
			// 
			// constantRadioButton
			// 
			resources.ApplyResources(this.constantRadioButton, "constantRadioButton");
			this.constantRadioButton.Name = "constantRadioButton";
			this.helpProvider.SetShowHelp(this.constantRadioButton, ((bool)(resources.GetObject("constantRadioButton.ShowHelp"))));
			this.constantRadioButton.TabStop = true;
			this.constantRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// propertyRadioButton
			// 
			this.propertyRadioButton.Checked = true;
			resources.ApplyResources(this.propertyRadioButton, "propertyRadioButton");
			this.propertyRadioButton.Name = "propertyRadioButton";
			this.helpProvider.SetShowHelp(this.propertyRadioButton, ((bool)(resources.GetObject("propertyRadioButton.ShowHelp"))));
			this.propertyRadioButton.TabStop = true;
			this.propertyRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// expressionRadioButton
			// 
			resources.ApplyResources(this.expressionRadioButton, "expressionRadioButton");
			this.expressionRadioButton.Name = "expressionRadioButton";
			this.helpProvider.SetShowHelp(this.expressionRadioButton, ((bool)(resources.GetObject("expressionRadioButton.ShowHelp"))));
			this.expressionRadioButton.TabStop = true;
			this.expressionRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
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
			// tinyImageList
			// 
			this.tinyImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.tinyImageList, "tinyImageList");
			this.tinyImageList.TransparentColor = System.Drawing.Color.Transparent;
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
                                                                       this.deleteButton});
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
			// textCaptionBar
			// 
			resources.ApplyResources(this.textCaptionBar, "textCaptionBar");
			this.textCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.textCaptionBar.HelpButtonVisible = true;
			this.textCaptionBar.HelpKeyword = "HelpID_FdoExpressionEditors_StringExpressionEditor.htm";
			this.textCaptionBar.Name = "textCaptionBar";
			this.helpProvider.SetShowHelp(this.textCaptionBar, ((bool)(resources.GetObject("textCaptionBar.ShowHelp"))));
			this.textCaptionBar.TabStop = false;
			// 
			// StringExpressionEditor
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
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.StringExpressionEditor_HelpRequested);
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StringExpressionEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.builderPanel.ResumeLayout(false);
			this.clausePanel.ResumeLayout(false);
			this.propertyPanel.ResumeLayout(false);
			this.propertyPanel.PerformLayout();
			this.radioButtonPanel.ResumeLayout(false);
			this.toolbarPanel.ResumeLayout(false);
			this.advancedPanel.ResumeLayout(false);
			this.advancedPanel.PerformLayout();
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion windows form designer generated code

		#endregion form initialization

		#region UI events

		// respond to a help request
		private void StringExpressionEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// F1 gives the same help as the caption bar button.
			captionBar_HelpButtonClick(sender, hlpevent);
		}
		
		// respond to form visible
		private void StringExpressionEditor_VisibleChanged(object sender, EventArgs e)
		{
			// The message is shown once and then cleared, so later visibility changes don't repeat
			// it.
			if (Visible && showWarningOnVisible != string.Empty)
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, showWarningOnVisible);
				showWarningOnVisible = string.Empty;
			}
		}
		
		// determine which tab is currently active
		private void editorToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// switching tabs
			if (advancedEditing ^ (e.Button == advancedButton))
			{
				// Reached only when the clicked button is not the current mode (the XOR is true).
				// For example, in builder mode (false) a click on advancedButton gives false ^
				// true = true.
				advancedEditing = (e.Button == advancedButton);
				if (advancedEditing)
				{
					// check for incomplete components and remove or revert back to the previous tab
					string reason = LocalizedStrings.GetString("ExpressionEditors.SwitchingDeletesComponents");
					// Entering advanced mode needs every clause to have a value. If the user
					// agrees, empty clauses are dropped and the text is rebuilt from the rest.
					if (HasNoIncompleteComponents(reason, false))
					{
						RebuildExpression();
						DisplayAdvancedEditor();
					}
					else
					{
						// On "No" the toggled button is put back and the dialog stays in builder
						// mode.
						advancedButton.Pushed = false;
						advancedEditing = false;
					}
				}
				else
				{
					// Returning to the builder reparses the free text; a parse error shows a
					// message and sends the dialog back to advanced mode.
					TryToDisplayBasicEditor();
				}
			}
				// keep the current state
			else
			{
				// Clicking the active tab toggles its Pushed state, so both buttons are restored
				// to the current mode.
				advancedButton.Pushed = advancedEditing;
				builderButton.Pushed = !advancedEditing;
			}
		}

		// check for incomplete components and remove them or return false
		private bool HasNoIncompleteComponents(string reason, bool removeWithoutAsking)
		{
			// Returns true when no clause has an empty Value, or when the empty ones were removed
			// (forced, or the user said Yes). An empty list returns true.
			bool hasNoEmptyItems = true;

			bool remove = removeWithoutAsking;
			foreach (Clause item in componentList)
			{
				hasNoEmptyItems = hasNoEmptyItems && item.Value != "";
			}

			if (!hasNoEmptyItems)
			{
				if (!removeWithoutAsking)
				{
					string prompt = LocalizedStrings.GetString("ExpressionEditors.ContainsIncompleteComponents")
						+ "\n" + reason + "\n" + LocalizedStrings.GetString("ExpressionEditors.Continue");
					FormsUtilities.AssertDialogOwner(this);
					DialogResult dr = MessageBox.Show(this, prompt, LocalizedStrings.GetString("ExpressionEditors.DeleteIncompleteComponents"), MessageBoxButtons.YesNo);
					remove = (dr == DialogResult.Yes);
				}

				if (remove)
				{
					// remove the empty clauses
					ArrayList itemsForRemoval = new ArrayList();
					// Removal is done in a second loop because changing an ArrayList inside its
					// own foreach throws.
					foreach (Clause item in componentList)
					{
						if (item.Value == "")
							itemsForRemoval.Add(item);
					}

					foreach (Clause component in itemsForRemoval)
					{
						// Only componentList shrinks here, so a caller that keeps the builder on
						// screen must refill builderList, as cancelButton_Click does.
						componentList.Remove(component);
					}
					hasNoEmptyItems = true;
				}
			}
			return hasNoEmptyItems;
		}

		private void DisplayAdvancedEditor()
		{
			// Setting the text raises OnAdvancedTextChanged, which writes the trimmed text back
			// into expression.
			freeformTextBox.Text = expression;
			builderPanel.Visible = false;
			builderToolBar.Visible = false;
			advancedPanel.Visible = true;
			advancedToolBar.Visible = true;
			advancedButton.Pushed = true;
			builderButton.Pushed = false;
		}

		// check for unsupported grammar
		private void TryToDisplayBasicEditor()
		{
			// ParseExpression replaces componentList with the parsed clauses.
			if (ParseExpression())
			{
				// always start with a clause
				if (componentList.Count == 0)
				{
					Clause clause = new Clause();
					componentList.Add(clause);
				}

				builderList.Items.Clear();
				foreach (Clause clause in componentList)
				{
					builderList.Items.Add(clause.ToString()); 
				}
				// This selection raises OnComponentListSelectedIndexChanged, which clears the
				// editing controls and asks for an idle update.
				builderList.SelectedIndex = 0;

				updateEditor = true;
				builderPanel.Visible = true;
				builderToolBar.Visible = true;
				advancedPanel.Visible = false;
				advancedToolBar.Visible = false;
				advancedButton.Pushed = false;
				builderButton.Pushed = true;
				// Asks IdleManager to call Application_Idle, which loads the selected clause into
				// the controls.
				m_bIdleRequested = true;
			}
			else
			{
				string msg = LocalizedStrings.GetString("ExpressionEditors.SyntaxError") + "\n\n   "
					+ errorMessage + "\n\n"	+ LocalizedStrings.GetString("ExpressionEditors.CannotDisplayInBuilder");
				// While hidden, the message waits for VisibleChanged, since a dialog would
				// otherwise appear before this form.
				if (!Visible)
					showWarningOnVisible = msg;
				else
				{
					FormsUtilities.AssertDialogOwner(this);
					MessageBox.Show(this, msg);
				}

				advancedEditing = true;
				DisplayAdvancedEditor();
			}
		}

		// update tool bar button status
		private void EnableToolbarButtons ()
		{
			newButton.Enabled = true;
			deleteButton.Enabled = CanDelete();
		}

		// encapsulate tool bar delete button math
		private bool CanDelete()
		{
			// only one selected and it's in range
			int selected = builderList.SelectedIndices.Count;
			// Delete is enabled only when exactly one item is selected, because DeleteComponent
			// removes only SelectedIndex.
			return selected == 1 && builderList.SelectedIndex <= builderList.Items.Count - 1;
		}

		// update the expression to validate
		private void OnAdvancedTextChanged(object sender, System.EventArgs e)
		{
			// In advanced mode this is the text that validation and OK use.
			expression = freeformTextBox.Text.Trim();
		}

		// validate the text in the advanced box by
		// trying to run it through the parser
		private void advancedToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Validation reparses the text, which also refills componentList with the clauses
			// parsed so far.
			if (ParseExpression())
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, LocalizedStrings.GetString("ExpressionEditors.SyntaxCorrect"));
			}
			else
			{
				FormsUtilities.AssertDialogOwner(this);
				MessageBox.Show(this, LocalizedStrings.GetString("ExpressionEditors.SyntaxError")
					+ "\n\n   "	+ errorMessage);
			}
		}

		// update the dynamics on UI change
		private void OnComponentListSelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Skipped while code changes the list itself, so its own item updates don't wipe the
			// editing controls.
			if (!ignoreUiEvents)
			{
				updateEditor = true;
				// The controls are emptied first so values from the previous clause don't remain
				// before idle loads the new one.
				eraseSettings = true;
				EnableToolbarButtons();
				m_bIdleRequested = true;
			}
		}

		// new or delete clause
		private void builderToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == newButton)
				NewComponent();
			else if (e.Button == deleteButton)
				DeleteComponent();
		}

		// add a new clause immediately after the current 
		// selection or off the end
		private void NewComponent()
		{
			Clause clause = new Clause();
			// The new clause goes right after the selection; with no selection SelectedIndex is
			// -1, so it goes to the front. With item 2 selected it is inserted at 3.
			int index = builderList.SelectedIndex + 1;
			componentList.Insert(index, clause);
			builderList.Items.Insert(index, clause.ToString());
			// Setting -1 first clears any multi-selection, so only the new clause ends up selected
			// and the change event fires.
			builderList.SelectedIndex = -1;
			builderList.SelectedIndex = index;
			updateEditor = true;
			EnableToolbarButtons();
			m_bIdleRequested = true;
		}

		// delete the current selection
		private void DeleteComponent()
		{
			// Relies on CanDelete having allowed exactly one selection. With 3 items, deleting
			// index 0 selects the new index 0, and deleting index 2 selects index 1. Deleting the
			// only item leaves no clause and no selection.
			int index = builderList.SelectedIndex;
			componentList.RemoveAt(index);
			builderList.Items.RemoveAt(index);
			if (builderList.Items.Count - 1 >= index)
			{
				// if one exists at the same position, select it
				builderList.SelectedIndex = -1;
				builderList.SelectedIndex = index;
			}
			// if one exists, select the last one
			else if (builderList.Items.Count >= 1)
				builderList.SelectedIndex = builderList.Items.Count - 1;
			updateEditor = true;
			EnableToolbarButtons();
			m_bIdleRequested = true;
		}

		// the radio buttons decide what the component value
		// is 
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// This handler does not check ignoreUiEvents, so it also runs when Application_Idle
			// checks a radio button; by then the matching control already holds the clause's
			// value.
			if (builderList.SelectedIndex >= 0)
			{
				Clause clause = componentList[builderList.SelectedIndex] as Clause;
				// A type change takes its value from the control for the new type; if that control
				// is empty, the clause becomes incomplete.
				if (propertyRadioButton.Checked)
				{
					clause.Type = ClauseType.Property;
					clause.Value = propertyComboBox.Text;
				}
				else if (constantRadioButton.Checked)
				{
					clause.Type = ClauseType.Constant;
					clause.Value = constantTextBox.Text;
				}
				else
				{
					clause.Type = ClauseType.Expression;
					clause.Value = expressionDisplay.Text;
				}
				updateEditor = true;
				UpdateCurrentComponentInList();
				m_bIdleRequested = true;
			}
		}

		// property selected
		private void OnPropertySelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				// Assumes a selected clause exists; the flag blocks this while idle loads the
				// combo box.
				Clause clause = componentList[builderList.SelectedIndex] as Clause;
				clause.Value = propertyComboBox.Text;
				UpdateCurrentComponentInList();
			}
		}

		// constant text
		private void constantTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (!ignoreUiEvents)
			{
				Clause clause = componentList[builderList.SelectedIndex] as Clause;
				// Single quotes are removed because ToString wraps constants in quotes and the
				// parser ends a constant at the next quote; "it's" is stored as "its".
				if (constantTextBox.Text.IndexOf("'") > -1)
					clause.Value = constantTextBox.Text.Replace("'", "");
				else
					clause.Value = constantTextBox.Text;
				UpdateCurrentComponentInList();
			}
		}

		// edit numeric expression
		private void editButton_Click(object sender, System.EventArgs e)
		{
			// Opens the numeric editor modally with the same feature data; the clause changes only
			// when it returns OK.
			Clause clause = componentList[builderList.SelectedIndex] as Clause;
			NumberExpressionEditor editor = new NumberExpressionEditor();
			editor.SetFeatureData(resourceId, featureClassName);
			editor.Expression = clause.Value;
			DialogResult dr = editor.ShowDialog();
			if (dr == DialogResult.OK)
			{
				clause.Value = editor.Expression;
				updateEditor = true;
				UpdateCurrentComponentInList();
				m_bIdleRequested = true;
			}
		}

		// state was updated, show it in the list
		void UpdateCurrentComponentInList()
		{
			// The flag keeps selection-change handlers from acting while the item text is
			// replaced.
			ignoreUiEvents = true;
			int listSelection = builderList.SelectedIndex;

			Clause clause = componentList[listSelection] as Clause;
			builderList.Items[listSelection] = clause.ToString();
			ignoreUiEvents = false;
		}

		// rebuild the expression from the pieces in the clause list
		private void RebuildExpression()
		{
			// An empty list gives an empty expression.
			StringBuilder builder = new StringBuilder();
			if (componentList.Count > 0)
				ConcatenateClauses(builder, 0);
			expression = builder.ToString().Trim();
		}

		// add nested clauses
		private void ConcatenateClauses(StringBuilder expression, int index)
		{
			// Builds a right-nested chain: clauses A, 'x', (B+1) become concat(A, concat('x',
			// (B+1))), and a single clause is written alone.
			if (index == componentList.Count - 1)
				expression.Append((componentList[index] as Clause).ToString());
			else
			{
				expression.Append("concat(");
				expression.Append((componentList[index] as Clause).ToString());
				expression.Append(", ");
				ConcatenateClauses(expression, index + 1);
				expression.Append(")");
			}
		}

		// 
		// ParseExpression
		//

		// Check to see if what's in the advanced text wraps up with
		// something simple enough to allow a repn in basic mode.
		private bool ParseExpression()
		{
			// The list is cleared even if parsing fails, so on failure it holds only the clauses
			// read before the error. Empty text succeeds with an empty list.
			componentList.Clear();

			bool ok = true;
			if (expression.Length > 0)
			{
				tmpExpression = expression;
				ok = ParseConcat();
				// Text left over after a full parse is an error; "A 'x'" parses A and leaves 'x'.
				if (ok && tmpExpression.Length > 0)
				{
					errorMessage = LocalizedStrings.GetString("StringExpressionEditor.UnexpectedText") + " '" + tmpExpression + "'";
					ok = false;
				}
			}

			return ok;
		}

		// check to see if there is a concat
		private bool ParseConcat()
		{
			bool ok = true;
			// Recursive descent with two forms: a case-insensitive concat(arg, arg) whose args are
			// parsed by this same method, or a single term. Clauses are appended left to right, so
			// concat(concat(A,B),C) gives A, B, C, which is rebuilt right-nested.
			if (tmpExpression.Length >= 6 && tmpExpression.Substring(0, 6).ToLower() == "concat")
			{
				tmpExpression = tmpExpression.Substring(6);
				tmpExpression = tmpExpression.Trim();
				if (tmpExpression.Length == 0 || tmpExpression[0] != '(')
				{
					errorMessage = string.Format(LocalizedStrings.GetString("StringExpressionEditor.Expected"), '(', tmpExpression);
					ok = false;
				}
				else
				{
					// The '(' is consumed, then the first argument is parsed.
					tmpExpression = tmpExpression.Substring(1);
					tmpExpression = tmpExpression.Trim();
					ok = ParseConcat();
					if (ok && (tmpExpression.Length == 0 || tmpExpression[0] != ','))
					{
						errorMessage = string.Format(LocalizedStrings.GetString("StringExpressionEditor.Expected"), ',', tmpExpression);
						ok = false;
					}
					else if (ok)
					{
						// The ',' is consumed, then the second argument is parsed.
						tmpExpression = tmpExpression.Substring(1);
						tmpExpression = tmpExpression.Trim();
						ok = ParseConcat();
						if (ok && (tmpExpression.Length == 0 || tmpExpression[0] != ')'))
						{
							errorMessage = string.Format(LocalizedStrings.GetString("StringExpressionEditor.Expected"), ')', tmpExpression);
							ok = false;
						}
						else if (ok)
						{
							// The ')' is consumed, so text after it is left for the caller.
							tmpExpression = tmpExpression.Substring(1);
							tmpExpression = tmpExpression.Trim();
						}
					}
				}
			}
			else if (tmpExpression.Length == 0)
			{
				// Reached when an argument is missing, as in "concat(A,".
				errorMessage = LocalizedStrings.GetString("StringExpressionEditor.UnexpectedEnd");
				ok = false;
			}
			else
			{
				int i;
				if (tmpExpression[0] == '\'')
				{
					// A constant runs to the next quote, since quotes inside it have no escape.
					// IndexOf returns -1 when there is none, which i < 1 catches. "'ab', B" gives
					// i = 3 and Value ab.
					i = tmpExpression.IndexOf("'", 1);
					if (i < 1)
					{
						errorMessage = LocalizedStrings.GetString("StringExpressionEditor.ConstantNotTerminated") + " '" + tmpExpression + "'";
						ok = false;
					}
					else
					{
						Clause clause = new Clause();
						clause.Type = ClauseType.Constant;
						clause.Value = tmpExpression.Substring(1, i - 1);
						componentList.Add(clause);
						tmpExpression = tmpExpression.Substring(i + 1);
						tmpExpression = tmpExpression.Trim();
					}
				}
				else if (tmpExpression[0] == '(')
				{
					// i stops just past the matching ')' or at the end of the text. "(A+1), B"
					// gives i = 5, checks "(A+1)" and stores A+1. If no ')' closes it, the whole
					// rest is taken and its last character dropped.
					int balance = 1;
					i = 1;
					while (i < tmpExpression.Length && balance > 0)
					{
						if (tmpExpression[i] == '(')
							balance++;
						else if (tmpExpression[i] == ')')
							balance--;
						i++;
					}
					string checkExpression = tmpExpression.Substring(0, i);

                    ArrayList consts = new ArrayList();
                    FdoExpressionParser.ParsingResult parsingResult = FdoExpressionParser.ParseExpression(checkExpression, consts, numericalPropertyNames);
					// The parenthesized text is checked against the numeric properties only; a
					// name that is none of them (InvalidProperties) rejects it.
					if (parsingResult == FdoExpressionParser.ParsingResult.InvalidProperties)
					{
						errorMessage = LocalizedStrings.GetString("StringExpressionEditor.InvalidNumberExpression") + " '" + tmpExpression + "'";
						ok = false;
					}
					else
					{
						Clause clause = new Clause();
						clause.Type = ClauseType.Expression;
						clause.Value = tmpExpression.Substring(1, i - 2);
						componentList.Add(clause);
						tmpExpression = tmpExpression.Substring(i);
						tmpExpression = tmpExpression.Trim();
					}
				}
				else
				{
					// An identifier is a letter followed by letters, digits or underscores; i
					// stays 0 when the first character is not a letter. "Name_2, B" gives Name_2.
					string alfa = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
					string alfanum = "0123456789_";

					// property is in the list of properties that can be
					// tested against a string value
					i = 0;
					if (tmpExpression.Length > 0 && alfa.IndexOf(tmpExpression[0]) > -1)
						while (i < tmpExpression.Length && (alfa.IndexOf(tmpExpression[i]) > -1 || alfanum.IndexOf(tmpExpression[i]) > -1))
							i++;
					if (i == 0)
					{
						errorMessage = LocalizedStrings.GetString("StringExpressionEditor.InvalidPropertyName") + " '" + tmpExpression + "'";
						ok = false;
					}
					else
					{
						string identifier = tmpExpression.Substring(0, i);
						// The name must match a loaded property exactly, including case.
						if (propertyNames.Contains(identifier))
						{
							Clause clause = new Clause();
							clause.Type = ClauseType.Property;
							clause.Value = identifier;
							componentList.Add(clause);
							tmpExpression = tmpExpression.Substring(i);
							tmpExpression = tmpExpression.Trim();
						}
						else
						{
							errorMessage = string.Format(LocalizedStrings.GetString("StringExpressionEditor.PropertyNotAvailable"), identifier);
							ok = false;
						}
					}
				}
			}
			return ok;
		}

		// Hack the user input to be a valid expression before sending it through validation.
		// Expressions are allowed to be inclomplete and are cleaned or removed during expression repn.
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// In builder mode the user is asked to drop empty clauses, and the text is rebuilt
			// even if they refuse; refusing keeps the dialog open. Advanced text is accepted
			// without parsing.
			bool ok = true;
			if (!advancedEditing)
			{
				string reason = LocalizedStrings.GetString("ExpressionEditors.DeletedBeforeSaving");
				ok = HasNoIncompleteComponents(reason, false);
				RebuildExpression();
			}

			if (ok)
			{
				DialogResult = DialogResult.OK;
				// OK closes without the discard prompt.
				cancelRequest = false;
				Close();
			}
		}

		// removed partial components away
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Empty clauses are removed without asking and the text is rebuilt, so Closing
			// compares the text the builder actually shows.
			if (!advancedEditing)
			{
				HasNoIncompleteComponents(string.Empty, true);
				RebuildExpression();

				// keep the list box in step with the clause list in case the close is refused
				if (componentList.Count == 0)
					componentList.Add(new Clause());
				builderList.Items.Clear();
				foreach (Clause clause in componentList)
					builderList.Items.Add(clause.ToString());
				builderList.SelectedIndex = 0;
				updateEditor = true;
				EnableToolbarButtons();
				m_bIdleRequested = true;
			}

			// Makes ExpressionEditor_Closing ask before discarding a changed expression.
			cancelRequest = true;
			Close();
		}

		// empties can be sent to the caller for cleaning
		private void ExpressionEditor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Prompts only for a cancel after Expression was set and the text differs from the
			// baseline; "No" sets e.Cancel and keeps the form open.
			if (cancelRequest && expressionSet && initialExpression != expression)
			{
				string msg = LocalizedStrings.GetString("ExpressionEditors.CancellingDiscardsChanges")
					+ "\n" + LocalizedStrings.GetString("ExpressionEditors.Continue");
				FormsUtilities.AssertDialogOwner(this);
				if (DialogResult.Yes == MessageBox.Show(this, msg, LocalizedStrings.GetString("ExpressionEditors.DiscardChanges"), MessageBoxButtons.YesNo))
					e.Cancel = false;
				else
					e.Cancel = true;
			}
		}

		#endregion UI events

		#region IdleInterface members

		// called by Idle Manager
		void IdleInterface.Application_Idle(object sender, System.EventArgs e)
		{
	        // fix the builder so it reflects the current expression
			if (updateEditor)
			{
				// Blocks the guarded handlers while the controls are loaded from the clause.
				ignoreUiEvents = true;

				// only allow one to be modified at a time
				propertyPanel.Enabled = builderList.SelectedIndices.Count == 1;

				// Set by a selection change, so fields of the previous clause are cleared.
				if (eraseSettings)
				{
					propertyComboBox.SelectedIndex = -1;
					constantTextBox.Text = "";
					expressionDisplay.Text = "";
					eraseSettings = false;
				}

				if (propertyPanel.Enabled && builderList.SelectedIndex > -1)
				{
					int listSelection = builderList.SelectedIndex;
					Clause clause = componentList[listSelection] as Clause;

					// update the modification area for that line
					propertyComboBox.Enabled = (clause.Type == ClauseType.Property);
					constantTextBox.Enabled = (clause.Type == ClauseType.Constant);
					expressionDisplay.Enabled = (clause.Type == ClauseType.Expression);
					editButton.Enabled = (clause.Type == ClauseType.Expression);

					if (clause.Type == ClauseType.Property)
					{
						propertyComboBox.SelectedItem = clause.Value;
						// Setting Checked raises radioButton_CheckedChanged, which reads back the
						// value just loaded.
						propertyRadioButton.Checked = true;
					}
					else if (clause.Type == ClauseType.Constant)
					{
						constantTextBox.Text = clause.Value;
						constantRadioButton.Checked = true;
					}
					else 
					{
						expressionDisplay.Text = clause.Value;
						expressionRadioButton.Checked = true;
					}
					ignoreUiEvents = false;
				}

				ignoreUiEvents = false;
				updateEditor = false;
			}
		}

		/// <summary>
		/// Set by the handlers after a change; IdleManager reads and resets it through the
		/// interface to decide when to call Application_Idle.
		/// </summary>
		bool m_bIdleRequested = false;
		bool IdleInterface.IdleRequested
		{
			get
			{
				return m_bIdleRequested;
			}
			set
			{
				m_bIdleRequested = value;
			}
		}

		/// <summary>
		/// Priority passed to IdleManager through the interface.
		/// </summary>
		int m_iPriority = 0;
		int IdleInterface.Priority
		{
			get
			{
				return m_iPriority;
			}
			set
			{
				m_iPriority = value;
			}
		}

		#endregion idle interface members
	}
}
