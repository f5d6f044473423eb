/*
 * Fixed integer IDs for the columns of the summary view, kept as compile-time constants.
 */
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common.Data
{
    public class SummaryViewColumnsId
    {
        /// <summary>
        /// IDs run from 0 to 19; several names match those in DetailViewColumnsId but carry other
        /// numbers, for example kRemarksColId is 17 here and 20 there, so the two sets cannot be
        /// swapped.
        /// </summary>
        public const int kDescriptionColId = 0;
        public const int kQuantity1ValueColId = 1;
        public const int kQuantity1UnitColId = 2;
        public const int kQuantity2ValueColId = 3;
        public const int kQuantity2UnitColId = 4;
        public const int kTimeUnitValueColId = 5;
        public const int kTimeTotalColId = 6;
        public const int kTimeTotalUnitColId = 7;
        /// <summary>
        /// From 8 to 15 each cost column is a unit ID followed by its total ID.
        /// </summary>
        public const int kMaterialUnitColId = 8;
        public const int kMaterialTotalColId = 9;
        public const int kLaborUnitColId = 10;
        public const int kLaborTotalColId = 11;
        public const int kSubcontractorUnitColId = 12;
        public const int kSubcontractorTotalColId = 13;
        public const int kEquipmentUnitColId = 14;
        public const int kEquipmentTotalColId = 15;
        public const int kTotalColId = 16;
        public const int kRemarksColId = 17;
        public const int kWBSColId = 18;
        public const int kForHierachyColId = 19;
    }
} 
