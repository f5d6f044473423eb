/*
 * Displays an error dialog whose headline label and borderless read-only text box are exposed to
 * callers as MainMessage and ErrorMessage, beside an error image; its OK button, also the form's
 * accept button, returns DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;

namespace Autodesk.Map.IM.ExceptionDialog;

public class ErrorRelatedToConfigurationDialogDesktop : Form
{
	private IContainer components;

	private Panel pnlBottom;

	private Button btnOk;

	private Panel pnlTop;

	private Panel pnlFill;

	private Panel pnfFillLeft;

	private PictureBox pbxError;

	private FlowLayoutPanel pnlFillTop;

	private Label lblErrorHasOccurred;

	private Label lblAdminRectify;

	private Panel pnlFillFill;

	private TextBox tbxErrorMessage;

	public string ErrorMessage
	{
		get
		{
			return tbxErrorMessage.Text;
		}
		set
		{
			tbxErrorMessage.Text = value;
		}
	}

	public string MainMessage
	{
		get
		{
			return lblErrorHasOccurred.Text;
		}
		set
		{
			lblErrorHasOccurred.Text = value;
		}
	}

	public ErrorRelatedToConfigurationDialogDesktop()
	{
		InitializeComponent();
	}

	private void btnOk_Click(object sender, EventArgs e)
	{
		// When the form was opened with ShowDialog, assigning DialogResult closes it.
		base.DialogResult = DialogResult.OK;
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
	/// Most sizes, docking and label texts come from the form's resources through ApplyResources,
	/// not from this code.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ErrorRelatedToConfigurationDialogDesktop));
		this.pnlBottom = new Panel();
		this.btnOk = new Button();
		this.pnlTop = new Panel();
		this.pnlFill = new Panel();
		this.pnlFillTop = new FlowLayoutPanel();
		this.lblErrorHasOccurred = new Label();
		this.lblAdminRectify = new Label();
		this.pnfFillLeft = new Panel();
		this.pbxError = new PictureBox();
		this.pnlFillFill = new Panel();
		this.tbxErrorMessage = new TextBox();
		this.pnlBottom.SuspendLayout();
		this.pnlFill.SuspendLayout();
		this.pnlFillTop.SuspendLayout();
		this.pnfFillLeft.SuspendLayout();
		((ISupportInitialize)this.pbxError).BeginInit();
		this.pnlFillFill.SuspendLayout();
		this.SuspendLayout();
		// 
		// pnlBottom
		// 
		this.pnlBottom.Controls.Add(this.btnOk);
		resources.ApplyResources(this.pnlBottom, "pnlBottom");
		this.pnlBottom.Name = "pnlBottom";
		// 
		// btnOk
		// 
		resources.ApplyResources(this.btnOk, "btnOk");
		this.btnOk.Name = "btnOk";
		this.btnOk.UseVisualStyleBackColor = true;
		this.btnOk.Click += new EventHandler(this.btnOk_Click);
		// 
		// pnlTop
		// 
		this.pnlTop.BackColor = SystemColors.ControlLightLight;
		resources.ApplyResources(this.pnlTop, "pnlTop");
		this.pnlTop.Name = "pnlTop";
		// 
		// pnlFill
		// 
		this.pnlFill.BackColor = SystemColors.ControlLightLight;
		this.pnlFill.Controls.Add(this.pnlFillFill);
		this.pnlFill.Controls.Add(this.pnlFillTop);
		this.pnlFill.Controls.Add(this.pnfFillLeft);
		resources.ApplyResources(this.pnlFill, "pnlFill");
		this.pnlFill.Name = "pnlFill";
		// 
		// pnlFillTop
		// 
		this.pnlFillTop.Controls.Add(this.lblErrorHasOccurred);
		this.pnlFillTop.Controls.Add(this.lblAdminRectify);
		resources.ApplyResources(this.pnlFillTop, "pnlFillTop");
		this.pnlFillTop.Name = "pnlFillTop";
		// 
		// lblErrorHasOccurred
		// 
		resources.ApplyResources(this.lblErrorHasOccurred, "lblErrorHasOccurred");
		this.lblErrorHasOccurred.ForeColor = SystemColors.HotTrack;
		this.lblErrorHasOccurred.Name = "lblErrorHasOccurred";
		// 
		// lblAdminRectify
		// 
		resources.ApplyResources(this.lblAdminRectify, "lblAdminRectify");
		this.lblAdminRectify.Name = "lblAdminRectify";
		// 
		// pnfFillLeft
		// 
		this.pnfFillLeft.Controls.Add(this.pbxError);
		resources.ApplyResources(this.pnfFillLeft, "pnfFillLeft");
		this.pnfFillLeft.Name = "pnfFillLeft";
		// 
		// pbxError
		// 
		resources.ApplyResources(this.pbxError, "pbxError");
		this.pbxError.Name = "pbxError";
		this.pbxError.TabStop = false;
		this.pbxError.Image = Images.GetDPIAwareImage(ImageNames.Error, true);
		// 
		// pnlFillFill
		// 
		this.pnlFillFill.Controls.Add(this.tbxErrorMessage);
		resources.ApplyResources(this.pnlFillFill, "pnlFillFill");
		this.pnlFillFill.Name = "pnlFillFill";
		// 
		// tbxErrorMessage
		// 
		this.tbxErrorMessage.BackColor = SystemColors.ControlLightLight;
		this.tbxErrorMessage.BorderStyle = BorderStyle.None;
		resources.ApplyResources(this.tbxErrorMessage, "tbxErrorMessage");
		this.tbxErrorMessage.Name = "tbxErrorMessage";
		this.tbxErrorMessage.ReadOnly = true;
		// 
		// ErrorRelatedToConfigurationDialogDesktop
		// 
		this.AcceptButton = this.btnOk;
		resources.ApplyResources(this, "$this");
		this.Icon = Icon.FromHandle(((Bitmap)Images.GetDPIAwareImage(ImageNames.Error, true)).GetHicon());
		this.AutoScaleDimensions = new SizeF(96f, 96f);
		this.AutoScaleMode = AutoScaleMode.Dpi;
		this.Controls.Add(this.pnlFill);
		this.Controls.Add(this.pnlTop);
		this.Controls.Add(this.pnlBottom);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "ErrorRelatedToConfigurationDialogDesktop";
		this.pnlBottom.ResumeLayout(false);
		this.pnlFill.ResumeLayout(false);
		this.pnlFillTop.ResumeLayout(false);
		this.pnlFillTop.PerformLayout();
		this.pnfFillLeft.ResumeLayout(false);
		((ISupportInitialize)this.pbxError).EndInit();
		this.pnlFillFill.ResumeLayout(false);
		this.pnlFillFill.PerformLayout();
		this.ResumeLayout(false);
	}
}
