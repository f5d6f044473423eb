using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using log4net;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Forms.Basis;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Specifies Constants used in Plot Management Component
    /// </summary>
    public class PltComponentsConstants
    {
        /// <summary>
        /// Specifies the dictinary contains disabled toolbar buttons
        /// </summary>
        private static Autodesk.Map.IM.Collections.Generic.HashSet<string> disabledToolbarButtons;

        /// <summary>
        /// A single static set shared by every caller; changes made through this property affect
        /// all users of the class.
        /// </summary>
        public static Autodesk.Map.IM.Collections.Generic.HashSet<string> DisabledToolbarButtons
        {
            get { return disabledToolbarButtons; }
        }

        /// <summary>
        /// Specifies the dictinary contains disabled menus
        /// </summary>
        private static Hashtable disabledMenubar;
        /// <summary>
        /// Keys and values are the same menu key, so the table works as a set; Hashtable.Add throws
        /// on duplicate keys, so each key must appear once.
        /// </summary>
        public static Hashtable DisabledMenus
        {
            get { return disabledMenubar; }
        }

        /// <summary>
        /// The plot explorer icon
        /// </summary>
        public static readonly string PlotExplorerIcon = "PlotExplorer";
        /// <summary>
        /// The plot icon
        /// </summary>
        public static readonly string PlotIcon = "Plot";
        /// <summary>
        /// The batch plot icon
        /// </summary>
        public static readonly string BatchPlotIcon = "BatchPlot";
        /// <summary>
        /// The print icon
        /// </summary>
        public static readonly string PrintIcon = "Print";
        /// <summary>
        /// The preview plot icon
        /// </summary>
        public static readonly string PreviewPlotIcon = "PreviewPlot";
        /// <summary>
        /// The create new plot icon
        /// </summary>
        public static readonly string CreateNewPlotIcon = "CreateNewPlot";
        /// <summary>
        /// The edit plot icon
        /// </summary>
        public static readonly string EditPlotIcon = "EditPlot";
        /// <summary>
        /// The set island map icon
        /// </summary>
        public static readonly string SetIslandMapIcon = "SetIslandMap";
        /// <summary>
        /// The remove island map icon
        /// </summary>
        public static readonly string RemoveIslandMapIcon = "RemoveIslandMap";
        /// <summary>
        /// The active plot options icon
        /// </summary>
        public static readonly string ActivePlotOptionsIcon = "ActivePlotOptions";
        /// <summary>
        /// The plot folder icon
        /// </summary>
        public static readonly string PlotFolderIcon = "PlotFolder";
        /// <summary>
        /// The plot template folder icon
        /// </summary>
        public static readonly string PlotTemplateFolderIcon = "PlotTemplateFolder";
        /// <summary>
        /// The plot template sub folder icon
        /// </summary>
        public static readonly string PlotTemplateSubFolderIcon = "PlotTemplateSubFolder";
        /// <summary>
        /// The plot template file icon
        /// </summary>
        public static readonly string PlotTemplateFileIcon = "PlotTemplateFile";
        /// <summary>
        /// The plot file icon
        /// </summary>
        public static readonly string PlotFileIcon = "PlotFile";
        /// <summary>
        /// The legend icon
        /// </summary>
        public static readonly string LegendIcon = "PlotLegend";
        /// <summary>
        /// The map placeholder icon
        /// </summary>
        public static readonly string MapPlaceholderIcon = "PlotMapPlaceholder";
        /// <summary>
        /// The north arrow icon
        /// </summary>
        public static readonly string NorthArrowIcon = "PlotNorthArrow";
        /// <summary>
        /// The scale bar icon
        /// </summary>
        public static readonly string ScalebarIcon = "PlotScaleBar";
        /// <summary>
        /// The image icon
        /// </summary>
        public static readonly string ImageIcon = "Picture";
        /// <summary>
        /// The decoration icon
        /// </summary>
        public static readonly string DecorationIcon = "PlotDecoration";

        /// <summary>
        /// Initializes the <see cref="PltComponentsConstants"/> class.
        /// </summary>
        static PltComponentsConstants()
        {
            // Filled once in the static constructor; entries are the delete, add-new, info,
            // connect-geometry, create-geometry, digitize and create-label toolbar keys.
            disabledToolbarButtons = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();
            disabledToolbarButtons.Add(BasisDialog.ToolBarButton_DeleteKey);
            disabledToolbarButtons.Add(BasisDialog.ToolBarButton_AddNewKey);
            disabledToolbarButtons.Add(MapConstants.MapDialog_ToolBarButton_TBInfoKey);
            disabledToolbarButtons.Add(MapConstants.MapDialog_ToolBarButton_TBConnectGeometryKey);
            disabledToolbarButtons.Add(MapConstants.MapDialog_ToolBarButton_TBCreateGeometryKey);
            disabledToolbarButtons.Add(MapConstants.MapDialog_ToolBarButton_TBDigitizeKey);
            disabledToolbarButtons.Add(MapConstants.MapDialog_ToolBarButton_TBCreateLabelKey);

            // Only delete, copy/paste and reference-records menu items are listed.
            disabledMenubar = new Hashtable();
            disabledMenubar.Add(BasisDialog.MenuItem_DeleteKey, BasisDialog.MenuItem_DeleteKey);
            disabledMenubar.Add(BasisDialog.MenuItem_CopyPasteKey, BasisDialog.MenuItem_CopyPasteKey);
            disabledMenubar.Add(BasisDialog.MenuItem_ReferenceRecordsKey, BasisDialog.MenuItem_ReferenceRecordsKey);
        }
    }
}
