using System;



using Xml = Autodesk.Gis.ObjectModels.ApplicationDefinition.Xml;

namespace Autodesk.Gis.ObjectModels.ApplicationDefinition
{
    public class ApplicationDefinitionWidgetType
    {
		/// <summary>
		/// These values are the widget type keys passed to the resource manager; entries marked
		/// Default Widget are created by default, though SelectionInfo is too, under a status bar
		/// name.
		/// </summary>
		public const string ABOUT = "About";//Default Widget
        public const string ACTIVITYINDICATOR = "ActivityIndicator";//Default Widget
        public const string BASEMAPSWITCHER = "BasemapSwitcher";//Default Widget
        public const string BUFFER = "Buffer";
        public const string BUFFERPANEL = "BufferPanel";//Default Widget
        public const string CLEARSELECTION = "ClearSelection";//Default Widget
        public const string CURSORPOSITION = "CursorPosition";//Default Widget
        public const string EDITABLESCALE = "EditableScale";//Default Widget
        public const string EXTENTHISTORY = "ExtentHistory";//Default Widget
        public const string FITTOWINDOW = "FitToWindow";//Default Widget
        public const string HELP = "Help";//Default Widget
        public const string INITIALMAPVIEW = "InitialMapView";//Default Widget
        public const string INVOKESCRIPT = "InvokeScript";//Default Widget
        public const string INVOKEURL = "InvokeURL";
        public const string KEEPSESSIONALIVE = "KeepSessionAlive";//Default Widget
        public const string LEGEND = "Legend";//Default Widget
        public const string MAPMENU = "MapMenu";//Default Widget
        public const string MAP = "Map";//Default Widget
        public const string MAPTIP = "Maptip";//Default Widget
        public const string MEASURE = "Measure";//Default Widget
        public const string FEATUREINFO = "FeatureInfo";//Default Widget
        public const string QUERY = "Query";//Default Widget
        public const string THEME = "Theme";//Default Widget
        public const string REDLINE = "Redline";//Default Widget
        public const string NAVIGATOR = "Navigator";//Default Widget
        public const string OVERVIEWMAP = "OverviewMap";//Default Widget
        public const string PAN = "Pan";//Default Widget
        public const string PRINT = "Print";//Default Widget
        public const string REFRESHMAP = "RefreshMap";//Default Widget
        public const string SAVEMAP = "SaveMap";//Default Widget
        public const string SEARCH = "Search";
        public const string SELECT = "Select";//Default Widget
        public const string SELECTIONPANEL = "SelectionPanel";//Default Widget
        public const string SELECTIONINFO = "SelectionInfo";
        public const string SELECTPOLYGON = "SelectPolygon";//Default Widget
        public const string SELECTRADIUS = "SelectRadius";//Default Widget
        public const string SELECTWITHIN = "SelectWithin";//Default Widget
        public const string TASKPANE = "TaskPane";//Default Widget
        public const string VIEWOPTIONS = "ViewOptions";//Default Widget
        public const string VIEWSIZE = "ViewSize";//Default Widget
        public const string ZOOM = "Zoom";//Default Widget
        public const string ZOOMONCLICK = "ZoomOnClick";//Default Widget
        public const string ZOOMOUT = "ZoomOut";//Default Widget
        public const string ZOOMTOSELECTION = "ZoomToSelection";//Default Widget
        public const string QUICKPLOT = "QuickPlot";//Default Widget
        public const string GOOGLESTREETVIEWER = "GoogleStreetViewer";//Default Widget


    }
}
