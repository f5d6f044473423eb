/*
 * Holds the instance names given to widgets that AddDefaultControls creates from a default type
 * under another name. Because the class inherits ApplicationDefinitionWidgetType, the type
 * constants such as ZOOMOUT and PAN can also be reached through it.
 */
namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetName : ApplicationDefinitionWidgetType
    {
        /// <summary>
        /// ZoomIn is the name of a ZoomOnClick widget with Factor 2.0.
        /// </summary>
        public const string ZOOMIN = "ZoomIn";
        public const string PREVIOUSVIEW = "PreviousView";
        public const string NEXTVIEW = "NextView";
        /// <summary>
        /// Names for the label-free copies that AddNoLabelWidget makes of existing widgets.
        /// </summary>
        public const string INITIALMAPVIEW_NOLABEL = "InitialMapViewNoLabel";
        public const string NEXTVIEW_NOLABEL = "NextViewNoLabel";
        public const string PAN_NOLABEL = "PanNoLabel";
        public const string PREVIOUSVIEW_NOLABEL = "PreviousViewNoLabel";
        public const string SELECT_NOLABEL = "SelectNoLabel";
        public const string ZOOM_NOLABEL = "ZoomNoLabel";
        public const string ZOOMIN_NOLABEL = "ZoomInNoLabel";
        public const string ZOOMOUT_NOLABEL = "ZoomOutNoLabel";
        public const string ZOOMTOSELECTION_NOLABEL = "ZoomToSelectionNoLabel";
        public const string SHOWOVERVIEWMAP = "ShowOverviewMap";
        public const string SHOWTASKWINDOW = "ShowTaskWindow";
        public const string SHOWLEGENDWINDOW = "ShowLegendWindow";
        public const string SHOWSELECTIONWINDOW = "ShowSelectionWindow";
        /// <summary>
        /// Names for status-bar widgets; each differs from its type's name, for example
        /// STATUSCURSORPOSITION is StatusCoords for a CursorPosition widget.
        /// </summary>
        public const string STATUSCURSORPOSITION = "StatusCoords";
        public const string STATUSSELECTIONINFO = "StatusSelection";
        public const string STATUSEDITABLESCALE = "StatusScale";
        public const string STATUSVIEWSIZE = "StatusViewSize";
        public const string STATUSSHOWOVERVIEWMAP = "StatusOverviewMap";
        public const string STATUSSHOWNAVIGATOR = "StatusNavigator";

    }
}
