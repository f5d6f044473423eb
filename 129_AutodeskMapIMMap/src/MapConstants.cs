/*
 * Holds five shared string keys for map dialog toolbar buttons, each a distinct value under one
 * common dotted prefix.
 */
namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Defines shared constants.
	/// </summary>
	public class MapConstants
	{
        /// <summary>
        /// These are static readonly rather than const, so their values are read at run time, and
        /// other assemblies see a changed value without recompiling.
        /// </summary>
        public static readonly string MapDialog_ToolBarButton_TBInfoKey = "Autodesk.Map.IM.Map.MapDialog.TBInfoKey";
        public static readonly string MapDialog_ToolBarButton_TBDigitizeKey = "Autodesk.Map.IM.Map.MapDialog.TBDigitizeKey";
        public static readonly string MapDialog_ToolBarButton_TBCreateGeometryKey = "Autodesk.Map.IM.Map.MapDialog.TBCreateGeometryKey";
        public static readonly string MapDialog_ToolBarButton_TBConnectGeometryKey = "Autodesk.Map.IM.Map.MapDialog.TBConnectGeometryKey";
        public static readonly string MapDialog_ToolBarButton_TBCreateLabelKey = "Autodesk.Map.IM.Map.MapDialog.TBCreateLabelKey";
	}
}
