/*
 * A dialog that asks for a report name and caption, either to create a report or to rename one in
 * edit mode. Both text boxes are data-bound to a nested ReportValidator. Each property set on the
 * validator re-runs the rules declared as attributes on that property, and the form's
 * ErrorProvider shows their messages. One of those rules queries TB_RPT_REPORT for an existing
 * report with the same name, ignoring case. The Create button closes the dialog with OK only when
 * the validator reports it is valid, after which callers read ReportName and ReportCaption.
 */
using System;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using System.Linq.Expressions;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Gis.Map.HiPPI;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using System.Resources;

namespace Autodesk.Map.IM.Forms.Report
{
    /// <summary>
    /// Create Report
    /// </summary>
    internal partial class CreateReport : Form
    {

        #region CreateReport

        /// <summary>
        /// Connection
        /// </summary>
        private Autodesk.Map.IM.Data.Provider.Connection mConnection;

        /// <summary>
        /// Default Report Name
        /// </summary>
        private string mDefaultReportName;

        /// <summary>
        /// Default Report Caption
        /// </summary>
        private string mDefaultReportCaption;

        /// <summary>
        /// IsEditMode
        /// </summary>
        private bool mIsEditMode;

        /// <summary>
        /// Controller
        /// </summary>
        private ReportValidator mReportValidator;

        /// <summary>
        /// Initialize new Instance Create Report
        /// </summary>
        public CreateReport([NotNull] Autodesk.Map.IM.Data.Provider.Connection connection, [CanBeNull] string defaultReportName, [CanBeNull] string defaultReportCaption, bool isEditMode = false)
        {
            // The connection is checked before anything else, because Initialize and the validator
            // both need it.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // InitializeComponent must run first: the error icon setup and Initialize both use the
            // designer-created controls.
            InitializeComponent();

            HiDpi.LoadErrorIconDPIAware(this.TextBoxErrorProvider);

            this.mConnection = connection;
            this.mDefaultReportName = defaultReportName;
            this.mDefaultReportCaption = defaultReportCaption;
            this.mIsEditMode = isEditMode;

            // Initialize runs last because it reads the connection, the defaults and the edit flag
            // assigned just above.
            Initialize();
        }

        /// <summary>
        /// ReportName
        /// </summary>
        public string ReportName
        {
            get
            {
                // This reflects what the user typed, because txtName is bound to the validator. It
                // is only usable after the constructor has run Initialize.
                return mReportValidator.Name;
            }
        }

        /// <summary>
        /// ReportCaption
        /// </summary>
        public string ReportCaption
        {
            get
            {
                return mReportValidator.Caption;
            }
        }

        /// <summary>
        /// Initialize Controls
        /// </summary>
        private void Initialize()
        {
            this.mReportValidator = new ReportValidator(mConnection);

            // IsEditMode is given to the validator before Name is assigned at the next step. The
            // uniqueness rule accepts any name in edit mode, so the report's own existing name is
            // not flagged as a duplicate. The default caption is only preset here. In create mode
            // it is ignored and the caption starts empty.
            if (this.mIsEditMode)
            {
                this.txtName.Enabled = false;
                mReportValidator.IsEditMode = this.mIsEditMode;
                this.Text = Resources.RenameReportTitle;
                mReportValidator.Caption = this.mDefaultReportCaption;
            }
            // Assigning Name triggers validation at once, so a default name that already exists
            // shows an error as soon as the dialog opens.
            mReportValidator.Name = this.mDefaultReportName;

            // Get the max length of name
            this.txtName.MaxLength = AttributeCache.GetAttribute(this.mConnection, "TB_RPT_REPORT", "NAME").GetMaxLength().GetValueOrDefault(255);
            // The limits come from the column metadata of TB_RPT_REPORT. 255 is used when the
            // column reports no maximum length.
            this.txtCaption.MaxLength = AttributeCache.GetAttribute(this.mConnection, "TB_RPT_REPORT", "CAPTION").GetMaxLength().GetValueOrDefault(255);

            // Binding the text boxes to the controller
            this.txtName.DataBindings.Add("Text", mReportValidator, ReflectionUtilities.GetPropertyName((ReportValidator reportVal) => reportVal.Name));
            // The bound property name is taken from a lambda rather than a literal, so the binding
            // follows the property if it is renamed.
            this.txtCaption.DataBindings.Add("Text", mReportValidator, ReflectionUtilities.GetPropertyName((ReportValidator reportVal) => reportVal.Caption));

            // Binding the error providers to the controller
            TextBoxErrorProvider.DataSource = mReportValidator;
        }

        /// <summary>
        /// Create the report
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
			// In create mode, an empty caption takes the name. Example: name "Pipes" with an empty
			// caption sets the caption to "Pipes". That assignment also updates txtCaption through
			// the binding.
			if (!this.mReportValidator.IsEditMode && !String.IsNullOrEmpty(this.mReportValidator.Name))
			{
				if (String.IsNullOrEmpty(this.mReportValidator.Caption))
				{
					this.mReportValidator.Caption = this.mReportValidator.Name;
				}
			}

