using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
  /// <summary>
  /// Provides support to manage data of the additional point checkboxes.
  /// </summary>
  internal class AdditionalPointsCBData : CheckBoxData
  {
    /// <summary>
    /// These hold the same instances as AvailableItems, so a caller can check a box's state through
    /// ArmatureItem, ValveItem or MeterItem.
    /// </summary>
    private readonly DataItem armatureItem;
    private readonly DataItem valveItem;
    private readonly DataItem meterItem;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="workflowSupport">Gives access of the actual connection and the actual document.</param>
    /// <param name="key">The internal name of the control (necessary for the register service, help, and settings).</param>
    /// <param name="title">The title of the control like it should appear on screen.</param>
    /// <param name="settingsThema">The thema for the control settings.</param>
    /// <param name="settingsKey">The key for the control settings.</param>
    /// <remarks>settingsThema and settingsKey have to be different to every control in a module.</remarks>
    internal AdditionalPointsCBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema, string settingsKey)
      : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
      // Each item is stored in its field while it is put into the array, so the accessors return
      // the same instances the base class holds. The array order is armature, valve, meter.
      AvailableItems = new DataItem[]
      {
        //set checkbox title to publish with the control
        armatureItem = new DataItem(Resources.Armature),
        valveItem = new DataItem(Resources.Valve),
        meterItem = new DataItem(Resources.Meter)
      };
    }

    /// <summary>
    /// Access to CheckboxItem "Armature"
    /// </summary>
    internal DataItem ArmatureItem
    {
      get
      {
        return this.armatureItem;
      }
    }

    /// <summary>
    /// Access to CheckboxItem "Valve"
    /// </summary>
    internal DataItem ValveItem
    {
      get
      {
        return this.valveItem;
      }
    }

    /// <summary>
    /// Access to CheckboxItem "Meter"
    /// </summary>
    internal DataItem MeterItem
    {
      get
      {
        return this.meterItem;
      }
    }

  }
}
