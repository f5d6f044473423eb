using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// This control renders the credentials as well as the checkbox which indicates
    /// whether or not that username and password are actually to be used or instead, provided
    /// by the MapAgent's AllowUserCredentials configuration UI.
    /// 
    /// The control is designed to be placed on its own tab.
    /// </summary>
    [ToolboxItem(false)]
    public class OptionalCredentialsControl : UserControl
    {
        /// <summary>
        /// Holds the parameters that are used to select the properties of the featuresources
        /// </summary>
        private String usernameProperty;
        /// <summary>
        /// These name the FeatureSource entries this control edits. They stay null until SetContext
        /// is called.
        /// </summary>
        private String passwordProperty;

        /// <summary>
        /// Holds a reference to the customEditorBase from which the other passed-in data
        /// was copied.  This is required in order to route commands appropriately.
        /// </summary>
        private CustomEditorBase customEditorBase;

        /// <summary>
        /// If this flag is set, it indicates that events are to be ignored from the UI, and
        /// instead the developer has called a method that will programatically update the UI.
        /// </summary>
        private bool ignoreEvents;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CredentialsControl credentialsControl;
        private System.Windows.Forms.CheckBox checkBoxSpecifyCredentials;

        public OptionalCredentialsControl()
        {
            InitializeComponent();

            // SetContext must run before the check box is toggled, because the change handler
            // reads customEditorBase.
            this.usernameProperty = this.passwordProperty = null;
            this.customEditorBase = null;
        }

        /// <summary>
        /// Exposes the child CredentialsControl to the container
        /// </summary>
        public CredentialsControl CredentialsControl
        {
            get { return this.credentialsControl; }
        }

        /// <summary>
        /// Implements a command for dealing with undo / redo of the enabling or disabling of the
        /// inclusion of the %MG_LOGIN_USERNAME% token.
        /// </summary>
        private class SpecifyCredentialsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private FeatureSource featureSource;
            private string usernameProperty;
            private string passwordProperty;

            public SpecifyCredentialsCommand(FeatureSource featureSource, String usernameProperty, String passwordProperty) :
                base(LocalizedStrings.GetString("OptionalsCredentialsControl.UndoSpecifyCredentials"))
            {
                this.featureSource = featureSource;
                this.usernameProperty = usernameProperty;
                this.passwordProperty = passwordProperty;
            }

            public override void Execute()
            {
                base.Execute ();
                // The login tokens themselves are stored in both properties, not any particular
                // user's values.
                featureSource[usernameProperty] = "%MG_LOGIN_USERNAME%";
                featureSource[passwordProperty] = "%MG_LOGIN_PASSWORD%";
            }

            public override void Undo()
            {
                base.Undo();
                // Undo writes null instead of earlier values. Null is what UpdateUI reads as the
                // unchecked state.
                featureSource[usernameProperty] = null;
                featureSource[passwordProperty] = null;
            }
        }

        /// <summary>
        /// Handlse a command for dealing with undo / redo of the disabling of username and password
        /// </summary>
        private class NoCredentialsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private FeatureSource featureSource;
            private string usernameProperty;
            private string passwordProperty;

            private string oldUsername;
            private string oldPassword;

            public NoCredentialsCommand(FeatureSource featureSource, String usernameProperty, String passwordProperty) :
                base(LocalizedStrings.GetString("OptionalsCredentialsControl.UndoNoCredentials"))
            {
                this.featureSource = featureSource;
                this.usernameProperty = usernameProperty;
                this.passwordProperty = passwordProperty;

                // The previous values are captured when the command is constructed. Undo restores
                // what was present at construction time, not at Execute time.
                this.oldUsername = this.featureSource[this.usernameProperty];
                this.oldPassword = this.featureSource[this.passwordProperty];
            }

            public override void Execute()
            {
                base.Execute();

                // Clearing the username is what makes UpdateUI show the box unchecked after a
                // revert.
                featureSource[usernameProperty] = null;
                featureSource[passwordProperty] = null;

            }

            public override void Undo()
            {
                base.Undo();
                featureSource[usernameProperty] = this.oldUsername;
                featureSource[passwordProperty] = this.oldPassword;
            }
        }


        private void checkBoxSpecifyCredentials_CheckedChanged(object sender, EventArgs e)
        {

            // Set while UpdateUI assigns Checked, so a programmatic refresh does not create a new
            // command.
            if (!ignoreEvents)
            {
                if (this.checkBoxSpecifyCredentials.Checked == true)
                {
                    // Each user toggle becomes a command handed to the handler found for this
                    // control, rather than an edit made here directly.
                    Autodesk.MisaLor.Studio.UI.Command.CommandHandler handler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);
                    handler.AddCommand(new SpecifyCredentialsCommand(this.customEditorBase.FeatureSource, this.usernameProperty, this.passwordProperty));
                }
                else
                {
                    Autodesk.MisaLor.Studio.UI.Command.CommandHandler handler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this);
                    handler.AddCommand(new NoCredentialsCommand(this.customEditorBase.FeatureSource, this.usernameProperty, this.passwordProperty));
                }
            }
        }

        /// <summary>
        /// The CustomEditorBase may change its selection of the particular fields in the
        /// FeatureSource that needs credential editing between the Data and User pages.  The
        /// property holder allows the client to inform the control of the property change.
        /// </summary>
        /// <param name="usernameProperty">The name of the username property for the FeatureSource</param>
        /// <param name="passwordProperty">The name of the password property for the FeatureSource.</param>
        public void SetContext(CustomEditorBase ceb, String usernameProperty, String passwordProperty)
        {
            // The child credentials control receives the same source and property names.
            this.credentialsControl.SetContext(ceb, usernameProperty, passwordProperty);
            this.customEditorBase = ceb;
            this.usernameProperty = usernameProperty;
            this.passwordProperty = passwordProperty;

            // Runs after the fields are assigned because UpdateUI reads them. Each call adds
            // another FeatureSourceChanged subscription.
            UpdateUI();

            this.customEditorBase.FeatureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
        }

        /// <summary>
        /// Updates the UI as a result of an undo / redo taking place.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="arg"></param>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Only a connection parameter change (the credentials are parameters) refreshes the check box.
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    UpdateUI();
                    break;
            }
        }

        /// <summary>
        /// Updates the UI to reflect the changed state caused by an undo / redo.
        /// </summary>
        private void UpdateUI()
        {
            // Assigning Checked raises CheckedChanged synchronously when the value changes. The
            // flag must already be set at that point and cleared only afterwards.
            this.ignoreEvents = true;
            // Only the username decides the state. A set password with a null username shows as
            // unchecked.
            this.checkBoxSpecifyCredentials.Checked = this.customEditorBase.FeatureSource[this.usernameProperty] != null;
            this.ignoreEvents = false;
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionalCredentialsControl));
            this.checkBoxSpecifyCredentials = new System.Windows.Forms.CheckBox();
            this.credentialsControl = new CredentialsControl();
            this.SuspendLayout();
            // 
            // checkBoxSpecifyCredentials
            // 
            resources.ApplyResources(this.checkBoxSpecifyCredentials, "checkBoxSpecifyCredentials");
            this.checkBoxSpecifyCredentials.Name = "checkBoxSpecifyCredentials";
            this.checkBoxSpecifyCredentials.UseVisualStyleBackColor = true;
            this.checkBoxSpecifyCredentials.CheckedChanged += new System.EventHandler(this.checkBoxSpecifyCredentials_CheckedChanged);
            // 
            // credentialsControl
            // 
            resources.ApplyResources(this.credentialsControl, "credentialsControl");
            this.credentialsControl.Name = "credentialsControl";
            // 
            // OptionalCredentialsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxSpecifyCredentials);
            this.Controls.Add(this.credentialsControl);
            this.Name = "OptionalCredentialsControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
