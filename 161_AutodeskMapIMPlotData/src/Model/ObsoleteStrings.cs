/*
 * Maps plot feature class names to the captions they used to carry, so a schema update can
 * recognise untouched captions and swap in localized ones. In each pair, Key is a resource key and
 * Value is the old English caption, and the dictionary is keyed by the feature class name that
 * pair belongs to.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Data.Model;

internal class ObsoleteStrings
{
  internal static readonly KeyValuePair<string, string> PLT_PLOT_MAP = new KeyValuePair<string, string>("fcPLT_PLOT_MAP", "Maps and placeholders");
  internal static readonly KeyValuePair<string, string> PLT_PLOT_GRID = new KeyValuePair<string, string>("fcPLT_PLOT_GRID", "Grid lines");
  internal static readonly KeyValuePair<string, string> PLT_PLOT_GRID_EXTLINE = new KeyValuePair<string, string>("fcPLT_PLOT_GRID_EXTLINE", "Grid / cross hair extension lines");
  internal static readonly KeyValuePair<string, string> PLT_PLOT_TBL = new KeyValuePair<string, string>("fcPLT_PLOT_TBL", "Plot labels");
  internal static readonly KeyValuePair<string, string> PLT_PLOT_DECORATION_TBL = new KeyValuePair<string, string>("fcPLT_PLOT_DECORATION_TBL", "Plot decoration labels");
  internal static readonly KeyValuePair<string, string> PLT_PLOT_GRID_EXTLINE_TBL = new KeyValuePair<string, string>("fcPLT_PLOT_GRID_EXTLINE_TBL", "Grid extension line labels");
  /// <summary>
  /// The static constructor fills this once with all six pairs, and Version10003 walks every entry
  /// in it.
  /// </summary>
  internal static Dictionary<string, KeyValuePair<string, string>> obsoleteFeatureClassCaptions = new Dictionary<string, KeyValuePair<string, string>>();

  static ObsoleteStrings()
  {
    // Dictionary.Add throws on a duplicate key, so each feature class name can appear here only
    // once.
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_MAP", ObsoleteStrings.PLT_PLOT_MAP);
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_GRID", ObsoleteStrings.PLT_PLOT_GRID);
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_GRID_EXTLINE", ObsoleteStrings.PLT_PLOT_GRID_EXTLINE);
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_TBL", ObsoleteStrings.PLT_PLOT_TBL);
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_DECORATION_TBL", ObsoleteStrings.PLT_PLOT_DECORATION_TBL);
    ObsoleteStrings.obsoleteFeatureClassCaptions.Add("PLT_PLOT_GRID_EXTLINE_TBL", ObsoleteStrings.PLT_PLOT_GRID_EXTLINE_TBL);
  }
}
