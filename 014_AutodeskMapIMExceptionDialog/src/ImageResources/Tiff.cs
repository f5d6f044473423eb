using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Map.IM.ImageResources.Tiff
{
    /// <summary>
    /// Names of the program's tool and tree images.
    /// </summary>
    public enum TiffNames
    {
        BuiltIn_Collapse_24,
        BuiltIn_Expand_24,
        BuiltIn_DWF_16,
        BuiltIn_LINE_16,
        BuiltIn_MultiGeometry_16,
        BuiltIn_PointCloud_16,
        BuiltIn_Point_V16,
        BuiltIn_Polygon_16,
        BuiltIn_Query_16,
        BuiltIn_Raster_16,
        BuiltIn_SolidObject_16,
        BuiltIn_TIN_16,
        BuiltIn_Text_16,
        Minus16x16Transparent,
        Plus16x16Transparent,
        RUNSET_ZOOM_ON_CLICK,
        TB_GIS_ICON_FS_ADD_FROM_JOB,
        TB_GIS_ICON_FS_ADD_FROM_MAP,
        TiffImage24,
        TiffImage25,
        TiffImage26,
        TracingEndFeature,
        TracingHighlight,
        TracingRemove,
        TracingStartFeature,
        TracingStopFeature,
        TracingZoom,
        collapse,
        expand,
        lock_locked,
        lock_unlocked,
        LayerControlComboOverflow,
        MORE,
        // The administrator's (044) data model tree icons.
        CmAllLayers, CmAnnotationFC, CmAreaFC, CmAssociationClass, CmAssociations, CmAttributeTable,
        CmBusinessFeatureClass, CmDatabase, CmDomain, CmDomains, CmDynamicSegmentationAreaProperties,
        CmDynamicSegmentationLineProperties, CmDynamicSegmentationPointProperties,
        CmDynamicSegmentationRasterProperties, CmFeatureClass, CmIntersection, CmLabel, CmLabelFC, CmLabelStyle,
        CmLineFC, CmMasterViews, CmMeasure, CmNetworkTopology, CmNetworkTopologyUninitialized, CmNodeRule, CmObjectView,
        CmPlanarTopology, CmPlanarTopologyUninitialized, CmPointFC, CmRasterFC, CmTabularSchemaPlan, CmTopicFolder,
        CmTopologyClass, CmUtilityFolder,
        // The electric explorer's (076) tool, container and cross-section filter images.
        electiceexplorer, elec_segment, elec_duct, moted_phase, emodel_oh_switch, estructure_pole_ohos_exhi,
        mss_fiber_splice, modhv_circuit_sec, Plan_19_Highlight_Selection, Plan_20_zoom_to_selection,
        Plan_25_Clear_Selection, Plan_35_Source_Data, Plan_87_ReconfigureCircuit_Enabled,
        Plan_108_ReconfigurePhase_Enabled, Generic_57_Trace, Generic_78_Settings, NormalFeature,
        NormalFeatureNoColors, ConductorFilter, DuctFilter, DuctInDuct, DuctWithConductors, FiberFilter, PoleFilter,
        PoleWithConductors, SegmentDuctFilter, SegmentDuctWithConductors, TowerFilter, TowerWithConductors,
        // The cross-section template maintenance's (076) option step: tools, warning and segment icons.
        Choose, Remove, Highlight, Zoomtosite, tiffWarningYellow16x16, itemPending, itemDucts, itemDuct, itemDuctinduct, line,
        // The workflow administration's (084) priority buttons.
        LONG_ARROW_UP_medium, LONG_ARROW_DOWN_medium,
        // The connectivity explorer's (030) flow direction node.
        SymXY,
        // The group administration's (053) menu and tool-bar trees: a form node, the empty button and a folder.
        form, btn_empty, folder_create
    }

    /// <summary>
    /// Makes the program's images by name: an image file when the name is a path, else the
    /// image drawn for that name (a system icon at 16 pixels, or 24 when the name ends in 24),
    /// scaled to the screen's DPI when asked.
    /// </summary>
    public static class TiffFactory
    {
        public static Image GetImage(TiffNames name, bool dpiAware, bool themeSupportable)
        {
            return GetImage(name.ToString(), dpiAware, themeSupportable);
        }

        public static Image GetImage(string name, bool dpiAware, bool themeSupportable)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (File.Exists(name))
                return new Bitmap(name);
            int size = name.EndsWith("24", StringComparison.Ordinal) ? 24 : 16;
            if (dpiAware)
            {
                using (Graphics screen = Graphics.FromHwnd(IntPtr.Zero))
                {
                    size = (int)Math.Round(size * screen.DpiX / 96f);
                }
            }
            using (Bitmap icon = SystemIcons.Application.ToBitmap())
            {
                return new Bitmap(icon, size, size);
            }
        }
    }

    /// <summary>
    /// The image lists shared by trees and tool bars (one for the host's theme, one plain): an
    /// image is added to both, under its name, the first time its index is asked for.
    /// </summary>
    public static class TiffImageListProvider
    {
        private static readonly ImageList mPlain = NewList();
        private static readonly ImageList mThemed = NewList();

        private static ImageList NewList()
        {
            return new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        }

        public static ImageList GetImageList(bool themeSupportable)
        {
            return themeSupportable ? mThemed : mPlain;
        }

        public static int GetImageIndex(TiffNames name)
        {
            return GetImageIndex(name.ToString());
        }

        /// <summary>
        /// The index of the named image in both lists; -1 for no name.
        /// </summary>
        public static int GetImageIndex(string name)
        {
            if (string.IsNullOrEmpty(name))
                return -1;
            lock (mPlain)
            {
                int index = mPlain.Images.IndexOfKey(name);
                if (index < 0)
                {
                    mPlain.Images.Add(name, TiffFactory.GetImage(name, false, false));
                    mThemed.Images.Add(name, TiffFactory.GetImage(name, false, true));
                    index = mPlain.Images.IndexOfKey(name);
                }
                return index;
            }
        }
    }
}
