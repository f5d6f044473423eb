/*
 * Keeps the studio's user settings as static fields, one per setting, each built from a
 * PreferenceFramework property type (bool, int, string, string array, int array or string pair
 * array) and given its default value. Every public static property only returns its field, so
 * callers read and change settings through these getters, grouped by editor or dialog in nested
 * classes. Each nested class is a separate type with its own static initialization, so its
 * defaults are computed no later than the first use of that group, and apart from the outer class.
 * Enum-valued defaults are stored as member names, except the size-context and length-unit
 * settings, which are stored as integers.
 */
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Autodesk.MisaLor.Studio.UI.PreferenceFramework;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// Only static members are declared here, so settings are reached through the type name, and an
    /// instance of Preference gives no access to any of them.
    /// </summary>
    public class Preference
    {
        /// <summary>
        /// Marker default used by the four window position and size settings below; while one of
        /// them still equals -1 it has not been replaced, which a caller can test before restoring
        /// a window's bounds.
        /// </summary>
        public const int UnknownAppWindowIntSetting = -1;

        //Application Window----------------------------------------------------//
        //privates------------
        private static BoolProperty appMaximized = new BoolProperty(false);
        /// <summary>
        /// Left, top, width and height are four independent settings plus the maximized flag, so
        /// any one of them can still hold the -1 marker while the others carry real values.
        /// </summary>
        private static IntProperty appLeft = new IntProperty(UnknownAppWindowIntSetting);
        private static IntProperty appTop = new IntProperty(UnknownAppWindowIntSetting);
        private static IntProperty appWidth = new IntProperty(UnknownAppWindowIntSetting);
        private static IntProperty appHeight = new IntProperty(UnknownAppWindowIntSetting);
        //public--------------
        public static BoolProperty AppMaximized
        {
            // The getter neither creates nor resets anything; it hands back the field as
            // initialized or as later changed.
            get { return Preference.appMaximized; }
        }
        public static IntProperty AppLeft
        {
            get { return Preference.appLeft; }
        }
        public static IntProperty AppTop
        {
            get { return Preference.appTop; }
        }
        public static IntProperty AppWidth
        {
            get { return Preference.appWidth; }
        }
        public static IntProperty AppHeight
        {
            get { return Preference.appHeight; }
        }
        //------------------------------------------------------------------------//

        //Common-----------------------------------------------------------------//
        //privates------------
        //ColorDlg
        private static IntArrayProperty customColors = new IntArrayProperty(null);
        //NewResourceDlg
        private static StringProperty defaultCoordinateSystem = new StringProperty(string.Empty);
        //SelectCSDlg
        private static StringPairArrayProperty expressionBuilderKeys = new StringPairArrayProperty(new string[0], new string[0]);
        //SelectResourceDlg
        private static StringArrayProperty recentSites = new StringArrayProperty(new string[0]);
        //SelectWMSServerDlg
        private static StringArrayProperty recentWMSServerUrls = new StringArrayProperty(new string[0]);
        //SelectWFSServerDlg
        private static StringArrayProperty recentWFSServerUrls = new StringArrayProperty(new string[0]);
        //ResourcePreviewDlg
        private static StringProperty printLayoutSchemaName = new StringProperty("PrintLayout-1.0.0.xsd");
        //common
        private static StringProperty symbolDefinitionSchemaName = new StringProperty("SymbolDefinition-1.1.0.xsd");
        private static BoolProperty useBasicLayout = new BoolProperty(false);
        /// <summary>
        /// The timeout default is stored as the integer written here; this class applies no
        /// conversion or range check to it or to the other numeric settings.
        /// </summary>
        private static IntProperty httpTimeout = new IntProperty(300000);
        private static BoolProperty httpAllowWriteStreamBuffering = new BoolProperty(false);
        /// <summary>
        /// The warning limit is likewise a bare integer, and its meaning depends only on how
        /// readers of UploadSizeWarningLimit compare against it.
        /// </summary>
        private static IntProperty uploadSizeWarningLimit = new IntProperty(80);

        //public---------------
        //ColorDlg
        public static IntArrayProperty CustomColors
        {
            // The field behind this getter starts from a null default, whereas the other array
            // settings in this class start from empty arrays, so readers should handle null before
            // anything has been stored.
            get { return Preference.customColors; }
        }

        //NewResourceDlg
        public static StringProperty DefaultCoordinateSystem
        {
            get { return Preference.defaultCoordinateSystem; }
        }

        //SelectCSDlg
        public static StringPairArrayProperty ExpressionBuilderKeys
        {
            // Its default is a pair of empty string arrays passed as two constructor arguments, so
            // before anything is stored the setting has zero keys and zero values.
            get { return Preference.expressionBuilderKeys; }
        }

        //SelectResourceDlg
        public static StringArrayProperty RecentSites
        {
            // Starts as an empty array rather than null, so zero recent sites are listed until one
            // is stored; the WMS and WFS URL lists below start the same way.
            get { return Preference.recentSites; }
        }

        //SelectWMSServerDlg
        public static StringArrayProperty RecentWMSServerUrls
        {
            get { return Preference.recentWMSServerUrls; }
        }

        //SelectWFSServerDlg
        public static StringArrayProperty RecentWFSServerUrls
        {
            get { return Preference.recentWFSServerUrls; }
        }

        //ResourcePreviewDlg
        public static StringProperty PrintLayoutSchemaName
        {
            // The default is a bare schema file name with no path; the symbol definition schema
            // name below is set up the same way.
            get { return Preference.printLayoutSchemaName; }
        }

        //commom
        public static StringProperty SymbolDefinitionSchemaName
        {
            get { return Preference.symbolDefinitionSchemaName; }
        }

        public static BoolProperty UseBasicLayout
        {
            get { return Preference.useBasicLayout; }
        }

        public static IntProperty HttpTimeout
        {
            get { return Preference.httpTimeout; }
        }

        public static BoolProperty HttpAllowWriteStreamBuffering
        {
            get { return Preference.httpAllowWriteStreamBuffering; }
        }

        public static IntProperty UploadSizeWarningLimit
        {
            get { return Preference.uploadSizeWarningLimit; }
        }

        //------------------------------------------------------------------------//

        //Layer Definition Editor ------------------------------------------------//
        public class LayerEditor
        {
            //privates------------
            private static BoolProperty enhancedStyle = new BoolProperty(true);
            private static BoolProperty propertiesExpanded = new BoolProperty(true);
            private static BoolProperty styleExpanded = new BoolProperty(true);
            private static BoolProperty watermarkExpanded = new BoolProperty(true);
            /// <summary>
            /// Readers get the name of a PanelViewMode member as text and must parse it back; every
            /// editor group below keeps its own copy of this Split default, so changing one
            /// editor's mode leaves the others alone.
            /// </summary>
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            /// <summary>
            /// Outer splitter default of 360, kept apart from the 225 used by LayerEditorPreview
            /// below, so the editor's main and preview splitters are stored independently.
            /// </summary>
            private static IntProperty splitPosition = new IntProperty(360);
            /// <summary>
            /// The default is the numeric value of the enum member, so it changes if
            /// SizeContext is renumbered, unlike the name-based panel view mode.
            /// </summary>
            private static IntProperty styleLabelSizeContext = new IntProperty((int)SizeContext.MapUnits);
            /// <summary>
            /// Picks the default unit from the region current when LayerEditor is initialized: a
            /// region whose IsMetric is true gets Millimeters, any other gets Inches, stored as the
            /// enum's integer value. A later region change does not alter this default, because the
            /// field initializer runs once for the type.
            /// </summary>
            private static IntProperty styleLabelDefaultUnits = new IntProperty((int)(RegionInfo.CurrentRegion.IsMetric ? LengthUnit.Millimeters : LengthUnit.Inches));
            private static IntProperty stylePointSizeContext = new IntProperty((int)SizeContext.MapUnits);
            /// <summary>
            /// The same regional choice as the label units, evaluated again for its own field, so
            /// point units and label units start equal but are changed independently.
            /// </summary>
            private static IntProperty stylePointDefaultUnits = new IntProperty((int)(RegionInfo.CurrentRegion.IsMetric ? LengthUnit.Millimeters : LengthUnit.Inches));
            private static IntProperty styleLineAreaBorderDefaultUnits = new IntProperty((int)(RegionInfo.CurrentRegion.IsMetric ? LengthUnit.Millimeters : LengthUnit.Inches));
            /// <summary>
            /// The line/area border pair is declared units first and size context second, the
            /// reverse of the label and point pairs; initializers run in textual order, but none of
            /// these reads another, so the order has no effect.
            /// </summary>
            private static IntProperty styleLineAreaBorderSizeContext = new IntProperty((int)SizeContext.MapUnits);

            //publics--------------
            public static BoolProperty EnhancedStyle
            {
                get { return Preference.LayerEditor.enhancedStyle; }
            }

            public static BoolProperty PropertiesExpanded
            {
                get { return Preference.LayerEditor.propertiesExpanded; }
            }

            public static BoolProperty StyleExpanded
            {
                get { return Preference.LayerEditor.styleExpanded; }
            }

            public static BoolProperty WatermarkExpanded
            {
                get { return Preference.LayerEditor.watermarkExpanded; }
            }

            public static StringProperty PanelViewMode
            {
                get { return Preference.LayerEditor.panelViewMode; }
            }

            public static IntProperty SplitPosition
            {
                get { return Preference.LayerEditor.splitPosition; }
            }

            public static IntProperty StyleLabelSizeContext
            {
                get { return Preference.LayerEditor.styleLabelSizeContext; }
            }

            public static IntProperty StyleLabelDefaultUnits
            {
                // The short name resolves to LayerEditor's own field, the same one the qualified
                // form in the other getters reaches.
                get { return styleLabelDefaultUnits; }
            }

            public static IntProperty StylePointSizeContext
            {
                get { return Preference.LayerEditor.stylePointSizeContext; }
            }

            public static IntProperty StylePointDefaultUnits
            {
                get { return Preference.LayerEditor.stylePointDefaultUnits; }
            }

            public static IntProperty StyleLineAreaBorderDefaultUnits
            {
                get { return Preference.LayerEditor.styleLineAreaBorderDefaultUnits; }
            }

            public static IntProperty StyleLineAreaBorderSizeContext
            {
                get { return Preference.LayerEditor.styleLineAreaBorderSizeContext; }
            }

            //-------------------------------
            public class LayerPreview
            {
                //privates------------
                private static StringProperty backgroundColor = new StringProperty(Conversion.ColorToString(Color.White));

                //publics--------------
                public static StringProperty BackgroundColor
                {
                    // White is turned into text once, by Conversion.ColorToString, when
                    // LayerPreview is initialized, so the setting holds a string and readers
                    // convert it back to a Color.
                    get { return Preference.LayerEditor.LayerPreview.backgroundColor; }
                }
            }

            /// <summary>
            /// Holds only the preview splitter; as its own nested type, its field is initialized
            /// apart from LayerPreview's background color.
            /// </summary>
            public class LayerEditorPreview
            {
                //privates------------
                private static IntProperty splitPosition = new IntProperty(225);

                //publics-------------
                public static IntProperty SplitPosition
                {
                    get { return Preference.LayerEditor.LayerEditorPreview.splitPosition; }
                }
            }
        }
        //-----------------------------------------------------------------------//

        //Forms-----------------------------------------------------------------//
        public class Forms
        {
            //privates---------
            private static StringArrayProperty locationByType = new StringArrayProperty(new string[0]);

            //publics----------
            public static StringArrayProperty LocationByType
            {
                // A single string array shared by all form types; its default is empty, so no form
                // has a stored location until an entry is written.
                get { return Preference.Forms.locationByType; }
            }
        }
        //-----------------------------------------------------------------------//

        //Image Catalog Publisher-----------------------------------------------//
        public class ImageCatalogPublisher
        {
            //privates------------
            private static BoolProperty createRasterCatalogsExpanded = new BoolProperty(true);
            /// <summary>
            /// ImageCatalogPublisher repeats LayerEditor's expanded, view-mode and split defaults
            /// in fields of its own, so neither editor's values affect the other's.
            /// </summary>
            private static BoolProperty selectImagesExpanded = new BoolProperty(true);
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            private static IntProperty splitPosition = new IntProperty(360);

            //publics-----------
            public static BoolProperty CreateRasterCatalogsExpanded
            {
                get { return Preference.ImageCatalogPublisher.createRasterCatalogsExpanded; }
            }

            public static BoolProperty SelectImagesExpanded
            {
                get { return selectImagesExpanded; }
            }

            public static StringProperty PanelViewMode
            {
                get { return Preference.ImageCatalogPublisher.panelViewMode; }
            }

            public static IntProperty SplitPosition
            {
                get { return Preference.ImageCatalogPublisher.splitPosition; }
            }
        }
        //-----------------------------------------------------------------------//
        
        //Map Definition Editor--------------------------------------------------//
        public class MapEditor
        {
            //privates------------
            private static BoolProperty propertiesExpanded = new BoolProperty(true);
            /// <summary>
            /// All of the map editor's section flags default to true, so every section starts
            /// expanded.
            /// </summary>
            private static BoolProperty layersExpanded = new BoolProperty(true);
            private static BoolProperty baseMapExpanded = new BoolProperty(true);
            private static BoolProperty watermarkExpanded = new BoolProperty(true);
            private static BoolProperty precacheTilesExpanded = new BoolProperty(true);
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            private static IntProperty splitPosition = new IntProperty(360);

            //publics-------------
            public static BoolProperty PropertiesExpanded
            {
                get { return Preference.MapEditor.propertiesExpanded; }
            }

            public static BoolProperty LayersExpanded
            {
                get { return Preference.MapEditor.layersExpanded; }
            }

            public static BoolProperty BaseMapExpanded
            {
                get { return Preference.MapEditor.baseMapExpanded; }
            }

            /// <summary>
            /// The getters come in a different order from the fields, with PrecacheTiles before
            /// Watermark; each returns the field of its own name, so the order changes nothing.
            /// </summary>
            public static BoolProperty PrecacheTilesExpanded
            {
                get { return Preference.MapEditor.precacheTilesExpanded; }
            }

            public static BoolProperty WatermarkExpanded
            {
                get { return Preference.MapEditor.watermarkExpanded; }
            }

            public static StringProperty PanelViewMode
            {
                get { return Preference.MapEditor.panelViewMode; }
            }

            public static IntProperty SplitPosition
            {
                get { return Preference.MapEditor.splitPosition; }
            }
            //-------------------------------------------
            public class MapEditorPreview
            {
                //privates----------
                private static IntProperty splitPosition = new IntProperty(225);

                //publics-----------
                public static IntProperty SplitPosition
                {
                    // Inner preview splitter for the map editor, defaulting to 225 like the layer
                    // and watermark preview splitters.
                    get { return Preference.MapEditor.MapEditorPreview.splitPosition; }
                }
            }
        }
        //-----------------------------------------------------------------------//

        //Site Explorer----------------------------------------------------------//
        public class SiteExplorer
        {
            //privates------------
            private static BoolProperty sortByType = new BoolProperty(false);
            /// <summary>
            /// Deletion confirmation defaults to true, while sorting by type defaults to false.
            /// </summary>
            private static BoolProperty confirmResourceDelete = new BoolProperty(true);
            /// <summary>
            /// The two open flags start with different values: OpenDataSource false, OpenLayer
            /// true.
            /// </summary>
            private static BoolProperty openDataSource = new BoolProperty(false);
            private static BoolProperty openLayer = new BoolProperty(true);
            /// <summary>
            /// The panel width default of 240 is an IntProperty like the split positions, and
            /// nothing here limits its range, so any integer written to it is kept as given.
            /// </summary>
            private static IntProperty width = new IntProperty(240);

            //publics--------------
            public static BoolProperty SortByType
            {
                get { return Preference.SiteExplorer.sortByType; }
            }

            public static BoolProperty ConfirmResourceDelete
            {
                get { return Preference.SiteExplorer.confirmResourceDelete; }
            }

            public static BoolProperty OpenDataSource
            {
                get { return Preference.SiteExplorer.openDataSource; }
            }

            public static BoolProperty OpenLayer
            {
                get { return Preference.SiteExplorer.openLayer; }
            }

            public static IntProperty Width
            {
                get { return Preference.SiteExplorer.width; }
            }
        }
        //-----------------------------------------------------------------------//

        //Web Layout Editor------------------------------------------------------//
        public class WebLayoutEditor
        {
            //privates-------------
            private static IntProperty splitPosition = new IntProperty(360);
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            /// <summary>
            /// View here is the Windows Forms list view enum, so the default is the text of its
            /// LargeIcon member.
            /// </summary>
            private static StringProperty commandListViewMode = new StringProperty(View.LargeIcon.ToString());
            /// <summary>
            /// Both filter defaults are member names from the command list's CommandFilter enum:
            /// All for the main filter and Custom for the custom one.
            /// </summary>
            private static StringProperty commandListFilter = new StringProperty(global::Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList.CommandFilter.All.ToString());
            private static StringProperty customCommandFilter = new StringProperty(global::Autodesk.MisaLor.Studio.UI.WebLayoutEditor.WebLayoutCommandList.CommandFilter.Custom.ToString());

            //publics--------------
            public static IntProperty SplitPosition
            {
                get { return Preference.WebLayoutEditor.splitPosition; }
            }

            public static StringProperty PanelViewMode
            {
                get { return Preference.WebLayoutEditor.panelViewMode; }
            }

            public static StringProperty CommandListViewMode
            {
                get { return Preference.WebLayoutEditor.commandListViewMode; }
            }

            public static StringProperty CommandListFilter
            {
                get { return Preference.WebLayoutEditor.commandListFilter; }
            }

            public static StringProperty CustomCommandFilter
            {
                get { return Preference.WebLayoutEditor.customCommandFilter; }
            }
        }
        //-----------------------------------------------------------------------//

        //Application Definition Editor------------------------------------------//
        public class ApplicationDefinitionEditor
        {
            //privates------------
            private static IntProperty splitPosition = new IntProperty(360);
            /// <summary>
            /// Same Split and 360 defaults as the other editors, held in fields private to this
            /// group.
            /// </summary>
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());

             //publics--------------
            public static IntProperty SplitPosition
            {
                get { return Preference.ApplicationDefinitionEditor.splitPosition; }
            }

            public static StringProperty PanelViewMode
            {
                get { return Preference.ApplicationDefinitionEditor.panelViewMode; }
            }
        }
        //-----------------------------------------------------------------------//

        //Odbc Editor------------------------------------------------------------//
        public class OdbcEditor
        {
            //privates------------
            private static StringProperty connectionType = new StringProperty(FeatureSourceEditors.OdbcEditor.ConnectionType.ExternalFileConnection.ToString());
            /// <summary>
            /// Unlike the enum-name defaults, this one is a localized display string fetched when
            /// OdbcEditor is initialized, so its text depends on the UI language in effect at that
            /// moment rather than on a fixed identifier.
            /// </summary>
            private static StringProperty databaseType = new StringProperty(LocalizedStrings.GetString("OdbcEditor.DatabaseTypeOther"));

            //publics--------------
            public static StringProperty ConnectionType
            {
                get { return Preference.OdbcEditor.connectionType; }
            }

            public static StringProperty DatabaseType
            {
                get { return Preference.OdbcEditor.databaseType; }
            }
        }
        //-----------------------------------------------------------------------//

        //Style Editor-----------------------------------------------------------//
        public class StyleEditor
        {
            //privates
            private static BoolProperty allowCompositeStyleEditing = new BoolProperty(true);

            //public
            public static BoolProperty AllowCompositeStyleEditing
            {
                // Composite style editing is allowed unless this flag is changed to false.
                get { return Preference.StyleEditor.allowCompositeStyleEditing; }
            }
        }
        //-----------------------------------------------------------------------//

        //Watermark Definition Editor --------------------------------------------//
        public class WatermarkEditor
        {
            //privates-------------
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            private static IntProperty splitPosition = new IntProperty(360);
            private static BoolProperty propertiesExpanded = new BoolProperty(true);

            //publics---------------
            public static StringProperty PanelViewMode
            {
                get { return Preference.WatermarkEditor.panelViewMode; }
            }

            public static IntProperty SplitPosition
            {
                get { return Preference.WatermarkEditor.splitPosition; }
            }

            //-----------------------------------
            public static BoolProperty PropertiesExpanded
            {
                // An ordinary flag that defaults to true, kept separate from the view-mode and
                // split settings above it.
                get { return Preference.WatermarkEditor.propertiesExpanded; }
            }
            //--------------------------------------
            public class WatermarkPreview
            {
                //privates------------
                private static StringProperty backgroundColor = new StringProperty(Conversion.ColorToString(Color.White));

                //publics--------------
                public static StringProperty BackgroundColor
                {
                    // The short type name resolves to this nested class's field, which starts as
                    // White converted to a string, the same way as the layer preview's background.
                    get { return WatermarkPreview.backgroundColor; }
                }
            }

            public class WatermarkEditorPreview
            {
                //privates------------
                private static IntProperty splitPosition = new IntProperty(225);

                //publics-------------
                public static IntProperty SplitPosition
                {
                    // The watermark preview splitter, defaulting to 225 and stored apart from the
                    // watermark editor's 360 split.
                    get { return Preference.WatermarkEditor.WatermarkEditorPreview.splitPosition; }
                }
            }

            public class WatermarkPropertyEditor
            {
                //privates------------
                private static IntArrayProperty customizedColor = new IntArrayProperty(new int[0]);

                //publics-------------
                public static IntArrayProperty CustomizedColor
                {
                    // This color list starts as an empty array, whereas the common CustomColors
                    // setting starts from null, so the two need different checks for "nothing
                    // stored".
                    get { return Preference.WatermarkEditor.WatermarkPropertyEditor.customizedColor; }
                }
            }
        }

        //FeatureSource Editor --------------------------------------------//
        public class FeatureSourceEditor
        {
            //privates-------------
            private static StringProperty panelViewMode = new StringProperty(global::Autodesk.MisaLor.Studio.UI.PanelViewMode.Split.ToString());
            private static IntProperty splitPosition = new IntProperty(360);

            //publics---------------
            public static StringProperty PanelViewMode
            {
                // Short field names resolve to FeatureSourceEditor's own fields, which carry the
                // same Split and 360 defaults as the other editors.
                get { return panelViewMode; }
            }

            public static IntProperty SplitPosition
            {
                get { return splitPosition; }
            }
        }
        //-----------------------------------------------------------------------//


        //Site Config Directory Configuration Properties----------------//
        //privates---------
        private static BoolProperty isShowWFSConfig = new BoolProperty(false);
        /// <summary>
        /// Two site configuration flags, both false by default.
        /// </summary>
        private static BoolProperty ifCreateConfDocForFDODisabled = new BoolProperty(false);

        public static BoolProperty IsShowWFSConfig
        {
            get { return Preference.isShowWFSConfig; }
        }

        /// <summary>
        /// The public name is shorter than the field it returns; IfCreateConfDoc and
        /// ifCreateConfDocForFDODisabled are one and the same setting, starting false.
        /// </summary>
        public static BoolProperty IfCreateConfDoc
        {
            get { return Preference.ifCreateConfDocForFDODisabled; }
        }

    }
}
