using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Util.Wizard
{
    /// <summary>
    /// Summary description for WizardForm.
    /// </summary>
    public class WizardForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList ilSmall;
        /// <summary>
        /// Displays the wizards steps.
        /// </summary>
        protected System.Windows.Forms.TabControl tbcSteps;
        private object _object;
        /// <summary>
        /// Holds the current step number.
        /// </summary>
        protected int step;
        private System.Windows.Forms.Panel pnlButtons;
        /// <summary>
        /// Contains all the header controls.
        /// </summary>
        protected System.Windows.Forms.Panel pnlHeader;
        /// <summary>
        /// Goes back one step.
        /// </summary>
        protected internal System.Windows.Forms.Button btnBack;
        /// <summary>
        /// Closes the wizard.
        /// </summary>
        protected internal System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Initially goes forward one step, but on the last step it Finish the wizard instead.
        /// </summary>
        protected internal System.Windows.Forms.Button btnNextFinish;

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardForm"/> class.
        /// </summary>
        public WizardForm()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardForm"/> class.
        /// </summary>
        /// <param name="obj">Object to share between wizard steps.</param>
        /// <param name="headerInfo">Header information.</param>
        public WizardForm(object obj, UserControl headerInfo)
        {
            // This must run before pnlHeader is used, because InitializeComponent creates the
            // panel.
            InitializeComponent();
            _object = obj;
            // Add HeaderInfoUserControl to pnlHeader.
            pnlHeader.Controls.Add(headerInfo);
            // headerInfo must not be null. Once added, it becomes a child of the header panel and
            // is disposed with the form.
            headerInfo.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardForm));
			this.ilSmall = new System.Windows.Forms.ImageList(this.components);
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnNextFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnBack = new System.Windows.Forms.Button();
			this.tbcSteps = new System.Windows.Forms.TabControl();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// ilSmall
			// 
			this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
			this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
			this.ilSmall.Images.SetKeyName(0, "");
			this.ilSmall.Images.SetKeyName(1, "");
			this.ilSmall.Images.SetKeyName(2, "");
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnNextFinish);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Controls.Add(this.btnBack);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnNextFinish
			// 
			resources.ApplyResources(this.btnNextFinish, "btnNextFinish");
			this.btnNextFinish.Name = "btnNextFinish";
			this.btnNextFinish.Click += new System.EventHandler(this.btnNextFinish_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnBack
			// 
			resources.ApplyResources(this.btnBack, "btnBack");
			this.btnBack.Name = "btnBack";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			// 
			// tbcSteps
			// 
			resources.ApplyResources(this.tbcSteps, "tbcSteps");
			this.tbcSteps.Name = "tbcSteps";
			this.tbcSteps.SelectedIndex = 0;
			// 
			// pnlHeader
			// 
			resources.ApplyResources(this.pnlHeader, "pnlHeader");
			this.pnlHeader.Name = "pnlHeader";
			// 
			// WizardForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tbcSteps);
			this.Controls.Add(this.pnlHeader);
			this.Controls.Add(this.pnlButtons);
			this.Name = "WizardForm";
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The click only advances the step. Any finishing on the last step has to come from a
        /// CurrentStepChanged handler or an override of OnCurrentStepChanged.
        /// </summary>
        private void btnNextFinish_Click(object sender, System.EventArgs e)
        {
            StepForward();
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            StepBack();
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Goes forward one step.
        /// </summary>
        protected void StepForward()
        {
            // step starts at 0 and has no bounds, so Back from step 0 gives -1.
            ++step;
            SetStep(step);
        }
        /// <summary>
        /// Goes backward one step.
        /// </summary>
        protected void StepBack()
        {
            --step;
            SetStep(step);
        }
        /// <summary>
        /// Sets the new step in the wizard.
        /// </summary>
        /// <param name="newStep">Step number to set.</param>
        protected void SetStep(int newStep)
        {
            // The field is updated before the event so handlers reading step see the new value.
            step = newStep;
            // All pages are removed before the event is raised. Handlers must add the new step's
            // pages, or the tab control stays empty.
            this.tbcSteps.TabPages.Clear();
            OnCurrentStepChanged(new CurrentStepEventArgs(newStep));
        }
        /// <summary>
        /// Gets object betweet steps.
        /// </summary>
        protected object GlobalObject
        {
            get
            {
                return _object;
            }
        }

        /// <summary>
        /// Occurs when the current step is changed.
        /// </summary>
        public event CurrentStepChangedEventHandler CurrentStepChanged;
        /// <summary>
        /// Raises the <see cref="WizardForm.CurrentStepChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="CurrentStepEventArgs"/> that contains the event data.</param>
        protected virtual void OnCurrentStepChanged(CurrentStepEventArgs e)
        {
            if (CurrentStepChanged != null)
                CurrentStepChanged(this, e);
        }
    }
}
