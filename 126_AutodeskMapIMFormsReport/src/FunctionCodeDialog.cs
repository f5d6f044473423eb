/*
 * Edits a report's function codes. Init loads the report's codes into the list and shows the
 * dialog modally, and the list selection decides which code the editor shows. Edits in the editor
 * go straight back to the selected FunctionCode through TextChanged, so there is no separate save
 * step. Add asks for a name in an input box whose validator rejects names the report already has.
 * Remove deletes the code from both the list and the report. Init must run before any handler,
 * since every handler uses the stored report.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Forms.Report.Definition;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Windows.Forms;
using My = Autodesk.Map.IM.Forms.Report.My;

namespace Autodesk.Map.IM.Forms.Report;

internal partial class FunctionCodeDialog
{

	private Definition.Report mReport;

	public FunctionCodeDialog()
	{

		//This call is required by the Windows Form Designer.
		InitializeComponent();

	}

	public void Init(Definition.Report report)
	{
		mReport = report;
		// Sets the code editor's Me type to the host's scripting class and adds the host's
		// referenced assemblies, so code such as Me.Record resolves in the editor.
		TextValue.MeType = report.Host.ScriptingClass.FullName;
		foreach (var name in mReport.Host.ReferencedAssemblies)
			TextValue.AddReference(name.ToString());
		ListParameter.Items.Clear();
		foreach (FunctionCode functionCode in mReport.FunctionCodes)
			ListParameter.Items.Add(functionCode);
		// Setting index 0 raises SelectedIndexChanged, which loads the first code into the editor;
		// with no codes the editor stays disabled.
		if (ListParameter.Items.Count > 0) {
			TextValue.Enabled = true;
			ListParameter.SelectedIndex = 0;
		}
		else {
			TextValue.Enabled = false;
		}

		ShowDialog();
	}

	private void ButtonClose_Click(object sender, EventArgs e)
	{
		Close();
	}

	private void ButtonAdd_Click(object sender, EventArgs e)
	{
		string functionCodeName = string.Empty;
		var _validator = new FunctionCodeNameValidator(mReport);
		// The maximum name length comes from the NAME column of TB_RPT_FUNCTION; if no length is
		// defined, GetValueOrDefault gives 0.
		var _maxNoOfCharacter = AttributeCache.GetAttribute(mReport.Connection, "TB_RPT_FUNCTION", "NAME").GetMaxLength().GetValueOrDefault();
		if (Autodesk.Map.IM.Forms.Desktop.Interaction.InputBox(My.Resources.Resources.FunctionName, My.Resources.Resources.NewFunction, functionCodeName, _maxNoOfCharacter, _validator, ReflectionUtilities.GetPropertyName<FunctionCodeNameValidator, string>(functionCodeNameVal => functionCodeNameVal.Name), false) == DialogResult.OK) {
			functionCodeName = _validator.Name.Trim();
			// New codes get a template body; for the name Calc it is Calc =
			// Me.Record.LngValue("Fid") * 10.
			mReport.FunctionCodes.Add(functionCodeName, functionCodeName + " = Me.Record.LngValue(\"Fid\") * 10");
			ListParameter.Items.Add(mReport.FunctionCodes.Item(functionCodeName));
			ListParameter.SelectedItem = mReport.FunctionCodes.Item(functionCodeName);
			TextValue.Enabled = true;
		}
	}

	/// <summary>
	/// The input box binds its text to Name so that the validation attributes on Name can check it;
	/// Connection exposes the report's connection through IExposeConnection.
	/// </summary>
	internal class FunctionCodeNameValidator : ValidationBaseNotify, IExposeConnection
	{

		private Definition.Report mReport;
		private string mName;

		public FunctionCodeNameValidator(Definition.Report report)
		{
			if (report is null)
				throw new ArgumentNullException("report");
			mReport = report;
		}

		[UnderlyingLayerValidationRuleAttribute(typeof(FunctionCode), "Name")]
		[FunctionCodeNameContainsValidation()]
		public string Name {
			get {
				return mName;
			}
			set {
				mName = value;
				NotifyAndValidate(ReflectionUtilities.GetPropertyName<FunctionCodeNameValidator, string>(functionCodeNameVal => functionCodeNameVal.Name));
			}
		}

		public Definition.Report Report {
			get {
				return mReport;
			}
		}

		public Autodesk.Map.IM.Data.Provider.Connection Connection {
			get {
				return Report.Connection;
			}
		}
	}

	internal class FunctionCodeNameContainsValidationAttribute : DelegateCreatorValidationRuleAttribute, IPropertyValidationRuleWithTargetAttribute
	{

		public FunctionCodeNameContainsValidationAttribute()
		{
			// The delegate built below captures one validator instance, so its rules are not
			// cached for reuse with another instance.
			CanValidationRulesBeCached = false;
		}

		public System.WeakReference TargetInstance { get; set; }

		protected override Action<object, CustomValidationEventArgs> CreateValidationDelegate(PropertyDescriptor propertyDescriptor, System.Resources.ResourceManager resourceManager)
		{
			var targetInstanceLocal = TargetInstance.Target as FunctionCodeNameValidator;
			return (sender, e) => 
			{
				var name = targetInstanceLocal.Name;
				// An empty name passes this rule; only a name the report's function codes already
				// contain fails, with the NameAlreadyExists message.
				if (string.IsNullOrEmpty(name))
					e.IsValid = true;
				else if (targetInstanceLocal.Report.FunctionCodes.Contains(name)) {
					e.ErrorMessage = My.Resources.Resources.NameAlreadyExists;
					e.IsValid = false;
				}
				else
					e.IsValid = true;
			};
		}
	}

	private void ButtonRemove_Click(object sender, EventArgs e)
	{
		if (ListParameter.Items.Count != 0) {
			FunctionCode functionCode = (FunctionCode)ListParameter.SelectedItem;
			if (functionCode is not null) {
				ListParameter.Items.Remove(functionCode);
				mReport.FunctionCodes.Remove(functionCode);
				// Clearing the editor raises TextChanged, which then writes nothing because the
				// list count is zero.
				if (ListParameter.Items.Count == 0) {
					TextValue.Text = "";
					TextValue.Enabled = false;
				}
				else {
					ListParameter.SelectedIndex = 0;
				}
			}
		}
	}

	private void ListParameter_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (ListParameter.Items.Count != 0) {
			FunctionCode functionCode = (FunctionCode)ListParameter.SelectedItem;
			if (functionCode is not null) {
				// Setting the text raises TextValue_TextChanged, which writes the same code back
				// to the selected item.
				TextValue.Text = functionCode.Code;
			}
		}
	}

	private void TextValue_TextChanged(object sender, EventArgs e)
	{
		if (ListParameter.Items.Count != 0) {
			FunctionCode functionCode = (FunctionCode)ListParameter.SelectedItem;
			if (functionCode is not null) {
				functionCode.Code = TextValue.Text;
			}
		}
	}

	private void ButtonSyntaxCheck_Click(object sender, EventArgs e)
	{
		FunctionCode functionCode = (FunctionCode)ListParameter.SelectedItem;
		// Only the selected code is compiled; with no selection nothing happens.
		if (functionCode is not null)
			mReport.FunctionCodes.Compile(true, functionCode);
	}

	private void ButtonHelp_Click(object sender, EventArgs e)
	{
		HelpUtility.ShowDesktopHelp(this, My.Resources.Resources.help_FunctionCodeDialog);
	}
}
