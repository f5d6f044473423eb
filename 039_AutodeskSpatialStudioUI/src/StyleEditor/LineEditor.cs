/*
 * A dialog that edits a cloned copy of a line rule's stroke list and, when OK is pressed, records
 * an undoable command that writes the edited strokes back onto the caller's rule. Setting Rule
 * clones the rule, listens for changes to the clone's list, and hands the clone to the preview and
 * the collection editor. Picking a stroke in the collection editor loads it into the unit, weight,
 * colour and style controls, and their change handlers write straight back to that stroke. The
 * ignoreChanges flag stops those handlers while the form fills controls itself, and hasChanged
 * decides whether OK records a command at all.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
	/// <summary>
	/// This form is used for performing a line style editor.
	/// </summary>
	public class LineEditor : Form
	{

		/// <summary>
		/// Keeps two lists of Clone() results: the rule's strokes as they stood when the command
		/// was built, and the requested new strokes; Execute and Undo each clear the rule's list
		/// and refill it with fresh clones of one of the two lists.
		/// </summary>
		public class ApplyLineSymbolizationsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
		{
			private LineRule rule;
			private ArrayList originals;
			private ArrayList changes;

			public ApplyLineSymbolizationsCommand(LineRule rule, IList changes)
				: base(LocalizedStringsS.GetString("LineEditor.ApplySymbolization"))
			{
				this.rule = rule;
				originals = new ArrayList();
				foreach (Stroke s in rule.LineSymbolization2Ds)
				{
					// The originals are read here, at construction, so the command must be built
					// before the target rule is edited; okButton_Click passes the untouched
					// oldRule, so this captures the strokes from before the dialog was opened.
					originals.Add(s.Clone());
				}

				this.changes = new ArrayList();
				foreach (Stroke s in changes)
				{
					this.changes.Add(s.Clone());
				}
			}

			public override void Execute()
			{
				base.Execute();

				rule.LineSymbolization2Ds.Clear();
				foreach (Stroke s in this.changes)
				{
					rule.LineSymbolization2Ds.Add(s.Clone() as Stroke);
				}
			}

			public override void Undo()
			{
				base.Undo();

				rule.LineSymbolization2Ds.Clear();
				foreach (Stroke s in originals)
				{
					rule.LineSymbolization2Ds.Add(s.Clone() as Stroke);
				}
			}
		}


		private System.Windows.Forms.Panel panelTop;
		private Autodesk.Gis.Forms.CaptionBar captionBarApply;
		private System.Windows.Forms.LinkLabel linkLabelComposite;
		private SymbolizationCollectionEditor symbolizationCollectionEditor;
		private System.Windows.Forms.Panel stylePanel;
		private System.Windows.Forms.GroupBox horizontalLine2;
		private Autodesk.Gis.UI.StyleEditor.UnitComboBox unitComboBox;
		private System.Windows.Forms.Label unitsLabel;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox styleComboBox;
		private Forms.ColorComboBox colorComboBox;
		private Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox lineWeightComboBox;
		private System.Windows.Forms.Label thicknessLabel;
		private System.Windows.Forms.Label colorLabel;
		private System.Windows.Forms.Label styleLabel;
		private System.Windows.Forms.Panel previewPanel;
		private Autodesk.Gis.Forms.CaptionBar previewCaptionBar;
		private SymbolizationPreview symbolizationPreview;
		private System.Windows.Forms.Panel lastPanel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button buttonReset;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.HelpProvider helpProvider;


		private bool compositeShowing;
		/// <summary>
		/// oldRule is the caller's rule and is only handed to the command on OK, while newRule is
		/// the clone that every control edits directly.
		/// </summary>
		private LineRule oldRule;
		private LineRule newRule;
		private Stroke currentSymbolization;
		/// <summary>
		/// Holds the strokes removed from newRule while the Apply caption is unchecked, so checking
		/// it again can restore them.
		/// </summary>
		private ArrayList newSymbolizations;
		private bool hasChanged;


		private Autodesk.MisaLor.Studio.UI.Command.CommandHandler commandHandler;
		/// <summary>
		/// Set while the form writes to its own controls, so their change handlers do not treat the
		/// write as a user edit.
		/// </summary>
		private bool ignoreChanges;


		public LineEditor(CommandHandler commandHandler)
		{

			InitializeComponent();

			//"5.4","Re-implemented the Composite/Simple logic"
			compositeShowing = false;
			// Sizes the form for simple mode before any rule is loaded; the Rule setter recomputes
			// this from the stroke count.
			UpdateCompositeUI();

			symbolizationCollectionEditor.SymbolizationSelectionChanged += new System.EventHandler(this.OnSymbolizationSelection);
			
			captionBarApply.HelpButtonClick += new System.EventHandler(this.captionBar_HelpButtonClick);			
			
			//store the command handler
			this.commandHandler = commandHandler;

			newSymbolizations = new ArrayList();
		}

		private void captionBar_HelpButtonClick(object sender, System.EventArgs e)
		{
			Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_lines_dialog_box");
		}


		/// <summary>
		/// Must be set before the dialog is used. Detaching from the previous clone keeps a re-used
		/// form from reacting to a discarded copy. An empty rule gets one default stroke and
		/// hasChanged is set, so OK writes that default back even with no further edits. A rule
		/// with 3 strokes opens in composite mode; a rule with 0 or 1 stroke opens in simple mode.
		/// </summary>
		public LineRule Rule
		{
			set
			{
				oldRule = value;

				if( newRule != null )
				{
					newRule.LineSymbolization2Ds.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.SymbolizationCollectionChanged);
				}
				newRule = oldRule.Clone() as LineRule;				
				hasChanged = false;

				//make sure we have a default symbolization
				if( newRule.LineSymbolization2Ds.Count == 0 )
				{
					//add a default symbolization into our new rule
					newRule.LineSymbolization2Ds.Add( DefaultSymbolizations.DefaultStroke() );
					hasChanged = true;
				}
				// Subscribing after the default stroke is added means that addition is not
				// reported here; hasChanged is set explicitly above instead.
				newRule.LineSymbolization2Ds.CollectionChanged += new NotifyCollectionChangedEventHandler(this.SymbolizationCollectionChanged);

				//store all symbolizations in a list
				newSymbolizations.Clear();
				foreach (Stroke s in newRule.LineSymbolization2Ds)
				{
					newSymbolizations.Add(s);
				}

				//set the symbolizations preview
				symbolizationPreview.Object = newRule;
				symbolizationCollectionEditor.Rule = newRule;

				//determine if the current rule has any symbolizaions; to hide the rule panel totally
				//if no symbolizations are selected by default
				ignoreChanges = true;
				// The count is at least 1 at this point because of the default stroke added above,
				// so this is always true here.
				bool hasSymbolizations = (newRule.LineSymbolization2Ds.Count > 0);
				captionBarApply.Checked = hasSymbolizations;
				stylePanel.Enabled = hasSymbolizations;
				linkLabelComposite.Enabled = hasSymbolizations;

				compositeShowing = (newRule.LineSymbolization2Ds.Count > 1);
				UpdateCompositeUI();

				EnableButtons();
				ignoreChanges = false;

			}
		}

		void OnSymbolizationSelection(object sender, System.EventArgs e)
		{
			// The cast yields null if the selected item is not a Stroke.
			Symbolization = symbolizationCollectionEditor.SelectedSymbolization as Stroke;
			stylePanel.Enabled = newRule.LineSymbolization2Ds.Count > 0;
		}


		void SymbolizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Any add, remove or clear on the clone's list marks the dialog as changed.
			hasChanged = true;
			EnableButtons();
		}

		/// <summary>
		/// Fills the controls from the chosen stroke under ignoreChanges, so their handlers do not
		/// write the same values back. The weight combo's Unit is set before LineWeight so the
		/// weight is read in the stroke's unit. Thickness is stored as an invariant-culture string;
		/// if it does not parse, the weight combo keeps its previous value.
		/// </summary>
		private Stroke Symbolization
		{
			set
			{
				ignoreChanges = true;

				currentSymbolization = value;
				unitComboBox.SelectedItem = currentSymbolization.Unit;
				lineWeightComboBox.Unit = currentSymbolization.Unit;
				double d;
				if( Double.TryParse(currentSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d) )
				{
					lineWeightComboBox.LineWeight = d;
				}
				colorComboBox.Color = Conversion.StringToColor(currentSymbolization.Color);
				styleComboBox.Style = currentSymbolization.LineStyle;

				ignoreChanges = false;
			}
		}

		private void EnableButtons()
		{
			okButton.Enabled = true;
			cancelButton.Enabled = true;
		}


		// The following code was generated using the Forms Designer.
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LineEditor));
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.panelTop = new System.Windows.Forms.Panel();
			this.captionBarApply = new Autodesk.Gis.Forms.CaptionBar();
			this.linkLabelComposite = new System.Windows.Forms.LinkLabel();
			this.stylePanel = new System.Windows.Forms.Panel();
			this.horizontalLine2 = new System.Windows.Forms.GroupBox();
			this.unitComboBox = new Autodesk.Gis.UI.StyleEditor.UnitComboBox();
			this.unitsLabel = new System.Windows.Forms.Label();
			this.colorLabel = new System.Windows.Forms.Label();
			this.styleLabel = new System.Windows.Forms.Label();
			this.thicknessLabel = new System.Windows.Forms.Label();
			this.lineWeightComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineWeightComboBox();
			this.colorComboBox = new Forms.ColorComboBox();
			this.styleComboBox = new Autodesk.MisaLor.Studio.UI.StyleEditor.Dialogs.LineStyleComboBox();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.symbolizationPreview = new SymbolizationPreview();
			this.previewCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
			this.lastPanel = new System.Windows.Forms.Panel();
			this.cancelButton = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.symbolizationCollectionEditor = new SymbolizationCollectionEditor();
			this.panelTop.SuspendLayout();
			this.stylePanel.SuspendLayout();
			this.previewPanel.SuspendLayout();
			this.lastPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = resources.GetString("helpProvider.HelpNamespace");
			// 
			// panelTop
			// 
			this.panelTop.AccessibleDescription = resources.GetString("panelTop.AccessibleDescription");
			this.panelTop.AccessibleName = resources.GetString("panelTop.AccessibleName");
			this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelTop.Anchor")));
			this.panelTop.AutoScroll = ((bool)(resources.GetObject("panelTop.AutoScroll")));
			this.panelTop.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelTop.AutoScrollMargin")));
			this.panelTop.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelTop.AutoScrollMinSize")));
			this.panelTop.BackColor = System.Drawing.SystemColors.Control;
			this.panelTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelTop.BackgroundImage")));
			this.panelTop.Controls.Add(this.linkLabelComposite);
			this.panelTop.Controls.Add(this.captionBarApply);
			this.panelTop.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelTop.Dock")));
			this.panelTop.Enabled = ((bool)(resources.GetObject("panelTop.Enabled")));
			this.panelTop.Font = ((System.Drawing.Font)(resources.GetObject("panelTop.Font")));
			this.helpProvider.SetHelpKeyword(this.panelTop, resources.GetString("panelTop.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.panelTop, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelTop.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.panelTop, resources.GetString("panelTop.HelpString"));
			this.panelTop.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelTop.ImeMode")));
			this.panelTop.Location = ((System.Drawing.Point)(resources.GetObject("panelTop.Location")));
			this.panelTop.Name = "panelTop";
			this.panelTop.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelTop.RightToLeft")));
			this.helpProvider.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
			this.panelTop.Size = ((System.Drawing.Size)(resources.GetObject("panelTop.Size")));
			this.panelTop.TabIndex = ((int)(resources.GetObject("panelTop.TabIndex")));
			this.panelTop.Text = resources.GetString("panelTop.Text");
			this.panelTop.Visible = ((bool)(resources.GetObject("panelTop.Visible")));
			// 
			// captionBarApply
			// 
			this.captionBarApply.AccessibleDescription = resources.GetString("captionBarApply.AccessibleDescription");
			this.captionBarApply.AccessibleName = resources.GetString("captionBarApply.AccessibleName");
			this.captionBarApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("captionBarApply.Anchor")));
			this.captionBarApply.AutoScroll = ((bool)(resources.GetObject("captionBarApply.AutoScroll")));
			this.captionBarApply.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("captionBarApply.AutoScrollMargin")));
			this.captionBarApply.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("captionBarApply.AutoScrollMinSize")));
			this.captionBarApply.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.captionBarApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("captionBarApply.BackgroundImage")));
			this.captionBarApply.CaptionText = resources.GetString("captionBarApply.CaptionText");
			this.captionBarApply.CheckBoxVisible = true;
			this.captionBarApply.Checked = true;
			this.captionBarApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("captionBarApply.Dock")));
			this.captionBarApply.Enabled = ((bool)(resources.GetObject("captionBarApply.Enabled")));
			this.captionBarApply.Font = ((System.Drawing.Font)(resources.GetObject("captionBarApply.Font")));
			this.captionBarApply.HelpButtonVisible = true;
			this.captionBarApply.HelpKeyword = "HelpID_StyleEditor_LineEditor.htm";
			this.helpProvider.SetHelpKeyword(this.captionBarApply, resources.GetString("captionBarApply.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.captionBarApply, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("captionBarApply.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.captionBarApply, resources.GetString("captionBarApply.HelpString"));
			this.captionBarApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("captionBarApply.ImeMode")));
			this.captionBarApply.Location = ((System.Drawing.Point)(resources.GetObject("captionBarApply.Location")));
			this.captionBarApply.Name = "captionBarApply";
			this.captionBarApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("captionBarApply.RightToLeft")));
			this.helpProvider.SetShowHelp(this.captionBarApply, ((bool)(resources.GetObject("captionBarApply.ShowHelp"))));
			this.captionBarApply.Size = ((System.Drawing.Size)(resources.GetObject("captionBarApply.Size")));
			this.captionBarApply.TabIndex = ((int)(resources.GetObject("captionBarApply.TabIndex")));
			this.captionBarApply.TabStop = false;
			this.captionBarApply.Visible = ((bool)(resources.GetObject("captionBarApply.Visible")));
			this.captionBarApply.CheckedChanged += new System.EventHandler(this.captionBarApply_CheckedChanged);
			// 
			// linkLabelComposite
			// 
			this.linkLabelComposite.AccessibleDescription = resources.GetString("linkLabelComposite.AccessibleDescription");
			this.linkLabelComposite.AccessibleName = resources.GetString("linkLabelComposite.AccessibleName");
			this.linkLabelComposite.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("linkLabelComposite.Anchor")));
			this.linkLabelComposite.AutoSize = ((bool)(resources.GetObject("linkLabelComposite.AutoSize")));
			this.linkLabelComposite.BackColor = System.Drawing.SystemColors.Control;
			this.linkLabelComposite.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("linkLabelComposite.Dock")));
			this.linkLabelComposite.Enabled = ((bool)(resources.GetObject("linkLabelComposite.Enabled")));
			this.linkLabelComposite.Font = ((System.Drawing.Font)(resources.GetObject("linkLabelComposite.Font")));
			this.helpProvider.SetHelpKeyword(this.linkLabelComposite, resources.GetString("linkLabelComposite.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.linkLabelComposite, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("linkLabelComposite.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.linkLabelComposite, resources.GetString("linkLabelComposite.HelpString"));
			this.linkLabelComposite.Image = ((System.Drawing.Image)(resources.GetObject("linkLabelComposite.Image")));
			this.linkLabelComposite.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelComposite.ImageAlign")));
			this.linkLabelComposite.ImageIndex = ((int)(resources.GetObject("linkLabelComposite.ImageIndex")));
			this.linkLabelComposite.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("linkLabelComposite.ImeMode")));
			this.linkLabelComposite.LinkArea = ((System.Windows.Forms.LinkArea)(resources.GetObject("linkLabelComposite.LinkArea")));
			this.linkLabelComposite.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkLabelComposite.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelComposite.Location = ((System.Drawing.Point)(resources.GetObject("linkLabelComposite.Location")));
			this.linkLabelComposite.Name = "linkLabelComposite";
			this.linkLabelComposite.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("linkLabelComposite.RightToLeft")));
			this.helpProvider.SetShowHelp(this.linkLabelComposite, ((bool)(resources.GetObject("linkLabelComposite.ShowHelp"))));
			this.linkLabelComposite.Size = ((System.Drawing.Size)(resources.GetObject("linkLabelComposite.Size")));
			this.linkLabelComposite.TabIndex = ((int)(resources.GetObject("linkLabelComposite.TabIndex")));
			this.linkLabelComposite.TabStop = true;
			this.linkLabelComposite.Text = resources.GetString("linkLabelComposite.Text");
			this.linkLabelComposite.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("linkLabelComposite.TextAlign")));
			this.linkLabelComposite.Visible = ((bool)(resources.GetObject("linkLabelComposite.Visible")));
			this.linkLabelComposite.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelComposite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelComposite_LinkClicked);
			// 
			// symbolizationCollectionEditor
			// 
			this.symbolizationCollectionEditor.AccessibleDescription = resources.GetString("symbolizationCollectionEditor.AccessibleDescription");
			this.symbolizationCollectionEditor.AccessibleName = resources.GetString("symbolizationCollectionEditor.AccessibleName");
			this.symbolizationCollectionEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolizationCollectionEditor.Anchor")));
			this.symbolizationCollectionEditor.AutoScroll = ((bool)(resources.GetObject("symbolizationCollectionEditor.AutoScroll")));
			this.symbolizationCollectionEditor.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("symbolizationCollectionEditor.AutoScrollMargin")));
			this.symbolizationCollectionEditor.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("symbolizationCollectionEditor.AutoScrollMinSize")));
			this.symbolizationCollectionEditor.BackColor = System.Drawing.SystemColors.Control;
			this.symbolizationCollectionEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("symbolizationCollectionEditor.BackgroundImage")));
			this.symbolizationCollectionEditor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolizationCollectionEditor.Dock")));
			this.symbolizationCollectionEditor.Enabled = ((bool)(resources.GetObject("symbolizationCollectionEditor.Enabled")));
			this.symbolizationCollectionEditor.Font = ((System.Drawing.Font)(resources.GetObject("symbolizationCollectionEditor.Font")));
			this.helpProvider.SetHelpKeyword(this.symbolizationCollectionEditor, resources.GetString("symbolizationCollectionEditor.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.symbolizationCollectionEditor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolizationCollectionEditor.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.symbolizationCollectionEditor, resources.GetString("symbolizationCollectionEditor.HelpString"));
			this.symbolizationCollectionEditor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolizationCollectionEditor.ImeMode")));
			this.symbolizationCollectionEditor.Location = ((System.Drawing.Point)(resources.GetObject("symbolizationCollectionEditor.Location")));
			this.symbolizationCollectionEditor.Name = "symbolizationCollectionEditor";
			this.symbolizationCollectionEditor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolizationCollectionEditor.RightToLeft")));
			this.helpProvider.SetShowHelp(this.symbolizationCollectionEditor, ((bool)(resources.GetObject("symbolizationCollectionEditor.ShowHelp"))));
			this.symbolizationCollectionEditor.Size = ((System.Drawing.Size)(resources.GetObject("symbolizationCollectionEditor.Size")));
			this.symbolizationCollectionEditor.TabIndex = ((int)(resources.GetObject("symbolizationCollectionEditor.TabIndex")));
			this.symbolizationCollectionEditor.Visible = ((bool)(resources.GetObject("symbolizationCollectionEditor.Visible")));
			// 
			// stylePanel
			// 
			this.stylePanel.AccessibleDescription = resources.GetString("stylePanel.AccessibleDescription");
			this.stylePanel.AccessibleName = resources.GetString("stylePanel.AccessibleName");
			this.stylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("stylePanel.Anchor")));
			this.stylePanel.AutoScroll = ((bool)(resources.GetObject("stylePanel.AutoScroll")));
			this.stylePanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("stylePanel.AutoScrollMargin")));
			this.stylePanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("stylePanel.AutoScrollMinSize")));
			this.stylePanel.BackColor = System.Drawing.SystemColors.Control;
			this.stylePanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("stylePanel.BackgroundImage")));
			this.stylePanel.Controls.Add(this.horizontalLine2);
			this.stylePanel.Controls.Add(this.unitComboBox);
			this.stylePanel.Controls.Add(this.unitsLabel);
			this.stylePanel.Controls.Add(this.styleComboBox);
			this.stylePanel.Controls.Add(this.colorComboBox);
			this.stylePanel.Controls.Add(this.lineWeightComboBox);
			this.stylePanel.Controls.Add(this.thicknessLabel);
			this.stylePanel.Controls.Add(this.colorLabel);
			this.stylePanel.Controls.Add(this.styleLabel);
			this.stylePanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("stylePanel.Dock")));
			this.stylePanel.Enabled = ((bool)(resources.GetObject("stylePanel.Enabled")));
			this.stylePanel.Font = ((System.Drawing.Font)(resources.GetObject("stylePanel.Font")));
			this.helpProvider.SetHelpKeyword(this.stylePanel, resources.GetString("stylePanel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.stylePanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("stylePanel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.stylePanel, resources.GetString("stylePanel.HelpString"));
			this.stylePanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("stylePanel.ImeMode")));
			this.stylePanel.Location = ((System.Drawing.Point)(resources.GetObject("stylePanel.Location")));
			this.stylePanel.Name = "stylePanel";
			this.stylePanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("stylePanel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.stylePanel, ((bool)(resources.GetObject("stylePanel.ShowHelp"))));
			this.stylePanel.Size = ((System.Drawing.Size)(resources.GetObject("stylePanel.Size")));
			this.stylePanel.TabIndex = ((int)(resources.GetObject("stylePanel.TabIndex")));
			this.stylePanel.Text = resources.GetString("stylePanel.Text");
			this.stylePanel.Visible = ((bool)(resources.GetObject("stylePanel.Visible")));
			// 
			// horizontalLine2
			// 
			this.horizontalLine2.AccessibleDescription = resources.GetString("horizontalLine2.AccessibleDescription");
			this.horizontalLine2.AccessibleName = resources.GetString("horizontalLine2.AccessibleName");
			this.horizontalLine2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizontalLine2.Anchor")));
			this.horizontalLine2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizontalLine2.BackgroundImage")));
			this.horizontalLine2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizontalLine2.Dock")));
			this.horizontalLine2.Enabled = ((bool)(resources.GetObject("horizontalLine2.Enabled")));
			this.horizontalLine2.Font = ((System.Drawing.Font)(resources.GetObject("horizontalLine2.Font")));
			this.helpProvider.SetHelpKeyword(this.horizontalLine2, resources.GetString("horizontalLine2.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.horizontalLine2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("horizontalLine2.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.horizontalLine2, resources.GetString("horizontalLine2.HelpString"));
			this.horizontalLine2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizontalLine2.ImeMode")));
			this.horizontalLine2.Location = ((System.Drawing.Point)(resources.GetObject("horizontalLine2.Location")));
			this.horizontalLine2.Name = "horizontalLine2";
			this.horizontalLine2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizontalLine2.RightToLeft")));
			this.helpProvider.SetShowHelp(this.horizontalLine2, ((bool)(resources.GetObject("horizontalLine2.ShowHelp"))));
			this.horizontalLine2.Size = ((System.Drawing.Size)(resources.GetObject("horizontalLine2.Size")));
			this.horizontalLine2.TabIndex = ((int)(resources.GetObject("horizontalLine2.TabIndex")));
			this.horizontalLine2.TabStop = false;
			this.horizontalLine2.Text = resources.GetString("horizontalLine2.Text");
			this.horizontalLine2.Visible = ((bool)(resources.GetObject("horizontalLine2.Visible")));
			// 
			// unitComboBox
			// 
			this.unitComboBox.AccessibleDescription = resources.GetString("unitComboBox.AccessibleDescription");
			this.unitComboBox.AccessibleName = resources.GetString("unitComboBox.AccessibleName");
			this.unitComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unitComboBox.Anchor")));
			this.unitComboBox.AutoScroll = ((bool)(resources.GetObject("unitComboBox.AutoScroll")));
			this.unitComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("unitComboBox.AutoScrollMargin")));
			this.unitComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("unitComboBox.AutoScrollMinSize")));
			this.unitComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("unitComboBox.BackgroundImage")));
			this.unitComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unitComboBox.Dock")));
			this.unitComboBox.Enabled = ((bool)(resources.GetObject("unitComboBox.Enabled")));
			this.unitComboBox.Font = ((System.Drawing.Font)(resources.GetObject("unitComboBox.Font")));
			this.helpProvider.SetHelpKeyword(this.unitComboBox, resources.GetString("unitComboBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.unitComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("unitComboBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.unitComboBox, resources.GetString("unitComboBox.HelpString"));
			this.unitComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitComboBox.ImeMode")));
			this.unitComboBox.Location = ((System.Drawing.Point)(resources.GetObject("unitComboBox.Location")));
			this.unitComboBox.Name = "unitComboBox";
			this.unitComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitComboBox.RightToLeft")));
			this.unitComboBox.SelectedItem = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;
			this.helpProvider.SetShowHelp(this.unitComboBox, ((bool)(resources.GetObject("unitComboBox.ShowHelp"))));
			this.unitComboBox.Size = ((System.Drawing.Size)(resources.GetObject("unitComboBox.Size")));
			this.unitComboBox.SizeContext = Autodesk.Gis.ObjectModels.LayerDefinition.SizeContext.DeviceUnits;
			this.unitComboBox.TabIndex = ((int)(resources.GetObject("unitComboBox.TabIndex")));
			this.unitComboBox.Tooltip = "";
			this.unitComboBox.Visible = ((bool)(resources.GetObject("unitComboBox.Visible")));
			this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
			// 
			// unitsLabel
			// 
			this.unitsLabel.AccessibleDescription = resources.GetString("unitsLabel.AccessibleDescription");
			this.unitsLabel.AccessibleName = resources.GetString("unitsLabel.AccessibleName");
			this.unitsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("unitsLabel.Anchor")));
			this.unitsLabel.AutoSize = ((bool)(resources.GetObject("unitsLabel.AutoSize")));
			this.unitsLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("unitsLabel.Dock")));
			this.unitsLabel.Enabled = ((bool)(resources.GetObject("unitsLabel.Enabled")));
			this.unitsLabel.Font = ((System.Drawing.Font)(resources.GetObject("unitsLabel.Font")));
			this.helpProvider.SetHelpKeyword(this.unitsLabel, resources.GetString("unitsLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.unitsLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("unitsLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.unitsLabel, resources.GetString("unitsLabel.HelpString"));
			this.unitsLabel.Image = ((System.Drawing.Image)(resources.GetObject("unitsLabel.Image")));
			this.unitsLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.ImageAlign")));
			this.unitsLabel.ImageIndex = ((int)(resources.GetObject("unitsLabel.ImageIndex")));
			this.unitsLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("unitsLabel.ImeMode")));
			this.unitsLabel.Location = ((System.Drawing.Point)(resources.GetObject("unitsLabel.Location")));
			this.unitsLabel.Name = "unitsLabel";
			this.unitsLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("unitsLabel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.unitsLabel, ((bool)(resources.GetObject("unitsLabel.ShowHelp"))));
			this.unitsLabel.Size = ((System.Drawing.Size)(resources.GetObject("unitsLabel.Size")));
			this.unitsLabel.TabIndex = ((int)(resources.GetObject("unitsLabel.TabIndex")));
			this.unitsLabel.Text = resources.GetString("unitsLabel.Text");
			this.unitsLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("unitsLabel.TextAlign")));
			this.unitsLabel.Visible = ((bool)(resources.GetObject("unitsLabel.Visible")));
			// 
			// styleComboBox
			// 
			this.styleComboBox.AccessibleDescription = resources.GetString("styleComboBox.AccessibleDescription");
			this.styleComboBox.AccessibleName = resources.GetString("styleComboBox.AccessibleName");
			this.styleComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("styleComboBox.Anchor")));
			this.styleComboBox.AutoScroll = ((bool)(resources.GetObject("styleComboBox.AutoScroll")));
			this.styleComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("styleComboBox.AutoScrollMargin")));
			this.styleComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("styleComboBox.AutoScrollMinSize")));
			this.styleComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("styleComboBox.BackgroundImage")));
			this.styleComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("styleComboBox.Dock")));
			this.styleComboBox.Enabled = ((bool)(resources.GetObject("styleComboBox.Enabled")));
			this.styleComboBox.Font = ((System.Drawing.Font)(resources.GetObject("styleComboBox.Font")));
			this.helpProvider.SetHelpKeyword(this.styleComboBox, resources.GetString("styleComboBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.styleComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("styleComboBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.styleComboBox, resources.GetString("styleComboBox.HelpString"));
			this.styleComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("styleComboBox.ImeMode")));
			this.styleComboBox.Location = ((System.Drawing.Point)(resources.GetObject("styleComboBox.Location")));
			this.styleComboBox.Name = "styleComboBox";
			this.styleComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("styleComboBox.RightToLeft")));
			this.helpProvider.SetShowHelp(this.styleComboBox, ((bool)(resources.GetObject("styleComboBox.ShowHelp"))));
			this.styleComboBox.Size = ((System.Drawing.Size)(resources.GetObject("styleComboBox.Size")));
			this.styleComboBox.Style = "";
			this.styleComboBox.TabIndex = ((int)(resources.GetObject("styleComboBox.TabIndex")));
			this.styleComboBox.Visible = ((bool)(resources.GetObject("styleComboBox.Visible")));
			this.styleComboBox.SelectedIndexChanged += new System.EventHandler(this.styleComboBox_SelectedIndexChanged);
			// 
			// colorComboBox
			// 
			this.colorComboBox.AccessibleDescription = resources.GetString("colorComboBox.AccessibleDescription");
			this.colorComboBox.AccessibleName = resources.GetString("colorComboBox.AccessibleName");
			this.colorComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("colorComboBox.Anchor")));
			this.colorComboBox.AutoScroll = ((bool)(resources.GetObject("colorComboBox.AutoScroll")));
			this.colorComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("colorComboBox.AutoScrollMargin")));
			this.colorComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("colorComboBox.AutoScrollMinSize")));
			this.colorComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("colorComboBox.BackgroundImage")));
			this.colorComboBox.Color = System.Drawing.Color.Empty;
			this.colorComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("colorComboBox.Dock")));
			this.colorComboBox.Enabled = ((bool)(resources.GetObject("colorComboBox.Enabled")));
			this.colorComboBox.Font = ((System.Drawing.Font)(resources.GetObject("colorComboBox.Font")));
			this.helpProvider.SetHelpKeyword(this.colorComboBox, resources.GetString("colorComboBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.colorComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("colorComboBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.colorComboBox, resources.GetString("colorComboBox.HelpString"));
			this.colorComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("colorComboBox.ImeMode")));
			this.colorComboBox.Location = ((System.Drawing.Point)(resources.GetObject("colorComboBox.Location")));
			this.colorComboBox.Name = "colorComboBox";
			this.colorComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("colorComboBox.RightToLeft")));
			this.colorComboBox.ShowDefault = false;
			this.helpProvider.SetShowHelp(this.colorComboBox, ((bool)(resources.GetObject("colorComboBox.ShowHelp"))));
			this.colorComboBox.ShowTransparent = false;
			this.colorComboBox.Size = ((System.Drawing.Size)(resources.GetObject("colorComboBox.Size")));
			this.colorComboBox.TabIndex = ((int)(resources.GetObject("colorComboBox.TabIndex")));
			this.colorComboBox.Tooltip = "";
			this.colorComboBox.Visible = ((bool)(resources.GetObject("colorComboBox.Visible")));
			this.colorComboBox.SelectedIndexChanged += new System.EventHandler(this.colorComboBox_SelectedIndexChanged);
			// 
			// lineWeightComboBox
			// 
			this.lineWeightComboBox.AccessibleDescription = resources.GetString("lineWeightComboBox.AccessibleDescription");
			this.lineWeightComboBox.AccessibleName = resources.GetString("lineWeightComboBox.AccessibleName");
			this.lineWeightComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lineWeightComboBox.Anchor")));
			this.lineWeightComboBox.AutoScroll = ((bool)(resources.GetObject("lineWeightComboBox.AutoScroll")));
			this.lineWeightComboBox.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("lineWeightComboBox.AutoScrollMargin")));
			this.lineWeightComboBox.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("lineWeightComboBox.AutoScrollMinSize")));
			this.lineWeightComboBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lineWeightComboBox.BackgroundImage")));
			this.lineWeightComboBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lineWeightComboBox.Dock")));
			this.lineWeightComboBox.Enabled = ((bool)(resources.GetObject("lineWeightComboBox.Enabled")));
			this.lineWeightComboBox.Font = ((System.Drawing.Font)(resources.GetObject("lineWeightComboBox.Font")));
			this.helpProvider.SetHelpKeyword(this.lineWeightComboBox, resources.GetString("lineWeightComboBox.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lineWeightComboBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lineWeightComboBox.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lineWeightComboBox, resources.GetString("lineWeightComboBox.HelpString"));
			this.lineWeightComboBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lineWeightComboBox.ImeMode")));
			this.lineWeightComboBox.LineWeight = 0d;
			this.lineWeightComboBox.Location = ((System.Drawing.Point)(resources.GetObject("lineWeightComboBox.Location")));
			this.lineWeightComboBox.Name = "lineWeightComboBox";
			this.lineWeightComboBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lineWeightComboBox.RightToLeft")));
			this.helpProvider.SetShowHelp(this.lineWeightComboBox, ((bool)(resources.GetObject("lineWeightComboBox.ShowHelp"))));
			this.lineWeightComboBox.Size = ((System.Drawing.Size)(resources.GetObject("lineWeightComboBox.Size")));
			this.lineWeightComboBox.TabIndex = ((int)(resources.GetObject("lineWeightComboBox.TabIndex")));
			this.lineWeightComboBox.Tooltip = "";
			this.lineWeightComboBox.Unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Points;
			this.lineWeightComboBox.Visible = ((bool)(resources.GetObject("lineWeightComboBox.Visible")));
			this.lineWeightComboBox.SelectedIndexChanged += new System.EventHandler(this.lineWeightComboBox_SelectedIndexChanged);
			// 
			// thicknessLabel
			// 
			this.thicknessLabel.AccessibleDescription = resources.GetString("thicknessLabel.AccessibleDescription");
			this.thicknessLabel.AccessibleName = resources.GetString("thicknessLabel.AccessibleName");
			this.thicknessLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("thicknessLabel.Anchor")));
			this.thicknessLabel.AutoSize = ((bool)(resources.GetObject("thicknessLabel.AutoSize")));
			this.thicknessLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("thicknessLabel.Dock")));
			this.thicknessLabel.Enabled = ((bool)(resources.GetObject("thicknessLabel.Enabled")));
			this.thicknessLabel.Font = ((System.Drawing.Font)(resources.GetObject("thicknessLabel.Font")));
			this.helpProvider.SetHelpKeyword(this.thicknessLabel, resources.GetString("thicknessLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.thicknessLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("thicknessLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.thicknessLabel, resources.GetString("thicknessLabel.HelpString"));
			this.thicknessLabel.Image = ((System.Drawing.Image)(resources.GetObject("thicknessLabel.Image")));
			this.thicknessLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("thicknessLabel.ImageAlign")));
			this.thicknessLabel.ImageIndex = ((int)(resources.GetObject("thicknessLabel.ImageIndex")));
			this.thicknessLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("thicknessLabel.ImeMode")));
			this.thicknessLabel.Location = ((System.Drawing.Point)(resources.GetObject("thicknessLabel.Location")));
			this.thicknessLabel.Name = "thicknessLabel";
			this.thicknessLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("thicknessLabel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.thicknessLabel, ((bool)(resources.GetObject("thicknessLabel.ShowHelp"))));
			this.thicknessLabel.Size = ((System.Drawing.Size)(resources.GetObject("thicknessLabel.Size")));
			this.thicknessLabel.TabIndex = ((int)(resources.GetObject("thicknessLabel.TabIndex")));
			this.thicknessLabel.Text = resources.GetString("thicknessLabel.Text");
			this.thicknessLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("thicknessLabel.TextAlign")));
			this.thicknessLabel.Visible = ((bool)(resources.GetObject("thicknessLabel.Visible")));
			// 
			// colorLabel
			// 
			this.colorLabel.AccessibleDescription = resources.GetString("colorLabel.AccessibleDescription");
			this.colorLabel.AccessibleName = resources.GetString("colorLabel.AccessibleName");
			this.colorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("colorLabel.Anchor")));
			this.colorLabel.AutoSize = ((bool)(resources.GetObject("colorLabel.AutoSize")));
			this.colorLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("colorLabel.Dock")));
			this.colorLabel.Enabled = ((bool)(resources.GetObject("colorLabel.Enabled")));
			this.colorLabel.Font = ((System.Drawing.Font)(resources.GetObject("colorLabel.Font")));
			this.helpProvider.SetHelpKeyword(this.colorLabel, resources.GetString("colorLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.colorLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("colorLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.colorLabel, resources.GetString("colorLabel.HelpString"));
			this.colorLabel.Image = ((System.Drawing.Image)(resources.GetObject("colorLabel.Image")));
			this.colorLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("colorLabel.ImageAlign")));
			this.colorLabel.ImageIndex = ((int)(resources.GetObject("colorLabel.ImageIndex")));
			this.colorLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("colorLabel.ImeMode")));
			this.colorLabel.Location = ((System.Drawing.Point)(resources.GetObject("colorLabel.Location")));
			this.colorLabel.Name = "colorLabel";
			this.colorLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("colorLabel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.colorLabel, ((bool)(resources.GetObject("colorLabel.ShowHelp"))));
			this.colorLabel.Size = ((System.Drawing.Size)(resources.GetObject("colorLabel.Size")));
			this.colorLabel.TabIndex = ((int)(resources.GetObject("colorLabel.TabIndex")));
			this.colorLabel.Text = resources.GetString("colorLabel.Text");
			this.colorLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("colorLabel.TextAlign")));
			this.colorLabel.Visible = ((bool)(resources.GetObject("colorLabel.Visible")));
			// 
			// styleLabel
			// 
			this.styleLabel.AccessibleDescription = resources.GetString("styleLabel.AccessibleDescription");
			this.styleLabel.AccessibleName = resources.GetString("styleLabel.AccessibleName");
			this.styleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("styleLabel.Anchor")));
			this.styleLabel.AutoSize = ((bool)(resources.GetObject("styleLabel.AutoSize")));
			this.styleLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("styleLabel.Dock")));
			this.styleLabel.Enabled = ((bool)(resources.GetObject("styleLabel.Enabled")));
			this.styleLabel.Font = ((System.Drawing.Font)(resources.GetObject("styleLabel.Font")));
			this.helpProvider.SetHelpKeyword(this.styleLabel, resources.GetString("styleLabel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.styleLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("styleLabel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.styleLabel, resources.GetString("styleLabel.HelpString"));
			this.styleLabel.Image = ((System.Drawing.Image)(resources.GetObject("styleLabel.Image")));
			this.styleLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("styleLabel.ImageAlign")));
			this.styleLabel.ImageIndex = ((int)(resources.GetObject("styleLabel.ImageIndex")));
			this.styleLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("styleLabel.ImeMode")));
			this.styleLabel.Location = ((System.Drawing.Point)(resources.GetObject("styleLabel.Location")));
			this.styleLabel.Name = "styleLabel";
			this.styleLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("styleLabel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.styleLabel, ((bool)(resources.GetObject("styleLabel.ShowHelp"))));
			this.styleLabel.Size = ((System.Drawing.Size)(resources.GetObject("styleLabel.Size")));
			this.styleLabel.TabIndex = ((int)(resources.GetObject("styleLabel.TabIndex")));
			this.styleLabel.Text = resources.GetString("styleLabel.Text");
			this.styleLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("styleLabel.TextAlign")));
			this.styleLabel.Visible = ((bool)(resources.GetObject("styleLabel.Visible")));
			// 
			// previewPanel
			// 
			this.previewPanel.AccessibleDescription = resources.GetString("previewPanel.AccessibleDescription");
			this.previewPanel.AccessibleName = resources.GetString("previewPanel.AccessibleName");
			this.previewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("previewPanel.Anchor")));
			this.previewPanel.AutoScroll = ((bool)(resources.GetObject("previewPanel.AutoScroll")));
			this.previewPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMargin")));
			this.previewPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewPanel.AutoScrollMinSize")));
			this.previewPanel.BackColor = System.Drawing.SystemColors.Control;
			this.previewPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewPanel.BackgroundImage")));
			this.previewPanel.Controls.Add(this.previewCaptionBar);
			this.previewPanel.Controls.Add(this.symbolizationPreview);
			this.previewPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("previewPanel.Dock")));
			this.previewPanel.Enabled = ((bool)(resources.GetObject("previewPanel.Enabled")));
			this.previewPanel.Font = ((System.Drawing.Font)(resources.GetObject("previewPanel.Font")));
			this.helpProvider.SetHelpKeyword(this.previewPanel, resources.GetString("previewPanel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.previewPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("previewPanel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.previewPanel, resources.GetString("previewPanel.HelpString"));
			this.previewPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("previewPanel.ImeMode")));
			this.previewPanel.Location = ((System.Drawing.Point)(resources.GetObject("previewPanel.Location")));
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("previewPanel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.previewPanel, ((bool)(resources.GetObject("previewPanel.ShowHelp"))));
			this.previewPanel.Size = ((System.Drawing.Size)(resources.GetObject("previewPanel.Size")));
			this.previewPanel.TabIndex = ((int)(resources.GetObject("previewPanel.TabIndex")));
			this.previewPanel.TabStop = true;
			this.previewPanel.Text = resources.GetString("previewPanel.Text");
			this.previewPanel.Visible = ((bool)(resources.GetObject("previewPanel.Visible")));
			// 
			// symbolizationPreview
			// 
			this.symbolizationPreview.AccessibleDescription = resources.GetString("symbolizationPreview.AccessibleDescription");
			this.symbolizationPreview.AccessibleName = resources.GetString("symbolizationPreview.AccessibleName");
			this.symbolizationPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("symbolizationPreview.Anchor")));
			this.symbolizationPreview.AutoSize = ((bool)(resources.GetObject("symbolizationPreview.AutoSize")));
			this.symbolizationPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.symbolizationPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("symbolizationPreview.Dock")));
			this.symbolizationPreview.Enabled = ((bool)(resources.GetObject("symbolizationPreview.Enabled")));
			this.symbolizationPreview.Font = ((System.Drawing.Font)(resources.GetObject("symbolizationPreview.Font")));
			this.helpProvider.SetHelpKeyword(this.symbolizationPreview, resources.GetString("symbolizationPreview.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.symbolizationPreview, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("symbolizationPreview.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.symbolizationPreview, resources.GetString("symbolizationPreview.HelpString"));
			this.symbolizationPreview.Image = ((System.Drawing.Image)(resources.GetObject("symbolizationPreview.Image")));
			this.symbolizationPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolizationPreview.ImageAlign")));
			this.symbolizationPreview.ImageIndex = ((int)(resources.GetObject("symbolizationPreview.ImageIndex")));
			this.symbolizationPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("symbolizationPreview.ImeMode")));
			this.symbolizationPreview.Location = ((System.Drawing.Point)(resources.GetObject("symbolizationPreview.Location")));
			this.symbolizationPreview.Name = "symbolizationPreview";
			this.symbolizationPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("symbolizationPreview.RightToLeft")));
			this.helpProvider.SetShowHelp(this.symbolizationPreview, ((bool)(resources.GetObject("symbolizationPreview.ShowHelp"))));
			this.symbolizationPreview.Size = ((System.Drawing.Size)(resources.GetObject("symbolizationPreview.Size")));
			this.symbolizationPreview.TabIndex = ((int)(resources.GetObject("symbolizationPreview.TabIndex")));
			this.symbolizationPreview.Text = resources.GetString("symbolizationPreview.Text");
			this.symbolizationPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("symbolizationPreview.TextAlign")));
			this.symbolizationPreview.Visible = ((bool)(resources.GetObject("symbolizationPreview.Visible")));
			// 
			// previewCaptionBar
			// 
			this.previewCaptionBar.AccessibleDescription = resources.GetString("previewCaptionBar.AccessibleDescription");
			this.previewCaptionBar.AccessibleName = resources.GetString("previewCaptionBar.AccessibleName");
			this.previewCaptionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("previewCaptionBar.Anchor")));
			this.previewCaptionBar.AutoScroll = ((bool)(resources.GetObject("previewCaptionBar.AutoScroll")));
			this.previewCaptionBar.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMargin")));
			this.previewCaptionBar.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.AutoScrollMinSize")));
			this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.previewCaptionBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("previewCaptionBar.BackgroundImage")));
			this.previewCaptionBar.CaptionText = resources.GetString("previewCaptionBar.CaptionText");
			this.previewCaptionBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("previewCaptionBar.Dock")));
			this.previewCaptionBar.Enabled = ((bool)(resources.GetObject("previewCaptionBar.Enabled")));
			this.previewCaptionBar.Font = ((System.Drawing.Font)(resources.GetObject("previewCaptionBar.Font")));
			this.previewCaptionBar.HelpKeyword = null;
			this.helpProvider.SetHelpKeyword(this.previewCaptionBar, resources.GetString("previewCaptionBar.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.previewCaptionBar, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("previewCaptionBar.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.previewCaptionBar, resources.GetString("previewCaptionBar.HelpString"));
			this.previewCaptionBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("previewCaptionBar.ImeMode")));
			this.previewCaptionBar.Location = ((System.Drawing.Point)(resources.GetObject("previewCaptionBar.Location")));
			this.previewCaptionBar.Name = "previewCaptionBar";
			this.previewCaptionBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("previewCaptionBar.RightToLeft")));
			this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
			this.previewCaptionBar.Size = ((System.Drawing.Size)(resources.GetObject("previewCaptionBar.Size")));
			this.previewCaptionBar.TabIndex = ((int)(resources.GetObject("previewCaptionBar.TabIndex")));
			this.previewCaptionBar.TabStop = false;
			this.previewCaptionBar.Visible = ((bool)(resources.GetObject("previewCaptionBar.Visible")));
			// 
			// lastPanel
			// 
			this.lastPanel.AccessibleDescription = resources.GetString("lastPanel.AccessibleDescription");
			this.lastPanel.AccessibleName = resources.GetString("lastPanel.AccessibleName");
			this.lastPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lastPanel.Anchor")));
			this.lastPanel.AutoScroll = ((bool)(resources.GetObject("lastPanel.AutoScroll")));
			this.lastPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMargin")));
			this.lastPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("lastPanel.AutoScrollMinSize")));
			this.lastPanel.BackColor = System.Drawing.SystemColors.Control;
			this.lastPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lastPanel.BackgroundImage")));
			this.lastPanel.Controls.Add(this.cancelButton);
			this.lastPanel.Controls.Add(this.buttonReset);
			this.lastPanel.Controls.Add(this.okButton);
			this.lastPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lastPanel.Dock")));
			this.lastPanel.Enabled = ((bool)(resources.GetObject("lastPanel.Enabled")));
			this.lastPanel.Font = ((System.Drawing.Font)(resources.GetObject("lastPanel.Font")));
			this.helpProvider.SetHelpKeyword(this.lastPanel, resources.GetString("lastPanel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.lastPanel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lastPanel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.lastPanel, resources.GetString("lastPanel.HelpString"));
			this.lastPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lastPanel.ImeMode")));
			this.lastPanel.Location = ((System.Drawing.Point)(resources.GetObject("lastPanel.Location")));
			this.lastPanel.Name = "lastPanel";
			this.lastPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lastPanel.RightToLeft")));
			this.helpProvider.SetShowHelp(this.lastPanel, ((bool)(resources.GetObject("lastPanel.ShowHelp"))));
			this.lastPanel.Size = ((System.Drawing.Size)(resources.GetObject("lastPanel.Size")));
			this.lastPanel.TabIndex = ((int)(resources.GetObject("lastPanel.TabIndex")));
			this.lastPanel.Text = resources.GetString("lastPanel.Text");
			this.lastPanel.Visible = ((bool)(resources.GetObject("lastPanel.Visible")));
			// 
			// cancelButton
			// 
			this.cancelButton.AccessibleDescription = resources.GetString("cancelButton.AccessibleDescription");
			this.cancelButton.AccessibleName = resources.GetString("cancelButton.AccessibleName");
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cancelButton.Anchor")));
			this.cancelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cancelButton.BackgroundImage")));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cancelButton.Dock")));
			this.cancelButton.Enabled = ((bool)(resources.GetObject("cancelButton.Enabled")));
			this.cancelButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cancelButton.FlatStyle")));
			this.cancelButton.Font = ((System.Drawing.Font)(resources.GetObject("cancelButton.Font")));
			this.helpProvider.SetHelpKeyword(this.cancelButton, resources.GetString("cancelButton.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.cancelButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("cancelButton.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.cancelButton, resources.GetString("cancelButton.HelpString"));
			this.cancelButton.Image = ((System.Drawing.Image)(resources.GetObject("cancelButton.Image")));
			this.cancelButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.ImageAlign")));
			this.cancelButton.ImageIndex = ((int)(resources.GetObject("cancelButton.ImageIndex")));
			this.cancelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cancelButton.ImeMode")));
			this.cancelButton.Location = ((System.Drawing.Point)(resources.GetObject("cancelButton.Location")));
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cancelButton.RightToLeft")));
			this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
			this.cancelButton.Size = ((System.Drawing.Size)(resources.GetObject("cancelButton.Size")));
			this.cancelButton.TabIndex = ((int)(resources.GetObject("cancelButton.TabIndex")));
			this.cancelButton.Text = resources.GetString("cancelButton.Text");
			this.cancelButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cancelButton.TextAlign")));
			this.cancelButton.Visible = ((bool)(resources.GetObject("cancelButton.Visible")));
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// buttonReset
			// 
			this.buttonReset.AccessibleDescription = resources.GetString("buttonReset.AccessibleDescription");
			this.buttonReset.AccessibleName = resources.GetString("buttonReset.AccessibleName");
			this.buttonReset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonReset.Anchor")));
			this.buttonReset.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonReset.BackgroundImage")));
			this.buttonReset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonReset.Dock")));
			this.buttonReset.Enabled = ((bool)(resources.GetObject("buttonReset.Enabled")));
			this.buttonReset.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonReset.FlatStyle")));
			this.buttonReset.Font = ((System.Drawing.Font)(resources.GetObject("buttonReset.Font")));
			this.helpProvider.SetHelpKeyword(this.buttonReset, resources.GetString("buttonReset.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonReset, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonReset.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonReset, resources.GetString("buttonReset.HelpString"));
			this.buttonReset.Image = ((System.Drawing.Image)(resources.GetObject("buttonReset.Image")));
			this.buttonReset.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonReset.ImageAlign")));
			this.buttonReset.ImageIndex = ((int)(resources.GetObject("buttonReset.ImageIndex")));
			this.buttonReset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonReset.ImeMode")));
			this.buttonReset.Location = ((System.Drawing.Point)(resources.GetObject("buttonReset.Location")));
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonReset.RightToLeft")));
			this.helpProvider.SetShowHelp(this.buttonReset, ((bool)(resources.GetObject("buttonReset.ShowHelp"))));
			this.buttonReset.Size = ((System.Drawing.Size)(resources.GetObject("buttonReset.Size")));
			this.buttonReset.TabIndex = ((int)(resources.GetObject("buttonReset.TabIndex")));
			this.buttonReset.Text = resources.GetString("buttonReset.Text");
			this.buttonReset.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonReset.TextAlign")));
			this.buttonReset.Visible = ((bool)(resources.GetObject("buttonReset.Visible")));
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// okButton
			// 
			this.okButton.AccessibleDescription = resources.GetString("okButton.AccessibleDescription");
			this.okButton.AccessibleName = resources.GetString("okButton.AccessibleName");
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("okButton.Anchor")));
			this.okButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("okButton.BackgroundImage")));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("okButton.Dock")));
			this.okButton.Enabled = ((bool)(resources.GetObject("okButton.Enabled")));
			this.okButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("okButton.FlatStyle")));
			this.okButton.Font = ((System.Drawing.Font)(resources.GetObject("okButton.Font")));
			this.helpProvider.SetHelpKeyword(this.okButton, resources.GetString("okButton.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.okButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("okButton.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.okButton, resources.GetString("okButton.HelpString"));
			this.okButton.Image = ((System.Drawing.Image)(resources.GetObject("okButton.Image")));
			this.okButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.ImageAlign")));
			this.okButton.ImageIndex = ((int)(resources.GetObject("okButton.ImageIndex")));
			this.okButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("okButton.ImeMode")));
			this.okButton.Location = ((System.Drawing.Point)(resources.GetObject("okButton.Location")));
			this.okButton.Name = "okButton";
			this.okButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("okButton.RightToLeft")));
			this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
			this.okButton.Size = ((System.Drawing.Size)(resources.GetObject("okButton.Size")));
			this.okButton.TabIndex = ((int)(resources.GetObject("okButton.TabIndex")));
			this.okButton.Text = resources.GetString("okButton.Text");
			this.okButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("okButton.TextAlign")));
			this.okButton.Visible = ((bool)(resources.GetObject("okButton.Visible")));
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// LineEditor
			// 
			this.AcceptButton = this.okButton;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.cancelButton;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.lastPanel);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.stylePanel);
			this.Controls.Add(this.symbolizationCollectionEditor);
			this.Controls.Add(this.panelTop);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.SystemColors.InfoText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LineEditor_HelpRequested);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "LineEditor";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
            
			this.panelTop.ResumeLayout(false);
			this.stylePanel.ResumeLayout(false);
			this.previewPanel.ResumeLayout(false);
			this.lastPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		void LineEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 on the form opens the same help topic as the caption bar's help button.
			captionBar_HelpButtonClick(sender, hlpevent);
		}


		protected override void Dispose(bool disposing)
		{
			if( disposing && newRule != null )
			{
				// Detaches from the clone's list so the list no longer holds a reference back to
				// this form.
				newRule.LineSymbolization2Ds.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.SymbolizationCollectionChanged);
			}

			base.Dispose (disposing);
		}

		private void UpdateCompositeUI()
		{

			this.symbolizationCollectionEditor.Visible = compositeShowing;

			if (compositeShowing)
			{
				// Non-client height (title bar and borders). For example, Height 400 with
				// ClientSize.Height 370 gives 30; with panels of 40, 120, 80 and 40 in simple
				// mode, the new Height is 30+280 = 310.
				int offset = this.Height - this.ClientSize.Height;
				this.Height = offset +
					this.panelTop.Height +
					this.symbolizationCollectionEditor.Height +
					this.stylePanel.Height +
					this.previewPanel.Height +
					this.lastPanel.Height;
				this.linkLabelComposite.Text = LocalizedStringsS.GetString("LineEditor.ToSingleText");
			}
			else
			{
				int offset = this.Height - this.ClientSize.Height;  //the container borders space
				this.Height = offset +
					this.panelTop.Height +
					this.stylePanel.Height +
					this.previewPanel.Height +
					this.lastPanel.Height;
				this.linkLabelComposite.Text = LocalizedStringsS.GetString("LineEditor.ToCompositeText");
			}
		}

		private void linkLabelComposite_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (compositeShowing)
			{
				//if we have more than 1 symbolization, ask the user
				//if the rule contained more than 1 symbolization
				if (newRule.LineSymbolization2Ds.Count > 1)
				{

					Forms.FormsUtilities.AssertDialogOwner(this);

					DialogResult result = MessageBox.Show(
						this,
						LocalizedStringsS.GetString("LineEditor.CompositeClickText"),
						LocalizedStringsS.GetString("LineEditor.CompositeButtonTip"),
						MessageBoxButtons.YesNo);

					if (result == DialogResult.Yes)
					{
						//remove all, except the first
						while (newRule.LineSymbolization2Ds.Count > 1)
						{
							// Removing index 0 each time keeps the last stroke: [A,B,C] becomes
							// [C].
							newRule.LineSymbolization2Ds.RemoveAt(0);
						}

						hasChanged = true;
						EnableButtons();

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

		private void captionBarApply_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking moves the rule's strokes into newSymbolizations and empties the rule;
			// checking adds those same stroke objects back. Composite mode is then recomputed from
			// the resulting count, so an unchecked rule always shows in simple mode.
			if (!ignoreChanges)
			{
				//so we may unregister while the form is loaded
				if (captionBarApply.Checked)
				{
					//add all symbolizations to the rule
					foreach (Stroke s in newSymbolizations)
					{
						newRule.LineSymbolization2Ds.Add(s);
					}
				}
				else
				{
					//clear all symbolizations from the rule
					newSymbolizations = new ArrayList(newRule.LineSymbolization2Ds);
					newRule.LineSymbolization2Ds.Clear();
				}
				linkLabelComposite.Enabled = captionBarApply.Checked;
				symbolizationCollectionEditor.Enabled = captionBarApply.Checked;
				stylePanel.Enabled = captionBarApply.Checked;

				//"5.4","Re-implemented the Composite/Simple logic"
				compositeShowing = (newRule.LineSymbolization2Ds.Count > 1);
				UpdateCompositeUI();
			}
		}

		private void buttonReset_Click(object sender, System.EventArgs e)
		{
			// When checked, the rule is replaced with one default stroke. When unchecked, checking
			// the caption runs captionBarApply_CheckedChanged, which restores the saved strokes
			// rather than adding a default.
			if (captionBarApply.Checked)
			{
				Stroke stroke = DefaultSymbolizations.DefaultStroke() as Stroke;
				newRule.LineSymbolization2Ds.Clear();
				newRule.LineSymbolization2Ds.Add(stroke);

				newSymbolizations.Clear();
				newSymbolizations.Add(stroke);
			}
			else
			{
				captionBarApply.Checked = true;
			}

			hasChanged = true;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			if( hasChanged )
			{
				// Passing oldRule makes the command edit the caller's rule; the command clones
				// newRule's strokes in its constructor, so later edits to the clone are not
				// applied. When hasChanged is false, nothing is recorded.
				commandHandler.AddCommand( new ApplyLineSymbolizationsCommand(oldRule, newRule.LineSymbolization2Ds) );
			}
			
			Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void colorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ignoreChanges)
			{
				// The colour is stored on the stroke as the string form produced by Conversion.
				string color = Conversion.ColorToString(colorComboBox.Color);
				currentSymbolization.Color = color;
				hasChanged = true;

				EnableButtons();
			}
		}

		private void unitComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			LengthUnit lengthUnit = (LengthUnit)unitComboBox.SelectedItem;

			// The unit is compared before the flag is checked. When the Symbolization setter
			// assigns a stroke's own unit, this condition is false anyway.
			if (lengthUnit != currentSymbolization.Unit
				&& !ignoreChanges)
			{
				double size;
				if( Double.TryParse(currentSymbolization.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out size) )
				{
					// The thickness is converted through meters, so the same physical width is
					// kept while the number changes to match the new unit.
					size = Autodesk.Gis.Utility.LengthConversion.UnitToMeters(currentSymbolization.Unit, size);
					size = Autodesk.Gis.Utility.LengthConversion.MetersToUnit(lengthUnit, size);
					currentSymbolization.Thickness = size.ToString(NumberFormatInfo.InvariantInfo);
					lineWeightComboBox.Unit = lengthUnit;
					lineWeightComboBox.LineWeight = size;
				}
				// The unit changes even when the thickness fails to parse, in which case the
				// number is left as it was.
				currentSymbolization.Unit = lengthUnit;

				hasChanged = true;
			}
		}

		private void lineWeightComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ignoreChanges)
			{
				//update the symbolization with the new thickness
				string newThickness = lineWeightComboBox.LineWeight.ToString(NumberFormatInfo.InvariantInfo);
				currentSymbolization.Thickness = newThickness;
				hasChanged = true;

				EnableButtons();
			}
		}

		private void styleComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!ignoreChanges)
			{
				//update the symbolization with the new style
				currentSymbolization.LineStyle = styleComboBox.Style;

				hasChanged = true;

				EnableButtons();
			}
		}
	}
}
