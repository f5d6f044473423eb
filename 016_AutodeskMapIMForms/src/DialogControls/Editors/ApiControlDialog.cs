/*
 * Modal design-time form for choosing the assembly, namespace and class name of an ApiControl.
 * Init must run before the form is shown, because OK and help both go through the ApiControl it
 * stores. Init fills the three combos with fixed suggestions and then shows the control's current
 * values. OK writes the three texts back to the control and closes with DialogResult.OK. Cancel
 * closes with Cancel and leaves the control untouched. The Help button and F1 both open a help
 * topic through the control's Application.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
	internal class ApiControlDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.ComboBox _ListAssemblyName;

		internal virtual System.Windows.Forms.ComboBox ListAssemblyName
		{
			get
			{
				return _ListAssemblyName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListAssemblyName = value;
			}
		}

		private System.Windows.Forms.ComboBox _ListNamespace;

		internal virtual System.Windows.Forms.ComboBox ListNamespace
		{
			get
			{
				return _ListNamespace;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListNamespace = value;
			}
		}

		private System.Windows.Forms.ComboBox _ListClassName;

		internal virtual System.Windows.Forms.ComboBox ListClassName
		{
			get
			{
				return _ListClassName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ListClassName = value;
			}
		}

		private System.Windows.Forms.Button _ButtonOK;

		internal virtual System.Windows.Forms.Button ButtonOK
		{
			get
			{
				return _ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Rebinds ButtonOK_Click when the button is replaced, so only the current button
				// raises it. ButtonCancel and ButtonHelp use the same pattern.
				EventHandler handler = ButtonOK_Click;
				System.Windows.Forms.Button buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click -= handler;
				}
				_ButtonOK = value;
				buttonOK = _ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click += handler;
				}
			}
		}

		private System.Windows.Forms.Button _ButtonCancel;

		internal virtual System.Windows.Forms.Button ButtonCancel
		{
			get
			{
				return _ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonCancel_Click;
				System.Windows.Forms.Button buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click -= handler;
				}
				_ButtonCancel = value;
				buttonCancel = _ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click += handler;
				}
			}
		}

		private System.Windows.Forms.Label _LabelAssemblyName;

		internal virtual System.Windows.Forms.Label LabelAssemblyName
		{
			get
			{
				return _LabelAssemblyName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelAssemblyName = value;
			}
		}

		private System.Windows.Forms.Label _LabelNamespace;

		internal virtual System.Windows.Forms.Label LabelNamespace
		{
			get
			{
				return _LabelNamespace;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelNamespace = value;
			}
		}

		private System.Windows.Forms.Label _LabelClassName;

		internal virtual System.Windows.Forms.Label LabelClassName
		{
			get
			{
				return _LabelClassName;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelClassName = value;
			}
		}

		/// <summary>
		/// Holds the assembly and namespace combos and their labels; the class combo and its label
		/// sit directly on the form.
		/// </summary>
		private System.Windows.Forms.Panel _PanelExtendet;

		internal virtual System.Windows.Forms.Panel PanelExtendet
		{
			get
			{
				return _PanelExtendet;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelExtendet = value;
			}
		}

		private System.Windows.Forms.Button _ButtonHelp;

		internal virtual System.Windows.Forms.Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ButtonHelp_Click;
				System.Windows.Forms.Button buttonHelp = _ButtonHelp;
				if (buttonHelp != null)
				{
					buttonHelp.Click -= handler;
				}
				_ButtonHelp = value;
				buttonHelp = _ButtonHelp;
				if (buttonHelp != null)
				{
					buttonHelp.Click += handler;
				}
			}
		}

		/// <summary>
		/// Holds the Help, OK and Cancel buttons.
		/// </summary>
		private System.Windows.Forms.Panel _Panel2;

		internal virtual System.Windows.Forms.Panel Panel2
		{
			get
			{
				return _Panel2;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel2 = value;
			}
		}

		/// <summary>
		/// Layout and text come from the form's resources. With ControlBox off, the buttons are the
		/// only way to close the form.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApiControlDialog));
			this.ListAssemblyName = new System.Windows.Forms.ComboBox();
			this.ListNamespace = new System.Windows.Forms.ComboBox();
			this.ListClassName = new System.Windows.Forms.ComboBox();
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.LabelAssemblyName = new System.Windows.Forms.Label();
			this.LabelNamespace = new System.Windows.Forms.Label();
			this.LabelClassName = new System.Windows.Forms.Label();
			this.PanelExtendet = new System.Windows.Forms.Panel();
			this.Panel2 = new System.Windows.Forms.Panel();
			this.ButtonHelp = new System.Windows.Forms.Button();
			this.PanelExtendet.SuspendLayout();
			this.Panel2.SuspendLayout();
			base.SuspendLayout();
			resources.ApplyResources(this.ListAssemblyName, "ListAssemblyName");
			this.ListAssemblyName.Name = "ListAssemblyName";
			resources.ApplyResources(this.ListNamespace, "ListNamespace");
			this.ListNamespace.Name = "ListNamespace";
			resources.ApplyResources(this.ListClassName, "ListClassName");
			this.ListClassName.Name = "ListClassName";
			this.ButtonOK.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			this.ButtonOK.UseVisualStyleBackColor = true;
			this.ButtonCancel.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.UseVisualStyleBackColor = true;
			resources.ApplyResources(this.LabelAssemblyName, "LabelAssemblyName");
			this.LabelAssemblyName.Name = "LabelAssemblyName";
			resources.ApplyResources(this.LabelNamespace, "LabelNamespace");
			this.LabelNamespace.Name = "LabelNamespace";
			resources.ApplyResources(this.LabelClassName, "LabelClassName");
			this.LabelClassName.Name = "LabelClassName";
			this.PanelExtendet.Controls.Add(this.ListNamespace);
			this.PanelExtendet.Controls.Add(this.ListAssemblyName);
			this.PanelExtendet.Controls.Add(this.LabelNamespace);
			this.PanelExtendet.Controls.Add(this.LabelAssemblyName);
			resources.ApplyResources(this.PanelExtendet, "PanelExtendet");
			this.PanelExtendet.Name = "PanelExtendet";
			this.Panel2.Controls.Add(this.ButtonHelp);
			this.Panel2.Controls.Add(this.ButtonOK);
			this.Panel2.Controls.Add(this.ButtonCancel);
			resources.ApplyResources(this.Panel2, "Panel2");
			this.Panel2.Name = "Panel2";
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ButtonHelp.Name = "ButtonHelp";
			this.ButtonHelp.UseVisualStyleBackColor = true;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			base.ControlBox = false;
			base.Controls.Add(this.Panel2);
			base.Controls.Add(this.PanelExtendet);
			base.Controls.Add(this.LabelClassName);
			base.Controls.Add(this.ListClassName);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.Name = "ApiControlDialog";
			this.PanelExtendet.ResumeLayout(false);
			this.PanelExtendet.PerformLayout();
			this.Panel2.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// HelpRequested is subscribed before the components are built, so F1 shows the same topic
		/// as the Help button.
		/// </summary>
		public ApiControlDialog()
		{
			base.HelpRequested += ApiControlDialog_HelpRequested;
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

		/// <summary>
		/// Control being edited; it stays null until Init is called.
		/// </summary>
		private ApiControl mCtrlItem;

		public void Init(ApiControl value)
		{
			mCtrlItem = value;
			_ = mCtrlItem.Dialog.ApplicationObject;
			ListAssemblyName.Items.Add("Autodesk.Map.IM.Forms.dll");
			ListAssemblyName.Items.Add("System.Windows.Forms");
			ListNamespace.Items.Add("Autodesk.Map.IM.Forms");
			ListNamespace.Items.Add("System.Windows.Forms");
			// Sorted makes the class names list alphabetically regardless of the order they are
			// added in.
			ListClassName.Sorted = true;
			ListClassName.Items.Add("Button");
			ListClassName.Items.Add("CheckBox");
			ListClassName.Items.Add("ComboBox");
			ListClassName.Items.Add("Label");
			ListClassName.Items.Add("ListBox");
			ListClassName.Items.Add("PictureBox");
			ListClassName.Items.Add("RadioButton");
			ListClassName.Items.Add("TextBox");
			ListClassName.Items.Add("TreeView");
			// The texts are set after the items are added, so the current values show even when
			// they are not among the suggestions.
			ListAssemblyName.Text = mCtrlItem.ControlAssemblyName;
			ListClassName.Text = mCtrlItem.ControlClassName;
			ListNamespace.Text = mCtrlItem.ControlClassNamespace;
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// No validation happens here; ApiControlEditor checks the written values and reopens the
		/// form if they are invalid.
		/// </summary>
		private void ButtonOK_Click(object sender, EventArgs e)
		{
			mCtrlItem.ControlAssemblyName = ListAssemblyName.Text;
			mCtrlItem.ControlClassName = ListClassName.Text;
			mCtrlItem.ControlClassNamespace = ListNamespace.Text;
			base.DialogResult = DialogResult.OK;
			Close();
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			ShowHelp();
		}

		private void ApiControlDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			mCtrlItem.Application.ShowHelp(My.Resources.Resources.Help_ApiControlDialog);
		}
	}
}
