using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Forms;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage
  (
    "Microsoft.Maintainability",
    "CA1506:AvoidExcessiveClassCoupling",
    Justification = "The nature of this class requires knowing about many classes."
  )]
  internal class BooleanEditor : ThreeDToolStripButton, ValueEditor
  {
    /// <summary>
    /// Instantieert BooleanEditor
    /// </summary>
    public BooleanEditor()
      : base()
    {
      InitializeComponent();
    }

    #region ValueEditor Members

    /// <summary>
    /// Gets/Sets the unit to use for evaluation.
    /// </summary>
    public LengthUnit Unit
    {
      // Units do not apply to a yes/no value, so the assignment is ignored.
      set { }
    }

    /// <summary>
    /// Gets/Sets the value to display.
    /// </summary>
    public string Value
    {
      get
      {
        // The value handed to the host is always the lowercase "true" or "false", whatever the
        // button text shows.
        return this.Checked ? "true" : "false";
      }
      set
      {
        // Setting Checked to a different state raises CheckedChanged, so a value set by the host
        // also raises ValueChanged.
        this.Checked = DataConversion.StringToBool(value);
        // Set here as well because CheckedChanged is not raised when the state does not change.
        this.Text = DataConversion.BoolToString(this.Checked);
      }
    }

    /// <summary>
    /// Event raised when the value changes.
    /// </summary>
    public event ValueChangedDelegate? ValueChanged;

    #endregion // ValueEditor Members

    #region EventHandlers

    /// <summary>
    /// This handler informs our host that the value changed.
    /// </summary>
    private void BooleanEditor_CheckedChanged(object sender, EventArgs e)
    {
      // Ensure the state string gets synchronized.
      this.Text = DataConversion.BoolToString(this.Checked);

      // Inform change.
      if (this.ValueChanged != null)
        this.ValueChanged(this);
    }

    #endregion // EventHandlers

    #region Generated Code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components;

    /// <summary>
    /// Release clean-up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources =
          new System.ComponentModel.ComponentResourceManager(typeof(BooleanEditor));
      this.BackColor = System.Drawing.SystemColors.Control;
      this.CheckOnClick = true;
      this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this, "$this");
      this.CheckedChanged += new System.EventHandler(this.BooleanEditor_CheckedChanged);
    }

    #endregion // Generated Code
  }
}
