/*
 * Hosts a MainControl in a panel that fills the control, next to a strip holding a Login button.
 * The constructor either reuses the desktop's existing MainControl or creates a new one. It does
 * this before InitializeComponent, which adds that instance to PanelMain. Init, Login and the
 * button all call MainControl.Init. Quit releases the MainControl only when it agrees to quit, and
 * its Quitted event just hides it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Init;
using Panel = System.Windows.Forms.Panel;
using Button = System.Windows.Forms.Button;

[ToolboxItem(false)]
public class TBControl : UserControl
{
    private IContainer components;

    private Panel _PanelMain;

    private MainControl _MainControl;

    private Panel _PanelLogin;

    private Button _ButtonLogIn;

    /// <summary>
    /// Reads through MainControl, so it throws NullReferenceException once Quit or Dispose has set
    /// MainControl to null.
    /// </summary>
    public Autodesk.Map.IM.Forms.Application Application => MainControl.Application;

    public TBControl(Autodesk.Map.IM.Forms.Application application)
    {
        Load += TBControl_Load;
        // Reusing the desktop's MainControl means this control and the desktop share one instance;
        // a new one is created only when the desktop has none.
        if (object.ReferenceEquals(null, application.Desktop.MainControl))
        {
            MainControl = new MainControl(application, true);
        }
        else
        {
            MainControl = application.Desktop.MainControl;
        }
        // Must follow the MainControl assignment: InitializeComponent adds MainControl to
        // PanelMain and sets its layout, and would fail on null.
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Controls.Clear removes MainControl from the panel without disposing it; assigning
            // null below also detaches the Quitted handler through the property setter.
            PanelMain.Controls.Clear();
            if (MainControl != null)
            {
                MainControl = null;
            }
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    internal virtual Panel PanelMain
    {
        get
        {
            return _PanelMain;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _PanelMain = value;
        }
    }

    internal virtual MainControl MainControl
    {
        get
        {
            return _MainControl;
        }
        // Moves the Quitted subscription from the old instance to the new one, so the handler is
        // attached only to the current MainControl; assigning null simply detaches it.
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            EventHandler handler = MainControl_Quitted;
            MainControl mainControl = _MainControl;
            if (mainControl != null)
            {
                mainControl.Quitted -= handler;
            }
            _MainControl = value;
            mainControl = _MainControl;
            if (mainControl != null)
            {
                mainControl.Quitted += handler;
            }
        }
    }

    internal virtual Panel PanelLogin
    {
        get
        {
            return _PanelLogin;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            _PanelLogin = value;
        }
    }

    internal virtual Button ButtonLogIn
    {
        get
        {
            return _ButtonLogIn;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            // Same pattern as MainControl: the Click handler follows whichever button is assigned.
            EventHandler handler = ButtonLogIn_Click;
            Button buttonLogIn = _ButtonLogIn;
            if (buttonLogIn != null)
            {
                buttonLogIn.Click -= handler;
            }
            _ButtonLogIn = value;
            buttonLogIn = _ButtonLogIn;
            if (buttonLogIn != null)
            {
                buttonLogIn.Click += handler;
            }
        }
    }

    /// <summary>
    /// The 304x304 bounds set for MainControl here are replaced at Load, where it is docked to fill
    /// PanelMain.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        PanelMain = new Panel();
        PanelLogin = new Panel();
        ButtonLogIn = new Button();
        PanelMain.SuspendLayout();
        PanelLogin.SuspendLayout();
        SuspendLayout();
        PanelMain.Controls.Add(MainControl);
        PanelMain.Controls.Add(PanelLogin);
        PanelMain.Dock = DockStyle.Fill;
        PanelMain.Location = new Point(0, 0);
        PanelMain.Name = "PanelMain";
        PanelMain.Size = new Size(464, 448);
        PanelMain.TabIndex = 1;
        MainControl.Location = new Point(64, 88);
        MainControl.Name = "MainControl";
        MainControl.Size = new Size(304, 304);
        MainControl.TabIndex = 1;
        PanelLogin.Controls.Add(ButtonLogIn);
        PanelLogin.Location = new Point(0, 0);
        PanelLogin.Name = "PanelLogin";
        PanelLogin.Size = new Size(464, 48);
        PanelLogin.TabIndex = 2;
        ButtonLogIn.Location = new Point(8, 8);
        ButtonLogIn.Name = "ButtonLogIn";
        ButtonLogIn.Size = new Size(112, 24);
        ButtonLogIn.TabIndex = 0;
        ButtonLogIn.Text = "Login";
        BackColor = SystemColors.Control;
        base.Controls.Add(PanelMain);
        base.Name = "TBControl";
        base.Size = new Size(464, 448);
        PanelMain.ResumeLayout(false);
        PanelLogin.ResumeLayout(false);
        ResumeLayout(false);
    }

    public void Init()
    {
        MainControl.Init();
    }

    /// <summary>
    /// Success is reported as MainControl's Visible state after Init, not as a separate return
    /// value from Init.
    /// </summary>
    public bool Login()
    {
        MainControl.Init();
        bool visible = MainControl.Visible;
        return visible;
    }

    public bool Quit()
    {
        // MainControl is disposed and released only when QuitIt returns true; after that, Init,
        // Login and Quit need a new MainControl before they can be called again.
        bool quitAccepted = MainControl.QuitIt(false, false);
        if (quitAccepted)
        {
            MainControl.Dispose();
            MainControl = null;
        }
        return quitAccepted;
    }

    private void ButtonLogIn_Click(object sender, EventArgs e)
    {
        MainControl.Init();
    }

    private void TBControl_Load(object sender, EventArgs e)
    {
        MainControl.Dock = DockStyle.Fill;
    }

    private void MainControl_Quitted(object sender, EventArgs e)
    {
        // Quitting only hides the control; disposal happens in Quit.
        MainControl.Visible = false;
    }
}
