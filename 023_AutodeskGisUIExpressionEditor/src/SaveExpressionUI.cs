/*
 * Collects a name, a description and a save mode for an expression template and builds the
 * ExpressionTemplate that the Template property returns after the dialog closes with OK. The
 * dialog never adds to or changes the templates collection; it reads it only to spot a name clash.
 * The third constructor prefills the fields from an existing template and limits which modes can
 * be picked. Typing a name enables OK; btnOk_Click then checks the name with IsNameValid, asks
 * before reusing an existing name and maps the checked radio button to an ExpressionTemplateType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Xml;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// This class represents a save expressions to a template UI.
    /// </summary>
    internal class SaveExpressionUI : System.Windows.Forms.Form
    {
        #region Members

        /// <summary>
        /// Used only by the Help button; it stays null with the parameterless constructor.
        /// </summary>
        private IEvaluatorContextBase evaluatorContext;
        /// <summary>
        /// Name of the template being edited, or an empty string for a fresh save; IsNameValid
        /// reads its Length, so it must not be null.
        /// </summary>
        private string templateName;
        private ExpressionTemplates templates;
        /// <summary>
        /// Set only in btnOk_Click, so it stays null when the dialog is cancelled.
        /// </summary>
        private ExpressionTemplate newTemplateName;

        #endregion

        #region Windows Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.RadioButton rbtnTemplate;
        private System.Windows.Forms.RadioButton rbtnPartialTemplate;
        private System.Windows.Forms.RadioButton rbtnExactContent;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btnHelp;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        public SaveExpressionUI()
        {
            // InitializeComponent has to run first because it creates every control that
            // UpdateControlsText writes to.
            InitializeComponent();
            templates = new ExpressionTemplates();
            templateName = "";
            // The localized strings replace the English defaults set in InitializeComponent.
            UpdateControlsText();
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="evaluatorContext">Holds the LoadExpressionUI context.</param>
        /// <param name="templates">Holds the expression templates.</param>
        public SaveExpressionUI(IEvaluatorContextBase evaluatorContext, ExpressionTemplates templates)
        {
            InitializeComponent();
            this.templates = templates;
            templateName = "";
            UpdateControlsText();
            this.evaluatorContext = evaluatorContext;
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="evaluatorContext">Holds the LoadExpressionUI context.</param>
        /// <param name="templates">Holds the expression templates.</param>
        /// <param name="templateName">Holds the template name to save.</param>
        public SaveExpressionUI(IEvaluatorContextBase evaluatorContext, ExpressionTemplates templates, string templateName)
        {
            InitializeComponent();                        
            this.templates = templates;
            this.templateName = templateName;
            UpdateControlsText();
            this.evaluatorContext = evaluatorContext;

            // When no template has this name the null check is skipped, leaving the defaults:
            // exact content checked, all three modes enabled, empty name and OK disabled.
            ExpressionTemplate template = templates[templateName];
            if (template != null)
            {
                // Setting Text raises txtName_TextChanged, so OK becomes enabled as soon as a
                // non-empty stored name is loaded.
                txtName.Text = template.Name;
                txtDescription.Text = template.Description;
                // A saved template may only be saved again as the same or a more general kind:
                // Template allows only Template, PartialTemplate allows partial or full template,
                // Content allows all three.
                switch (template.TemplateType)
                {
                    case ExpressionTemplateType.Template:
                        {
                            rbtnTemplate.Checked = true;
                            rbtnExactContent.Enabled = false;
                            rbtnPartialTemplate.Enabled = false;
                            break;
                        }
                    case ExpressionTemplateType.PartialTemplate:
                        {
                            rbtnPartialTemplate.Checked = true;
                            rbtnExactContent.Enabled = false;
                            break;
                        }
                    case ExpressionTemplateType.Content:
                        {
                            rbtnExactContent.Checked = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Updates the localized controls.
        /// </summary>
        private void UpdateControlsText()
        {            
            // Layout is suspended so the ten text changes cause a single layout pass on
            // ResumeLayout.
            SuspendLayout();            
            btnCancel.Text = LocalizedStrings.GetString("btnCancelStl");
            btnOk.Text = LocalizedStrings.GetString("btnOkStl");
            lblInfo.Text = LocalizedStrings.GetString("lblInfoStl");
            rbtnTemplate.Text = LocalizedStrings.GetString("rbtnTemplateStl");
            rbtnPartialTemplate.Text = LocalizedStrings.GetString("rbtnPartialTemplateStl");
            rbtnExactContent.Text = LocalizedStrings.GetString("rbtnExactContentStl");
            lblName.Text = LocalizedStrings.GetString("lblNameStl");
            lblDescription.Text = LocalizedStrings.GetString("lblDescriptionStl");
            btnHelp.Text = LocalizedStrings.GetString("btnHelpStl");
            Text = LocalizedStrings.GetString("SaveExpressionUIStl");
            ResumeLayout();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the saved template name.
        /// </summary>
        public ExpressionTemplate Template
        {
            get { return newTemplateName; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Indicates if the template name is valid.
        /// </summary>
        private bool IsNameValid
        {
            get
            {
                // An empty name is invalid, though btnOk_Click is not reachable then because OK is
                // disabled.
                string newName = txtName.Text;
                if (newName == null || newName.Length == 0)
                    return false;
                // When editing, keeping the original name is valid even though it exists in
                // templates. Example: editing "A", typing "A" gives true; typing "B" while "B"
                // exists gives false.
                if (templateName.Length > 0)
                {
                    //verified if the name exist already
                    if (newName == templateName || templates[newName] == null)
                        return true;
                    else
                        return false;
                }
                else
                {
                    // For a fresh save any name already in the collection is invalid.
                    return templates[newName] == null;
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Ok button pressed. Save a template.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="e">Event arguments.</param>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // An invalid name here means it belongs to another template; answering Yes carries on
            // with that name and No returns with the dialog still open.
            if (!IsNameValid)
            {
                //name already exist           
                string message = string.Format(LocalizedStrings.GetString("TemplateOverwrite"), txtName.Text);
                if (MessageBox.Show(this, message, LocalizedStrings.GetString("Overwrite"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
            }

            
            // Template is the fallback when neither of the other two radio buttons is checked.
            ExpressionTemplateType templateType = ExpressionTemplateType.Template;
            if (rbtnPartialTemplate.Checked)
            {
                templateType = ExpressionTemplateType.PartialTemplate;
            }
            else if (rbtnExactContent.Checked)
            {
                templateType = ExpressionTemplateType.Content;
            }

            //create the template
            newTemplateName = new ExpressionTemplate(txtName.Text, templateType, txtDescription.Text);

            // Callers should read Template only when the dialog result is OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Updates the enable/disable of the Ok button.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="e">Event arguments.</param>
        private void txtName_TextChanged(object sender, System.EventArgs e)
        {
            // Only the length is checked, so a name of spaces still enables OK.
            btnOk.Enabled = (txtName.Text.Length > 0);
        }

        /// <summary>
        /// Shows the proper help file.
        /// </summary>
        /// <param name="sender">Sender of the message.</param>
        /// <param name="e">Event arguments.</param>
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // Without an evaluator context no help topic can be shown, so the click is ignored.
            if (evaluatorContext == null)
                return;            
            HelperFunctions.ShowHelp(this, evaluatorContext,"eb_saveexpressions_help");
        }

        #endregion

        #region Designer Clean up

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Starts with exact content checked and OK disabled; CancelButton maps the Escape key to
        /// btnCancel, whose DialogResult is Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new System.Windows.Forms.Button();
            btnOk = new System.Windows.Forms.Button();
            lblInfo = new System.Windows.Forms.Label();
            rbtnTemplate = new System.Windows.Forms.RadioButton();
            rbtnPartialTemplate = new System.Windows.Forms.RadioButton();
            rbtnExactContent = new System.Windows.Forms.RadioButton();
            lblName = new System.Windows.Forms.Label();
            txtName = new System.Windows.Forms.TextBox();
            txtDescription = new System.Windows.Forms.TextBox();
            lblDescription = new System.Windows.Forms.Label();
            btnHelp = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(118, 250);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 25);
            btnCancel.TabIndex = 7;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.Enabled = false;
            btnOk.Location = new System.Drawing.Point(12, 250);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(100, 25);
            btnOk.TabIndex = 6;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // lblInfo
            // 
            lblInfo.AutoSize = true;
            lblInfo.Location = new System.Drawing.Point(6, 15);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new System.Drawing.Size(264, 13);
            lblInfo.TabIndex = 4;
            lblInfo.Text = "Save the expression to reuse in other layers and maps.";
            // 
            // rbtnTemplate
            // 
            rbtnTemplate.AutoSize = true;
            rbtnTemplate.Location = new System.Drawing.Point(9, 47);
            rbtnTemplate.Name = "rbtnTemplate";
            rbtnTemplate.Size = new System.Drawing.Size(265, 17);
            rbtnTemplate.TabIndex = 3;
            rbtnTemplate.Text = "Save as a template ( Example: [property] < [value] )";
            rbtnTemplate.UseVisualStyleBackColor = true;
            // 
            // rbtnPartialTemplate
            // 
            rbtnPartialTemplate.AutoSize = true;
            rbtnPartialTemplate.Location = new System.Drawing.Point(9, 70);
            rbtnPartialTemplate.Name = "rbtnPartialTemplate";
            rbtnPartialTemplate.Size = new System.Drawing.Size(287, 17);
            rbtnPartialTemplate.TabIndex = 4;
            rbtnPartialTemplate.Text = "Save as a partial template ( Example: Density < [value] )";
            rbtnPartialTemplate.UseVisualStyleBackColor = true;
            // 
            // rbtnExactContent
            // 
            rbtnExactContent.AutoSize = true;
            rbtnExactContent.Checked = true;
            rbtnExactContent.Location = new System.Drawing.Point(9, 93);
            rbtnExactContent.Name = "rbtnExactContent";
            rbtnExactContent.Size = new System.Drawing.Size(244, 17);
            rbtnExactContent.TabIndex = 5;
            rbtnExactContent.TabStop = true;
            rbtnExactContent.Text = "Save exact content ( Example: Density < 500 )";
            rbtnExactContent.UseVisualStyleBackColor = true;
            // 
            // lblName
            // 
            lblName.AutoSize = true;
            lblName.Location = new System.Drawing.Point(6, 126);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(41, 13);
            lblName.TabIndex = 8;
            lblName.Text = "Name :";
            // 
            // txtName
            // 
            txtName.Location = new System.Drawing.Point(9, 142);
            txtName.Name = "txtName";
            txtName.Size = new System.Drawing.Size(315, 20);
            txtName.TabIndex = 1;
            txtName.TextChanged += new EventHandler(txtName_TextChanged);
            // 
            // txtDescription
            // 
            txtDescription.Location = new System.Drawing.Point(9, 185);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new System.Drawing.Size(315, 54);
            txtDescription.TabIndex = 2;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.Location = new System.Drawing.Point(6, 169);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(66, 13);
            lblDescription.TabIndex = 10;
            lblDescription.Text = "Description :";
            // 
            // btnHelp
            // 
            btnHelp.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            btnHelp.Location = new System.Drawing.Point(224, 250);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(100, 25);
            btnHelp.TabIndex = 11;
            btnHelp.Text = "Help";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // SaveExpressionUI
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(336, 287);
            Controls.Add(btnHelp);
            Controls.Add(txtDescription);
            Controls.Add(lblDescription);
            Controls.Add(txtName);
            Controls.Add(lblName);
            Controls.Add(rbtnExactContent);
            Controls.Add(rbtnPartialTemplate);
            Controls.Add(rbtnTemplate);
            Controls.Add(lblInfo);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SaveExpressionUI";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Save Expression";
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion       

        #endregion
    }
}
