using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;

using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;

using ConnectivityUtilities = Connectivity.Shared.Utilities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    public partial class ChangeVaultAccountPswrdDialog : Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemedXtraForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label m_currentLabel;
        private System.Windows.Forms.Label m_newLabel;
        private System.Windows.Forms.Label m_confirmLabel;
        private Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.ExtendedErrorProvider m_extendedErrorProvider;
        private TableLayoutPanel tableLayoutPanel1;
        private ButtonEdit m_newPswrdtextBox;
        private ButtonEdit m_confPswrdtextBox;

        public static readonly Bitmap ICON_WARNING = Resource.Warning;
        public static readonly Bitmap ICON_ERROR = Resource.Error;
        public static readonly Bitmap ICON_COMPLIANCE = Resource.GreenTick;

        private readonly ViewModel m_viewModel;
        private System.Windows.Forms.Label minCharsLabel;
        private System.Windows.Forms.BindingSource bindingSource;

        private ButtonEdit m_oldPswrdtextBox;
        private PictureBox minCharsPB;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label specialCharLabel;
        private PictureBox specialCharPB;
        private System.Windows.Forms.Label numberLabel;
        private System.Windows.Forms.PictureBox numberPB;
        private System.Windows.Forms.Label upperLowerCaseLabel;
        private System.Windows.Forms.PictureBox upperLowerCasePB;
        private SimpleButton m_cancelButton;
        private SimpleButton m_okButton;
        private SimpleButton m_helpButton;

        public ChangeVaultAccountPswrdDialog(ViewModel viewModel)
        {
            m_viewModel = viewModel;
            this.InitializeComponent();

            Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WinFormsTheme.Instance.ApplyThemeToForm(this);

            m_viewModel.PropertyChanged += viewModel_PropertyChanged;

            minCharsLabel.Text = string.Format(minCharsLabel.Text, m_viewModel.PasswordPolicySetting.MinPasswordLength);

            var checkForMixedCase = m_viewModel.PasswordPolicySetting.IsLowercaseRequired || m_viewModel.PasswordPolicySetting.IsUppercaseRequired;
            var requiresMinChars = m_viewModel.PasswordPolicySetting.IsEnabled && m_viewModel.PasswordPolicySetting.MinPasswordLength > 0;
            var requiresNumbers = m_viewModel.PasswordPolicySetting.IsEnabled && m_viewModel.PasswordPolicySetting.IsNumberRequired;
            var requiresSpecialChars = m_viewModel.PasswordPolicySetting.IsEnabled && m_viewModel.PasswordPolicySetting.IsSpecialCharRequired;
            var requiresUpperLowerCase = m_viewModel.PasswordPolicySetting.IsEnabled && checkForMixedCase;

            minCharsLabel.Visible = requiresMinChars;
            minCharsPB.Visible = requiresMinChars;
            numberLabel.Visible = requiresNumbers;
            numberPB.Visible = requiresNumbers;
            specialCharLabel.Visible = requiresSpecialChars;
            specialCharPB.Visible = requiresSpecialChars;
            upperLowerCaseLabel.Visible = requiresUpperLowerCase;
            upperLowerCasePB.Visible = requiresUpperLowerCase;

            if(checkForMixedCase)
            {
                if(!(m_viewModel.PasswordPolicySetting.IsLowercaseRequired && 
                    m_viewModel.PasswordPolicySetting.IsUppercaseRequired))
                {
                    upperLowerCaseLabel.Text = m_viewModel.PasswordPolicySetting.IsLowercaseRequired
                        ? Resource.ChangeVaultPassword_LowerCase
                        : Resource.ChangeVaultPassword_UpperCase;
                }
            }

            SetMaskButtonProperties(m_oldPswrdtextBox, true);
            SetMaskButtonProperties(m_newPswrdtextBox, true);
            SetMaskButtonProperties(m_confPswrdtextBox, true);

            if (Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider == null || 
                !Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider.CanShowHelp(
                    Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.HelpIds.ChangeVaultPasswordDialog, 
                    null))
            {
                //if no help can be shown, hide Help button
                this.m_helpButton.Hide();
            }

            var behavior = new Autodesk.DataManagement.Client.Framework.Forms.Dialogs.CommonDialogBehaviorAdapter(this, m_helpButton);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            this.BeginInvoke( new MethodInvoker(delegate()
                {
                    bindingSource.DataSource = m_viewModel;
                    m_okButton.Enabled = m_viewModel.DoesNewPasswordComplyPolicy();
                } ) );
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "CurrentPassword")
            {
                this.DisplayErrorInfo(m_oldPswrdtextBox, null);
            }
            else if(e.PropertyName == "NewPassword")
            {
                this.DisplayErrorInfo(m_confPswrdtextBox, null);
                OnNewPasswordValueChanged();
                m_okButton.Enabled = m_viewModel.DoesNewPasswordComplyPolicy();
            }
            else if(e.PropertyName == "ConfirmPassword")
            {
                this.DisplayErrorInfo(m_confPswrdtextBox, null);
            }
        }

        private void m_okButton_Click(object sender, System.EventArgs e)
        {
            DisplayErrorInfo(m_confPswrdtextBox, null);
            DisplayErrorInfo(m_oldPswrdtextBox, null);

            // The confirmation new password is equal to the new password
            if (m_newPswrdtextBox.Text.Equals(m_confPswrdtextBox.Text))
            {
                try
                {
                    m_viewModel.ChangeVaultAccountPassword();
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowMessage(Resource.PasswordChanged, this.Text, Autodesk.DataManagement.Client.Framework.Forms.Currency.ButtonConfiguration.Ok);
                }
                catch (VaultServiceErrorException ex)
                {
                    //if authentication fails, mid tier will throw a vault validation exception error (301)
                    if (ex.ErrorCode == 301)
                    {
                        this.DisplayErrorInfo(m_oldPswrdtextBox, Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.IDS_INVALIDPASSWORD_MESSAGE_INFO);
                        m_extendedErrorProvider.CheckForErrors();
                    }
                    else
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);

                    //clear DialogResult to prevent this form from closing
                    DialogResult = DialogResult.None;
                }
                catch (Exception ex)
                {
                    Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
                    //clear DialogResult to prevent this form from closing
                    DialogResult = DialogResult.None;
                }
            }
            else
            {
                this.DisplayErrorInfo(this.m_confPswrdtextBox, Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.IDS_CHANGEPWDERROR1_MESSAGE_INFO);
                m_extendedErrorProvider.CheckForErrors();
                //clear DialogResult to prevent this form from closing
                DialogResult = DialogResult.None;
            }
        }


        internal void DisplayErrorInfo(TextEdit textEdit, string errorHint)
        {
            this.m_extendedErrorProvider.SetError(textEdit, null);
            this.m_extendedErrorProvider.SetIconAlignment(textEdit, ErrorIconAlignment.MiddleRight);
            this.m_extendedErrorProvider.SetIconPadding(textEdit, 2);
            this.m_extendedErrorProvider.BlinkRate = 250;
            this.m_extendedErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.BlinkIfDifferentError;

            //  Show Error information
            this.m_extendedErrorProvider.SetError(textEdit, errorHint);
        }

        private void m_helpButton_Click(object sender, System.EventArgs e)
        {
            if (Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider == null)
                return;
            Autodesk.DataManagement.Client.Framework.Forms.Library.ApplicationConfiguration.CustomHelpProvider.ShowHelp(Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.HelpIds.ChangeVaultPasswordDialog, null);
        }

        private void OnNewPasswordValueChanged()
        {
            if(string.IsNullOrEmpty(m_viewModel.NewPassword))
            {
                m_viewModel.MinCharsBmp = m_viewModel.NumberBmp = m_viewModel.SpecialCharsBmp = m_viewModel.UppLowerCaseBmp = ICON_WARNING;
            }
            else
            {
                var newPasswordComplyFlags = m_viewModel.GetComplyFlagsForNewPassword();

                m_viewModel.MinCharsBmp = newPasswordComplyFlags.HasFlag(ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags.NoMinChars) ? ICON_ERROR : ICON_COMPLIANCE;
                m_viewModel.NumberBmp = newPasswordComplyFlags.HasFlag(ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags.NoDigit) ? ICON_ERROR : ICON_COMPLIANCE;
                m_viewModel.SpecialCharsBmp = newPasswordComplyFlags.HasFlag(ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags.NoSpecialChar) ? ICON_ERROR : ICON_COMPLIANCE;
                m_viewModel.UppLowerCaseBmp = (newPasswordComplyFlags.HasFlag(ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags.NoUpperCase) ||
                    newPasswordComplyFlags.HasFlag(ConnectivityUtilities.PasswordComplianceChecker.PasswordComplyFlags.NoLowerCase))
                        ? ICON_ERROR
                        : ICON_COMPLIANCE;
            }
        }

        private void OnShowHideButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var textEdit = (ButtonEdit)sender;

            bool maskPwd = string.Equals(textEdit.Tag?.ToString(), "1");
            SetMaskButtonProperties(textEdit, maskPwd);
        }

        private static void SetMaskButtonProperties(ButtonEdit control, bool shouldMaskPwd)
        {
            var currentTag = shouldMaskPwd ? "0" : "1";
            var newImage = shouldMaskPwd
                ? Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.VaultFormsImages.GetImage(Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.VaultFormsImages.ImageIds16.ShowDefault)
                : Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.VaultFormsImages.GetImage(Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.VaultFormsImages.ImageIds16.HiddenDefault);

            control.Properties.Buttons[0].ImageOptions.Image = newImage;
            control.Tag = currentTag;
            control.Properties.UseSystemPasswordChar = shouldMaskPwd;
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeVaultAccountPswrdDialog));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut1 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut2 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.KeyShortcut keyShortcut3 = new DevExpress.Utils.KeyShortcut();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            this.m_currentLabel = new System.Windows.Forms.Label();
            this.m_newLabel = new System.Windows.Forms.Label();
            this.m_confirmLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.specialCharLabel = new System.Windows.Forms.Label();
            this.numberLabel = new System.Windows.Forms.Label();
            this.specialCharPB = new System.Windows.Forms.PictureBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.upperLowerCasePB = new System.Windows.Forms.PictureBox();
            this.numberPB = new System.Windows.Forms.PictureBox();
            this.upperLowerCaseLabel = new System.Windows.Forms.Label();
            this.minCharsLabel = new System.Windows.Forms.Label();
            this.minCharsPB = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.m_cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_okButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_helpButton = new DevExpress.XtraEditors.SimpleButton();
            this.m_newPswrdtextBox = new DevExpress.XtraEditors.ButtonEdit();
            this.m_confPswrdtextBox = new DevExpress.XtraEditors.ButtonEdit();
            this.m_oldPswrdtextBox = new DevExpress.XtraEditors.ButtonEdit();
            this.m_extendedErrorProvider = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.ExtendedErrorProvider();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.specialCharPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperLowerCasePB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minCharsPB)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_newPswrdtextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_confPswrdtextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oldPswrdtextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_extendedErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_currentLabel
            // 
            resources.ApplyResources(this.m_currentLabel, "m_currentLabel");
            this.m_currentLabel.Name = "m_currentLabel";
            // 
            // m_newLabel
            // 
            resources.ApplyResources(this.m_newLabel, "m_newLabel");
            this.m_newLabel.Name = "m_newLabel";
            // 
            // m_confirmLabel
            // 
            resources.ApplyResources(this.m_confirmLabel, "m_confirmLabel");
            this.m_confirmLabel.Name = "m_confirmLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.specialCharLabel, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.numberLabel, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.specialCharPB, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.upperLowerCasePB, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.numberPB, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.upperLowerCaseLabel, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.minCharsLabel, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_currentLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.minCharsPB, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.m_newLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_confirmLabel, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.m_newPswrdtextBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.m_confPswrdtextBox, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.m_oldPswrdtextBox, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // 
            // specialCharLabel
            // 
            resources.ApplyResources(this.specialCharLabel, "specialCharLabel");
            this.specialCharLabel.Name = "specialCharLabel";
            // 
            // numberLabel
            // 
            resources.ApplyResources(this.numberLabel, "numberLabel");
            this.numberLabel.Name = "numberLabel";
            // 
            // specialCharPB
            // 

            this.specialCharPB.DataBindings.Add(new System.Windows.Forms.Binding("Image", this.bindingSource, "SpecialCharsBmp", true));
            resources.ApplyResources(this.specialCharPB, "specialCharPB");
            this.specialCharPB.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Warning;
            this.specialCharPB.Name = "specialCharPB";
            this.specialCharPB.TabStop = false;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs.ChangeVaultAccountPswrdDialog.ViewModel);
            // 
            // upperLowerCasePB
            // 
            this.upperLowerCasePB.DataBindings.Add(new System.Windows.Forms.Binding("Image", this.bindingSource, "UppLowerCaseBmp", true));
            resources.ApplyResources(this.upperLowerCasePB, "upperLowerCasePB");
            this.upperLowerCasePB.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Warning;
            this.upperLowerCasePB.Name = "upperLowerCasePB";
            this.upperLowerCasePB.TabStop = false;
            // 
            // numberPB
            // 
            this.numberPB.DataBindings.Add(new System.Windows.Forms.Binding("Image", this.bindingSource, "NumberBmp", true));
            resources.ApplyResources(this.numberPB, "numberPB");
            this.numberPB.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Warning;
            this.numberPB.Name = "numberPB";
            this.numberPB.TabStop = false;
            // 
            // upperLowerCaseLabel
            // 
            resources.ApplyResources(this.upperLowerCaseLabel, "upperLowerCaseLabel");
            this.upperLowerCaseLabel.Name = "upperLowerCaseLabel";
            // 
            // minCharsLabel
            // 
            resources.ApplyResources(this.minCharsLabel, "minCharsLabel");
            this.minCharsLabel.Name = "minCharsLabel";
            // 
            // minCharsPB
            // 

            this.minCharsPB.DataBindings.Add(new System.Windows.Forms.Binding("Image", this.bindingSource, "MinCharsBmp", true));
            resources.ApplyResources(this.minCharsPB, "minCharsPB");
            this.minCharsPB.Image = global::Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.Warning;
            this.minCharsPB.Name = "minCharsPB";
            this.minCharsPB.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel3, 2);
            this.tableLayoutPanel3.Controls.Add(this.m_cancelButton, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.m_okButton, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.m_helpButton, 3, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_cancelButton, "m_cancelButton");
            this.m_cancelButton.Name = "m_cancelButton";
            // 
            // m_okButton
            // 
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_okButton, "m_okButton");
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_helpButton
            // 
            resources.ApplyResources(this.m_helpButton, "m_helpButton");
            this.m_helpButton.Name = "m_helpButton";
            this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
            // 
            // m_newPswrdtextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_newPswrdtextBox, 2);
            this.m_newPswrdtextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "NewPassword", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.m_newPswrdtextBox, "m_newPswrdtextBox");
            this.m_newPswrdtextBox.Name = "m_newPswrdtextBox";
            resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
            this.m_newPswrdtextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons"))), resources.GetString("m_newPswrdtextBox.Properties.Buttons1"), ((int)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons2"))), ((bool)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons3"))), ((bool)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons4"))), ((bool)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons5"))), editorButtonImageOptions1, keyShortcut1, serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("m_newPswrdtextBox.Properties.Buttons6"), resources.GetObject("m_newPswrdtextBox.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("m_newPswrdtextBox.Properties.Buttons9"))))});
            this.m_newPswrdtextBox.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.m_newPswrdtextBox.Properties.Tag = "";
            this.m_newPswrdtextBox.Properties.UseSystemPasswordChar = true;
            this.m_newPswrdtextBox.Tag = "hide";
            this.m_newPswrdtextBox.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnShowHideButtonClick);
            // 
            // m_confPswrdtextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_confPswrdtextBox, 2);
            this.m_confPswrdtextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ConfirmPassword", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.m_confPswrdtextBox, "m_confPswrdtextBox");
            this.m_confPswrdtextBox.Name = "m_confPswrdtextBox";
            resources.ApplyResources(editorButtonImageOptions2, "editorButtonImageOptions2");
            this.m_confPswrdtextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons"))), resources.GetString("m_confPswrdtextBox.Properties.Buttons1"), ((int)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons2"))), ((bool)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons3"))), ((bool)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons4"))), ((bool)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons5"))), editorButtonImageOptions2, keyShortcut2, serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, resources.GetString("m_confPswrdtextBox.Properties.Buttons6"), resources.GetObject("m_confPswrdtextBox.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("m_confPswrdtextBox.Properties.Buttons9"))))});
            this.m_confPswrdtextBox.Properties.UseSystemPasswordChar = true;
            this.m_confPswrdtextBox.Tag = "hide";
            this.m_confPswrdtextBox.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnShowHideButtonClick);
            // 
            // m_oldPswrdtextBox
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.m_oldPswrdtextBox, 2);
            this.m_oldPswrdtextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CurrentPassword", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            resources.ApplyResources(this.m_oldPswrdtextBox, "m_oldPswrdtextBox");
            this.m_oldPswrdtextBox.Name = "m_oldPswrdtextBox";
            resources.ApplyResources(editorButtonImageOptions3, "editorButtonImageOptions3");
            this.m_oldPswrdtextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons"))), resources.GetString("m_oldPswrdtextBox.Properties.Buttons1"), ((int)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons2"))), ((bool)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons3"))), ((bool)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons4"))), ((bool)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons5"))), editorButtonImageOptions3, keyShortcut3, serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, resources.GetString("m_oldPswrdtextBox.Properties.Buttons6"), resources.GetObject("m_oldPswrdtextBox.Properties.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("m_oldPswrdtextBox.Properties.Buttons9"))))});
            this.m_oldPswrdtextBox.Properties.UseSystemPasswordChar = true;
            this.m_oldPswrdtextBox.Tag = "hide";
            this.m_oldPswrdtextBox.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnShowHideButtonClick);
            // 
            // m_extendedErrorProvider
            // 
            this.m_extendedErrorProvider.ContainerControl = this;
            // 
            // ChangeVaultAccountPswrdDialog
            // 
            this.AcceptButton = this.m_okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeVaultAccountPswrdDialog";
            this.Load += new System.EventHandler(this.Form_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.specialCharPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.upperLowerCasePB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numberPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minCharsPB)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_newPswrdtextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_confPswrdtextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oldPswrdtextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_extendedErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
