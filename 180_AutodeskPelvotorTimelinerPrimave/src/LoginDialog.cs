/*
 * Collects Primavera P6 login details (user name, password, server, port and secure flag) in a
 * modal WinForms dialog, and exposes them through read-only properties after it closes. The
 * constructor builds and localises the controls, then can pre-fill server, port and SSL from a
 * colon-separated identification string. Text handlers keep Login disabled until user name,
 * password and server all have text. The port and SSL handlers share one flag, so ticking SSL
 * suggests a default port only until the port has been set. Help goes through ShowHelp, where
 * OverrideHelpEvent subscribers can take over.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Timeliner.Api;
using Autodesk.Pelvotor.Gui.Interface;
using System.Drawing;

namespace Autodesk.Pelvotor.Timeliner.PrimaveraP6
{
    /// <summary>
    /// Implements the login dialog for Primavera providers.
    /// </summary>
    
    public class LoginDialog : Form, IHelp
    {
        private const int DefaultSSLPort = 443;
        private const int DefaultWebPort = 8080;
        /// <summary>
        /// Set by every spinner value change, including ones made in code, so that later SSL
        /// toggles leave the port alone.
        /// </summary>
        private bool m_hasPortChanged;
        private IContainer components;
        private Label label1;
        private TextBox m_tbServer;
        private Label label2;
        private Label label3;
        private NumericUpDown m_spinPort;
        private TextBox m_tbUsername;
        private TextBox m_tbPassword;
        private Label label4;
        private CheckBox m_chkSSL;
        private Button m_btnCancel;
        private Button m_btnLogin;
        private Button m_btnHelp;
        public string Username { get { return m_tbUsername.Text; } }
        public string Password { get { return m_tbPassword.Text; } }
        public string ServerAddress { get { return m_tbServer.Text; } }
        public int ServerPort { get { return (int)m_spinPort.Value; } }
        public bool UseSLL { get { return m_chkSSL.Checked; } }

        public LoginDialog(string identificationString)
        {
            InitializeComponent();
            var provider = ProjectProviderPrimaveraP6.Provider as BaseProjectProvider;

            // New localise
            provider.LocaliseControl(this);
            if (identificationString != null)
            {
                string[] idtokens = identificationString.Split(new Char[] { ':' });
                int port;
                bool useSSL;
                // Accepted only with exactly six tokens, the first equal to IdentificationStart,
                // the third an int and the fourth a bool. For example
                // "<start>:host:8080:False:a:b" fills host, 8080 and unchecked. Any other shape
                // leaves the defaults untouched, and the last two tokens are never read.
                if (idtokens.Length == 6 && idtokens[0] == ProjectPrimaveraP6.IdentificationStart &&
                   int.TryParse(idtokens[2], out port) && bool.TryParse(idtokens[3], out useSSL))
                {
                    m_tbServer.Text = idtokens[1];
                    // The port is set before SSL. A port that differs from the current value
                    // raises PortValueChanged, and the SSL change that follows keeps it. A parsed
                    // 8080 equals the default, so no event fires, and a True SSL token then
                    // replaces it with 443.
                    m_spinPort.Value = port;
                    m_chkSSL.Checked = useSSL;
                }
            }
        }

        private void ButtonClick(object sender, EventArgs e)
        {
            // Each button's DialogResult decides what ShowDialog returns, so this handler only
            // closes the form.
            Close();
        }

        /// <summary>
        /// Occurs when the essential fields (Username, Password, Server Address) have text.
        /// </summary>
        private void EssentialFieldTextChanged(object sender, EventArgs e)
        {
            // Login is enabled only when all three fields are non-empty. Whitespace counts as
            // text.
            m_btnLogin.Enabled = m_tbUsername.Text.Length > 0 &&
                m_tbPassword.Text.Length > 0 &&
                m_tbServer.Text.Length > 0;
        }

        /// <summary>
        /// Occurs when the server port number has been updated by the used. 
        /// </summary>
        private void PortValueChanged(object sender, EventArgs e)
        {
            m_hasPortChanged = true;
        }

        /// <summary>
        /// Occurs when the secure connection check-box has been check/unchecked.
        /// </summary>
        private void SSLCheckedChanged(object sender, EventArgs e)
        { //  Only update the suggested port number if the user hasn't already done so.
            if (!m_hasPortChanged)
            {
                m_spinPort.Value = m_chkSSL.Checked ? DefaultSSLPort : DefaultWebPort;
                // Assigning the spinner above raised PortValueChanged, which set the flag.
                // Clearing it keeps the port counted as untouched, so later toggles still swap
                // between 443 and 8080.
                m_hasPortChanged = false;
            }
        }

        private void HelpClicked(object sender, EventArgs e)
        {
            ShowHelp();
        }

        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            ShowHelp();
        }

        #region IHelp Members

        public string HelpFile
        {
            get { return NWHelp.DefaultHelpFile; }
            // The setter ignores its value, so the default help file is always reported.
            set { }
        }

        public string HelpID
        {
            get { return "dlg_P6_WEBSERVICES_LOGIN"; }
            // The setter ignores its value, so this topic ID is fixed.
            set { }
        }

        /// <summary>
        /// Occurs when the user requests the help for the form
        /// </summary>
        public event OverrideHelpHandler OverrideHelpEvent;

        /// <summary>
        /// Shows the Help topic for this user interface element.
        /// </summary>
        /// <remarks>
        /// Developers wishing to override Help shown by navigation should cancel the <see cref="OverrideHelpEvent"/>
        /// if it is handled.
        /// </remarks>
        public void ShowHelp()
        {
            OverrideHelpArgs overArgs = new OverrideHelpArgs();

            // allow overriding the Help display
            if (OverrideHelpEvent != null)
                OverrideHelpEvent(this, overArgs);

            // override not used, show the default help
            if (!overArgs.Handled)
            {
                NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// Shows the Help topic for the UI element at the given point in screen coordinates. UI elements
        /// that can vary their Help content depending on where they are clicked and which return
        /// true should implement this method to show the relevant Help topic.
        /// </summary>
        /// <param name="screenPos">The screen position</param>
        /// <returns>True if the Help was shown, false otherwise</returns>
        public bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            // Always false, so this form never reports help shown for a screen point.
            return false;
        }

        /// <summary>
        /// Shows the Help topic for the current Highlight. Those UI elements that are able to set
        /// a Highlight and which support context-sensitive Help should implement this method to
        /// display the relevant information. 
        /// </summary>
        public bool TryShowHelpForHighlight()
        {
            // Always false, so this form never reports help shown for a highlight.
            return false;
        }

        #endregion IHelp Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The spinner's ValueChanged is wired after its initial value of DefaultWebPort is set, so
        /// the default never marks the port as changed. Login starts disabled and is only enabled
        /// by EssentialFieldTextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.m_tbServer = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.m_spinPort = new NumericUpDown();
            this.m_tbUsername = new TextBox();
            this.m_tbPassword = new TextBox();
            this.label4 = new Label();
            this.m_chkSSL = new CheckBox();
            this.m_btnCancel = new Button();
            this.m_btnLogin = new Button();
            this.m_btnHelp = new Button();
            ((ISupportInitialize)(this.m_spinPort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(9, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(200, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "tlplug_PrimaveraWS_Login_ServerName";
            // 
            // m_tbServer
            // 
            this.m_tbServer.Location = new Point(12, 75);
            this.m_tbServer.Name = "m_tbServer";
            this.m_tbServer.Size = new Size(260, 20);
            this.m_tbServer.TabIndex = 2;
            this.m_tbServer.TextChanged += new EventHandler(this.EssentialFieldTextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(9, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(189, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "tlplug_PrimaveraWS_Login_Username";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(9, 105);
            this.label3.Name = "label3";
            this.label3.Size = new Size(160, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "tlplug_PrimaveraWS_Login_Port";
            // 
            // m_spinPort
            // 
            this.m_spinPort.Location = new Point(12, 123);
            this.m_spinPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.m_spinPort.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.m_spinPort.Name = "m_spinPort";
            this.m_spinPort.Size = new Size(125, 20);
            this.m_spinPort.TabIndex = 3;
            this.m_spinPort.TextAlign = HorizontalAlignment.Center;
            this.m_spinPort.Value = new decimal(new int[] { DefaultWebPort, 0, 0, 0 });
            this.m_spinPort.ValueChanged += new EventHandler(this.PortValueChanged);
            // 
            // m_tbUsername
            // 
            this.m_tbUsername.Location = new Point(12, 27);
            this.m_tbUsername.Name = "m_tbUsername";
            this.m_tbUsername.Size = new Size(125, 20);
            this.m_tbUsername.TabIndex = 0;
            this.m_tbUsername.TextChanged += new EventHandler(this.EssentialFieldTextChanged);
            // 
            // m_tbPassword
            // 
            this.m_tbPassword.Location = new Point(147, 27);
            this.m_tbPassword.Name = "m_tbPassword";
            this.m_tbPassword.Size = new Size(125, 20);
            this.m_tbPassword.TabIndex = 1;
            this.m_tbPassword.UseSystemPasswordChar = true;
            this.m_tbPassword.TextChanged += new EventHandler(this.EssentialFieldTextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(144, 9);
            this.label4.Name = "label4";
            this.label4.Size = new Size(187, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "tlplug_PrimaveraWS_Login_Password";
            // 
            // m_chkSSL
            // 
            this.m_chkSSL.AutoSize = true;
            this.m_chkSSL.Location = new Point(147, 125);
            this.m_chkSSL.Name = "m_chkSSL";
            this.m_chkSSL.Size = new Size(233, 17);
            this.m_chkSSL.TabIndex = 4;
            this.m_chkSSL.Text = "tlplug_PrimaveraWS_Login_SecureSockets";
            this.m_chkSSL.UseVisualStyleBackColor = true;
            this.m_chkSSL.CheckedChanged += new EventHandler(this.SSLCheckedChanged);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.DialogResult = DialogResult.Cancel;
            this.m_btnCancel.Location = new Point(197, 166);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new Size(75, 23);
            this.m_btnCancel.TabIndex = 6;
            this.m_btnCancel.Text = "tlplug_PrimaveraWS_Login_Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new EventHandler(this.ButtonClick);
            // 
            // m_btnLogin
            // 
            this.m_btnLogin.DialogResult = DialogResult.OK;
            this.m_btnLogin.Enabled = false;
            this.m_btnLogin.Location = new Point(116, 166);
            this.m_btnLogin.Name = "m_btnLogin";
            this.m_btnLogin.Size = new Size(75, 23);
            this.m_btnLogin.TabIndex = 5;
            this.m_btnLogin.Text = "tlplug_PrimaveraWS_Login_Login";
            this.m_btnLogin.UseVisualStyleBackColor = true;
            this.m_btnLogin.Click += new EventHandler(this.ButtonClick);
            // 
            // m_btnHelp
            // 
            this.m_btnHelp.Location = new Point(12, 166);
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Size = new Size(75, 23);
            this.m_btnHelp.TabIndex = 5;
            this.m_btnHelp.Text = "tlplug_PrimaveraWS_Dlg_Help";
            this.m_btnHelp.UseVisualStyleBackColor = true;
            this.m_btnHelp.Click += new EventHandler(this.HelpClicked);
            // 
            // LoginDialog
            // 
            this.AcceptButton = this.m_btnLogin;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new Size(284, 201);
            this.ControlBox = false;
            this.Controls.Add(this.m_btnHelp);
            this.Controls.Add(this.m_btnLogin);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_chkSSL);
            this.Controls.Add(this.m_tbPassword);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_tbUsername);
            this.Controls.Add(this.m_spinPort);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_tbServer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "tlplug_PrimaveraWS_Login_Title";
            ((ISupportInitialize)(this.m_spinPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
