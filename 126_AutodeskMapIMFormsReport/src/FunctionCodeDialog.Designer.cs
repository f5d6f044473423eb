using Autodesk.Map.IM.Forms.Desktop.Scripting;

namespace Autodesk.Map.IM.Forms.Report;
partial class FunctionCodeDialog : System.Windows.Forms.Form {
	// Form overrides dispose to clean up the component list.
	[System.Diagnostics.DebuggerNonUserCode()]
	protected override void Dispose(bool disposing) {
		if (disposing && components is not null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	// Required by the Windows Form Designer
	 
	private System.ComponentModel.IContainer components;
	// NOTE: The following procedure is required by the Windows Form Designer
	// It can be modified using the Windows Form Designer.  
	// Do not modify it using the code editor.
	[System.Diagnostics.DebuggerStepThrough()]
	private void InitializeComponent() {
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(FunctionCodeDialog));
		ButtonAdd = new System.Windows.Forms.Button();
		ButtonRemove = new System.Windows.Forms.Button();
		TextValue = new VbCodeTextBox();
		LabelValue = new System.Windows.Forms.Label();
		ButtonClose = new System.Windows.Forms.Button();
		ListParameter = new System.Windows.Forms.ListBox();
		Label1 = new System.Windows.Forms.Label();
		ButtonSyntaxCheck = new System.Windows.Forms.Button();
		ButtonHelp = new System.Windows.Forms.Button();
		Panel1 = new System.Windows.Forms.Panel();
		Panel1.SuspendLayout();
		SuspendLayout();
		// 
		// ButtonAdd
		// 
		resources.ApplyResources(ButtonAdd, "ButtonAdd");
		ButtonAdd.Name = "ButtonAdd";
		// 
		// ButtonRemove
		// 
		resources.ApplyResources(ButtonRemove, "ButtonRemove");
		ButtonRemove.Name = "ButtonRemove";
		// 
		// TextValue
		// 
		resources.ApplyResources(TextValue, "TextValue");
		TextValue.Name = "TextValue";
		// 
		// LabelValue
		// 
		resources.ApplyResources(LabelValue, "LabelValue");
		LabelValue.Name = "LabelValue";
		// 
		// ButtonClose
		// 
		resources.ApplyResources(ButtonClose, "ButtonClose");
		ButtonClose.Name = "ButtonClose";
		// 
		// ListParameter
		// 
		resources.ApplyResources(ListParameter, "ListParameter");
		ListParameter.Name = "ListParameter";
		// 
		// Label1
		// 
		resources.ApplyResources(Label1, "Label1");
		Label1.Name = "Label1";
		// 
		// ButtonSyntaxCheck
		// 
		resources.ApplyResources(ButtonSyntaxCheck, "ButtonSyntaxCheck");
		ButtonSyntaxCheck.Name = "ButtonSyntaxCheck";
		// 
		// ButtonHelp
		// 
		resources.ApplyResources(ButtonHelp, "ButtonHelp");
		ButtonHelp.Name = "ButtonHelp";
		ButtonHelp.UseVisualStyleBackColor = true;
		// 
		// Panel1
		// 
		Panel1.Controls.Add(ButtonClose);
		Panel1.Controls.Add(ButtonHelp);
		Panel1.Controls.Add(ButtonAdd);
		Panel1.Controls.Add(ButtonSyntaxCheck);
		Panel1.Controls.Add(ButtonRemove);
		resources.ApplyResources(Panel1, "Panel1");
		Panel1.Name = "Panel1";
		// 
		// FunctionCodeDialog
		// 
		resources.ApplyResources(this, "$this");
		ControlBox = false;
		Controls.Add(Panel1);
		Controls.Add(Label1);
		Controls.Add(LabelValue);
		Controls.Add(TextValue);
		Controls.Add(ListParameter);
		Name = "FunctionCodeDialog";
		ShowIcon = false;
		Panel1.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}

	private System.Windows.Forms.Button _ButtonAdd;
	internal virtual System.Windows.Forms.Button ButtonAdd {
		get {
			return _ButtonAdd;
		}
		set {
			System.EventHandler eventHandler = ButtonAdd_Click;
			var context = _ButtonAdd;
			if (context is not null) context.Click -= eventHandler;
			_ButtonAdd = value;
			context = _ButtonAdd;
			if (context is not null) context.Click += eventHandler;
		}
	}
	private System.Windows.Forms.Button _ButtonRemove;
	internal virtual System.Windows.Forms.Button ButtonRemove {
		get {
			return _ButtonRemove;
		}
		set {
			System.EventHandler eventHandler = ButtonRemove_Click;
			var context = _ButtonRemove;
			if (context is not null) context.Click -= eventHandler;
			_ButtonRemove = value;
			context = _ButtonRemove;
			if (context is not null) context.Click += eventHandler;
		}
	}
	private VbCodeTextBox _TextValue;
	internal virtual VbCodeTextBox TextValue {
		get {
			return _TextValue;
		}
		set {
			System.EventHandler eventHandler = TextValue_TextChanged;
			var context = _TextValue;
			if (context is not null) context.TextChanged -= eventHandler;
			_TextValue = value;
			context = _TextValue;
			if (context is not null) context.TextChanged += eventHandler;
		}
	}
	private System.Windows.Forms.Label _LabelValue;
	internal virtual System.Windows.Forms.Label LabelValue {
		get {
			return _LabelValue;
		}
		set {
			_LabelValue = value;
		}
	}
	private System.Windows.Forms.Button _ButtonClose;
	internal virtual System.Windows.Forms.Button ButtonClose {
		get {
			return _ButtonClose;
		}
		set {
			System.EventHandler eventHandler = ButtonClose_Click;
			var context = _ButtonClose;
			if (context is not null) context.Click -= eventHandler;
			_ButtonClose = value;
			context = _ButtonClose;
			if (context is not null) context.Click += eventHandler;
		}
	}
	private System.Windows.Forms.ListBox _ListParameter;
	internal virtual System.Windows.Forms.ListBox ListParameter {
		get {
			return _ListParameter;
		}
		set {
			System.EventHandler eventHandler = ListParameter_SelectedIndexChanged;
			var context = _ListParameter;
			if (context is not null) context.SelectedIndexChanged -= eventHandler;
			_ListParameter = value;
			context = _ListParameter;
			if (context is not null) context.SelectedIndexChanged += eventHandler;
		}
	}
	private System.Windows.Forms.Label _Label1;
	internal virtual System.Windows.Forms.Label Label1 {
		get {
			return _Label1;
		}
		set {
			_Label1 = value;
		}
	}
	private System.Windows.Forms.Button _ButtonHelp;
	internal virtual System.Windows.Forms.Button ButtonHelp {
		get {
			return _ButtonHelp;
		}
		set {
			System.EventHandler eventHandler = ButtonHelp_Click;
			var context = _ButtonHelp;
			if (context is not null) context.Click -= eventHandler;
			_ButtonHelp = value;
			context = _ButtonHelp;
			if (context is not null) context.Click += eventHandler;
		}
	}
	private System.Windows.Forms.Panel _Panel1;

	internal virtual System.Windows.Forms.Panel Panel1 {
		get {
			return _Panel1;
		}
		set {
			_Panel1 = value;
		}
	}
	private System.Windows.Forms.Button _ButtonSyntaxCheck;
	internal virtual System.Windows.Forms.Button ButtonSyntaxCheck {
		get {
			return _ButtonSyntaxCheck;
		}
		set {
			System.EventHandler eventHandler = ButtonSyntaxCheck_Click;
			var context = _ButtonSyntaxCheck;
			if (context is not null) context.Click -= eventHandler;
			_ButtonSyntaxCheck = value;
			context = _ButtonSyntaxCheck;
			if (context is not null) context.Click += eventHandler;
		}
	}
}
