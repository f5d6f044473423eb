/*
 * Modal dialog that collects the name and caption of a new domain and checks them before
 * returning. SetUpDataBindings wraps a DomainValidator for the given connection in a
 * DynamicValidationBaseNotifyWrapper, binds the two text boxes to it and feeds its errors to the
 * ErrorProvider. The load handler caps input lengths from the Domain field metadata. The OK
 * handler keeps the dialog open while the wrapper is invalid; after the dialog returns, the caller
 * reads DomainName and DomainCaption from the wrapped validator.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Util.Help;
using Button = System.Windows.Forms.Button;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.Administrator
{
	public class CreateDomainForm : Form
	{
		#region Windows Form Constructor/Destructor
		private System.Windows.Forms.Label lblObjectClassName;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.Button butCancel;
		private TextBox tbxDomainTableName;
		private System.Windows.Forms.Label label1;
		private TextBox tbxDomainCaption;
		private Button button1;
		private System.ComponentModel.IContainer components;

		private TBConnection tbconnection;
		private ErrorProvider errorProvider1;

		/// <summary>
		/// Holds the entered values and their validation errors; it is created in
		/// SetUpDataBindings, so it is null until the constructor reaches that call.
		/// </summary>
		private DynamicValidationBaseNotifyWrapper<DomainValidator> domainValidatorWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateDomainForm"/> class.
        /// </summary>
        /// <param name="connection">Layer or Schema.</param>
        public CreateDomainForm(TBConnection connection)
        {
            tbconnection = connection;
            // The controls must exist before SetUpDataBindings attaches bindings to them, so this
            // order matters.
            InitializeComponent();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
            Icon = ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.Administrator.Properties.Resources.TopobaseAdminIconName);
            SetUpDataBindings();
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="T:System.Windows.Forms.Form"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources. </param>
        protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateDomainForm));
            this.lblObjectClassName = new System.Windows.Forms.Label();
            this.tbxDomainTableName = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxDomainCaption = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblObjectClassName
            // 
            resources.ApplyResources(this.lblObjectClassName, "lblObjectClassName");
            this.lblObjectClassName.Name = "lblObjectClassName";
            // 
            // tbxDomainTableName
            // 
            resources.ApplyResources(this.tbxDomainTableName, "tbxDomainTableName");
            this.tbxDomainTableName.Name = "tbxDomainTableName";
            this.tbxDomainTableName.Leave += new System.EventHandler(this.tbxDomainTableName_Leave);
            // 
            // butOK
            // 
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.butOK, "butOK");
            this.butOK.Name = "butOK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.butCancel, "butCancel");
            this.butCancel.Name = "butCancel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbxDomainCaption
            // 
            resources.ApplyResources(this.tbxDomainCaption, "tbxDomainCaption");
            this.tbxDomainCaption.Name = "tbxDomainCaption";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // CreateDomainForm
            // 
            this.AcceptButton = this.butOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.butCancel;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbxDomainCaption);
            this.Controls.Add(this.tbxDomainTableName);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.lblObjectClassName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateDomainForm";
            this.Load += new System.EventHandler(this.CreateDomainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void button1_Click( object sender, EventArgs e )
		{
            HelpUtility.ShowDesktopHelp(this, Properties.Resources.help_CreateDomainForm);
		}

		private void CreateDomainForm_Load( object sender, EventArgs e )
		{
            // GetValueOrDefault yields 0 when the Domain field has no known maximum, which a
            // WinForms TextBox treats as no set limit.
            tbxDomainTableName.MaxLength = AttributeCache.GetAttribute(tbconnection, typeof(Domain), ReflectionUtilities.GetPropertyName<Domain, string>(domain => domain.Name)).GetMaxLength().GetValueOrDefault();
            tbxDomainCaption.MaxLength = AttributeCache.GetAttribute(tbconnection, typeof(Domain), ReflectionUtilities.GetPropertyName<Domain, string>(domain => domain.Caption)).GetMaxLength().GetValueOrDefault();
		}
		
		private void CreateDomainForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Detaches both text boxes when the dialog closes. The wrapper field survives, so
			// DomainName and DomainCaption stay readable afterwards.
			tbxDomainTableName.DataBindings.Clear();
			tbxDomainCaption.DataBindings.Clear();
		}

        /// <summary>
        /// Gets the name of the created domain.
        /// </summary>
        public string DomainName { get { return domainValidatorWrapper.WrappedObject.Name; } }
        /// <summary>
        /// Gets the caption of the created domain.
        /// </summary>
        public string DomainCaption { get { return domainValidatorWrapper.WrappedObject.Caption; } }

		#region Button Handlers
		/// <summary>
		/// Tries to save the domain.
		/// Closes the window, if it was successful
		/// </summary>
		/// <param name="sender">Unused</param>
		/// <param name="e">Unused</param>
		private void butOK_Click( object sender, EventArgs e )
		{
			// butOK has DialogResult OK, so a click would close the dialog; setting None keeps it
			// open while any bound value is invalid.
			if (!domainValidatorWrapper.IsValid)
			{
				// When NotifyInvalidProperties returns false, the wrapper's Error text is shown in
				// a task dialog that names the rejected domain.
				if (!domainValidatorWrapper.NotifyInvalidProperties())
				{
					TaskDialog.Show(this, string.Format(Properties.Resources.ErrorCouldNotCreateDomain, domainValidatorWrapper.WrappedObject.Name), ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, domainValidatorWrapper.Error, false);
				}
				DialogResult = DialogResult.None;
			}
			else
				DialogResult = DialogResult.OK;
		}
		#endregion Button Handlers

		private void tbxDomainTableName_Leave( object sender, EventArgs e )
		{
			// There is nothing to do if the wrapper has not been created yet.
			if (domainValidatorWrapper == null)
			{
				return;
			}
			string nameProperty = ReflectionUtilities.GetPropertyName<DomainValidator, string>(val => val.Name);
			// The caption is filled in only when a name was typed, the wrapper reports no error
			// for Name and the caption is still empty. For example, water pipes becomes Water
			// Pipes, while an all-caps word such as PIPE is left as it is.
			if (!string.IsNullOrEmpty(domainValidatorWrapper.WrappedObject.Name)
				&& string.IsNullOrEmpty(domainValidatorWrapper[nameProperty])
				&& string.IsNullOrEmpty(domainValidatorWrapper.WrappedObject.Caption))
			{
				//Let the system provide us with a propper Title
				domainValidatorWrapper.WrappedObject.Caption = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(domainValidatorWrapper.WrappedObject.Name);
			}
		}

		private void SetUpDataBindings()
		{
			var domainValidator = new DomainValidator(tbconnection);

			domainValidatorWrapper = new DynamicValidationBaseNotifyWrapper<DomainValidator>(domainValidator);

			// The name is pushed to the wrapper on every keystroke, while the caption uses the
			// binding's default update mode.
			tbxDomainTableName.DataBindings.Add(new Binding("Text", domainValidatorWrapper, "Name", false, DataSourceUpdateMode.OnPropertyChanged));
			tbxDomainCaption.DataBindings.Add(new Binding("Text", domainValidatorWrapper, "Caption"));
			errorProvider1.DataSource = domainValidatorWrapper;
			// Closing is hooked here rather than in InitializeComponent; its handler removes the
			// bindings added above.
			Closing += CreateDomainForm_Closing;
		}
	}
}
