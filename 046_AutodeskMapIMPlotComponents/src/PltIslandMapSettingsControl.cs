/*
 * A Windows Forms user control that lets the user pick a perimeter feature class for an island map
 * and edit two buffer distances. LoadPlotMap must be called before the control loads. OnLoad then
 * reads the document, connections, linear unit caption, stored buffers and perimeter feature
 * classes from the plot map. The select button hides the parent form while the map collects
 * features related to the chosen class, stores them and raises PropertyChanged for
 * "SelectedFeatures". Editing either buffer raises it for "Buffers", and callers read the results
 * through the Buffers and SelectedFeatures properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Forms;

using Autodesk.Map.IM.Forms.UserControls.ExpandablePanel;
using Autodesk.Map.IM.Plot.Components.Properties;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using ComboBox = System.Windows.Forms.ComboBox;
using Button = System.Windows.Forms.Button;

namespace Autodesk.Map.IM.Plot.Components {
	/// <summary>
	/// Provides easy-to-use settings for island maps
	///	</summary>
	public class PltIslandMapSettingsControl : UserControl, INotifyPropertyChanged {

		/// <summary>
		/// Set only by LoadPlotMap. While it is null, OnLoad skips all initialization and the other
		/// connection fields stay null.
		/// </summary>
		IPlotMap plotMap;
		Document document;
		IPlotConnection plotConnection;
		TBConnection tbConnection;
		/// <summary>
		/// Replaced only when a selection returns at least one feature, so it stays null until
		/// then.
		/// </summary>
		FeatureList selectedFeatures;

		private IContainer components;
		private Label lblHeading;
		private Label label2;
		private ComboBox cmbPerimeters;
		private Button btnSelect;
		private ExpandablePanel pnlAdvancedSettings;
		private Label lblSettings;
		private Label label4;
		private Label label3;
		private Label lblDocUnitSecond;
		private Label lblDocUnitFirst;
		private NumericUpDown udSecondBuffer;
		private NumericUpDown udFirstBuffer;
		private Panel pnlHeader;
		private TableLayoutPanel tableLayoutPanel1;
		private Panel panel1;

		/// <summary>
		/// Event signalling a property change.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raise the "PropertyChanged" event.
		/// </summary>
		/// <param name="eventArgs">The event argument.</param>
		void OnPropertyChanged(PropertyChangedEventArgs eventArgs) {
			if (PropertyChanged != null) {
				PropertyChanged(this, eventArgs);
			}
		}

		/// <summary>
		/// Creates a new instance of <see cref="PltIslandMapSettingsControl"/>.
		/// </summary>
		public PltIslandMapSettingsControl() {
			InitializeComponent();
		}

		/// <summary>
		/// Sets the current plot map for this control.
		/// </summary>
		/// <param name="plotMap">The plot map.</param>
		/// <exception cref="ArgumentNullException">Thrown when <paramref name="plotMap"/> is null.</exception>
		/// <exception cref="ArgumentException">Thrown when the connection of the plotmap has been invalidated.</exception>
		public void LoadPlotMap(IPlotMap plotMap) {
			if (plotMap == null) {
				throw new System.ArgumentNullException("plotMap");
			}

			// A plot map whose connection is no longer valid is rejected, because OnLoad reads its
			// document and settings through that connection.
			if (!plotMap.Connection.Valid) {
				throw new System.ArgumentException("The plot connection has already been invalidated", "plotMap");
			}

			this.plotMap = plotMap;
		}

		/// <summary>
		/// Initializes the control from the plot map when it is loaded.
		/// </summary>
		/// <param name="e">The event argument.</param>
		protected override void OnLoad(EventArgs e) {

			// With no plot map the control keeps its designer defaults: the unit labels, buffer
			// values and perimeter list are not filled.
			if(plotMap == null) {
				base.OnLoad(e);
				return;
			}

			document = plotMap.Connection.Document;
			tbConnection = document.Connection;
			plotConnection = plotMap.Connection;

			pnlAdvancedSettings.ExpandImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ExpanderExpand;
			pnlAdvancedSettings.CollapseImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ExpanderCollapse;
			pnlAdvancedSettings.Expanded = false;


			// The caption falls back to the unit enum's name when the definition has no default
			// caption, and the same caption goes into both unit labels.
			UnitDefinition unitDef = UnitDefinitions.UnitDef(tbConnection.GetUnit(MeasuringUnitType.Linear));
			string docUnit = string.IsNullOrEmpty(unitDef.DefaultCaption) ? unitDef.Unit.ToString() : unitDef.DefaultCaption;
			lblDocUnitFirst.Text = string.Format(Resources.txt_UnitCaption, docUnit);
			lblDocUnitSecond.Text = string.Format(Resources.txt_UnitCaption, docUnit);

			IPlotSettings plotSettings = plotConnection.Settings;
			IPlotIslandMapSettings ims = plotSettings.IslandMapSettings;
			double buffer1 = ims.GetBuffer(1);
			
			// A stored buffer that is NaN, infinite or negative is shown as 0. Other values are
			// cast to decimal, and NumericUpDown throws if the result is outside its Minimum and
			// Maximum. Setting Value can raise ValueChanged, so loading may already fire
			// PropertyChanged for "Buffers".
			if(double.IsNaN(buffer1) || double.IsInfinity(buffer1) || buffer1 < 0) {
				udFirstBuffer.Value = 0;
			} 
			
			else {
				udFirstBuffer.Value = (decimal)buffer1;
			}

			double buffer2 = ims.GetBuffer(2);

			if (double.IsNaN(buffer2) || double.IsInfinity(buffer2) || buffer2 < 0) {
				udSecondBuffer.Value = 0;
			} 
			
			else {
				udSecondBuffer.Value = (decimal)buffer2;
			}

			LoadPerimeterFeatureClasses();
			base.OnLoad(e);
		}

		/// <summary>
		/// Returns the ideal size of the control, given a particular proposed size.
		/// </summary>
		/// <param name="proposedSize">The proposed size of the control.</param>
		/// <returns>The recommended size for the control.</returns>
		public override Size GetPreferredSize(Size proposedSize) {

			// The width comes straight from proposedSize. A collapsed panel counts as 1.5 times
			// its title height, so a header of 60 and a title of 20 give a height of 90.
			int height = pnlHeader.Height;

			height += pnlAdvancedSettings.Expanded ?
				pnlAdvancedSettings.Height :
				(int)(pnlAdvancedSettings.PanelTitle.Height * 1.5);

			return new Size(proposedSize.Width, height);
		}

		void AdvancedSettingsLabelClick(object sender, EventArgs e) {
			pnlAdvancedSettings.Expanded = !pnlAdvancedSettings.Expanded;
		}

		private void LoadPerimeterFeatureClasses() {
			IPlotIslandMapSettings ims = plotConnection.Settings.IslandMapSettings;

			var features = ims.FeatureClasses;

			// Every feature class in every entry's collection is added in enumeration order, with
			// no check for duplicates.
			foreach(var pair in features) {
				foreach(var fc in pair.Value) {
					cmbPerimeters.Items.Add(fc);					
				}
			}

			// The select button is enabled only when the list has at least one class, and the
			// first class is preselected.
			bool anyFeatures = (cmbPerimeters.Items.Count > 0);
			btnSelect.Enabled = anyFeatures;

			if(anyFeatures) {
				cmbPerimeters.SelectedIndex = 0;
			}
		}

		private void SelectPerimeterClick(object sender, EventArgs e) {
			Form window = this.ParentForm;
			if(window == null) {
				return;
			}

			FeatureClass fc = cmbPerimeters.SelectedItem as FeatureClass;
			if(fc == null) {
				return;
			}

			Document fcDoc = null;

			// Takes the first child document that shares the feature class's connection. If none
			// matches, the click ends without any effect.
			foreach(Document doc in document.Documents) {
				if(fc.Connection == doc.Connection) {
					fcDoc = doc;
					break;
				}
			}

			if(fcDoc == null) {
				return;
			}

			FeatureList selected;

			// The parent form is hidden during the map call. The finally block shows it again and
			// brings it to the front even when the call throws.
			try {
				window.Visible = false;
				MapLogic map = fcDoc.Map;
				selected = map.GetGeometricRelatedFeatures(fc);
			}

			finally {
				window.Visible = true;
				window.BringToFront();
			}

			// A null or empty result keeps the previous selection and raises no event.
			if(selected == null || selected.Count == 0) {
				return;
			}

			selectedFeatures = selected;
			OnPropertyChanged(new PropertyChangedEventArgs("SelectedFeatures"));
		}

		/// <summary>
		/// Gets the provided buffer(s).
		/// </summary>
		public double[] Buffers {
			get {
				// Returns both values when the second is non-negative, only the first when just
				// that one is non-negative, and otherwise null. For example, 5 and 10 give {5.0,
				// 10.0}.
				if (udSecondBuffer.Value >= 0) {
					return new double[] { (double)udFirstBuffer.Value, (double)udSecondBuffer.Value };
				}

				else if (udFirstBuffer.Value >= 0) {
					return new double[] { (double)udFirstBuffer.Value };
				}

				else {
					return null;
				}
			}
		}

		/// <summary>
		/// Gets the selected features (if any).
		/// </summary>
		public FeatureList SelectedFeatures {
			get { return selectedFeatures; }
		}

		/// <summary>
		/// Gets the buffer settings control for the plotmap.
		/// </summary>
		public ExpandablePanel BufferSettingsControl {
			// Returns the control's own panel instance, not a copy.
			get { return pnlAdvancedSettings; }
		}

		/// <summary>
		/// Both numeric fields are wired to this handler.
		/// </summary>
		void HandleBufferValueChanged(object sender, EventArgs e) {
			this.OnPropertyChanged(new PropertyChangedEventArgs("Buffers"));
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release managed resources as well.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout: pnlHeader and panel1 sit in the first row, and pnlAdvancedSettings
		/// spans three columns in the second row. Texts and positions are applied from resources.
		/// </summary>
		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PltIslandMapSettingsControl));
			this.pnlAdvancedSettings = new ExpandablePanel();
			this.udSecondBuffer = new NumericUpDown();
			this.udFirstBuffer = new NumericUpDown();
			this.lblDocUnitSecond = new Label();
			this.lblDocUnitFirst = new Label();
			this.label4 = new Label();
			this.label3 = new Label();
			this.lblSettings = new Label();
			this.lblHeading = new Label();
			this.label2 = new Label();
			this.cmbPerimeters = new ComboBox();
			this.btnSelect = new Button();
			this.pnlHeader = new Panel();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.panel1 = new Panel();
			this.pnlAdvancedSettings.PanelContent.SuspendLayout();
			this.pnlAdvancedSettings.PanelTitle.SuspendLayout();
			this.pnlAdvancedSettings.SuspendLayout();
			((ISupportInitialize)(this.udSecondBuffer)).BeginInit();
			((ISupportInitialize)(this.udFirstBuffer)).BeginInit();
			this.pnlHeader.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlAdvancedSettings
			// 
			resources.ApplyResources(this.pnlAdvancedSettings, "pnlAdvancedSettings");
			this.tableLayoutPanel1.SetColumnSpan(this.pnlAdvancedSettings, 3);
			this.pnlAdvancedSettings.MinimumSize = new Size(0, 0);
			this.pnlAdvancedSettings.Name = "pnlAdvancedSettings";
			// 
			// pnlAdvancedSettings.PanelContent
			// 
			resources.ApplyResources(this.pnlAdvancedSettings.PanelContent, "pnlAdvancedSettings.PanelContent");
			this.pnlAdvancedSettings.PanelContent.BorderStyle = BorderStyle.Fixed3D;
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.udSecondBuffer);
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.udFirstBuffer);
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.lblDocUnitSecond);
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.lblDocUnitFirst);
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.label4);
			this.pnlAdvancedSettings.PanelContent.Controls.Add(this.label3);
			this.pnlAdvancedSettings.PanelContent.Name = "PanelContent";
			// 
			// pnlAdvancedSettings.PanelTitle
			// 
			resources.ApplyResources(this.pnlAdvancedSettings.PanelTitle, "pnlAdvancedSettings.PanelTitle");
			this.pnlAdvancedSettings.PanelTitle.Controls.Add(this.lblSettings);
			this.pnlAdvancedSettings.PanelTitle.Name = "PanelTitle";
			// 
			// udSecondBuffer
			// 
			this.udSecondBuffer.DecimalPlaces = 2;
			resources.ApplyResources(this.udSecondBuffer, "udSecondBuffer");
			this.udSecondBuffer.Maximum = new decimal(new int[] { 1569325055, 23283064, 0, 0 });
			this.udSecondBuffer.Name = "udSecondBuffer";
			this.udSecondBuffer.ValueChanged += new EventHandler(this.HandleBufferValueChanged);
			// 
			// udFirstBuffer
			// 
			this.udFirstBuffer.DecimalPlaces = 2;
			resources.ApplyResources(this.udFirstBuffer, "udFirstBuffer");
			this.udFirstBuffer.Maximum = new decimal(new int[] { 1569325055, 23283064, 0, 0 });
			this.udFirstBuffer.Name = "udFirstBuffer";
			this.udFirstBuffer.ValueChanged += new EventHandler(this.HandleBufferValueChanged);
			// 
			// lblDocUnitSecond
			// 
			resources.ApplyResources(this.lblDocUnitSecond, "lblDocUnitSecond");
			this.lblDocUnitSecond.Name = "lblDocUnitSecond";
			// 
			// lblDocUnitFirst
			// 
			resources.ApplyResources(this.lblDocUnitFirst, "lblDocUnitFirst");
			this.lblDocUnitFirst.Name = "lblDocUnitFirst";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lblSettings
			// 
			resources.ApplyResources(this.lblSettings, "lblSettings");
			this.lblSettings.Name = "lblSettings";
			this.lblSettings.Click += new EventHandler(this.AdvancedSettingsLabelClick);
			// 
			// lblHeading
			// 
			resources.ApplyResources(this.lblHeading, "lblHeading");
			this.lblHeading.Name = "lblHeading";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cmbPerimeters
			// 
			this.cmbPerimeters.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbPerimeters.FormattingEnabled = true;
			resources.ApplyResources(this.cmbPerimeters, "cmbPerimeters");
			this.cmbPerimeters.Name = "cmbPerimeters";
			// 
			// btnSelect
			// 
			resources.ApplyResources(this.btnSelect, "btnSelect");
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new EventHandler(this.SelectPerimeterClick);
			// 
			// pnlHeader
			// 
			resources.ApplyResources(this.pnlHeader, "pnlHeader");
			this.pnlHeader.Controls.Add(this.lblHeading);
			this.pnlHeader.Controls.Add(this.label2);
			this.pnlHeader.Controls.Add(this.cmbPerimeters);
			this.pnlHeader.Name = "pnlHeader";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.pnlHeader, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.pnlAdvancedSettings, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.panel1, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.btnSelect);
			this.panel1.Name = "panel1";
			// 
			// PltIslandMapSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "PltIslandMapSettingsControl";
			this.pnlAdvancedSettings.PanelContent.ResumeLayout(false);
			this.pnlAdvancedSettings.PanelContent.PerformLayout();
			this.pnlAdvancedSettings.PanelTitle.ResumeLayout(false);
			this.pnlAdvancedSettings.PanelTitle.PerformLayout();
			this.pnlAdvancedSettings.ResumeLayout(false);
			this.pnlAdvancedSettings.PerformLayout();
			((ISupportInitialize)(this.udSecondBuffer)).EndInit();
			((ISupportInitialize)(this.udFirstBuffer)).EndInit();
			this.pnlHeader.ResumeLayout(false);
			this.pnlHeader.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
