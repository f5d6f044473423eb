/*
 * Shows and edits one calculated property of a feature source extension. The name box is wired to
 * the command handler so edits can be undone, while the expression box is read-only and changes
 * only through the expression builder dialog. Assigning Calculation detaches from the previous
 * calculation and its feature source, attaches to the new one and refreshes both boxes. Feature
 * source events about calculations refresh the boxes again. The button handler builds an evaluator
 * context holding the extension's calculations and runs the dialog. On OK it writes back the
 * expression and a possibly new name, rewriting the other calculations' expressions through
 * CalculationUtil.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.MisaLor.Studio.Fdo;
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    [System.ComponentModel.ToolboxItem(false)]
    public class CalculationProperties: UserControl
    {
        /// <summary>
        /// Cached between expression builder runs and rebuilt only when it is null or resourceId no
        /// longer matches the enclosing editor's resource.
        /// </summary>
        FeatureSourceHelper featureSourceHelper;
        Autodesk.MisaLor.Studio.Feature.CalculatedProperty calculation;
        /// <summary>
        /// The source the handler was attached to, kept so the setter unsubscribes from that same
        /// object whatever the calculation now points at.
        /// </summary>
        FeatureSource currentFeatureSource;
        JoinControl joinControl;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxCalculation;
        private System.Windows.Forms.TextBox textBoxExpressionCalculation;
        private System.Windows.Forms.Label labelInfoNewCalculation;
        private System.Windows.Forms.Button buttonExpressionBuilder;
        private System.Windows.Forms.TextBox textBoxCalculationName;
        private string resourceId = "";

        public CalculationProperties()
        {
            InitializeComponent();
        }

        public CalculatedProperty Calculation
        {
            get
            {
                return calculation;
            }

            set
            {
                // Teardown has to happen while the old calculation is still set, because the name
                // box was registered with a command bound to it and the handler sits on its
                // feature source.
                if (calculation != null)
                {
                    DeregisterControls();
                    currentFeatureSource.FeatureSourceChanged -= new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                    currentFeatureSource = null;
                }
                
                calculation = value;
                
                // A null value leaves the control detached, and UpdateProperties then blanks both
                // boxes.
                if (calculation != null)
                {
                    RegisterControls();
                    currentFeatureSource = calculation.Extension.FeatureSource;
                    currentFeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
                }
                
                UpdateProperties();
            }
        }

        public JoinControl JoinControl
        {
            get
            {
                return joinControl;
            }
            set
            {
                joinControl = value;
            }
        }

        private void UpdateProperties()
        {
            if (calculation != null)
            {
                textBoxCalculationName.Text = calculation.Name;

                // An empty expression shows a localized prompt in the read-only box instead of a
                // blank field.
                if (calculation.Expression.Length == 0)
                {
                    textBoxExpressionCalculation.Text = LocalizedStrings.GetString("CalculationProperties.ClickOnEBButton");
                }
                else
                {
                    textBoxExpressionCalculation.Text = calculation.Expression;
                }
            }
            else
            {
                textBoxExpressionCalculation.Text = string.Empty;
                textBoxCalculationName.Text = string.Empty;
            }
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Refreshes when any calculation in the source is added, removed or updated, not only
            // this one; other change types are ignored.
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationAdded:
                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationRemoved:
                case FeatureSourceEventArgs.ChangeTypeEnum.CalculationUpdated:
                    UpdateProperties();
                    break;
            }
        }

        private void RegisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            // Edits in the name box become undoable SetPropertyCommand calls on the calculation's
            // Name.
            ch.RegisterTextBoxControl(textBoxCalculationName, new SetPropertyCommand(calculation, "Name", LocalizedStrings.GetString("Join.CalculationProperties.UndoCalcNameChange")));
        }

        private void DeregisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            ch.DeregisterControl(textBoxCalculationName);
        }

        private void CalculationProperties_Resize(object sender, EventArgs e)
        {
            int width;

            // Size the group box to the width of the scrollable client area
            //
            Point labelLoc = this.textBoxExpressionCalculation.Location;

            var temp = labelLoc.X - groupBoxCalculation.Location.X;
            width = temp
                + MisaLorStudio.MinTextFieldWidth
                + MisaLorStudio.TextFieldRightMargin;

            // The group box is never narrower than the text box offset plus the minimum field
            // width and margin. For example, with this control 400 wide the group box gets at
            // least 395.
            groupBoxCalculation.Width = Math.Max(width, Width - 5);

            // Size the text boxes so that they align
            //
            int textfield_width = groupBoxCalculation.Width - MisaLorStudio.TextFieldRightMargin
                - textBoxExpressionCalculation.Location.X;

            // The field fills the group box up to its right margin, capped at MaxTextFieldWidth.
            if (textfield_width > MisaLorStudio.MaxTextFieldWidth)
                textfield_width = MisaLorStudio.MaxTextFieldWidth;

            textBoxExpressionCalculation.Width = textfield_width;
            textBoxExpressionCalculation.Width = textfield_width;
        }

        private void buttonExpressionBuilder_Click(object sender, EventArgs e)
        {
            FeatureSourceEditor fse = FeatureSourceEditor.FindFeatureSourceEditor(this);
            // Without an enclosing editor there is no resource id to build the helper from, so no
            // dialog is shown.
            if (fse == null)
                return;

            string resId = fse.ResourceInfo.ToString();
            if ((featureSourceHelper == null) || (resourceId != resId))
            {
                resourceId = resId;
                featureSourceHelper = new FeatureSourceHelper(resId, Calculation.Extension.FeatureClass, false);
            }

            EvaluatorContextImp ec = new EvaluatorContextImp(featureSourceHelper, Calculation.Extension.FeatureClass);
            ec.UIOptions = OptionsInterfaceType.None;
            ec.ExpectedResultType = ExpectedResultType.Expression;

            // The extension's calculations are added only when the context has exactly one class,
            // so the dialog can offer them. The commit runs only if there is at least one
            // calculation.
            if (ec.ExtendedFdoClasses.Count == 1)
            {
                ExtendedFdoClass efc = ec.ExtendedFdoClasses[0] as ExtendedFdoClass;
                foreach (CalculatedProperty p in Calculation.Extension.GetCalculations())
                {
                    efc.AddCalculatedProperty(p.Name, p.Expression);
                }
                if (Calculation.Extension.GetCalculationsCount() != 0)
                {
                    efc.CommitCalculatedProperties();
                }
            }

            using (ComputedPropertyUI dlg = new ComputedPropertyUI(ec, Calculation.Expression, Calculation.Name))
            {
                if (FormsUtilities.SetupDialog(dlg) == DialogResult.OK)
                {
                    // The expression is written first so the name-to-expression map below already
                    // holds the new text.
                    Calculation.Expression = dlg.ExpressionValue;
                    if (Calculation.Name != dlg.PropertyName)
                    {
                        // Builds a name-to-expression map of every calculation in the extension;
                        // Hashtable.Add throws on a repeated name.
                        // CalculationUtil.RenameCalculation works on this map with the old and new
                        // names. Each expression is then copied back, looked up by the
                        // calculation's current name, and the name itself changes only after this
                        // block.
                        Hashtable newCalcs = new Hashtable();
                        foreach (CalculatedProperty p in Calculation.Extension.GetCalculations())
                        {
                            newCalcs.Add(p.Name, p.Expression);
                        }
                        CalculationUtil.RenameCalculation(Calculation.Name, dlg.PropertyName, newCalcs);
                        foreach (CalculatedProperty p in Calculation.Extension.GetCalculations())
                        {
                            p.Expression = newCalcs[p.Name] as string;
                        }
                    }
                    Calculation.Name = dlg.PropertyName;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalculationProperties));
            this.groupBoxCalculation = new System.Windows.Forms.GroupBox();
            this.buttonExpressionBuilder = new System.Windows.Forms.Button();
            this.textBoxExpressionCalculation = new System.Windows.Forms.TextBox();
            this.labelInfoNewCalculation = new System.Windows.Forms.Label();
            this.textBoxCalculationName = new System.Windows.Forms.TextBox();
            this.groupBoxCalculation.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCalculation
            // 
            this.groupBoxCalculation.Controls.Add(this.buttonExpressionBuilder);
            this.groupBoxCalculation.Controls.Add(this.textBoxExpressionCalculation);
            this.groupBoxCalculation.Controls.Add(this.labelInfoNewCalculation);
            this.groupBoxCalculation.Controls.Add(this.textBoxCalculationName);
            resources.ApplyResources(this.groupBoxCalculation, "groupBoxCalculation");
            this.groupBoxCalculation.Name = "groupBoxCalculation";
            this.groupBoxCalculation.TabStop = false;
            // 
            // buttonExpressionBuilder
            // 
            resources.ApplyResources(this.buttonExpressionBuilder, "buttonExpressionBuilder");
            this.buttonExpressionBuilder.Name = "buttonExpressionBuilder";
            this.buttonExpressionBuilder.Click += new System.EventHandler(this.buttonExpressionBuilder_Click);
            // 
            // textBoxExpressionCalculation
            // 
            resources.ApplyResources(this.textBoxExpressionCalculation, "textBoxExpressionCalculation");
            this.textBoxExpressionCalculation.Name = "textBoxExpressionCalculation";
            this.textBoxExpressionCalculation.ReadOnly = true;
            // 
            // labelInfoNewCalculation
            // 
            resources.ApplyResources(this.labelInfoNewCalculation, "labelInfoNewCalculation");
            this.labelInfoNewCalculation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelInfoNewCalculation.Name = "labelInfoNewCalculation";
            // 
            // textBoxCalculationName
            // 
            resources.ApplyResources(this.textBoxCalculationName, "textBoxCalculationName");
            this.textBoxCalculationName.Name = "textBoxCalculationName";
            // 
            // CalculationProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxCalculation);
            this.Name = "CalculationProperties";
            this.Resize += new System.EventHandler(this.CalculationProperties_Resize);
            this.groupBoxCalculation.ResumeLayout(false);
            this.groupBoxCalculation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
