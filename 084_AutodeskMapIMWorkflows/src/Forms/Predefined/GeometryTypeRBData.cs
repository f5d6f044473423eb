/*
 * Provides radio-button data for picking one geometry type among point, line string and polygon.
 * Unlike the check-box variant, each DataItem carries a FeatureClassType next to its localized
 * label, so a chosen item maps straight to a feature class type. The properties return the same
 * instances held in AvailableItems.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms.Predefined;

public class GeometryTypeRBData : RadioButtonData
{
    private readonly DataItem pointItem;
    private readonly DataItem lineStringItem;
    private readonly DataItem polygonItem;

    public GeometryTypeRBData(WorkflowSupport workflowSupport, string key, string title, string settingsThema,
            string settingsKey) : base(workflowSupport, key, title, settingsThema, settingsKey)
    {
        // Each item pairs its label with the matching FeatureClassType value.
        pointItem = new DataItem(Resources.DigitizePoint, FeatureClassType.Point);
        lineStringItem = new DataItem(Resources.DigitizeLineString, FeatureClassType.LineString);
        polygonItem = new DataItem(Resources.DigitizePolygon, FeatureClassType.Polygon);
        AvailableItems = new DataItem[3]
        {
                pointItem,
                lineStringItem,
                polygonItem
        };
    }

    public DataItem PointItem => pointItem;

    public DataItem LineStringItem => lineStringItem;

    public DataItem PolygonItem => polygonItem;
}
