/*
 * Fixed integer IDs for the columns of the detail view, declared as compile-time constants so
 * callers refer to columns by name instead of by number.
 */
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Common.Data
{
    public class DetailViewColumnsId
    {
        /// <summary>
        /// IDs run from 0 to 22 without gaps; each measured quantity has a value ID immediately
        /// followed by its unit ID, even for the value and odd for the unit from 2 through 19.
        /// </summary>
        public const int kDescriptionColId = 0;
        public const int kComplexityColId = 1;
        public const int kQuantity1ValueColId = 2;
        public const int kQuantity1UnitColId = 3;
        public const int kQuantity2ValueColId = 4;
        public const int kQuantity2UnitColId = 5;
        public const int kLengthValueColId = 6;
        public const int kLengthUnitColId = 7;
        public const int kAreaValueColId = 8;
        public const int kAreaUnitColId = 9;
        public const int kVolumeValueColId = 10;
        public const int kVolumeUnitColId = 11;
        public const int kPerimeterValueColId = 12;
        public const int kPerimeterUnitColId = 13;
        public const int kHeightValueColId = 14;
        public const int kHeightUnitColId = 15;
        public const int kThicknessValueColId = 16;
        public const int kThicknessUnitColId = 17;
        public const int kCountValueColId = 18;
        public const int kCountUnitColId = 19;
        public const int kRemarksColId = 20;
        public const int kWBSColId = 21;
        public const int kForHierachyColId = 22;
    }
}
