/*
 * Collects the name, comment and template for a new job in a modal dialog. All values live in a
 * JobValidator held by a validation wrapper: the constructor fills the template list and sets
 * defaults for creator, date and template, and the Load handler binds the controls and the error
 * provider to that wrapper. On OK the wrapper's attribute rules run first, then the name must be
 * unused and the chosen template must have a job-enabled feature class before DialogResult becomes
 * OK. The caller then reads the result through the internal properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using DocumentForm = Autodesk.Map.IM.Forms.Desktop.DocumentForm;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.JobManager;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.JobManager.Desktop
{
    #region Class FormCreateJob

    internal partial class FormCreateJob : DocumentForm
    {
        #region local Vars

        /// <summary>
        /// Single source of truth for the dialog: every bound control writes into its JobValidator,
        /// and the properties below read back from it.
        /// </summary>
        private readonly DynamicValidationBaseNotifyWrapper<JobValidator> jobWrapper;

        /// <summary>
        /// Filled once by InitializeJobTemplates in the constructor; it serves both as the combo's
        /// data source and as the lookup list for the JobTemplate property.
        /// </summary>
        private readonly IList<JobTemplate> jobTemplates = new List<JobTemplate>();
                
        #endregion

        #region Konstruktoren

        #region Designer Konstruktor

        /// <summary>
        /// The error flag makes any call from code a compile error, so only the designer can use
        /// this constructor.
        /// </summary>
        [Obsolete("Only for the designer", true)]
        public FormCreateJob()
        {
            this.InitializeComponent();
        }

        #endregion

        #region private Konstruktor
        /// <summary>
        /// Creates the form for the given document
        /// </summary>
        /// <param name="doc">Document</param>
        internal FormCreateJob(Document doc)
            : base(doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            Icon = Icons.GetWindowIcon("JobManager16");
            // The same connection goes to the validator, which exposes it to the name rule through
            // IExposeConnection, and to the wrapper.
            this.jobWrapper = new DynamicValidationBaseNotifyWrapper<JobValidator>(new JobValidator(Document.Connection),Document.Connection);

            this.InitializeComponent();
            // Passed by ref, so the helper is able to assign a different ErrorProvider to the
            // field; this happens after InitializeComponent has created it.
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.errorProvider);
            // Must run before the default template is picked below, because that reads
            // jobTemplates.
            InitializeJobTemplates();
            jobWrapper.WrappedObject.UserCreated = Document.Connection.TBSysConnection.SelectedUser.Name;
            jobWrapper.WrappedObject.DateCreated = DateTime.Now;
            // With templates of IDs 7 and 9, JobTemplateID becomes 7 and the combo shows it
            // through its SelectedValue binding; with no templates it stays 0, so JobTemplate
            // returns null and OK reports selectTemplate.
            if (jobTemplates.Count > 0) jobWrapper.WrappedObject.JobTemplateID = jobTemplates[0].ID;
        }
        #endregion

        #endregion
        
        #region Properties
        /// <summary>
        /// Encapsulates the job name
        /// </summary>
        internal string JobName
        {
            get 
            {
                return jobWrapper.WrappedObject.Name; 
            }
        }

        /// <summary>
        /// Encapsulates job commentary
        /// </summary>
        internal string JobComment
        {
            get 
            {
                return jobWrapper.WrappedObject.Commentary;
            }
        }

        /// <summary>
        /// Encapsulates the Create Date of the Job
        /// </summary>
        internal DateTime JobCreatDateTime
        {
            get 
            {
                return jobWrapper.WrappedObject.DateCreated;            
            }
        }

        /// <summary>
        /// Encapsulates the creater of the Job
        /// </summary>
        internal string JobCreater
        {
            get 
            {
                return jobWrapper.WrappedObject.UserCreated;
            }
        }

        /// <summary>
        /// Gets the job template for the job
        /// </summary>
        internal JobTemplate JobTemplate
        {
            get 
            {
                // An ID of 0 means no template is chosen.
                if (jobWrapper.WrappedObject.JobTemplateID == 0)
                    return null;
                // The ID is only ever set from entries of jobTemplates, either here in the
                // constructor or through the combo whose ValueMember is ID; First throws if
                // nothing matches.
                return jobTemplates.Where(jobTemplate => jobTemplate.ID == jobWrapper.WrappedObject.JobTemplateID).First(); //because of selected index changed new JobTemplate is there
            }
        }

        #endregion

        /// <summary>
        /// Plain property bag whose attributes declare the validation rules the wrapper evaluates;
        /// Commentary, UserCreated and DateCreated reuse the rules of the Job layer attributes of
        /// the same names, and JobTemplateID has no rule.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
	    internal class JobValidator : IExposeConnection
        {
            private readonly Data.TBConnection connection;

            public JobValidator(Data.TBConnection connection)
            {
                this.connection = connection;
            }

		    [JobNameValidityExceptNullAttribute]
            public string Name { get; set; }

		    [UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Data.Jobs3.Job), "Commentary")]
            public string Commentary { get; set; }

            [UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Data.Jobs3.Job), "UserCreated")]
            public string UserCreated { get; set; }

            [UnderlyingLayerValidationRuleAttribute(typeof(Autodesk.Map.IM.Data.Jobs3.Job), "DateCreated")]
            public DateTime DateCreated { get; set; }

            public long JobTemplateID { get; set; }

            /// <summary>
            /// Lets the name rule reach the connection through the IExposeConnection interface.
            /// </summary>
            public Data.Provider.Connection Connection
            {
                get
                {
                    return this.connection;
                }
            }
        }

        /// <summary>
        /// Checks a job name against the schema rules of the Job layer's Name attribute.
        /// </summary>
        private class JobNameValidityExceptNullAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {
	        public JobNameValidityExceptNullAttribute()
            {
                // Caching is off; each delegate built below captures the connection of its own
                // target instance.
                CanValidationRulesBeCached = false;
            }

            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
            {
				// Read once when the delegate is created; the cast requires the target to
				// implement IExposeConnection, as JobValidator does.
				Data.Provider.Connection conn = ((IExposeConnection)TargetInstance.Target).Connection;

				return (sender, e) =>
				{
					Data.Attribute attr = Data.DataValidation.AttributeCache.GetAttribute(conn, typeof(Data.Jobs3.Job), "Name");
					Data.DAL.Schema.AttributeValidationResult result = attr.IsValid(e.TargetValue);
					// NullableError counts as valid, so an empty name passes this rule; the
					// uniqueness check in btnOK_Click also skips empty names.
					e.IsValid = (result == Data.DAL.Schema.AttributeValidationResult.Succeed || result == Data.DAL.Schema.AttributeValidationResult.NullableError);
					// Set on every run, also when the value is valid.
					e.ErrorMessage = attr.GetValidationErrorMessage(result, true, true);
				};
            }

            #region IPropertyValidationRuleWithTargetAttribute Members

            public WeakReference TargetInstance { get; set; }

            #endregion
        }


        #region FormCreateJob Events

        private void FormCreateJob_Load(object sender, EventArgs e)
        {
            // Lets validation errors from the wrapper appear next to the controls bound to it.
            this.errorProvider.DataSource = this.jobWrapper;
            
            // The lambda yields the property name "DateCreated"; formatting is enabled so the
            // Format handler can place the value into the jobCreationDate resource text.
            string key = ReflectionUtilities.GetPropertyName<JobValidator, DateTime>(jobValidator => jobValidator.DateCreated);
            Binding binding = new Binding("Text", this.jobWrapper, key, true, DataSourceUpdateMode.OnPropertyChanged);
            binding.Format += (s, args) => { args.Value = string.Format(Properties.Resources.jobCreationDate, args.Value); };
            this.lblCreationDateTitel.DataBindings.Add(binding);

            key = ReflectionUtilities.GetPropertyName<JobValidator, string>(jobValidator => jobValidator.UserCreated);
            Binding binding2 = new Binding("Text", this.jobWrapper, key, true, DataSourceUpdateMode.OnPropertyChanged);
            binding2.Format += (s, args) => { args.Value = string.Format(Properties.Resources.jobCreator, args.Value); };
            this.lblCreatorTitel.DataBindings.Add(binding2);

            // The data source is set before SelectedValue is bound, so the preselected template ID
            // can be matched to an item.
            this.cbxJobTemplate.DataSource = this.jobTemplates;
            this.cbxJobTemplate.DataBindings.Add(new Binding("SelectedValue", this.jobWrapper, "JobTemplateID", false, DataSourceUpdateMode.OnPropertyChanged));

            key = ReflectionUtilities.GetPropertyName<JobValidator, string>(jobValidator => jobValidator.Name);
            this.txtName.DataBindings.Add(new Binding("Text", this.jobWrapper, key, false, DataSourceUpdateMode.OnPropertyChanged));
            // The length comes from the schema; when it defines none, 0 is used, which WinForms
            // treats as no specific limit.
            this.txtName.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(Autodesk.Map.IM.Data.Jobs3.Job), key).GetMaxLength() ?? 0;

            key = ReflectionUtilities.GetPropertyName<JobValidator, string>(jobValidator => jobValidator.Commentary);
            this.txtComment.DataBindings.Add(new Binding("Text", this.jobWrapper, key, false, DataSourceUpdateMode.OnPropertyChanged));
            this.txtComment.MaxLength = AttributeCache.GetAttribute(Document.Connection, typeof(Autodesk.Map.IM.Data.Jobs3.Job), key).GetMaxLength() ?? 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The dialog stays open on invalid input; only when NotifyInvalidProperties returns
            // false is a message shown with the wrapper's Error text.
            if (!this.jobWrapper.IsValid)
            {
                if (!this.jobWrapper.NotifyInvalidProperties())
                {
                    TaskDialog.Show(this,
                        Properties.Resources.ErrorJobSettingsInvalid,
                        Properties.Resources.jobManager,
                        TaskDialogButtons.OK,
                        TaskDialogIcons.Error,
                        this.jobWrapper.Error,
                        false);
                }

                return;
            }

            // Cleared first so that only the error from the check below remains visible.
            this.errorProvider.Clear();

            //job names must be unique in one sde / fdo
            if (!string.IsNullOrEmpty(jobWrapper.WrappedObject.Name) && Document.Connection.Jobs[jobWrapper.WrappedObject.Name] != null)
            {
                // Empty names skip this uniqueness check.
                this.errorProvider.SetError(this.txtName, Properties.Resources.CreateJobErrorJobNameAlreadyExists);
            }
            else if (JobTemplate == null)
            {
                // Reached when the template ID is 0, for example when the user may see no
                // template.
                this.errorProvider.SetError(this.cbxJobTemplate, Properties.Resources.selectTemplate);
            }
            else if (!JobTemplate.FeatureClasses.Any(fc => fc.IsJobEnabled))
            {
                // A template counts as usable only if at least one of its feature classes is
                // job-enabled.
                this.errorProvider.SetError(this.cbxJobTemplate, Properties.Resources.JobTemplateWithoutJobEnabledFc);
            }
            else
            {
                // Setting DialogResult closes the modal dialog, after which the caller reads
                // JobName, JobComment and JobTemplate.
                this.DialogResult = DialogResult.OK;
                return;
            }
        }

        #endregion

        /// <summary>
        /// Shows the context sensitive help topic for this form
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            this.Application.ShowHelp(Properties.Resources.help_FormCreateJob);
        }

        /// <summary>
        /// Load the JobTemplates List
        /// </summary>
        private void InitializeJobTemplates()
        {
            foreach (JobTemplate jobTemplate in Document.Connection.JobTemplates)
            {
                // A template is kept only when ContainsUserGroup returns false for the selected
                // user's groups; the others never reach the combo or the JobTemplate lookup.
                if (!jobTemplate.UserGroupRestrictionList.ContainsUserGroup(Document.Connection.TBSysConnection.SelectedUser.UserGroups))
                    this.jobTemplates.Add(jobTemplate);
            }
        }
    }
    #endregion
}
