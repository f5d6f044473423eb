using System;
using System.Drawing;

namespace Autodesk.Map.IM.ImageResources.Desktop
{
    /// <summary>
    /// Names of the program's desktop window icons.
    /// </summary>
    public enum IconNames
    {
        EditPropertiesColor,
        GeneralCommandDropDownIcon,
        SqlSheet,
        ShapeAxis,
        Report_DesignWindow,
        Core_New,
        Core_OpenFolder,
        Core_Save,
        Core_PrintPreview,
        Core_Print,
        Report_Text,
        Report_Database,
        Layout_Line,
        Report_Picture,
        Chart_WizardBar,
        // The names the forms framework (016) shows its windows, dialogs and tree nodes with.
        IconMainWindow, ACMDesktop, App_Logo_16x16x32, Applicationicon, NIL_ICON, Dialog, PreviewWindow, SettingsIcon,
        DialogIconMap3d, DialogIconMap3dOem, DialogIconMap3dFNo3, DialogIconTeigha2, DialogIconTeigha2Geopkg, DialogIconTeigha2GeopkgFNo3,
        Map16x16, WebMap16x16, Address16x16, MapElectricDB16x16, MapFireDB16x16, MapWebMobileProximity16x16,
        Icon_Logo_UM_16Pixel, Icon_Logo_NM_16Pixel, Icon_Logo_FM_16Pixel, Icon_Logo_TM_16Pixel, Icon_Logo_RM_16Pixel, Icon_Logo_FI_16Pixel,
        TopobaseSystemUser, IndustryModelServer, ArrowBlueN, ArrowBlueS, OpenInBrowser,
        Property, CadastralStatusBar, Network, Topology, Workflow, LogicsLite,
        // The names the industry model editor (134) shows its window and tree nodes with.
        ADSK_Genuine, AppICON, ApplicationImportToplogy, DataView, DomainEntry, EditDB, EditDataTable, EditLiteDBLibrary, EditRelationObject, EditTopic, FeatureClass, FeatureObject, Help_Index, IndexIcon, LRS, Layers, MetadataConstraintsComplete, MetadataTableField, Models, Module, RepresentationOfBarriersIntersections, RepresentationOfLinearReferencingSystems, SpreadSheet, SpreadSheets, Step, StructureHistory, Variable, Versioning_Topic, Versioning_Topologies,
        // The names the forms manager (065) shows its workspace dialogs with.
        DesktopIconFormTitle, IMDCIconFormTitle, ServerIconFormTitle, DWFViewerIconFormTitle, SmallWorkspace,
        // The names the job manager (108) shows its window and tool buttons with.
        Window_Explorer_Jobs, ApplyState, CreateJob, DeleteJob, UnDo_Icon, EditJob, Map_Select, Map_Select2, Undo, Hightlight, HightlightBlock,
        // The name the administrator (044) shows its job chooser with.
        IMOpenMapViewIconName,
        // The names the wizard window (120) shows its icon with.
        MapDesign, FDO,
        // The names the electric explorer (076) shows its tool buttons, containers and cross-section items with.
        ClearAllFeatureContainer, AutoZoomSelectedGraphicalObject, HighlightSelectedGraphicalObject, SelectFromMap,
        SelectFromTrace, Preferences, ReconfigureLogicalElectricCircuit_, ReconfigureLogicalElectricCircuit_Alert_,
        ConfigurePhaseForLogicalCircuit_, RepairInvalidPhases_Alert_, Icon_IconForNotExistsingProperty,
        Segment_Conductor_Connected, Segment_Conductor_Connected_Structure, Segment_Conductor_Connected_Structure_Topology,
        Segment_Conductor_Connected_Topology, Segment_Connected_Structure_Internals, Segment_Device, Segment_Device_Connected,
        Segment_Device_Connected_Structure, Segment_Device_Structure, Segment_Structure, Segment_Structure_Connected,
        csdecoration, csdecoration_polygon, csdecoration_polyline,
        // and its workflows (076) with.
        PaintRole_Base, DrawShapeFitInside_Base, Cs02, Cs0201,
        // The names the electric CE workflows (101) show their report and house-connection workflows with.
        ReportingReports, GeodatabaseHouseConnectionTool,
        // The names the job explorer (108) shows its lock, unlock, conflict-check and posting actions with.
        LockEdit, LockOpenEdit, Merge, Checked,
        // The names the profile module (066) shows its forms and selection buttons with.
        TB_PROFILE, InvalidForm, TB_PROFILE_SELECT_START, TB_PROFILE_SELECT_END, TB_PROFILE_SELECT_INTERMEDIATE,
        // The names the plot capture rectangle (046) marks its scale, rotate and move grips with.
        PlotCaptureScale, PlotCaptureRotate, PlotCaptureMove,
        // The name the plot explorer (046) shows its remove-all-texts action with.
        Edit_DeletePlotText
    }

