/*
 * Holds the map options for the current user as fields with built-in defaults, and moves them to
 * and from a settings Database. OverwriteFromDb fills the fields from stored keys and keeps a
 * default wherever a key is absent or empty. The property setters check or clamp values and record
 * each change as a bit in _changedMask. Write then stores either every key or only the keys whose
 * bit is set, while WriteDifferences compares against a second instance and stores only the values
 * that differ. Every write goes to the THEMA category, while many reads also look in THEMA_OLD.
 */
using System;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Map-specific settings. Some are
    /// saved "per user", others are read from the Administrator database
    /// </summary>
    /// <remarks>Changes made here are not immediately written into the persistent storage,
    /// they are merely applied to the "in-memory"-storage.
    /// Call <c>Write</c> to actually write the settings to the database</remarks>
    public class MapSettings
    {
        /// <summary>
        /// Kategorie unter der die Einstellungen im Administrations-Psot gespeichert werden
        /// </summary>
        protected internal const string THEMA = "Autodesk.Map.IM.Map.MapOptions";

        /// <summary>
        /// Older category name. It appears only as the second entry of the category array that
        /// OverwriteFromDb uses for the spatial, viewport and highlight keys; nothing in this class
        /// writes to it.
        /// </summary>
        protected internal const string THEMA_OLD = "MANAGEMENT";

        /// <summary>
        /// Schlsselwert für die Kartenzoom-Breite in der Administrations-Post
        /// </summary>
        /// <remarks>Bei Anzeige eines Punktes ist die Hhe und die Breite
        /// des aktuellen Zeichenbereichs hchstens so groá, dass der Rechteckbereich der dem Punkt umschliessenden Linien entspricht</remarks>
        protected internal const string KEY_ZOOM_WIDTH = "ZOOM_WIDTH";

        /// <summary>
        /// Schlsselwert für die Kartenzoom-Hhe in der Administrations-Post
        /// </summary>
        /// <seealso cref="KEY_ZOOM_WIDTH"/>
        protected internal const string KEY_ZOOM_HEIGHT = "ZOOM_HEIGHT";

        /// <summary>
        /// Schlsselwert für den Kartenzoom-Verhltnisfaktor in der Administrations-Post
        /// </summary>
        /// <remarks>Bei Anzeige einer Information ist die Hhe und die Breite
        /// des aktuellen Zeichenbereich hchstens so groá, dass der Rechtecksbereich der dem/den Objekt(en) umschliessenden Linien
        /// entspricht zum Schlieáen einer Lücke der zulassigen Gröáe enspricht</remarks>
        protected internal const string KEY_ZOOM_FACTOR = "ZOOM_FACTOR";

        /// <summary>
        /// Key for ShowInfoForLabelsParent, read and written only under THEMA.
        /// </summary>
        protected internal const string KEY_LABEL_PARENT_INFO = "LABEL_PARENT_INFO";

        /// <summary>
        /// Key for OpenMaskInEditModus, stored as a boolean under THEMA.
        /// </summary>
        protected internal const string KEY_MASK_EDIT_MODUS = "MASK_EDIT_MODUS";

        /// <summary>
        /// Key for SearchNeighbourPointsWhileDigitizing; the search radius has its own key,
        /// KEY_POINT_VICINITY_VALUE.
        /// </summary>
        protected internal const string KEY_POINT_VICINITY_ON = "POINT_VICINITY_ON";

        /// <summary>
        /// Key for the neighbour search radius. OverwriteFromDb reads it only when the key exists,
        /// so a missing entry keeps the default of 0.1.
        /// </summary>
        protected internal const string KEY_POINT_VICINITY_VALUE = "POINT_VICINITY_VALUE";

        /// <summary>
        /// Key words in settings db for web snap
        /// </summary>
        protected internal const string KEY_WEB_SNAP_ENABLED = "WEB_SNAP_ENABLED"; // Is snapping enabled? (bool)

        /// <summary>
        /// Key words in settings db for web snap
        /// </summary>
        protected internal const string KEY_WEB_SNAP_RADIUS = "WEB_SNAP_RADIUS";
            // if snapping is enabled, radius defiens snap sensitivity

        /// <summary>
        /// Schlsselwert für die EditorReactor
        /// in der Administrations-Post
        /// </summary>
        protected internal const string KEY_EDITOR_REACTOR_ON = "EDITOR_REACTOR_ON";

        /// <summary>
        /// Key for the create switch. It is read with the current field as the fallback, so an
        /// absent entry leaves it true.
        /// </summary>
        protected internal const string KEY_EDITOR_REACTOR_CREATE = "EDITOR_REACTOR_CREATE";

        /// <summary>
        /// Key for the modify switch, handled the same way as the create switch.
        /// </summary>
        protected internal const string KEY_EDITOR_REACTOR_MODIFY = "EDITOR_REACTOR_MODIFY";

        /// <summary>
        /// Key for the delete switch, handled the same way as the create switch.
        /// </summary>
        protected internal const string KEY_EDITOR_REACTOR_DELETE = "EDITOR_REACTOR_DELETE";

        /// <summary>
        /// Schlsselwert für die optimierung der Gebietsdigitalisierung (TB2)
        /// in der Administrations-Post
        /// </summary>
        protected internal const string KEY_USE_TB2_DIGI = "USE_TB2_DIGI";

        /// <summary>
        /// Schlsselwert für die Farbindex der Perimeterumrandungslinie
        /// in der Administrations-Post
        /// </summary>
        protected internal const string KEY_PERIMETER_COLOR_INDEX = "PERIMETER_COLOR_INDEX";

        /// <summary>
        /// Schlsselwert für der Name des Linien- oder Schraffurmusters
        /// in der Administrations-Post
        /// </summary>
        protected internal const string KEY_PERIMETER_PATTERN_NAME = "PERIMETER_PATTERN_NAME";

        /// <summary>
        /// Schlsselwert für der Abstand der Linien von einem Schraffurmuster
        /// in der Administrations-Post
        /// </summary>
        protected internal const string KEY_PERIMETER_PATTERN_SPACE = "PERIMETER_PATTERN_SPACE";

        /// <summary>
        /// Schlsselwert dafr, ob die globale Maskierung verwendet wird,
        /// in der Administrations-Post
        /// </summary>
        /// <seealso cref="KEY_PERIMETER_PATTERN_SPACE"/>
        protected internal const string USE_GLOBAL_SPATIAL_MASK = "USE_GLOBAL_SPATIAL_MASK";

        /// <summary>
        /// Schlsselwert dafr, ob die im SI-Anteil der Karte vorhandenen Gebiete
        /// zur Datenselektion verwendet werden sollen (unterschiedliche Behandlung von
        /// Polygonen auf gleicher Kante)
        /// </summary>
        /// <seealso cref="USE_GLOBAL_SPATIAL_MASK"/>
        protected internal const string USE_SDO_RELATE = "USE_SDO_RELATE";

        /// <summary>
        /// Schlsselwert für die globale Maskierung in der Administrations-Post
        /// </summary>
        /// <seealso cref="USE_SDO_RELATE"/> ab PBDIM 9.6.8.9
        protected internal const string GLOBAL_SPATIAL_MASK = "GLOBAL_SPATIAL_MASK";

        /// <summary>
        /// Schlsselwert für die globale Oracle-Operation in der Administrations-Post
        /// </summary>
        /// <seealso cref="GLOBAL_SPATIAL_MASK"/>
        protected internal const string GLOBAL_SPATIAL_OPERATIONS = "GLOBAL_SPATIAL_OPERATIONS";

        /// <summary>
        /// Defaultbreite eines Viewports in IM-Units auf der Map.
        /// </summary>
        protected internal const string VIEWPORT_DEFAULT_WIDTH = "VIEWPORT_DEFAULT_WIDTH";

        /// <summary>
        /// Defaulthhe eines Viewports in IM-Units auf der Map.
        /// </summary>
        protected internal const string VIEWPORT_DEFAULT_HEIGHT = "VIEWPORT_DEFAULT_HEIGHT";

        /// <summary>
        /// Faktor für die AutoSizeView-Breite eines Viewports in IM-Units auf der Map.
        /// </summary>
        protected internal const string VIEWPORT_ZOOM_FACTOR = "VIEWPORT_ZOOM_FACTOR";

        /// <summary>
        /// GUID des zuletzt im letzten Viewport-Dialog ausgewählten Viewports
        /// </summary>
        protected internal const string LAST_SELECTED_VIEWPORT_GUID = "LAST_SELECTED_VIEWPORT_GUID";

        /// <summary>
        /// Ob das aktive Culture im Viewport-Dialog ignoriert werden soll
        /// </summary>
        protected internal const string IGNORE_CULTURE_IN_VIEWPORT_DIALOG = "IGNORE_CULTURE_IN_VIEWPORT_DIALOG";

        /// <summary>
        /// Ob im Viewport-Dialog Gruppierungen zugelassen sind.
        /// </summary>
        protected internal const string ALLOW_GROUPING_IN_VIEWPORT_DIALOG = "ALLOW_GROUPING_IN_VIEWPORT_DIALOG";

        /// <summary>
        /// Ob im Viewport-Dialog Gruppierungen angezeigt werden.
        /// </summary>
        protected internal const string SHOW_GROUPING_IN_VIEWPORT_DIALOG = "SHOW_GROUPING_IN_VIEWPORT_DIALOG";

        /// <summary>
        /// Wieviele Dezimalstellen im Viewportdialog angezeigt werden.
        /// </summary>
        protected internal const string VIEWPORT_DECIMAL_DIGITS_COUNT = "VIEWPORT_DECIMAL_DIGITS_COUNT";

        /// <summary>
        /// Bounds for the viewport decimal-digit count. The setter clamps a value into
        /// [MinDecimalDigits, MaxDecimalDigits], while OverwriteFromDb replaces an out-of-range
        /// stored value with DefaultDecimalDigits instead.
        /// </summary>
        protected internal const int MaxDecimalDigits = 99;
        protected internal const int MinDecimalDigits = 0;
        /// <summary>
        /// The default equals the maximum, so an untouched instance and an out-of-range stored
        /// count both end up at 99.
        /// </summary>
        protected internal const int DefaultDecimalDigits = 99;

        /// <summary>
        /// Lower bound that matches the value &gt;= 0 test in the ViewportZoomingRatio setter,
        /// which uses the literal 0.
        /// </summary>
        protected internal const int MinViewportZoomFactor = 0;

        /// <summary>
        /// Schlsselwert für die Anzeige der Treffer im Highlight als Selektion
        /// </summary>
        protected internal const string KEY_DEFINE_SELECTION_ON_HIGHLIGHT = "DEFINE_SELECTION_ON_HIGHLIGHT";

        /// <summary>
        /// Accumulated change flags, one ChangedMask bit per setting. Setters OR their bit in and
        /// nothing in this class clears it, so once a setting is marked it stays marked for every
        /// later Write call with changedValuesOnly set to true.
        /// </summary>
        internal ChangedMask _changedMask;

        /// <summary>
        /// Defaults used when the store holds no entry. OverwriteFromDb overwrites the two sizes
        /// only for a non-empty stored string, and the ratio only when its key exists.
        /// </summary>
        internal int _zoomPointWidth = 400;
        internal int _zoomPointHeight = 400;
        internal double _zoomRatio = 50;

        /// <summary>
        /// Off by default; the boolean reads in OverwriteFromDb pass this value as the fallback.
        /// </summary>
        internal bool _showInfoForLabelsParent;

        // When the Mask is opened, can the mask be changed or not?
        internal bool _openMaskInEditModus;

        /// <summary>
        /// Neighbour search is off by default, with a default radius of 0.1 that the setter keeps
        /// non-negative.
        /// </summary>
        internal bool _searchNeighbourPointsWhileDigitizing;
        internal double _neighbourPointsVicinity = 0.1;

        // web snapping enabled by default
        internal bool _webSnapEnabledWhileDigitizing = true;
        /// <summary>
        /// Default snap radius. The setter rejects negative values, but OverwriteFromDb assigns a
        /// stored value directly without that check.
        /// </summary>
        internal double _webSnapRadius = 2.5;

        /// <summary>
        /// The master switch and the three per-operation switches below all default to true.
        /// </summary>
        internal bool _editorReactorOn = true;

        internal bool _erCreate = true;

        internal bool _erModify = true;

        internal bool _erDelete = true;

        /// <summary>
        /// Off by default.
        /// </summary>
        internal bool _useTbDigi;

        /// <summary>
        /// Default outline colour index. It is an int in memory but is stored in the database as
        /// its string form.
        /// </summary>
        internal int _perimeterColorIndex = 253;

        /// <summary>
        /// Default pattern name. An empty stored string leaves it unchanged.
        /// </summary>
        internal string _perimeterPatternName = "ANSI31";

        /// <summary>
        /// Default pattern spacing, replaced only when the key exists in the store.
        /// </summary>
        internal double _perimeterPatternSpace = 10;

        /// <summary>
        /// Both flags default to false.
        /// </summary>
        internal bool useGlobalSpatialMask;
        internal bool useSdoRelate;

        /// <summary>
        /// Default operations string. SpatialOperations shares the GlobalSpatialMask change bit, so
        /// Write stores it together with the mask.
        /// </summary>
        internal string spatialOperations = "SpatialOperations_EnvelopeIntersects";
            // seit PBDIM 9.6.6.1 wird nicht mehr auf gültig genped, daher ok!!

        internal SpatialMaskBits globalSpatialMask = SpatialMaskBits.AnyInteract;

        /// <summary>
        /// Defaults for viewport width, height and zoom ratio. The setters ignore non-positive
        /// sizes and negative ratios, but OverwriteFromDb assigns stored values directly.
        /// </summary>
        internal double viewportDefaultWidth = 300;
        internal double viewportDefaultHeight = 400;
        internal double viewportZoomingRatio = 50;

        /// <summary>
        /// Guid.Empty until a viewport is chosen. It is persisted as a string in the "D" format and
        /// parsed back by OverwriteFromDb.
        /// </summary>
        internal Guid lastSelectedViewport = Guid.Empty;
        /// <summary>
        /// Grouping starts out allowed but not shown, which already meets the rule that showing
        /// grouping requires allowing it.
        /// </summary>
        internal bool ignoreCultureInViewportDialog;
        internal bool allowGroupingInViewportDialog = true;
        internal bool showGroupingInViewportDialog;

        /// <summary>
        /// Starts at DefaultDecimalDigits, which is 99.
        /// </summary>
        internal int viewportDecimalDigitsCount = DefaultDecimalDigits;

        /// <summary>
        /// Off by default.
        /// </summary>
        internal bool defineSelectionOnHighlight;

        /// <summary>
        /// Decides whether most setters record their change bit. The eight setters from
        /// ZoomPointWidth through ERDeleteOn record their bit no matter what this flag holds. The
        /// parameterless constructor clears the flag; the copy and database constructors leave it
        /// true.
        /// </summary>
        protected bool trackChanges = true;

        /// <summary>
        /// Builds an instance with the built-in defaults and tracking off. The setters that check
        /// trackChanges then leave _changedMask alone until TrackPropertyChanges is set to true.
        /// </summary>
        public MapSettings()
        {
            // only a "settings transfer" should non-tracking allowed here
            // in order to minimize the number of settings written into the DB
            trackChanges = false;
        }

        /// <summary>
        /// Copies every setting value from theSettings. _changedMask is not copied, so the copy
        /// starts with no changed bits. trackChanges keeps its initial value, true, rather than
        /// taking the value of the source.
        /// </summary>
        public MapSettings(MapSettings theSettings)
        {
            // A null source throws before any field is assigned.
            if (theSettings == null)
            {
                throw new ArgumentNullException("theSettings");
            }

            _zoomPointWidth = theSettings._zoomPointWidth;
            _zoomPointHeight = theSettings._zoomPointHeight;
            _zoomRatio = theSettings._zoomRatio;

            _showInfoForLabelsParent = theSettings._showInfoForLabelsParent;

            _openMaskInEditModus = theSettings._openMaskInEditModus;

            _searchNeighbourPointsWhileDigitizing = theSettings._searchNeighbourPointsWhileDigitizing;
            _neighbourPointsVicinity = theSettings._neighbourPointsVicinity;

            // web snapping
            _webSnapEnabledWhileDigitizing = theSettings._webSnapEnabledWhileDigitizing;
            _webSnapRadius = theSettings._webSnapRadius;

            _editorReactorOn = theSettings._editorReactorOn;

            _erCreate = theSettings._erCreate;

            _erModify = theSettings._erModify;

            _erDelete = theSettings._erDelete;

            _useTbDigi = theSettings._useTbDigi;

            _perimeterColorIndex = theSettings._perimeterColorIndex;

            _perimeterPatternName = theSettings._perimeterPatternName;

            _perimeterPatternSpace = theSettings._perimeterPatternSpace;

            useGlobalSpatialMask = theSettings.useGlobalSpatialMask;
            useSdoRelate = theSettings.useSdoRelate;
            globalSpatialMask = theSettings.globalSpatialMask;
            spatialOperations = theSettings.spatialOperations;

            // Reads through the property getter, which returns the same backing field, so the
            // result matches a direct field copy.
            viewportDefaultWidth = theSettings.ViewportDefaultWidth;
            viewportDefaultHeight = theSettings.viewportDefaultHeight;
            viewportZoomingRatio = theSettings.viewportZoomingRatio;

            lastSelectedViewport = theSettings.lastSelectedViewport;
            ignoreCultureInViewportDialog = theSettings.ignoreCultureInViewportDialog;
            allowGroupingInViewportDialog = theSettings.allowGroupingInViewportDialog;
            showGroupingInViewportDialog = theSettings.showGroupingInViewportDialog;

            viewportDecimalDigitsCount = theSettings.viewportDecimalDigitsCount;

            defineSelectionOnHighlight = theSettings.defineSelectionOnHighlight;
        }

        /// <summary>
        /// Builds an instance from stored settings with tracking left on. OverwriteFromDb assigns
        /// fields directly, so loading sets no change bit, except the AllowGroupingInViewportDialog
        /// bit when the stored show-grouping flag is true.
        /// </summary>
        public MapSettings(Database databaseSettings)
        {
            OverwriteFromDb(databaseSettings);
        }

        /// <summary>
        /// Returns whether a setting has been changed
        /// </summary>
        public bool Changed(ChangedMask theMask)
        {
            // True when any bit of theMask is also set in _changedMask, so a combined mask asks
            // whether any of those settings changed. Example: after setting only
            // ZoomRatioForHighlight, Changed(ZoomRatio | ZoomPointWidth) returns true and
            // Changed(ZoomPointWidth) returns false.
            return (_changedMask & theMask) != ChangedMask.None;
        }

        /// <summary>
        /// Get MapSettings from Database (such as Zoomfaktor)
        /// </summary>
        public virtual void OverwriteFromDb(Database databaseSettings)
        {
            // A null store throws before any field is overwritten.
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            // Every read is scoped to the current user, the same dependency that Write and
            // WriteDifferences pass. Values are assigned to the fields directly, so the setters'
            // range checks and change tracking are bypassed, apart from the grouping step near the
            // end.
            var dependency = Dependency.CurrentUser;
            // read all easy settings (as a strings..)

            string settingString;

            // The zoom sizes are read as strings because Write stores them through ToString. An
            // empty string means no entry and keeps the default of 400. A non-numeric string makes
            // Convert.ToInt32 throw a FormatException out of this method, after earlier fields
            // have already been overwritten.
            settingString = databaseSettings.ReadString(THEMA, KEY_ZOOM_WIDTH, dependency);
            if (settingString.Length > 0)
            {
                _zoomPointWidth = Convert.ToInt32(settingString);
            }

            settingString = databaseSettings.ReadString(THEMA, KEY_ZOOM_HEIGHT, dependency);
            if (settingString.Length > 0)
            {
                _zoomPointHeight = Convert.ToInt32(settingString);
            }

            // Exists is checked first so that a missing key keeps the default of 50, instead of
            // taking the 0 fallback passed to ReadDouble.
            if (databaseSettings.Exists(THEMA, KEY_ZOOM_FACTOR, dependency))
            {
                _zoomRatio = databaseSettings.ReadDouble(THEMA, KEY_ZOOM_FACTOR, dependency, 0);
            }

            // Each boolean read passes the current field value as the fallback, so an absent key
            // keeps whatever default or earlier value the field holds.
            _showInfoForLabelsParent = databaseSettings.ReadBoolean(THEMA, KEY_LABEL_PARENT_INFO, dependency,
                                                                   _showInfoForLabelsParent, true);

            _editorReactorOn = databaseSettings.ReadBoolean(THEMA, KEY_EDITOR_REACTOR_ON, dependency,
                                                           _editorReactorOn, true);

            // Each of the three reactor switches is read with the same pattern as the master
            // switch.
            _erCreate = databaseSettings.ReadBoolean(THEMA, KEY_EDITOR_REACTOR_CREATE, dependency, _erCreate, true);

            _erModify = databaseSettings.ReadBoolean(THEMA, KEY_EDITOR_REACTOR_MODIFY, dependency, _erModify, true);

            _erDelete = databaseSettings.ReadBoolean(THEMA, KEY_EDITOR_REACTOR_DELETE, dependency, _erDelete, true);

            // Read under THEMA with the current field as fallback; written under the same key by
            // both write methods.
            _useTbDigi = databaseSettings.ReadBoolean(THEMA, KEY_USE_TB2_DIGI, dependency, _useTbDigi, true);

            // The colour index is stored as text and parsed like the zoom sizes; an empty string
            // keeps 253.
            settingString = databaseSettings.ReadString(THEMA, KEY_PERIMETER_COLOR_INDEX, dependency);
            if (settingString.Length > 0)
            {
                _perimeterColorIndex = Convert.ToInt32(settingString);
            }

            // Any non-empty stored string replaces the default pattern name without further
            // checks.
            settingString = databaseSettings.ReadString(THEMA, KEY_PERIMETER_PATTERN_NAME, dependency);
            if (settingString.Length > 0)
            {
                _perimeterPatternName = settingString;
            }

            // Same Exists guard as the zoom factor, so the spacing keeps 10 when the key is
            // absent.
            if (databaseSettings.Exists(THEMA, KEY_PERIMETER_PATTERN_SPACE, dependency))
            {
                _perimeterPatternSpace = databaseSettings.ReadDouble(THEMA, KEY_PERIMETER_PATTERN_SPACE, dependency, 0);
            }

            // Mask edit mode keeps its default of false unless the store holds a value.
            _openMaskInEditModus = databaseSettings.ReadBoolean(THEMA, KEY_MASK_EDIT_MODUS, dependency,
                                                               _openMaskInEditModus, true);

            // The neighbour search switch is read on its own; the radius below is loaded whether
            // or not the switch is on.
            _searchNeighbourPointsWhileDigitizing = databaseSettings.ReadBoolean(THEMA, KEY_POINT_VICINITY_ON,
                                                                                dependency,
                                                                                _searchNeighbourPointsWhileDigitizing, true);

            // The radius is read only when the key exists and is not checked for sign here, unlike
            // in the NeighbourPointsVicinity setter.
            if (databaseSettings.Exists(THEMA, KEY_POINT_VICINITY_VALUE, dependency))
            {
                _neighbourPointsVicinity = databaseSettings.ReadDouble(THEMA, KEY_POINT_VICINITY_VALUE, dependency, 0);
            }

            // Snapping defaults to enabled. The radius below keeps 2.5 unless a value is stored.
            _webSnapEnabledWhileDigitizing = databaseSettings.ReadBoolean(THEMA, KEY_WEB_SNAP_ENABLED, dependency,
                                                                         _webSnapEnabledWhileDigitizing, true);
            if (databaseSettings.Exists(THEMA, KEY_WEB_SNAP_RADIUS, dependency))
            {
                _webSnapRadius = databaseSettings.ReadDouble(THEMA, KEY_WEB_SNAP_RADIUS, dependency, 0);
            }

            // From here on, reads pass both categories, so values kept under the older category
            // name can still be found. Writes only ever use THEMA. The Database overloads that
            // take an array decide which category wins when both hold a value.
            string[] themes = new string[] {THEMA, THEMA_OLD};

            // These reads pass false as the final argument, whereas the THEMA-only boolean reads
            // above pass true.
            useGlobalSpatialMask = databaseSettings.ReadBoolean(themes, USE_GLOBAL_SPATIAL_MASK, dependency,
                                                               useGlobalSpatialMask, false);
            useSdoRelate = databaseSettings.ReadBoolean(themes, USE_SDO_RELATE, dependency, useSdoRelate, false);
            // The mask travels as text. The current bits are turned into a string to serve as the
            // fallback, and the result is parsed back into bits. Because the field is assigned
            // directly, a stored string with no flags set yields SpatialMaskBits.Empty, which the
            // GlobalSpatialMask setter would refuse.
            globalSpatialMask = MaskStringToBits(databaseSettings.ReadString(themes, GLOBAL_SPATIAL_MASK, dependency,
                                                                            MaskToString(globalSpatialMask)));
            // Any stored string, empty included, replaces the operations value; the current value
            // serves only as the fallback.
            spatialOperations = databaseSettings.ReadString(themes, GLOBAL_SPATIAL_OPERATIONS, dependency,
                                                           spatialOperations);

            // Viewport sizes and ratio take stored values as they are, so a stored zero or
            // negative size is kept even though the setters ignore such values.
            viewportDefaultWidth = databaseSettings.ReadDouble(themes, VIEWPORT_DEFAULT_WIDTH, dependency,
                                                              viewportDefaultWidth);
            viewportDefaultHeight = databaseSettings.ReadDouble(themes, VIEWPORT_DEFAULT_HEIGHT, dependency,
                                                               viewportDefaultHeight);
            viewportZoomingRatio = databaseSettings.ReadDouble(themes, VIEWPORT_ZOOM_FACTOR, dependency,
                                                              viewportZoomingRatio);

            // The fallback is the current Guid in "D" form, so an absent key parses back to the
            // same value.
            string viewportGuid = databaseSettings.ReadString(themes, LAST_SELECTED_VIEWPORT_GUID, dependency,
                                                             lastSelectedViewport.ToString("D"));
            // An empty string skips parsing. Any parse failure is swallowed, and
            // lastSelectedViewport keeps its previous value.
            if (!string.IsNullOrEmpty(viewportGuid))
            {
                try
                {
                    lastSelectedViewport = new Guid(viewportGuid);
                }
                catch (ArgumentException)
                {
                    // Not a valid guid
                }
                catch (OverflowException)
                {
                    // Not a valid guid
                }
                catch (FormatException)
                {
                    // Not a valid guid
                }
            }

            // The culture and grouping flags are read independently; the rule linking the two
            // grouping flags is restored right after.
            ignoreCultureInViewportDialog = databaseSettings.ReadBoolean(themes, IGNORE_CULTURE_IN_VIEWPORT_DIALOG,
                                                                        dependency,
                                                                        ignoreCultureInViewportDialog, false);

            allowGroupingInViewportDialog = databaseSettings.ReadBoolean(themes, ALLOW_GROUPING_IN_VIEWPORT_DIALOG,
                                                                        dependency,
                                                                        allowGroupingInViewportDialog, false);

            showGroupingInViewportDialog = databaseSettings.ReadBoolean(themes, SHOW_GROUPING_IN_VIEWPORT_DIALOG,
                                                                       dependency,
                                                                       showGroupingInViewportDialog, false);

            // Showing grouping requires allowing it. This step goes through the property rather
            // than the field, so with tracking on it also marks AllowGroupingInViewportDialog as
            // changed, and a later changed-only Write stores it.
            if (showGroupingInViewportDialog)
            {
                AllowGroupingInViewportDialog = true; // this is a dependency
            }

            // Read as a 64-bit value so that an out-of-range stored number can be checked before
            // it is narrowed to int.
            long decimalCount = databaseSettings.ReadInt64(themes, VIEWPORT_DECIMAL_DIGITS_COUNT, dependency,
                                                          viewportDecimalDigitsCount);
            // Only 0 through 99 is accepted; anything else falls back to DefaultDecimalDigits
            // rather than being clamped. Example: a stored 120 becomes 99, and a stored -3 also
            // becomes 99, whereas the setter would turn -3 into 0.
            viewportDecimalDigitsCount = decimalCount >= 0 && decimalCount <= MaxDecimalDigits
                                             ? (int) decimalCount
                                             : DefaultDecimalDigits;

            // Last setting read; it keeps its default of false when absent.
            defineSelectionOnHighlight = databaseSettings.ReadBoolean(themes, KEY_DEFINE_SELECTION_ON_HIGHLIGHT, dependency, defineSelectionOnHighlight, false);
        }

        /// <summary>
        /// Stores the settings under THEMA for the current user. With changedValuesOnly false every
        /// key is written; with true, only the keys whose bit is set in _changedMask. The mask is
        /// not reset afterwards.
        /// </summary>
        public virtual void Write(Database databaseSettings, bool changedValuesOnly)
        {
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            var dependency = Dependency.CurrentUser;

            // Every block follows this pattern: it always writes on a full write, and otherwise
            // writes only when its bit was recorded. Example: on an instance with an empty mask,
            // setting only ZoomPointWidth and calling Write(db, true) stores just ZOOM_WIDTH.
            if (!changedValuesOnly || Changed(ChangedMask.ZoomPointWidth))
            {
                // Integer settings are stored as strings, which OverwriteFromDb parses back with
                // Convert.ToInt32.
                databaseSettings.Write(THEMA, KEY_ZOOM_WIDTH, dependency, ZoomPointWidth.ToString());
            }

            if (!changedValuesOnly || Changed(ChangedMask.ZoomPointHeight))
            {
                databaseSettings.Write(THEMA, KEY_ZOOM_HEIGHT, dependency, ZoomPointHeight.ToString());
            }

            if (!changedValuesOnly || Changed(ChangedMask.ZoomRatio))
            {
                // Writes the field directly; it holds the same value that the
                // ZoomRatioForHighlight getter returns.
                databaseSettings.Write(THEMA, KEY_ZOOM_FACTOR, dependency, _zoomRatio);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ShowInfoForLabelsParent))
            {
                // Booleans are passed straight to the Database write overload rather than as text.
                databaseSettings.Write(THEMA, KEY_LABEL_PARENT_INFO, dependency, ShowInfoForLabelsParent);
            }

            if (!changedValuesOnly || Changed(ChangedMask.EditorReactorOn))
            {
                // The reactor master switch and the three per-operation switches are stored as
                // four separate keys.
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_ON, dependency, EditorReactorOn);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERCreate))
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_CREATE, dependency, ERCreateOn);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERModify))
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_MODIFY, dependency, ERModifyOn);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERDelete))
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_DELETE, dependency, ERDeleteOn);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERUseTbDigi))
            {
                databaseSettings.Write(THEMA, KEY_USE_TB2_DIGI, dependency, ERUseTbDigiOn);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERPerimeterColorIndex))
            {
                // Stored as text, matching how OverwriteFromDb reads it with ReadString.
                databaseSettings.Write(THEMA, KEY_PERIMETER_COLOR_INDEX, dependency, ERPerimeterColorIndex.ToString());
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERPerimeterPatternName))
            {
                // ToString is called on the pattern name, so the name must not be null when this
                // key is written.
                databaseSettings.Write(THEMA, KEY_PERIMETER_PATTERN_NAME, dependency,
                                      ERPerimeterPatternName.ToString());
            }

            if (!changedValuesOnly || Changed(ChangedMask.ERPerimeterPatternSpace))
            {
                // The double overload is used here, matching the ReadDouble call on load.
                databaseSettings.Write(THEMA, KEY_PERIMETER_PATTERN_SPACE, dependency, ERPerimeterPatternSpace);
            }

            if (!changedValuesOnly || Changed(ChangedMask.OpenMaskInEditModus))
            {
                databaseSettings.Write(THEMA, KEY_MASK_EDIT_MODUS, dependency, OpenMaskInEditModus);
            }

            if (!changedValuesOnly || Changed(ChangedMask.SearchNeighbourPointsWhileDigitizing))
            {
                databaseSettings.Write(THEMA, KEY_POINT_VICINITY_ON, dependency, SearchNeighbourPointsWhileDigitizing);
            }

            if (!changedValuesOnly || Changed(ChangedMask.NeighbourPointsVicinity))
            {
                // The radius is written regardless of whether the neighbour search switch is on.
                databaseSettings.Write(THEMA, KEY_POINT_VICINITY_VALUE, dependency, NeighbourPointsVicinity);
            }


            if (!changedValuesOnly || Changed(ChangedMask.WebSnapEnabled))
            {
                // Snap switch and radius have separate bits, so either one can be written without
                // the other.
                databaseSettings.Write(THEMA, KEY_WEB_SNAP_ENABLED, dependency, WebSnapEnabled);
            }

            if (!changedValuesOnly || Changed(ChangedMask.WebSnapRadius))
            {
                databaseSettings.Write(THEMA, KEY_WEB_SNAP_RADIUS, dependency, WebSnapRadius);
            }

            // The spatial and viewport keys are written only to THEMA, even though OverwriteFromDb
            // also looks for them under THEMA_OLD.
            if (!changedValuesOnly || Changed(ChangedMask.UseGlobalSpatialMask))
            {
                databaseSettings.Write(THEMA, USE_GLOBAL_SPATIAL_MASK, dependency, useGlobalSpatialMask);
            }

            if (!changedValuesOnly || Changed(ChangedMask.UseSdoRelate))
            {
                databaseSettings.Write(THEMA, USE_SDO_RELATE, dependency, useSdoRelate);
            }

            if (!changedValuesOnly || Changed(ChangedMask.GlobalSpatialMask))
            {
                // Converted to the text form that MaskStringToBits parses on load.
                databaseSettings.Write(THEMA, GLOBAL_SPATIAL_MASK, dependency, MaskToString(globalSpatialMask));
            }

            // The operations string has no bit of its own. Its setter records GlobalSpatialMask,
            // so this block is guarded by that same bit and is written whenever the mask is.
            if (!changedValuesOnly || Changed(ChangedMask.GlobalSpatialMask)
                // PR_DIM2_0-00015119 Changes will be missed
                )
            {
                databaseSettings.Write(THEMA, GLOBAL_SPATIAL_OPERATIONS, dependency, spatialOperations);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ViewportDefaultWidth))
            {
                // Viewport sizes and ratio are written as doubles, matching the ReadDouble calls
                // on load.
                databaseSettings.Write(THEMA, VIEWPORT_DEFAULT_WIDTH, dependency, viewportDefaultWidth);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ViewportDefaultHeight))
            {
                databaseSettings.Write(THEMA, VIEWPORT_DEFAULT_HEIGHT, dependency, viewportDefaultHeight);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ViewportZoomingRatio))
            {
                databaseSettings.Write(THEMA, VIEWPORT_ZOOM_FACTOR, dependency, viewportZoomingRatio);
            }

            if (!changedValuesOnly || Changed(ChangedMask.LastSelectedViewport))
            {
                // The "D" format matches what OverwriteFromDb parses with the Guid constructor.
                databaseSettings.Write(THEMA, LAST_SELECTED_VIEWPORT_GUID, dependency,
                                      lastSelectedViewport.ToString("D"));
            }

            if (!changedValuesOnly || Changed(ChangedMask.IgnoreCultureInViewportDialog))
            {
                databaseSettings.Write(THEMA, IGNORE_CULTURE_IN_VIEWPORT_DIALOG, dependency,
                                      ignoreCultureInViewportDialog);
            }

            if (!changedValuesOnly || Changed(ChangedMask.AllowGroupingInViewportDialog))
            {
                // Each grouping flag has its own bit. The setters mark both bits when one flag
                // forces the other, so the two keys are written together in that case.
                databaseSettings.Write(THEMA, ALLOW_GROUPING_IN_VIEWPORT_DIALOG, dependency,
                                      allowGroupingInViewportDialog);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ShowGroupingInViewportDialog))
            {
                databaseSettings.Write(THEMA, SHOW_GROUPING_IN_VIEWPORT_DIALOG, dependency,
                                      showGroupingInViewportDialog);
            }

            if (!changedValuesOnly || Changed(ChangedMask.ViewportDecimalDigitsCount))
            {
                // Written from the int field; OverwriteFromDb reads it back with ReadInt64 and
                // checks its range.
                databaseSettings.Write(THEMA, VIEWPORT_DECIMAL_DIGITS_COUNT, dependency,
                                      viewportDecimalDigitsCount);
            }

            if (!changedValuesOnly || Changed(ChangedMask.DefineSelectionOnHighlight))
            {
                // Last key; it follows the same changed-or-full pattern as the others.
                databaseSettings.Write(THEMA, KEY_DEFINE_SELECTION_ON_HIGHLIGHT, dependency, defineSelectionOnHighlight);
            }

            // objectMask and zoomFactor belongs to each manager --> default
        }

        /// <seealso cref="MaskStringToBits"/>
        private static string MaskToString(SpatialMaskBits bits)
        {
            // Turns the flag set into ten booleans, each true when its bit is present, and passes
            // them in this fixed order to Data.Spatial_Mask.GetString to build the stored text.
            return Data.Spatial_Mask.GetString(
                (bits & SpatialMaskBits.AnyInteract) > 0,
                (bits & SpatialMaskBits.Inside) > 0,
                (bits & SpatialMaskBits.CoveredBy) > 0,
                (bits & SpatialMaskBits.Touch) > 0,
                (bits & SpatialMaskBits.OverlapByDisjoint) > 0,
                (bits & SpatialMaskBits.OverlapByIntersect) > 0,
                (bits & SpatialMaskBits.Equal) > 0,
                (bits & SpatialMaskBits.Contains) > 0,
                (bits & SpatialMaskBits.Covers) > 0,
                (bits & SpatialMaskBits.On) > 0);
        }

        /// <summary>
        /// Converts strings like ANYINTERACT=TRUE into its flag-representations
        /// </summary>
        private static SpatialMaskBits MaskStringToBits(string spatialMaskString)
        {
            // Starts empty, so a string whose parsed structure has no flag set produces
            // SpatialMaskBits.Empty.
            SpatialMaskBits bits = SpatialMaskBits.Empty;
            // Data.Spatial_Mask.GetStruct parses the text into a structure with one boolean per
            // relation.
            var reMask = Data.Spatial_Mask.GetStruct(spatialMaskString);
            // AnyInteract takes precedence: when it is set, every other flag in the string is
            // ignored. Example: a string marking both AnyInteract and Touch yields AnyInteract
            // alone, while one marking Touch and Inside yields Touch | Inside.
            if (reMask.AnyInteract)
            {
                bits |= SpatialMaskBits.AnyInteract;
            }
            else
            {
                if (reMask.Inside)
                {
                    bits |= SpatialMaskBits.Inside;
                }

                if (reMask.CoveredBy)
                {
                    bits |= SpatialMaskBits.CoveredBy;
                }

                if (reMask.Touch)
                {
                    bits |= SpatialMaskBits.Touch;
                }

                if (reMask.OverlapByDisjoint)
                {
                    bits |= SpatialMaskBits.OverlapByDisjoint;
                }

                if (reMask.OverlapByIntersect)
                {
                    bits |= SpatialMaskBits.OverlapByIntersect;
                }

                if (reMask.Equal)
                {
                    bits |= SpatialMaskBits.Equal;
                }

                if (reMask.Contains)
                {
                    bits |= SpatialMaskBits.Contains;
                }

                if (reMask.Covers)
                {
                    bits |= SpatialMaskBits.Covers;
                }

                if (reMask.On)
                {
                    bits |= SpatialMaskBits.On;
                }
            }
            return bits;
        }

        /// <summary>
        /// Only write the differences between the given settings.
        /// </summary>
        public virtual void WriteDifferences(Database databaseSettings, MapSettings otherSettings)
        {
            // Writes this instance's value for every setting that differs from otherSettings,
            // ignoring _changedMask and trackChanges. Example: if only WebSnapRadius differs, 2.5
            // here and 3.0 there, only WEB_SNAP_RADIUS is written, with 2.5. A null store throws
            // first.
            if (databaseSettings == null)
            {
                throw new ArgumentNullException("databaseSettings");
            }

            // A null comparison instance throws before anything is written.
            if (otherSettings == null)
            {
                throw new ArgumentNullException("otherSettings");
            }

            var dependency = Dependency.CurrentUser;

            // Numbers are compared with exact equality, so any difference at all, however small,
            // causes a write.
            if (ZoomPointWidth != otherSettings.ZoomPointWidth)
            {
                databaseSettings.Write(THEMA, KEY_ZOOM_WIDTH, dependency, ZoomPointWidth.ToString());
            }

            if (ZoomPointHeight != otherSettings.ZoomPointHeight)
            {
                databaseSettings.Write(THEMA, KEY_ZOOM_HEIGHT, dependency, ZoomPointHeight.ToString());
            }

            // Compares through the getter but writes the backing field, which holds the same
            // value.
            if (ZoomRatioForHighlight != otherSettings.ZoomRatioForHighlight)
            {
                databaseSettings.Write(THEMA, KEY_ZOOM_FACTOR, dependency, _zoomRatio);
            }

            if (ShowInfoForLabelsParent != otherSettings.ShowInfoForLabelsParent)
            {
                databaseSettings.Write(THEMA, KEY_LABEL_PARENT_INFO, dependency, ShowInfoForLabelsParent);
            }

            if (EditorReactorOn != otherSettings.EditorReactorOn)
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_ON, dependency, EditorReactorOn);
            }

            if (ERCreateOn != otherSettings.ERCreateOn)
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_CREATE, dependency, ERCreateOn);
            }

            if (ERModifyOn != otherSettings.ERModifyOn)
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_MODIFY, dependency, ERModifyOn);
            }

            if (ERDeleteOn != otherSettings.ERDeleteOn)
            {
                databaseSettings.Write(THEMA, KEY_EDITOR_REACTOR_DELETE, dependency, ERDeleteOn);
            }

            if (ERUseTbDigiOn != otherSettings.ERUseTbDigiOn)
            {
                databaseSettings.Write(THEMA, KEY_USE_TB2_DIGI, dependency, ERUseTbDigiOn);
            }

            if (ERPerimeterColorIndex != otherSettings.ERPerimeterColorIndex)
            {
                databaseSettings.Write(THEMA, KEY_PERIMETER_COLOR_INDEX, dependency,
                                      ERPerimeterColorIndex.ToString());
            }

            // String inequality in C# compares contents, so two different instances with equal
            // text are not written.
            if (ERPerimeterPatternName != otherSettings.ERPerimeterPatternName)
            {
                databaseSettings.Write(THEMA, KEY_PERIMETER_PATTERN_NAME, dependency,
                                      ERPerimeterPatternName.ToString());
            }

            if (ERPerimeterPatternSpace != otherSettings.ERPerimeterPatternSpace)
            {
                databaseSettings.Write(THEMA, KEY_PERIMETER_PATTERN_SPACE, dependency, ERPerimeterPatternSpace);
            }

            if (OpenMaskInEditModus != otherSettings.OpenMaskInEditModus)
            {
                databaseSettings.Write(THEMA, KEY_MASK_EDIT_MODUS, dependency, OpenMaskInEditModus);
            }

            if (SearchNeighbourPointsWhileDigitizing != otherSettings.SearchNeighbourPointsWhileDigitizing)
            {
                databaseSettings.Write(THEMA, KEY_POINT_VICINITY_ON, dependency,
                                      SearchNeighbourPointsWhileDigitizing);
            }

            if (NeighbourPointsVicinity != otherSettings.NeighbourPointsVicinity)
            {
                databaseSettings.Write(THEMA, KEY_POINT_VICINITY_VALUE, dependency, NeighbourPointsVicinity);
            }


            if (WebSnapEnabled != otherSettings.WebSnapEnabled)
            {
                databaseSettings.Write(THEMA, KEY_WEB_SNAP_ENABLED, dependency, WebSnapEnabled);
            }

            if (WebSnapRadius != otherSettings.WebSnapRadius)
            {
                databaseSettings.Write(THEMA, KEY_WEB_SNAP_RADIUS, dependency, WebSnapRadius);
            }

            // From here on, fields are compared directly instead of through properties; the values
            // are the same.
            if (useGlobalSpatialMask != otherSettings.useGlobalSpatialMask)
            {
                databaseSettings.Write(THEMA, USE_GLOBAL_SPATIAL_MASK, dependency, useGlobalSpatialMask);
            }

            if (useSdoRelate != otherSettings.useSdoRelate)
            {
                databaseSettings.Write(THEMA, USE_SDO_RELATE, dependency, useSdoRelate);
            }

            // Enum values are compared by value through Equals.
            if (!globalSpatialMask.Equals(otherSettings.globalSpatialMask))
            {
                databaseSettings.Write(THEMA, GLOBAL_SPATIAL_MASK, dependency, MaskToString(globalSpatialMask));
            }

            // Equals is called on this instance's string, so spatialOperations must not be null
            // here.
            if (!spatialOperations.Equals(otherSettings.spatialOperations)
                // PR_DIM2_0-00015119 Changes will be missed
                )
            {
                databaseSettings.Write(THEMA, GLOBAL_SPATIAL_OPERATIONS, dependency, spatialOperations);
            }

            if (viewportDefaultWidth != otherSettings.viewportDefaultWidth)
            {
                databaseSettings.Write(THEMA, VIEWPORT_DEFAULT_WIDTH, dependency, viewportDefaultWidth);
            }

            if (viewportDefaultHeight != otherSettings.viewportDefaultHeight)
            {
                databaseSettings.Write(THEMA, VIEWPORT_DEFAULT_HEIGHT, dependency, viewportDefaultHeight);
            }

            if (viewportZoomingRatio != otherSettings.viewportZoomingRatio)
            {
                databaseSettings.Write(THEMA, VIEWPORT_ZOOM_FACTOR, dependency, viewportZoomingRatio);
            }

            // Guids are compared by value.
            if (!lastSelectedViewport.Equals(otherSettings.lastSelectedViewport))
            {
                databaseSettings.Write(THEMA, LAST_SELECTED_VIEWPORT_GUID, dependency,
                                      lastSelectedViewport.ToString("D"));
            }

            if (ignoreCultureInViewportDialog != otherSettings.ignoreCultureInViewportDialog)
            {
                databaseSettings.Write(THEMA, IGNORE_CULTURE_IN_VIEWPORT_DIALOG, dependency,
                                      ignoreCultureInViewportDialog);
            }

            if (allowGroupingInViewportDialog != otherSettings.allowGroupingInViewportDialog)
            {
                databaseSettings.Write(THEMA, ALLOW_GROUPING_IN_VIEWPORT_DIALOG, dependency,
                                      allowGroupingInViewportDialog);
            }

            if (showGroupingInViewportDialog != otherSettings.showGroupingInViewportDialog)
            {
                databaseSettings.Write(THEMA, SHOW_GROUPING_IN_VIEWPORT_DIALOG, dependency,
                                      showGroupingInViewportDialog);
            }

            // Both counts have already passed through the range rules of the setter or the loader.
            if (viewportDecimalDigitsCount != otherSettings.viewportDecimalDigitsCount)
            {
                databaseSettings.Write(THEMA, VIEWPORT_DECIMAL_DIGITS_COUNT, dependency,
                                      viewportDecimalDigitsCount);
            }

            if (defineSelectionOnHighlight != otherSettings.defineSelectionOnHighlight)
            {
                databaseSettings.Write(THEMA, KEY_DEFINE_SELECTION_ON_HIGHLIGHT, dependency, defineSelectionOnHighlight);
            }

            // objectMask and zoomFactor belongs to each manager --> default
        }

        /// <summary>
        /// Exposes trackChanges. Turning it on after using the parameterless constructor makes
        /// later setter calls record their bits. It has no effect on the eight setters that always
        /// record.
        /// </summary>
        public bool TrackPropertyChanges
        {
            get { return trackChanges; }
            set { trackChanges = value; }
        }

        /// <summary>
        /// Zoom to Points ZoomPointWidth and Height
        /// When a point is viewed, a rectangle will be viewed around that point, 
        /// desribing the extends surrounding this point,
        /// The rectangle will 
        /// be of maximum this size 	/// </summary>
        public int ZoomPointWidth
        {
            get { return _zoomPointWidth; }
            set
            {
                // Marks the bit whether or not trackChanges is set and whether or not the value
                // actually changes. No range check is applied, so any int is accepted.
                _changedMask |= ChangedMask.ZoomPointWidth;
                _zoomPointWidth = value;
            }
        }

        public int ZoomPointHeight
        {
            get { return _zoomPointHeight; }
            set
            {
                // Same unconditional recording and lack of checks as ZoomPointWidth.
                _changedMask |= ChangedMask.ZoomPointHeight;
                _zoomPointHeight = value;
            }
        }

        /// <summary>
        /// When an information for an area is viewed, only very large areas (relatively to the viewed ones)
        /// should be viewed too, therefore we have to zoom (to these areas) in relative to this Zoom factor
        /// Interval: [0-)
        /// Default: 50
        /// </summary>
        public double ZoomRatioForHighlight
        {
            get { return _zoomRatio; }
            set
            {
                // A negative ratio throws before the bit is set, so a rejected value leaves both
                // the field and the mask unchanged. Zero is allowed.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("ZoomRatioForHighlight", value,
                                                         "ZoomRatioForHighlight must not be less than 0");
                }
                _changedMask |= ChangedMask.ZoomRatio;
                _zoomRatio = value;
            }
        }

        /// <summary>
        /// It is very performancehungry, to "join" the underlying tables of the components
        /// The posibility of seeing information of a whole "Grundstueck" (which is an object with subsidiary
        /// components) improves the performance by the factor 10!
        /// </summary>
        public bool ShowInfoForLabelsParent
        {
            get { return _showInfoForLabelsParent; }
            set
            {
                // Records its bit unconditionally, like the zoom setters.
                _changedMask |= ChangedMask.ShowInfoForLabelsParent;
                _showInfoForLabelsParent = value;
            }
        }

        public bool EditorReactorOn
        {
            get { return _editorReactorOn; }
            set
            {
                // The editor reactor switch and the three setters that follow all record their bit
                // unconditionally.
                _changedMask |= ChangedMask.EditorReactorOn;
                _editorReactorOn = value;
            }
        }

        public bool ERCreateOn
        {
            get { return _erCreate; }
            set
            {
                _changedMask |= ChangedMask.ERCreate;
                _erCreate = value;
            }
        }

        public bool ERModifyOn
        {
            get { return _erModify; }
            set
            {
                _changedMask |= ChangedMask.ERModify;
                _erModify = value;
            }
        }

        public bool ERDeleteOn
        {
            get { return _erDelete; }
            set
            {
                _changedMask |= ChangedMask.ERDelete;
                _erDelete = value;
            }
        }

        public bool ERUseTbDigiOn
        {
            get { return _useTbDigi; }
            set
            {
                // From this setter on, the bit is recorded only when trackChanges is true; the
                // value is assigned either way.
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ERUseTbDigi;
                }
                _useTbDigi = value;
            }
        }

        public int ERPerimeterColorIndex
        {
            get { return _perimeterColorIndex; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ERPerimeterColorIndex;
                }
                // No range check; any int index is stored.
                _perimeterColorIndex = value;
            }
        }

        public string ERPerimeterPatternName
        {
            get { return _perimeterPatternName; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ERPerimeterPatternName;
                }
                // Any string is accepted here, including null or empty. Unlike on load, an empty
                // name does not keep the previous value.
                _perimeterPatternName = value;
            }
        }

        public double ERPerimeterPatternSpace
        {
            get { return _perimeterPatternSpace; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ERPerimeterPatternSpace;
                }
                // No sign check, unlike the radius setters.
                _perimeterPatternSpace = value;
            }
        }

        /// <summary>
        /// When the input dialog for submitting map objects is activated, the mask
        /// is alternatively opened in Edit-Mode or in Read-Only-Mode (default)
        /// true if the Mask is opened in Edit-Mode
        /// You have to activate the Application setting allow editing to open the Mask in Edit-Mode.
        /// Same interaction as in MaskDesigner activated by Allow/Don't Allow Editing.
        /// </summary>
        public bool OpenMaskInEditModus
        {
            get { return _openMaskInEditModus; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.OpenMaskInEditModus;
                }
                // Follows the same track-then-assign pattern as ERUseTbDigiOn.
                _openMaskInEditModus = value;
            }
        }

        /// <summary>
        /// When InputMask or AvModelingDialog are opened, in order to approximately measure the location of a Mouseclick
        /// through its neighbourhood: GetMapPointsFromNeighbourhood
        /// </summary>
        public bool SearchNeighbourPointsWhileDigitizing
        {
            get { return _searchNeighbourPointsWhileDigitizing; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.SearchNeighbourPointsWhileDigitizing;
                }
                _searchNeighbourPointsWhileDigitizing = value;
            }
        }

        /// <summary>
        /// vicinity in meters
        /// Separate setting for each user Application when opened.
        /// </summary>
        /// <seealso cref="SearchNeighbourPointsWhileDigitizing"/>
        public double NeighbourPointsVicinity
        {
            get { return _neighbourPointsVicinity; }
            set
            {
                // Validation comes before tracking, so a negative value throws without marking the
                // setting as changed.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("NeighbourPointsVicinity", value,
                                                         "The value must not be negative");
                }
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.NeighbourPointsVicinity;
                }
                _neighbourPointsVicinity = value;
            }
        }

        /// <summary>
        /// When InputMask or AvModelingDialog are opened, web snapping is enabled
        /// Separate setting for each user.
        /// </summary>
        public bool WebSnapEnabled
        {
            get { return _webSnapEnabledWhileDigitizing; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.WebSnapEnabled;
                }
                _webSnapEnabledWhileDigitizing = value;
            }
        }

        /// <summary>
        /// web snapping radius
        /// </summary>
        /// <seealso cref="WebSnapEnabled"/>
        public double WebSnapRadius
        {
            get { return _webSnapRadius; }
            set
            {
                // Same order as NeighbourPointsVicinity: a negative radius throws and nothing is
                // recorded.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("WebSnapRaidus", value, "the value must not be negative");
                }
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.WebSnapRadius;
                }
                _webSnapRadius = value;
            }
        }

        /// <summary>
        /// Must the global spatial mask be used?
        /// </summary>
        public bool UseGlobalSpatialMask
        {
            get { return useGlobalSpatialMask; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.UseGlobalSpatialMask;
                }
                // Plain track-then-assign; no validation.
                useGlobalSpatialMask = value;
            }
        }

        /// <summary>
        /// Must the Map-As Area Layers be used to select features? The access to features on the boarders will differ!
        /// THEMA_GLOBALS :: USE_OFFERS_FOR_SELECTION
        /// </summary>
        [Obsolete("This was Oracle specific and is not used anymore")]
        public bool UseSdoRelate
        {
            get { return useSdoRelate; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.UseSdoRelate;
                }
                // Still tracked and written like any other setting.
                useSdoRelate = value;
            }
        }

        /// <summary>
        /// Zeigt Treffer im Highlight als Selektion an
        /// </summary>
        public bool DefineSelectionOnHighlight
        {
            get { return defineSelectionOnHighlight; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.DefineSelectionOnHighlight;
                }
                // Plain track-then-assign, like the other highlight-unrelated flags.
                defineSelectionOnHighlight = value;
            }
        }

        [Obsolete("This was Oracle specific and is not used anymore")]
        public SpatialMaskBits GlobalSpatialMask
        {
            get { return globalSpatialMask; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.GlobalSpatialMask;
                }
                // Empty is ignored, but the bit above is already set, so a rejected Empty still
                // makes a changed-only Write store the old mask.
                if (value != SpatialMaskBits.Empty)
                {
                    globalSpatialMask = value;
                }
            }
        }

        /// <summary>
        /// Which operations are valid? This is a bitwise OR of the functions given in
        /// spatial_operations_numbers. The functions, not the operations, are important 
        /// for most Get... functions. The operations are used for the MapSearch class
        /// </summary>
        public string SpatialOperations
        {
            get { return spatialOperations; }
            set
            {
                if (trackChanges)
                {
                    // Records the GlobalSpatialMask bit rather than one of its own; Write relies
                    // on this bit to decide whether to store GLOBAL_SPATIAL_OPERATIONS.
                    _changedMask |= ChangedMask.GlobalSpatialMask;
                }
                spatialOperations = value;
            }
        }

        public double ViewportDefaultWidth
        {
            get { return viewportDefaultWidth; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ViewportDefaultWidth;
                }
                // The bit is set before the check, so a rejected value still marks the setting.
                // Example: setting 0 leaves the width at 300, and a changed-only Write then stores
                // 300.
                if (value > 0)
                {
                    viewportDefaultWidth = value;
                }
            }
        }

        public double ViewportDefaultHeight
        {
            get { return viewportDefaultHeight; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ViewportDefaultHeight;
                }
                // Same order as the width setter: non-positive values are ignored, but the bit is
                // still recorded.
                if (value > 0)
                {
                    viewportDefaultHeight = value;
                }
            }
        }

        public double ViewportZoomingRatio
        {
            get { return viewportZoomingRatio; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ViewportZoomingRatio;
                }
                // Negative ratios are ignored while zero is accepted, matching
                // MinViewportZoomFactor; the bit is recorded either way.
                if (value >= 0)
                {
                    viewportZoomingRatio = value;
                }
            }
        }

        public Guid LastSelectedViewport
        {
            get { return lastSelectedViewport; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.LastSelectedViewport;
                }
                // Any Guid is accepted, Guid.Empty included.
                lastSelectedViewport = value;
            }
        }

        /// <summary>
        /// When displaying the grouping for viewports, should the culture-property be ignored?
        /// </summary>
        public bool IgnoreCultureInViewportDialog
        {
            get { return ignoreCultureInViewportDialog; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.IgnoreCultureInViewportDialog;
                }
                ignoreCultureInViewportDialog = value;
            }
        }

        public bool AllowGroupingInViewportDialog
        {
            get { return allowGroupingInViewportDialog; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.AllowGroupingInViewportDialog;
                }
                allowGroupingInViewportDialog = value;
                // Keeps the rule that grouping can be shown only when it is allowed. Disallowing
                // also hides it through the ShowGroupingInViewportDialog setter, which with
                // tracking on marks that bit too. The recursion stops there, because hiding never
                // calls back into this setter.
                if (!value && showGroupingInViewportDialog)
                {
                    ShowGroupingInViewportDialog = false;
                }
            }
        }

        public bool ShowGroupingInViewportDialog
        {
            get { return showGroupingInViewportDialog; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ShowGroupingInViewportDialog;
                }

                showGroupingInViewportDialog = value;
                // The other direction of the same rule: showing grouping forces allowing it.
                // Allowing never calls back into this setter, so the two setters cannot loop.
                if (value && !allowGroupingInViewportDialog)
                {
                    AllowGroupingInViewportDialog = true; // dependency
                }
            }
        }

        public int ViewportDecimalDigitsCount
        {
            get { return viewportDecimalDigitsCount; }
            set
            {
                if (trackChanges)
                {
                    _changedMask |= ChangedMask.ViewportDecimalDigitsCount;
                }

                // Out-of-range values are clamped rather than rejected. Example: -5 stores 0 and
                // 150 stores 99, and the bit is recorded in every case.
                if (value < MinDecimalDigits)
                {
                    viewportDecimalDigitsCount = MinDecimalDigits;
                    return;
                }

                if (value > MaxDecimalDigits)
                {
                    viewportDecimalDigitsCount = MaxDecimalDigits;
                    return;
                }

                viewportDecimalDigitsCount = value;
            }
        }

        // Bitmasks for Events, define what has to be changed
        [Flags] // damit ein bit-weises oder durchgeführt werden kann
        public enum ChangedMask : long
        {
            /// <summary>
            /// Each member other than None is a single bit, so values combine with | and are tested
            /// with &amp; in Changed. The underlying type is long because the highest members need
            /// bits above 31.
            /// </summary>
            None = 0,
            /// <summary>
            /// ZoomRatioForHighlight records this bit, and Write and Changed test it for
            /// KEY_ZOOM_FACTOR.
            /// </summary>
            ZoomRatio = 2,
            ShowInfoForLabelsParent = 4,
            OpenMaskInEditModus = 8,
            SearchNeighbourPointsWhileDigitizing = 16,
            NeighbourPointsVicinity = 32,

            // not used since 2.7.0
            ImageFrameType = 64,
            VicinitySearchType = 128,
            VicinitySearchClasses = 256,

            /// <summary>
            /// The reactor bits take consecutive powers of two from 512 to 4096.
            /// </summary>
            EditorReactorOn = 512,
            ERCreate = 1024,
            ERModify = 2048,
            ERDelete = 4096,
            /// <summary>
            /// Later members are written as products of powers of two; 8*1024 is 8192, the next bit
            /// after ERDelete's 4096.
            /// </summary>
            ERUseTbDigi = 8*1024,
            ERPerimeterColorIndex = 16*1024,
            ERPerimeterPatternName = 32*1024,
            ERPerimeterPatternSpace = 64*1024,

            /// <summary>
            /// The spatial bits continue the sequence: 131072, 262144 and 524288.
            /// </summary>
            UseGlobalSpatialMask = 128*1024,
            UseSdoRelate = 256*1024,
            GlobalSpatialMask = 512*1024,
            /// <summary>
            /// 1024*1024 is 1048576; each viewport member below doubles the one before.
            /// </summary>
            ViewportDefaultWidth = 1024*1024,
            ViewportDefaultHeight = 2 * 1024 * 1024,
            ViewportZoomingRatio = 4 * 1024 * 1024,
            LastSelectedViewport = 8 * 1024 * 1024,
            IgnoreCultureInViewportDialog = 16 * 1024 * 1024,
            AllowGroupingInViewportDialog = 32 * 1024 * 1024,
            ShowGroupingInViewportDialog = 64 * 1024 * 1024,

            ViewportDecimalDigitsCount = 128 * 1024 * 1024,

            /// <summary>
            /// ZoomPointWidth and ZoomPointHeight sit at 268435456 and 536870912, above the
            /// viewport bits.
            /// </summary>
            ZoomPointWidth = 256 * 1024 * 1024,
            ZoomPointHeight = 512 * 1024 * 1024,

            /// <summary>
            /// 1024*1024*1024 is 1073741824, still within int range, so no L suffix is needed here.
            /// </summary>
            WebSnapEnabled =  1024 * 1024 * 1024,
            WebSnapRadius = 2 * 1024 * 1024 * 1024L, // 2 * 1024 * 1024 * 1024 would exceed int.MaxValue, so it must be Int64

            /// <summary>
            /// The L on the first factor makes the product long before it is formed:
            /// 4L*1024*1024*1024 = 4294967296, one bit above WebSnapRadius.
            /// </summary>
            DefineSelectionOnHighlight = 4L * 1024 * 1024 * 1024,
       
        }

        /// <summary>
        /// Handler signature that takes a ChangedArgs carrying the MapSettings instance.
        /// </summary>
        public delegate void ChangedEventHandler(object sender, ChangedArgs e);

        /// <summary>
        /// Arguments of the Event, which is raised when ChangedMask=True
        /// for a setting
        /// </summary>
        public class ChangedArgs : EventArgs
        {
            /// <summary>
            /// Settings instance passed to the constructor and exposed read-only through Settings;
            /// it is not checked for null.
            /// </summary>
            private MapSettings _mapSettings;

            /// <summary>
            /// Stores the reference as given; the settings object itself is not copied.
            /// </summary>
            public ChangedArgs(MapSettings mapSettings)
            {
                _mapSettings = mapSettings;
            }

            public MapSettings Settings
            {
                get { return _mapSettings; }
            }
        }
    }
}
