/*
 * Provides a WinForms control for choosing a plotter, one of that plotter's papers, a plot style
 * sheet and an orientation, and hands the choice in and out as an IPlotInfo. A connection must be
 * supplied through the constructor or LoadValues(connection, flag) first; LoadValues then fills
 * the printer and style sheet lists from PltAutoCadConnector. Choosing a plotter reloads the paper
 * list and selects its first paper. Code that changes controls itself sets the shared updatingUi
 * flag, so the change handlers stay silent. Changes made by the user set isDirty, raise their own
 * event and then SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;

namespace Autodesk.Map.IM.Plot.Components
{
    using Exception = System.Exception;
    using ComboBox = System.Windows.Forms.ComboBox;
    using Label = System.Windows.Forms.Label;
    using RadioButton = System.Windows.Forms.RadioButton;
    using Panel = System.Windows.Forms.Panel;

	public class PltSettingsControl : UserControl, IPltUiControllable, IDisposable
	{
		/// <summary>
		/// The flag values overlap: PrinterPaper (3) contains the Paper bit (2), so enabling the
		/// printer box also enables the paper box, while Paper alone enables only the paper box.
		/// All (15) is the union of every bit.
		/// </summary>
		[Flags]
		public enum ModificationOptions
		{
			None                = 0,
			PrinterPaper        = 3,
			Paper               = 2,
			StyleSheet          = 4,
			PaperOrientation    = 8,
			All                 = 15,
		}

		public event EventHandler	PrinterChanged;
		public event EventHandler	PaperChanged;
		public event EventHandler	StyleSheetChanged;
		public event EventHandler	PaperOrientationChanged;
		public event EventHandler	SettingsChanged;

		const string PortraitIco = "Portrait";
		const string LandscapeIco = "Landscape";

		/// <summary>
		/// Guards changes the control makes itself: every change handler returns at once while it
		/// is true, so no events are raised and isDirty is left alone. Callers save the old value
		/// and restore it, instead of setting false, so nested loads keep the outer guard.
		/// </summary>
		bool			            updatingUi;
		/// <summary>
		/// Passed to GetPlotters each time the printer list is loaded.
		/// </summary>
		bool                        refreshPlotterListOnLoad;
		/// <summary>
		/// Set by user-driven changes and by every event raiser; only the PlotInfo setter clears
		/// it.
		/// </summary>
		bool		                isDirty;
		/// <summary>
		/// Keeps the last scale factor other than 1,1 seen by ScaleControl, so logical combo box
		/// sizes can be turned into scaled sizes.
		/// </summary>
		SizeF			            currentScaleFactor = new SizeF( 1.0f, 1.0f );
		/// <summary>
		/// Empty means SetComboBoxSizes leaves the combo boxes at their designer sizes.
		/// </summary>
		Size			            logicalComboBoxSize = Size.Empty;
		IPlotConnection plotConnection;

		private System.Windows.Forms.ComboBox cmbPrinter;
		private System.Windows.Forms.Label lblStyle;
		private System.Windows.Forms.ComboBox cmbStyleSheet;
		private System.Windows.Forms.ErrorProvider printerErrorProvider;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ErrorProvider paperErrorProvider;
		private System.Windows.Forms.ComboBox cmbPaper;
		private System.Windows.Forms.Label lblPaper;
		private System.Windows.Forms.RadioButton rbPortrait;
		private System.Windows.Forms.RadioButton rbLandscape;
		private System.Windows.Forms.Label lblDefaultPrinter;
		private System.Windows.Forms.Label lblOrientation;
		private System.Windows.Forms.Label lblHeading;
		internal PltSeparatorLine pnlBorder;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel plotOrientationPanel;
		private System.Windows.Forms.Panel panel1;

		/// <summary>
		/// Initializes a new instance of the <see cref="PltSettingsControl"/> class.
		/// </summary>
		public PltSettingsControl()
		{
			InitializeComponent();
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref paperErrorProvider);
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref printerErrorProvider);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PltSettingsControl"/> class.
		/// </summary>
		public PltSettingsControl(IPlotConnection plotConnection, bool refreshPlotterList)
			: this()
		{
			// Both checks run before anything is stored, because LoadValues reads the lists from
			// the connection at once.
			if (plotConnection == null)
				throw new ArgumentNullException("plotConnection");
			if (!plotConnection.Valid)
				throw new ConnectionInvalidatedException();

			this.plotConnection = plotConnection;
			refreshPlotterListOnLoad = refreshPlotterList;
			LoadValues();
		}

		/// <summary>
		/// Gets or sets the text displayed as heading of the control.
		/// </summary>
		[Localizable(true)]
		public string HeadingText
		{
			get
			{
				if(lblHeading.Visible)
				{
					return lblHeading.Text;
				}
				else
				{
					return String.Empty;
				}
				
			}
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					lblHeading.Text = String.Empty;
					lblHeading.Visible = false;
					// Row 1 holds the heading, so giving it an absolute height of 0 removes the
					// empty space the hidden label would leave.
					tableLayoutPanel1.RowStyles[1] = new RowStyle(SizeType.Absolute, 0);
				}
				else
				{
					lblHeading.Visible = true;
					lblHeading.Text = value;
					tableLayoutPanel1.RowStyles[1] = new RowStyle(SizeType.AutoSize);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the separator
		/// line at the top should be visible.
		/// </summary>
		public bool SeparatorVisible
		{
			get
			{
				// Row 0 holds the separator; it counts as visible only while that row is not
				// collapsed to an absolute height.
				return pnlBorder.Visible && (SizeType.Absolute != tableLayoutPanel1.RowStyles[0].SizeType);
			}
			set
			{
				pnlBorder.Visible = value;
				if (value)
				{
					tableLayoutPanel1.RowStyles[0] = new RowStyle(SizeType.AutoSize);
				}
				else
				{
					tableLayoutPanel1.RowStyles[0] = new RowStyle(SizeType.Absolute, 0);
				}
			}
		}

		/// <summary>
		/// Gets or sets the combo box size
		/// </summary>
		public Size ComboBoxSizes        
		{
			get { return logicalComboBoxSize; }
			set 
			{ 
				logicalComboBoxSize = value;
                // Applied at once with the current scale factor; a size set before any
                // ScaleControl call uses 1,1.
                SetComboBoxSizes();
			}
		}

		/// <summary>
		/// Gets a boolean indicate whether the selected plotter settings are modified
		/// </summary>
		public bool IsDirty
		{
			get { return isDirty; }
		}

		/// <summary>
		/// Gets or sets the plotter settings.
		/// This property can be null if no plotter settings is selected
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPlotInfo PlotInfo
		{
			get
			{
				// Each call builds a fresh instance from the connection, so a connection must
				// already be set.
				IPlotInfo plotInfo = plotConnection.CreatePlotInfoInstance();

				PltPlotter plotter = cmbPrinter.SelectedItem as PltPlotter;
				PltPaper paper = cmbPaper.SelectedItem as PltPaper;
				bool emptyPrinterSelection = plotter == null;
				bool emptyPaperSelection = paper == null;

				// A paper that is not from the selected plotter, or that the plotter no longer
				// finds by name, yields the fresh, unfilled info rather than a mismatched pair.
				if(!emptyPrinterSelection && !emptyPaperSelection)
				{
					if(!paper.Plotter.Equals(plotter) || plotter.GetPaper(paper.PaperName) == null)
					{
						return plotInfo;
					}
				}

				// One empty selection does not block the others: a plotter with no paper selected
				// gives PlotterName set, PaperName null and NaN width and height.
				plotInfo.PlotterName = emptyPrinterSelection ? null : plotter.PlotterName;
				plotInfo.PaperName = emptyPaperSelection ? null : paper.PaperName;
				plotInfo.PaperWidth = emptyPaperSelection ? double.NaN : paper.PaperWidth;
				plotInfo.PaperHeight = emptyPaperSelection ? double.NaN : paper.PaperHeight;
				plotInfo.IsLandscape = IsLandscape;

				// Reads Text rather than SelectedItem, so a style sheet name that is not in the
				// list, such as one kept from an earlier setting, is returned too; empty text
				// becomes null.
				string styleSheetName = cmbStyleSheet.Text;
				plotInfo.PlotStylesheet = String.IsNullOrEmpty(styleSheetName) ? null : styleSheetName;

				return plotInfo;
			}
			set
			{
				// Assigning resets the dirty state, and all control changes below run under
				// updatingUi, so no events fire.
				isDirty = false;
				bool oldUiState = updatingUi;
				try
				{
					updatingUi = true;

					// Clears the old selection first, so an unknown plotter or paper in the new
					// value leaves the boxes empty rather than showing stale choices.
					if (cmbPrinter.Items.Count > 0)
					{
						cmbPrinter.SelectedIndex = -1;
					}
					cmbPaper.Items.Clear();
					cmbStyleSheet.Text = string.Empty;
					if (cmbStyleSheet.Items.Count > 0)
					{
						cmbStyleSheet.SelectedIndex = -1;
					}
					// A null value leaves the control empty but set to landscape.
					IsLandscape = value == null || value.IsLandscape;

					if(value == null)
					{
						return;
					}

					string plotStyleSheet = value.PlotStylesheet;
					
					if (TryFindStyleSheet(plotStyleSheet, out int styleSheetIndex ))
					{
						cmbStyleSheet.SelectedIndex = styleSheetIndex;

					}
					else if (!string.IsNullOrEmpty(plotStyleSheet))
					{
						//There is no such style. Probably a custom
					    //or old out of ACAD installaton defined last time.
						//Display it. Use it if OK, handle errors and ignore it otherwise. 
						cmbStyleSheet.Text = plotStyleSheet;
					}

					// With no plotter name the paper list stays empty, as it was cleared above.
					if(value == null || string.IsNullOrEmpty(value.PlotterName))
					{
						return;
					}
					// An unknown plotter name leaves the printer unselected and the paper list
					// empty.
					if(TryFindPlotter(value.PlotterName, out int plotterIndex))
					{
						cmbPrinter.SelectedIndex = plotterIndex;

						// The paper list must be loaded here because SelectedPrinterChanged
						// returns early while updatingUi is set.
						LoadPaperComboBox();
						if(plotConnection != null && plotConnection.Valid)//This can be true in UI designer
						{
                            PltPlotter plotter = cmbPrinter.SelectedItem as PltPlotter;
							// The paper is selected only when its name is found in the list just
							// loaded for this plotter.
							if(plotter != null && plotter.PlotterName.Equals(value.PlotterName) && TryFindPaper(value.PaperName, out int paperIndex))
							{
								cmbPaper.SelectedIndex = paperIndex;
							}
						}
					} 
				}
				finally
				{
					updatingUi = oldUiState;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value specifying which controls of the settings control should be enabled.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ModificationOptions UiEnabledControls
		{
			get
			{
				ModificationOptions enabledControls = ModificationOptions.None;

				if(cmbPrinter.Enabled)
				{
					enabledControls |= ModificationOptions.PrinterPaper;
				}
				if(cmbPaper.Enabled)
				{
					enabledControls |= ModificationOptions.Paper;
				}
				if(cmbStyleSheet.Enabled)
				{
					enabledControls |= ModificationOptions.StyleSheet;
				}

				// Orientation counts as enabled only when both radio buttons are.
				if(rbLandscape.Enabled && rbPortrait.Enabled) // orientation could be overtaken from drawing
				{
					enabledControls |= ModificationOptions.PaperOrientation;
				}

				return enabledControls;
			}
			set
			{
				// Needs both bits of PrinterPaper. For example, value Paper (2) gives 2 & 3 = 2,
				// so the printer box is disabled and the paper box enabled; PrinterPaper (3)
				// enables both.
				cmbPrinter.Enabled = (ModificationOptions.PrinterPaper == (value & ModificationOptions.PrinterPaper));
				cmbPaper.Enabled = ((value & ModificationOptions.Paper) != 0);
				cmbStyleSheet.Enabled = ((value & ModificationOptions.StyleSheet) != 0);
				rbLandscape.Enabled = ((value & ModificationOptions.PaperOrientation) != 0);
				rbPortrait.Enabled = rbLandscape.Enabled; // Hide implementation detail from user by making both enabled/disabled as a unit
			}
	}

		/// <summary>
		/// Loads the printer settings to the combobox
		/// </summary>
		public void LoadValues()
		{
			// This overload depends on a connection set earlier by the constructor or by the other
			// overload.
			if(plotConnection == null)
			{
				throw new InvalidOperationException("The printer selection control has not been properly initialized");
			}

			// Loading printers also clears the paper list; papers are loaded only once a plotter
			// is selected.
			LoadPrinterComboBox();
			LoadStyleSheetComboBox();
		}

		/// <summary>
		/// Loads the printer settings to the combo boxes
		/// </summary>
		public void LoadValues(IPlotConnection plotConnection, bool refreshListOnLoad)
		{
			if (plotConnection == null)
			{
				throw new ArgumentNullException("plotConnection");
			}
			if (!plotConnection.Valid)
			{
				throw new ConnectionInvalidatedException();
			}
			this.plotConnection = plotConnection;
			refreshPlotterListOnLoad = refreshListOnLoad;
			LoadValues();
		}

		/// <summary>
		/// Validates that a plotter as well as a paper is chosen.
		/// </summary>
		public override bool ValidateChildren()
		{
			bool succeeded = true;

			// &= does not short-circuit, so both validators run and both error icons update even
			// when the printer check fails.
			succeeded &= PltErrorProviderValidator.RequiredTextFieldValidator(cmbPrinter, printerErrorProvider, Properties.Resources.error_SettingsControlPlotter);
			succeeded &= PltErrorProviderValidator.RequiredTextFieldValidator(cmbPaper, paperErrorProvider, Properties.Resources.error_SettingsControlPaper);

			return succeeded;
		}

		#region Overrides

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// Keeps the separator line as wide as the control.
			pnlBorder.Width  = Width;
		}
		
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

			// Calls with 1,1 are ignored, so a later unscaled pass does not overwrite a factor
			// stored earlier.
			if (1.0f == factor.Height && 1.0f == factor.Width)
				return;

			currentScaleFactor = factor;
		}
		#endregion

		/// <summary>
		/// Linear search with an exact, case-sensitive string.Equals on PlotterName; the first
		/// match wins, and a null or empty name or no match gives -1 and false. TryFindPaper and
		/// TryFindStyleSheet work the same way on their own lists.
		/// </summary>
		bool TryFindPlotter(string plotterName, out int index)
		{
			if(string.IsNullOrEmpty(plotterName))
			{
				index = -1;
				return false;
			}

			for (int i = 0; i < cmbPrinter.Items.Count; i++ )
			{
				PltPlotter plotter = (PltPlotter)cmbPrinter.Items[i];
				if(plotter.PlotterName.Equals(plotterName))
				{
					index = i;
					return true;
				}
			}
			index = -1;
			return false;
		}

		bool TryFindPaper(string paperName, out int index)
		{
			if(string.IsNullOrEmpty(paperName))
			{
				index = -1;
				return false;
			}

			for (int i = 0; i < cmbPaper.Items.Count; i++)
			{
				PltPaper paper = (PltPaper)cmbPaper.Items[i];
				if (paper.PaperName.Equals(paperName))
				{
					index = i;
					return true;
				}
			}
			index = -1;
			return false;
		}

		bool TryFindStyleSheet(string styleSheetName, out int index)
		{
			if(string.IsNullOrEmpty(styleSheetName))
			{
				index = -1;
				return false;
			}
			for (int i = 0; i < cmbStyleSheet.Items.Count; i++) 
			{
				PltStyleSheet styleSheet = (PltStyleSheet) cmbStyleSheet.Items[i];
				if (styleSheet.Name.Equals(styleSheetName))
				{
					index = i;
					return true;
				}
			}
			index = -1;
			return false;
		}

		/// <summary>
		/// Any paper selection change marks the control dirty, but PaperChanged is raised only when
		/// an actual paper is selected. Exceptions from subscribers go to the global handler and
		/// are not rethrown.
		/// </summary>
		void SelectedPaperChanged(object sender, EventArgs e)
		{
			if (updatingUi) {
				return;
			}
			isDirty = true;
			if (!(cmbPaper.SelectedItem is PltPaper)) {
				return;
			}
			try {
				OnPaperChanged(e);
			}
			catch (Exception ex) {
				PltGlobalExceptionHandler exHandler = new PltGlobalExceptionHandler(true, false);
				exHandler.Handle(ex);
			}
		}

		void SelectedPrinterChanged( object sender, EventArgs e )
		{
			if (updatingUi) {
				return;
			}

			// Clearing the printer resets the whole selection through the PlotInfo setter, which
			// clears isDirty, so the flag is set again afterwards.
			if (!(cmbPrinter.SelectedItem is PltPlotter)) {
				//If we set printer in UI plotInfo can discard it, but not if we follow the setting across multiple files.
				PlotInfo = null;
				isDirty = true;
				return;
			}

			isDirty = true;
			LoadPaperComboBox();

			// This runs after LoadPaperComboBox has restored the guard, so selecting paper 0
			// triggers SelectedPaperChanged. Subscribers therefore get PaperChanged and
			// SettingsChanged before PrinterChanged and a second SettingsChanged.
			if(cmbPaper.Items.Count > 0)
			{
				cmbPaper.SelectedIndex = 0;
			}

			OnPrinterChanged(e);
		}

		/// <summary>
		/// One switch between the two radio buttons fires CheckedChanged on both, so
		/// PaperOrientationChanged is raised twice for each user change.
		/// </summary>
		void HandleLandscapeCheckedChanged( object sender, EventArgs e )
		{
			if (updatingUi) {
				return;
			}

			OnPaperOrientationChanged(e);
		}

		void HandlePortraitCheckedChanged( object sender, EventArgs e )
		{
			if (updatingUi) {
				return;
			}

			OnPaperOrientationChanged(e);
		}

		/// <summary>
		/// Bound to TextChanged, so each edit of the style sheet text raises StyleSheetChanged, not
		/// only a pick from the list.
		/// </summary>
		void PlotStyleSheetChanged( object sender, EventArgs e )
		{
			if (updatingUi) {
				return;
			}

			OnStyleSheetChanged(e);
		}

		void LoadPrinterComboBox()
		{
			bool oldUiState = updatingUi;
			try
			{
				updatingUi = true;
				cmbPrinter.Items.Clear();
				cmbPaper.Items.Clear();

				var connector = PltAutoCadConnector.GetCurrent(plotConnection);
                var plotters = connector.GetPlotters( refreshPlotterListOnLoad );

				foreach(PltPlotter plotter in plotters)
				{
					cmbPrinter.Items.Add(plotter);
				}
			}
			catch(Exception ex)
			{
				// On failure the list is left empty; the exception is rethrown only when the
				// global handler reports it as not handled.
				cmbPrinter.Items.Clear();
				var exHandler = new PltGlobalExceptionHandler(true, false);
				if(!exHandler.Handle(ex))
				{
					throw;
				}
			}
			finally
			{
				updatingUi = oldUiState;
			}

			if(cmbPrinter.Items.Count > 0)
			{
				cmbPrinter.SelectedIndex = -1;
			}
		}

		void LoadPaperComboBox()
		{
			bool oldUiState = updatingUi;
			try
			{
				updatingUi = true;
				cmbPaper.Items.Clear();
				PltPlotter selectedPlotter = cmbPrinter.SelectedItem as PltPlotter;

				if (selectedPlotter == null)
				{
					return;
				}

				List<PltPaper> list = new List<PltPaper>();

				try
				{
					// Papers are sorted with PltPaperLocalNameComparer before they are added, so
					// their order can differ from the plotter's own order.
					list.AddRange(selectedPlotter.Papers);
					
					list.Sort(PltPaperLocalNameComparer.Instance);

					foreach (PltPaper p in list)
					{
						cmbPaper.Items.Add(p);
					}
				}
				catch(Exception ex)
				{
					cmbPaper.Items.Clear();
					var exHandler = new PltGlobalExceptionHandler(true, false);
					if(!exHandler.Handle(ex))
					{
						throw;
					}
				}
			}
			finally
			{
				updatingUi = oldUiState;
			}
		}

		void LoadStyleSheetComboBox()
		{
			bool oldUiState = updatingUi;
			try
			{
				updatingUi = true;
				cmbStyleSheet.Items.Clear();
				var connector = PltAutoCadConnector.GetCurrent(plotConnection);
				// Passes false here, while the printer list uses refreshPlotterListOnLoad.
				var styleSheets = connector.GetStyleSheets(false);

				foreach (PltStyleSheet ssh in styleSheets)
				{
					cmbStyleSheet.Items.Add(ssh);
				}
			}
			catch (Exception ex)
			{
				cmbStyleSheet.Items.Clear();
				var exHandler = new PltGlobalExceptionHandler(true, false);
				if (!exHandler.Handle(ex))
				{
					throw;
				}
			}
			finally
			{
				updatingUi = oldUiState;
			}
		}

		void HandleControlLoad( object sender, EventArgs e )
		{
			// The orientation icons are set when the control loads, not in the constructor.
			rbLandscape.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage(LandscapeIco);
			rbLandscape.ImageAlign = ContentAlignment.MiddleCenter;
			rbPortrait.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage(PortraitIco);
			rbPortrait.ImageAlign = ContentAlignment.MiddleCenter;
		}

		bool IsLandscape
		{
			get
			{
				return rbLandscape.Checked;
			}
			set
			{
				// Checking landscape unchecks portrait through the shared panel, but unchecking
				// landscape alone would leave neither checked, so portrait is checked explicitly.
				rbLandscape.Checked = value;
				if (!value)
				{
					rbPortrait.Checked = true;
				}
			}
		}

		/// <summary>
		/// Set the size of the combo sizes
		/// </summary>
		void SetComboBoxSizes()
		{
			// Does nothing until ComboBoxSizes has been given a non-empty size.
			if (logicalComboBoxSize.IsEmpty)
				return;

            cmbPrinter.SetControlSizeScaled(logicalComboBoxSize, currentScaleFactor);
            cmbPaper.SetControlSizeScaled(logicalComboBoxSize, currentScaleFactor);
            cmbStyleSheet.SetControlSizeScaled(logicalComboBoxSize, currentScaleFactor);
		}

		/// <summary>
		/// Triggers event PrinterChanged
		/// </summary>
		private void OnPrinterChanged(EventArgs eventArgs)
		{
			// Each raiser sets isDirty, raises its own event, then calls OnSettingsChanged, so
			// SettingsChanged subscribers see every kind of change.
			isDirty = true;

			if(PrinterChanged != null)
			{
				PrinterChanged(this, eventArgs);
			}

			OnSettingsChanged(eventArgs);
		}

		private void OnPaperChanged(EventArgs eventArgs)
		{
			isDirty = true;

			if(PaperChanged != null)
			{
				PaperChanged(this, eventArgs);
			}

			OnSettingsChanged(eventArgs);
		}

		private void OnPaperOrientationChanged(EventArgs eventArgs)
		{
			isDirty = true;

			if(PaperOrientationChanged != null)
			{
				PaperOrientationChanged(this, eventArgs);
			}

			OnSettingsChanged(eventArgs);
		}

		private void OnStyleSheetChanged(EventArgs eventArgs)
		{
			isDirty = true;

			if(StyleSheetChanged != null)
			{
				StyleSheetChanged(this, eventArgs);
			}

			OnSettingsChanged(eventArgs);
		}

		private void OnSettingsChanged(EventArgs eventArgs)
		{
			isDirty = true;

			if (SettingsChanged != null)
			{
				SettingsChanged(this, eventArgs);
			}
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PltSettingsControl));
			cmbPrinter = new ComboBox();
			lblStyle = new Label();
			cmbStyleSheet = new ComboBox();
			printerErrorProvider = new ErrorProvider(components);
			paperErrorProvider = new ErrorProvider(components);
			lblPaper = new Label();
			cmbPaper = new ComboBox();
			rbLandscape = new RadioButton();
			rbPortrait = new RadioButton();
			lblDefaultPrinter = new Label();
			lblOrientation = new Label();
			lblHeading = new Label();
			tableLayoutPanel1 = new TableLayoutPanel();
			pnlBorder = new PltSeparatorLine();
			plotOrientationPanel = new Panel();
			panel1 = new Panel();
			((ISupportInitialize)printerErrorProvider).BeginInit();
			((ISupportInitialize)paperErrorProvider).BeginInit();
			tableLayoutPanel1.SuspendLayout();
			plotOrientationPanel.SuspendLayout();
			panel1.SuspendLayout();
			SuspendLayout();
			// 
			// cmbPrinter
			// 
			cmbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbPrinter.FormattingEnabled = true;
			resources.ApplyResources(cmbPrinter, "cmbPrinter");
			cmbPrinter.Name = "cmbPrinter";
			cmbPrinter.SelectedIndexChanged += new EventHandler(SelectedPrinterChanged);
			// 
			// lblStyle
			// 
			resources.ApplyResources(lblStyle, "lblStyle");
			lblStyle.Name = "lblStyle";
			// 
			// cmbStyleSheet
			// 
			cmbStyleSheet.FormattingEnabled = true;
			resources.ApplyResources(cmbStyleSheet, "cmbStyleSheet");
			cmbStyleSheet.Name = "cmbStyleSheet";
			cmbStyleSheet.TextChanged += new EventHandler(PlotStyleSheetChanged);
			// 
			// printerErrorProvider
			// 
			printerErrorProvider.ContainerControl = this;
			// 
			// paperErrorProvider
			// 
			paperErrorProvider.ContainerControl = this;
			// 
			// lblPaper
			// 
			resources.ApplyResources(lblPaper, "lblPaper");
			lblPaper.Name = "lblPaper";
			// 
			// cmbPaper
			// 
			cmbPaper.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbPaper.FormattingEnabled = true;
			resources.ApplyResources(cmbPaper, "cmbPaper");
			cmbPaper.Name = "cmbPaper";
			cmbPaper.SelectedIndexChanged += new EventHandler(SelectedPaperChanged);
			// 
			// rbLandscape
			// 
			resources.ApplyResources(rbLandscape, "rbLandscape");
			rbLandscape.Checked = true;
			rbLandscape.Name = "rbLandscape";
			rbLandscape.TabStop = true;
			rbLandscape.UseVisualStyleBackColor = true;
			rbLandscape.CheckedChanged += new EventHandler(HandleLandscapeCheckedChanged);
			// 
			// rbPortrait
			// 
			resources.ApplyResources(rbPortrait, "rbPortrait");
			rbPortrait.Name = "rbPortrait";
			rbPortrait.UseVisualStyleBackColor = true;
			rbPortrait.CheckedChanged += new EventHandler(HandlePortraitCheckedChanged);
			// 
			// lblDefaultPrinter
			// 
			resources.ApplyResources(lblDefaultPrinter, "lblDefaultPrinter");
			lblDefaultPrinter.Name = "lblDefaultPrinter";
			// 
			// lblOrientation
			// 
			resources.ApplyResources(lblOrientation, "lblOrientation");
			lblOrientation.Name = "lblOrientation";
			// 
			// lblHeading
			// 
			resources.ApplyResources(lblHeading, "lblHeading");
			tableLayoutPanel1.SetColumnSpan(lblHeading, 3);
			lblHeading.Name = "lblHeading";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(pnlBorder, 0, 0);
			tableLayoutPanel1.Controls.Add(lblHeading, 0, 1);
			tableLayoutPanel1.Controls.Add(plotOrientationPanel, 2, 2);
			tableLayoutPanel1.Controls.Add(panel1, 0, 2);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// pnlBorder
			// 
			resources.ApplyResources(pnlBorder, "pnlBorder");
			tableLayoutPanel1.SetColumnSpan(pnlBorder, 3);
			pnlBorder.HeadingLineVisible = true;
			pnlBorder.LineColor = SystemColors.ControlDark;
			pnlBorder.Name = "pnlBorder";
			pnlBorder.TabStop = false;
			// 
			// plotOrientationPanel
			// 
			resources.ApplyResources(plotOrientationPanel, "plotOrientationPanel");
			plotOrientationPanel.Controls.Add(rbLandscape);
			plotOrientationPanel.Controls.Add(rbPortrait);
			plotOrientationPanel.Controls.Add(lblOrientation);
			plotOrientationPanel.Name = "plotOrientationPanel";
			// 
			// panel1
			// 
			resources.ApplyResources(panel1, "panel1");
			panel1.Controls.Add(cmbStyleSheet);
			panel1.Controls.Add(cmbPaper);
			panel1.Controls.Add(cmbPrinter);
			panel1.Controls.Add(lblStyle);
			panel1.Controls.Add(lblPaper);
			panel1.Controls.Add(lblDefaultPrinter);
			panel1.Name = "panel1";
			// 
			// PltSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleDimensions = new SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			Controls.Add(tableLayoutPanel1);
			MinimumSize = new Size(330, 150);
			Name = "PltSettingsControl";
			Load += new EventHandler(HandleControlLoad);
			((ISupportInitialize)printerErrorProvider).EndInit();
			((ISupportInitialize)paperErrorProvider).EndInit();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			plotOrientationPanel.ResumeLayout(false);
			plotOrientationPanel.PerformLayout();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#region IPlotUIControllable Members

		/// <summary>
		/// These explicit interface members pass straight through to the matching Control members.
		/// </summary>
		event EventHandler IPltUiControllable.Load
		{
			add { Load += value; }
			remove { Load -= value; }
		}

		event EventHandler IPltUiControllable.Resize
		{
			add { Resize += value; }
			remove { Resize -= value; }
		}

		bool IPltUiControllable.IsDisposed
		{
			get { return IsDisposed; }
		}

		bool IPltUiControllable.IsHandleCreated
		{
			get { return IsHandleCreated; }
		}

		bool IPltUiControllable.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		#endregion
	}

}
