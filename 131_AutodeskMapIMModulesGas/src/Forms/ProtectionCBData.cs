using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
  /// <summary>
  /// Provides support to manage data of the protection checkbox.
  /// </summary>
  internal class ProtectionCBData : CheckBoxData
  {
    private readonly DataItem casingItem;
    private readonly DataItem anodeItem;

    /// <summary>
    /// Set only in the constructor. It decides whether DataComplete requires at least one checked
    /// box.
    /// </summary>
    private bool _selectionRequired;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="workflowSupport">Gives access of the actual connection and the actual document.</param>
    /// <param name="key">The internal name of the control (necessary for the register service, help, and settings).</param>
    /// <param name="title">The title of the control like it should appear on screen.</param>
    /// <param name="settingsThema">The thema for the control settings.</param>
    /// <param name="settingsKey">The key for the control settings.</param>
    /// <remarks>settingsThema and settingsKey have to be different to every control in a module.</remarks>
    internal ProtectionCBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema, string settingsKey, bool selectionRequired)
      : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
      this._selectionRequired = selectionRequired;

      // The fields are assigned inside the initializer, so AnodeItem and CasingItem expose the
      // very items the base class manages.
      AvailableItems = new DataItem[]
      {
        //set checkbox title to publish with the control
        casingItem = new DataItem(Resources.Casing),
        anodeItem = new DataItem(Resources.Anode)
      };
    }

    /// <summary>
    /// Access to CheckboxItem "Anode"
    /// </summary>
    internal DataItem AnodeItem
    {
      get
      {
        return this.anodeItem;
      }
    }

    /// <summary>
    /// Access to CheckboxItem "Casing"
    /// </summary>
    internal DataItem CasingItem
    {
      get
      {
        return this.casingItem;
      }
    }

    /// <summary>
    /// Returns, if the data of the control is complete to adopt a permitted further flow.
    /// </summary>
    public override bool DataComplete
    {
      get
      {
        // When no selection is required, this control never blocks the flow, even with both boxes
        // unchecked.
        if (!this._selectionRequired)
        {
          return true;
        }
        // At least one of anode or casing must be checked. With both unchecked the data counts as
        // incomplete.
        return this.AnodeItem.Checked || this.CasingItem.Checked;
      }
    }
  }
}
