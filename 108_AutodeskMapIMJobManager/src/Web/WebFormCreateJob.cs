/*
 * Collects the name, comment and template for a new job in a dialog and checks them before closing
 * with OK, so the caller can read the results through the internal properties. The constructor
 * wraps a fresh JobValidator in a validation wrapper, stamps it with the selected user and the
 * current time, and gathers the templates the user may see. The Load handler then shows those
 * values, fills the template combo box and binds the two text boxes to the wrapper. The OK handler
 * runs its checks in a fixed order and stops at the first one that fails, showing that failure's
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Forms;
using Label = Autodesk.Map.IM.Forms.Label;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using static Autodesk.Map.IM.JobManager.Desktop.FormCreateJob;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.JobManager.Web
{
    /// <summary>
    /// Class for the create job form.
    /// </summary>
    internal class WebFormCreateJob
        : DocumentForm
    {
        /// <summary>
        /// Holds the job data being edited: the text boxes write into its wrapped validator, and
        /// its IsValid and Error values drive the first check on OK.
        /// </summary>
        private readonly DynamicValidationBaseNotifyWrapper<JobValidator> jobWrapper;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cbxJobTemplate;
        private Label lblSelectTemplate;
        private Label lblName;
        private TextBox txtName;
        private Label lblComment;
        private TextBox txtComment;
        private Button btnHelp;
        private Button btnCancel;
        private Button btnOK;
        private Label lblCreationDate;
        private Label lblCreatedBy;

        internal string JobName { get { return this.jobWrapper.WrappedObject.Name; } }

        internal string JobComment { get { return this.jobWrapper.WrappedObject.Commentary; } }

        internal DateTime JobCreatDateTime { get { return this.jobWrapper.WrappedObject.DateCreated; } }

        internal string JobCreater { get { return this.jobWrapper.WrappedObject.UserCreated; } }

        internal JobTemplate JobTemplate
        {
            get
            {
                // No selection yields null, which the OK handler reports as a missing template.
                // Otherwise the selected value is the template ID string added as the item key in
                // the Load handler, and it is used to look up the template on the connection.
                if (string.IsNullOrEmpty(this.cbxJobTemplate.SelectedValue))
                {
                    return null;
                }
                return this.Document.Connection.JobTemplates[this.cbxJobTemplate.SelectedValue];
            }
        }

        /// <summary>
        /// Filled once by InitializeJobTemplates in the constructor and read by the Load handler to
        /// fill the combo box, so it must be complete before Load runs.
        /// </summary>
        private readonly IList<JobTemplate> jobTemplates = new List<JobTemplate>();

        internal WebFormCreateJob(
            Document doc)
            : base(doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }
            // Created before the user and date are set below, since both of those steps write into
            // the wrapped validator.
            this.jobWrapper = new DynamicValidationBaseNotifyWrapper<JobValidator>(
                new JobValidator(this.Document.Connection), this.Document.Connection);
            this.InitializeComponent();
            this.InitializeJobTemplates();
            // Set here so that the Load handler can show them in the labels; the caller later
            // reads them back through JobCreater and JobCreatDateTime.
            this.jobWrapper.WrappedObject.UserCreated = this.Document.Connection.TBSysConnection.SelectedUser.Name;
            this.jobWrapper.WrappedObject.DateCreated = DateTime.Now;
        }

        private void WebCreateJob_Load(
            object sender,
            EventArgs e)
        {
            this.lblCreationDate.Text = string.Format(
                Resources.jobCreationDate, this.jobWrapper.WrappedObject.DateCreated);
            this.lblCreatedBy.Text = string.Format(Resources.jobCreator, this.jobWrapper.WrappedObject.UserCreated);

            // Fill the job templates to the combo box
            foreach (var template in this.jobTemplates)
            {
                this.cbxJobTemplate.Items.Add(template.ID.ToString(), template.Name, template);
            }
            this.cbxJobTemplate.Refresh();

            // Takes the property name from the lambda, so the binding and the attribute lookup
            // both use the name of the validator's Name property.
            string jobName = ReflectionUtilities.GetPropertyName<JobValidator, string>(
                jobValidator => jobValidator.Name);
            // With OnValidation, typed text reaches the wrapper only when the control validates;
            // btnOK is marked as the data bindings submit control in InitializeComponent.
            this.txtName.DataBindings.Add(
                new ControlBinding("Text", jobWrapper, jobName, FormsDataSourceUpdateMode.OnValidation, null));
            // Uses the maximum length of the matching Job attribute; when the attribute gives
            // none, the length falls back to 0, replacing the 32767 set in InitializeComponent.
            this.txtName.MaxLength = AttributeCache.GetAttribute(
                this.Document.Connection, typeof(Job), jobName).GetMaxLength() ?? 0;
            string jobComment = ReflectionUtilities.GetPropertyName<JobValidator, string>(
                jobValidator => jobValidator.Commentary);
            this.txtComment.DataBindings.Add(
                new ControlBinding("Text", jobWrapper, jobComment, FormsDataSourceUpdateMode.OnValidation, null));
            this.txtComment.MaxLength = AttributeCache.GetAttribute(
                this.Document.Connection, typeof(Job), jobComment).GetMaxLength() ?? 0;
        }

        private void btnOK_Click(
            object sender,
            EventArgs e)
        {
            // Checks run in this order: wrapper validation, unique name, selected template, then
            // at least one job-enabled feature class in the template. Each failure shows its
            // message and leaves the form open.
            if (!this.jobWrapper.IsValid)
            {
                this.Application.MessageBox(this.jobWrapper.Error, Resources.jobManager);
                return;
            }
            // The lookup by name is skipped for an empty name, which leaves an empty name to the
            // wrapper validation above. A non-null result means a job with this name already
            // exists.
            if (!string.IsNullOrEmpty(this.jobWrapper.WrappedObject.Name)
                && this.Document.Connection.Jobs[this.jobWrapper.WrappedObject.Name] != null)
            {
                this.Application.MessageBox(Resources.JobManagerJobNameAlreadyExist, Resources.jobManager);
                return;
            }
            if (this.JobTemplate == null)
            {
                this.Application.MessageBox(Resources.selectTemplate, Resources.jobManager);
                return;
            }
            // Rejects a template that has no feature classes, or whose feature classes are all not
            // job enabled.
            if (!this.JobTemplate.FeatureClasses.Any(fc => fc.IsJobEnabled))
            {
                this.Application.MessageBox(Resources.JobTemplateWithoutJobEnabledFc, Resources.jobManager);
                return;
            }
            // Closing with OK is the signal for the caller to read JobName, JobComment and
            // JobTemplate.
            this.Close(System.Windows.Forms.DialogResult.OK);
        }

        private void btnCancel_Click(
            object sender,
            EventArgs e)
        {
            this.Close(System.Windows.Forms.DialogResult.Cancel);
        }

        private void btnHelp_Click(
            object sender,
            EventArgs e)
        {
            this.Application.ShowHelp(Resources.help_FormCreateJob);
        }

        private void InitializeJobTemplates()
        {
            foreach (JobTemplate template in this.Document.Connection.JobTemplates)
            {
                // A template is kept only when ContainsUserGroup reports that its restriction list
                // does not contain the selected user's groups.
                if (!template.UserGroupRestrictionList.ContainsUserGroup(
                    this.Document.Connection.TBSysConnection.SelectedUser.UserGroups))
                {
                    this.jobTemplates.Add(template);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(
            bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebFormCreateJob));
            this.label1 = new Label();
            this.cbxJobTemplate = new ComboBox();
            this.lblSelectTemplate = new Label();
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblComment = new Label();
            this.txtComment = new TextBox();
            this.btnHelp = new Button();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.lblCreationDate = new Label();
            this.lblCreatedBy = new Label();
            resources.ApplyResources(this.label1, "label1");
            this.cbxJobTemplate.AllowSelectionChangedEvent = true;
            resources.ApplyResources(this.cbxJobTemplate, "cbxJobTemplate");
            resources.ApplyResources(this.lblSelectTemplate, "lblSelectTemplate");
            resources.ApplyResources(this.lblName, "lblName");
            this.txtName.AllowDoubleClickEvent = null;
            this.txtName.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.MaxLength = 32767;
            resources.ApplyResources(this.lblComment, "lblComment");
            this.txtComment.AllowDoubleClickEvent = null;
            this.txtComment.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.MaxLength = 32767;
            this.txtComment.MultiLine = true;
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.btnOK.IsDataBindingsSubmitControl = true;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            resources.ApplyResources(this.lblCreationDate, "lblCreationDate");
            resources.ApplyResources(this.lblCreatedBy, "lblCreatedBy");
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "lblCreationDate";
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxJobTemplate);
            this.Controls.Add(this.lblSelectTemplate);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblCreationDate);
            this.Controls.Add(this.lblCreatedBy);
            resources.ApplyResources(this, "$this");

            this.Load += new EventHandler(this.WebCreateJob_Load);
        }
        #endregion
    }
}
