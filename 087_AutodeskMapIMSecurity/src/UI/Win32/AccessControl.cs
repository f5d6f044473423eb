/*
 * A Windows Forms control that shows one guest user's name, a masked password and the user's two
 * database tablespaces, and lets only the password be changed. RefreshData fills the fields
 * through the connection of the Security object reached from GuestUser, so GuestUser must be set
 * first. Edit switches to edit mode through ChangeMode. Every change to either password box runs
 * ValidatePassword, which enables Save only while both boxes match. Save sends an ALTER USER
 * statement and returns to view mode only on success; Cancel returns without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Security.Properties;
using Autodesk.Map.IM.Settings;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;

namespace Autodesk.Map.IM.Security.UI.Win32;

internal class AccessControl : UserControl
{
    /// <summary>
    /// Backs GuestUser; it starts null, and RefreshData, Security and the Save handler dereference
    /// it, so it must be assigned before any of them runs.
    /// </summary>
    private GuestUser? _GuestUser;
    private System.ComponentModel.IContainer components;
    private Panel panelEdit;
    private Button buttonCancel;
    private Button buttonSave;
    private Panel panel1;
    private Label label5;
    private Label label6;
    private TextBox textBoxPasswordConfirm;
    private Label labelConfirmPassword;
    private TextBox textBoxPassword;
    private Label label8;
    private TextBox textBoxName;
    private Label label3;
    private Label labelInfo;
    private TextBox textBoxTemporaryTablespace;
    private TextBox textBoxDefaultTablespace;
    private Button buttonEdit;
    private ErrorProvider errorProvider1;

    public AccessControl()
    {
        InitializeComponent();

        ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider1);
    }

    public GuestUser? GuestUser
    {
        get => _GuestUser;
        set => _GuestUser = value;
    }

    private Autodesk.Map.IM.Security.Security Security
    {
        // Walks from the guest user through its collection, role and role collection to the
        // Security object whose Connection and ExecuteSql carry every database call here.
        get { return this.GuestUser.GetGuestUsers().GetRole().GetRoles().GetSecurity(); }
    }

    public void RefreshData()
    {
        this.labelInfo.Text = string.Format(Resources.AccessOfXY, this.GuestUser.Name, this.GuestUser.GetGuestUsers().GetRole().Name);
        this.textBoxName.Text = this.GuestUser.Name;
        // A fixed mask is shown; the real password is never read back.
        this.textBoxPassword.Text = "*****";
        this.textBoxPasswordConfirm.Text = "*****";

        // Doubling quotes turns a name such as O'NEIL into the literal 'O''NEIL', and a null name
        // becomes an empty string. If no row matches, both tablespace boxes keep their earlier
        // text.
        string sql = "select DEFAULT_TABLESPACE,TEMPORARY_TABLESPACE from dba_users where username='" +
                     (this.GuestUser.Name ?? string.Empty).Replace("'", "''") + "'";
        using var command = new Command(sql, this.Security.Connection);
        using var dr = command.ExecuteReader();
        if (dr.Read())
        {
            this.textBoxDefaultTablespace.Text = dr.GetString(0);
            this.textBoxTemporaryTablespace.Text = dr.GetString(1);
        }
    }

    public bool HasPendingChanges()
    {
        // Save is visible only in edit mode and enabled only after ValidatePassword finds a match,
        // so this is true just while an unsaved, matching password is entered.
        return this.buttonSave.Visible && this.buttonSave.Enabled;
    }

    private void buttonEdit_Click(object sender, EventArgs e)
    {
        ChangeMode(true);
    }

    private void ChangeMode(bool editMode)
    {
        // Cancel and Save take Edit's position because only one of the two sets is visible at a
        // time.
        buttonCancel.Left = buttonEdit.Left;
        buttonSave.Left = buttonEdit.Left;

        this.buttonEdit.Visible = !editMode;
        this.buttonCancel.Visible = editMode;
        this.buttonSave.Visible = editMode;
        this.textBoxPassword.ReadOnly = !editMode;
        this.textBoxPasswordConfirm.ReadOnly = !editMode;
        this.textBoxPassword.BorderStyle = editMode ? BorderStyle.Fixed3D : BorderStyle.None;
        this.textBoxPassword.Text = editMode ? "" : "*****";
        this.textBoxPasswordConfirm.Text = this.textBoxPassword.Text;

        // Clearing both boxes above fires TextChanged, and ValidatePassword enables Save because
        // "" equals "". This line disables it again, so Save stays off until something is typed.
        this.buttonSave.Enabled = false;
        this.textBoxPasswordConfirm.Visible = editMode;
        this.labelConfirmPassword.Visible = editMode;

        this.textBoxName.BorderStyle = this.textBoxPassword.BorderStyle;
        this.textBoxPasswordConfirm.BorderStyle = this.textBoxPassword.BorderStyle;
        this.textBoxDefaultTablespace.BorderStyle = this.textBoxPassword.BorderStyle;
        this.textBoxTemporaryTablespace.BorderStyle = this.textBoxPassword.BorderStyle;
        // In edit mode the name and tablespace boxes are disabled and grayed, which leaves only
        // the passwords editable.
        this.textBoxName.Enabled = !editMode;
        this.textBoxDefaultTablespace.Enabled = !editMode;
        this.textBoxTemporaryTablespace.Enabled = !editMode;
        this.textBoxName.BackColor = editMode ? SystemColors.Control : Color.White;
        this.textBoxDefaultTablespace.BackColor = this.textBoxName.BackColor;
        this.textBoxTemporaryTablespace.BackColor = this.textBoxName.BackColor;
    }

    private void buttonSave_Click(object sender, EventArgs e)
    {
        // The save is refused when the name is not a plain identifier or the password holds a
        // double quote, because the password is placed between double quotes in the statement
        // below.
        if (!IsPlainIdentifier(this.GuestUser.Name) || textBoxPassword.Text.Contains('"'))
        {
            TaskDialog.Show(Resources.InvalidPassword, ProductInfo.CurrentProductName,
                TaskDialogButtons.Ok, TaskDialogIcons.Error);
            return;
        }

        string sql = "alter user " + this.GuestUser.Name + " identified by \"" +
                     textBoxPassword.Text + "\"";

        try
        {
            this.Security.ExecuteSql(sql);

            TaskDialog.Show(Resources.PasswordSet, ProductInfo.CurrentProductName, TaskDialogButtons.Ok,
                TaskDialogIcons.Information);
        }
        catch (System.Exception ex)
        {
            TaskDialog.Show(Resources.InvalidPassword + " " + ex.Message, ProductInfo.CurrentProductName,
                TaskDialogButtons.Ok, TaskDialogIcons.Error);
            // On failure the control stays in edit mode so the entry can be retried.
            return;
        }

        this.ChangeMode(false);
    }

    /// <summary>
    /// Returns true only for a non-empty name made of letters, digits, '_', '$' or '#'. For
    /// example, "GUEST_1" passes, while "GUEST-1" fails at '-'. char.IsLetterOrDigit also accepts
    /// non-ASCII letters.
    /// </summary>
    private static bool IsPlainIdentifier(string? name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }

        foreach (char ch in name)
        {
            if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '$' && ch != '#')
            {
                return false;
            }
        }

        return true;
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.ChangeMode(false);
    }

    private void textBoxPassword_TextChanged(object sender, EventArgs e)
    {
        this.ValidatePassword();
    }

    private void textBoxPasswordConfirm_TextChanged(object sender, EventArgs e)
    {
        this.ValidatePassword();
    }

    private void ValidatePassword()
    {
        // Clearing first removes the error left by an earlier mismatch once the boxes agree.
        errorProvider1.Clear();
        bool matches = this.textBoxPassword.Text == this.textBoxPasswordConfirm.Text;
        if (!matches)
        {
            errorProvider1.SetError(textBoxPasswordConfirm, Resources.InvalidPasswordConfirmation);
        }

        this.buttonSave.Enabled = matches;
    }

    private void panel1_Paint(object sender, PaintEventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// All text boxes start read-only and borderless, which matches view mode. Sizes and positions
    /// come from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(AccessControl));
        this.panelEdit = new Panel();
        this.buttonEdit = new Button();
        this.buttonCancel = new Button();
        this.buttonSave = new Button();
        this.panel1 = new Panel();
        this.textBoxTemporaryTablespace = new TextBox();
        this.textBoxDefaultTablespace = new TextBox();
        this.label5 = new Label();
        this.label6 = new Label();
        this.textBoxPasswordConfirm = new TextBox();
        this.labelConfirmPassword = new Label();
        this.textBoxPassword = new TextBox();
        this.label8 = new Label();
        this.textBoxName = new TextBox();
        this.label3 = new Label();
        this.labelInfo = new Label();
        this.errorProvider1 = new ErrorProvider(this.components);
        this.panelEdit.SuspendLayout();
        this.panel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.errorProvider1).BeginInit();
        this.SuspendLayout();
        //
        // panelEdit
        //
        this.panelEdit.BackColor = Color.White;
        this.panelEdit.Controls.Add(this.buttonEdit);
        this.panelEdit.Controls.Add(this.buttonCancel);
        this.panelEdit.Controls.Add(this.buttonSave);
        this.panelEdit.Controls.Add(this.panel1);
        this.panelEdit.Controls.Add(this.labelInfo);
        resources.ApplyResources(this.panelEdit, "panelEdit");
        this.panelEdit.Name = "panelEdit";
        //
        // buttonEdit
        //
        this.buttonEdit.BackColor = SystemColors.Control;
        resources.ApplyResources(this.buttonEdit, "buttonEdit");
        this.buttonEdit.Name = "buttonEdit";
        this.buttonEdit.UseVisualStyleBackColor = true;
        this.buttonEdit.Click += new EventHandler(this.buttonEdit_Click);
        //
        // buttonCancel
        //
        this.buttonCancel.BackColor = SystemColors.Control;
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = true;
        this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
        //
        // buttonSave
        //
        this.buttonSave.BackColor = SystemColors.Control;
        resources.ApplyResources(this.buttonSave, "buttonSave");
        this.buttonSave.Name = "buttonSave";
        this.buttonSave.UseVisualStyleBackColor = true;
        this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
        //
        // panel1
        //
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.BorderStyle = BorderStyle.FixedSingle;
        this.panel1.Controls.Add(this.textBoxTemporaryTablespace);
        this.panel1.Controls.Add(this.textBoxDefaultTablespace);
        this.panel1.Controls.Add(this.label5);
        this.panel1.Controls.Add(this.label6);
        this.panel1.Controls.Add(this.textBoxPasswordConfirm);
        this.panel1.Controls.Add(this.labelConfirmPassword);
        this.panel1.Controls.Add(this.textBoxPassword);
        this.panel1.Controls.Add(this.label8);
        this.panel1.Controls.Add(this.textBoxName);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Name = "panel1";
        this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
        //
        // textBoxTemporaryTablespace
        //
        this.textBoxTemporaryTablespace.BackColor = Color.White;
        this.textBoxTemporaryTablespace.BorderStyle = BorderStyle.None;
        resources.ApplyResources(this.textBoxTemporaryTablespace, "textBoxTemporaryTablespace");
        this.textBoxTemporaryTablespace.Name = "textBoxTemporaryTablespace";
        this.textBoxTemporaryTablespace.ReadOnly = true;
        //
        // textBoxDefaultTablespace
        //
        this.textBoxDefaultTablespace.BackColor = Color.White;
        this.textBoxDefaultTablespace.BorderStyle = BorderStyle.None;
        resources.ApplyResources(this.textBoxDefaultTablespace, "textBoxDefaultTablespace");
        this.textBoxDefaultTablespace.Name = "textBoxDefaultTablespace";
        this.textBoxDefaultTablespace.ReadOnly = true;
        //
        // label5
        //
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        //
        // label6
        //
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        //
        // textBoxPasswordConfirm
        //
        this.textBoxPasswordConfirm.BackColor = Color.White;
        this.textBoxPasswordConfirm.BorderStyle = BorderStyle.None;
        resources.ApplyResources(this.textBoxPasswordConfirm, "textBoxPasswordConfirm");
        this.textBoxPasswordConfirm.Name = "textBoxPasswordConfirm";
        this.textBoxPasswordConfirm.ReadOnly = true;
        this.textBoxPasswordConfirm.TextChanged += new EventHandler(this.textBoxPasswordConfirm_TextChanged);
        //
        // labelConfirmPassword
        //
        resources.ApplyResources(this.labelConfirmPassword, "labelConfirmPassword");
        this.labelConfirmPassword.Name = "labelConfirmPassword";
        //
        // textBoxPassword
        //
        this.textBoxPassword.BackColor = Color.White;
        this.textBoxPassword.BorderStyle = BorderStyle.None;
        resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
        this.textBoxPassword.Name = "textBoxPassword";
        this.textBoxPassword.ReadOnly = true;
        this.textBoxPassword.TextChanged += new EventHandler(this.textBoxPassword_TextChanged);
        //
        // label8
        //
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        //
        // textBoxName
        //
        this.textBoxName.BackColor = Color.White;
        this.textBoxName.BorderStyle = BorderStyle.None;
        this.textBoxName.CharacterCasing = CharacterCasing.Upper;
        resources.ApplyResources(this.textBoxName, "textBoxName");
        this.textBoxName.Name = "textBoxName";
        this.textBoxName.ReadOnly = true;
        //
        // label3
        //
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        //
        // labelInfo
        //
        resources.ApplyResources(this.labelInfo, "labelInfo");
        this.labelInfo.Name = "labelInfo";
        //
        // errorProvider1
        //
        this.errorProvider1.ContainerControl = this;
        //
        // AccessControl
        //
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new SizeF(96F, 96F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.Controls.Add(this.panelEdit);
        this.Name = "AccessControl";
        this.panelEdit.ResumeLayout(false);
        this.panelEdit.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.errorProvider1).EndInit();
        this.ResumeLayout(false);
    }
}
