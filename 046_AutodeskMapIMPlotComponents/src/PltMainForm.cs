/*
 * Hosts the plot dialog: a single-column table of plot sub-controls stacked in fixed rows above a
 * footer, plus a full-form cover panel that can be raised over everything. Callers pick which rows
 * show through a zone mask, and the form then shrinks or grows its client height to fit the
 * visible rows. While layouting is suppressed, a new mask is only stored, and it is applied when
 * suppression is turned off. The form also exposes its load and resize events, its state and its
 * visibility through IPltUiControllable.
 */
namespace Autodesk.Map.IM.Plot.Components
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Autodesk.Map.IM.Forms;
	using Autodesk.Map.IM.Plot.Data;

	using WindowsForms = global::System.Windows.Forms;
	using Panel = global::System.Windows.Forms.Panel;
	using OemControlResources = Autodesk.Map.IM.Plot.Components.Properties.Resources;

	/// <summary>
	/// Plot main form
	/// </summary>
	public class PltMainForm : Form, IPltUiControllable
	{					   
		internal PltMainForm()
		{
			this.InitializeComponent();

			// set error icon provider
			ControlHiPPIHelper.LoadErrorIconDPIAware(ref this.formErrorProvider);

			// The cover panel is added after InitializeComponent, so it joins the form after the
			// main table; it stays hidden until Covered is set.
			this.coverPanel.Dock = DockStyle.Fill;
			this.coverPanel.Visible = false;
			this.Controls.Add(this.coverPanel);
		}

		private bool shownCalled;
		private bool updatingUi;
		private bool suppressLayouting;
		/// <summary>
		/// Holds the last zone mask that was requested; it stays Unknown until a mask is first set.
		/// </summary>
		private DialogZones zonesVisibility;
		private IPlotConnection plotConnection;
		
		#region children

		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.TableLayoutPanel mainTableLayout;
		internal PltSelectTemplateControl selectTemplateControl;
		internal PltDisplayModelInfo plotDisplayModelControl;
		internal PltSettingsControl plotSettingsControl;
		internal PltCaptureMapSettingsControl captureControl;
		internal System.Windows.Forms.FlowLayoutPanel pnlFooter;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnHelp;
		internal System.Windows.Forms.ErrorProvider formErrorProvider;
		internal PltCreateAdvancedSettingsExControl advancedSettings;
		internal PltSavePlotControl savePlotControl;
		internal PltAdditionalPlotInfoContainerControl addPlotInfoControl;

		#endregion children

		/// <summary>
		/// Initializes a new instance of the PltMainForm class.
		/// </summary>
		/// <param name="plotConnection">Connection to plot data source.</param>
		internal PltMainForm(IPlotConnection plotConnection) :
			this()
		{
			this.plotConnection = plotConnection;
			// The form starts with no result, so closing it without a choice does not report a
			// value left over from elsewhere.
			this.DialogResult = DialogResult.None;
		}

		private WindowsForms.Panel coverPanel = new Panel();
		
		/// <summary>
		/// Gets the connection.
		/// </summary>
		/// <value>The connection.</value>
		public IPlotConnection Connection
		{
			get
			{
				return this.plotConnection;
			}
		}

		protected override void OnShown(System.EventArgs e)
		{
			this.shownCalled = true;
			base.OnShown(e);
		}

		protected override void OnLoad(System.EventArgs e)
		{
			// The connection is handed to the save control before base.OnLoad raises Load, so Load
			// handlers already see it set.
			this.savePlotControl.Connection = this.Connection;

			this.coverPanel.BringToFront();
			
			base.OnLoad(e);
		}

		internal bool Covered
		{
			get
			{
				return this.coverPanel.Visible;
			}
			set
			{
				// The panel is brought to the front before it is shown so that it lies on top of
				// the table rather than behind it.
				if (value)
				{
					this.coverPanel.BringToFront();
				}

				this.coverPanel.Visible = value;
			}
		}

		internal bool ShownCalled
		{
			get
			{
				return this.shownCalled;
			}
		}
		internal bool UpdatingUi
		{
			get
			{
				return this.updatingUi;
			}
		}
		internal bool SuppressLayouting
		{
			get
			{
				return this.suppressLayouting;
			}
			set
			{
				this.suppressLayouting = value;
				// Re-applies the stored mask only if one was ever requested, because
				// SetZonesVisibility rejects Unknown.
				if (!value && this.zonesVisibility != DialogZones.Unknown)
				{
					this.SetZonesVisibility(this.ZonesVisibility);
				}
			}
		}
		internal DialogZones ZonesVisibility
		{
			get
			{
				return this.zonesVisibility;
			}
			set
			{
				this.SetZonesVisibility(value);
			}
		}
		private void SetZonesVisibility(DialogZones value)
		{
			if (value == DialogZones.Unknown)
			{
				throw new System.ArgumentException(OemControlResources.STR_UNEXPECTED_VALUE_UNKNOWN, "value");
			}

			// While layouting is suppressed, the mask is recorded without touching any controls;
			// the SuppressLayouting setter applies it later.
			if (this.SuppressLayouting)
			{
				this.zonesVisibility = value;
				return;
			}

			System.Drawing.Size desiredSize;
			try
			{
				this.updatingUi = true;
				this.mainTableLayout.SuspendLayout();
			
				// Each single zone maps to a table row. A zone's column-0 control is shown only
				// when that zone's bit is present in the mask, because Unknown serves as the empty
				// result. For example, a mask that combines two zones leaves exactly those two
				// rows visible.
				foreach (DialogZones zone in DialogZonesHelper.GetSingleZones())
				{
					int zoneIndex = DialogZonesHelper.GetDialogZoneIndex(zone);
					WindowsForms.Control control = this.mainTableLayout.GetControlFromPosition(0, zoneIndex);
					if ((value & zone) == DialogZones.Unknown)
					{
						control.Visible = false;
					}
					else
					{
						control.Visible = true;
					}
				}
			}
			finally
			{
				// Layout resumes in finally, so the table is not left suspended if an exception is
				// thrown.
				this.mainTableLayout.ResumeLayout(/* performLayout= */ true);
			}

			desiredSize = this.mainTableLayout.GetPreferredSize(new Size());

			// Keeps the current width and sets the height to the table's preferred height for the
			// rows now visible, so hidden rows leave no gap.
			System.Drawing.Size minSize = new Size(this.ClientSize.Width, desiredSize.Height);
			this.ClientSize = minSize;
			this.updatingUi = false;
			this.zonesVisibility = value;
		}
		#region children related

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltMainForm));
			this.mainTableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.plotDisplayModelControl = new Autodesk.Map.IM.Plot.Components.PltDisplayModelInfo();
			this.selectTemplateControl = new Autodesk.Map.IM.Plot.Components.PltSelectTemplateControl();
			this.captureControl = new Autodesk.Map.IM.Plot.Components.PltCaptureMapSettingsControl();
			this.plotSettingsControl = new Autodesk.Map.IM.Plot.Components.PltSettingsControl();
			this.advancedSettings = new Autodesk.Map.IM.Plot.Components.PltCreateAdvancedSettingsExControl();
			this.savePlotControl = new Autodesk.Map.IM.Plot.Components.PltSavePlotControl();
			this.addPlotInfoControl = new Autodesk.Map.IM.Plot.Components.PltAdditionalPlotInfoContainerControl();
			this.pnlFooter = new System.Windows.Forms.FlowLayoutPanel();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.formErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mainTableLayout.SuspendLayout();
			this.pnlFooter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.formErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// mainTableLayout
			// 
			resources.ApplyResources(this.mainTableLayout, "mainTableLayout");
			this.mainTableLayout.Controls.Add(this.plotDisplayModelControl, 0, 2);
			this.mainTableLayout.Controls.Add(this.selectTemplateControl, 0, 0);
			this.mainTableLayout.Controls.Add(this.captureControl, 0, 3);
			this.mainTableLayout.Controls.Add(this.plotSettingsControl, 0, 1);
			this.mainTableLayout.Controls.Add(this.advancedSettings, 0, 5);
			this.mainTableLayout.Controls.Add(this.savePlotControl, 0, 4);
			this.mainTableLayout.Controls.Add(this.addPlotInfoControl, 0, 6);
			this.mainTableLayout.Controls.Add(this.pnlFooter, 0, 7);
			this.mainTableLayout.Name = "mainTableLayout";
			// 
			// plotDisplayModelControl
			// 
			this.plotDisplayModelControl.AllowDisplayModelUnset = true;
			this.plotDisplayModelControl.ButtonSizes = new System.Drawing.Size(0, 0);
			this.plotDisplayModelControl.ComboboxSizes = new System.Drawing.Size(250, 21);
			resources.ApplyResources(this.plotDisplayModelControl, "plotDisplayModelControl");
			this.plotDisplayModelControl.GenerateNewButtonVisible = false;
			this.plotDisplayModelControl.MinimumSize = new System.Drawing.Size(0, 95);
			this.plotDisplayModelControl.Name = "plotDisplayModelControl";
			this.plotDisplayModelControl.ReadOnly = false;
			// 
			// selectTemplateControl
			// 
			this.selectTemplateControl.ComboBoxSize = new System.Drawing.Size(250, 21);
			resources.ApplyResources(this.selectTemplateControl, "selectTemplateControl");
			this.selectTemplateControl.MinimumSize = new System.Drawing.Size(330, 50);
			this.selectTemplateControl.Name = "selectTemplateControl";
			// 
			// captureControl
			// 
			resources.ApplyResources(this.captureControl, "captureControl");
			this.captureControl.ButtonSizes = new System.Drawing.Size(80, 23);
			this.captureControl.ComboBoxSizes = new System.Drawing.Size(250, 21);
			this.captureControl.MinimumSize = new System.Drawing.Size(330, 280);
			this.captureControl.Name = "captureControl";
			// 
			// plotSettingsControl
			// 
			resources.ApplyResources(this.plotSettingsControl, "plotSettingsControl");
			this.plotSettingsControl.ComboBoxSizes = new System.Drawing.Size(250, 21);
			this.plotSettingsControl.MinimumSize = new System.Drawing.Size(330, 170);
			this.plotSettingsControl.Name = "plotSettingsControl";
			this.plotSettingsControl.SeparatorVisible = false;
			// 
			// advancedSettings
			// 
			resources.ApplyResources(this.advancedSettings, "advancedSettings");
			this.advancedSettings.ButtonSizes = new System.Drawing.Size(80, 23);
			this.advancedSettings.Expanded = true;
			this.advancedSettings.MapOriginX = "";
			this.advancedSettings.MapOriginY = "";
			this.advancedSettings.MapScale = "";
			this.advancedSettings.Name = "advancedSettings";
			// 
			// savePlotControl
			// 
			resources.ApplyResources(this.savePlotControl, "savePlotControl");
			this.savePlotControl.Connection = null;
			this.savePlotControl.CreateIslandPanelVisible = true;
			this.savePlotControl.Name = "savePlotControl";
			this.savePlotControl.PlotNowCheckBoxVisible = false;
			// 
			// savePlotControl.SavePlotDefinitionControl
			// 
			this.savePlotControl.SavePlotDefinitionControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.Anchor")));
			this.savePlotControl.SavePlotDefinitionControl.AutoSize = ((bool)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.AutoSize")));
			this.savePlotControl.SavePlotDefinitionControl.AutoSizeMode = ((System.Windows.Forms.AutoSizeMode)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.AutoSizeMode")));
			this.savePlotControl.SavePlotDefinitionControl.ButtonSizes = new System.Drawing.Size(90, 23);
			this.savePlotControl.SavePlotDefinitionControl.Location = ((System.Drawing.Point)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.Location")));
			this.savePlotControl.SavePlotDefinitionControl.Margin = ((System.Windows.Forms.Padding)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.Margin")));
			this.savePlotControl.SavePlotDefinitionControl.Name = "savePlotDefControl";
			this.savePlotControl.SavePlotDefinitionControl.Size = ((System.Drawing.Size)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.Size")));
			this.savePlotControl.SavePlotDefinitionControl.TabIndex = ((int)(resources.GetObject("savePlotControl.SavePlotDefinitionControl.TabIndex")));
			this.savePlotControl.SavePlotDefinitionControl.TextBoxSizes = new System.Drawing.Size(240, 21);
			// 
			// addPlotInfoControl
			// 
			resources.ApplyResources(this.addPlotInfoControl, "addPlotInfoControl");
			this.addPlotInfoControl.InputControlsWidth = new System.Drawing.Size(225, 20);
			this.addPlotInfoControl.MaximumSize = new System.Drawing.Size(0, 250);
			this.addPlotInfoControl.Name = "addPlotInfoControl";
			// 
			// pnlFooter
			// 
			resources.ApplyResources(this.pnlFooter, "pnlFooter");
			this.pnlFooter.Controls.Add(this.btnHelp);
			this.pnlFooter.Controls.Add(this.btnCancel);
			this.pnlFooter.MinimumSize = new System.Drawing.Size(100, 35);
			this.pnlFooter.Name = "pnlFooter";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.MinimumSize = new System.Drawing.Size(80, 23);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.MinimumSize = new System.Drawing.Size(80, 23);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// formErrorProvider
			// 
			this.formErrorProvider.ContainerControl = this;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;		
			this.Controls.Add(this.mainTableLayout);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PltMainForm";
			this.mainTableLayout.ResumeLayout(false);
			this.mainTableLayout.PerformLayout();
			this.pnlFooter.ResumeLayout(false);
			this.pnlFooter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.formErrorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion children related 

		#region IPltUiControllable	members

		/// <summary>
		/// These explicit interface members forward directly to the base Form's events and
		/// properties.
		/// </summary>
		event System.EventHandler IPltUiControllable.Load
		{
			add
			{
				base.Load += value;
			}
			remove
			{
				base.Load -= value;
			}
		}

		event System.EventHandler IPltUiControllable.Resize
		{
			add
			{
				base.Resize += value;
			}
			remove
			{
				base.Resize -= value;
			}
		}

		bool IPltUiControllable.IsDisposed
		{
			get
			{
				return base.IsDisposed;
			}
		}

		bool IPltUiControllable.IsHandleCreated
		{
			get
			{
				return base.IsHandleCreated;
			}
		}

		bool IPltUiControllable.Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		#endregion IPltUiControllable	members 

	}
}
