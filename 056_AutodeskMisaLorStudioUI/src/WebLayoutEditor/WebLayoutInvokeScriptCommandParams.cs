/*
 * A user control that binds one text box to the Script property of a WebLayoutInvokeScriptCommand.
 * Assigning Command unhooks the previous command, refreshes the text, and then registers the text
 * box with the CommandHandler found for this control. After that, edits become SetPropertyCommand
 * objects carrying a localized description. The control also subscribes to the command's
 * PropertyChanged event, so changes made elsewhere are shown in the text box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    [ToolboxItem(false)]
    public class WebLayoutInvokeScriptCommandParams : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label labelScript;
        private System.Windows.Forms.TextBox textBoxScript;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// When null, nothing is bound and the text box shows an empty string.
		/// </summary>
		private WebLayoutInvokeScriptCommand command;

        public WebLayoutInvokeScriptCommandParams()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }


		public WebLayoutInvokeScriptCommand Command
		{
			get { return this.command; }
			set
			{
				// Assigning the same instance again does nothing. Deregistering runs before the
				// assignment so that the old command's event handler is the one removed.
				if (this.command != value)
				{
                    DeregisterControls();
					this.command = value;
					UpdateControls();
                    RegisterControls();
				}
			}
		}


		private void RegisterControls()
		{
			// Calling deregister first means repeated registration cannot subscribe the handler
			// twice or register the text box twice.
			DeregisterControls();
			if (this.command != null)
			{
				CommandHandler handler = CommandHandler.FindCommandHandler(this);
				// If no handler is found, typed edits are not turned into commands, but the
				// PropertyChanged subscription below is still made.
				if (handler != null)
				{
					handler.RegisterTextBoxControl(this.textBoxScript, 
						new SetPropertyCommand(this.command, "Script", LocalizedStrings.GetString("WebLayoutInvokeScriptCommand.ScriptChange")));
				}
				this.command.PropertyChanged += new ModelObjectPropertyChangeEventHandler(CommandChanged);
			}
		}
		

		private void DeregisterControls()
		{
			CommandHandler handler = CommandHandler.FindCommandHandler(this);
			if (handler != null)
			{
				handler.DeregisterControl(this.textBoxScript);
			}
			if (this.command != null)
			{
				// Removing through a fresh delegate works because delegate equality compares the
				// target and the method.
				this.command.PropertyChanged -= new ModelObjectPropertyChangeEventHandler(CommandChanged);
			}
		}


		private void UpdateControls()
		{
            this.textBoxScript.Text = command != null ? command.Script : string.Empty;
		}


		private void CommandChanged(object sender, ModelObjectPropertyChangeEventArgs e)
		{
			// Any property change on the command reloads the whole text box from Script.
			if (sender is WebLayoutInvokeScriptCommand)
			{
				UpdateControls();
			}
		}


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebLayoutInvokeScriptCommandParams));
            this.labelScript = new System.Windows.Forms.Label();
            this.textBoxScript = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelScript
            // 
            resources.ApplyResources(this.labelScript, "labelScript");
            this.labelScript.Name = "labelScript";
            // 
            // textBoxScript
            // 
            this.textBoxScript.AcceptsReturn = true;
            this.textBoxScript.AcceptsTab = true;
            resources.ApplyResources(this.textBoxScript, "textBoxScript");
            this.textBoxScript.Name = "textBoxScript";
            // 
            // WebLayoutInvokeScriptCommandParams
            // 
            this.Controls.Add(this.textBoxScript);
            this.Controls.Add(this.labelScript);
            this.Name = "WebLayoutInvokeScriptCommandParams";
            resources.ApplyResources(this, "$this");
            this.Resize += new EventHandler(WebLayoutInvokeScriptCommandParams_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        /// <summary>
        /// Stretches the textbox toward the right edge, less TextFieldRightMargin, then caps it at
        /// MaxTextFieldWidth. For example, client width 400, Left 100 and a margin of 10 give 290 before
        /// the cap.
        /// </summary>
        private void WebLayoutInvokeScriptCommandParams_Resize(object sender, EventArgs e)
        {
            int width = this.ClientSize.Width - this.textBoxScript.Left - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;
            this.textBoxScript.Width = width;
        }
    }
}
