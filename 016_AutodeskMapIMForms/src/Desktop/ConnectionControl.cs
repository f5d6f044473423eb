/*
 * Builds a connection form at run time from ConnectionIdentifier objects and turns what the user
 * enters back into a configured ConnectionIdentifier. Create takes the candidate identifiers. With
 * several, it shows a database combo; its selection, like the single-candidate path, runs
 * CreateDatabaseSettings, which may add an authentication-mode combo before
 * CreateAttributeControls fills flowLayout with one labelled editor per connect property. Each
 * editor is named after its property and tagged with it, and IsValid, GetControlValueByName,
 * CreateConnectionIdentifier and PersistSettings all rely on that. Earlier entries are read from
 * and written to a per-user Settings.Disk store under the SettingsDiskTheme section, so Create
 * must run before the other public methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.My;
using Autodesk.Map.IM.Forms.Ui.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Desktop
{
    public partial class ConnectionControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Only EditAuthenticationMode changes behaviour in this class: CreateDatabaseSettings then
        /// shows the editors of the identifier's current authentication mode directly instead of
        /// offering a mode combo.
        /// </summary>
        public enum UsageMode
        {
            Login,
            ClearLogin,
            Edit,
            EditAuthenticationMode
        }

        /// <summary>
        /// Settings key under which PersistSettings stores the chosen DatabaseType and
        /// RestoreDatabaseType reads it back.
        /// </summary>
        private readonly string ConnectionIdentifierSetting = "ConnectionIdentifier";
        /// <summary>
        /// Settings key for the chosen authentication mode; it is not prefixed with the database
        /// type, so one stored mode is offered to every database.
        /// </summary>
        private readonly string AuthenticationModeSetting = "AuthenticationMode";

        /// <summary>
        /// Empty means the section name is still to be worked out by the SettingsDiskTheme getter.
        /// </summary>
        private string mSettingsDiskTheme = "";
        /// <summary>
        /// Candidates passed to the last Create call; RestoreDatabaseType searches this list.
        /// </summary>
        private IList<ConnectionIdentifier> connectionIdentifiers;
        /// <summary>
        /// Identifier whose editors are currently shown; null until CreateDatabaseSettings runs,
        /// and while null IsValid(ref Control) ignores the Optional flag.
        /// </summary>
        private ConnectionIdentifier activeConnectionIdentifier = null;

        /// <summary>
        /// Combo entry for one database; ToString supplies the text the combo shows. Default
        /// value-type equality compares the wrapped identifier, which is how Create can select a
        /// restored identifier by passing a fresh item.
        /// </summary>
        private struct ConnectionIdentifierItem
        {
            public ConnectionIdentifier connectionIdentifier;

            public ConnectionIdentifierItem(ConnectionIdentifier _connectionIdentifier)
            {
                connectionIdentifier = _connectionIdentifier;
            }

            public override string ToString()
            {
                return connectionIdentifier.LocalizedConnectionType;
            }
        }

        /// <summary>
        /// Combo entry for one authentication mode of an identifier, shown by its localized name;
        /// equality over both fields lets CreateDatabaseSettings select the restored mode with a
        /// new instance.
        /// </summary>
        private struct AuthenticationModeItem
        {
            public ConnectionIdentifier connectionIdentifier;
            public string name;

            public AuthenticationModeItem(string _name, ConnectionIdentifier _connectionIdentifier)
            {
                name = _name;
                connectionIdentifier = _connectionIdentifier;
            }

            public override string ToString()
            {
                return connectionIdentifier.GetLocalizedAuthenticationMode(name);
            }
        }

        private Settings.Disk mSettings;
        private UsageMode mode;

        /// <summary>
        /// Holds the label/editor pairs of the current property set; created in Create, so every
        /// method that walks it needs Create to have run.
        /// </summary>
        private FlowLayoutPanel flowLayout = null;

        /// <summary>
        /// Row holding the authentication label and the mode combo, filled only for identifiers
        /// that have modes.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel authModeFlowLayout = null;
        /// <summary>
        /// Container placed in tableLayoutPanel; it takes authModeFlowLayout in its first row and
        /// flowLayout below it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel authModeTableLayout = null;

        public ConnectionControl() : base()
        {
            // Goes through the property setter, which detaches the SelectedIndexChanged handler
            // from any previous combo; with null nothing is attached.
            this.cmbDatabase = null;
            this.cmbAuthenticationModes = null;

            this.flowLayout = null;
            this.authModeFlowLayout = null;
            this.authModeTableLayout = null;

            // Store used both to prefill editors and, in PersistSettings, to save them for the
            // current machine user.
            this.mSettings = new Settings.Disk();
            this.mode = UsageMode.Login;

            this.InitializeComponent();
        }

        /// <summary>
        /// Checks every non-label control in flowLayout and collects the names of the failing ones,
        /// which are property names. The result starts as "has any control", so an empty form is
        /// invalid even though nothing is listed. Example: an empty required TextBox "P" plus a
        /// CheckBox gives false with a list holding only "P".
        /// </summary>
        public bool IsValid(ref IList<string> invalidProperties)
        {
            bool bcheck = flowLayout.Controls.Count > 0;

            // The caller's list is replaced, not appended to.
            invalidProperties = new System.Collections.Generic.List<string>();
            foreach (System.Windows.Forms.Control con in flowLayout.Controls)
            {
                if (!(con is System.Windows.Forms.Label))
                {
                    System.Windows.Forms.Control control = con;
                    bool valid = IsValid(ref control);
                    if (!valid)
                    {
                        invalidProperties.Add(control.Name);
                    }
                    // No early exit: every control is checked so the list names all failures.
                    bcheck &= valid;
                }
            }
            return bcheck;
        }

        /// <summary>
        /// Overload for callers that only need the verdict; the list of failing names is discarded.
        /// </summary>
        public bool IsValid()
        {
            IList<string> invalidProperties = new System.Collections.Generic.List<string>();
            return this.IsValid(ref invalidProperties);
        }

        /// <summary>
        /// Returns a clone of the active identifier with its properties filled from the editors, or
        /// null when no database is chosen. Each property listed for the selected mode is set by
        /// reflection from the control of the same name; names with no public property on the
        /// runtime type are skipped.
        /// </summary>
        public ConnectionIdentifier CreateConnectionIdentifier()
        {
            if (activeConnectionIdentifier != null)
            {
                // Cloning keeps the template in connectionIdentifiers unchanged, so a later switch
                // of database starts from the original values.
                ConnectionIdentifier returnConIdent = activeConnectionIdentifier.Clone();
                Type elementType = returnConIdent.GetType();

                string selectedAuthMode = null;

                // Without a mode combo or selection, selectedAuthMode stays null and the property
                // list for no mode is used, matching what CreateAttributeControls built in that
                // case.
                if ((cmbAuthenticationModes != null) && (cmbAuthenticationModes.SelectedItem != null))
                {
                    selectedAuthMode = ((AuthenticationModeItem)cmbAuthenticationModes.SelectedItem).name;
                    returnConIdent.AuthenticationMode = selectedAuthMode;
                }

                foreach (ConnectionProperty connectionProperty in returnConIdent.GetConnectionProperties(selectedAuthMode))
                {
                    var prop = elementType.GetProperty(connectionProperty.Name);

                    if (prop != null)
                    {
                        // GetControlValueByName yields a string for text editors, a bool for a
                        // CheckBox and null when no control has that name, e.g. a property lacking
                        // the Connect usage bit, which got no editor.
                        prop.SetValue(returnConIdent, GetControlValueByName(connectionProperty.Name), null);
                    }
                }
                return returnConIdent;
            }
            else return null;
        }

        /// <summary>
        /// Saves the chosen database type, authentication mode and each editor's trimmed text for
        /// the current machine user so the next Create prefills them. Editor keys are DatabaseType
        /// followed by the control name: type "T" and property "P" give key "TP", the key
        /// AddAttributeControl reads. A database must be chosen first, because
        /// CreateConnectionIdentifier returns null otherwise and its fields are read here.
        /// </summary>
        public void PersistSettings()
        {
            var conIdent = this.CreateConnectionIdentifier();

            this.mSettings.Write(this.SettingsDiskTheme, this.ConnectionIdentifierSetting, Settings.Dependency.CurrentMachineUser, conIdent.DatabaseType);
            this.mSettings.Write(this.SettingsDiskTheme, this.AuthenticationModeSetting, Settings.Dependency.CurrentMachineUser, conIdent.AuthenticationMode);

            foreach (System.Windows.Forms.Control con in this.flowLayout.Controls)
            {
                // Tested first so that, should a PasswordBox also pass the TextBox test, its text
                // is still encrypted; AddAttributeControl decrypts it when reading.
                if (con is PasswordBox)
                {
                    string passWord = ((PasswordBox)con).Text.Trim();
                    passWord = Cryptography.Encrypt(passWord);
                    this.mSettings.Write(SettingsDiskTheme, conIdent.DatabaseType + con.Name, Settings.Dependency.CurrentMachineUser, passWord);
                }
                else if (con is System.Windows.Forms.TextBox)
                {
                    this.mSettings.Write(SettingsDiskTheme, conIdent.DatabaseType + con.Name, Settings.Dependency.CurrentMachineUser, ((System.Windows.Forms.TextBox)con).Text.Trim());
                }
                else if (con is Ui.Desktop.FileTextBox)
                {
                    Ui.Desktop.FileTextBox fileBox = (Ui.Desktop.FileTextBox)con;
                    string key = conIdent.DatabaseType + con.Name;
                    this.mSettings.Write(SettingsDiskTheme, key, Settings.Dependency.CurrentMachineUser, fileBox.Text.Trim());
                }
                else if (con is System.Windows.Forms.CheckBox)
                {
                    System.Windows.Forms.CheckBox checkBox = (System.Windows.Forms.CheckBox)con;
                    string checkState = checkBox.Checked.ToString();
                }
            }
        }

        /// <summary>
        /// Determines if the control behaves like "login" or "management/changeConfig".
        /// </summary>
        public UsageMode Usage
        {
            get { return mode; }
            // Takes effect at the next CreateDatabaseSettings, so set it before Create or before
            // the database selection changes.
            set { this.mode = value; }
        }

        /// <summary>
        /// Offers only the enterprise connection types.
        /// </summary>
        public void Create()
        {
            this.Create(ConnectionIdentifier.CreateEnterpriseConnectionIdentifiers());
        }

        /// <summary>
        /// true gives the same set as Create(); false offers every connection type.
        /// </summary>
        public void Create(bool enterpriseOnly)
        {
            if (enterpriseOnly == true)
            {
                this.Create(ConnectionIdentifier.CreateEnterpriseConnectionIdentifiers());
            }
            else
            {
                this.Create(ConnectionIdentifier.CreateConnectionIdentifiers());
            }
        }

        /// <summary>
        /// Wraps one identifier in a list so the single-candidate path applies: no database combo,
        /// and its settings appear at once.
        /// </summary>
        public void Create(ConnectionIdentifier connectionIdentifier)
        {
            IList<ConnectionIdentifier> connectionIdentifiers = new System.Collections.Generic.List<ConnectionIdentifier>();
            connectionIdentifiers.Add(connectionIdentifier);
            this.Create(connectionIdentifiers);
        }

        /// <summary>
        /// Builds the panels, then either a database combo for several candidates or the settings
        /// of the only candidate; with an empty list nothing is shown and IsValid reports false.
        /// </summary>
        public void Create(IList<ConnectionIdentifier> connectionIdentifiers)
        {
            this.connectionIdentifiers = connectionIdentifiers;

            authModeFlowLayout = new FlowLayoutPanel();
            authModeFlowLayout.Dock = DockStyle.Fill;
            authModeFlowLayout.AutoSize = true;
            authModeFlowLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            authModeFlowLayout.FlowDirection = FlowDirection.TopDown;
            authModeFlowLayout.Margin = new Padding(0);

            authModeTableLayout = new TableLayoutPanel();
            authModeTableLayout.AutoSize = true;
            authModeTableLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            authModeTableLayout.Dock = DockStyle.Fill;

            flowLayout = new FlowLayoutPanel();
            flowLayout.Dock = DockStyle.Fill;
            flowLayout.AutoSize = true;
            flowLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayout.FlowDirection = FlowDirection.TopDown;

            if (connectionIdentifiers.Count > 1)
            {
                // create databse control
                cmbDatabase = new System.Windows.Forms.ComboBox();
                // Assigning the new combo through the cmbDatabase property attached
                // cmbDatabase_SelectedIndexChanged; sizes are rescaled for high DPI.
                cmbDatabase.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
                cmbDatabase.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(cmbDatabase.Height);

                cmbDatabase.DropDownStyle = ComboBoxStyle.DropDownList;
                // Row 0 sizes to the database combo and row 1 takes the remaining height for
                // authModeTableLayout.
                tableLayoutPanel.RowCount = 2;
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

                FlowLayoutPanel flowLayoutDatabase = new FlowLayoutPanel();
                flowLayoutDatabase.Dock = DockStyle.Fill;
                flowLayoutDatabase.AutoSize = true;
                flowLayoutDatabase.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                flowLayoutDatabase.FlowDirection = FlowDirection.TopDown;

                System.Windows.Forms.Panel p = new System.Windows.Forms.Panel();
                p.Controls.Add(this.cmbDatabase);
                p.AutoSize = true;
                p.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                p.Margin = new Padding(6, 0, 0, 0);
                tableLayoutPanel.Controls.Add(p, 0, 0);

                foreach (ConnectionIdentifier conIdent in connectionIdentifiers)
                {
                    cmbDatabase.Items.Add(new ConnectionIdentifierItem(conIdent));
                }
                tableLayoutPanel.Controls.Add(authModeTableLayout, 0, 1);

                // Preselects the stored or highest-priority database; assigning SelectedItem
                // raises SelectedIndexChanged, which builds the settings and raises
                // SelectedDatabaseChanged. When nothing is restored, no settings appear until the
                // user picks a database.
                ConnectionIdentifier ident = this.RestoreDatabaseType();
                if (ident != null)
                {
                    cmbDatabase.SelectedItem = new ConnectionIdentifierItem(ident);
                }
            }
            else if (connectionIdentifiers.Count == 1)
            {
                // The single candidate takes row 0, and no SelectedDatabaseChanged event is raised
                // for it.
                tableLayoutPanel.Controls.Add(this.authModeTableLayout, 0, 0);
                this.CreateDatabaseSettings(connectionIdentifiers[0]);
            }
            return;
        }

        /// <summary>
        /// Raised only from the database combo handler, after the new settings controls exist.
        /// </summary>
        protected virtual void OnSelectedDatabaseChanged(Autodesk.Map.IM.Tools.EventArgs<ConnectionIdentifier> e)
        {
            SelectedDatabaseChanged?.Invoke(this, e);
        }

        public event System.EventHandler<Autodesk.Map.IM.Tools.EventArgs<ConnectionIdentifier>> SelectedDatabaseChanged;

        /// <summary>
        /// Rebuilds the settings for the picked database before notifying listeners, so
        /// SelectedDatabaseChanged handlers already see the new editors.
        /// </summary>
        private void cmbDatabase_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ComboBox cmbDatabase = (System.Windows.Forms.ComboBox)sender;
            
            if (cmbDatabase.SelectedItem != null)
            {
                var conIden = ((ConnectionIdentifierItem)cmbDatabase.SelectedItem).connectionIdentifier;
                CreateDatabaseSettings(conIden);
                this.OnSelectedDatabaseChanged(new Autodesk.Map.IM.Tools.EventArgs<ConnectionIdentifier>(conIden));
            }
        }

        /// <summary>
        /// Replaces only the property editors in flowLayout for the chosen mode; the mode combo and
        /// its label stay.
        /// </summary>
        private void cmbAuthenticationModes_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ComboBox cmbDatabase = (System.Windows.Forms.ComboBox)sender;
            if (cmbDatabase.SelectedItem != null)
            {
                var item = ((AuthenticationModeItem)cmbDatabase.SelectedItem);
                this.CreateAttributeControls(item.name, item.connectionIdentifier);
            }
        }

        private bool IsAdminApp
        {
            get
            {
                // String equality is case-sensitive, so only the exact option value "True" counts;
                // "true" does not.
                return Server.GetCommandLineOption("Admin") == "True";
            }
        }

        /// <summary>
        /// Settings section for all reads and writes: "AdminSystem" when IsAdminApp, otherwise
        /// "System", chosen on first read and cached. Setting an empty string makes the next read
        /// recompute it; change it before Create so restored values come from the intended section.
        /// </summary>
        public string SettingsDiskTheme
        {
            get
            {
                if (mSettingsDiskTheme.Length == 0)
                {
                    mSettingsDiskTheme = Conversions.ToString(Microsoft.VisualBasic.Interaction.IIf(this.IsAdminApp, "AdminSystem", "System"));
                }
                return mSettingsDiskTheme;
            }
            set
            {
                mSettingsDiskTheme = value;
            }
        }

        /// <summary>
        /// Returns the stored mode name; CreateDatabaseSettings treats null or empty as "use the
        /// first mode".
        /// </summary>
        private string RestoreAuthenticationMode()
        {
            return this.mSettings.ReadString(SettingsDiskTheme, AuthenticationModeSetting, Settings.Dependency.CurrentMachineUser);
        }

        /// <summary>
        /// Picks the stored database type from the candidates by exact, case-sensitive match, or,
        /// when nothing is stored, the candidate with the highest Priority.
        /// </summary>
        private ConnectionIdentifier RestoreDatabaseType()
        {
            string databaseType = this.mSettings.ReadString(this.SettingsDiskTheme, ConnectionIdentifierSetting, Settings.Dependency.CurrentMachineUser);
            ConnectionIdentifier conIdent = null;
            if (string.IsNullOrEmpty(databaseType))
            {
                // chose the one with largest number (=priority)
                foreach (ConnectionIdentifier item in this.connectionIdentifiers)
                {
                    if (conIdent != null)
                    {
                        // Strict comparison keeps the earliest of equal priorities: priorities 2,
                        // 5, 5 select the second candidate.
                        if (conIdent.Priority < item.Priority)
                        {
                            conIdent = item;
                        }
                    }
                    else
                    {
                        conIdent = item;
                    }
                }
            }
            else
            {
                foreach (ConnectionIdentifier item in this.connectionIdentifiers)
                {
                    if (Operators.CompareString(item.DatabaseType, databaseType, false) == 0)
                    {
                        conIdent = item;
                        break;
                    }
                }
            }
            // A stored type not among the candidates yields null, and Create then leaves the combo
            // without a selection.
            if (conIdent != null)
            {
                return conIdent;
            }
            return null;
        }

        /// <summary>
        /// Finds the first flowLayout control whose name equals the property name,
        /// case-sensitively; labels from CreateLabel are never given a name. Returns null when
        /// nothing matches or the match is of another control type.
        /// </summary>
        private object GetControlValueByName(string name)
        {
            foreach (System.Windows.Forms.Control con in this.flowLayout.Controls)
            {
                if (Operators.CompareString(con.Name, name, false) == 0)
                {
                    if (con is System.Windows.Forms.TextBox)
                    {
                        System.Windows.Forms.TextBox tBox = (System.Windows.Forms.TextBox)con;
                        return tBox.Text;
                    }
                    else if (con is Ui.Desktop.FileTextBox)
                    {
                        Ui.Desktop.FileTextBox fileBox = (Ui.Desktop.FileTextBox)con;
                        return fileBox.Text;
                    }
                    else if (con is System.Windows.Forms.CheckBox)
                    {
                        System.Windows.Forms.CheckBox checkBox = (System.Windows.Forms.CheckBox)con;
                        return checkBox.Checked;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A text editor is valid when its text is non-empty or its property is Optional; a
        /// CheckBox is always valid and any other control type is invalid.
        /// </summary>
        private bool IsValid(ref System.Windows.Forms.Control control)
        {
            bool bValid;
            bool optional = false;

            if (this.activeConnectionIdentifier != null)
            {
                var property = (ConnectionProperty)control.Tag;
                // initialization not finished
                if (property == null)
                {
                    return true;
                }

                if (true == property.Attributes.Optional)
                {
                    optional = true;
                }
            }

            if (control is System.Windows.Forms.TextBox)
            {
                // The non-short-circuit | combines both conditions; empty text with Optional set
                // still gives true.
                bValid = !string.IsNullOrEmpty(((System.Windows.Forms.TextBox) control).Text) | optional;
            }
            else if (control is Ui.Desktop.FileTextBox)
            {
                bValid = !string.IsNullOrEmpty(((Ui.Desktop.FileTextBox) control).Text) | optional;
            }
            else if (control is System.Windows.Forms.CheckBox)
            {
                bValid = true;
            }
            else bValid = false;
            return bValid;
        }

        /// <summary>
        /// Makes connectionIdentifier active and rebuilds everything below the database combo.
        /// Editing a known mode shows only that mode's editors; an identifier with modes gets a
        /// mode combo whose selection builds the editors; otherwise the editors for no mode are
        /// built directly.
        /// </summary>
        private void CreateDatabaseSettings(ConnectionIdentifier connectionIdentifier)
        {
            activeConnectionIdentifier = connectionIdentifier;

            // Layout is suspended on every affected container so the many additions cause one
            // layout pass at the end.
            flowLayout.SuspendLayout();
            authModeFlowLayout.SuspendLayout();
            authModeTableLayout.SuspendLayout();
            this.SuspendLayout();

            // clear all userInterface-elements related to the selected databaseType
            this.authModeFlowLayout.Controls.Clear();
            this.authModeTableLayout.Controls.Clear();

            // Editing an existing authentication-Mode with the authMode-Links
            if (this.Usage == UsageMode.EditAuthenticationMode & !string.IsNullOrEmpty(connectionIdentifier.AuthenticationMode))
            {
                // flowLayout is put back into authModeTableLayout because the Clear above removed
                // it.
                authModeTableLayout.Controls.Add(this.flowLayout);
                this.CreateAttributeControls(connectionIdentifier.AuthenticationMode, connectionIdentifier);
            }
            // authModes exist
            else if (connectionIdentifier.AuthenticationModes != null && connectionIdentifier.AuthenticationModes.Length > 0)
            {
                // A new combo on each call; the property setter moves the handler from the old
                // combo to this one.
                cmbAuthenticationModes = new System.Windows.Forms.ComboBox();
                cmbAuthenticationModes.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
                cmbAuthenticationModes.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(cmbAuthenticationModes.Height);
                cmbAuthenticationModes.DropDownStyle = ComboBoxStyle.DropDownList;
                authModeTableLayout.RowCount = 2;
                authModeTableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                authModeTableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                authModeFlowLayout.Controls.Add(CreateLabel(Forms.My.Resources.Resources.Authentication));
                authModeFlowLayout.Controls.Add(cmbAuthenticationModes);
                authModeTableLayout.Controls.Add(authModeFlowLayout, 0, 0);
                // flowLayout takes the container width because AddAttributeControl sizes each
                // editor from flowLayout.Width.
                flowLayout.Width = authModeTableLayout.Width;
                authModeTableLayout.Controls.Add(flowLayout, 0, 1);

                // create authenticationMode control
                foreach (var authenticationMode in connectionIdentifier.AuthenticationModes)
                {
                    cmbAuthenticationModes.Items.Add(new AuthenticationModeItem(authenticationMode, connectionIdentifier));
                }

                // The stored mode is shared by all databases; falling back to the first mode
                // happens only when nothing is stored.
                string name = RestoreAuthenticationMode();

                if (string.IsNullOrEmpty(name))
                {
                    name = connectionIdentifier.AuthenticationModes[0];
                }
                // Selection works by struct equality on name and identifier and raises
                // cmbAuthenticationModes_SelectedIndexChanged, which calls
                // CreateAttributeControls.
                cmbAuthenticationModes.SelectedItem = new AuthenticationModeItem(name, connectionIdentifier);
            }

            // only 1 authentication-method exists
            else
            {
                flowLayout.Width = authModeTableLayout.Width;
                authModeTableLayout.Controls.Add(flowLayout);

                // null selects the property set used when no authentication mode applies, the same
                // null CreateConnectionIdentifier passes in that case.
                this.CreateAttributeControls(null, connectionIdentifier);
            }

            flowLayout.ResumeLayout();
            authModeFlowLayout.ResumeLayout();
            authModeTableLayout.ResumeLayout();
            this.ResumeLayout();
            this.PerformLayout();
            this.Refresh();
        }

        /// <summary>
        /// Replaces the editors in flowLayout with one per property of the given mode. flowLayout
        /// must already sit inside authModeTableLayout, as CreateDatabaseSettings arranges.
        /// </summary>
        private void CreateAttributeControls(string authenticationModeName, ConnectionIdentifier connectionIdentifier)
        {
            flowLayout.SuspendLayout();
            authModeTableLayout.SuspendLayout();
            this.SuspendLayout();

            flowLayout.Controls.Clear();
            foreach (ConnectionProperty connectionProperty in connectionIdentifier.GetConnectionProperties(authenticationModeName))
            {
                // This is a flag test: only properties carrying the Connect bit get a
                // control.
                if ((connectionProperty.Attributes.PropertyUsage & ConnectionProperty.Usage.Connect)
                    == ConnectionProperty.Usage.Connect)
                {
                    this.AddAttributeControl(connectionIdentifier, connectionProperty);
                }
            }

            flowLayout.ResumeLayout();
            authModeTableLayout.ResumeLayout();
            this.ResumeLayout();
            this.PerformLayout();
            this.Refresh();
        }

        /// <summary>
        /// Uses the property's caption as the label text.
        /// </summary>
        private System.Windows.Forms.Label CreateLabel(ConnectionProperty attributeProperty)
        {
            return this.CreateLabel(attributeProperty.Attributes.Caption);
        }

        /// <summary>
        /// Trims the text and ensures a trailing colon: "Port" becomes "Port:" while "Port:" stays
        /// as it is.
        /// </summary>
        private System.Windows.Forms.Label CreateLabel(string text)
        {
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();

            string txt = text.Trim();
            if (!txt.EndsWith(":", StringComparison.Ordinal))
            {
                txt += ":";
            }

            label.Text = txt;
            label.Margin = new Padding(0);
            label.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            label.Anchor = AnchorStyles.Left;

            // ------- HiPPI factor start --------//
            label.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(label.Width);
            label.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(label.Height);
            // ------- HiPPI factor end --------// 

            return label;
        }

        /// <summary>
        /// Adds one editor for attributeProperty, preceded by a label except for a CheckBox, whose
        /// caption is its own text. The editor is prefilled from the setting PersistSettings stored
        /// under DatabaseType plus property name.
        /// </summary>
        private void AddAttributeControl(ConnectionIdentifier connectionIdentifier,
                                  ConnectionProperty attributeProperty)
        {
            // Placeholder kept when GuiRepresentation matches no case; it is still tagged, named
            // and added, and IsValid(ref Control) reports it invalid.
            System.Windows.Forms.Control c = new System.Windows.Forms.Control();
            string settingValue = mSettings.ReadString(SettingsDiskTheme,
                connectionIdentifier.DatabaseType + attributeProperty.Name, Settings.Dependency.CurrentMachineUser);

            switch (attributeProperty.Attributes.GuiRepresentation)
            {
                case ConnectionProperty.UiType.TextBox:
                    flowLayout.Controls.Add(CreateLabel(attributeProperty));
                    c = new System.Windows.Forms.TextBox { Text = settingValue };
                    break;
                case ConnectionProperty.UiType.PasswordTextBox:
                    flowLayout.Controls.Add(CreateLabel(attributeProperty));
                    // Stored passwords are encrypted, so the text is decrypted before display.
                    c = new PasswordBox
                    {
                        PasswordChar = '*',
                        Text = Cryptography.Decrypt(settingValue)
                    };
                    break;
                case ConnectionProperty.UiType.OpenFileDialog:
                    flowLayout.Controls.Add(CreateLabel(attributeProperty));
                    var browseBox = new Forms.FileTextBox {Text = settingValue};
                    // The text part is made read-only and the box works in open-file mode.
                    browseBox.Desktop.TextBoxReadOnly = true;
                    browseBox.Mode = FileTextBox.FileTextBoxMode.Open;
                    if (!string.IsNullOrEmpty(attributeProperty.Attributes.FileExtension))
                    {
                        string fileFilter = attributeProperty.Attributes.FileExtension;
                        // An extension such as ".x" becomes "*.x" before being formatted into the
                        // FileFilter resource, followed by an all-files "*.*" entry.
                        if (!fileFilter.StartsWith("*", StringComparison.Ordinal))
                        {
                            fileFilter = "*" + fileFilter;
                        }
                        browseBox.Filter = string.Format(Forms.My.Resources.Resources.FileFilter, fileFilter) 
                                           + "|" + Forms.My.Resources.Resources.AllFiles + "|*.*";
                    }
                    // The Desktop part is what is added to the form, so it is this control that
                    // GetControlValueByName and IsValid see.
                    c = browseBox.Desktop;
                    break;
                case ConnectionProperty.UiType.CheckBox:
                    c = new System.Windows.Forms.CheckBox { Text = attributeProperty.Attributes.Caption.Trim() };
                    break;
            }

            // The Tag carries the property for IsValid's Optional check, and the Name links the
            // editor to the identifier property for reflection and to its settings key.
            c.Tag = attributeProperty;
            flowLayout.Controls.Add(c);
            c.Name = attributeProperty.Name;
            // Width leaves a 3-pixel DPI-scaled gap inside flowLayout; the margin puts 5 scaled
            // pixels above each editor and 11 below.
            c.Width = flowLayout.Width - ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
            c.Margin = new Padding(0, ControlHiPPIHelper.ReCalcValueUnderHiPPI(5), 0, ControlHiPPIHelper.ReCalcValueUnderHiPPI(11));
        }      
    }
}
