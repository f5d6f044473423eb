using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;
using Autodesk.Map.IM.ImageResources.Tiff;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureSelection.DefaultControls
{
    using Button = System.Windows.Forms.Button;
    using Label = System.Windows.Forms.Label;
    using ComboBox = System.Windows.Forms.ComboBox;
	/// <summary>
	/// Base class for implementation class of <see cref="IFeatureSelectionControl"/>.  
	/// </summary>
	/// <remarks>
	/// This class derives from <see cref="ExpandablePanel"/>, which is a collapsable user control with
	/// a panel title that has a plus / minus sign and a label.  Inside the panel content are the supporting
	/// Combo Box and Button that are hooked with <see cref="Execute"/> methods.
	/// </remarks>
	public class BaseExpandablePanelControl : UserControl, IFeatureSelectionControl, AcMapThemeUtilMgd.IThemeChange
	{
		#region Member Variables

		AbstractFeatureSelectionController selectionController = null;
		string id;
		object selectedValue;

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>		
		/// <remarks>
		/// For theme aware UI, pass in a flag of true to the 
		/// constructor and spcify a flag.
		/// </remarks>
		public BaseExpandablePanelControl(bool isThemeSupportable)
		{
			// The flag is stored before InitializeComponent because CreateThemeAwareControls reads
			// it to pick themed or plain button and label types.
			IsThemeSupportable = isThemeSupportable;
			InitializeComponent();

			if (IsThemeSupportable)
			{
				// Owner drawing only happens in theme mode, so comboBoxBase_DrawItem paints items
				// only when this branch runs; otherwise the default drawing is used.
				comboBoxBase.DrawMode = DrawMode.OwnerDrawFixed;
				// Every control registered here must be removed from the reactor in Dispose, which
				// does so under the same flag.
				Register();
			}
		}

		/// <summary>
		/// Constructor for non theme aware UI and we do this to 
		/// maintain backward-compatablity.
		/// </summary>
		public BaseExpandablePanelControl()
			: this(false) { }

		protected override void OnLoad(EventArgs e) 
		{
			base.OnLoad(e);
			// Panel events and images are wired on load rather than in the constructor, so the
			// panel starts collapsed each time the control is loaded.
			InitializeExpandablePanel();
		}

		private void comboBoxBase_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox cmb = sender as ComboBox;
			if (cmb == null)
			{
				return;
			}

			//-1 means the drop down is empty
			if (e.Index < 0)
			{
				// An index of -1 has no item to draw, and Items[e.Index] in DrawComboItemText
				// would throw.
				return;
			}

			//draw the background and the text
			e.DrawBackground();

			//if Enabled == false, then the background color is 
			//different.
			Color backColor = cmb.Enabled ? 
				AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : 
				AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
			//if Enabled == false, then the text color is alos
			//different.
			Color textColor = cmb.Enabled ? 
				AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : 
				AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
			
			using(SolidBrush brushColor = new SolidBrush(backColor))
			{
				//while the drop down is open, the selected item is
				//the one the mouse is over
				if(cmb.DroppedDown && ((e.State & DrawItemState.Selected) == DrawItemState.Selected) )
				{
					//draw the approprirate colors.  DRAWMODE.OwnerDrawFixed
					//does not draw the highlight states.
					brushColor.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
				}
				// OwnerDrawFixed draws no highlight, so the hover colour chosen above is the only
				// visible cue for the item under the mouse.
				e.Graphics.FillRectangle(brushColor, e.Bounds);
			}
			using (SolidBrush brushText = new SolidBrush(textColor))
			{
				DrawComboItemText(cmb, e, brushText);
			}
			//draw a focus rectange when the item has focus
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Redraws the control based upon the current theme.
		/// </summary>
		protected virtual void RefreshTheme()
		{
			// The button is themed only when the control was built with theme support; a plain
			// Button is left as it is.
			AcMapThemedButton btn = btnBase as AcMapThemedButton;
			if(btn != null)
			{
				btn.SetThemeColor();
			}

			// The plus and minus images are reloaded so their colours follow the new theme.
			LoadImages();
		}

		/// <summary>
		/// Enables item to be drawn in the combo box drop down using
		/// the appropriate colors to display in Dark/Light or High Contrast mode.
		/// </summary>
		/// <param name="cmb">The combo box whose item is drawn.</param>
		/// <param name="e">The draw item event arguments.</param>
		/// <param name="brush">The brush used to draw the text.</param>
		protected virtual void DrawComboItemText(ComboBox cmb, DrawItemEventArgs e, Brush brush)
		{
			// Items are drawn with ToString(); subclasses whose items are structs override this to
			// draw a chosen property.
			e.Graphics.DrawString(cmb.Items[e.Index].ToString(),
				e.Font, brush, e.Bounds.X, e.Bounds.Y);
		}

		/// <summary>
		/// Initializes the ExpandablePanel and sets the color theme accordingly.
		/// </summary>
		private void InitializeExpandablePanel()
		{
			//set the required events.
			this.baseExpandablePanel.AfterCollapse += new EventHandler(this.BaseExpandablePanel_AfterCollapse);
			this.baseExpandablePanel.AfterExpand += new EventHandler(this.BaseExpandablePanel_AfterExpand);

			//set base defaults
			this.baseExpandablePanel.Expanded = false;

			LoadImages();
		}

		/// <summary>
		/// Apply the appropriate theme colors to 16x16 images (+ and -).
		/// </summary>
		private void LoadImages()
		{
			// The last argument makes the images themed only when this control supports themes.
			this.baseExpandablePanel.ExpandImage =
				TiffFactory.GetImage(TiffNames.Plus16x16Transparent, true, this.IsThemeSupportable);
			this.baseExpandablePanel.CollapseImage =
				TiffFactory.GetImage(TiffNames.Minus16x16Transparent, true, this.IsThemeSupportable);
		}

		/// <summary>
		/// Contains a dirty bit of code to allow create a specific
		/// UI that is theme aware for the button and label fields.
		/// </summary>
		private void CreateThemeAwareControls()
		{
			if (this.IsThemeSupportable)
			{
				// The field types stay Button and Label, so ButtonText must cast to the concrete
				// type chosen here.
				this.btnBase = new AcMapThemedButton();
				AcMapThemedLabel themedLabel = new AcMapThemedLabel();
				themedLabel.TextFlags = TextFormatFlags.VerticalCenter;
				this.lblBaseTitle = themedLabel;
				return;
			}
			this.btnBase = new Button();
			this.lblBaseTitle = new Label();
		}

		#region IFeatureSelectionControl Members

		/// <summary>
		/// Gets or sets the id for this control (used in tracing).
		/// </summary>
		public string ID
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Sets the <see cref="AbstractFeatureSelectionControl"/> which hosts this
		/// <see cref="IFeatureSelectionControl"/>.
		/// </summary>
		public AbstractFeatureSelectionController FeatureSelectionController
		{
			get
			{
				return selectionController;
			}
			set
			{
				if (value == null)
				{
					// Null is rejected, so once set the controller can be replaced but never
					// cleared.
					throw new InvalidOperationException("The AbstractSelectionController is null.");
				}
				else
				{
					selectionController = value;
				}
			}
		}

		/// <summary>
		/// Returns whether this control is presentable.
		/// </summary>
		public virtual bool IsSelectionControlPresentable
		{
			get { return true; }
		}

		#endregion

		#region User Interface Definition

		/// <summary>
		/// Implements <see cref="button_Click"/> event.  When this button is clicked, the
		/// <see cref="BaseExpandablePanelControl"/> forwards the event to <see cref="Execute"/>.
		/// </summary>
		public virtual void Execute() { }

		#region IThemeChange Implementation

		/// <summary>
		/// Register to the theme reactor in order to get 
		/// notified for a theme change.
		/// </summary>
		public void Register()
		{ 
			AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.AddSubscriber(this);
		}

		/// <summary>
		/// Udregister from the theme reactor.
		/// </summary>
		public void Unregister()
		{
			AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.RemoveSubscriber(this);
		}

		/// <summary>
		/// We have registered for this event previously
		/// and now we are receiving this notification.
		/// </summary>
		public void OnThemeChanged() 
		{
			this.RefreshTheme();
		}
		#endregion

		#region Event Handlers

		private void comboBoxBase_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The value is cached, so SelectedValue reflects only the last index change, not any
			// later edit of the data source.
			selectedValue = comboBoxBase.SelectedValue;
		}
		private void btnBase_Click(object sender, EventArgs e)
		{
			this.Execute();
		}
		private void lblBaseTitle_Click(object sender, EventArgs e)
		{
			// Clicking the title toggles the panel, acting like the plus/minus sign.
			this.baseExpandablePanel.Expanded = !this.baseExpandablePanel.Expanded;
		}

		/// <summary>
		/// Sets the panel to dock with when it is collapsed.
		/// </summary>
		private void BaseExpandablePanel_AfterCollapse(object sender, EventArgs e)
		{
			// Collapsed, the panel fills the control; on expand the dock is replaced by an anchor
			// and explicit width.
			this.baseExpandablePanel.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Ensures that the expanded panel expands to the width of the user control.
		/// </summary>
		private void BaseExpandablePanel_AfterExpand(object sender, EventArgs e)
		{
			this.baseExpandablePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// The width is copied once here; the Right anchor then keeps it in step with later
			// resizing.
			this.baseExpandablePanel.Width = this.Width;
		}
		#endregion

		/// <summary>
		/// Sets the title that appears on the panel.
		/// </summary>
		public string Title
		{
			set
			{
				//use this to prevent client from setting the value of a label with null/empty text.
				if (string.IsNullOrEmpty(value))
				{
					// A null or empty title is ignored and the previous text stays.
					return;
				}
				this.lblBaseTitle.Text = value;
			}
		}

		/// <summary>
		/// Sets the text which appears on the button.
		/// </summary>
		public string ButtonText
		{
			set
			{
				//use this to prevent client from setting the value of a label with null/empty text.
				if (string.IsNullOrEmpty(value))
				{
					return;
				}
				if (this.IsThemeSupportable)
				{
					((AcMapThemedButton)this.btnBase).Text = value;
				}
				else
				{
					((Button)this.btnBase).Text = value;
				}
			}
		}

		/// <summary>
		/// Sets whether the panel content is shown or not.
		/// </summary>
		public bool IsExpandablePanelExpanded
		{
			get
			{
				return baseExpandablePanel.Expanded;
			}
			set
			{
				baseExpandablePanel.Expanded = value;
			}
		}

		/// <summary>
		/// Known for the current value of the ComboBox that was chosen
		/// by the user via the selection control.
		/// </summary>
		public object SelectedValue
		{
			get { return this.selectedValue; }
		}

		/// <summary>
		/// Determines whether theme aware UI is active for this class.
		/// </summary>
		public bool IsThemeSupportable { get; }

		#endregion

		/// <summary>
		/// Allows the caller to set the data source of the combo box.
		/// Only do so if neither the displayMember or valueMember are null
		/// or empty.
		/// </summary>
		/// <param name="displayMember">The text content of the item that is displayed.</param>
		/// <param name="valueMember">The value associated with the text.</param>
		/// <param name="dataSource">The data source for the combo box.  It can be a 
		/// dictionary or a list.</param>
		public void SetComboBoxDataSource(string displayMember, string valueMember, object dataSource)
		{
			// Any null or empty argument leaves the current data source unchanged.
			if (dataSource == null || string.IsNullOrEmpty(displayMember) || string.IsNullOrEmpty(valueMember))
			{
				return;
			}

			//ensures we display the value for the Dictionary KeyValuePair<long,string>
			//the displayMember field we know is always KeyValuePair<long, string>.
			//Also assume that the dictionary key is always long, so specify using
			//the ValueMember (which is the dictionary property)!
			this.comboBoxBase.DisplayMember = "Value";
			// The member names passed in only gate the call; Value and Key are always used, so
			// items must expose those properties, for example KeyValuePair<long, string>.
			this.comboBoxBase.ValueMember = "Key";

			//we must necessary create a new BindingSource, so that all the data in
			//the dictionary is shown.
			this.comboBoxBase.DataSource = new BindingSource(dataSource, null);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//must always unregister
				if (this.IsThemeSupportable)
				{
					// Same condition as Register in the constructor, so only registered instances
					// unregister.
					Unregister();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseExpandablePanelControl));
			this.baseExpandablePanel = new ExpandablePanel.ExpandablePanel();
			this.comboBoxBase = new ComboBox();
			CreateThemeAwareControls();
			this.baseExpandablePanel.PanelContent.SuspendLayout();
			this.baseExpandablePanel.PanelTitle.SuspendLayout();
			this.baseExpandablePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// baseExpandablePanel
			// 
			resources.ApplyResources(this.baseExpandablePanel, "baseExpandablePanel");
			this.baseExpandablePanel.BackColor = System.Drawing.SystemColors.Control;
			this.baseExpandablePanel.MinimumSize = new System.Drawing.Size(0, 0);
			this.baseExpandablePanel.Name = "baseExpandablePanel";
			// 
			// baseExpandablePanel.PanelContent
			// 
			this.baseExpandablePanel.PanelContent.Controls.Add(this.comboBoxBase);
			this.baseExpandablePanel.PanelContent.Controls.Add(this.btnBase);
			resources.ApplyResources(this.baseExpandablePanel.PanelContent, "baseExpandablePanel.PanelContent");
			this.baseExpandablePanel.PanelContent.Name = "PanelContent";
			// 
			// baseExpandablePanel.PanelTitle
			// 
			resources.ApplyResources(this.baseExpandablePanel.PanelTitle, "baseExpandablePanel.PanelTitle");
			this.baseExpandablePanel.PanelTitle.Controls.Add(this.lblBaseTitle);
			this.baseExpandablePanel.PanelTitle.Name = "PanelTitle";
			// 
			// comboBoxBase
			// 
			resources.ApplyResources(this.comboBoxBase, "comboBoxBase");
			this.comboBoxBase.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxBase.FormattingEnabled = true;
			this.comboBoxBase.Name = "comboBoxBase";
			this.comboBoxBase.SelectedIndexChanged += new EventHandler(this.comboBoxBase_SelectedIndexChanged);
			this.comboBoxBase.DrawItem += new DrawItemEventHandler(this.comboBoxBase_DrawItem);
			// 
			// btnBase
			// 
			resources.ApplyResources(this.btnBase, "btnBase");
			this.btnBase.Name = "btnBase";
			this.btnBase.Click += new EventHandler(this.btnBase_Click);
			// 
			// lblBaseTitle
			// 
			resources.ApplyResources(this.lblBaseTitle, "lblBaseTitle");
			this.lblBaseTitle.Cursor = Cursors.Hand;
			this.lblBaseTitle.Name = "lblBaseTitle";
			this.lblBaseTitle.Click += new EventHandler(this.lblBaseTitle_Click);
			// 
			// BaseExpandablePanelControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.baseExpandablePanel);
			this.Name = "BaseExpandablePanelControl";
			this.baseExpandablePanel.PanelContent.ResumeLayout(false);
			this.baseExpandablePanel.PanelTitle.ResumeLayout(false);
			this.baseExpandablePanel.PanelTitle.PerformLayout();
			this.baseExpandablePanel.ResumeLayout(false);
			this.baseExpandablePanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		private IContainer components;
		private ExpandablePanel.ExpandablePanel baseExpandablePanel;
		private Label lblBaseTitle;
		private ComboBox comboBoxBase;
		private Button btnBase;
	}
}
