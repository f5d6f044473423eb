/*
 * Lets the user either pick an existing structure from a combo box or type a name for a new one,
 * and passes both to a StructureData object. The constructor loads settings, subscribes to the
 * data's enabled and data-changed events, then fills the combo from the data's structure features.
 * A committed combo choice sends the item's FID to SetSelectedStructure, and each text edit sends
 * the text to SetNewStructureName. When the data side clears its selection or new name, the change
 * handler clears the matching control, so the data and the screen stay in step. The combo is
 * owner-drawn in theme colors, and registration is done on load and undone on dispose.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
  /// <summary>
  /// This class provides support to handle the data input of a structure control.
  /// </summary>
  internal class StructureControlDesktop : WorkflowUserControlDesktop
  {
    #region Attributes
    /// <summary>
    /// Contains the data of the structure.
    /// </summary>
    private StructureData _data;
    #endregion

    #region Designer
    /// <summary>
    /// Combo entry pairing a feature's FID with an optional name. Only the FID goes back to the
    /// data when the user chooses it.
    /// </summary>
    internal class StructureListBoxItem
    {
      private long _fid;
      private string _name;

      internal StructureListBoxItem(long fid)
        : this(fid, null)
      {
      }

      internal StructureListBoxItem(long fid, string name)
      {
        this._fid = fid;
        this._name = name;
      }

      internal long FID
      {
        get
        {
          return this._fid;
        }
      }

      /// <summary>
      /// With no name only the FID is shown, so FID 42 gives "42". Otherwise a resource format
      /// string combines the name and the FID. Because the combo is sorted, this text also sets the
      /// list order.
      /// </summary>
      public override string ToString()
      {
        if (string.IsNullOrEmpty(this._name))
        {
          return this._fid.ToString(CultureInfo.CurrentCulture);
        }
        else
        {
          return string.Format(CultureInfo.CurrentCulture, Resources.StructureNameFormater, this._name, this._fid);
        }
      }
    }

    private System.Windows.Forms.GroupBox groupBox1;
    private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedTextBox _txtNewStructureName;
    private System.Windows.Forms.Label _lblStructures;
    private Autodesk.Map.IM.Forms.UserControls.AutoCompletion.ACComboBox cbxStructures;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label _lblNewStructureName;

    internal string NewStructureName
    {
      get
      {
        return this._txtNewStructureName.Text;
      }
    }
    #endregion

    /// <summary>
    /// Ruft nur Konstruktor auf.
    /// Mit dem internen Typ <see cref="StructureData"/>, der die 
    /// <see cref="Autodesk.Map.IM.Workflows.Forms.WorkflowData"/>-Klasse erweitert, wird so zusätzlich verborgene 
    /// Logik zur Verfügung gestellt.
    /// </summary>
    /// <param name="data">Contains the data of the structure.</param>
    internal StructureControlDesktop(StructureData data)
      : base(data)
    {
      // The controls must exist before the data events are hooked and the combo is filled, because
      // both the handlers and FillComboboxItems use them.
      this.InitializeComponent();

      this._data = data;
      this._data.RetrieveSettings();
      this._data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
      this._data.DataChanged += new WorkflowData.DataChangedDelegate(this._data_DataChanged);

      this.FillComboboxItems();
    }

    private void _data_DataChanged(WorkflowData data, EventArgs e)
    {
      // Each control is reset only when the data was cleared and the control still shows a value.
      // Setting SelectedIndex in code does not raise SelectionChangeCommitted. Emptying the text
      // does raise TextChanged, which passes the empty name back to the data.
      if (this._data.SelectedStructure == null && this.cbxStructures.SelectedIndex != -1)
      {
        this.cbxStructures.SelectedIndex = -1;
      }
      if (string.IsNullOrEmpty(this._data.NewStructureName) && !string.IsNullOrEmpty(this._txtNewStructureName.Text))
      {
        this._txtNewStructureName.Text = string.Empty;
      }
    }

    #region Events
    private void StructureControl_Load(object sender, EventArgs e)
    {
      if (DesignMode)
      {
        return;
      }
      //set if the control should be accessible
      Enabled = this._data.ControlEnabled;

      // Runs only at runtime, not in the designer. It is paired with Unregister in Dispose.
      Register();
    }

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>    
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        Unregister();

        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Occurs if the visibility of the element was been changed.
    /// </summary>
    /// <param name="data">Contains the data about the modified object.</param>
    /// <param name="e">Contains the EventArg.</param>
    private void Data_EnabledChanged(WorkflowData data, EventArgs e)
    {
      Enabled = this._data.ControlEnabled;
    }

    private void cbxStructures_SelectionChangeCommitted(object sender, EventArgs e)
    {
      StructureListBoxItem item = this.cbxStructures.SelectedItem as StructureListBoxItem;
      if (item != null)
      {
        // A null selection, or an item of any other type, is ignored, leaving the data's selection
        // unchanged.
        this._data.SetSelectedStructure(item.FID);
      }
    }

    private void cbxStructures_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Validate
      ComboBox comboBox = sender as ComboBox;
      if (comboBox == null)
        return;

      if (e.Index < 0) // nichts zu überzeichnen => ganzheitliche Überzeichnung ist schon erfolgt (e.DrawBackground();)
        return;

      e.DrawBackground();

      // Colors come from the current theme and switch to the disabled set while the combo is
      // disabled.
      Color backgroundColor = comboBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
      Color foregroundColor = comboBox.Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;

      using (SolidBrush backgroundBrush = new SolidBrush(backgroundColor))
      {
        // "überstreichen" - Hintergrundfarbe
        if (comboBox.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
          backgroundBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor;
        e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
      }

      using (SolidBrush foregroundBrush = new SolidBrush(foregroundColor))
      {
        // Text
        StructureListBoxItem structureItem = comboBox.Items[e.Index] as StructureListBoxItem;
        if (structureItem != null)
        {
          // Draws the text at the item's top-left corner using ToString, the same text the sorted
          // combo orders by.
          e.Graphics.DrawString(structureItem.ToString(), e.Font, foregroundBrush, e.Bounds.X, e.Bounds.Y);
        }
      }

      e.DrawFocusRectangle();
    }

    private void txtNewStructureName_TextChanged(object sender, EventArgs e)
    {
      this._data.SetNewStructureName(this._txtNewStructureName.Text);
    }
    #endregion

    #region Privates
    private void FillComboboxItems()
    {
      // BeginUpdate and EndUpdate suppress repainting while the items are added one by one.
      this.cbxStructures.BeginUpdate();
      FeatureList structures = this._data.Structures;
      foreach (Feature feature in structures)
      {
        // Each structure feature is expected to carry a NAME_NUMBER attribute. A database null
        // there produces an entry that shows only the FID.
        Autodesk.Map.IM.Data.Attribute numberAttribute = feature.Attributes["NAME_NUMBER"];
        if (numberAttribute.IsDBNull)
        {
          this.cbxStructures.Items.Add(new StructureListBoxItem(feature.FID));
        }
        else
        {
          this.cbxStructures.Items.Add(new StructureListBoxItem(feature.FID, numberAttribute.ValueString));
        }
      }
      this.cbxStructures.EndUpdate();
    }
    #endregion

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureControlDesktop));
      this.groupBox1 = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedGroupBox();
      this.cbxStructures = new Autodesk.Map.IM.Forms.UserControls.AutoCompletion.ACComboBox(this.components);
      this._lblNewStructureName = new System.Windows.Forms.Label();
      this._lblStructures = new System.Windows.Forms.Label();
      this._txtNewStructureName = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedTextBox(true);
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.cbxStructures);
      this.groupBox1.Controls.Add(this._lblNewStructureName);
      this.groupBox1.Controls.Add(this._lblStructures);
      this.groupBox1.Controls.Add(this._txtNewStructureName);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // cbxStructures
      // 
      resources.ApplyResources(this.cbxStructures, "cbxStructures");
      this.cbxStructures.AutoComplete = true;
      this.cbxStructures.BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor;
      this.cbxStructures.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbxStructures.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxStructures.Name = "cbxStructures";
      this.cbxStructures.Sorted = true;
      this.cbxStructures.SelectionChangeCommitted += new System.EventHandler(this.cbxStructures_SelectionChangeCommitted);
      this.cbxStructures.DrawItem += new DrawItemEventHandler(cbxStructures_DrawItem);
      // 
      // _lblNewStructureName
      // 
      resources.ApplyResources(this._lblNewStructureName, "_lblNewStructureName");
      this._lblNewStructureName.Name = "_lblNewStructureName";
      // 
      // _lblStructures
      // 
      resources.ApplyResources(this._lblStructures, "_lblStructures");
      this._lblStructures.Name = "_lblStructures";
      // 
      // _txtNewStructureName
      // 
      resources.ApplyResources(this._txtNewStructureName, "_txtNewStructureName");
      this._txtNewStructureName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._txtNewStructureName.Name = "_txtNewStructureName";
      this._txtNewStructureName.TextChanged += new System.EventHandler(this.txtNewStructureName_TextChanged);
      // 
      // StructureControlDesktop
      // 
      this.Controls.Add(this.groupBox1);
      resources.ApplyResources(this, "$this");
      this.Name = "StructureControlDesktop";
      this.Load += new System.EventHandler(this.StructureControl_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }
    /// <summary>
    /// The themed text box needs its own SetThemeColor call in addition to the base refresh.
    /// </summary>
    protected override void RefreshForTheme()
    {
      base.RefreshForTheme();
      this._txtNewStructureName.SetThemeColor();
    }
  }
}
