using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Implementation of <see cref="ITracingForm"/> for the web.
    /// </summary>
    public class TracingFormWeb : DocumentForm, ITracingForm
    {
        /// <summary>
        /// Stores the underlying tracing controller.
        /// </summary>
        private AbstractTracingController abstractTracingController;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Button btnTrace;
        private Button btnClose;
        private Button btnHelp;

        /// <summary>
        /// Gets or sets the underlying <see cref="AbstractTracingController" /> object.
        /// </summary>
        /// <value>The underlying <see cref="AbstractTracingController"/> object.</value>
        public AbstractTracingController AbstractTracingController
        {
            get
            {
                return this.abstractTracingController;
            }
            set
            {
                if (this.abstractTracingController != null)
                {
                    // The previous controller is detached first, so it can no longer toggle this
                    // form's Trace button or refresh its web view.
                    this.abstractTracingController.PropertyChanged -= AbstractTracingController_PropertyChanged;                    
                }

                this.abstractTracingController = value;

                if (this.abstractTracingController != null)
                {
                    this.abstractTracingController.PropertyChanged += AbstractTracingController_PropertyChanged;                     
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ITracingContainer"/>.
        /// </summary>
        /// <value>The <see cref="ITracingContainer"/>.</value>
        public ITracingContainer TracingContainer
        {
            get { return this.tracingContainerWeb; }
        }

        /// <summary>
        /// Created with the form and added to Controls in the constructor, so TracingContainer
        /// always returns this same instance.
        /// </summary>
        private readonly TracingContainerWeb tracingContainerWeb = new TracingContainerWeb();

        /// <summary>
        /// Instantiates a new instance of the <see cref="TracingFormWeb"/> class.
        /// </summary>
        /// <param name="document">The map document.</param>
        public TracingFormWeb(Document document)
            : base(document)
        {
            // The container is added after InitializeComponent, so it follows the three buttons in
            // Controls.
            this.InitializeComponent();

            // add the dialog's user control
            this.Controls.Add(this.tracingContainerWeb);

            // enable or disable the trace button, depending on the content in abstractTracingController.
            this.btnTrace.Enabled = false;

            // The base Closed event is hooked explicitly because this class declares its own
            // Closed event, which hides it. The handler saves settings and then raises that own
            // event.
            base.Closed += TracingFormWeb_Closed;            
        }

        /// <summary>
        /// Sets the <see cref="Form.Text"/> property of the dialog.
        /// </summary>
        /// <value>The dialog's title.</value>
        public string DialogTitle
        {
            set
            {
                // A null or empty title is ignored and the current caption stays.
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                this.Text = value;
            }
        }

        private string dialogHelpContextID = Autodesk.Map.IM.Forms.UserControls.Properties.Resources.Help_NetworkTracerWeb;

        /// <summary> 
        /// Help ContextID for the form. 
        /// Initialized to the GIS help for Tracing.
        /// </summary> 
        public string DialogHelpContextID
        {
            get
            {
                return this.dialogHelpContextID;
            }
            set
            {
                // Null or empty values are ignored, so once set the help ID cannot be cleared. It
                // starts from the web help resource.
                if (String.IsNullOrEmpty(value)) { return; }
                this.dialogHelpContextID = value;
            }            
        }

        /// <summary>
        /// Handles the Click event of the Trace button.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnTrace_Click(object sender, EventArgs e)
        {
            // The result travels with Close; no DialogResult property is set here as on the
            // desktop form.
            this.Close(DialogResult.OK);
        }

        /// <summary>
        /// Handles the Click event of the Close button.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close(DialogResult.Cancel);
        }

        /// <summary>
        /// Handles the Click event of the Help button.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // if the help is not set show the default help page
            if (string.IsNullOrEmpty(this.DialogHelpContextID))
            {
                // The setter never stores null or empty, so the default page is shown only if the
                // initial resource value is empty.
                base.Application.ShowHelp();
            }
            else
            {
                this.Application.ShowHelp(this.DialogHelpContextID);
            }
        }

        #region ITracingForm Members

        #region ITracingForm Members

        /// <summary>
        /// Fires after the underlying form has been closed.
        /// </summary> 
        public event System.EventHandler<EventArgs> Closed;
        
        /// <summary>
        /// Raises the Closed event.
        /// </summary>
        private void OnClosed()
        {
            if (this.Closed != null)
            {
                this.Closed(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Fires when the dialog results are confirmed
        /// </summary>
        event ConfirmedEventHandler ITracingForm.Confirmed
        {
            add
            {
                // Subscribers are attached to the base class event, so the base form decides when
                // Confirmed runs and with what result.
                base.Confirmed += value;
            }

            remove
            {
                base.Confirmed -= value;
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        void ITracingForm.Show()
        {
            // Explicit implementation so ITracingForm callers reach the base Show.
            base.Show();
        }

        #endregion

        /// <summary>
        /// Handles the TracingFormWeb_Closed event.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">Associated event arguments.</param>
        private void TracingFormWeb_Closed(object sender, EventArgs e)
        {
            // Save the data entered in the form i.e. settings in file
            if (this.AbstractTracingController != null)
            {
                this.AbstractTracingController.SaveSettings();
            }
            
            // Settings are saved before ITracingForm.Closed subscribers run.
            this.OnClosed();
        }

        /// <summary>
        /// Handles the PropertyChanged event of the AbstractTracingController.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void AbstractTracingController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any controller change re-evaluates the Trace button. A missing controller or missing
            // container data disables it.
            if (this.AbstractTracingController != null && 
                this.AbstractTracingController.TracingContainerData != null &&
                abstractTracingController.TracingContainerData.IsTracingConditionFulfilled)
            {
                this.btnTrace.Enabled = true;
            }
            else
            {
                this.btnTrace.Enabled = false;
            }

            // The web view is refreshed after every change so the new state of the Trace button is
            // shown.
            this.Web.Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingFormWeb));
            this.btnTrace = new Button();
            this.btnClose = new Button();
            this.btnHelp = new Button();

            // btnTrace
            resources.ApplyResources(this.btnTrace, "btnTrace");
            this.btnTrace.Click += new System.EventHandler(this.btnTrace_Click);

            // btnClose
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            // btnHelp
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);

            // TracingFormWeb
            this.ContainerName = "btnHelp";
            this.Controls.Add(this.btnTrace);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHelp);
            resources.ApplyResources(this, "$this");
        }
    }
}
