/*
 * Maps report column groups, given by display name or by numeric ID, to the data table names used
 * for reports.
 */
using System;
using Autodesk.Takeoff.Core.Reports.UI;

namespace Autodesk.Takeoff.Core.Reports.Database
{
    public class DataTableTranslater
    {
        public static string Translate(string group)
        {
            // General and CostData share the GeneralProperty table, and any unmatched group, such
            // as extended dimensions, gives an empty string. Equals is called on group, so a null
            // argument throws.
            if ( group.Equals(ReportsUI.STR_COLUMNGROUP_GENERAL) || group.Equals( ReportsUI.STR_COLUMNGROUP_COSTDATA))
            {
                return "GeneralProperty";
            }
            else if ( group.Equals( ReportsUI.STR_COLUMNGROUP_OBJECTPROPERTIES)  )
            {
                return "ObjectProperty";
            }
            else if ( group.Equals(ReportsUI.STR_COLUMNGROUP_STANDARDDIMENSIONS) )
            {
                return "StandardDimension";
            }
            return string.Empty;//for Extended dimension
        }

        public static string Translate(int groupID)
        {
            // IDs follow a different order from the names: 3 maps to StandardDimension and 4 to
            // ObjectProperty, so Translate(4) returns "ObjectProperty" and Translate(2) returns
            // "GeneralProperty".
            switch ( groupID )
            {
                case 1://General
                case 2://CostData
                    return "GeneralProperty";
                case 4://ObjectProperty
                    return "ObjectProperty";
                case 3://StandardDimension
                    return "StandardDimension";
            }
            return string.Empty;//for ExtendDimension
        }
    }
}
