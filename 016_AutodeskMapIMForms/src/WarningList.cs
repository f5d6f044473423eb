/*
 * Collects warning text line by line and shows it all at once, then clears it. Under
 * GeoMediaExplorer it uses the host's message box; elsewhere it uses an error task dialog owned by
 * the process's main window. WarningListDialog is a form with a read-only text box and a close
 * button, and it positions itself through the active Application when it loads.
 */
namespace Autodesk.Map.IM.Forms;

public partial class WarningList
{
    #region " Declaration "
    /// <summary>
    /// Accumulated warnings, each ending in CRLF. The field is null until the first Add and is
    /// reset to an empty string after each Show that displays something.
    /// </summary>
    private string mWarnings;
    private Application mApplication;
    #endregion
    #region " Lifetime "
    public WarningList(Application application)
    {
        mApplication = application;
    }
    #endregion

    #region " Methods "
    public void Add(string value)
    {
        // Concatenating onto null yields just the new text, so the first call needs no setup. For
        // example, Add("a") then Add("b") gives a, CRLF, b, CRLF.
        mWarnings = mWarnings + value + "\r\n";
    }
    
    public void Show()
    {
        // CompareString treats null as an empty string, so this branch runs only when Add was
        // called since the last display. Even Add("") counts, because it appends a CRLF.
        if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(mWarnings, "", false) > 0)
        {
            if (Autodesk.Map.IM.Config.Product.GeoMediaExplorer == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                mApplication.MessageBox(mWarnings);
            }
            else
            {
                // If the process has no main window (handle zero), the task dialog is shown
                // without an owner.
                System.IntPtr hWnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;

                Autodesk.Map.IM.Forms.Desktop.TaskDialog.Show(
                   hWnd == System.IntPtr.Zero ? null : new WindowWrapper(hWnd),
                   My.Resources.Resources.TaskDialogMainInstruction,
                   Autodesk.Map.IM.Config.ProductInfo.CurrentProductName,
                   mWarnings,
                   Autodesk.Map.IM.Forms.Desktop.TaskDialogButtons.Close, 
                   Autodesk.Map.IM.Forms.Desktop.TaskDialogIcons.Error,
                   string.Empty,
                   false);
            }
            // Clearing after display means each warning is shown once; a second Show with no new
            // Add does nothing.
            mWarnings = "";
        }
    }
    #endregion
}

[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
internal class WarningListDialog : System.Windows.Forms.Form
{
    //Form overrides dispose to clean up the component list.
    [System.Diagnostics.DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;

    [System.Runtime.CompilerServices.AccessedThroughProperty("cmb_OK")]
    private System.Windows.Forms.Button _cmb_OK;
    [System.Runtime.CompilerServices.AccessedThroughProperty("Txt_Description")]
    private System.Windows.Forms.TextBox _Txt_Description;
    [System.Runtime.CompilerServices.AccessedThroughProperty("Panel2")]
    private System.Windows.Forms.Panel _Panel2;
    [System.Runtime.CompilerServices.AccessedThroughProperty("Panel1")]
    private System.Windows.Forms.Panel _Panel1;
    [System.Runtime.CompilerServices.AccessedThroughProperty("pnl_Buttons")]
    private System.Windows.Forms.Panel _pnl_Buttons;

    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarningListDialog));
        this.cmb_OK = new System.Windows.Forms.Button();
        this.Txt_Description = new System.Windows.Forms.TextBox();
        this.Panel2 = new System.Windows.Forms.Panel();
        this.Panel1 = new System.Windows.Forms.Panel();
        this.pnl_Buttons = new System.Windows.Forms.Panel();
        this.pnl_Buttons.SuspendLayout();
        this.SuspendLayout();
        // 
        // cmb_OK
        // 
        this.cmb_OK.BackColor = System.Drawing.SystemColors.Control;
        resources.ApplyResources(this.cmb_OK, "cmb_OK");
        this.cmb_OK.Name = "cmb_OK";
        this.cmb_OK.UseVisualStyleBackColor = false;
        // 
        // Txt_Description
        // 
        this.Txt_Description.BackColor = System.Drawing.Color.White;
        this.Txt_Description.BorderStyle = System.Windows.Forms.BorderStyle.None;
        resources.ApplyResources(this.Txt_Description, "Txt_Description");
        this.Txt_Description.ForeColor = System.Drawing.Color.Black;
        this.Txt_Description.Name = "Txt_Description";
        this.Txt_Description.ReadOnly = true;
        // 
        // Panel2
        // 
        this.Panel2.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.Panel2, "Panel2");
        this.Panel2.Name = "Panel2";
        // 
        // Panel1
        // 
        this.Panel1.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.Panel1, "Panel1");
        this.Panel1.Name = "Panel1";
        // 
        // pnl_Buttons
        // 
        this.pnl_Buttons.BackColor = System.Drawing.Color.White;
        this.pnl_Buttons.Controls.Add(this.cmb_OK);
        resources.ApplyResources(this.pnl_Buttons, "pnl_Buttons");
        this.pnl_Buttons.Name = "pnl_Buttons";
        // 
        // WarningListDialog
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ControlBox = false;
        this.Controls.Add(this.Txt_Description);
        this.Controls.Add(this.Panel2);
        this.Controls.Add(this.Panel1);
        this.Controls.Add(this.pnl_Buttons);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        this.Name = "WarningListDialog";
        this.ShowIcon = false;
        this.pnl_Buttons.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    internal virtual System.Windows.Forms.Button cmb_OK
    {
        get { return _cmb_OK; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            // A fresh delegate is created each time, but delegates for the same method and target
            // compare equal, so -= detaches the earlier subscription. Reassigning the button
            // therefore moves the Click handler instead of doubling it.
            System.EventHandler handler = new System.EventHandler(cmb_OK_Click);
            if (_cmb_OK != null)
            {
                _cmb_OK.Click -= handler;
            }

            _cmb_OK = value;
            if (_cmb_OK != null)
            {
                _cmb_OK.Click += handler;
            }
        }
    }

    internal virtual System.Windows.Forms.TextBox Txt_Description
    {
        get { return _Txt_Description; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _Txt_Description = value;
        }
    }

    internal virtual System.Windows.Forms.Panel Panel2
    {
        get { return _Panel2; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _Panel2 = value;
        }
    }

    internal virtual System.Windows.Forms.Panel Panel1
    {
        get { return _Panel1; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _Panel1 = value;
        }
    }

    internal virtual System.Windows.Forms.Panel pnl_Buttons
    {
        get { return _pnl_Buttons; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        set
        {
            _pnl_Buttons = value;
        }
    }

    public WarningListDialog()
        : base()
    {
        // Load is hooked before InitializeComponent; the handler runs when the form is first
        // shown.
        Load += WarningListDialog_Load;
        //This call is required by the Windows Form Designer.
        InitializeComponent();
    }

    private void cmb_OK_Click(object sender, System.EventArgs e)
    {
        Close();
    }

    private void WarningListDialog_Load(object sender, System.EventArgs e)
    {
        // Application.Active may be null, in which case the LocateForm call is skipped and the
        // form keeps its default position.
        Application app = Application.Active;

        if (null != app) { app.LocateForm(this); }
        // The form is made top-level and focused first, then focus moves to the description box so
        // that box holds focus when the dialog appears.
        TopLevel = true;
        Focus();
        Txt_Description.Focus();
    }
}
