/*
 * Provides the general dialog for editing an expression or filter: a form whose only content is an
 * ExpressionEditorPanel bound to the caller's evaluator context. Ok and Cancel from the panel
 * close the form with the matching DialogResult, with no validation here. Help and LearnMore open
 * a help topic chosen by GetHelpTag. The window bounds are saved and restored through the context
 * setup, under one key for filters and another for every other expected result type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.UI.ExpressionEditor.Controls;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// The user interface for Expression values
    /// </summary>
    public class ExpressionEditorUI : System.Windows.Forms.Form
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private ExpressionEditorPanel expressionEditor;

        #endregion

        #region Constructors

        /// <summary>
        /// Unlike the calculation dialog, this does not change AllowEmptyExpressionResult, so the
        /// context's own setting stays in force.
        /// </summary>
        public ExpressionEditorUI(EvaluatorContextBase evaluatorContext, string expressionValue)
        {
            #region Algorithm
            InitializeComponent();
            if (evaluatorContext != null)
            {
                evaluatorContext.HolderWindow = this;
                expressionEditor.SetEvaluatorContext(evaluatorContext, expressionValue);
            }
            UpdateControlsText();
            #endregion
        }

        public ExpressionEditorUI(EvaluatorContextBase evaluatorContext)
        {
            #region Algorithm
            InitializeComponent();
            if (evaluatorContext != null)
            {
                evaluatorContext.HolderWindow = this;
                expressionEditor.SetEvaluatorContext(evaluatorContext);
            }
            UpdateControlsText();
            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unhooks the panel and Load handlers and disposes the panel; Dispose calls this when
        /// disposing is true.
        /// </summary>
        public void EnforceReleaseResources()
        {
            #region Algorithm
            expressionEditor.ButtonClicked -= new ExpressionEditorPanel.ButtonClickedEventHandler(expressionEditor_ButtonClicked);
            Load -= new EventHandler(ExpressionEditorUI_Load);
            expressionEditor.ReleaseResources();
            expressionEditor.Dispose();
            #endregion
        }

        private void UpdateControlsText()
        {
            #region Algorithm
            SuspendLayout();
            Text = LocalizedStrings.GetString("ExpressionEditorUIEeu");
            ResumeLayout();
            #endregion
        }

        /// <summary>
        /// Does nothing when the panel has no evaluator context.
        /// </summary>
        public void ForceRebuildUserInterface()
        {
            #region Algorithm
            if (expressionEditor.EvaluatorContext != null)
            {
                expressionEditor.EvaluatorContext.RefreshUI();
            }
            #endregion
        }

        /// <summary>
        /// Property used to get the newest Evaluator Context Object
        /// </summary>
        public IEvaluatorContextBase EvaluatorContext
        {
            get
            {
                // Returns the Source of the panel's context holder, which is the object the caller
                // reads results and setup values from after the dialog closes.
                return expressionEditor.EvaluatorContext.Source;
            }
        }

        /// <summary>
        /// Property used to set the expression value
        /// </summary>
        public string ExpressionValue
        {
            get
            {
                return expressionEditor.ExpressionValue;
            }
            set
            {
                expressionEditor.ExpressionValue = value;
            }
        }

        /// <summary>
        /// The function determine the best help tag relative to
        /// the active purpose and type of expression expectation
        /// </summary>
        /// <param name="isHelp">
        /// True to obtain the ordinary help tag
        /// False to obtain the learmore help tag
        /// </param>
        private string GetHelpTag(bool isHelp)
        {
            string retTag = "";

            // get tag depending on the Purpose of the evaluator context first
            retTag = HelpUtil.GetHelpTag(EvaluatorContext.Purpose);

            // if no dependency from purpose we depend on the ExpectedResultType
            if (String.IsNullOrEmpty(retTag))
            {
                switch (EvaluatorContext.ExpectedResultType)
                {
                    case ExpectedResultType.Expression:
                        retTag = "eb_createexpression_help";
                        break;

                    case ExpectedResultType.Number:
                        retTag = "eb_createnumericexpression_help";
                        break;

                    case ExpectedResultType.Text:
                        retTag = "eb_createtextexpression_help";
                        break;

                    case ExpectedResultType.Filter:
                        retTag = "eb_createfilter_help";
                        break;

                    default:
                        break;
                }
            }

            return retTag;
        }

        #endregion

        #region Events Handlers

        private void expressionEditor_ButtonClicked(object sender, ButtonClickedEventArgs e)
        {
            switch (e.ButtonClickedType)
            {
                // Ok button on the ExpressionEditor control
                case ButtonClickedType.Ok:
                    // No checks are made here, so the dialog closes with OK whenever the panel
                    // raises Ok.
                    DialogResult = DialogResult.OK;
                    Close();
                    return;

                // Cancel button on the ExpressionEditor control
                case ButtonClickedType.Cancel:
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;

                // The Help button of the expression editor control 
                case ButtonClickedType.Help:
                    HelperFunctions.ShowHelp(this, EvaluatorContext, GetHelpTag(true));
                    break;

                // The LearnMore button of the expression editor control 
                case ButtonClickedType.LearMore:
                    HelperFunctions.ShowHelp(this, EvaluatorContext, GetHelpTag(false));
                    break;
            }
        }

        private void ExpressionEditorUI_Load(object sender, EventArgs e)
        {
            expressionEditor.EnableEvents = true;

            // The key depends on ExpectedResultType, so a filter dialog and an expression dialog
            // each remember their own size and position.
            Rectangle bounds = FormsUtils.FormBondsFromText(
                EvaluatorContext.GetSetupKey(
                EvaluatorContext.ExpectedResultType == ExpectedResultType.Filter ? "bounds_Filter" : "bounds_Expression"));

            FormsUtils.RestoreBounds(this, bounds);
        }

        private void ExpressionEditorUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            string bounds = FormsUtils.FormBondsToText(Bounds);
            // Must choose the key exactly as Load does, or the saved bounds would never be read
            // back.
            EvaluatorContext.SetSetupKey(
                EvaluatorContext.ExpectedResultType == ExpectedResultType.Filter ? "bounds_Filter" : "bounds_Expression",
                bounds);

            expressionEditor.EnableEvents = false;
        }

        private void ExpressionEditorUI_KeyDown(object sender, KeyEventArgs e)
        {
            // The Close window key event handling
            if (e.KeyCode == Keys.Escape)
            {
                expressionEditor.BeforeClose();
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                EnforceReleaseResources();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The panel fills the whole client area. KeyPreview lets the form's KeyDown see Escape,
        /// and the minimum size keeps the panel usable.
        /// </summary>
        private void InitializeComponent()
        {
            this.expressionEditor = new ExpressionEditorPanel();
            this.SuspendLayout();
            // 
            // expressionEditor
            // 
            this.expressionEditor.BackColor = SystemColors.Control;
            this.expressionEditor.Dock = DockStyle.Fill;
            this.expressionEditor.Location = new Point(0, 0);
            this.expressionEditor.Name = "expressionEditor";
            this.expressionEditor.Size = new Size(739, 476);
            this.expressionEditor.TabIndex = 0;
            this.expressionEditor.ButtonClicked += new ExpressionEditorPanel.ButtonClickedEventHandler(this.expressionEditor_ButtonClicked);
            // 
            // ExpressionEditorUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(739, 476);
            this.Controls.Add(this.expressionEditor);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(740, 510);
            this.Name = "ExpressionEditorUI";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create/Modify Expressions";
            this.FormClosing += new FormClosingEventHandler(this.ExpressionEditorUI_FormClosing);
            this.Load += new EventHandler(this.ExpressionEditorUI_Load);
            this.KeyDown += new KeyEventHandler(this.ExpressionEditorUI_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
