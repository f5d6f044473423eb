/*
 * A dialog that edits the start and end colours of a grid colour ramp. SetRules must run before
 * any colour change is handled: it keeps the caller's stylization, fills the private copy fts with
 * one clone of the first rule per caller rule, and interpolates colours from the caller's first
 * rule to its last. Each combo box change writes a new end colour into the working first or last
 * rule and interpolates all the rules again. OK replaces the caller's rules with clones of the
 * working rules only if a colour was changed. Cancel closes without copying anything back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Spatial.Studio.UI.Forms;

using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    public class GridThemeColorEditor : Form
    {
        private Autodesk.Gis.Forms.CaptionBar styleCaptionBar;
        private ImageList imageList;
        private Button cancelButton;
        private Button okButton;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Set by SetRules to the caller's stylization; its rules are rewritten only in
        /// okButton_Click.
        /// </summary>
        private GridColorStylization oldBandStyle;
        /// <summary>
        /// These point at the first and last rules of fts. The combo boxes edit their colours, and
        /// every new interpolation uses them as its two ends.
        /// </summary>
        private GridColorRule newFirstRule;
        private GridColorRule newLastRule;
        /// <summary>
        /// The caller's rule count, so the working copy has the same number of rules.
        /// </summary>
        private int numRules;

        // Grid color stylization
        private GridColorStylization fts;
        private SplitContainer splitContainer1;
        private Label foregroundColorArrowLabel;
        private Label labelBorderFrom;
        private ColorComboBox fromColorComboBox;
        private ColorComboBox toColorComboBox;
        private Label label1;
        /// <summary>
        /// Cleared at the end of SetRules and set by ColorChanged, so pressing OK with no edits
        /// leaves the caller's rules as they were.
        /// </summary>
        private bool hasChanged;

        public GridThemeColorEditor()
        {
            InitializeComponent();

            // The caption bar's help button and F1, through HelpRequested, both open the same help
            // topic.
            styleCaptionBar.HelpButtonClick += new EventHandler(captionBar_HelpButtonClick);

            fts = new GridColorStylization();
        }

        private void captionBar_HelpButtonClick(object sender, EventArgs e)
        {
            Autodesk.AutoCAD.ApplicationServices.Application.InvokeHelp(null, "style_band_dialog_box");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridThemeColorEditor));
            this.styleCaptionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.foregroundColorArrowLabel = new System.Windows.Forms.Label();
            this.labelBorderFrom = new System.Windows.Forms.Label();
            this.fromColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.toColorComboBox = new Autodesk.Spatial.Studio.UI.Forms.ColorComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // styleCaptionBar
            // 
            resources.ApplyResources(this.styleCaptionBar, "styleCaptionBar");
            this.styleCaptionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.styleCaptionBar.HelpButtonVisible = true;
            this.styleCaptionBar.HelpKeyword = "HelpID_GridStyleEditor_Theming_MapingColor.htm";
            this.styleCaptionBar.Name = "styleCaptionBar";
            this.styleCaptionBar.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.foregroundColorArrowLabel);
            this.splitContainer1.Panel1.Controls.Add(this.labelBorderFrom);
            this.splitContainer1.Panel1.Controls.Add(this.fromColorComboBox);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.toColorComboBox);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            // 
            // foregroundColorArrowLabel
            // 
            resources.ApplyResources(this.foregroundColorArrowLabel, "foregroundColorArrowLabel");
            this.foregroundColorArrowLabel.ImageList = this.imageList;
            this.foregroundColorArrowLabel.Name = "foregroundColorArrowLabel";
            // 
            // labelBorderFrom
            // 
            resources.ApplyResources(this.labelBorderFrom, "labelBorderFrom");
            this.labelBorderFrom.Name = "labelBorderFrom";
            // 
            // fromColorComboBox
            // 
            resources.ApplyResources(this.fromColorComboBox, "fromColorComboBox");
            this.fromColorComboBox.Color = System.Drawing.Color.Empty;
            this.fromColorComboBox.ColorIndex = 1002;
            this.fromColorComboBox.Name = "fromColorComboBox";
            this.fromColorComboBox.ShowDefault = false;
            this.fromColorComboBox.ShowTransparent = false;
            this.fromColorComboBox.Tooltip = "";
            this.fromColorComboBox.SelectedIndexChanged += new System.EventHandler(this.fromColorComboBox_SelectedIndexChanged);
            // 
            // toColorComboBox
            // 
            resources.ApplyResources(this.toColorComboBox, "toColorComboBox");
            this.toColorComboBox.Color = System.Drawing.Color.Empty;
            this.toColorComboBox.ColorIndex = 1002;
            this.toColorComboBox.Name = "toColorComboBox";
            this.toColorComboBox.ShowDefault = false;
            this.toColorComboBox.ShowTransparent = false;
            this.toColorComboBox.Tooltip = "";
            this.toColorComboBox.SelectedIndexChanged += new System.EventHandler(this.toColorComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.styleCaptionBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GridThemeColorEditor";
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.GridThemeColorEditor_HelpRequested);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void GridThemeColorEditor_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            captionBar_HelpButtonClick(sender, hlpevent);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (hasChanged)
            {
                // The caller gets clones, so the dialog's working rules stay separate from the
                // caller's model.
                oldBandStyle.ColorRules.Clear();
                foreach (GridColorRule r in fts.ColorRules)
                {
                    oldBandStyle.ColorRules.Add(r.Clone() as GridColorRule);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        public void SetRules(GridColorStylization bandStyle)
        {
            oldBandStyle = bandStyle;
            numRules = bandStyle.ColorRules.Count;

            // The caller's rule list must not be empty, since index 0 would throw; with one rule,
            // first and last are the same rule.
            GridColorRule firstRule = bandStyle.ColorRules[0];
            GridColorRule lastRule = bandStyle.ColorRules[bandStyle.ColorRules.Count - 1];

            // Each working rule starts as a clone of the first rule, so only the colours differ
            // after interpolation. For example, 5 caller rules give 5 clones coloured 0, 0.25,
            // 0.5, 0.75 and 1 of the way from the first colour to the last.
            fts.ColorRules.Clear();
            for (int i = 0; i < numRules; i++)
            {
                fts.ColorRules.Add(firstRule.Clone() as GridColorRule);
            }

            GridThemeStyleInterpolator.InterpolateSymbolizations(firstRule, lastRule, fts);
            newFirstRule = fts.ColorRules[0];
            newLastRule = fts.ColorRules[fts.ColorRules.Count - 1];

            fromColorComboBox.Color = ExplicitColorToColor(newFirstRule.Color.ExplicitColor);
            toColorComboBox.Color = ExplicitColorToColor(newLastRule.Color.ExplicitColor);
            // Cleared only after both boxes are loaded, so any change event raised while they load
            // does not count as an edit.
            hasChanged = false;

            // If both ends show the same colour, the boxes are moved to two different fixed
            // indices, 12 and 14.
            if (fromColorComboBox.Color == toColorComboBox.Color)
            {
                fromColorComboBox.ColorIndex = 12;
                toColorComboBox.ColorIndex = 14;
            }
        }

        private void fromColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            newFirstRule.Color.ExplicitColor = ColorToExplicitColor(fromColorComboBox.Color);
            // With a single working rule, newFirstRule and newLastRule are the same object, so the
            // other box is made to match.
            if (fts.ColorRules.Count == 1)	// special case
            {
                toColorComboBox.Color = fromColorComboBox.Color;
            }

            ColorChanged();
        }

        private void ColorChanged()
        {
            // The end rules get portion 0 and 1 and keep their own colours, while every rule
            // between them is recomputed.
            GridThemeStyleInterpolator.InterpolateSymbolizations(newFirstRule, newLastRule, fts);
            hasChanged = true;
        }

        private void toColorComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            newLastRule.Color.ExplicitColor = ColorToExplicitColor(toColorComboBox.Color);
            if (fts.ColorRules.Count == 1)	// special case
            {
                fromColorComboBox.Color = toColorComboBox.Color;
            }

            ColorChanged();
        }

        public static Color ExplicitColorToColor(string explicitColor)
        {
            return Conversion.StringToColor(explicitColor);
        }

        public static string ColorToExplicitColor(Color color)
        {
            return Conversion.ColorToString(color);
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
