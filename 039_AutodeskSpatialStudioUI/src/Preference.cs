/*
 * Defines the program's settings as static, typed property objects grouped into nested classes by
 * UI area, with application window, color dialog and site settings at the top level. Every public
 * property returns a private static field that was created with its default value, so all callers
 * share one object per setting. Colors are held as strings made by Conversion.ColorToString, and a
 * list view mode is held as an enum name string. Each nested class has its own static field
 * initializers, which run independently of the other classes.
 */
using Autodesk.Spatial.Studio.UI.PreferenceFramework;

namespace Autodesk.Spatial.Studio.UI
{
    /// <summary>
    /// Nested classes only group settings by name, so a setting is reached through its path, for
    /// example Preference.MapEditor.SplitPosition, and equal member names in different nested
    /// classes are distinct settings.
    /// </summary>
    public class Preference
    {
        public class LayerEditor
        {
            public class LayerPreview
            {
                public static StringProperty BackgroundColor { get { return backgroundColor; } }
                /// <summary>
                /// The white default is stored as the string Conversion.ColorToString returns, so
                /// code reading it back needs the matching conversion to get a Color.
                /// </summary>
                static StringProperty backgroundColor = new StringProperty(Conversion.ColorToString(System.Drawing.Color.White));
            }

            public class LayerEditorPreview
            {
                // splitter distance from top
                public static IntProperty SplitPosition { get { return splitPosition; } }
                /// <summary>
                /// Same default as MapEditorPreview's splitter, 225, but a separate field, so
                /// changing one leaves the other alone.
                /// </summary>
                static IntProperty splitPosition = new IntProperty(225);
            }
            public static BoolProperty PropertiesExpanded { get { return propertiesExpanded; } }
            static BoolProperty propertiesExpanded = new BoolProperty(true);
            public static BoolProperty StyleExpanded { get { return styleExpanded; } }
            static BoolProperty styleExpanded = new BoolProperty(true);
            public static IntProperty StyleLabelSizeContext { get { return styleLabelSizeContext; } }
            /// <summary>
            /// The size-context defaults for labels and points are both 1, and the label, point and
            /// line/area border unit defaults are all 4; each is its own field and can be changed
            /// independently.
            /// </summary>
            static IntProperty styleLabelSizeContext = new IntProperty(1);
            public static IntProperty StyleLabelDefaultUnits { get { return styleLabelDefaultUnits; } }
            static IntProperty styleLabelDefaultUnits = new IntProperty(4);
            public static IntProperty StylePointSizeContext { get { return stylePointSizeContext; } }
            static IntProperty stylePointSizeContext = new IntProperty(1);
            public static IntProperty StylePointDefaultUnits { get { return stylePointDefaultUnits; } }
            static IntProperty stylePointDefaultUnits = new IntProperty(4);
            public static IntProperty StyleLineAreaBorderDefaultUnits { get { return styleLineAreaBorderDefaultUnits; } }
            static IntProperty styleLineAreaBorderDefaultUnits = new IntProperty(4);
        }
        public class Forms
        {
            public static StringArrayProperty LocationByType { get { return locationByType; } }
            /// <summary>
            /// Starts from an empty array rather than null.
            /// </summary>
            static StringArrayProperty locationByType = new StringArrayProperty(new string[] { });
        }
        public class ImageCatalogPublisher
        {
            public static BoolProperty CreateRasterCatalogsExpanded { get { return createRasterCatalogsExpanded; } }
            static BoolProperty createRasterCatalogsExpanded = new BoolProperty(true);
            public static BoolProperty SelectImagesExpanded { get { return selectImagesExpanded; } }
            static BoolProperty selectImagesExpanded = new BoolProperty(true);
            // splitter distance from left
            public static IntProperty SplitPosition { get { return splitPosition; } }
            /// <summary>
            /// Same name as the preview splitters but a separate setting; its default, 360, matches
            /// the map and web layout editors' left splitters.
            /// </summary>
            static IntProperty splitPosition = new IntProperty(360);
        }
        public class MapEditor
        {
            public class MapEditorPreview
            {
                // splitter distance from top
                public static IntProperty SplitPosition { get { return splitPosition; } }
                static IntProperty splitPosition = new IntProperty(225);
            }
            public static BoolProperty PropertiesExpanded { get { return propertiesExpanded; } }
            static BoolProperty propertiesExpanded = new BoolProperty(true);
            public static BoolProperty LayersExpanded { get { return layersExpanded; } }
            static BoolProperty layersExpanded = new BoolProperty(true);
            // splitter distance from left
            public static IntProperty SplitPosition { get { return splitPosition; } }
            static IntProperty splitPosition = new IntProperty(360);
        }
        public class SiteExplorer
        {
            /// <summary>
            /// Of the site explorer switches, confirm-delete and open-layer start true, while
            /// sort-by-type and open-data-source start false.
            /// </summary>
            public static BoolProperty SortByType { get { return sortByType; } }
            static BoolProperty sortByType = new BoolProperty(false);
            public static BoolProperty ConfirmResourceDelete { get { return confirmResourceDelete; } }
            static BoolProperty confirmResourceDelete = new BoolProperty(true);
            public static BoolProperty OpenDataSource { get { return openDataSource; } }
            static BoolProperty openDataSource = new BoolProperty(false);
            public static BoolProperty OpenLayer { get { return openLayer; } }
            static BoolProperty openLayer = new BoolProperty(true);
            public static IntProperty Width { get { return width; } }
            static IntProperty width = new IntProperty(240);
        }
        public class WebLayoutEditor
        {
            // splitter distance from left
            public static IntProperty SplitPosition { get { return splitPosition; } }
            static IntProperty splitPosition = new IntProperty(360);
            public static StringProperty CommandListViewMode { get { return commandListViewMode; } }
            /// <summary>
            /// View.LargeIcon.ToString() gives the enum member's name, "LargeIcon", so the mode is
            /// stored as text rather than as the enum value.
            /// </summary>
            static StringProperty commandListViewMode = new StringProperty(System.Windows.Forms.View.LargeIcon.ToString());
        }
        public class OpenResourceDialogForm
        {
            public static StringProperty InitialFolder { get { return initialFolder; } }
            /// <summary>
            /// The escaped literal holds the three-character root path C:\.
            /// </summary>
            static StringProperty initialFolder = new StringProperty("C:\\");
        }
        public class DwgLoadProcedure
        {
            public static StringArrayProperty DefaultDriveAliases { get { return defaultDriveAliases; } }
            /// <summary>
            /// The default list has one entry, the text C=C:\, a letter and a path joined by an
            /// equals sign.
            /// </summary>
            static StringArrayProperty defaultDriveAliases = new StringArrayProperty(new string[] { "C=C:\\" });
        }
        public class Symbols
        {
            public static StringProperty DefaultFillColor { get { return defaultFillColor; } }
            /// <summary>
            /// Symbol fill defaults to light gray and edge to black, both stored as strings from
            /// Conversion.ColorToString.
            /// </summary>
            static StringProperty defaultFillColor = new StringProperty(Conversion.ColorToString(System.Drawing.Color.LightGray));
            public static StringProperty DefaultEdgeColor { get { return defaultEdgeColor; } }
            static StringProperty defaultEdgeColor = new StringProperty(Conversion.ColorToString(System.Drawing.Color.Black));
        }
        //app window
        public const int UnknownAppWindowIntSetting = -1;
        public static BoolProperty AppMaximized { get { return appMaximized; } }
        static BoolProperty appMaximized = new BoolProperty(false);
        public static IntProperty AppLeft { get { return appLeft; } }
        /// <summary>
        /// Left, top, width and height all default to UnknownAppWindowIntSetting, -1, so all four
        /// start equal to that constant rather than to real screen coordinates.
        /// </summary>
        static IntProperty appLeft = new IntProperty(UnknownAppWindowIntSetting);
        public static IntProperty AppTop { get { return appTop; } }
        static IntProperty appTop = new IntProperty(UnknownAppWindowIntSetting);
        public static IntProperty AppWidth { get { return appWidth; } }
        static IntProperty appWidth = new IntProperty(UnknownAppWindowIntSetting);
        public static IntProperty AppHeight { get { return appHeight; } }
        static IntProperty appHeight = new IntProperty(UnknownAppWindowIntSetting);
        //app color dialog
        public static IntArrayProperty CustomColors { get { return customColors; } }
        /// <summary>
        /// Unlike the string array settings, whose defaults are empty arrays, the custom color list
        /// is constructed with null as its default.
        /// </summary>
        static IntArrayProperty customColors = new IntArrayProperty(null);
        public static StringProperty DefaultCoordinateSystem { get { return defaultCoordinateSystem; } }
        static StringProperty defaultCoordinateSystem = new StringProperty("LL84");
        public static StringProperty LastSite { get { return lastSite; } }
        /// <summary>
        /// LastSite starts as an empty string and RecentSites as an empty array, so neither holds a
        /// site until one is stored.
        /// </summary>
        static StringProperty lastSite = new StringProperty("");
        public static StringArrayProperty RecentSites { get { return recentSites; } }
        static StringArrayProperty recentSites = new StringArrayProperty(new string[] { });
        public static StringProperty FeatureExtenderName { get { return featureExtenderName; } }
        static StringProperty featureExtenderName = new StringProperty("Autodesk.Extender.1.0");
        public static StringProperty PrintLayoutSchemaName { get { return printLayoutSchemaName; } }
        static StringProperty printLayoutSchemaName = new StringProperty("AwPrintLayout-1.0.0.xsd");
    }
}
