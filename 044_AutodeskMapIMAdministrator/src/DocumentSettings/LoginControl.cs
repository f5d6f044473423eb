/*
 * Builds a WinForms login panel that edits a document name and the user-related properties of a
 * connection identifier, and reports edits and validation results to its host. BuildLoginControl
 * clones the given identifier and wraps the clone and a DocumentNameWrapper in validating,
 * notifying wrappers. It then lays out a caption row and an input row for each shown property
 * inside contentTable, binding each input to its wrapper. The load methods and the
 * ConnectionIdentifier setter all rebuild through BuildLoginControl, so a build must run before
 * DocumentName, SetDefaultPropertyValue or validation are used. Edits raise DataModified through
 * the wrappers' PropertyChanged events and through TextChanged on the text and password
 * confirmation boxes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Tools;
using System.Linq.Expressions;
using Autodesk.Map.IM.Collections.Generic;
using System.Drawing;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;
using Label = System.Windows.Forms.Label;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Autodesk.Map.IM.Administrator.DocumentSettings
{
    /// <summary>
    /// Hosts the designer-built header and padding tables; every property input lives in
    /// contentTable, which sits in cell (1,1) of paddingTable.
    /// </summary>
    internal class LoginControl : UserControl
    {
        #region members

        /// <summary>
        /// Created in code rather than by the designer; its rows and controls are cleared and
        /// rebuilt on every BuildLoginControl, with one absolute-height row per caption or input.
        /// </summary>
        private readonly TableLayoutPanel contentTable;

        #endregion

        // Properties used both when the document user is created and when it is edited.
        private const ConnectionProperty.Usage CreateOrUpdate = ConnectionProperty.Usage.CreateUser | ConnectionProperty.Usage.EditUser;

        /// <summary>
        /// Raised through OnDataModified whenever either wrapper reports a property change or a
        /// text or password confirmation input's text changes; the sender is always this control.
        /// </summary>
        public EventHandler<EventArgs> DataModified;
        /// <summary>
        /// Working copy cloned from the identifier passed to BuildLoginControl; inputs bind to it
        /// through connectionIdentifierWrapper, and callers only get clones of it back. It is null
        /// until the first build.
        /// </summary>
        private ConnectionIdentifier connectionIdentifier;
        private DynamicValidationBaseNotifyWrapper connectionIdentifierWrapper;
        /// <summary>
        /// Holds the edited document name and is replaced on each build, which is why the load
        /// methods set DocumentName only after rebuilding.
        /// </summary>
        private DocumentNameWrapper documentNameWrapper;
        private readonly Autodesk.Map.IM.Data.Sys.SysConnection connection;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel paddingTable;
        private System.Windows.Forms.TableLayoutPanel headerTable;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label loginLabel;
        private System.Windows.Forms.ErrorProvider errorProvider1;

        /// <summary>
        /// Throws ArgumentNullException for a null connection; the connection is kept for the
        /// wrappers created on each build.
        /// </summary>
        public LoginControl([NotNull] SysConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection) );
            }

            this.connection = connection;

            InitializeComponent();
            // Applies the DPI-aware error icon to the designer-created provider that
            // ConfirmationControlsAreEqual uses for mismatch errors.
            Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);

            // Has a single 100% column, so every row added later places its control in column 0.
            contentTable = new TableLayoutPanel();
            contentTable.AutoSize = false;
            contentTable.Dock = DockStyle.Fill;
            contentTable.Padding = new Padding(0);
            contentTable.Margin = new Padding(0);
            contentTable.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            contentTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            paddingTable.Controls.Add(contentTable, 1, 1);


        }

        /// <summary>
        /// Rebuilds the whole input area from a clone of ci, so the caller's ci is not changed by
        /// the user's edits. Layout is suspended while rows are added and resumed before the height
        /// is measured.
        /// </summary>
        public void BuildLoginControl(ConnectionIdentifier ci)
        {
            connectionIdentifier = ci.Clone();
            documentNameWrapper = new DocumentNameWrapper(connection);
            connectionIdentifierWrapper =
                DynamicValidationBaseNotifyWrapper.Create(connectionIdentifier, connection);

            contentTable.Controls.Clear();
            contentTable.RowStyles.Clear();
            contentTable.SuspendLayout();
            paddingTable.SuspendLayout();
            SuspendLayout();

            contentTable.RowCount = 2;

            // The document name takes rows 0 (label) and 1 (text box); property rows start after
            // that.
            CreateControlForCaption(Resources.DocumentName, 0, documentNameWrapper);

            IList<ConnectionProperty> connectionProperties = connectionIdentifier.GetConnectionProperties();
            // Holds the last row index used; each caption or input increments it before being
            // placed. For a first text-box property the caption goes to row 2 and the input to row
            // 3, while a check box, which has no caption, takes only row 2.
            int controlCounter = 1;

            foreach (var connectionProperty in connectionProperties)
            {
                // Only properties that are not server identifiers and whose usage includes both
                // CreateUser and EditUser get inputs; the others stay in the identifier without a
                // control.
                if (!connectionProperty.Attributes.ServerIdentificator &&
                        (connectionProperty.Attributes.PropertyUsage & CreateOrUpdate) == CreateOrUpdate)
                {
                    Label caption = null;
                    Control control = CreateControlForConnectionProperty(connectionIdentifierWrapper, connectionProperty, 
                        connectionProperty.Attributes.Caption, false, ref caption);

                    if (caption != null)
                    {
                        controlCounter++;
                        AddCaption2ContentTable(caption, controlCounter);
                    }
                    controlCounter++;
                    AddControl2ContentTable(control, controlCounter, !(caption is null));

                    // Properties flagged for confirmation get a second, unbound input with the
                    // same Name, captioned with the RepeatStringFormat text;
                    // ConfirmationControlsAreEqual pairs the two by that Name.
                    if (connectionProperty.Attributes.Confirmation)
                    {
                        string repeatCaption = string.Format(Resources.RepeatStringFormat, connectionProperty.Attributes.Caption);
                        Label repeatLabel = null;
                        Control repeatControl = CreateControlForConnectionProperty(connectionIdentifierWrapper,
                            connectionProperty, repeatCaption, true, ref repeatLabel);

                        if (repeatLabel != null)
                        {
                            controlCounter++;
                            AddCaption2ContentTable(repeatLabel, controlCounter);
                        }
                        controlCounter++;
                        AddControl2ContentTable(repeatControl, controlCounter, !(repeatLabel is null));

                        if ((connectionProperty.Attributes.PropertyUsage & CreateOrUpdate) != CreateOrUpdate)
                        {
                            control.Enabled = false;

                            if (caption != null)
                            {
                                caption.Enabled = false;
                            }
                        }
                    }
                }
            }
            ErrorProvider documentErrorProvider = null;
            ErrorProvider connectionErrorProvider = null;
            // Walks up from contentTable to the first ContainerControl ancestor. With the designer
            // layout this is the control itself (contentTable, paddingTable, headerTable,
            // LoginControl), since a TableLayoutPanel is not a ContainerControl. The two new
            // providers then show errors from their wrapper's validation.
            var parent = contentTable as Control;

            do
            {
                if (parent is ContainerControl)
                {
                    documentErrorProvider = new ErrorProvider(parent as ContainerControl);
                    connectionErrorProvider = new ErrorProvider(parent as ContainerControl);
                }
                parent = parent.Parent;
            } while (documentErrorProvider == null);

            documentErrorProvider.DataSource = documentNameWrapper;
            connectionErrorProvider.DataSource = connectionIdentifierWrapper;
            Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref documentErrorProvider);
            Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref connectionErrorProvider);

            paddingTable.ResumeLayout();
            contentTable.ResumeLayout();
            ResumeLayout();
            PerformLayout();

            // Height is the sum of the absolute row heights of the three tables; see
            // CalculateHeight.
            Height = (int)CalculateHeight();

            // Subscribed on the new wrappers after layout is complete; handlers attached during
            // earlier builds stay on those older wrapper instances.
            connectionIdentifierWrapper.PropertyChanged += (e, args) => OnDataModified(args);

            documentNameWrapper.PropertyChanged += (e, args) => OnDataModified(args);
        }

        /// <summary>
        /// Adds only rows sized as Absolute in headerTable, paddingTable and contentTable; Percent
        /// and AutoSize rows count as 0. For example, a caption row of 13 and an input row of 20
        /// add 33 to the result.
        /// </summary>
        private float CalculateHeight()
        {
            float height = 0;

            foreach (RowStyle rowStyle in headerTable.RowStyles)
            {
                if (rowStyle.SizeType == SizeType.Absolute)
                {
                    height += rowStyle.Height;
                }
            }

            foreach (RowStyle rowStyle in paddingTable.RowStyles)
            {
                if (rowStyle.SizeType == SizeType.Absolute)
                {
                    height += rowStyle.Height;
                }
            }

            foreach (RowStyle rowStyle in contentTable.RowStyles)
            {
                if (rowStyle.SizeType == SizeType.Absolute)
                {
                    height += rowStyle.Height;
                }
            }
            return height;
        }

        /// <summary>
        /// With a document, rebuilds from its connection's identifier and takes the name from the
        /// document, ignoring documentName. Without one, only a non-empty documentName is applied
        /// and nothing is rebuilt, so a prior build must already have created documentNameWrapper.
        /// </summary>
        public void LoadConnectionIdentifierData(Forms.Document document, string documentName)
        {
            if (document != null)
            {
                LoadConnectionIdentifierData(document.Connection.Identifier);
                DocumentName = document.Name;
            }
            else
            {
                if (!string.IsNullOrEmpty(documentName))
                {
                    DocumentName = documentName;
                }
            }
        }

        /// <summary>
        /// Does nothing if the name is null or empty or the identifier is null. Otherwise it
        /// rebuilds and then sets the name, in that order because the rebuild replaces the name
        /// wrapper.
        /// </summary>
        public void LoadConnectionIdentifierData(string documentName, ConnectionIdentifier identifier)
        {
            if (string.IsNullOrEmpty(documentName) || identifier == null)
            {
                return;
            }

            LoadConnectionIdentifierData(identifier);
            DocumentName = documentName;
        }

        [NotNull]
        public ConnectionIdentifier CreateConnectionIdentifier()
        {
            if (connectionIdentifier == null)
            {
                throw new ArgumentException("BuildDatabaseSettingsControl(Connection connection) must be called first");
            }
            return connectionIdentifier.Clone();
        }

        /// <summary>
        /// Sets Enabled on each input whose Name matches a property name, confirmation copies
        /// included. When both flags are true the DocumentUpdate value is applied last and wins;
        /// with both false nothing changes. Does nothing before a build.
        /// </summary>
        public void DisableControls(bool userExists, bool documentExists)
        {
            if (connectionIdentifier == null)
            {
                return;
            }

            foreach (ConnectionProperty connectionProperty in connectionIdentifier.GetConnectionProperties())
            {
                if (userExists)
                {
                    foreach (Control control in contentTable.Controls)
                    {
                        if (control.Name == connectionProperty.Name)
                        {
                            control.Enabled = connectionProperty.Attributes.UserUpdate;
                        }
                    }
                }

                if (documentExists)
                {
                    foreach (Control control in contentTable.Controls)
                    {
                        if (control.Name == connectionProperty.Name)
                        {
                            control.Enabled = connectionProperty.Attributes.DocumentUpdate;
                        }
                    }
                }
            }
        }

        #region properties

        [Browsable(false), ReadOnly(true)]
        public ConnectionIdentifier ConnectionIdentifier
        {
            get 
            { 
                return CreateConnectionIdentifier(); 
            }
            set 
            { 
                LoadConnectionIdentifierData(value); 
            }
        }

        /// <summary>
        /// A name matching "DocumentName" in any casing sets the document name. Any other name is
        /// looked up, case-sensitively, as a public property of the working identifier's runtime
        /// type, and the string is converted with that property type's TypeConverter; unknown names
        /// are ignored. The identifier is set directly rather than through its wrapper, and a build
        /// must have run first.
        /// </summary>
        public void SetDefaultPropertyValue([NotNull] string propertyName, [CanBeNull] string propertyValue)
        {
            if (string.Equals(propertyName, ReflectionUtilities.GetPropertyName< LoginControl, string> (loginControl => loginControl.DocumentName), StringComparison.OrdinalIgnoreCase))
            {
                DocumentName = propertyValue;
                return;            
            }

            PropertyInfo property = connectionIdentifier.GetType().GetProperty(propertyName);

            if (null != property)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
                property.SetValue(connectionIdentifier, converter.ConvertFrom(propertyValue), null);
            }
        }

        /// <summary>
        /// Forwards to the current DocumentNameWrapper, whose setter validates and raises
        /// PropertyChanged, which raises DataModified once the build has subscribed.
        /// </summary>
        public string DocumentName
        {
            get
            {
                return documentNameWrapper.DocumentName;
            }
            set
            {
                documentNameWrapper.DocumentName = value;
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// Raises DataModified only when a handler is attached; derived controls can override it to
        /// intercept every modification.
        /// </summary>
        protected virtual void OnDataModified(EventArgs eventArgs)
        {
            if (DataModified != null)
            {
                DataModified(this, eventArgs);
            }
        }

        private void LoadConnectionIdentifierData(ConnectionIdentifier identifier)
        {
            BuildLoginControl(identifier);
        }

        /// <summary>
        /// Stops at the first failing stage: an invalid document name returns false before the
        /// identifier is checked. A dialog appears only when showError is set and
        /// NotifyInvalidProperties returned false for that wrapper. Confirmation mismatches are
        /// reported through errorProvider1, not a dialog.
        /// </summary>
        internal bool ValidateUserInput(bool showError)
        {
            errorProvider1.Clear();

            bool isValid = true;

            #region Document name validation

            if (!documentNameWrapper.IsValid)
            {
                if(!documentNameWrapper.NotifyInvalidProperties())
                {
                    if (showError)
                    {
                        TaskDialog.Show(
                            this,
                            documentNameWrapper.Error,
                            Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error, null);
                    }
                }
                return false;
            }

            if (!connectionIdentifierWrapper.IsValid)
            {
                if (!connectionIdentifierWrapper.NotifyInvalidProperties())
                {
                    if (showError)
                    {
                        TaskDialog.Show(
                            this,
                            connectionIdentifierWrapper.Error,
                            Autodesk.Map.IM.Config.ProductInfo.CurrentProductName, TaskDialogButtons.Ok, TaskDialogIcons.Error, null);

                    }
                }

                return false;
            }

            #endregion

            isValid = ValidateConfirmationControlsAreEqual();

            return isValid;
        }

        internal bool ValidateConfirmationControlsAreEqual()
        {
            bool isValid = ConfirmationControlsAreEqual();

            return isValid;
        }

        /// <summary>
        /// Pairs controls by Name in the order they were added to contentTable. The first control
        /// with a given name is stored, and each later one with that name is compared with it.
        /// Unnamed controls, such as captions and the document name box, are skipped. Text boxes
        /// compare Text, combo boxes compare SelectedText, and any other type counts as equal.
        /// </summary>
        private bool ConfirmationControlsAreEqual()
        {
            errorProvider1.Clear();

            bool isValid = true;

            HashMap<string, Control> confirmationCandidates = new HashMap<string, Control>();

            foreach (Control control in contentTable.Controls)
            {
                if (string.IsNullOrEmpty(control.Name))
                {
                    continue;
                }

                Control potentialConfirmationMatch;

                if (confirmationCandidates.TryGetValue(control.Name, out potentialConfirmationMatch))
                {
                    bool equal = true;

                    if (control is TextBox)
                    {
                        equal = string.Equals(((TextBox)control).Text, ((TextBox)potentialConfirmationMatch).Text);
                    }
                    else if (control is ComboBox)
                    {
                        equal = string.Equals(((ComboBox)control).SelectedText, ((ComboBox)potentialConfirmationMatch).SelectedText);
                    }
                    
                    if (!equal)
                    {
                        errorProvider1.SetError(control, Resources.ConfirmIsNotCorrect);
                    }
                    // One mismatch makes the result false, but the loop goes on so each mismatched
                    // repeat gets its own error icon.
                    isValid &= equal;
                }
                else
                {
                    confirmationCandidates.Add(control.Name, control);
                    continue;
                }
            }
            return isValid;
        }

        #endregion

        #region control construction

        /// <summary>
        /// Adds the document name label at rowNum and its text box at rowNum + 1, each in an
        /// absolute row of its preferred height. The box updates the wrapper as soon as its text
        /// changes, whereas bound property inputs update on validation.
        /// </summary>
        private void CreateControlForCaption(string labelText, int rowNum, DocumentNameWrapper wrapper)
        {
            var label = new Label();
            label.Text = $"{labelText}:";
            label.Padding = new Padding(0);
            label.Margin = new Padding(0);
            label.AutoSize = true;
            label.Dock = DockStyle.Bottom;

            contentTable.RowCount += 2; // new control + new row

            contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, label.PreferredHeight));

            contentTable.Controls.Add(label, 0, rowNum);

            var textBox = new TextBox();
            textBox.Dock = DockStyle.Left;
            textBox.AutoSize = true;
            textBox.Padding = new Padding(0);
            textBox.Margin = new Padding(0);
            textBox.DataBindings.Add(new Binding(nameof(TextBox.Text), wrapper, 
                ReflectionUtilities.GetPropertyName<DocumentNameWrapper, string>(docNameWrapper => docNameWrapper.DocumentName),
                false, DataSourceUpdateMode.OnPropertyChanged ));
            // Leaves 20 pixels, scaled for DPI, free at the right, the same margin
            // AddControl2ContentTable uses.
            textBox.Width = contentTable.Width - Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);

            contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, textBox.PreferredHeight));

            contentTable.Controls.Add(textBox, 0, rowNum + 1);
        }

        /// <summary>
        /// Picks the input type from the property's GuiRepresentation. Text, password and file
        /// inputs also return a caption through the ref parameter, while a check box carries its
        /// own text and leaves caption null. Every result is named after the property, which
        /// DisableControls and ConfirmationControlsAreEqual rely on.
        /// </summary>
        private Control CreateControlForConnectionProperty(
            ValidationBaseNotify wrapper, 
            ConnectionProperty connectionProperty, 
            string labelText,
            bool isConfirmation,
            ref Label caption)
        {
            // Fallback when no case matches: a plain Control with no caption, which still receives
            // the property name.
            var control = new Control();

            switch (connectionProperty.Attributes.GuiRepresentation)
            {
                case ConnectionProperty.UiType.TextBox:

                    caption = CreateLabelOnDemand(labelText);

                    var textBox = new TextBox();
                    textBox.Text = connectionProperty.Value;

                    // Confirmation copies are not bound, so only the original writes to the
                    // wrapper and the copy only raises DataModified. Bound inputs push their value
                    // when they validate, usually when they lose focus.
                    if (isConfirmation)
                    {
                        textBox.TextChanged += (e, args) => OnDataModified(args);
                    }
                    else
                    {
                        textBox.DataBindings.Add(new Binding(nameof(textBox.Text), wrapper,
                        connectionProperty.Name, false, DataSourceUpdateMode.OnValidation));
                    }

                    control = textBox;
                    break;

                case ConnectionProperty.UiType.PasswordTextBox:

                    caption = CreateLabelOnDemand(labelText);

                    var passwordBox = new PasswordBox();
                    passwordBox.Text = connectionProperty.Value;
                    if (isConfirmation)
                    {
                        passwordBox.TextChanged += (e, args) => OnDataModified(args);
                    }
                    else
                    {
                        passwordBox.DataBindings.Add(new Binding(nameof(passwordBox.Text), wrapper,
                        connectionProperty.Name, false, DataSourceUpdateMode.OnValidation));
                    }
                    passwordBox.PasswordChar = '*';

                    control = passwordBox;
                    break;

                case ConnectionProperty.UiType.OpenFileDialog:

                    caption = CreateLabelOnDemand(labelText);

                    var filenameBox = new Forms.FileTextBox();
                    filenameBox.Text = connectionProperty.Value;
                    if (!isConfirmation)//avoid double binding
                    { 
                        filenameBox.Desktop.DataBindings.Add(new Binding(nameof(Forms.Control.Text), wrapper, 
                        connectionProperty.Name, false, DataSourceUpdateMode.OnValidation));
                    }
                    filenameBox.Mode = Forms.FileTextBox.FileTextBoxMode.Open;
                    filenameBox.Desktop.TextBoxReadOnly = true;

                    // Builds a two-entry filter: the property's extension, prefixed with "*" if it
                    // lacks one, then all files. An extension ".dat" becomes "*.dat".
                    if (!string.IsNullOrEmpty(connectionProperty.Attributes.FileExtension))
                    {
                        string fileExtension = connectionProperty.Attributes.FileExtension;
                        if (!fileExtension.StartsWith("*",StringComparison.Ordinal))
                        {
                            fileExtension = "*" + fileExtension;
                        }

                        filenameBox.Filter = string.Format(Resources.FileFilter, fileExtension) +
                                            "|" + Resources.AllFiles + "|*.*";
                    }

                    // The FileTextBox's Desktop control is what goes into the table and receives
                    // the property name.
                    control = filenameBox.Desktop;
                    break;

                case ConnectionProperty.UiType.CheckBox:
                    //no label on demand!
                    var checkBox = new CheckBox();
                    checkBox.Text = labelText;
                    if (!isConfirmation)//avoid double binding
                    { 
                        checkBox.DataBindings.Add(nameof(checkBox.Checked), wrapper, connectionProperty.Name);
                    }
                    control = checkBox;
                    break;
            }

            control.Name = connectionProperty.Name;

            return control;
        }

        /// <summary>
        /// Captions get a trailing colon, matching the document name label.
        /// </summary>
        private static Label CreateLabelOnDemand(string labelText)
        {
            var caption = new Label();
            caption.Text = $"{labelText}:";

            return caption;
        }

        /// <summary>
        /// Controls without a caption get the same 5 pixels of top padding a caption row has, so
        /// spacing stays even. The new row's absolute height is the control's preferred height.
        /// </summary>
        private void AddControl2ContentTable(Control control, int rowNum, bool withCaption)
        {
            control.AutoSize = true;
            control.Dock = DockStyle.Left;
            control.Padding = !withCaption ? new Padding(0, 5, 0, 0) :  new Padding(0);
            control.Margin = new Padding(0);
            control.Width = contentTable.Width - Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(20); // 20 is the size of the vertical scroll bar

            contentTable.RowCount++;
            contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, control.PreferredSize.Height));
            contentTable.Controls.Add(control, 0, rowNum);
        }

        /// <summary>
        /// Docked to the bottom so the caption sits directly above its input in the next row.
        /// </summary>
        private void AddCaption2ContentTable(Label caption, int rowNum)
        {
            caption.AutoSize = true;
            caption.Padding = new Padding(0, 5, 0, 0);
            caption.Margin = new Padding(0);
            caption.Dock = DockStyle.Bottom;

            contentTable.RowCount++;
            contentTable.RowStyles.Add(new RowStyle(SizeType.Absolute, caption.PreferredHeight));
            contentTable.Controls.Add(caption, 0, rowNum);
        }

        #endregion

        #region designer

        /// <summary>
        /// Disposes the designer container, which owns errorProvider1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row 0 of headerTable holds panel1 with the title label and a gray panel, and row 1 holds
        /// paddingTable. The control scales by DPI against the standard DPI values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginControl));
            this.paddingTable = new System.Windows.Forms.TableLayoutPanel();
            this.headerTable = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.loginLabel = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.headerTable.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // paddingTable
            // 
            resources.ApplyResources(this.paddingTable, "paddingTable");
            this.paddingTable.MinimumSize = new System.Drawing.Size(340, 0);
            this.paddingTable.Name = "paddingTable";
            // 
            // headerTable
            // 
            resources.ApplyResources(this.headerTable, "headerTable");
            this.headerTable.Controls.Add(this.panel1, 0, 0);
            this.headerTable.Controls.Add(this.paddingTable, 0, 1);
            this.headerTable.Name = "headerTable";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.loginLabel);
            this.panel1.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // loginLabel
            // 
            resources.ApplyResources(this.loginLabel, "loginLabel");
            this.loginLabel.Name = "loginLabel";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackColor = System.Drawing.Color.Gray;
            this.panel4.Name = "panel4";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // LoginControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Forms.ControlHiPPIHelper.StandardDPIX, Forms.ControlHiPPIHelper.StandardDPIY);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.headerTable);
            this.Name = "LoginControl";
            this.headerTable.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }

    #region Wrapper

    /// <summary>
    /// Validating wrapper around a document name: each assignment runs NotifyAndValidate, and the
    /// attribute ties the name to the Name rule of Data.Sys.Document. The connection is exposed
    /// through IExposeConnection and cannot be null.
    /// </summary>
    internal class DocumentNameWrapper : ValidationBaseNotify, Data.IExposeConnection
    {
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        private string documentName = string.Empty;

        internal DocumentNameWrapper([NotNull] Data.Provider.Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection) );
            }
            Connection = connection;
        }

        [UnderlyingLayerValidationRule(typeof(Data.Sys.Document), "Name")]
        public string DocumentName
        {
            get { return documentName; }
            set
            {
                documentName = value;
                NotifyAndValidate(nameof(DocumentName));
            }
        }

        public Data.Provider.Connection Connection
        {
            get; private set;
        }
    }

    #endregion

    #region EventArgs

    /// <summary>
    /// Marked obsolete with the error flag set, so any code that uses it fails to compile.
    /// </summary>
    [Obsolete("This class is obsolete and will be removed in the future.", true)]
    public class DataModifiedEventArgs : EventArgs
    {
        private readonly Control control;
        private readonly ConnectionProperty connectionProperty;

        public DataModifiedEventArgs(Control control, ConnectionProperty connectionProperty)
        {
            this.control = control;
            this.connectionProperty = connectionProperty;
        }

        public Control Control
        {
            get { return control; }
        }

        public ConnectionProperty ConnectionProperty
        {
            get { return connectionProperty; }
        }
    }

    #endregion
}
