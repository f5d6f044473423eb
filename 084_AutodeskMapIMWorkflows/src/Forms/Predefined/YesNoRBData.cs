/*
 * Provides two-choice radio-button data, yes then no, whose DataItems carry localized labels only;
 * the constructor fills AvailableItems once and the properties return those same instances for
 * comparison with the selection.
 */
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms.Predefined;

public class YesNoRBData : RadioButtonData
{
    private readonly DataItem yesItem;
    private readonly DataItem noItem;

    public YesNoRBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema,
            string settingsKey) : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
        yesItem = new DataItem(Resources.Yes);
        noItem = new DataItem(Resources.No);
        AvailableItems = new DataItem[2] { yesItem, noItem };
    }

    public DataItem YesItem => yesItem;

    public DataItem NoItem => noItem;
}
