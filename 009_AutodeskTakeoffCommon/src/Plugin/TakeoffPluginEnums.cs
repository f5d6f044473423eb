namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Kind of a node the export walk opens with BeginNode.
    /// </summary>
    public enum TakeoffExporterNodeType
    {
        eNodeType_None = 0,
        eNodeType_Project,
        eNodeType_DataItem,
        eNodeType_Category,
        eNodeType_Item,
        eNodeType_TakeoffCommand,
        eNodeType_TakeoffModelItem,
        eNodeType_TakeoffModelItemTotals,
        eNodeType_TakeoffCountSummary,
        eNodeType_TakeoffAreasSummary
    }

    /// <summary>
    /// Key of a value sent to an exporter for the open node. Zero is no item.
    /// </summary>
    public enum TakeoffExporterNodeDataItem
    {
        eNodeDataItem_None = 0,
        eNodeDataItem_Code,
        eNodeDataItem_Description,
        eNodeDataItem_Currency,
        eNodeDataItem_Quantity,
        eNodeDataItem_Units,
        eNodeDataItem_PerUnitQty,
        eNodeDataItem_PerUnitUnits,
        Cost,
        UnitTime,
        UnitMaterial,
        UnitLabor,
        UnitSubcontractor,
        UnitEquipment
    }

    /// <summary>
    /// Part of the project an export covers.
    /// </summary>
    public enum TakeoffExporterScope
    {
        AllData,
        SelectedGroup,
        Summary,
        Segment
    }

    /// <summary>
    /// What a plug-in component does.
    /// </summary>
    public enum TakeoffPluginComponentType
    {
        Exporter,
        Exporter1,
        TimberlineExporter,
        Importer
    }
}
