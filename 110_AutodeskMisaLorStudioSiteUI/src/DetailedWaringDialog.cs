/*
 * A fixed-size warning dialog shows a short message in a label. On request it also shows a
 * read-only text box with an exception's message and stack trace, followed by those of each
 * exception down its InnerException chain. Callers set Message and UnKnownError before showing the
 * form. The link label toggles the details panel by growing or shrinking the form by a fixed
 * height and moving the OK button by the same amount.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
	public class DetailedWaringDialog : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox warningIcon;
		private System.Windows.Forms.LinkLabel linkLabelMoreInformation;
		private System.Windows.Forms.Panel panelMessage;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Panel panelMoreInfo;
		private System.Windows.Forms.TextBox txbDetailMessage;

		/// <summary>
		/// Whether the details panel is shown. It starts false to match the panel hidden in the
		/// constructor, and each link click flips it, so the two must stay in step.
		/// </summary>
		private bool showMoreInfo;
		private string message = string.Empty;
		private Exception unKnownError;
		/// <summary>
		/// Pixels added to the form height and to the OK button's Y when details open, and removed
		/// when they close.
		/// </summary>
		private readonly int infoPanelHeight = 90;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailedWaringDialog));
			this.warningIcon = new System.Windows.Forms.PictureBox();
			this.linkLabelMoreInformation = new System.Windows.Forms.LinkLabel();
			this.panelMessage = new System.Windows.Forms.Panel();
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.panelMoreInfo = new System.Windows.Forms.Panel();
			this.txbDetailMessage = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).BeginInit();
			this.panelMessage.SuspendLayout();
			this.panelMoreInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// warningIcon
			// 
			resources.ApplyResources(this.warningIcon, "warningIcon");
			this.warningIcon.Name = "warningIcon";
			this.warningIcon.TabStop = false;
			// 
			// linkLabelMoreInformation
			// 
			resources.ApplyResources(this.linkLabelMoreInformation, "linkLabelMoreInformation");
			this.linkLabelMoreInformation.LinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelMoreInformation.Name = "linkLabelMoreInformation";
			this.linkLabelMoreInformation.TabStop = true;
			this.linkLabelMoreInformation.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
			this.linkLabelMoreInformation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMoreInformation_LinkClicked);
			// 
			// panelMessage
			// 
			this.panelMessage.Controls.Add(this.lblMessage);
			resources.ApplyResources(this.panelMessage, "panelMessage");
			this.panelMessage.Name = "panelMessage";
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			this.lblMessage.Name = "lblMessage";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// panelMoreInfo
			// 
			this.panelMoreInfo.Controls.Add(this.txbDetailMessage);
			resources.ApplyResources(this.panelMoreInfo, "panelMoreInfo");
			this.panelMoreInfo.Name = "panelMoreInfo";
			// 
			// txbDetailMessage
			// 
			this.txbDetailMessage.BackColor = System.Drawing.SystemColors.ControlLight;
			resources.ApplyResources(this.txbDetailMessage, "txbDetailMessage");
			this.txbDetailMessage.Name = "txbDetailMessage";
			this.txbDetailMessage.ReadOnly = true;
			// 
			// DetailedWaringDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMoreInfo);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.panelMessage);
			this.Controls.Add(this.linkLabelMoreInformation);
			this.Controls.Add(this.warningIcon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DetailedWaringDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.warningIcon)).EndInit();
			this.panelMessage.ResumeLayout(false);
			this.panelMessage.PerformLayout();
			this.panelMoreInfo.ResumeLayout(false);
			this.panelMoreInfo.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// set to to the exception that is throwen by the server.
		/// </summary>
		public Exception UnKnownError
		{
			set
			{
				this.unKnownError = value;	
				// The text is built as message, line break, stack trace. Then each inner exception
				// adds the localized caption on its own line, followed by its own message and
				// stack trace.
				this.txbDetailMessage.Text = unKnownError.Message;
				this.txbDetailMessage.Text += "\r\n";
				this.txbDetailMessage.Text += unKnownError.StackTrace;

				Exception innerException = unKnownError.InnerException;
				string caption = SiteLocalizedStrings.GetString("DetailedWaringDialog.InnerException.Caption");
				while(innerException != null)
				{
					this.txbDetailMessage.Text += "\r\n" + caption + "\r\n";
					this.txbDetailMessage.Text += innerException.Message;
					this.txbDetailMessage.Text += "\r\n";
					this.txbDetailMessage.Text += innerException.StackTrace;

					innerException = innerException.InnerException;
				}
			}
		}

		public string Message
		{
			get{return this.message;}
			set
			{
				this.message = value;
				this.lblMessage.Text = this.message;
			}
		}

		public DetailedWaringDialog()
		{	
			this.InitializeComponent();
			// The details start hidden, so the first link click is the one that expands the form.
			this.panelMoreInfo.Visible = false;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void linkLabelMoreInformation_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			this.showMoreInfo = !this.showMoreInfo;

			// Example: a form 200 pixels high grows to 290 and an OK button at Y 160 moves to 250.
			// The next click brings both back to 200 and 160.
			if(this.showMoreInfo)
			{
				this.Size = new Size(this.Size.Width, this.Size.Height + this.infoPanelHeight);
				this.btnOK.Location = new Point(this.btnOK.Location.X, this.btnOK.Location.Y + this.infoPanelHeight);
				this.panelMoreInfo.Visible = true;
			}
			else
			{
				this.Size = new Size(this.Size.Width, this.Size.Height - this.infoPanelHeight);
				this.btnOK.Location = new Point(this.btnOK.Location.X, this.btnOK.Location.Y - this.infoPanelHeight);
				this.panelMoreInfo.Visible = false;
			}
		}
	}
}
