using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.ImageResources;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
	/// <summary>
	/// Summary description for BaseButtonLabelControl.
	/// </summary>
	public class BaseButtonLabelControl : System.Windows.Forms.UserControl, IThemeChange
    {
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelBase;
        private System.Windows.Forms.Button btnBase;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// A one-pixel button border scaled for high DPI. It is computed once per instance, when
        /// the control is created.
        /// </summary>
        private readonly int borderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

        #region Constructor

        /// <summary>
        /// Only subclasses can create this control.
        /// </summary>
        protected BaseButtonLabelControl(bool isThemeSupportable)
        {
            IsThemeSupportable = isThemeSupportable;

            InitializeComponent();

            if (IsThemeSupportable)
            {
                // Must follow InitializeComponent, because it styles btnBase. OnThemeChanged
                // reapplies the same colours on later theme changes.
                SetImageButtonThemeColor();
                Register();
            }
        }

        protected BaseButtonLabelControl() : this(false)
        {
        }
        #endregion

        #region Control Definition

		#region Dispose(bool disposing)
		//The Base class call is necessary, so we suppress the warning here.
#pragma warning disable Ms0031 // Missed call of function
		/// <summary>
		/// Releases the unmanaged resources used by the Component and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // Same get-only flag as in the constructor, so this only removes a subscription
                // that was made.
                if (IsThemeSupportable)
                {
                    Unregister();
                }
                    if (components != null)
				{
					components.Dispose( );
				}
			}
			base.Dispose( disposing );
		}
#pragma warning restore Ms0031 // Missed call of function
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseButtonLabelControl));
            this.panelBase = new System.Windows.Forms.Panel();
            this.btnBase = new System.Windows.Forms.Button();
            this.lblBase = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelBase.SuspendLayout();
            this.SuspendLayout();
            this.panelBase.Controls.Add(this.btnBase);
            this.panelBase.Controls.Add(this.lblBase);
            resources.ApplyResources(this.panelBase, "panelBase");
            this.panelBase.Name = "panelBase";
            resources.ApplyResources(this.btnBase, "btnBase");
            this.btnBase.Name = "btnBase";
            this.btnBase.UseVisualStyleBackColor = true;
            this.btnBase.Click += new System.EventHandler(this.btnBase_Click);
            resources.ApplyResources(this.lblBase, "lblBase");
            this.lblBase.Name = "lblBase";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panelBase);
            this.Name = "BaseButtonLabelControl";
            resources.ApplyResources(this, "$this");
            this.panelBase.ResumeLayout(false);
            this.panelBase.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

		#endregion

	    #region Control event handler

	    public event EventHandler ButtonClicked;

	    private void btnBase_Click(object sender, EventArgs e)
	    {
		    // Subscribers receive this control as sender and null as the event args, so handlers
		    // must not dereference e.
		    ButtonClicked?.Invoke(this, null);
	    }

	    #endregion

	    #region PROPERTIE

        /// <summary>
        /// Sets the ButtonImage which must be shown on the Button
        /// </summary>
        protected Image ButtonImage
	    {
	        set
	        {
                this.btnBase.Image = value;
	        }
	    }

	    /// <summary>
	    /// Sets Description for this control
	    /// </summary>
        protected string Description
	    {
        
		    set
		    {
                this.lblBase.Text = value;
		    }
	    }

	    protected string ToolTip
	    {
		    set
		    {
			    // The same text is shown when hovering over either the label or the button.
			    this.toolTip.SetToolTip(this.lblBase,value);
			    this.toolTip.SetToolTip(this.btnBase,value);
		    }
	    }

	    #endregion

	    #region THEME

        /// <summary>
        /// Subclasses that override this should call the base to keep the button colours.
        /// </summary>
        protected virtual void RefreshTheme()
        {
            SetImageButtonThemeColor();
        }

        private void SetImageButtonThemeColor()
        {
            btnBase.ForeColor = AcMapCurrentTheme.ControlTextColor;
            btnBase.BackColor = AcMapCurrentTheme.ButtonBackgroundColor;
            // FlatAppearance border and hover colours apply only while FlatStyle is Flat.
            btnBase.FlatStyle = FlatStyle.Flat;
            btnBase.FlatAppearance.BorderSize = borderSize;
            btnBase.FlatAppearance.BorderColor = AcMapCurrentTheme.ButtonBorderColor;
            btnBase.FlatAppearance.MouseOverBackColor = AcMapCurrentTheme.ButtonHoverBackgroundColor;
            btnBase.FlatAppearance.MouseDownBackColor = AcMapCurrentTheme.ButtonClickBackgroundColor;
        }
        #endregion

	    #region IThemeChange Interface
        /// <summary>
        /// Registry this UserControl to enable change theme subscription 
        /// </summary>
        public void Register()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        /// <summary>
        /// Un-registry this UserControl to disable change theme subscription
        /// </summary>
        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        /// <summary>
        /// this method will be called when theme change
        /// </summary>
        public void OnThemeChanged()
        {
            RefreshTheme();
        }
	    #endregion

        #region IThemeAware Interface

        /// <summary>Gets a value indicating whether the control supports theming.</summary>
        /// <value>
        /// <c>true</c> if the control supports theming; otherwise, <c>false</c>.
        /// </value>
        public bool IsThemeSupportable { get; }

        #endregion
    }
}
