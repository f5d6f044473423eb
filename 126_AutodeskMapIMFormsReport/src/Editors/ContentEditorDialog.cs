/*
 * Dialog with a text box, OK and Cancel buttons that close it through their DialogResult, and a
 * help button. Setting TextControl copies that control's Content into the text box. The dialog
 * never writes the text back, so the caller reads TextContent.Text after OK.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Report.Definition.Ctrls;
using Autodesk.Map.IM.Forms.Report.My.Resources;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Report.Editors
{
	internal class ContentEditorDialog : Form
	{
		private IContainer components;
		internal TextBox TextContent;
		internal Panel Panel1;
		internal Button ButtonOK;
		internal Button btnHelp;
		internal Button ButtonCancel;
		private Text mTextControl;

		public ContentEditorDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The designer container is disposed only on an explicit dispose, not when called from a
		/// finalizer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(ContentEditorDialog));
			TextContent = new TextBox();
			Panel1 = new Panel();
			btnHelp = new Button();
			ButtonCancel = new Button();
			ButtonOK = new Button();
			Panel1.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(TextContent, "TextContent");
			TextContent.Name = "TextContent";
			Panel1.Controls.Add(btnHelp);
			Panel1.Controls.Add(ButtonCancel);
			Panel1.Controls.Add(ButtonOK);
			resources.ApplyResources(Panel1, "Panel1");
			Panel1.Name = "Panel1";
			resources.ApplyResources(btnHelp, "btnHelp");
			btnHelp.Name = "btnHelp";
			btnHelp.UseVisualStyleBackColor = true;
			btnHelp.Click += btnHelp_Click;
			resources.ApplyResources(ButtonCancel, "ButtonCancel");
			ButtonCancel.DialogResult = DialogResult.Cancel;
			ButtonCancel.Name = "ButtonCancel";
			resources.ApplyResources(ButtonOK, "ButtonOK");
			ButtonOK.DialogResult = DialogResult.OK;
			ButtonOK.Name = "ButtonOK";
			resources.ApplyResources(this, "$this");
			Controls.Add(TextContent);
			Controls.Add(Panel1);
			Name = "ContentEditorDialog";
			ShowIcon = false;
			Panel1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}

		public Text TextControl
		{
			get
			{
				return mTextControl;
			}
			set
			{
				mTextControl = value;
				// The text box is filled on assignment, so TextControl must be set before
				// ShowDialog; a null value throws here.
				TextContent.Text = mTextControl.Content;
			}
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, Resources.help_ContentEditorDialog);
		}
	}
}
