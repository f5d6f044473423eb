using JetBrains.Annotations;
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Form used as substitute for common file dialogs to customise buttons to our needs.
    /// </summary>
    public class PltDeleteForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Information label.
        /// </summary>
        private Label lblText;

        /// <summary>
        /// Yes button
        /// </summary>
        private Button btnYes;

        /// <summary>
        /// Yes to all button
        /// </summary>
        private Button btnYesToAll;

        /// <summary>
        /// No button
        /// </summary>
        private Button btnNo;

        /// <summary>
        /// Inner padding frame
        /// </summary>
        private Label label1;

        /// <summary>
        /// Cancel button
        /// </summary>
        private Button btnCancel;

        /// <summary>
        /// Result the user has chosen via this dialog.
        /// </summary>
        private DeleteResult deleteResult = DeleteResult.No;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltDeleteForm"/> class.
        /// </summary>
        public PltDeleteForm()
        {
            // No components container is created here, so Dispose finds it null.
            InitializeComponent();
        }

        /// <summary>
        /// Shows the dialog to delete a plot (legend) item.
        /// </summary>
        /// <param name="lblText">Text to explain what is going on.</param>
        /// <param name="title">Title of the dialog window.</param>
        /// <returns>The result the user has chosen.</returns>
        internal DeleteResult ShowDialog(string lblText, string title)
        {
            // Caption and explanation are set before the modal call so they show on the first
            // paint.
            Text = title;
            this.lblText.Text = lblText;

            // This call blocks until a button handler or a window close ends the form. The
            // handlers store their choice before closing.
            ShowDialog();
            // Closing the window without a button runs no handler. The result then stays No on a
            // fresh form, or the last choice when the form is shown again.
            return deleteResult;
        }

        /// <summary>
        /// Forwards information to accept deletion of current item.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Events</param>
        private void HandleYesButton(object sender, EventArgs e)
        {
            // Each handler records its choice before Close so the wrapper ShowDialog can return
            // it.
            deleteResult = DeleteResult.Yes;
            Close();
        }

        /// <summary>
        /// Forwards information to accept deletion of current and following items.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Events</param>
        private void HandleYesToAllButton(object sender, EventArgs e)
        {
            deleteResult = DeleteResult.YesToAll;
            Close();
        }

        /// <summary>
        /// Forwards information to deny deletion of current item.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Events</param>
        private void HandleNoButton(object sender, EventArgs e)
        {
            deleteResult = DeleteResult.No;
            Close();
        }

        /// <summary>
        /// Forwards information to cancel deletion.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Events</param>
        private void HandleCancelButton(object sender, EventArgs e)
        {
            deleteResult = DeleteResult.Cancel;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// <code>true</code> if managed resources should be disposed; otherwise, <code>false</code>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PltDeleteForm));
            this.lblText = new Label();
            this.btnYes = new Button();
            this.btnYesToAll = new Button();
            this.btnNo = new Button();
            this.label1 = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // btnYes
            // 
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            this.btnYes.Click += this.HandleYesButton;
            // 
            // btnYesToAll
            // 
            resources.ApplyResources(this.btnYesToAll, "btnYesToAll");
            this.btnYesToAll.Name = "btnYesToAll";
            this.btnYesToAll.UseVisualStyleBackColor = true;
            this.btnYesToAll.Click += this.HandleYesToAllButton;
            // 
            // btnNo
            // 
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            this.btnNo.Click += this.HandleNoButton;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += this.HandleCancelButton;
            // 
            // PltDeleteForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYesToAll);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lblText);
            this.Name = "PltDeleteForm";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
