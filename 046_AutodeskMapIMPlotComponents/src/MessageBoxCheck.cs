using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{

    /// <summary> Displays given question messages and Yes / No buttons & dont show checkbox.</summary>
    public class MessageBoxCheck : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox txtQuestion;
        private Button btnYes;
        private Button btnNo;
        private CheckBox chkDontShow;
        private TextBox txtDoNotShow;
        private PictureBox picIcon;

        /// <summary>
        /// Constructor. Initializes this instance with given parameters.
        /// </summary>
        /// <param name="text">Plot Enviroenment message text</param>
        /// <param name="caption">caption of message box</param>
        public MessageBoxCheck(string text, string caption)
        {
            InitializeComponent();
            Text = caption;
            txtQuestion.Text = text;
            picIcon.Image = SystemIcons.Question.ToBitmap(); 
            // Focus goes to No so the default keyboard answer is No, not Yes.
            btnNo.Focus();//NOTE: By Default Right button must be in focus, this was changed from XP right buton to Vista focus
        }


        /// <summary> Occurs every tim throut this dialog becomes active form. </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void MessageBoxCheck_Activated(object sender, EventArgs e)
        {
            // Focus is reset on every activation, not only in the constructor, because Focus does
            // not take effect before the form is visible, and the user may have moved focus before
            // switching away.
            btnNo.Focus();//NOTE: By Default Right button must be in focus
        }

        /// <summary> A flag indicating whether to display this dialog or not when to use again</summary>
        public bool DontShowAgain
        {
            // Reflects only the checkbox, whichever button closed the dialog.
            get { return chkDontShow.Checked; }
        }

        /// <summary>
        /// Occures when Yes button clicked.
        /// </summary>
        /// <remarks>Close dialog and set DialogResult to YES</remarks>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void OnYes_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form. ControlBox is false, so there is no
            // title-bar close button.
            DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Occures when No button clicked.
        /// </summary>
        /// <remarks>Close dialog and set DialogResult to NO</remarks>
        /// <param name="sender">event sender</param>
        /// <param name="e">event argument</param>
        private void OnNo_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated. Texts, positions and sizes come from the resource file through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageBoxCheck));
            this.txtQuestion = new TextBox();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.chkDontShow = new CheckBox();
            this.txtDoNotShow = new TextBox();
            this.picIcon = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtQuestion
            // 
            this.txtQuestion.BackColor = SystemColors.Control;
            this.txtQuestion.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.txtQuestion, "txtQuestion");
            this.txtQuestion.Name = "txtQuestion";
            this.txtQuestion.ReadOnly = true;
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += new EventHandler(this.OnYes_Click);
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += new EventHandler(this.OnNo_Click);
            // 
            // chkDontShow
            // 
            resources.ApplyResources(this.chkDontShow, "chkDontShow");
            this.chkDontShow.Name = "chkDontShow";
            this.chkDontShow.UseVisualStyleBackColor = true;
            // 
            // txtDoNotShow
            // 
            this.txtDoNotShow.BackColor = SystemColors.Control;
            this.txtDoNotShow.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.txtDoNotShow, "txtDoNotShow");
            this.txtDoNotShow.Name = "txtDoNotShow";
            // 
            // picIcon
            // 
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // MessageBoxCheck
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.txtDoNotShow);
            this.Controls.Add(this.chkDontShow);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.txtQuestion);
            this.Controls.Add(this.picIcon);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBoxCheck";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Activated += new EventHandler(this.MessageBoxCheck_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
