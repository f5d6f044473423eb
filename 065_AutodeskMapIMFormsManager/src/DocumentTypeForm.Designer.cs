using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Button = System.Windows.Forms.Button;
    using ApplicationForm = Autodesk.Map.IM.Forms.Desktop.ApplicationForm;

	[Obsolete("Unsupported form", true)]
	public class DocumentTypeForm : ApplicationForm
	{
		private System.ComponentModel.IContainer components;

		[AccessedThroughProperty("ButtonOk")]
		private System.Windows.Forms.Button _ButtonOk;

		[AccessedThroughProperty("ButtonCancel")]
		private System.Windows.Forms.Button _ButtonCancel;

		[AccessedThroughProperty("GroupBoxType")]
		private System.Windows.Forms.GroupBox _GroupBoxType;

		[AccessedThroughProperty("chkCreateNew")]
		private System.Windows.Forms.RadioButton _chkCreateNew;

		[AccessedThroughProperty("chkExisting")]
		private System.Windows.Forms.RadioButton _chkExisting;

		[AccessedThroughProperty("chkCreateFromTemplate")]
		private System.Windows.Forms.RadioButton _chkCreateFromTemplate;

		internal virtual System.Windows.Forms.Button ButtonOk
		{
			get
			{
				return _ButtonOk;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ButtonOk = value;
			}
		}

		internal virtual System.Windows.Forms.Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = ButtonCancel_Click;
				Button buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click -= value2;
				}
				_ButtonCancel = value;
				buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click += value2;
				}
			}
		}

		internal virtual System.Windows.Forms.GroupBox GroupBoxType
		{
			get
			{
				return _GroupBoxType;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_GroupBoxType = value;
			}
		}

		internal virtual System.Windows.Forms.RadioButton chkCreateNew
		{
			get
			{
				return _chkCreateNew;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkCreateNew = value;
			}
		}

		internal virtual System.Windows.Forms.RadioButton chkExisting
		{
			get
			{
				return _chkExisting;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkExisting = value;
			}
		}

		internal virtual System.Windows.Forms.RadioButton chkCreateFromTemplate
		{
			get
			{
				return _chkCreateFromTemplate;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_chkCreateFromTemplate = value;
			}
		}

		[Obsolete("Use constructor New(application) instead.", true)]
		public DocumentTypeForm()
			: this(Application.Active)
		{
		}

		[Obsolete("Unsupported form", true)]
		public DocumentTypeForm(Application application)
			: base(application)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Manager.DocumentTypeForm));
			ButtonOk = new global::System.Windows.Forms.Button();
			ButtonCancel = new global::System.Windows.Forms.Button();
			GroupBoxType = new global::System.Windows.Forms.GroupBox();
			chkCreateFromTemplate = new global::System.Windows.Forms.RadioButton();
			chkExisting = new global::System.Windows.Forms.RadioButton();
			chkCreateNew = new global::System.Windows.Forms.RadioButton();
			GroupBoxType.SuspendLayout();
			SuspendLayout();
			ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			componentResourceManager.ApplyResources(ButtonOk, "ButtonOk");
			ButtonOk.Name = "ButtonOk";
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			componentResourceManager.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.Name = "ButtonCancel";
			GroupBoxType.Controls.Add(chkCreateFromTemplate);
			GroupBoxType.Controls.Add(chkExisting);
			GroupBoxType.Controls.Add(chkCreateNew);
			componentResourceManager.ApplyResources(GroupBoxType, "GroupBoxType");
			GroupBoxType.Name = "GroupBoxType";
			GroupBoxType.TabStop = false;
			componentResourceManager.ApplyResources(chkCreateFromTemplate, "chkCreateFromTemplate");
			chkCreateFromTemplate.Name = "chkCreateFromTemplate";
			chkExisting.Checked = true;
			componentResourceManager.ApplyResources(chkExisting, "chkExisting");
			chkExisting.Name = "chkExisting";
			chkExisting.TabStop = true;
			componentResourceManager.ApplyResources(chkCreateNew, "chkCreateNew");
			chkCreateNew.Name = "chkCreateNew";
			AcceptButton = ButtonOk;
			componentResourceManager.ApplyResources(this, "$this");
			CancelButton = ButtonCancel;
			base.Controls.Add(GroupBoxType);
			base.Controls.Add(ButtonCancel);
			base.Controls.Add(ButtonOk);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.KeyPreview = true;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "DocumentTypeForm";
			base.ShowIcon = false;
			GroupBoxType.ResumeLayout(false);
			ResumeLayout(false);
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
		}
	}
}
