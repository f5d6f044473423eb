using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Implementation of <see cref="ITracingForm"/> for the desktop.
    /// </summary>
    public class TracingFormDesktop : Desktop.DocumentForm, ITracingForm
    {
        /// <summary>
        /// Stores the underlying tracing controller.
        /// </summary>
        private AbstractTracingController abstractTracingController;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Created by InitializeComponent and returned as TracingContainer, so the form and its
        /// callers always share this one container.
        /// </summary>
        private TracingContainerDesktop tracingContainerDesktop;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnTrace;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnHelp;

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
                // The previous controller is detached first, so a replaced controller can no
                // longer toggle the Trace button or bring this form to the front.
                if (this.abstractTracingController != null)
                {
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
            get { return this.tracingContainerDesktop; }
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="TracingFormDesktop"/> class.
        /// </summary>
        /// <param name="document">The map document.</param>
        /// <exception cref="ArgumentNullException"><paramref name="document"/></exception>
        public TracingFormDesktop(Document document)
            : base(document)
        {
            // This check runs only after base(document) has run, so the base constructor receives
            // a null document before this guard does.
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.InitializeComponent();
        }

        /// <summary>
        /// OnLoad event handler.
        /// Sets the window icon and disables the Trace button.
        /// </summary>
        /// <param name="e"> OnLoad event args. </param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon("LogicalTracing");
            // The Trace button starts disabled. Only AbstractTracingController_PropertyChanged
            // enables it, so a controller whose condition is already fulfilled at load leaves it
            // disabled until it raises its next change.
            this.btnTrace.Enabled = false;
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

        /// <summary>
        /// Sets the <see cref="Form.Icon"/> property of the dialog.
        /// </summary>
        /// <value>The dialog's icon.</value>
        public System.Drawing.Icon DialogIcon
        {
            set
            {
                // A null icon is ignored and the current icon stays.
                if (value == null)
                {
                    return;
                }

                Icon = value;
            }
        }

        private string dialogHelpContextID = Autodesk.Map.IM.Forms.UserControls.Properties.Resources.Help_NetworkTracerDesktop;

        /// <summary> 
        /// Help ContextID for the form.
        /// Initialized to the GIS help for Tracing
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
                // starts from the desktop help resource.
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
            // DialogResult is set before Close so OnClosed can hand it to Confirmed subscribers.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the Close button.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Same as Trace, with Cancel as the result reported to Confirmed subscribers.
            this.DialogResult = DialogResult.Cancel; 
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the Help button.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Catches the help requested event for the form and opens the help instead
        /// of the context sensitive help popup.
        /// </summary>
        /// <param name="sender">The object who raised the event.</param>
        /// <param name="hlpevent">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        private void TracingFormDesktop_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // F1 is routed here, so it opens the same help as the Help button instead of the
            // context help popup.
            ShowHelp();
        }

        #region ITracingForm Members

        /// <summary>
        /// Fires when the dialog results are confirmed
        /// </summary>
        public event ConfirmedEventHandler Confirmed;

        /// <summary>
        /// Fires after the underlying form has been closed.
        /// </summary>
        public event System.EventHandler<EventArgs> Closed;

        /// <summary>
        /// Raises the <see cref="Confirmed"/> and <see cref="Closed"/> events.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Save the data entered in the form i.e. settings in file
            if (this.AbstractTracingController != null)
            {
                this.AbstractTracingController.SaveSettings();
            }

            // Settings are already saved at this point. Confirmed is raised on every close,
            // whatever the DialogResult, so subscribers must check Result to tell Trace from
            // Close.
            if (Confirmed != null)
            {
                var eventArgs = new ConfirmedEventArgs() { Result = this.DialogResult };
                Confirmed(this, eventArgs);
            }
            
            base.OnClosed(e);
            // This Closed event hides Form.Closed. It is raised after base.OnClosed, so handlers
            // of the inherited event run first.
            if (this.Closed != null)
            {
                this.Closed(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Brings the dialog to the front.
        /// </summary>
        public void BringToFront()
        {
            // Control.BringToFront does not restore a minimized window, so the state is reset
            // first. This method hides the base one, so callers through a Control reference skip
            // the restore.
            if (WindowState == System.Windows.Forms.FormWindowState.Minimized)
            { 
                WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
            
            base.BringToFront();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        void ITracingForm.Show()
        {
            // Explicit implementation so ITracingForm callers get the modeless Form.Show.
            base.Show();
        }
        #endregion

        /// <summary>
        /// Handles the PropertyChanged event of the AbstractTracingController.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void AbstractTracingController_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every controller property change re-evaluates the Trace button. A missing controller
            // or missing container data counts as not ready.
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

            // Each change the controller reports brings the dialog back into view, restoring it if
            // it was minimized.
            this.BringToFront();
        }
        
        /// <summary>
        /// Shows the help for this component.
        /// </summary>
        private void ShowHelp()
        {
            // if the help is not set show the default help page
            if (this.AbstractTracingController != null && 
                this.AbstractTracingController.Document != null && 
                this.AbstractTracingController.Document.ApplicationObject != null)
            {
                // Without a controller, document or application object, help requests do nothing.
                // The setter never stores null or empty, so the default page is used only if the
                // initial resource value is empty.
                if (string.IsNullOrEmpty(this.DialogHelpContextID))
                {
                    this.AbstractTracingController.Document.ApplicationObject.ShowHelp();
                }
                else
                {
                    this.AbstractTracingController.Document.ApplicationObject.ShowHelp(this.DialogHelpContextID);
                }
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TracingFormDesktop));
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnTrace = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tracingContainerDesktop = new TracingContainerDesktop();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();

            // panelButtons
            this.panelButtons.Controls.Add(this.btnHelp);
            this.panelButtons.Controls.Add(this.btnTrace);
            this.panelButtons.Controls.Add(this.btnClose);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";

            // btnHelp
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);

            // btnTrace
            resources.ApplyResources(this.btnTrace, "btnTrace");
            this.btnTrace.Name = "btnTrace";
            this.btnTrace.UseVisualStyleBackColor = true;
            this.btnTrace.Click += new System.EventHandler(this.btnTrace_Click);

            // btnClose
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            // tracingContainerDesktop
            resources.ApplyResources(this.tracingContainerDesktop, "tracingContainerDesktop");
            this.tracingContainerDesktop.Data = null;
            this.tracingContainerDesktop.EnableContainer = true;
            this.tracingContainerDesktop.Name = "tracingContainerDesktop";

            // TracingFormDesktop
            this.AcceptButton = this.btnTrace;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.tracingContainerDesktop);
            this.KeyPreview = true;
            this.Name = "TracingFormDesktop";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.TracingFormDesktop_HelpRequested);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
