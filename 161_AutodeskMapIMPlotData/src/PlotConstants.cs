/*
 * Names the plot tables and columns that the plot code passes to lookups such as
 * GetPlotFeatureClass and GetPlotAttribute. FC_ marks a table; FDA_ marks a column, followed by
 * the table or part it belongs to. PlotGroupPlot holds the names of the link table that
 * Plot.Parent queries to find a plot's group. Renaming a constant is harmless, but a string that
 * no longer matches the data model makes the required lookups raise PlotDataModelMissingException.
 */
namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// The plot tables (FC_) and their columns (FDA_) by the names the plot feature rules and the
    /// library code use. The values are the names in the plot data model (see DMConst).
    /// </summary>
    internal static class PlotConstants
    {
        /// <summary>
        /// This is the same string as Plot.PlotClassName; plots and templates share this table.
        /// </summary>
        internal const string FC_PLOT = "PLT_PLOT";
        internal const string FC_PLOT_MAP = "PLT_PLOT_MAP";
        internal const string FC_PLOT_GROUP = "PLT_PLOT_GROUP";
        internal const string FC_PLOT_DECORATION_TEXT = "PLT_PLOT_DECORATION_TEXT";

        internal const string FDA_COMMON_GEOM = "GEOM";

        internal const string FDA_CROSS_FID_PREDEFINED_SCALE = "FID_PREDEFINED_SCALE";
        internal const string FDA_CROSS_SCALE_NUMERATOR = "SCALE_NUMERATOR";
        internal const string FDA_CROSS_SCALE_DENOMINATOR = "SCALE_DENOMINATOR";

        internal const string FDA_GROUP_FID_PARENT_GROUP = "FID_PARENT_GROUP";
        internal const string FDA_GROUP_IS_TEMPLATE_GROUP = "IS_TEMPLATE_GROUP";
        internal const string FDA_GROUP_NAME = "GROUP_NAME";

        /// <summary>
        /// Plot.PlotTemplate reads this column, and SaveAsTemplate clears it on the new template.
        /// </summary>
        internal const string FDA_PLOT_FID_PARENT_TEMPLATE = "FID_PARENT_TEMPLATE";
        internal const string FDA_PLOT_ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
        internal const string FDA_PLOT_ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
        internal const string FDA_PLOT_HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
        internal const string FDA_PLOT_VERTICAL_OFFSET = "VERTICAL_OFFSET";

        internal const string FDA_PLT_MAP_DRAWORDER = "DRAWORDER";
        internal const string FDA_PLT_MAP_FID_PARENT_PLOT = "FID_PARENT_PLOT";
        internal const string FDA_PLT_MAP_ORIENTATION = "ORIENTATION";
        internal const string FDA_PLT_MAP_MODEL_INSERTION_POINT_X = "MODEL_INSERTION_POINT_X";
        internal const string FDA_PLT_MAP_MODEL_INSERTION_POINT_Y = "MODEL_INSERTION_POINT_Y";
        internal const string FDA_PLT_MAP_GRIDCROSS_BANDWIDTH = "GRIDCROSS_BANDWIDTH";
        internal const string FDA_PLT_MAP_GRIDCROSS_EASTING_INTERVAL = "GRIDCROSS_EASTING_INTERVAL";
        internal const string FDA_PLT_MAP_GRIDCROSS_NORTHING_INTERVAL = "GRIDCROSS_NORTHING_INTERVAL";
        internal const string FDA_PLT_MAP_GRIDCROSS_SHOWEXTLINES = "GRIDCROSS_SHOWEXTLINES";
        internal const string FDA_PLT_MAP_ID_GRIDCROSS_LABELTYPE = "ID_GRIDCROSS_LABELTYPE";
        internal const string FDA_PLT_MAP_ID_GRIDCROSS_TYPE = "ID_GRIDCROSS_TYPE";
    }

    /// <summary>The link table that files plots and templates into library groups.</summary>
    internal static class PlotGroupPlot
    {
        internal const string PlotGroupPlotClassName = "PLT_PLOT_GROUP_PLOT";
        /// <summary>
        /// Plot.Parent selects link rows by FID_PLOT and reads FID_PLOT_GROUP from the first match.
        /// </summary>
        internal const string PlotFidAttribute = "FID_PLOT";
        internal const string PlotGroupFidAttribute = "FID_PLOT_GROUP";
        /// <summary>
        /// This is the same column name as StringTable.PRIORITY, by which LibraryContainer orders a
        /// group's items.
        /// </summary>
        internal const string PriorityAttribute = "PRIORITY";
    }
}
