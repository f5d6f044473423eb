/*
 * Options page that loads map settings into its controls when shown and writes edits back when
 * unloaded. Load reads a MapSettings snapshot from the application settings into _mapSettingsRead
 * and fills the zoom, checkbox, vicinity and perimeter controls from it. Unload, unless cancelled,
 * copies that snapshot, overwrites the copy with control values and hands it to WriteDifferences
 * with the snapshot as baseline. It then updates ForceHighlight through the ISettings service and
 * raises the static MapSettingsChanged event. The stored zoom ratio and the shown magnification
 * factor convert into each other as 100 divided by the other, with zero kept as zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Display.Settings;
using Properties = Autodesk.Map.IM.Map.Properties;
using CheckBox = System.Windows.Forms.CheckBox;
using ISettings = Autodesk.Map.IM.Display.Settings.ISettings;
namespace Autodesk.Map.IM.Map
{
  public class MapOptionsForm : ApplicationOptionPage
  {
    #region Fields

    /// <summary>
    /// Snapshot taken in Load; Unload copies it and compares against it, so Load must have run
    /// before Unload.
    /// </summary>
    private MapSettings _mapSettingsRead;
    private ErrorProvider errorProvider;
    private ZoomFactorControl zoomFactorControl1;
    private CheckBox checkBoxForceHighlight;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelVicinity;
    private System.Windows.Forms.CheckBox chkLabelParentInfo;
    private System.Windows.Forms.NumericUpDown nudVicinity;
    private System.Windows.Forms.CheckBox chkVicinity;
    private System.Windows.Forms.CheckBox chkMaskInEditModus;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox textBoxPerimeterColorIndex;
    private System.Windows.Forms.Label labelPerimeterColorIndex;
    private System.Windows.Forms.Label labelPerimeterPatternName;
    private System.Windows.Forms.TextBox textBoxPerimeterPatternSpace;
    private System.Windows.Forms.Label labelPerimeterPatternSpace;
    private System.Windows.Forms.TextBox textBoxPerimeterPatternName;
    private System.Windows.Forms.GroupBox groupBoxMain;
    private System.Windows.Forms.Label labelDescription2;
    private System.Windows.Forms.Label labelDescription1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    #endregion Fields

    #region Events (1)

    /// <summary>
    /// Static, so subscribers are notified by whichever page instance unloads; the argument wraps
    /// the settings just written.
    /// </summary>
    internal static event MapSettings.ChangedEventHandler MapSettingsChanged;

    #endregion Events

    #region Constructors (1)

    public MapOptionsForm()
    {
      InitializeComponent();
      Autodesk.Map.IM.Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
    }

    #endregion Constructors

    #region Methods

    // Private Methods

    private void MapOptionsForm_Load(object sender, EventArgs e)
    {
      var doc = Application.Documents.Active;
      if (doc != null)
      {
        // The length unit symbol is put into the zoom and vicinity labels only when a document is
        // active; otherwise those labels keep their designer text.
        var unitType = doc.Connection.GetUnit(MeasuringUnitType.Length);
        var unitDef = UnitDefinitions.UnitDef(unitType);
        zoomFactorControl1.LengthUnitText = string.Format(Properties.Resources.sLengthLabelText, unitDef.DefaultSymbol);
        chkVicinity.Text = string.Format(Properties.Resources.sVicinity, unitDef.DefaultSymbol);
      }
      zoomFactorControl1.ConfigurationPointText = Properties.Resources.msgMapViewSizeDefinedWidthHeight;
      zoomFactorControl1.ConfigurationText = Properties.Resources.msgMapViewSizeComputedByMagnificationFactor;
      zoomFactorControl1.Title = Properties.Resources.titleZoom;
      Text = Properties.Resources.MapOptions_Text;
      groupBoxMain.Text = Text;

      HelpContext = Properties.Resources.Help_MapOptionsForm;

      var settings = Application.Settings;
      this._mapSettingsRead = new MapSettings(settings);

      zoomFactorControl1.ZoomPointHeight = (decimal)this._mapSettingsRead.ZoomPointHeight;
      zoomFactorControl1.ZoomPointWidth = (decimal)this._mapSettingsRead.ZoomPointWidth;

      // Force-highlight is read from the display ISettings service rather than from MapSettings,
      // and a missing service aborts loading with an exception.
      ISettings mapSettings = Application.Services.GetService<ISettings>();

      if (mapSettings == null)
      {
        throw new System.InvalidOperationException("ISettings service must be registered.");
      }
      checkBoxForceHighlight.Checked = mapSettings.ForceHighlight;

      double ratio = this._mapSettingsRead.ZoomRatioForHighlight;
      // Stored ratio 50 shows as factor 100 / 50 = 2; a stored 0 stays 0 instead of dividing by
      // zero.
      if (0.0 == ratio)
      {
        zoomFactorControl1.MagnificationFactor = 0.0;
      }
      else
      {
        zoomFactorControl1.MagnificationFactor = 100 / ratio;
      }

      chkLabelParentInfo.Checked = this._mapSettingsRead.ShowInfoForLabelsParent;
      chkMaskInEditModus.Checked = this._mapSettingsRead.OpenMaskInEditModus;
      chkVicinity.Checked = this._mapSettingsRead.SearchNeighbourPointsWhileDigitizing;
      nudVicinity.Value = Convert.ToDecimal(this._mapSettingsRead.NeighbourPointsVicinity);
      // Setting Checked raises CheckedChanged only when the value changes, so the handler is
      // called directly to bring nudVicinity's Enabled state in line with the loaded checkbox.
      chk_CheckedChanged(chkVicinity, null);
      textBoxPerimeterColorIndex.Text = _mapSettingsRead.ERPerimeterColorIndex.ToString();
      textBoxPerimeterPatternName.Text = _mapSettingsRead.ERPerimeterPatternName.ToString();
      textBoxPerimeterPatternSpace.Text = _mapSettingsRead.ERPerimeterPatternSpace.ToString();

      // Runs after the text boxes are filled, so hidden perimeter fields still hold the loaded
      // values that Unload writes back.
      InitPerimeterControls();
      
    }

    private void MapOptionsForm_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
    {
      // A cancelled unload writes nothing and raises no event.
      if (e.Cancel) return;

      var settings = Application.Settings;

      // Rely on validation to  determine the integer can be converted to an integer
      int iERPerimeterColorIndex = _mapSettingsRead.ERPerimeterColorIndex;
      // Text that does not parse keeps the loaded value, e.g. "abc" or "99999999999" leaves the
      // color index as read.
      try
      {
        iERPerimeterColorIndex = Convert.ToInt32(textBoxPerimeterColorIndex.Text);
      }
      catch (System.FormatException)
      {
      }
      catch (System.OverflowException)
      {
      }
      // Rely on validation to determine the text can be converted to a double
      double dERPerimeterPatternSpace = _mapSettingsRead.ERPerimeterPatternSpace;
      // Parsing uses the current culture; unparsable or out-of-range text keeps the loaded pattern
      // space.
      try
      {
        dERPerimeterPatternSpace = Convert.ToDouble(textBoxPerimeterPatternSpace.Text);
      }
      catch (System.FormatException)
      {
      }
      catch (System.OverflowException)
      {
      }


      double ratio = _mapSettingsRead.ZoomRatioForHighlight;
      if (zoomFactorControl1.MagnificationFactor >= 0.0) ratio = zoomFactorControl1.MagnificationFactor;

      MapSettings mapSettingsToWrite = new MapSettings(this._mapSettingsRead);
      // Tracking is off while the fields are assigned and switched back on before WriteDifferences
      // compares the copy against the snapshot.
      mapSettingsToWrite.TrackPropertyChanges = false;
      mapSettingsToWrite.ZoomPointWidth = Convert.ToInt32(zoomFactorControl1.ZoomPointWidth);
      mapSettingsToWrite.ZoomPointHeight = Convert.ToInt32(zoomFactorControl1.ZoomPointHeight);
      // Converts the factor back to a stored ratio: factor 2 gives 100 / 2 = 50, and 0 is written
      // as 0.
      mapSettingsToWrite.ZoomRatioForHighlight = (0.0 == ratio) ? 0.0 : 100 / ratio;
      mapSettingsToWrite.ShowInfoForLabelsParent = chkLabelParentInfo.Checked;
      mapSettingsToWrite.OpenMaskInEditModus = chkMaskInEditModus.Checked;
      mapSettingsToWrite.SearchNeighbourPointsWhileDigitizing = chkVicinity.Checked;
      mapSettingsToWrite.NeighbourPointsVicinity = Convert.ToDouble(nudVicinity.Value);
      // The editor reactor switches are written as false whatever values were read.
      mapSettingsToWrite.EditorReactorOn = false;
      mapSettingsToWrite.ERCreateOn = false;
      mapSettingsToWrite.ERModifyOn = false;
      mapSettingsToWrite.ERDeleteOn = false;
      mapSettingsToWrite.ERUseTbDigiOn = false;
      mapSettingsToWrite.ERPerimeterColorIndex = iERPerimeterColorIndex;
      mapSettingsToWrite.ERPerimeterPatternName = textBoxPerimeterPatternName.Text;
      mapSettingsToWrite.ERPerimeterPatternSpace = dERPerimeterPatternSpace;
      mapSettingsToWrite.TrackPropertyChanges = true;
      mapSettingsToWrite.WriteDifferences(settings, this._mapSettingsRead);

      ISettings mapSettings = Application.Services.GetService<ISettings>();

      if (mapSettings == null)
      {
        throw new System.InvalidOperationException("ISettings service must be registered.");
      }
      // The service is written only when the checkbox differs from its current value.
      if (mapSettings.ForceHighlight != checkBoxForceHighlight.Checked)
      {
        mapSettings.WriteForceHighlight(checkBoxForceHighlight.Checked);
      }
      // Checked for null because there may be no subscribers; the event carries the written copy,
      // not the snapshot.
      if (MapOptionsForm.MapSettingsChanged != null)
      {
        MapOptionsForm.MapSettingsChanged(this, new MapSettings.ChangedArgs(mapSettingsToWrite));
      }
    }

    private void nud_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      double ratio = zoomFactorControl1.MagnificationFactor;
    }

    /// <summary>
    /// Enables the NumericUpDown held in the sender's Tag to match the checkbox; the designer puts
    /// nudVicinity in chkVicinity's Tag. A sender that is not a CheckBox, or whose Tag is not a
    /// NumericUpDown, is ignored.
    /// </summary>
    private void chk_CheckedChanged(object sender, EventArgs e)
    {
      CheckBox chk = sender as CheckBox;
      if (chk != null)
      {
        NumericUpDown nud = chk.Tag as NumericUpDown;
        if (nud != null)
        {
          nud.Enabled = chk.Checked;
        }
      }
    }

    /// <summary>
    /// Shows or clears an error icon on the color index box; e.Cancel is never set, so focus can
    /// leave with bad text, and Unload then falls back to the loaded value. The overflow message
    /// states the int range.
    /// </summary>
    private void ValidateColorIndex(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        int colorIndex = Convert.ToInt32(textBoxPerimeterColorIndex.Text);
        errorProvider.SetError(textBoxPerimeterColorIndex, string.Empty);
      }
      catch (System.FormatException)
      {
        errorProvider.SetError(textBoxPerimeterColorIndex, Properties.Resources.errorNumberFormatException);
      }
      catch (System.OverflowException)
      {
        errorProvider.SetError(textBoxPerimeterColorIndex, string.Format(Properties.Resources.errorNumberOverflowException, int.MinValue, int.MaxValue));
      }
    }

    /// <summary>
    /// Same pattern for the pattern space box, parsed as a double with the current culture; the
    /// overflow message states the double range.
    /// </summary>
    private void ValidatePatternSpace(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        double patternSpace = Convert.ToDouble(textBoxPerimeterPatternSpace.Text);
        errorProvider.SetError(textBoxPerimeterPatternSpace, string.Empty);
      }
      catch (System.FormatException)
      {
        errorProvider.SetError(textBoxPerimeterPatternSpace, Properties.Resources.errorNumberFormatException);
      }
      catch (System.OverflowException)
      {
        errorProvider.SetError(textBoxPerimeterPatternSpace, string.Format(Properties.Resources.errorNumberOverflowException, double.MinValue, double.MaxValue ));
      }
    }
    /// <summary>
    /// Perimeter controls appear only when the connection is in enterprise mode; with no
    /// Application the visibility is left as designed.
    /// </summary>
    private void InitPerimeterControls()
    {
      if (Application == null) return;
      bool enterpriseMode = Application.Connection.EnterpriseMode;
      groupBox1.Visible = enterpriseMode;
      labelPerimeterColorIndex.Visible = enterpriseMode;
      textBoxPerimeterColorIndex.Visible = enterpriseMode;
      labelPerimeterPatternName.Visible = enterpriseMode;
      textBoxPerimeterPatternName.Visible = enterpriseMode;
      labelPerimeterPatternSpace.Visible = enterpriseMode;
      textBoxPerimeterPatternSpace.Visible = enterpriseMode;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Disposes designer-created components such as the error provider, which is registered in
      // this container.
      if (disposing && (components != null))
      {
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout from resources and wires the Load, Unload, Validating and CheckedChanged
    /// handlers. nudVicinity gets one decimal place and a maximum of 10000. The zoom control starts
    /// at 400 by 400 with magnification 2; Load replaces these values.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapOptionsForm));
      this.panelVicinity = new System.Windows.Forms.Panel();
      this.chkLabelParentInfo = new System.Windows.Forms.CheckBox();
      this.nudVicinity = new System.Windows.Forms.NumericUpDown();
      this.chkVicinity = new System.Windows.Forms.CheckBox();
      this.chkMaskInEditModus = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelPerimeterPatternSpace = new System.Windows.Forms.Label();
      this.textBoxPerimeterPatternSpace = new System.Windows.Forms.TextBox();
      this.labelPerimeterPatternName = new System.Windows.Forms.Label();
      this.textBoxPerimeterPatternName = new System.Windows.Forms.TextBox();
      this.labelPerimeterColorIndex = new System.Windows.Forms.Label();
      this.textBoxPerimeterColorIndex = new System.Windows.Forms.TextBox();
      this.groupBoxMain = new System.Windows.Forms.GroupBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.labelDescription1 = new System.Windows.Forms.Label();
      this.checkBoxForceHighlight = new System.Windows.Forms.CheckBox();
      this.labelDescription2 = new System.Windows.Forms.Label();
      this.zoomFactorControl1 = new Autodesk.Map.IM.Map.ZoomFactorControl();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.nudVicinity)).BeginInit();
      this.panelVicinity.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.zoomFactorControl1.SuspendLayout();
      this.groupBoxMain.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // panelVicinity
      // 
      resources.ApplyResources(this.panelVicinity, "panelVicinity");
      this.panelVicinity.Controls.Add(this.chkVicinity);
      this.panelVicinity.Controls.Add(this.nudVicinity);
      this.tableLayoutPanel1.SetColumnSpan(this.panelVicinity, 2);
      this.panelVicinity.Name = "panelVicinity";
      // 
      // chkLabelParentInfo
      // 
      this.chkLabelParentInfo.AutoEllipsis = true;
      resources.ApplyResources(this.chkLabelParentInfo, "chkLabelParentInfo");
      this.tableLayoutPanel1.SetColumnSpan(this.chkLabelParentInfo, 2);
      this.chkLabelParentInfo.Name = "chkLabelParentInfo";
      // 
      // nudVicinity
      // 
      resources.ApplyResources(this.nudVicinity, "nudVicinity");
      this.nudVicinity.DecimalPlaces = 1;
      this.nudVicinity.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nudVicinity.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.nudVicinity.Name = "nudVicinity";
      this.nudVicinity.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
      this.nudVicinity.Validating += new System.ComponentModel.CancelEventHandler(this.nud_Validating);
      // 
      // chkVicinity
      // 
      this.chkVicinity.AutoEllipsis = true;
      resources.ApplyResources(this.chkVicinity, "chkVicinity");
      this.chkVicinity.Name = "chkVicinity";
      this.chkVicinity.Tag = this.nudVicinity;
      this.chkVicinity.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
      // 
      // chkMaskInEditModus
      // 
      this.chkMaskInEditModus.AutoEllipsis = true;
      resources.ApplyResources(this.chkMaskInEditModus, "chkMaskInEditModus");
      this.tableLayoutPanel1.SetColumnSpan(this.chkMaskInEditModus, 2);
      this.chkMaskInEditModus.Name = "chkMaskInEditModus";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.labelPerimeterPatternSpace);
      this.groupBox1.Controls.Add(this.textBoxPerimeterPatternSpace);
      this.groupBox1.Controls.Add(this.labelPerimeterPatternName);
      this.groupBox1.Controls.Add(this.textBoxPerimeterPatternName);
      this.groupBox1.Controls.Add(this.labelPerimeterColorIndex);
      this.groupBox1.Controls.Add(this.textBoxPerimeterColorIndex);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // labelPerimeterPatternSpace
      // 
      resources.ApplyResources(this.labelPerimeterPatternSpace, "labelPerimeterPatternSpace");
      this.labelPerimeterPatternSpace.Name = "labelPerimeterPatternSpace";
      // 
      // textBoxPerimeterPatternSpace
      // 
      resources.ApplyResources(this.textBoxPerimeterPatternSpace, "textBoxPerimeterPatternSpace");
      this.textBoxPerimeterPatternSpace.Name = "textBoxPerimeterPatternSpace";
      this.textBoxPerimeterPatternSpace.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatePatternSpace);
      // 
      // labelPerimeterPatternName
      // 
      resources.ApplyResources(this.labelPerimeterPatternName, "labelPerimeterPatternName");
      this.labelPerimeterPatternName.Name = "labelPerimeterPatternName";
      // 
      // textBoxPerimeterPatternName
      // 
      resources.ApplyResources(this.textBoxPerimeterPatternName, "textBoxPerimeterPatternName");
      this.textBoxPerimeterPatternName.Name = "textBoxPerimeterPatternName";
      // 
      // labelPerimeterColorIndex
      // 
      resources.ApplyResources(this.labelPerimeterColorIndex, "labelPerimeterColorIndex");
      this.labelPerimeterColorIndex.Name = "labelPerimeterColorIndex";
      // 
      // textBoxPerimeterColorIndex
      // 
      resources.ApplyResources(this.textBoxPerimeterColorIndex, "textBoxPerimeterColorIndex");
      this.textBoxPerimeterColorIndex.Name = "textBoxPerimeterColorIndex";
      this.textBoxPerimeterColorIndex.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateColorIndex);
      // 
      // groupBoxMain
      // 
      this.groupBoxMain.Controls.Add(this.tableLayoutPanel1);
      this.groupBoxMain.Controls.Add(this.zoomFactorControl1);
      this.groupBoxMain.Controls.Add(this.groupBox1);
      resources.ApplyResources(this.groupBoxMain, "groupBoxMain");
      this.groupBoxMain.Name = "groupBoxMain";
      this.groupBoxMain.TabStop = false;
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.labelDescription1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.checkBoxForceHighlight, 0, 6);
      this.tableLayoutPanel1.Controls.Add(this.labelDescription2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.chkLabelParentInfo, 0, 3);
      this.tableLayoutPanel1.Controls.Add(this.chkMaskInEditModus, 0, 4);
      this.tableLayoutPanel1.Controls.Add(this.panelVicinity, 0, 5);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // labelDescription1
      // 
      resources.ApplyResources(this.labelDescription1, "labelDescription1");
      this.tableLayoutPanel1.SetColumnSpan(this.labelDescription1, 2);
      this.labelDescription1.Name = "labelDescription1";
      // 
      // checkBoxForceHighlight
      // 
      this.checkBoxForceHighlight.AutoEllipsis = true;
      resources.ApplyResources(this.checkBoxForceHighlight, "checkBoxForceHighlight");
      this.tableLayoutPanel1.SetColumnSpan(this.checkBoxForceHighlight, 2);
      this.checkBoxForceHighlight.Name = "checkBoxForceHighlight";
      this.checkBoxForceHighlight.UseVisualStyleBackColor = true;
      // 
      // labelDescription2
      // 
      resources.ApplyResources(this.labelDescription2, "labelDescription2");
      this.tableLayoutPanel1.SetColumnSpan(this.labelDescription2, 2);
      this.labelDescription2.Name = "labelDescription2";
      // 
      // zoomFactorControl1
      // 
      resources.ApplyResources(this.zoomFactorControl1, "zoomFactorControl1");
      this.zoomFactorControl1.MagnificationFactor = 2D;
      this.zoomFactorControl1.Name = "zoomFactorControl1";
      this.zoomFactorControl1.ZoomPointHeight = new decimal(new int[] {
            400,
            0,
            0,
            0});
      this.zoomFactorControl1.ZoomPointWidth = new decimal(new int[] {
            400,
            0,
            0,
            0});
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // MapOptionsForm
      // 
      this.Controls.Add(this.groupBoxMain);
      this.MinimumSize = new System.Drawing.Size(515, 512);
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Name = "MapOptionsForm";
      resources.ApplyResources(this, "$this");
      this.Load += new System.EventHandler(this.MapOptionsForm_Load);
      this.Unload += new Autodesk.Map.IM.Forms.Events.UnloadEventHandler(this.MapOptionsForm_Unload);
      ((System.ComponentModel.ISupportInitialize)(this.nudVicinity)).EndInit();
      this.panelVicinity.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.zoomFactorControl1.ResumeLayout(false);
      this.zoomFactorControl1.PerformLayout();
      this.groupBoxMain.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion  Methods
  }
}