            // When validation fails, DialogResult stays unset. The dialog stays open and the
            // ErrorProvider shows the failing fields.
            if (this.mReportValidator.IsValid)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Cancel the report
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal form, so no explicit Close call is needed.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Open Help
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_ReportNewEditDialog);
        }

        #endregion

        #region Controller

        /// <summary>
        /// Class ReportValidator
        /// </summary>
        internal class ReportValidator : ValidationBaseNotify, IExposeConnection
        {
            /// <summary>
            /// Connection
            /// </summary>
            private Connection mConnection;

            /// <summary>
            /// Name
            /// </summary>
            private string mName;

            /// <summary>
            /// Name
            /// </summary>
            private string mCaption;

            /// <summary>
            /// Initialize New instance ReportValidator
            /// </summary>
            public ReportValidator([NotNull] Connection connection)
            {
                if (connection == null)
                {
                    throw new ArgumentNullException("connection");
                }

                this.mConnection = connection;
            }

            /// <summary>
            /// Name
            /// </summary>
            [AttributeValidationRule("TB_RPT_REPORT", "NAME")]
            [RequiredStringValidationRule()]
            [ReportNameContainsValidationAttribute()]
            public string Name
            {
                get {
                    return mName;
                }
                set {
                    mName = value;
                    // Every set, including the one from the data binding on each edit, re-runs the
                    // Name rules: the column rule, required string, and the uniqueness check.
                    NotifyAndValidate(ReflectionUtilities.GetPropertyName((ReportValidator nameValue) => nameValue.Name));
                }
            }

            /// <summary>
            /// Caption
            /// </summary>
            [AttributeValidationRule("TB_RPT_REPORT", "CAPTION")]
            public string Caption
            {
                get 
                {
                   return mCaption;
                }
                set 
                {
                   // Caption has only the column rule, so an empty caption passes. btnCreate_Click
                   // fills it from the name in create mode.
                   mCaption = value;
                   NotifyAndValidate(ReflectionUtilities.GetPropertyName((ReportValidator captionValue) => captionValue.Caption));             
                 }
            }

            /// <summary>
            /// Is Edit Mode
            /// </summary>
            public bool IsEditMode { get; set; }

            /// <summary>
            /// Connection
            /// </summary>
            public Connection Connection
            {
                get {
                    return mConnection;
                }
            }
        }

        /// <summary>
        /// Report Name Contains
        /// </summary>
        internal class ReportNameContainsValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
        {
            /// <summary>
            /// Constructor ReportNameContainsValidationAttribute 
            /// </summary>
            public ReportNameContainsValidationAttribute()
                : base()
            {
                // never cachen, because the delegate hold a reference the control.
                CanValidationRulesBeCached = false;
            }

            // define the propperty How structures the target Instance.
            /// <summary>
            /// Target Instance
            /// </summary>
            public WeakReference TargetInstance { get; set; }

            /// <summary>
            /// Validation if the current Report Name contains the string typed in
            /// </summary>
            protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
            {
                // The target validator is read when the delegate is created, and the delegate
                // keeps a reference to it. This is why the constructor turns off caching of these
                // rules.
                ReportValidator InternalCreateCommentValidator = TargetInstance.Target as ReportValidator;
                return delegate(object sender, CustomValidationEventArgs e)
                {
                    string tempName = InternalCreateCommentValidator.Name;

                    // An empty name, or edit mode, counts as valid here. Empty names are left to
                    // the required string rule on the property.
                    if (String.IsNullOrEmpty(tempName) | InternalCreateCommentValidator.IsEditMode == true)
                    {
                        e.IsValid = true;
                    }
                    else
                    {
                        // The name is trimmed and upper-cased. Example: " pipes " is compared as
                        // "PIPES" against upper(name), so it matches a stored "Pipes".
                        tempName = tempName.Trim().ToUpper();

                        Autodesk.Map.IM.Data.Provider.Connection tempData = InternalCreateCommentValidator.Connection;
                        if (tempData == null)
                        {
                            e.IsValid = true;
                        }
                        else
                        {
                            // Counts reports whose upper-cased name equals the parameter bound to
                            // :p1.
                            long tempQuery = new ConnectionTools(tempData).LngValue(string.Format("select count(*) from {0} where upper(name)=:p1", "TB_RPT_REPORT"), 0L, new object[] { tempName.ToUpper() });

                            // Zero matches means the name is free. Any count above zero fails the
                            // rule with the duplicate-name message.
                            if (tempQuery == 0)
                            {
                                e.IsValid = true;
                            }
                            else
                            {
                                e.ErrorMessage = Resources.AReportWithThisNameAllreadyExists;
                                e.IsValid = false;
                            }
                        }
                    }
                };
            }
        }

        #endregion
    }
}
