/*
 * Modal dialog for editing a report's named parameters, with edits applied straight to the report.
 * Init fills the list box with the report's own Parameter objects and shows the dialog. Adding
 * asks for a name through an input box checked by the nested ParameterNameValidator and its
 * duplicate-name rule. Removing takes the selected parameter out of both the list and the report.
 * Typing in the text box writes the value back to the selected parameter, but only when it passes
 * the CONTENT column's validation. The mReport field, set by Init, is shared by every handler.
 */
using Label = System.Windows.Forms.Label;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Report;

	internal class ParameterDialog : Form
	{
		private IContainer components;
		
		/// <summary>
		/// Each control property wires its event handler in the setter: the old control is detached
		/// and the new one attached, so assigning a control in InitializeComponent also hooks its
		/// handler. Removal works because a fresh delegate to the same method on the same instance
		/// compares equal. Synchronized makes the setter lock on the dialog instance.
		/// </summary>
		internal virtual Button ButtonAdd
		{
			get
			{
				return _ButtonAdd;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.ButtonAdd_Click);
				if (this._ButtonAdd != null)
				{
					this._ButtonAdd.Click -= handler;
				}
				this._ButtonAdd = value;
				if (this._ButtonAdd != null)
				{
					this._ButtonAdd.Click += handler;
				}
			}
		}
		
		internal virtual Button ButtonRemove
		{
			get
			{
				return _ButtonRemove;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.ButtonRemove_Click);
				if (this._ButtonRemove != null)
				{
					this._ButtonRemove.Click -= handler;
				}
				this._ButtonRemove = value;
				if (this._ButtonRemove != null)
				{
					this._ButtonRemove.Click += handler;
				}
			}
		}
		
		internal virtual TextBox TextValue
		{
			get
			{
				return _TextValue;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.TextValue_TextChanged);
				if (this._TextValue != null)
				{
					this._TextValue.TextChanged -= handler;
				}
				this._TextValue = value;
				if (this._TextValue != null)
				{
					this._TextValue.TextChanged += handler;
				}
			}
		}
		
		internal virtual Label LabelValue
		{
			get
			{
				return _LabelValue;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._LabelValue = value;
			}
		}
		
		internal virtual Button ButtonClose
		{
			get
			{
				return _ButtonClose;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.ButtonClose_Click);
				if (this._ButtonClose != null)
				{
					this._ButtonClose.Click -= handler;
				}
				this._ButtonClose = value;
				if (this._ButtonClose != null)
				{
					this._ButtonClose.Click += handler;
				}
			}
		}
		
		internal virtual Button Button1
		{
			get
			{
				return _Button1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.Button1_Click);
				if (this._Button1 != null)
				{
					this._Button1.Click -= handler;
				}
				this._Button1 = value;
				if (this._Button1 != null)
				{
					this._Button1.Click += handler;
				}
			}
		}
		
		internal virtual ErrorProvider ParameterErrorProvider
		{
			get
			{
				return _ParameterErrorProvider;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._ParameterErrorProvider = value;
			}
		}
		
		internal virtual ListBox ListParameter
		{
			get
			{
				return _ListParameter;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = new EventHandler(this.ListParameter_SelectedIndexChanged);
				if (this._ListParameter != null)
				{
					this._ListParameter.SelectedIndexChanged -= handler;
				}
				this._ListParameter = value;
				if (this._ListParameter != null)
				{
					this._ListParameter.SelectedIndexChanged += handler;
				}
			}
		}

		/// <summary>
		/// The components container owns the ErrorProvider, so disposing it releases the provider
		/// along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Creates the controls through their properties so their handlers get attached, then
		/// applies localized text and layout from the resources. ControlBox is turned off, which
		/// leaves the close button as the dialog's way out.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ParameterDialog));
			this.ButtonAdd = new Button();
			this.ButtonRemove = new Button();
			this.TextValue = new TextBox();
			this.LabelValue = new Label();
			this.ButtonClose = new Button();
			this.ListParameter = new ListBox();
			this.Button1 = new Button();
			this.ParameterErrorProvider = new ErrorProvider(this.components);
			((ISupportInitialize)this.ParameterErrorProvider).BeginInit();
			base.SuspendLayout();
			componentResourceManager.ApplyResources(this.ButtonAdd, "ButtonAdd");
			this.ButtonAdd.Name = "ButtonAdd";
			componentResourceManager.ApplyResources(this.ButtonRemove, "ButtonRemove");
			this.ButtonRemove.Name = "ButtonRemove";
			componentResourceManager.ApplyResources(this.TextValue, "TextValue");
			this.TextValue.Name = "TextValue";
			componentResourceManager.ApplyResources(this.LabelValue, "LabelValue");
			this.LabelValue.Name = "LabelValue";
			componentResourceManager.ApplyResources(this.ButtonClose, "ButtonClose");
			this.ButtonClose.Name = "ButtonClose";
			componentResourceManager.ApplyResources(this.ListParameter, "ListParameter");
			this.ListParameter.Name = "ListParameter";
			componentResourceManager.ApplyResources(this.Button1, "Button1");
			this.Button1.Name = "Button1";
			this.Button1.UseVisualStyleBackColor = true;
			this.ParameterErrorProvider.ContainerControl = this;

			componentResourceManager.ApplyResources(this, "$this");
			base.ControlBox = false;
			base.Controls.Add(this.Button1);
			base.Controls.Add(this.ButtonClose);
			base.Controls.Add(this.LabelValue);
			base.Controls.Add(this.TextValue);
			base.Controls.Add(this.ButtonRemove);
			base.Controls.Add(this.ButtonAdd);
			base.Controls.Add(this.ListParameter);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Name = "ParameterDialog";
			base.ShowIcon = false;
			((ISupportInitialize)this.ParameterErrorProvider).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public ParameterDialog()
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, because the error provider does not exist before it
			// runs.
			Autodesk.Gis.Map.HiPPI.HiDpi.LoadErrorIconDPIAware(this.ParameterErrorProvider);

		}
		
		/// <summary>
		/// Loads the report's parameters, configures the value box and blocks in ShowDialog until
		/// the user closes the dialog.
		/// </summary>
		public void Init(Autodesk.Map.IM.Forms.Report.Definition.Report report)
		{
			this.mReport = report;
			this.ListParameter.Items.Clear();
			IEnumerator enumerator = default;
			try
			{
				enumerator = this.mReport.Parameters.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Parameter value = (Parameter)enumerator.Current;
					this.ListParameter.Items.Add(value);
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}

			// The text box is enabled before index 0 is selected; that selection fires
			// ListParameter_SelectedIndexChanged, which copies the first parameter's value into
			// the box.
			if (this.ListParameter.Items.Count > 0)
			{
				this.TextValue.Enabled = true;
				this.ListParameter.SelectedIndex = 0;
			}
			else
			{
				this.TextValue.Enabled = false;
			}
			// GetValueOrDefault gives 0 when the CONTENT attribute has no maximum length, and a
			// TextBox treats a MaxLength of 0 as no fixed limit.
			this.TextValue.MaxLength = AttributeCache.GetAttribute(this.mReport.Connection, "TB_RPT_PARAMETER", "CONTENT").GetMaxLength().GetValueOrDefault();
			this.ShowDialog();
		}
		
		private void ButtonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// The input box limits the name to the NAME column's length and binds to the validator's
		/// Name property by the name taken from the lambda, so the OK result is only available for
		/// a name the validator accepts.
		/// </summary>
		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			string parameterName = "";
			ParameterDialog.ParameterNameValidator parameterNameValidator = new ParameterDialog.ParameterNameValidator(this.mReport);
			if (Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(Autodesk.Map.IM.Forms.Report.My.Resources.Resources.ParameterName, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.NewParameter, parameterName, AttributeCache.GetAttribute(this.mReport.Connection, "TB_RPT_PARAMETER", "NAME").GetMaxLength().GetValueOrDefault(), parameterNameValidator, ReflectionUtilities.GetPropertyName<ParameterDialog.ParameterNameValidator, string>((ParameterDialog.ParameterNameValidator parameterNameVal) => parameterNameVal.Name), false) == DialogResult.OK)
			{
				// The validator checked the untrimmed input; Parameters.Contains trims it. The trimmed
				// name is what gets stored and looked up, and a blank one is not added.
				parameterName = parameterNameValidator.Name.Trim();
				if (parameterName.Length == 0)
				{
					return;
				}
				// A new parameter starts with an empty value. It is then fetched back from the
				// collection by name so that the list holds the same object the report stores.
				this.mReport.Parameters.Add(parameterName, "");
				this.ListParameter.Items.Add(this.mReport.Parameters.Item(parameterName));
				this.ListParameter.SelectedItem = this.mReport.Parameters.Item(parameterName);
				this.TextValue.Enabled = true;
			}
		}
		
		/// <summary>
		/// The selected parameter is removed from the list and from the report. With none selected,
		/// nothing happens.
		/// </summary>
		private void ButtonRemove_Click(object sender, EventArgs e)
		{
			if (this.ListParameter.Items.Count != 0)
			{
				Parameter parameter = (Parameter)this.ListParameter.SelectedItem;
				if (parameter != null)
				{
					this.ListParameter.Items.Remove(parameter);
					this.mReport.Parameters.Remove(parameter);
					if (this.ListParameter.Items.Count == 0)
					{
						// Clearing the text fires TextValue_TextChanged, which returns at once
						// because the list is now empty, so no parameter is touched.
						this.TextValue.Text = "";
						this.TextValue.Enabled = false;
					}
				}
			}
		}
		
		/// <summary>
		/// Setting Text here also raises TextValue_TextChanged, which validates the value and
		/// writes the same string back to the parameter.
		/// </summary>
		private void ListParameter_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.ListParameter.Items.Count != 0)
			{
				Parameter parameter = (Parameter)this.ListParameter.SelectedItem;
				if (parameter != null)
				{
					this.TextValue.Text = parameter.Value;
				}
			}
		}
		
		/// <summary>
		/// Runs on every keystroke. A value that fails validation is not stored, so the parameter
		/// keeps its last valid value while the error icon shows the message. Passing null clears
		/// the icon once the text is valid again.
		/// </summary>
		private void TextValue_TextChanged(object sender, EventArgs e)
		{
			if (this.ListParameter.Items.Count != 0)
			{
				Parameter parameter = (Parameter)this.ListParameter.SelectedItem;
				if (parameter != null)
				{
					Autodesk.Map.IM.Data.Attribute attribute = AttributeCache.GetAttribute(this.mReport.Connection, "TB_RPT_PARAMETER", "CONTENT");
					AttributeValidationResult attributeValidationResult = attribute.IsValid(this.TextValue.Text);
					if (attributeValidationResult == AttributeValidationResult.Succeed)
					{
						parameter.Value = this.TextValue.Text;
						this.ParameterErrorProvider.SetError(this.TextValue, null);
					}
					else
					{
						this.ParameterErrorProvider.SetError(this.TextValue, attribute.GetValidationErrorMessage(attributeValidationResult, true, true));
					}
				}
			}
		}
		
		/// <summary>
		/// Opens the desktop help topic for this dialog.
		/// </summary>
		private void Button1_Click(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Util.Help.HelpUtility.ShowDesktopHelp(this, Autodesk.Map.IM.Forms.Report.My.Resources.Resources.help_ParameterDialog);
		}

		
		private Button _ButtonAdd;
		
		private Button _ButtonRemove;
		
		private TextBox _TextValue;
		
		private Label _LabelValue;
		
		private Button _ButtonClose;
		
		private Button _Button1;
		
		private ErrorProvider _ParameterErrorProvider;
		
		private ListBox _ListParameter;
		
		/// <summary>
		/// The report being edited. Init assigns it, and all the handlers and the name validator
		/// read it.
		/// </summary>
		private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;

		/// <summary>
		/// Validation rule that rejects a parameter name already present in the validator's report.
		/// </summary>
		internal class ParameterNameContainsValidationAttribute
			: DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
		{
			public ParameterNameContainsValidationAttribute()
			{
				// Caching is turned off because each delegate is tied to one validator instance
				// through TargetInstance.
				base.CanValidationRulesBeCached = false;
			}
			
			public WeakReference TargetInstance { get; set; }
			
			protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(Autodesk.Map.IM.Tools.DataValidation.Reflection.PropertyDescriptor propertyDescriptor, ResourceManager resourceManager)
			{
				// The target validator is resolved once, when the delegate is created, and its
				// current Name is read each time the delegate runs. For example, if the report
				// already has "Region", typing "Region" fails with NameAlreadyExists, while
				// "Regions" passes.
				ParameterNameValidator targetValidatorBase = this.TargetInstance.Target as ParameterNameValidator;
				return delegate(object sender, CustomValidationEventArgs e)
				{
					string name = targetValidatorBase.Name;
					// A null or empty name passes this rule; only duplicates are reported here.
					if (string.IsNullOrEmpty(name))
					{
						e.IsValid = true;
					}
					else if (targetValidatorBase.Report.Parameters.Contains(name))
					{
						e.ErrorMessage = Autodesk.Map.IM.Forms.Report.My.Resources.Resources.NameAlreadyExists;
						e.IsValid = false;
					}
					else
					{
						e.IsValid = true;
					}
				};
			}
		}

		/// <summary>
		/// Backing object for the new-name input box. It pairs the Parameter.Name layer rules with
		/// the duplicate check, and it supplies the report's connection through IExposeConnection.
		/// </summary>
		internal class ParameterNameValidator : ValidationBaseNotify, IExposeConnection
		{
			public ParameterNameValidator(Autodesk.Map.IM.Forms.Report.Definition.Report report)
			{
				if (report == null)
				{
					// A report is required, because the duplicate check and Connection both go
					// through it.
					throw new ArgumentNullException("report");
				}
				this.mReport = report;
			}
			
			/// <summary>
			/// The name is checked twice: against the rules defined for Parameter.Name, and by the
			/// duplicate-name attribute defined above.
			/// </summary>
			[UnderlyingLayerValidationRule(typeof(Parameter), "Name")]
			[ParameterDialog.ParameterNameContainsValidation]
			public string Name
			{
				get
				{
					return this.mName;
				}
				set
				{
					this.mName = value;
					// Storing the value and then calling NotifyAndValidate runs validation on each
					// change, which lets the input box update its error state while the user
					// types.
					this.NotifyAndValidate(ReflectionUtilities.GetPropertyName<ParameterDialog.ParameterNameValidator, string>((ParameterDialog.ParameterNameValidator parameterNameVal) => parameterNameVal.Name));
				}
			}
			
			[UnderlyingLayerValidationRule(typeof(Parameter), "Value")]
			public string Value
			{
				get
				{
					return this.mName;
				}
				set
				{
					this.mName = value;
					this.NotifyAndValidate(ReflectionUtilities.GetPropertyName<ParameterDialog.ParameterNameValidator, string>((ParameterDialog.ParameterNameValidator parameterNameVal) => parameterNameVal.Value));
				}
			}
			
			public Autodesk.Map.IM.Forms.Report.Definition.Report Report
			{
				get
				{
					return this.mReport;
				}
			}
			
			/// <summary>
			/// Exposes the connection of the report being edited.
			/// </summary>
			public Connection Connection
			{
				get
				{
					return this.Report.Connection;
				}
			}
			
			private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
			
			private string mName;
		}
	}
