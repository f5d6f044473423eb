/*
 * Edits a themed line style made of several rules, each holding a list of strokes, in a working
 * copy rather than in the caller's object. SetRules clones the caller's rules into that copy. The
 * user sets colour, thickness and unit for the first and last rule, plus a line style shared by
 * both, for whichever stroke is selected. Each such edit calls the interpolator, which fills in
 * the rules between them. Selection changes are flagged by an event and handled on the next idle
 * callback, which sets currIndex and reloads the controls; OK writes the working rules back only
 * if something changed.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;

using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;


using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs;
using UnitComboBox = Autodesk.Gis.UI.StyleEditor.UnitComboBox;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using RuleInterpolator = Autodesk.MisaLor.Studio.UI.StyleEditor.Theming.RuleInterpolator;


namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
	/// <summary>
	/// Implements IdleInterface so the idle manager can call Application_Idle while the dialog is
	/// registered.
	/// </summary>
	public class ThemeLineEditor : Form, IdleInterface
	{
		private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
		private ImageList imageList;
		private System.ComponentModel.IContainer components;
		
		#region Composite Buttons

		private LinkLabel linkLabelComposite;
		private Panel panelTop;
		private ThemeSymbolizationCollectionEditor ruleCollectionEditor;

		#endregion

		#region Style Buttons

		private Panel stylePanel;
		private GroupBox groupBox1;
		private UnitComboBox unitComboBox;
		private Label unitsLabel;
		private Label thicknessArrowLabel;
		private Label colorArrowLabel;
		private Label toLabel;
		private Label fromLabel;
		private LineWeightComboBox lastLineWeightComboBox;
		private ColorComboBox lastColorComboBox;
		private LineStyleComboBox styleComboBox;
		private Label thicknessLabel;
		private Label colorLabel;
		private Label styleLabel;
		
		#endregion

		private Panel previewPanel;

		#region FTS Preview

		private SymbolizationPreview ftsPreview;
		private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;

		#endregion

		private Panel lastPanel;
		private Button cancelButton;
		private Button buttonReset;
		private Button okButton;
        private HelpProvider helpProvider;

		private bool compositeShowing;
		private ColorComboBox firstColorComboBox;
		private LineWeightComboBox firstLineWeightComboBox;
		/// <summary>
		/// Working copy that all controls edit; oldFts is the caller's style and is rewritten only
		/// by okButton_Click.
		/// </summary>
		private LineTypeStyle fts;
		private LineTypeStyle oldFts;
		private int numRules;
		/// <summary>
		/// Set by any edit; okButton_Click writes oldFts only when this is true.
		/// </summary>
		private bool hasChanged;
		/// <summary>
		/// Raised by the selection event and cleared once Application_Idle has reloaded the
		/// controls.
		/// </summary>
		private bool selectionChanged;
		private bool idleRequested;
		private int priority;

		bool IdleInterface.IdleRequested
		{
			get { return idleRequested; }
			set { idleRequested = value; }
		}

		int IdleInterface.Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Index of the edited stroke, used for both the first and the last rule, so their stroke
		/// lists are expected to line up; starts at 0 and becomes -1 when the selection is not
		/// found.
		/// </summary>
		int currIndex;


		#region Constructor

		public ThemeLineEditor()
		{
			// Registered with priority 1 here and removed again in Dispose.
			IdleManager.Instance().AddIdle(this, 1);

			InitializeComponent();

			compositeShowing = false;
			UpdateCompositeUI();

			ruleCollectionEditor.SymbolizationSelectionChanged += OnSymbolizationSelection;

			unitComboBox.SizeContext = SizeContext.DeviceUnits;
            
			// Starts empty; the rule properties below index LineRules, so SetRules must run before
			// any of them is read.
			fts = new LineTypeStyle();
		    styleCaptionBar.HelpButtonClick += captionBar_HelpButtonClick;

		}
        #endregion
		
		#region Properties

		Stroke CurrentFirstSymbolization
		{
			get { return FirstRule.LineSymbolization2Ds[currIndex]; }
		}

		Stroke CurrentLastSymbolization
		{
			get { return LastRule.LineSymbolization2Ds[currIndex]; }
		}

		RuleCollection<Stroke> FirstSymbolizations
		{
			get { return FirstRule.LineSymbolization2Ds; }
		}

		RuleCollection<Stroke> LastSymbolizations
		{
			get { return LastRule.LineSymbolization2Ds; }
		}

		LineRule FirstRule
		{
			get { return fts.LineRules[0]; }
		}

		LineRule LastRule
		{
			// With a single rule this returns the same object as FirstRule.
			get { return fts.LineRules[fts.LineRules.Count - 1]; }
		}
		#endregion

		private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_lines_dialog_box");
        }

		#region Public methods

		/// <summary>
		/// Fills the working copy with numRules cloned rules. If the count matches the source, rule
		/// i is cloned from rule i. Otherwise rule 0 is cloned numRules times: a source with 1 rule
		/// and numRules 5 yields 5 copies of that rule.
		/// </summary>
		public void SetRules(LineTypeStyle setFts, int numRules)
		{
			oldFts = setFts;
			this.numRules = numRules;
			
			fts.LineRules.Clear();

			// Clone whatever rules were passed in
			if (this.numRules == oldFts.LineRules.Count)
			{
				for (int i = 0; i < this.numRules; i++)
				{
					fts.LineRules.Add(oldFts.LineRules[i].Clone() as LineRule);
				}
			}
				// Otherwise, add the old rule as often as necessary to match the number of rules
			else
			{
				for (int i = 0; i < this.numRules; i++)
				{
					fts.LineRules.Add(oldFts.LineRules[0].Clone() as LineRule);
				}
			}

			ftsPreview.Object = fts;
			ruleCollectionEditor.FeatureTypeStyle = fts;

			// Now listen for changes
			FirstSymbolizations.CollectionChanged += SymbolizationCollectionChanged;
			stylePanel.Enabled = FirstRule.LineSymbolization2Ds.Count > 0;
			// More than one stroke opens the dialog in composite mode, with the stroke list
			// visible.
			compositeShowing = FirstRule.LineSymbolization2Ds.Count > 1;

			UpdateCompositeUI();

			// Cleared last so the setup above does not count as a user edit.
			hasChanged = false;
		}

	    #endregion

		#region Event handlers

		/// <summary>
		/// Defers the reload to idle time instead of updating the controls inside the selection
		/// event.
		/// </summary>
		void OnSymbolizationSelection(object sender, EventArgs e)
		{
			selectionChanged = true;
			idleRequested = true;
		}

		void SymbolizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			hasChanged = true;

			stylePanel.Enabled = FirstSymbolizations.Count > 0;
		}

		#endregion

		private void UpdateUI()
		{
			firstColorComboBox.Color = Conversion.StringToColor(CurrentFirstSymbolization.Color);
			lastColorComboBox.Color = Conversion.StringToColor(CurrentLastSymbolization.Color);
			styleComboBox.Style = CurrentFirstSymbolization.LineStyle;

			// When both ends show the same colour entry, indexes 12 and 14 are forced so the two
			// combos differ.
			if (firstColorComboBox.ColorIndex == lastColorComboBox.ColorIndex)
			{
				firstColorComboBox.ColorIndex = 12;
				lastColorComboBox.ColorIndex = 14;
			}

			unitComboBox.SelectedItem = CurrentFirstSymbolization.Unit;
			firstLineWeightComboBox.Unit = CurrentFirstSymbolization.Unit;
			double thickness;
			// Thickness is stored as an invariant-culture string; if it does not parse, the combo
			// keeps its previous weight.
			if (double.TryParse(CurrentFirstSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
				firstLineWeightComboBox.LineWeight = thickness;
			lastLineWeightComboBox.Unit = CurrentLastSymbolization.Unit;
			if (double.TryParse(CurrentLastSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out thickness))
				lastLineWeightComboBox.LineWeight = thickness;
		}

		void IdleInterface.Application_Idle(object sender, EventArgs e)
		{
			if (selectionChanged)
			{
				Stroke selectedSymbolization
					= ruleCollectionEditor.SelectedSymbolization;

				// Finds the selected stroke's position in the first rule; IndexOf gives -1 when it
				// is absent.
				this.currIndex = fts.LineRules[0].
                LineSymbolization2Ds.IndexOf(selectedSymbolization);

				UpdateUI();
				selectionChanged = false;
			}
		}

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeLineEditor));
			this.imageList = new System.Windows.Forms.ImageList(components);
			this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.linkLabelComposite = new LinkLabel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.ruleCollectionEditor = new ThemeSymbolizationCollectionEditor();
			this.stylePanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.unitComboBox = new UnitComboBox();
			this.unitsLabel = new System.Windows.Forms.Label();
			this.thicknessArrowLabel = new System.Windows.Forms.Label();
			this.colorArrowLabel = new System.Windows.Forms.Label();
			this.toLabel = new System.Windows.Forms.Label();
			this.fromLabel = new System.Windows.Forms.Label();
			this.lastLineWeightComboBox = new LineWeightComboBox();
			this.lastColorComboBox = new ColorComboBox();
			this.styleComboBox = new LineStyleComboBox();
			this.firstColorComboBox = new ColorComboBox();
			this.firstLineWeightComboBox = new LineWeightComboBox();
			this.thicknessLabel = new System.Windows.Forms.Label();
			this.colorLabel = new System.Windows.Forms.Label();
			this.styleLabel = new System.Windows.Forms.Label();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.ftsPreview = new SymbolizationPreview();
			this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.lastPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.panelTop.SuspendLayout();
			this.stylePanel.SuspendLayout();
			this.previewPanel.SuspendLayout();
			this.lastPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			// 
			// styleCaptionBar
			// 
			resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
			this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_Theming_ThemeLineEditor.htm";
			this.styleCaptionBar.Name = "styleCaptionBar";
			this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
			this.styleCaptionBar.TabStop = false;
			// 
			// linkLabelComposite
			// 
			this.linkLabelComposite.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.linkLabelComposite, "linkLabelComposite");
			this.linkLabelComposite.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelComposite.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelComposite.Name = "linkLabelComposite";
			this.helpProvider.SetShowHelp(this.linkLabelComposite, ((bool)(resources.GetObject("linkLabelComposite.ShowHelp"))));
			this.linkLabelComposite.TabStop = true;
			this.linkLabelComposite.UseCompatibleTextRendering = true;
			this.linkLabelComposite.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelComposite.LinkClicked += linkLabelComposite_LinkClicked;
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.SystemColors.Control;
			this.panelTop.Controls.Add(this.styleCaptionBar);
			this.panelTop.Controls.Add(this.linkLabelComposite);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
			// 
			// ruleCollectionEditor
			// 
			this.ruleCollectionEditor.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.ruleCollectionEditor, "ruleCollectionEditor");
            this.helpProvider.SetHelpKeyword(this.ruleCollectionEditor, resources.GetString("ruleCollectionEditor.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.ruleCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ruleCollectionEditor.HelpNavigator"))));
            this.ruleCollectionEditor.Name = "ruleCollectionEditor";
            this.helpProvider.SetShowHelp(this.ruleCollectionEditor, ((bool)(resources.GetObject("ruleCollectionEditor.ShowHelp"))));
			// 
			// stylePanel
			// 
			this.stylePanel.BackColor = System.Drawing.SystemColors.Control;
			this.stylePanel.Controls.Add(this.groupBox1);
			this.stylePanel.Controls.Add(this.unitComboBox);
			this.stylePanel.Controls.Add(this.unitsLabel);
			this.stylePanel.Controls.Add(this.thicknessArrowLabel);
			this.stylePanel.Controls.Add(this.colorArrowLabel);
			this.stylePanel.Controls.Add(this.toLabel);
			this.stylePanel.Controls.Add(this.fromLabel);
			this.stylePanel.Controls.Add(this.lastLineWeightComboBox);
			this.stylePanel.Controls.Add(this.lastColorComboBox);
			this.stylePanel.Controls.Add(this.styleComboBox);
			this.stylePanel.Controls.Add(this.firstColorComboBox);
			this.stylePanel.Controls.Add(this.firstLineWeightComboBox);
			this.stylePanel.Controls.Add(this.thicknessLabel);
			this.stylePanel.Controls.Add(this.colorLabel);
			this.stylePanel.Controls.Add(this.styleLabel);
			resources.ApplyResources(this.stylePanel, "stylePanel");
			this.stylePanel.Name = "stylePanel";
			this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// unitComboBox
			// 
			resources.ApplyResources(this.unitComboBox, "unitComboBox");
			this.unitComboBox.Name = "unitComboBox";
			this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
			this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
			this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
			this.unitComboBox.Tooltip = "";
			this.unitComboBox.SelectedIndexChanged += unitComboBox_SelectedIndexChanged;
			// 
			// unitsLabel
			// 
			resources.ApplyResources(this.unitsLabel, "unitsLabel");
			this.unitsLabel.Name = "unitsLabel";
			this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
			// 
			// thicknessArrowLabel
			// 
			resources.ApplyResources(this.thicknessArrowLabel, "thicknessArrowLabel");
			this.thicknessArrowLabel.ImageList = this.imageList;
			this.thicknessArrowLabel.Name = "thicknessArrowLabel";
			this.helpProvider.SetShowHelp(this.thicknessArrowLabel, ((bool)(resources.GetObject("thicknessArrowLabel.ShowHelp"))));
			// 
			// colorArrowLabel
			// 
			resources.ApplyResources(this.colorArrowLabel, "colorArrowLabel");
			this.colorArrowLabel.ImageList = this.imageList;
			this.colorArrowLabel.Name = "colorArrowLabel";
			this.helpProvider.SetShowHelp(this.colorArrowLabel, ((bool)(resources.GetObject("colorArrowLabel.ShowHelp"))));
			// 
			// toLabel
			// 
			resources.ApplyResources(this.toLabel, "toLabel");
			this.toLabel.Name = "toLabel";
			this.helpProvider.SetShowHelp(this.toLabel, ((bool)(resources.GetObject("toLabel.ShowHelp"))));
			// 
			// fromLabel
			// 
			resources.ApplyResources(this.fromLabel, "fromLabel");
			this.fromLabel.Name = "fromLabel";
			this.helpProvider.SetShowHelp(this.fromLabel, ((bool)(resources.GetObject("fromLabel.ShowHelp"))));
			// 
			// lastLineWeightComboBox
			// 
			resources.ApplyResources(this.lastLineWeightComboBox, "lastLineWeightComboBox");
			this.lastLineWeightComboBox.LineWeight = 0;
			this.lastLineWeightComboBox.Name = "lastLineWeightComboBox";
			this.helpProvider.SetShowHelp(this.lastLineWeightComboBox, ((bool)(resources.GetObject("lastLineWeightComboBox.ShowHelp"))));
			this.lastLineWeightComboBox.Tooltip = "";
			this.lastLineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
			this.lastLineWeightComboBox.SelectedIndexChanged += lastLineWeightComboBox_SelectedIndexChanged;
			// 
			// lastColorComboBox
			// 
			resources.ApplyResources(this.lastColorComboBox, "lastColorComboBox");
			this.lastColorComboBox.Color = System.Drawing.Color.Empty;
			this.lastColorComboBox.Name = "lastColorComboBox";
			this.lastColorComboBox.ShowDefault = false;
			this.helpProvider.SetShowHelp(this.lastColorComboBox, ((bool)(resources.GetObject("lastColorComboBox.ShowHelp"))));
			this.lastColorComboBox.ShowTransparent = false;
			this.lastColorComboBox.Tooltip = "";
			this.lastColorComboBox.SelectedIndexChanged += lastColorComboBox_SelectedIndexChanged;
			// 
			// styleComboBox
			// 
			resources.ApplyResources(this.styleComboBox, "styleComboBox");
			this.styleComboBox.Name = "styleComboBox";
			this.helpProvider.SetShowHelp(this.styleComboBox, ((bool)(resources.GetObject("styleComboBox.ShowHelp"))));
			this.styleComboBox.Style = "";
			this.styleComboBox.SelectedIndexChanged += styleComboBox_SelectedIndexChanged;
			// 
			// firstColorComboBox
			// 
			resources.ApplyResources(this.firstColorComboBox, "firstColorComboBox");
			this.firstColorComboBox.Color = System.Drawing.Color.Empty;
			this.firstColorComboBox.Name = "firstColorComboBox";
			this.firstColorComboBox.ShowDefault = false;
			this.helpProvider.SetShowHelp(this.firstColorComboBox, ((bool)(resources.GetObject("firstColorComboBox.ShowHelp"))));
			this.firstColorComboBox.ShowTransparent = false;
			this.firstColorComboBox.Tooltip = "";
			this.firstColorComboBox.SelectedIndexChanged += firstColorComboBox_SelectedIndexChanged;
			// 
			// firstLineWeightComboBox
			// 
			resources.ApplyResources(this.firstLineWeightComboBox, "firstLineWeightComboBox");
			this.firstLineWeightComboBox.LineWeight = 0;
			this.firstLineWeightComboBox.Name = "firstLineWeightComboBox";
			this.helpProvider.SetShowHelp(this.firstLineWeightComboBox, ((bool)(resources.GetObject("firstLineWeightComboBox.ShowHelp"))));
			this.firstLineWeightComboBox.Tooltip = "";
			this.firstLineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
			this.firstLineWeightComboBox.SelectedIndexChanged += firstLineWeightComboBox_SelectedIndexChanged;
			// 
			// thicknessLabel
			// 
			resources.ApplyResources(this.thicknessLabel, "thicknessLabel");
			this.thicknessLabel.Name = "thicknessLabel";
			this.helpProvider.SetShowHelp(this.thicknessLabel, ((bool)(resources.GetObject("thicknessLabel.ShowHelp"))));
			// 
			// colorLabel
			// 
			resources.ApplyResources(this.colorLabel, "colorLabel");
			this.colorLabel.Name = "colorLabel";
			this.helpProvider.SetShowHelp(this.colorLabel, ((bool)(resources.GetObject("colorLabel.ShowHelp"))));
			// 
			// styleLabel
			// 
			resources.ApplyResources(this.styleLabel, "styleLabel");
			this.styleLabel.Name = "styleLabel";
			this.helpProvider.SetShowHelp(this.styleLabel, ((bool)(resources.GetObject("styleLabel.ShowHelp"))));
			// 
			// previewPanel
			// 
			this.previewPanel.BackColor = System.Drawing.SystemColors.Control;
			this.previewPanel.Controls.Add(this.ftsPreview);
			this.previewPanel.Controls.Add(this.previewCaptionBar);
			resources.ApplyResources(this.previewPanel, "previewPanel");
			this.previewPanel.Name = "previewPanel";
			this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
			this.previewPanel.TabStop = true;
			// 
			// ftsPreview
			// 
			resources.ApplyResources(this.ftsPreview, "ftsPreview");
			this.ftsPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.ftsPreview.Name = "ftsPreview";
			this.helpProvider.SetShowHelp(this.ftsPreview, ((bool)(resources.GetObject("ftsPreview.ShowHelp"))));
			// 
			// previewCaptionBar
			// 
			resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
			this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.previewCaptionBar.HelpKeyword = null;
			this.previewCaptionBar.Name = "previewCaptionBar";
			this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
			this.previewCaptionBar.TabStop = false;
			// 
			// lastPanel
			// 
			this.lastPanel.BackColor = System.Drawing.SystemColors.Control;
			this.lastPanel.Controls.Add(this.cancelButton);
			this.lastPanel.Controls.Add(this.buttonReset);
			this.lastPanel.Controls.Add(this.okButton);
			resources.ApplyResources(this.lastPanel, "lastPanel");
			this.lastPanel.Name = "lastPanel";
			this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
			// 
			// cancelButton
			// 
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Name = "cancelButton";
			this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
			this.cancelButton.Click += cancelButton_Click;
			// 
			// buttonReset
			// 
			resources.ApplyResources(this.buttonReset, "buttonReset");
			this.buttonReset.Name = "buttonReset";
			this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
			this.buttonReset.Click += buttonReset_Click;
			// 
			// okButton
			// 
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Name = "okButton";
			this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
			this.okButton.Click += okButton_Click;
			// 
			// ThemeLineEditor
			// 
			resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.lastPanel);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.stylePanel);
			this.Controls.Add(this.ruleCollectionEditor);
			this.Controls.Add(this.panelTop);
           	this.ForeColor = System.Drawing.SystemColors.InfoText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ThemeLineEditor";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.HelpRequested += ThemeLineEditor_HelpRequested;
			this.panelTop.ResumeLayout(false);
			this.stylePanel.ResumeLayout(false);
			this.previewPanel.ResumeLayout(false);
			this.lastPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

        private void ThemeLineEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Routes F1 help to the same topic as the caption bar's help button.
            captionBar_HelpButtonClick(sender, hlpevent);
        }

		#region Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				IdleManager.Instance().RemoveIdle(this);

				// Guarded because SetRules may never have run, leaving no rule to unsubscribe
				// from.
				if (fts != null && fts.LineRules.Count > 0 && FirstRule != null)
					FirstSymbolizations.CollectionChanged -= SymbolizationCollectionChanged;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Composite methods

		private void UpdateCompositeUI()
		{
			ruleCollectionEditor.Visible = compositeShowing;
			if (compositeShowing)
			{
				// Non-client height (border and title) plus the panel heights, so hiding the
				// stroke list shrinks the dialog by exactly its height.
				int decoration = this.Height - this.ClientSize.Height;
				this.Height = decoration
					+ panelTop.Height
					+ ruleCollectionEditor.Height
					+ stylePanel.Height
					+ previewPanel.Height
					+ lastPanel.Height;

               	linkLabelComposite.Text =
               		LocalizedStringsS.GetString("ThemeLineEditor.ToSingleText");
			}
			else
			{
				int decoration = this.Height - this.ClientSize.Height;
				this.Height = decoration
					+ panelTop.Height
					+ stylePanel.Height
					+ previewPanel.Height
					+ lastPanel.Height;
                linkLabelComposite.Text =
                                    LocalizedStringsS.GetString("ThemeLineEditor.ToCompositeText");
			}
		}

		/// <summary>
		/// Toggles composite mode. Leaving it with several strokes asks first. On Yes, index 0 is
		/// removed from every rule until one stroke remains, which keeps the last stroke: with 3
		/// strokes, two passes leave the original third one. On No the dialog stays in composite
		/// mode.
		/// </summary>
		private void linkLabelComposite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (compositeShowing)
			{
				if (FirstSymbolizations.Count > 1)
				{
					// Make sure the message box is owned by this dialog
					FormsUtilities.AssertDialogOwner(this);

					if (MessageBox.Show(this,
						LocalizedStringsS.GetString("ThemeLineEditor.DiscardStylesDialogText"),
						LocalizedStringsS.GetString("ThemeLineEditor.DiscardStylesDialogCaption"),
						MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						while (FirstSymbolizations.Count > 1)
						{
							// Removing from every rule, not only the first, keeps all rules at the
							// same stroke count.
							foreach (LineRule rule in fts.LineRules)
							{
								rule.LineSymbolization2Ds.RemoveAt(0);
							}
						}

						hasChanged = true;
						compositeShowing = false;						
					}
				}
				else
				{
					compositeShowing = false;
				}
			}
			else
			{
				compositeShowing = true;
			}

			UpdateCompositeUI();
		}

		/// <summary>
		/// Skips work when no stroke is selected (currIndex -1). Otherwise it asks the interpolator
		/// to rebuild the middle rules' stroke at currIndex from the first and last rules.
		/// </summary>
		private void SymbolizationChanged()
		{
			if (currIndex < 0)
				return;

			RuleInterpolator.InterpolateLineSymbolization(FirstRule,
				LastRule, fts, currIndex);
			hasChanged = true;
		}

		private void firstColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string newColor = Conversion.ColorToString(firstColorComboBox.Color);
			CurrentFirstSymbolization.Color = newColor;
			SymbolizationChanged();
		}

		private void lastColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string newColor = Conversion.ColorToString(lastColorComboBox.Color);
			CurrentLastSymbolization.Color = newColor;
			SymbolizationChanged();
		}

		private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			LengthUnit unit = unitComboBox.SelectedItem;

			// Selecting the unit already in use does nothing. Otherwise each end's thickness is
			// converted from its old unit to meters and then into the new unit, so the drawn width
			// stays the same.
			if (unit != CurrentFirstSymbolization.Unit)
			{
				double d;
				if (double.TryParse(CurrentFirstSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
				{
					d = LengthConversion.UnitToMeters(CurrentFirstSymbolization.Unit, d);
					d = LengthConversion.MetersToUnit(unit, d);
					CurrentFirstSymbolization.Thickness = d.ToString(NumberFormatInfo.InvariantInfo);
					firstLineWeightComboBox.Unit = unit;
					firstLineWeightComboBox.LineWeight = d;
				}

				if (double.TryParse(CurrentLastSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d))
				{
					d = LengthConversion.UnitToMeters(CurrentLastSymbolization.Unit, d);
					d = LengthConversion.MetersToUnit(unit, d);
					CurrentLastSymbolization.Thickness = d.ToString(NumberFormatInfo.InvariantInfo);
					lastLineWeightComboBox.Unit = unit;
					lastLineWeightComboBox.LineWeight = d;
				}

				// Units are assigned only after both conversions, because the conversions read the
				// old unit.
				CurrentFirstSymbolization.Unit = unit;
				CurrentLastSymbolization.Unit = unit;
				hasChanged = true;
			}
		}

		private void firstLineWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string thickness =
				firstLineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
			CurrentFirstSymbolization.Thickness = thickness;
			SymbolizationChanged();
		}

		private void lastLineWeightComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			string thickness =
				lastLineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
			CurrentLastSymbolization.Thickness = thickness;
			SymbolizationChanged();
		}

		private void styleComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Line style has no separate last-end control, so both ends always get the same
			// pattern.
			CurrentFirstSymbolization.LineStyle = styleComboBox.Style;
			CurrentLastSymbolization.LineStyle = styleComboBox.Style;
			SymbolizationChanged();
		}
		#endregion

		private void okButton_Click(object sender, EventArgs e)
		{
			if (hasChanged)
			{
				// The caller's rules are replaced by clones, so its style shares no rule objects
				// with the working copy.
				oldFts.LineRules.Clear();

				foreach (LineRule rule in fts.LineRules)
					oldFts.LineRules.Add(rule.Clone() as LineRule);
			}

			this.Close();
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void buttonReset_Click(object sender, EventArgs e)
		{
			// Every rule is reduced to one default stroke; composite mode is left as it was.
			foreach (LineRule rule in fts.LineRules)
			{
				rule.LineSymbolization2Ds.Clear();
				rule.LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
			}

			UpdateUI();
			hasChanged = true;
		}
	}
}
