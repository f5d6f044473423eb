using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas.Forms
{
  /// <summary>
  /// Provides support to manage data of the pipe mode radiobuttons.
  /// </summary>
  internal class PipeRBData : RadioButtonData
  {
    /// <summary>
    /// Same instance as the first entry of AvailableItems, returned by StraightItem.
    /// </summary>
    private readonly DataItem straightItem;
    private readonly DataItem digitizeItem;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="workflowSupport">Gives access of the actual connection and the actual document.</param>
    /// <param name="key">The internal name of the control (necessary for the register service, help, and settings).</param>
    /// <param name="title">The title of the control like it should appear on screen.</param>
    /// <param name="settingsThema">The thema for the control settings.</param>
    /// <param name="settingsKey">The key for the control settings.</param>
    /// <remarks>settingsThema and settingsKey have to be different to every control in a module.</remarks>
    internal PipeRBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema, string settingsKey)
      : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
      // The items are assigned to their fields inside the initializer, so StraightItem and
      // DigitizeItem refer to the objects the base class holds. Straight comes first and digitize
      // second.
      AvailableItems = new DataItem[]
      {
        //set radiobutton title to publish with the control
        straightItem = new DataItem(Resources.StraightPipe),
        digitizeItem = new DataItem(Resources.DigitizePipe)
      };
    }

    /// <summary>
    /// Access to RadiobuttonItem "Straight"
    /// </summary>
    internal DataItem StraightItem
    {
      get
      {
        return this.straightItem;
      }
    }

    /// <summary>
    /// Access to RadiobuttonItem "Digitize"
    /// </summary>
    internal DataItem DigitizeItem
    {
      get
      {
        return this.digitizeItem;
      }
    }
  }
}