    /// <summary>
    /// The program's desktop window icons, drawn from the system icons.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// Gets a new icon of the given name for a window's title bar.
        /// </summary>
        public static Icon GetWindowIcon(IconNames name)
        {
            if (!Enum.IsDefined(typeof(IconNames), name))
                throw new ArgumentOutOfRangeException(nameof(name));
            return (Icon)SystemIcons.Application.Clone();
        }

        /// <summary>
        /// Gets a new icon for a window's title bar by its resource name. A name of the IconNames
        /// gets that icon; any other name (the programs' own icon names) gets the program icon.
        /// </summary>
        public static Icon GetWindowIcon(string name)
        {
            IconNames iconName;
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out iconName) && Enum.IsDefined(typeof(IconNames), iconName))
            {
                return GetWindowIcon(iconName);
            }
            return (Icon)SystemIcons.Application.Clone();
        }

        /// <summary>Gets a new icon of the given name.</summary>
        public static Icon GetIcon(IconNames name) => GetWindowIcon(name);

        /// <summary>Gets a new icon of the given name in the given size (for example 16).</summary>
        public static Icon GetIcon(IconNames name, int size)
        {
            // The system icon has no image of every size, so it is drawn at the size asked.
            using (Icon icon = GetWindowIcon(name))
            using (Bitmap image = icon.ToBitmap())
            using (Bitmap sized = new Bitmap(image, size, size))
                return Icon.FromHandle(sized.GetHicon());
        }

        /// <summary>The up and down arrows in 16 and 32 pixels (the administrator's (044) rule base order buttons).</summary>
        public static Icon Up16 => GetIcon(IconNames.ArrowBlueN, 16);
        public static Icon Up32 => GetIcon(IconNames.ArrowBlueN, 32);
        public static Icon Down16 => GetIcon(IconNames.ArrowBlueS, 16);
        public static Icon Down32 => GetIcon(IconNames.ArrowBlueS, 32);

        /// <summary>The plot capture rectangle's grip icons in 32 pixels.</summary>
        public static Icon PlotCaptureScale32 => GetIcon(IconNames.PlotCaptureScale, 32);
        public static Icon PlotCaptureRotate32 => GetIcon(IconNames.PlotCaptureRotate, 32);
        public static Icon PlotCaptureMove32 => GetIcon(IconNames.PlotCaptureMove, 32);

        /// <summary>Gets a new icon by its resource name, as GetWindowIcon(string).</summary>
        public static Icon GetIcon(string name) => GetWindowIcon(name);

        /// <summary>Gets a new icon of the given icon drawn at the given size (the spatial settings control (171) and
        /// the job settings panel (044) size their error providers' icons with it).</summary>
        public static Icon ResizeIcon(Icon icon, Size size)
        {
            if (icon == null)
                throw new ArgumentNullException(nameof(icon));
            using (Bitmap image = icon.ToBitmap())
            using (Bitmap sized = new Bitmap(image, size))
                return Icon.FromHandle(sized.GetHicon());
        }

        /// <summary>Tells whether an icon of the given name (one of the IconNames) exists.</summary>
        public static bool IconExists(string name)
        {
            IconNames iconName;
            return !string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out iconName) && Enum.IsDefined(typeof(IconNames), iconName);
        }
    }
}
