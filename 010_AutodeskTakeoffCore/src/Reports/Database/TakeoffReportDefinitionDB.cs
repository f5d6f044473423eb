/*
 * Describes the standard columns of a takeoff report through integer column IDs, group IDs, and a
 * lookup that turns a column ID into a ColumnInfo. Each ColumnInfo holds the localized caption,
 * the group and the ADOX data type. GetColumnInfo has a case for every ID from 1 to 27 except
 * kUnknown (23) and returns a zeroed ColumnInfo for anything else.
 */
using System;
using System.Data.SqlTypes;
using System.Data.OleDb;

using ADOX;


namespace Autodesk.Takeoff.Core.Reports.Database
{
    /// <summary>
    /// Column description returned by GetColumnInfo, holding the caption, the column ID, a group ID
    /// from TakeoffReportColumnGroupsID and the ADOX field type.
    /// </summary>
    public struct ColumnInfo
    {
        public string ColumnName;
        public int GroupID;
        public int ColumnID;
        public DataTypeEnum Type;

        public ColumnInfo(string name, int columnID, int groupID, DataTypeEnum type)
        {
            ColumnName = name;
            ColumnID = columnID;
            GroupID = groupID;
            Type = type;
        }
    }

    /// <summary>
    /// Column ID for standard columns in takeoff report
    /// </summary>
    public class TakeoffReportColumnsID
    {
        /// <summary>
        /// The IDs are not in declaration order: 24 to 27 sit next to related columns (time with
        /// cost, WBS with general). Each must keep a distinct value, since two equal constants
        /// would make the switch in GetColumnInfo fail to compile.
        /// </summary>
        public const int kDescriptionColId = 1;
        public const int kRemarksColId = 2;
        public const int kLocationColId = 3;
        public const int kWBSColId = 27;

        public const int kQuantity1ColId = 4;
        public const int kQuantity2ColId = 5;

        public const int kMaterialUnitColId = 6;
        public const int kMaterialColId = 7;

        public const int kLaborUnitColId = 8;
        public const int kLaborColId = 9;

        public const int kSubcontractorUnitColId = 10;
        public const int kSubcontractorColId = 11;

        public const int kEquipmentUnitColId = 12;
        public const int kEquipmentColId = 13;

        public const int kTotalColId = 14;

        public const int kTimeUnitColId = 24;
        public const int kTimeColId = 25;

        public const int kComplexityColId = 26;

        public const int kLengthColId = 15;
        public const int kAreaColId = 16;
        public const int kVolumeColId = 17;
        public const int kPerimeterColId = 18;
        public const int kHeightColId = 19;
        public const int kCountColId = 20;
        public const int kThicknessColId = 21;
        public const int kObjectPropertiesId = 22;

        /// <summary>
        /// Has no case in GetColumnInfo, so it yields the zeroed default.
        /// </summary>
        public const int kUnknown = 23;

        /// <summary>
        /// Builds a new ColumnInfo for the ID. Description, remarks and WBS are general columns;
        /// location, object properties and complexity are object-property columns. Quantities,
        /// costs, time and total are cost columns, and length through thickness are standard
        /// dimensions.
        /// </summary>
        public static ColumnInfo GetColumnInfo(int columnID)
        {
            switch (columnID)
            {
                case kDescriptionColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_DESCRIPTION, kDescriptionColId,
                        TakeoffReportColumnGroupsID.kGeneralColumnID, DataTypeEnum.adWChar);
                case kRemarksColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_REMARKS, kRemarksColId,
                        TakeoffReportColumnGroupsID.kGeneralColumnID, DataTypeEnum.adWChar);
                case kLocationColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_LOCATION, kLocationColId,
                        TakeoffReportColumnGroupsID.kObjectPropertyColumnID, DataTypeEnum.adWChar);
                case kQuantity1ColId:
                    // Both quantity columns are text (adWChar) even though they sit in the cost
                    // group, while the money columns use adDouble.
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_QUANTITY1, kQuantity1ColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adWChar);
                case kQuantity2ColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_QUANTITY2, kQuantity2ColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adWChar);
                case kMaterialUnitColId:
                    // Each unit-cost caption is the cost caption followed directly by the
                    // unit-cost caption, with no separator added here.
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_MATERIALCOST +
                            Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_UNITCOST, kMaterialUnitColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kMaterialColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_MATERIALCOST, kMaterialColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kLaborUnitColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_LABORCOST +
                            Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_UNITCOST, kLaborUnitColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kLaborColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_LABORCOST, kLaborColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kSubcontractorUnitColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_SUBCONTRACTORCOST +
                                Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_UNITCOST, kSubcontractorUnitColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kSubcontractorColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_SUBCONTRACTORCOST, kSubcontractorColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kEquipmentColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_EQUIPMENTCOST, kEquipmentColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kEquipmentUnitColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_EQUIPMENTCOST +
                                Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_UNITCOST, kEquipmentUnitColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                // The per-unit time column is adDouble and takes the unit-cost caption suffix,
                // while the time column itself is text.
                case kTimeUnitColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_TIME +
                                Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_UNITCOST, kTimeUnitColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                case kTimeColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_TIME, kTimeColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adWChar);
                case kTotalColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_TOTALCOST, kTotalColId,
                        TakeoffReportColumnGroupsID.kCostColumID, DataTypeEnum.adDouble);
                // Every standard dimension column from length through thickness is typed as text
                // (adWChar).
                case kLengthColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_LENGTH, kLengthColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kAreaColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_AREA, kAreaColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kVolumeColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_VOLUME, kVolumeColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kPerimeterColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_PERIMETER, kPerimeterColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kHeightColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_HEIGHT, kHeightColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kCountColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_COUNT, kCountColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kThicknessColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_THICKNESS, kThicknessColId,
                        TakeoffReportColumnGroupsID.kStandardDimensionColumnID, DataTypeEnum.adWChar);
                case kObjectPropertiesId:
                    // No caption is set here, so ColumnName stays null; the other three fields are
                    // filled by the object initializer on a default struct.
                    return new ColumnInfo()
                    {
                        ColumnID = kObjectPropertiesId,
                        GroupID = TakeoffReportColumnGroupsID.kObjectPropertyColumnID,
                        Type = DataTypeEnum.adWChar
                    };
                case kComplexityColId:
                    // Complexity is numeric (adDouble) although it is grouped with the
                    // object-property columns.
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_COMPLEXITY, kComplexityColId,
                        TakeoffReportColumnGroupsID.kObjectPropertyColumnID, DataTypeEnum.adDouble);
                case kWBSColId:
                    return new ColumnInfo(Autodesk.Takeoff.Core.Reports.UI.ReportsUI.STR_COLUMN_WBS, kWBSColId,
                        TakeoffReportColumnGroupsID.kGeneralColumnID, DataTypeEnum.adWChar);

                // For an unmatched ID, including kUnknown, every field keeps its default:
                // ColumnName null, ColumnID 0, GroupID 0 (equal to kUnkownColumnID) and Type the
                // enum's zero value.
                default:
                    return new ColumnInfo();
            }
        }
    }

    /// <summary>
    /// Values stored in ColumnInfo.GroupID; 0 is the value carried by a default ColumnInfo.
    /// </summary>
    public class TakeoffReportColumnGroupsID
    {
        public const int kUnkownColumnID = 0;
        public const int kGeneralColumnID = 1;
        public const int kCostColumID = 2;
        public const int kStandardDimensionColumnID = 3;
        public const int kObjectPropertyColumnID = 4;
    }
}
