/*
 * Modal dialog for editing the text label of one style rule without touching that rule until OK.
 * The Rule setter takes a clone of the rule's label, or a default label, into newLabel; the
 * embedded TextSymbolEditor edits it, and a separate previewRule carries it to the preview
 * control. Any ModelChanged event, reset or toggle of the caption bar check box sets hasChanged.
 * OK then pushes an ApplyLabelCommand through the CommandHandler, which holds its own clones of
 * the old and new labels for Execute and Undo. Layer and FeatureTypeStyle should be set before
 * Rule, because building a default label reads both.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using VerticalAlignment = Autodesk.Gis.ObjectModels.SymbolDefinition.VerticalAlignment;
using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.Forms;


namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    public class LabelEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.HelpProvider helpProvider;

        private System.Windows.Forms.Panel panelEdit;
		private TextSymbolEditor textSymbolEditor;
        private System.Windows.Forms.Panel panelPreview;
        private SymbolizationPreview labelPreview;
        private StudioCaptionBar previewCaptionBar;
        private StudioCaptionBar styleCaptionBar;
        private System.Windows.Forms.Panel panelLast;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel panelCaption;
		private VectorLayerDefinition layer;
		private FeatureTypeStyle featureTypeStyle;

		/// <summary>
		/// Starts as an empty AreaRule so the first Rule assignment can read rule.Label without a
		/// null check.
		/// </summary>
		private Rule rule;
        /// <summary>
        /// Holds only the label being edited so the preview can render it apart from the real rule.
        /// </summary>
        private AreaRule previewRule = new AreaRule();

		private TextSymbol newLabel;
		/// <summary>
		/// Keeps the edited label while the caption bar check box is cleared, so checking it again
		/// restores a copy.
		/// </summary>
		private TextSymbol backupLabel;
		/// <summary>
		/// Gates the OK button: no command is added unless an edit, reset or toggle happened.
		/// </summary>
		private bool hasChanged;
		private CommandHandler commandHandler;

        public LabelEditor( CommandHandler commandHandler)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            AcceptButton = okButton;
            CancelButton = cancelButton;

            helpProvider.HelpNamespace = MisaLorStudio.HelpNamespace;

			this.commandHandler = commandHandler;
			rule = new AreaRule();
        }

        /// <summary>
        /// Also passed to the child editor; the Rule setter uses it to build default label text.
        /// </summary>
        public VectorLayerDefinition Layer 
        {
			set
			{ 
				layer = value;
				textSymbolEditor.Layer = layer;
			}
        }

		public FeatureTypeStyle FeatureTypeStyle 
		{
			set 
			{
				featureTypeStyle = value;
				textSymbolEditor.FeatureTypeStyle = value;
			}
		}

		public Rule Rule 
		{
			set
			{	
                //Disable the model change event on the label if we're still listening
                //and then switch out the rule with the new value.
                if (rule.Label != null)
                    rule.Label.ModelChanged -= new System.EventHandler(OnSymbolChanged);
                rule = value;
                hasChanged = false; //Don't set the hasChanged flag because we're just loading up an existing label

				// A rule with no label gets a default text symbol; area styles also get a Halfline
				// vertical alignment, written in quotes.
				if (rule.Label == null)
				{
					newLabel = DefaultSymbolizations.DefaultTextSymbol ();
					newLabel.Text = DefaultSymbolizations.DefaultLabelText(layer);
					if (featureTypeStyle is AreaTypeStyle)
					{
						newLabel.VerticalAlignment = "'" + VerticalAlignment.Halfline + "'";
					}
						
				}
				else
				{
					// Edits go to a clone, so the real rule is changed only through
					// ApplyLabelCommand.
					newLabel = rule.Label.Clone () as TextSymbol;
				}

				newLabel.ModelChanged += new System.EventHandler(OnSymbolChanged);
                styleCaptionBar.Checked = true;
                previewRule.Label = newLabel;
                labelPreview.Object = previewRule;
                textSymbolEditor.Symbol = newLabel;
			}
        }
    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabelEditor));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.styleCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.panelEdit = new System.Windows.Forms.Panel();
            this.textSymbolEditor = new Autodesk.MisaLor.Studio.UI.StyleEditor.TextSymbolEditor();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.labelPreview = new SymbolizationPreview();
            this.previewCaptionBar = new Autodesk.MisaLor.Studio.UI.StudioCaptionBar();
            this.panelLast = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.resetButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.panelCaption = new System.Windows.Forms.Panel();
            this.panelEdit.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.panelLast.SuspendLayout();
            this.panelCaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.CheckBoxVisible = true;
            this.styleCaptionBar.Checked = true;
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_StyleEditor_LabelEditor.htm";
            this.styleCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.helpProvider.SetShowHelp(this.styleCaptionBar, ((bool)(resources.GetObject("styleCaptionBar.ShowHelp"))));
            this.styleCaptionBar.TabStop = false;
            this.styleCaptionBar.CheckedChanged += new System.EventHandler(this.styleCaptionBar_CheckedChanged);
            // 
            // panelEdit
            // 
            resources.ApplyResources(this.panelEdit, "panelEdit");
            this.panelEdit.Controls.Add(this.textSymbolEditor);
            this.panelEdit.Name = "panelEdit";
            this.helpProvider.SetShowHelp(this.panelEdit, ((bool)(resources.GetObject("panelEdit.ShowHelp"))));
            // 
            // textSymbolEditor
            // 
            resources.ApplyResources(this.textSymbolEditor, "textSymbolEditor");
            this.textSymbolEditor.Name = "textSymbolEditor";
            this.helpProvider.SetShowHelp(this.textSymbolEditor, ((bool)(resources.GetObject("textSymbolEditor.ShowHelp"))));
            // 
            // panelPreview
            // 
            resources.ApplyResources(this.panelPreview, "panelPreview");
            this.panelPreview.Controls.Add(this.labelPreview);
            this.panelPreview.Controls.Add(this.previewCaptionBar);
            this.panelPreview.Name = "panelPreview";
            this.helpProvider.SetShowHelp(this.panelPreview, ((bool)(resources.GetObject("panelPreview.ShowHelp"))));
            this.panelPreview.TabStop = true;
            // 
            // labelPreview
            // 
            this.labelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelPreview, "labelPreview");
            this.labelPreview.Name = "labelPreview";
            this.helpProvider.SetShowHelp(this.labelPreview, ((bool)(resources.GetObject("labelPreview.ShowHelp"))));
            this.labelPreview.ShowSymbolsFor = Autodesk.Gis.StylePreview.ShowSymbolsFor.LabelsOnly;
            // 
            // previewCaptionBar
            // 
            resources.ApplyResources(this.previewCaptionBar, "previewCaptionBar");
            this.previewCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.previewCaptionBar.HelpNamespace = "C:\\Program Files\\Microsoft Visual Studio 8\\Common7\\IDE\\Help\\StudioUsersGuide.chm";
            this.previewCaptionBar.Name = "previewCaptionBar";
            this.helpProvider.SetShowHelp(this.previewCaptionBar, ((bool)(resources.GetObject("previewCaptionBar.ShowHelp"))));
            this.previewCaptionBar.TabStop = false;
            // 
            // panelLast
            // 
            resources.ApplyResources(this.panelLast, "panelLast");
            this.panelLast.Controls.Add(this.cancelButton);
            this.panelLast.Controls.Add(this.resetButton);
            this.panelLast.Controls.Add(this.okButton);
            this.panelLast.Name = "panelLast";
            this.helpProvider.SetShowHelp(this.panelLast, ((bool)(resources.GetObject("panelLast.ShowHelp"))));
            this.panelLast.TabStop = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.helpProvider.SetShowHelp(this.cancelButton, ((bool)(resources.GetObject("cancelButton.ShowHelp"))));
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // resetButton
            // 
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.helpProvider.SetShowHelp(this.resetButton, ((bool)(resources.GetObject("resetButton.ShowHelp"))));
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.helpProvider.SetShowHelp(this.okButton, ((bool)(resources.GetObject("okButton.ShowHelp"))));
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // panelCaption
            // 
            resources.ApplyResources(this.panelCaption, "panelCaption");
            this.panelCaption.Controls.Add(this.styleCaptionBar);
            this.panelCaption.Name = "panelCaption";
            // 
            // LabelEditor
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.panelLast);
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.panelEdit);
            this.Controls.Add(this.panelCaption);
            this.ForeColor = System.Drawing.SystemColors.InfoText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelEditor";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panelEdit.ResumeLayout(false);
            this.panelEdit.PerformLayout();
            this.panelPreview.ResumeLayout(false);
            this.panelLast.ResumeLayout(false);
            this.panelCaption.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion

		/// <summary>
		/// Removing the handler works with a fresh delegate because delegates compare equal by
		/// target and method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//Disable the model change event on the label if we're still listening
				if (newLabel != null)
					newLabel.ModelChanged -= new System.EventHandler(OnSymbolChanged);
			}
			base.Dispose(disposing);
		}

		#region EventHandlers

		/// <summary>
		/// Clearing the box stashes the label and sets newLabel to null, so OK applies a command
		/// that removes the label; checking it again rebuilds newLabel from a clone of the stash.
		/// </summary>
		private void styleCaptionBar_CheckedChanged(object sender, System.EventArgs e)
		{
			textSymbolEditor.Enabled = styleCaptionBar.Checked;
			if (styleCaptionBar.Checked)
			{
				newLabel = (TextSymbol)backupLabel.Clone();
				newLabel.ModelChanged += new System.EventHandler(OnSymbolChanged);
				previewRule.Label = newLabel;
				labelPreview.Object = previewRule;
				textSymbolEditor.Symbol = newLabel;
			}
			else 
			{
				backupLabel = newLabel;
				newLabel.ModelChanged -= new System.EventHandler(OnSymbolChanged);
				newLabel = null;
			}
			hasChanged = true;
		}

		/// <summary>
		/// Replaces the label with a fresh default, unhooking the old one first so its later
		/// changes no longer set hasChanged.
		/// </summary>
		private void resetButton_Click(object sender, System.EventArgs e)
		{
			if (newLabel != null)
				newLabel.ModelChanged -= new System.EventHandler(OnSymbolChanged);
			newLabel = DefaultSymbolizations.DefaultTextSymbol();
			newLabel.Text = DefaultSymbolizations.DefaultLabelText (layer);
            previewRule.Label = newLabel;
            labelPreview.Object = previewRule;
            textSymbolEditor.Symbol = newLabel;
			newLabel.ModelChanged += new System.EventHandler(OnSymbolChanged);
			hasChanged = true;
		}

		/// <summary>
		/// When newLabel is null the command clears the rule's label; the button's DialogResult is
		/// OK either way.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (hasChanged) 
			{
				commandHandler.AddCommand( new ApplyLabelCommand(rule, newLabel));
			}
			Close();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			Close();	
		}
		#endregion

		private void OnSymbolChanged(object sender, System.EventArgs e)
		{
			hasChanged = true;
		}

		/// <summary>
		/// Snapshots clones of both labels at construction, so later edits in the dialog do not
		/// alter what Execute or Undo apply; null stands for no label.
		/// </summary>
		public class ApplyLabelCommand : Command.Command
		{
			private Rule rule;
			private TextSymbol original;
			private TextSymbol changed;

			public ApplyLabelCommand(Rule rule, TextSymbol newLabel)
				: base (LocalizedStrings.GetString("LabelEditor.ApplySymbol"))
			{
				this.rule = rule;
				if (rule.Label == null)
					original = null;
				else
					original = rule.Label.Clone() as TextSymbol;
				if (newLabel == null)
					changed = null;
				else
					changed = newLabel.Clone() as TextSymbol;
			}

			/// <summary>
			/// Assigns a new clone each time, so the rule never shares an instance with the
			/// command's snapshot across repeated redo and undo.
			/// </summary>
			public override void Execute()
			{
				base.Execute ();

				if (changed == null)
					rule.Label = null;
				else
					rule.Label = changed.Clone() as TextSymbol;
			}

			public override void Undo()
			{
				base.Undo ();

				if (original == null)
					rule.Label = null;
				else
					rule.Label = original.Clone() as TextSymbol;
			}
		}
    }
}
