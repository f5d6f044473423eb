/*
 * Provides check-box data with three geometry choices: point, line string and polygon. Each choice
 * is a DataItem built from a localized label only. The constructor creates the items once and
 * stores them as AvailableItems. The properties return those same instances, so selected items can
 * be matched by reference.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms.Predefined;

public class GeometryTypeCBData : CheckBoxData
{
    private readonly DataItem pointItem;
    private readonly DataItem lineStringItem;
    private readonly DataItem polygonItem;

    public GeometryTypeCBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema,
            string settingsKey) : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
        pointItem = new DataItem(Resources.DigitizePoint);
        lineStringItem = new DataItem(Resources.DigitizeLineString);
        polygonItem = new DataItem(Resources.DigitizePolygon);
        AvailableItems = new DataItem[3] { pointItem, lineStringItem, polygonItem };
    }

    public DataItem PointItem => pointItem;

    public DataItem LineStringItem => lineStringItem;

    public DataItem PolygonItem => polygonItem;
}
