/*
 * Hosts the designer view inside a resizable frame: a main panel that holds the view, an optional
 * coloured header and three white grips at the right, bottom and corner. Dragging a grip changes
 * the main panel's size, the SizeChanged handler moves the grips to its new edges, and UpdateSize
 * writes the new size to the designed root component. The header appears only when that root is a
 * FormBase, and ControlTextChanged keeps its caption in line with the root's Text. The control
 * fields are wrapped in properties whose setters attach and detach the event handlers, so simply
 * assigning a control in InitializeComponent wires its events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DesignTime
{

[System.ComponentModel.Designer(typeof(System.Windows.Forms.Design.ComponentDocumentDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
internal class DesignerForm : System.Windows.Forms.UserControl {

    // Methods

    public DesignerForm(ControlRootDesigner designer) {
        this.m_designer = designer;
        // The view must exist before InitializeComponent so it can be put into PanelInner once the
        // panels are built.
        this.mDesignerView = new DesignerView(designer, this);
        this.InitializeComponent();
        this.PanelInner.Controls.Add(this.mDesignerView);
        this.mDesignerView.Dock = DockStyle.Fill;
        // Tags the main panel with the component being designed.
        this.PanelMain.Tag = this.mDesignerView.DesignerHost.RootComponent;
        if (this.mDesignerView.DesignerHost.RootComponent is Autodesk.Map.IM.Forms.Base.FormBase) {
            this.PanelHead.Visible = true;
        }
        else {
            this.PanelHead.Visible = false;
        }
    }



    // Properties
    public DesignerView DesignerView {
        get {
            DesignerView view = this.mDesignerView;
            return view;
        }
    }


    // Methods
    internal void ControlTextChanged(Control value) {
        // Only the root component's text is shown in the header; other controls' text changes are
        // ignored.
        if (this.DesignerView.DesignerHost.RootComponent == value) {
            this.LabelText.Text = value.Text;
        }
    }

    /// <summary>
    /// Assigning each panel through its property hooks its handlers before ApplyResources sets its
    /// size, so PanelMain's first size change already places the grips. SuspendLayout and
    /// ResumeLayout bracket the setup so layout runs once at the end.
    /// </summary>
    private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(DesignerForm));
        this.PanelMain = new System.Windows.Forms.Panel();
        this.PanelInner = new System.Windows.Forms.Panel();
        this.PanelHead = new System.Windows.Forms.Panel();
        this.LabelText = new System.Windows.Forms.Label();
        this.PictureBox1 = new System.Windows.Forms.PictureBox();
        this.PictureBox2 = new System.Windows.Forms.PictureBox();
        this.PanelCorner = new System.Windows.Forms.Panel();
        this.PanelBottom = new System.Windows.Forms.Panel();
        this.PanelRight = new System.Windows.Forms.Panel();
        this.PanelMain.SuspendLayout();
        this.PanelHead.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).BeginInit();
        this.SuspendLayout();
        // 
        // PanelMain
        // 
        this.PanelMain.Controls.Add(this.PanelInner);
        this.PanelMain.Controls.Add(this.PanelHead);
        resources.ApplyResources(this.PanelMain, "PanelMain");
        this.PanelMain.Name = "PanelMain";
        // 
        // PanelInner
        // 
        resources.ApplyResources(this.PanelInner, "PanelInner");
        this.PanelInner.Name = "PanelInner";
        // 
        // PanelHead
        // 
        this.PanelHead.BackColor = System.Drawing.Color.LightGreen;
        this.PanelHead.Controls.Add(this.LabelText);
        this.PanelHead.Controls.Add(this.PictureBox1);
        this.PanelHead.Controls.Add(this.PictureBox2);
        resources.ApplyResources(this.PanelHead, "PanelHead");
        this.PanelHead.Name = "PanelHead";
        // 
        // LabelText
        // 
        this.LabelText.BackColor = System.Drawing.Color.Green;
        resources.ApplyResources(this.LabelText, "LabelText");
        this.LabelText.ForeColor = System.Drawing.Color.White;
        this.LabelText.Name = "LabelText";
        // 
        // PictureBox1
        // 
        resources.ApplyResources(this.PictureBox1, "PictureBox1");
        this.PictureBox1.Name = "PictureBox1";
        this.PictureBox1.TabStop = false;
        // 
        // PictureBox2
        // 
        resources.ApplyResources(this.PictureBox2, "PictureBox2");
        this.PictureBox2.Name = "PictureBox2";
        this.PictureBox2.TabStop = false;
        // 
        // PanelCorner
        // 
        this.PanelCorner.BackColor = System.Drawing.Color.White;
        this.PanelCorner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.PanelCorner.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
        resources.ApplyResources(this.PanelCorner, "PanelCorner");
        this.PanelCorner.Name = "PanelCorner";
        // 
        // PanelBottom
        // 
        this.PanelBottom.BackColor = System.Drawing.Color.White;
        this.PanelBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.PanelBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
        resources.ApplyResources(this.PanelBottom, "PanelBottom");
        this.PanelBottom.Name = "PanelBottom";
        // 
        // PanelRight
        // 
        this.PanelRight.BackColor = System.Drawing.Color.White;
        this.PanelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.PanelRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
        resources.ApplyResources(this.PanelRight, "PanelRight");
        this.PanelRight.Name = "PanelRight";
        // 
        // DesignerForm
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.PanelRight);
        this.Controls.Add(this.PanelBottom);
        this.Controls.Add(this.PanelCorner);
        this.Controls.Add(this.PanelMain);
        this.Name = "DesignerForm";
        this.PanelMain.ResumeLayout(false);
        this.PanelHead.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).EndInit();
        this.ResumeLayout(false);

    }

    private void LabelText_Click(object sender, EventArgs e) {
    }

    private void LabelText_Paint(object sender, PaintEventArgs e) {
        // Fills the label with a green to light green gradient across its width, then draws the
        // caption in white at (2, 2); an empty caption leaves only the gradient.
        Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(0, 0), new Point(LabelText.Width, 0), System.Drawing.Color.Green, System.Drawing.Color.LightGreen);
        e.Graphics.FillRectangle(brush, new Rectangle(new Point(0, 0), LabelText.Size));
        if (LabelText.Text != "") {
            e.Graphics.DrawString(LabelText.Text, LabelText.Font, new SolidBrush(System.Drawing.Color.White), 2f, 2f);
        }
    }

    private void PanelBottom_MouseDown(object sender, MouseEventArgs e) {
        // Stores where in the grip the press happened; later moves measure against this point.
        this.mMouseX = e.X;
        this.mMouseY = e.Y;
    }

    private void PanelBottom_MouseMove(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            // The grip follows the panel's new edge, so the cursor comes back to the same spot in
            // it: press at y = 3, move to y = 8, and the panel grows 5 pixels while the grip moves
            // down 5.
            this.PanelMain.Height = this.PanelMain.Height + (e.Y - this.mMouseY);
            this.UpdateSize();
        }
    }
    private void PanelCorner_MouseDown(object sender, MouseEventArgs e) {
        this.mMouseX = e.X;
        this.mMouseY = e.Y;
    }

    private void PanelCorner_MouseMove(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            this.PanelMain.Height = this.PanelMain.Height + (e.Y - this.mMouseY);
            // The corner grip applies both the height and width deltas.
            this.PanelMain.Width = this.PanelMain.Width + (e.X - this.mMouseX);
            this.UpdateSize();
        }
    }

    /// <summary>
    /// Puts the corner grip at the panel's outer bottom-right, and the bottom and right grips with
    /// their near edge at the panel's mid-width or mid-height.
    /// </summary>
    private void PanelMain_SizeChanged(object sender, EventArgs e) {
        this.PanelCorner.Left = this.PanelMain.Left + this.PanelMain.Width;
        this.PanelCorner.Top = this.PanelMain.Top + this.PanelMain.Height;
        // Left 10 and Width 201 give 10 + 100.5 = 110.5, which Math.Round takes to 110 (round half
        // to even).
        this.PanelBottom.Left = Convert.ToInt32(Math.Round(this.PanelMain.Left + (Convert.ToDouble(this.PanelMain.Width) / 2.0)));
        this.PanelBottom.Top = this.PanelMain.Top + this.PanelMain.Height;
        this.PanelRight.Left = this.PanelMain.Left + this.PanelMain.Width;
        this.PanelRight.Top = Convert.ToInt32(Math.Round(this.PanelMain.Top + (Convert.ToDouble(this.PanelMain.Height) / 2.0)));
    }

    private void PanelRight_MouseDown(object sender, MouseEventArgs e) {
        this.mMouseX = e.X;
        this.mMouseY = e.Y;
    }

    private void PanelRight_MouseMove(object sender, MouseEventArgs e) {
        if (e.Button == MouseButtons.Left) {
            this.PanelMain.Width = this.PanelMain.Width + (e.X - this.mMouseX);
            this.UpdateSize();
        }
    }

    /// <summary>
    /// Pushes PanelMain's size to the root component through its Size property descriptor, and does
    /// nothing if no Size property of type Size exists. The cast means the root must be a Control.
    /// </summary>
    private void UpdateSize() {
        Control target = (Control)this.mDesignerView.DesignerHost.RootComponent;
        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(target)["Size"];
        if ((descriptor != null) && (descriptor.PropertyType == typeof(Size))) {
            descriptor.SetValue(target, this.PanelMain.Size);
        }
    }


    // Fields
    private ControlRootDesigner m_designer;
    /// <summary>
    /// Built in the constructor and never replaced; the constructor, UpdateSize and
    /// ControlTextChanged all reach the designer host through it.
    /// </summary>
    private DesignerView mDesignerView;
    /// <summary>
    /// Press offset inside whichever grip was last pressed; all three grips share it.
    /// </summary>
    private int mMouseX;
    private int mMouseY;
    private System.Windows.Forms.PictureBox _PictureBox1;
    internal virtual System.Windows.Forms.PictureBox PictureBox1 {
        get {
            return this._PictureBox1;
        }
        // Synchronized locks on this instance for the setter.
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            this._PictureBox1 = value;
        }
    }

    private System.Windows.Forms.Panel _PanelMain;
    internal virtual System.Windows.Forms.Panel PanelMain {
        get {
            return this._PanelMain;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            // Delegates from the same method on the same instance compare equal, so this new
            // delegate can remove the one added by an earlier assignment.
            EventHandler handler = new EventHandler(this.PanelMain_SizeChanged);
            System.Windows.Forms.Panel panel = this._PanelMain;
            if (panel != null) {
                panel.SizeChanged -= handler;
            }
            this._PanelMain = value;
            panel = this._PanelMain;
            if (panel != null) {
                panel.SizeChanged += handler;
            }
        }
    }

    /// <summary>
    /// The setter moves both grip handlers from the old panel to the new one; the bottom and right
    /// grips below follow the same pattern.
    /// </summary>
    private System.Windows.Forms.Panel _PanelCorner;
    internal virtual System.Windows.Forms.Panel PanelCorner {
        get {
            return this._PanelCorner;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            MouseEventHandler mouseDownHandler = new MouseEventHandler(this.PanelCorner_MouseDown);
            MouseEventHandler mouseMoveHandler = new MouseEventHandler(this.PanelCorner_MouseMove);
            System.Windows.Forms.Panel panel = this._PanelCorner;
            if (panel != null) {
                panel.MouseDown -= mouseDownHandler;
                panel.MouseMove -= mouseMoveHandler;
            }
            this._PanelCorner = value;
            panel = this._PanelCorner;
            if (panel != null) {
                panel.MouseDown += mouseDownHandler;
                panel.MouseMove += mouseMoveHandler;
            }
        }
    }

    private System.Windows.Forms.Panel _PanelBottom;
    internal virtual System.Windows.Forms.Panel PanelBottom {
        get {
            return this._PanelBottom;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            MouseEventHandler mouseDownHandler = new MouseEventHandler(this.PanelBottom_MouseDown);
            MouseEventHandler mouseMoveHandler = new MouseEventHandler(this.PanelBottom_MouseMove);
            System.Windows.Forms.Panel panel = this._PanelBottom;
            if (panel != null) {
                panel.MouseDown -= mouseDownHandler;
                panel.MouseMove -= mouseMoveHandler;
            }
            this._PanelBottom = value;
            panel = this._PanelBottom;
            if (panel != null) {
                panel.MouseDown += mouseDownHandler;
                panel.MouseMove += mouseMoveHandler;
            }
        }
    }

    private System.Windows.Forms.Panel _PanelRight;
    internal virtual System.Windows.Forms.Panel PanelRight {
        get {
            return this._PanelRight;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            MouseEventHandler mouseDownHandler = new MouseEventHandler(this.PanelRight_MouseDown);
            MouseEventHandler mouseMoveHandler = new MouseEventHandler(this.PanelRight_MouseMove);
            System.Windows.Forms.Panel panel = this._PanelRight;
            if (panel != null) {
                panel.MouseDown -= mouseDownHandler;
                panel.MouseMove -= mouseMoveHandler;
            }
            this._PanelRight = value;
            panel = this._PanelRight;
            if (panel != null) {
                panel.MouseDown += mouseDownHandler;
                panel.MouseMove += mouseMoveHandler;
            }
        }
    }

    private System.Windows.Forms.Label _LabelText;
    internal virtual System.Windows.Forms.Label LabelText {
        get {
            return this._LabelText;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            // Paint draws the gradient caption; Click is wired to an empty handler.
            PaintEventHandler paintHandler = new PaintEventHandler(this.LabelText_Paint);
            EventHandler clickHandler = new EventHandler(this.LabelText_Click);
            System.Windows.Forms.Label label = this._LabelText;
            if (label != null) {
                label.Paint -= paintHandler;
                label.Click -= clickHandler;
            }
            this._LabelText = value;
            label = this._LabelText;
            if (label != null) {
                label.Paint += paintHandler;
                label.Click += clickHandler;
            }
        }
    }

    private System.Windows.Forms.PictureBox _PictureBox2;
    internal virtual System.Windows.Forms.PictureBox PictureBox2 {
        get {
            return this._PictureBox2;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            this._PictureBox2 = value;
        }
    }

    private System.Windows.Forms.Panel _PanelInner;
    internal virtual System.Windows.Forms.Panel PanelInner {
        get {
            return this._PanelInner;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            this._PanelInner = value;
        }
    }

    private System.Windows.Forms.Panel _PanelHead;
    internal virtual System.Windows.Forms.Panel PanelHead {
        get {
            return this._PanelHead;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        set {
            this._PanelHead = value;
        }
    }
}
} // DesignTime
