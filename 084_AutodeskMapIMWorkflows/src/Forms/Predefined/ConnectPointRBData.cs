/*
 * Defines radio-button data with three choices: none, digitize and connect to. Each choice is a
 * DataItem labelled from a localized resource string. The constructor builds the items once and
 * publishes them in that order as AvailableItems. The read-only properties return those same
 * instances, so a caller can compare a selection against them.
 */
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms.Predefined;

public class ConnectPointRBData : RadioButtonData
{
    private readonly DataItem noneItem;
    private readonly DataItem digitizeItem;
    private readonly DataItem connectToItem;

    public ConnectPointRBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema,
            string settingsKey) : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
        noneItem = new DataItem(Resources.None);
        digitizeItem = new DataItem(Resources.Digitize);
        connectToItem = new DataItem(Resources.ConnectTo);
        AvailableItems = new DataItem[3] { noneItem, digitizeItem, connectToItem };
    }

    public DataItem NoneItem => noneItem;

    public DataItem DigitizeItem => digitizeItem;

    public DataItem ConnectToItem => connectToItem;
}
