/*
 * Binds a user name box and a password box to two named connection properties of a feature source.
 * SetContext must run before PopulateControls or any edit, since both read the feature source and
 * property names it stores. On validation, changed values become property commands in one
 * composite command, which Dependency subscribers may extend, and the command goes to the command
 * handler or runs at once. Parameter updates reaching the feature source from elsewhere flow back
 * into the boxes and raise CredentialsChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// User name and password of a feature source's connection. Each edit sets the connection
    /// property through the command handler; an editor whose connection string carries the
    /// credentials too adds its own change through the Dependency event, in the same command.
    /// </summary>
    [ToolboxItem(false)]
    public class CredentialsControl : System.Windows.Forms.UserControl
    {
        public delegate void CredentialsEventHandler();

        public event CredentialsEventHandler CredentialsChanged;

        /// <summary>
        /// Raised during validation with the composite command and the new user name and password,
        /// before the command runs, so a subscriber can add its own commands to it.
        /// </summary>
        public event CredentialsDependencyHandler Dependency;

        private Label labelUsername;
        private Label labelPassword;
        private TextBox textBoxUsername;
        private TextBox textBoxPassword;

        private CustomEditorBase customEditorBase;
        private FeatureSource featureSource;
        private string usernameProperty;
        private string passwordProperty;

        public CredentialsControl()
        {
            InitializeComponent();
        }

        public void SetContext(CustomEditorBase ceb, string usernameProperty, string passwordProperty)
        {
            this.customEditorBase = ceb;
            this.featureSource = ceb.FeatureSource;
            this.usernameProperty = usernameProperty;
            this.passwordProperty = passwordProperty;
            // Subscribes so that parameter updates made outside this control reach the two boxes.
            this.featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
        }

        /// <summary>
        /// True once a user name is given; a password may be empty.
        /// </summary>
        public bool CredentialsEstablished
        {
            // An empty user name means no credentials, whatever the password holds.
            get { return textBoxUsername.Text.Length > 0; }
        }

        /// <summary>
        /// True when the connection takes the user name and password typed here, rather than none.
        /// </summary>
        public bool UseMisaLorCredentials
        {
            get { return CredentialsEstablished; }
        }

        public void RegisterControls()
        {
            textBoxUsername.Validated += new EventHandler(TextBox_Validated);
            textBoxPassword.Validated += new EventHandler(TextBox_Validated);
        }

        public void PopulateControls()
        {
            // An unset property (null) shows as empty text.
            textBoxUsername.Text = featureSource[usernameProperty] ?? string.Empty;
            textBoxPassword.Text = featureSource[passwordProperty] ?? string.Empty;
        }

        private void TextBox_Validated(object sender, EventArgs e)
        {
            string username = textBoxUsername.Text;
            string password = textBoxPassword.Text;
            // Null properties compare as empty, so leaving empty boxes over unset properties
            // creates no command.
            if (username == (featureSource[usernameProperty] ?? string.Empty) && password == (featureSource[passwordProperty] ?? string.Empty))
                return;

            // Both property changes and any dependent changes share one composite command, so they
            // undo as one step.
            CompositeCommand command = new CompositeCommand(LocalizedStrings.GetString("CredentialsControl.CredentialsChange"));
            if (username != (featureSource[usernameProperty] ?? string.Empty))
                command.AddCommand(new CustomEditorBase.ConnectionPropertyCommand(featureSource, usernameProperty, username, null));
            if (password != (featureSource[passwordProperty] ?? string.Empty))
                command.AddCommand(new CustomEditorBase.ConnectionPropertyCommand(featureSource, passwordProperty, password, null));
            if (Dependency != null)
                Dependency(command, username, password);

            // The handler is looked up from this control; without one the command runs directly
            // and nothing records it for undo.
            CommandHandler handler = CommandHandler.FindCommandHandler(this);
            if (handler != null)
                handler.AddCommand(command);
            else
                command.Execute();
        }

        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            // Only parameter updates carrying a name and value are relevant here; every other
            // change is ignored.
            if (arg.ChangeType != FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated)
                return;
            NameValuePair item = arg.Data as NameValuePair;
            if (item == null)
                return;
            // Setting Text does not raise Validated, so showing an outside update here creates no
            // new command; updates to other properties return before CredentialsChanged.
            if (item.Name == usernameProperty)
                textBoxUsername.Text = item.Value ?? string.Empty;
            else if (item.Name == passwordProperty)
                textBoxPassword.Text = item.Value ?? string.Empty;
            else
                return;
            if (CredentialsChanged != null)
                CredentialsChanged();
        }

        private void InitializeComponent()
        {
            this.labelUsername = new Label();
            this.labelPassword = new Label();
            this.textBoxUsername = new TextBox();
            this.textBoxPassword = new TextBox();
            this.SuspendLayout();
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(3, 6);
            this.labelUsername.Text = LocalizedStrings.GetString("CredentialsControl.Username");
            this.textBoxUsername.Location = new System.Drawing.Point(120, 3);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Width = 200;
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(3, 32);
            this.labelPassword.Text = LocalizedStrings.GetString("CredentialsControl.Password");
            this.textBoxPassword.Location = new System.Drawing.Point(120, 29);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Width = 200;
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Name = "CredentialsControl";
            this.Size = new System.Drawing.Size(330, 56);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
