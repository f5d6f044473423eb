/*
 * Edits the color styling of one grid layer scale range as a table with one row per band of the
 * bound grid. A toolstrip beside it sets the hillshade band, elevation band, brightness, contrast
 * and transparency color. SetContents binds the layer, scale range and grid, subscribes to model
 * and rule-collection change events and sets rulesChanged; the idle callback then runs
 * FillDataTable, which rebuilds or resets the rows from the first color rule. Edits flow back
 * through the DataTable ColumnChanging handler, which rewrites currentColorStyle.ColorRules
 * directly, and that collection change queues another idle refill. Default theme band, filter type
 * and label settings are kept here and reported to the host through events.
 */
#pragma warning disable 0056,0067,0109,0169,1591,1573,1572,1570
namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using System.Collections;
    using System.Globalization;

    using Autodesk.Gis.Utility;
    using System.Xml;

    using Autodesk.Gis.ObjectModels.LayerDefinition;

    using Autodesk.Gis.Map.ResourceManager;
    using GridLayerStyleEditor = global::Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

    using Autodesk.Spatial.Studio.UI.Forms;
    using Autodesk.MisaLor.Studio.UI.Command;
    using Autodesk.Spatial.Studio.UI.StyleEditor.Columns;
    using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
    using System.Collections.Specialized;
    using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
    using AcMapThemeUtilMgd;
    using Autodesk.Spatial.Studio.UI;
    using System.Linq;
    /// <summary>
    /// Editor for the color styling of a grid layer's scale range.
    /// </summary>
    public class GridFeatureTypeStyleEditor : System.Windows.Forms.UserControl, IdleInterface
    {
        #region Nested Types
        /// <summary>
        /// Undoable command that inserts a color rule into a list at a fixed position. Undo removes
        /// whatever sits at that same index, so it restores the list only if nothing else shifted
        /// the items between Execute and Undo.
        /// </summary>
        public class InsertRuleCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            /// <summary>
            /// Target list, rule and position are captured at construction; Execute and Undo both
            /// use the same index.
            /// </summary>
            IList collection;
            GridColorRule rule;
            int index;
            /// <summary>
            /// Uses the localized insert-rule text as the command name; the other constructor takes
            /// a name from the caller.
            /// </summary>
            public InsertRuleCommand(IList collection, int index, GridColorRule rule)
                : base(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InsertRule"))
            {

                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            public InsertRuleCommand(IList collection, int index, GridColorRule rule, string name)
                : base(name)
            {

                this.collection = collection;
                this.rule = rule;
                this.index = index;
            }

            /// <summary>
            /// The base command runs first, then the rule is inserted at the stored index.
            /// </summary>
            public override void Execute()
            {
                base.Execute();
                collection.Insert(index, rule);
            }

            /// <summary>
            /// Reverses Execute by removing at the stored index, which assumes the inserted rule
            /// still sits there.
            /// </summary>
            public override void Undo()
            {
                base.Undo();
                collection.RemoveAt(index);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by the band detail button with ShowThemeEditor after the detail editor has been
        /// loaded; the button does nothing unless a handler is attached.
        /// </summary>
        public event GridLayerDetailSectionChangedEventHandler DetailSectionChange;       
        /// <summary>
        /// Asked for a new transparency color and given the current one; a null or empty reply
        /// leaves the style unchanged.
        /// </summary>
        public event GetTransparentColorFromGisGrid GetTransColor;
        /// <summary>
        /// Raised with all four default values whenever any of the Default properties actually
        /// changes.
        /// </summary>
        public event DefaultRuleInfoChanged DefaultInfoChanged;
        /// <summary>
        /// Lets the host overwrite the band name, filter type, label text and format through ref
        /// parameters just before the theme detail editor is loaded.
        /// </summary>
        public event GetDefaultRuleInfo FetchDefaultRuleInfo;
        /// <summary>
        /// Relay drop-down open and close from the toolstrip combos and the style cells, so the
        /// host can react while a list is shown.
        /// </summary>
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;
        #endregion

        #region IdleInterface Members

        /// <summary>
        /// Exposes the flag that handlers throughout this class set to ask for an idle pass; the
        /// editor registers itself with priority 1 in the constructor.
        /// </summary>
        bool IdleInterface.IdleRequested
        {
            get { return m_bIdleRequested; }
            set { m_bIdleRequested = value; }
        }

        /// <summary>
        /// Plain storage for the idle priority; no code in this class reads m_iPriority except this
        /// accessor.
        /// </summary>
        int IdleInterface.Priority
        {
            get { return m_iPriority; }
            set { m_iPriority = value; }
        }

        #endregion
        #region Fields

        /// <summary>
        /// Table width from the previous ResizeRulesTable run; -1 means there is none, so columns
        /// get equal shares instead of keeping their proportions. SetContents resets it to -1.
        /// </summary>
        private int lastUsableWidth = -1;

        //localized string
        string EMPTY_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.EmptyBandName");
        /// <summary>
        /// Header texts and style names are localized; the style names such as RED_BAND, FULL_COLOR
        /// and THEME are compared with BandStyleHelper.Style values and fed to the style drop-down,
        /// so the cells must carry these same localized strings.
        /// </summary>
        string STYLE_HEADER = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.StyleHeaderText");
        string LOWBAND_HEADER = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.MinimumCell");
        string HIGHBAND_HEADER = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.MaximumCell");
        string RED_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.RedBand");
        string GREEN_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.GreenBand");
        string BLUE_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.BlueBand");
        string GREY_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.GreyBand");
        string FULL_COLOR = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.FullColor");
        string THEME = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.Theme");
        string DEFAULT_LABEL = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.DefaultLabel");
        string DEFAULT_THEME_COLOR = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.DefaultRuleColor");

        /// <summary>
        /// A single theming dialog handed to the style cells through the column's cell template.
        /// </summary>
        private GisGridThemingDialog themingDialog = new GisGridThemingDialog(null);
        private Forms.AcMapGroupBox groupBox;

        /// <summary>
        /// Toolstrip icon size: 16 pixels scaled by the display DPI factor, so a factor of 1.5
        /// gives 24 by 24.
        /// </summary>
        readonly int preferredImageSize = Convert.ToInt32(Autodesk.Gis.Map.HiPPI.HiDpi.GetDpiScalingValue() * 16);

        private System.ComponentModel.IContainer components;
        private Panel advancedPanel;
        private DataGridView ruleDataGrid;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton bandDetailToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox hillshadeToolStripComboBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripComboBox elevToolStripComboBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripTextBox brightnessToolStripTextBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripTextBox contrastToolStripTextBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private GridBandDetailEditor detailEditor;
        private bool m_bIdleRequested;
        private int m_iPriority;
        /// <summary>
        /// Bound model objects; SetContents swaps layer and scaleRange and moves their ModelChanged
        /// subscriptions with them.
        /// </summary>
        GridLayerDefinition layer;
        GridScaleRange scaleRange;
        /// <summary>
        /// The scale range's color style; all rule edits go to its ColorRules, and rule 0 alone
        /// decides the style type.
        /// </summary>
        GridColorStylization currentColorStyle;
        Autodesk.Gis.MgdGisGrid gisGrid;
        /// <summary>
        /// One row per grid band with the columns Band, Style, Cell Minimum and Cell Maximum, bound
        /// to ruleDataGrid.
        /// </summary>
        DataTable ruleTable;
        /// <summary>
        /// Set when the rules or bindings change; the next idle pass refills the table and clears
        /// it.
        /// </summary>
        bool rulesChanged;

        /// <summary>
        /// Row of the grid's current cell, recorded on cell and rule-collection changes;
        /// SetContents resets it to 0.
        /// </summary>
        int indexToSelect;

        DataGridViewGisGridBandSummaryColumn bandSummaryColumn;
        DataGridViewDoubleColumn cellMinimumColumn, cellMaximumColumn;

        /// <summary>
        /// DataTable column names; their order must match minimumColumnIndex and maximumColumnIndex
        /// below and the ordinal 1 check for the style column in OnCellContentsChanging.
        /// </summary>
        const string BAND_NAME = "Band";
        const string STYLE_NAME = "Style";
        const string LOWBAND_NAME = "Cell Minimum";
        const string HIGHBAND_NAME = "Cell Maximum";

        /// <summary>
        /// Ordinals of the cell minimum and maximum columns, the same in the DataTable and in the
        /// grid view.
        /// </summary>
        const int minimumColumnIndex = 2;
        const int maximumColumnIndex = 3;

        const string TABLE_NAME = "Rules";
        /// <summary>
        /// Style type reported by CurrentBandStyleType when rule 0 uses separate red, green and
        /// blue channels; it is not one of the drop-down items.
        /// </summary>
        const string RGB_BAND = "RGB";
        /// <summary>
        /// Empty string, used both as the filter of the default theme rule and as the starting
        /// value of the default settings below.
        /// </summary>
        const string DEFAULT_FILTER = "";

        /// <summary>
        /// Default theme settings reported through DefaultInfoChanged; GetStyleInfo fills the band
        /// name and filter type from rule 0 when it is a theme.
        /// </summary>
        string defaultBandName = DEFAULT_FILTER;
        string defaultFilterType = DEFAULT_FILTER;
        string defaultLabelText = DEFAULT_FILTER;
        int defaultLabelFormat = 0;

        /// <summary>
        /// Set when a column width changes; the next idle pass puts the cursor back to the arrow
        /// and clears it.
        /// </summary>
        bool waitCursorSet;
        /// <summary>
        /// True while FillDataTable runs, so an idle pass arriving then returns at once instead of
        /// refilling in the middle of a fill.
        /// </summary>
        bool ignoreIdle;
        /// <summary>
        /// True after a different grid is assigned; FillDataTable then rebuilds rows and combo
        /// items instead of only resetting them.
        /// </summary>
        bool gisGridChanged = false;

        /// <summary>
        /// Style choices for the drop-down: grids whose first band holds Float or Double data also
        /// get the theme option, others only full color and grey.
        /// </summary>
        private string[] demDropdownItems;
        private string[] imgDropdownItems;
        #endregion

        #region Construction

        public GridFeatureTypeStyleEditor()
        {
            // Registration happens before any controls exist; Dispose removes it again.
            IdleManager.Instance().AddIdle(this, 1);
            // These arrays read the localized fields, which are already set because field
            // initializers run before the constructor body.
            demDropdownItems = new string[3] { THEME, FULL_COLOR, GREY_BAND };
            imgDropdownItems = new string[2] { FULL_COLOR, GREY_BAND };
            // InitializeComponent must run before InitializeDataTable, which binds the new table
            // to ruleDataGrid.
            InitializeComponent();

            toolStrip.ImageScalingSize = new System.Drawing.Size(preferredImageSize, preferredImageSize);

            InitializeDataTable();
 
            //register this event so that can refresh the theme with the selected theme
            Load += delegate (System.Object sender, System.EventArgs e)
            {
                ThemeHelper.RefreshForTheme(this);
            };
        }

        /// <summary>
        /// Set by the host; the band detail button loads nothing while it is null.
        /// </summary>
        public GridBandDetailEditor DetailEditor
        {
            set { detailEditor = value; }
        }

        #endregion

        #region Properties

        public GridColorStylization CurrentColorStyle
        {
            get
            {
                return currentColorStyle;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Decides whether the layer's feature comes from a file with one of six listed extensions.
        /// It loads the layer resource XML, follows its ConfigurationDocument element to a second
        /// resource and scans that resource's Feature elements for a file whose base name equals
        /// the feature name, or equals it up to a digits-only suffix in parentheses. The first
        /// match decides the result; when nothing matches, or any step throws, the method returns
        /// true.
        /// </summary>
        protected bool IsFromDEM(GridLayerDefinition layer)
        {
            MapResourceManager resourceManager = MapResourceManager.GetInstance();
            IMapResource resource = null;
            try
            {
                // For a FeatureName of "Schema:terrain" this yields "terrain"; with no colon
                // LastIndexOf returns -1 and the whole name is kept.
                string featureName = layer.FeatureName.Substring(layer.FeatureName.LastIndexOf(':') + 1);
                resource = resourceManager.GetResource(layer.ResourceId);
                XmlDocument layerDocument = new XmlDocument();
                layerDocument.LoadXml(resource.ToXml());
                XmlElement configurationElement = (XmlElement)layerDocument.DocumentElement.GetElementsByTagName("ConfigurationDocument")[0];
                string configurationId = configurationElement.InnerText;
                resource = resourceManager.GetResource(configurationId);
                XmlDocument configurationDocument = new XmlDocument();
                configurationDocument.LoadXml(resource.ToXml());
                XmlNodeList features = configurationDocument.DocumentElement.GetElementsByTagName("Feature");
                foreach (XmlElement feature in features)
                {
                    string fileName = feature.Attributes["name"].InnerText;
                    // A file name without a dot gives -1 here, Substring then throws, and the
                    // catch below turns that into a true result.
                    int dotIndex = fileName.LastIndexOf('.');
                    string baseName = fileName.Substring(0, dotIndex);
                    bool matches = false;
                    if (baseName == featureName)
                    {
                        matches = true;
                    }
                    else if (featureName.StartsWith(baseName, StringComparison.Ordinal))
                    {
                        // the feature name may carry a numeric suffix in parentheses
                        int openIndex = featureName.LastIndexOf('(');
                        int closeIndex = featureName.LastIndexOf(')');
                        // Example: base "terrain" with feature "terrain (2)" gives the suffix "2",
                        // all digits, so it matches, while "terrain (a)" does not. The opening
                        // parenthesis must lie at or after the end of the base name.
                        if (openIndex > 0 && closeIndex > openIndex && openIndex >= baseName.Length)
                        {
                            string suffix = featureName.Substring(openIndex + 1, closeIndex - openIndex - 1);
                            bool allDigits = true;
                            foreach (char ch in suffix)
                            {
                                if (!char.IsDigit(ch))
                                {
                                    allDigits = false;
                                    break;
                                }
                            }
                            matches = allDigits;
                        }
                    }
                    if (matches)
                    {
                        // The extension is trimmed and lower-cased, so a file named "x.DEM " still
                        // counts.
                        string extension = fileName.Substring(dotIndex + 1).Trim().ToLower();
                        return extension == "dem" || extension == "asc" || extension == "adf"
                            || extension == "dt0" || extension == "dt1" || extension == "dt2";
                    }
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Binds the editor to a layer, scale range and grid, in that order. A new layer moves the
        /// ModelChanged handler and picks the drop-down items from band 0's data type. The first
        /// scale range builds the grid view columns; later ones first drop the old handlers. The
        /// new range gets a color style if it had none, a default theme rule when needed and a
        /// rule-collection handler. Finally the grid is assigned and the table refill is queued for
        /// the idle pass rather than done here.
        /// </summary>
        public void SetContents(GridLayerDefinition layer, GridScaleRange scaleRange, Autodesk.Gis.MgdGisGrid gisGrid)
        {
            //The last menu item clicked in the bandsummary column dropdown is focused.
            //To refresh the fixed column cells we need to set the currentcell to any other columns rather than the band summary column.
            indexToSelect = 0; //Default to item 0 initially

            bool columnsChanged = false;
            bool forDEM = false;
            if (!ReferenceEquals(layer, this.layer))
            {
                if (this.layer != null)
                {
                    this.layer.ModelChanged -= this.OnLayerChanged;
                }

                this.layer = layer;
                if (this.layer != null)
                {
                    this.layer.ModelChanged += this.OnLayerChanged;
                }
                // forDEM is only worked out when the layer changes; otherwise it stays false and,
                // unless the columns are built on this call, the drop-down keeps its earlier
                // options.
                if (gisGrid.BandCount > 0)
                {
                    if (gisGrid.GetBand(0).DataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Float
                        || gisGrid.GetBand(0).DataType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Double)
                        forDEM = true;
                }
                columnsChanged = true;
            }
            if (!ReferenceEquals(scaleRange, this.scaleRange))
            {
                if (this.scaleRange == null)
                {
                    // Runs only for the first scale range, because the columns need the layer and
                    // forDEM just set; later calls reuse the same columns.
                    InitializeDataGridView(scaleRange, forDEM);
                    columnsChanged = true;
                }
                else
                {
                    // Unsubscribe from the old range and its rules before switching, so edits to a
                    // style no longer shown stop queuing refreshes here.
                    this.scaleRange.ModelChanged -= this.OnScaleRangeChanged;
                    if (currentColorStyle != null)
                        currentColorStyle.ColorRules.CollectionChanged -= RuleCollectionChanged;
                }

                this.scaleRange = scaleRange;
                if (this.scaleRange != null)
                {
                    this.scaleRange.ModelChanged += this.OnScaleRangeChanged;
                    if (this.scaleRange.ColorStyle == null)
                        this.scaleRange.ColorStyle = new GridColorStylization();
                    currentColorStyle = this.scaleRange.ColorStyle;
                    // Called before the CollectionChanged handler is attached, so a default rule
                    // added here does not queue a refresh by itself; rulesChanged is set further
                    // down anyway.
                    AddDefaultRuleIfNeeded(currentColorStyle.ColorRules);
                    currentColorStyle.ColorRules.CollectionChanged += RuleCollectionChanged;
                }
            }

            if (columnsChanged)
                bandSummaryColumn.SetStyleOptions(forDEM ? demDropdownItems : imgDropdownItems);

            // The setter reacts only to a different grid object: it marks the rows for rebuild and
            // passes the grid to the existing style helpers.
            GisGrid = gisGrid;

            // Queues the table fill for the idle pass instead of filling now.
            rulesChanged = true;
            UpdateGroupBoxLabel();

            ShowAdvancedEditor();
            m_bIdleRequested = true;
            // Forget the old column proportions so the columns are split evenly for the new
            // content.
            lastUsableWidth = -1;
            ResizeRulesTable();
        }

        public Autodesk.Gis.MgdGisGrid GisGrid
        {
            get
            {
                return gisGrid;
            }
            set
            {
                // Reference comparison, so assigning the same grid again does not force a row
                // rebuild.
                if (!ReferenceEquals(gisGrid, value))
                {
                    gisGrid = value;
                    gisGridChanged = true;//need to reset all bands.
                    UpdateGridInDataTable(gisGrid);
                }
            }
        }

        /// <summary>
        /// Twenty text lines high; with a 13-pixel font that is 260 pixels.
        /// </summary>
        public int PreferredHeight
        {
            get
            {
                return Font.Height * 20;
            }
        }

        /// <summary>
        /// Fifty font heights wide, 650 pixels for a 13-pixel font.
        /// </summary>
        public int PreferredWidth
        {
            get
            {
                return Font.Height * 50;
            }
        }


        /// <summary>
        /// Passes the given grid to the band style of each row.
        /// </summary>
        /// <param name="grid"></param>
        private void UpdateGridInDataTable(Autodesk.Gis.MgdGisGrid grid)
        {
            // Rows whose Style holds no BandStyleHelper are skipped; before the first fill the
            // table has no rows, so nothing happens.
            foreach (DataRow row in ruleTable.Rows)
            {
                if (row[STYLE_NAME] != null && row[STYLE_NAME] is BandStyleHelper)
                {
                    (row[STYLE_NAME] as BandStyleHelper).GisGrid = grid;
                }
            }
        }
        /// <summary>
        /// Builds the four-column rule table, makes Band the primary key so FillDataTable can look
        /// rows up with Rows.Find, hooks OnCellContentsChanging and binds the table to the grid
        /// view. An earlier table's handler is removed first so only the current table drives rule
        /// edits. Since Band is the key, adding a second row with the same band name makes Rows.Add
        /// throw.
        /// </summary>
        private void InitializeDataTable()
        {
            //detach the COLUMN_CHANGING event
            if (ruleTable != null)
            {
                ruleTable.ColumnChanging -= OnCellContentsChanging;
            }

            ruleTable = new DataTable();
            ruleTable.TableName = TABLE_NAME;

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.
            DataColumn column;
            DataColumn[] pkColumn = new DataColumn[1];
            // Create first column and add to the DataTable.
            column = new DataColumn(BAND_NAME, typeof(string));
            ruleTable.Columns.Add(column);
            pkColumn[0] = column;  //Band name is the primary key, so it can't be repeated.

            // Create second column.
            column = new DataColumn(STYLE_NAME, typeof(BandStyleHelper));
            ruleTable.Columns.Add(column);

            // Create third column.
            column = new DataColumn(LOWBAND_NAME, typeof(Double));
            ruleTable.Columns.Add(column);

            // Create fourth column.
            column = new DataColumn(HIGHBAND_NAME, typeof(Double));
            ruleTable.Columns.Add(column);

            ruleTable.PrimaryKey = pkColumn;

            //attach the COLUMN_CHANGING event to the dataTable
            ruleTable.ColumnChanging += new DataColumnChangeEventHandler(this.OnCellContentsChanging);

            ruleDataGrid.DataSource = ruleTable;
        }

        /// <summary>
        /// Empty and unchanged values are ignored, so the name cannot be cleared through this
        /// setter; a real change raises DefaultInfoChanged.
        /// </summary>
        public string DefaultBandName
        {
            get { return defaultBandName; }
            set
            {
                if (string.Compare(value, DEFAULT_FILTER, StringComparison.Ordinal) == 0 || string.Compare(value, defaultBandName, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                defaultBandName = value;
                FireDefaultChangedEvent();
            }
        }

        /// <summary>
        /// Sends all four current defaults together, whichever of them changed.
        /// </summary>
        private void FireDefaultChangedEvent()
        {
            if (DefaultInfoChanged != null)
                DefaultInfoChanged.Invoke(DefaultBandName, DefaultFilterType, DefaultLabelText, DefaultLabelFormat);
        }

        /// <summary>
        /// Same rule as DefaultBandName: empty or unchanged input is ignored.
        /// </summary>
        public string DefaultFilterType
        {
            get { return defaultFilterType; }
            set
            {
                if (string.Compare(value, DEFAULT_FILTER, StringComparison.Ordinal) == 0 || string.Compare(value, defaultFilterType, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                defaultFilterType = value;
                FireDefaultChangedEvent();
            }
        }

        /// <summary>
        /// Unlike the band name and filter type, the label text may be set to empty; only an
        /// unchanged value is ignored.
        /// </summary>
        public string DefaultLabelText
        {
            get { return defaultLabelText; }
            set
            {
                if (string.Compare(value, defaultLabelText, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                defaultLabelText = value;
                FireDefaultChangedEvent();
            }
        }

        /// <summary>
        /// Raises DefaultInfoChanged only when the format number differs.
        /// </summary>
        public int DefaultLabelFormat
        {
            get { return defaultLabelFormat; }
            set
            {
                if (value == defaultLabelFormat)
                {
                    return;
                }

                defaultLabelFormat = value;
                FireDefaultChangedEvent();
            }

        }

        /// <summary>
        /// Copies the color style into the table. After a grid change it rebuilds one row per band
        /// and fills both band combos with the band names plus EMPTY_BAND last; otherwise it only
        /// resets each row's style and cell range. It then sets the toolstrip values and, for each
        /// entry from GetStyleInfo, finds the row by band name and writes the style, plus the cell
        /// range for channel and grey styles. ignoreIdle is held for the whole fill.
        /// </summary>
        private void FillDataTable()
        {
            ignoreIdle = true;
            // use workrow of gisgrid to update gridsource
            if (GisGrid != null)
            {

                if (gisGridChanged)
                {
                    //layer may be a new one. refresh the content of the datatable.
                    ruleTable.Rows.Clear();
                    this.hillshadeToolStripComboBox.Items.Clear();
                    this.elevToolStripComboBox.Items.Clear();
                    // Bands are fetched by index; a null band yields an empty name.
                    for (uint i = 0; i < GisGrid.BandCount; i++)
                    {
                        string sBandName = GisGrid.GetBand(i) == null ? "" : GisGrid.GetBand(i).Name;
                        // Every row starts with an empty style and no cell range; the real values
                        // are written further down.
                        ruleTable.Rows.Add(new object[] { sBandName, new BandStyleHelper("", currentColorStyle, GisGrid), null, null });
                        //equipment the Hillshad combox here
                        this.hillshadeToolStripComboBox.Items.Add(sBandName);
                        this.elevToolStripComboBox.Items.Add(sBandName);
                    }
                    // EMPTY_BAND stays the last entry of both combos; the selection handlers treat
                    // the last index as no hillshade or no surface style.
                    this.hillshadeToolStripComboBox.Items.Add(EMPTY_BAND);
                    this.elevToolStripComboBox.Items.Add(EMPTY_BAND);
                    gisGridChanged = false;
                }
                else
                {
                    // Assumes the table already has one row per band, as the last rebuild for this
                    // grid left it.
                    for (uint i = 0; i < GisGrid.BandCount; i++)
                    {
                        (ruleTable.Rows[(int)i][STYLE_NAME] as BandStyleHelper).Style = "";
                        (ruleTable.Rows[(int)i][STYLE_NAME] as BandStyleHelper).ColorStyle = currentColorStyle;
                        // Writing DBNull raises ColumnChanging, but OnCellContentsChanging skips
                        // DBNull values, so the rules stay untouched.
                        ruleTable.Rows[(int)i][LOWBAND_NAME] = System.DBNull.Value;
                        ruleTable.Rows[(int)i][HIGHBAND_NAME] = System.DBNull.Value;
                    }
                }

                if (currentColorStyle != null)
                {
                    //put them before the collection changed events so that won't conflict with the idle function 
                    this.brightnessToolStripTextBox.Text = currentColorStyle.BrightnessFactor.ToString();
                    this.contrastToolStripTextBox.Text = currentColorStyle.ContrastFactor.ToString();
                    if (currentColorStyle.HillShade != null)
                    {
                        // Setting the selection raises SelectedIndexChanged, which writes the same
                        // band back to HillShade.
                        this.hillshadeToolStripComboBox.SelectedItem = currentColorStyle.HillShade.Band;
                    }
                    else
                    {
                        // Selecting the last entry, EMPTY_BAND, raises the handler, which sets
                        // HillShade to null, matching the current state.
                        this.hillshadeToolStripComboBox.SelectedIndex = this.hillshadeToolStripComboBox.Items.Count - 1;
                    }
                }
                if (scaleRange.SurfaceStyle != null)
                {
                    // Same round trip for the elevation combo, whose handler updates
                    // scaleRange.SurfaceStyle.
                    this.elevToolStripComboBox.SelectedItem = scaleRange.SurfaceStyle.Band;
                }
                else
                {
                    this.elevToolStripComboBox.SelectedIndex = this.elevToolStripComboBox.Items.Count - 1;
                }

                // Describes rule 0 as row updates; an empty list leaves every row with an empty
                // style.
                ArrayList styleInfo = GetStyleInfo(currentColorStyle);

                //update the grid according to the colorstylization
                for (int i = 0; i < styleInfo.Count; i++)
                {
                    object[] info = styleInfo[i] as object[];
                    // Look up the row by primary key; a theme entry carries the band named in the
                    // rule filter.
                    DataRow row = ruleTable.Rows.Find(new object[] { info[0] });
                    if (row == null)
                    {
                        // If that fails, the row of the default band name, which GetStyleInfo has
                        // just set for a theme, is tried; with no match the entry is not applied.
                        row = ruleTable.Rows.Find(new object[] { defaultBandName }); //This will be a color rule with theming.
                    }
                    if (row != null)
                    {
                        //update the style
                        (row[STYLE_NAME] as BandStyleHelper).Style = info[1] as string;
                        // Only channel and grey styles carry a cell range; theme and full color
                        // entries have just two elements, so info[2] is read only for the four
                        // channel styles.
                        if (string.Compare(info[1] as string, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(info[1] as string, GREEN_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(info[1] as string, BLUE_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                            string.Compare(info[1] as string, GREY_BAND, StringComparison.OrdinalIgnoreCase) == 0
                            )
                        {
                            // These writes raise ColumnChanging, which validates the value against
                            // the band type and writes it back to the same channel.
                            row[LOWBAND_NAME] = (double)info[2];
                            row[HIGHBAND_NAME] = (double)info[3];
                        }
                    }
                }

                // data table is filled, AcceptChanges() resets the current row
                ruleTable.AcceptChanges();
            }


            ignoreIdle = false;
            // Column widths are redone after the fill because the rows may have changed.
            ResizeRulesTable();
        }

        /// <summary>
        /// Creates the four grid view columns, bound by DataPropertyName to the table columns, and
        /// connects the style cell template to this editor, the shared theming dialog and the
        /// drop-down and label-format events. Handlers are detached before being attached so a
        /// second call does not double them. The grid starts read-only; CurrentCellChanged then
        /// unlocks only the cells that may be edited.
        /// </summary>
        private void InitializeDataGridView(GridScaleRange scaleRange, bool forDEM)
        {
            DataGridViewHelper.ApplyCommonVisualizationForDataGridView(this.ruleDataGrid);

            DataGridViewTextBoxColumn bandColumn = new DataGridViewTextBoxColumn();
            bandSummaryColumn = new
                DataGridViewGisGridBandSummaryColumn(layer,forDEM? demDropdownItems : imgDropdownItems);
            cellMinimumColumn = new DataGridViewDoubleColumn(true);
            cellMaximumColumn = new DataGridViewDoubleColumn(true);
            var columns = new DataGridViewColumn[] { bandColumn, bandSummaryColumn, cellMinimumColumn, cellMaximumColumn };
            Array.ForEach(columns, column =>
            {
                // Sorting is turned off because CurrentRow.Index is used as an index into
                // ruleTable.Rows elsewhere, which lines up only while the view keeps the table
                // order.
                column.HeaderCell = new DataGridViewCommonColumnHeaderCell();
                column.MinimumWidth = DataGridViewHelper.DefaultColumnMinimumWidth;
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            });
            bandColumn.DataPropertyName = BAND_NAME;
            bandColumn.HeaderText = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.BandHanderText");

            bandSummaryColumn.DataPropertyName = STYLE_NAME;
            bandSummaryColumn.HeaderText = STYLE_HEADER;
            // The cell template is wired only when it is of the band summary cell type.
            if (bandSummaryColumn.CellTemplate is DataGridViewGisGridBandSummaryCell)
            {
                (bandSummaryColumn.CellTemplate as DataGridViewGisGridBandSummaryCell).Parent = this;
                (bandSummaryColumn.CellTemplate as DataGridViewGisGridBandSummaryCell).ThemingDialog = themingDialog;
                (bandSummaryColumn.CellTemplate as DataGridViewGisGridBandSummaryCell).ComboboxDropDown += ComboboxDropDownHandler;
                (bandSummaryColumn.CellTemplate as DataGridViewGisGridBandSummaryCell).ComboboxDropDownClose += ComboboxDropDownCloseHandler;
                (bandSummaryColumn.CellTemplate as DataGridViewGisGridBandSummaryCell).LabelFormatInfoChanged += OnLabelFormatChanged;
            }

            cellMinimumColumn.DataPropertyName = LOWBAND_NAME;
            cellMinimumColumn.HeaderText = LOWBAND_HEADER;

            cellMaximumColumn.DataPropertyName = HIGHBAND_NAME;
            cellMaximumColumn.HeaderText = HIGHBAND_HEADER;
            cellMaximumColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; //otherwise no extra space for horizontal resizing

            //add the columns to the dataGridView
            this.ruleDataGrid.CancelEdit();
            // Any earlier columns are dropped, so this method fully replaces the column set.
            this.ruleDataGrid.Columns.Clear();
            this.ruleDataGrid.Columns.AddRange(columns);

            ruleDataGrid.CurrentCellChanged -= CurrentCellChanged;
            ruleDataGrid.CurrentCellChanged += CurrentCellChanged;

            ruleDataGrid.ColumnWidthChanged -= RuleDataGridView_ColumnWidthChanged;
            ruleDataGrid.ColumnWidthChanged += RuleDataGridView_ColumnWidthChanged;

            this.ruleDataGrid.ReadOnly = true;

        }

        /// <summary>
        /// Only schedules an idle pass; that pass resets the cursor to the arrow.
        /// </summary>
        private void RuleDataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            waitCursorSet = true;
            m_bIdleRequested = true;
        }

        /// <summary>
        /// Turns rule 0 of the style into row updates, each an object array of band name and style,
        /// plus low and high cell values for channel and grey styles. A theme yields one entry for
        /// the filter's band and also stores that band and the filter type as defaults. Full color
        /// yields one entry; separate channels yield three entries, or a single grey entry when all
        /// three channels name the same band. A null style or an empty rule list yields an empty
        /// list.
        /// </summary>
        private ArrayList GetStyleInfo(GridColorStylization colorStyle)
        {
            ArrayList info = new ArrayList();
            if (colorStyle == null || colorStyle.ColorRules.Count == 0)
            {
                return info;
            }

            // Only the first rule is inspected; further rules, such as a theme's default rule, are
            // not reported.
            GridColorRule gridRule = colorStyle.ColorRules[0];

            if (gridRule.Color.ExplicitColor != "")
            {
                var band = FilterParser.GetBandName(gridRule.Filter);
                info.Add(new object[] { band, THEME });
                DefaultBandName = band;
                DefaultFilterType = FilterParser.FindType(gridRule.Filter);
            }
            else if (gridRule.Color.Band != "")
            {
                info.Add(new object[] { gridRule.Color.Band, FULL_COLOR });
            }
            else if (gridRule.Color.Bands != null)
            {
                GridColorBands bands = gridRule.Color.Bands;

                //support "Grayscale" style
                if (string.Compare(bands.RedBand.Band, bands.GreenBand.Band, StringComparison.OrdinalIgnoreCase) == 0 &&
                    string.Compare(bands.RedBand.Band, bands.BlueBand.Band, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // Example: red, green and blue all on "Band_1", compared without case, give
                    // the single entry {"Band_1", GREY_BAND, low, high} taken from the red
                    // channel.
                    info.Add(new object[] { bands.RedBand.Band, GREY_BAND, bands.RedBand.LowBand, bands.RedBand.HighBand });
                }
                else
                {
                    info.Add(new object[] { bands.RedBand.Band, RED_BAND, bands.RedBand.LowBand, bands.RedBand.HighBand });
                    info.Add(new object[] { bands.GreenBand.Band, GREEN_BAND, bands.GreenBand.LowBand, bands.GreenBand.HighBand });
                    info.Add(new object[] { bands.BlueBand.Band, BLUE_BAND, bands.BlueBand.LowBand, bands.BlueBand.HighBand });
                }
            }
            return info;
        }

        /// <summary>
        /// Returns the nearest control of the aliased StyleEditor type, starting with parent itself
        /// and following Parent links, or null when the chain ends without one.
        /// </summary>
        internal static GridLayerStyleEditor StyleEditor(Control parent)
        {
            // go up the parent chain looking for a GridLayerStyleEditor
            for (Control control = parent; control != null; control = control.Parent)
            {
                GridLayerStyleEditor editor = control as GridLayerStyleEditor;
                if (editor != null)
                {
                    return editor;
                }
            }

            // failed to find a ancestor
            return null;
        }

        /// <summary>
        /// True when the current row may be edited: if some row has the theme style, the last such
        /// row decides and the current row must be that row; with no theme row every row is
        /// allowed. No current row gives false. Example: three rows, row 1 themed and the cursor on
        /// row 2, gives false.
        /// </summary>
        public bool EnableCurrentRow
        {
            get
            {
                if (ruleDataGrid.CurrentRow == null)
                {
                    return false;
                }
                int currentRowIndex = ruleDataGrid.CurrentRow.Index;
                bool enableTheRow = true;
                for (int i = 0; i < ruleTable.Rows.Count; i++)
                {
                    if ((ruleTable.Rows[i][STYLE_NAME] as BandStyleHelper).Style.Equals(THEME))
                    {
                        if (i == currentRowIndex)
                        {
                            enableTheRow = true;
                        }
                        else
                        {
                            enableTheRow = false;
                        }
                    }
                }
                return enableTheRow;
            }
        }

        /// <summary>
        /// True when the current row's style is red, green, blue or grey, the styles whose cell
        /// minimum and maximum can be edited.
        /// </summary>
        private bool CurrentRowIsRGBorGreyBand
        {
            get
            {
                if (ruleDataGrid.CurrentRow == null)
                {
                    return false;
                }
                int currentRowIndex = ruleDataGrid.CurrentRow.Index;
                // In case that the table is from DEM and the CurrentRow is an empty row at the end of the table.
                if (currentRowIndex < 0 || currentRowIndex >= ruleTable.Rows.Count)
                {
                    return false;
                }

                string styleName = (ruleTable.Rows[ruleDataGrid.CurrentRow.Index][STYLE_NAME] as BandStyleHelper).Style;
                bool currentIsRGBorGreyBand = (string.Compare(styleName, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                                               string.Compare(styleName, GREEN_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                                               string.Compare(styleName, BLUE_BAND, StringComparison.OrdinalIgnoreCase) == 0 ||
                                               string.Compare(styleName, GREY_BAND, StringComparison.OrdinalIgnoreCase) == 0);

                return currentIsRGBorGreyBand;
            }
        }

        /// <summary>
        /// Decides, each time the current cell moves, whether the grid is editable. A cell is
        /// writable when it is in the style column, or in a minimum or maximum column of a channel
        /// or grey row, and in both cases only if EnableCurrentRow allows the row. Example: on a
        /// full color row with the cursor in the minimum column, readOnly is true.
        /// </summary>
        private void CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (this.ruleDataGrid.CurrentCell == null)
                return;
            // Prevent the user from editing GridBandMinMaxCell when dataGridView.ReadOnly is false
            bool readOnly = (this.ruleDataGrid.CurrentCell.ColumnIndex != 1 && !(this.ruleDataGrid.CurrentCell.ColumnIndex > 1 && CurrentRowIsRGBorGreyBand)) || !EnableCurrentRow;

            // Only when the grid was editable is focus pulled back to it; the new state is then
            // set again unconditionally below.
            if (!ruleDataGrid.ReadOnly)
            {
                this.ruleDataGrid.ReadOnly = readOnly;
                this.ruleDataGrid.Focus(); // Focus() call is needed since we have just closed the dropdown list of DataGridViewCellGisGridBandSummaryCell.
            }
            this.ruleDataGrid.ReadOnly = readOnly;

            // Keeps the previous index when there is no current row.
            indexToSelect = this.ruleDataGrid.CurrentRow == null ? indexToSelect : this.ruleDataGrid.CurrentRow.Index;

            // make the detail button enabled only when the current style is "theme".
            EnableButtons();
            m_bIdleRequested = true;
        }

        /// <summary>
        /// The detail button is enabled only while rule 0 is a theme; with no rules
        /// CurrentBandStyleType is empty, so the button is disabled.
        /// </summary>
        private void EnableButtons()
        {
            bandDetailToolStripButton.Enabled = CurrentBandStyleType != null && CurrentBandStyleType.Equals(THEME);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #region IdleInterface Members

        /// <summary>
        /// Deferred work runs here. When rules or bindings changed it refills the table, shows the
        /// panel, clears the flag, resizes the columns and updates the detail button, in that
        /// order; any rulesChanged set during the fill is cleared along with it. It also restores
        /// the arrow cursor after a column resize.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            // We cannot process events in this routine without rasing exceptions
            if (ignoreIdle)
                return;

            if (rulesChanged)
            {
                FillDataTable();
                ShowAdvancedEditor();
                rulesChanged = false;
                ResizeRulesTable();
                EnableButtons();
            }

            if (waitCursorSet)
            {
                Cursor.Current = Cursors.Arrow;
                waitCursorSet = false;
            }
        }

        #endregion

        /// <summary>
        /// Writes the scale range into the group box title through the localized category format. A
        /// maximum of 1e12 or more shows the localized infinity text, so a range from 0 to 1e12
        /// reads "0 - " followed by that text; a missing range shows the missing-range text.
        /// </summary>
        private void UpdateGroupBoxLabel()
        {
            if (scaleRange == null)
            {
                groupBox.Text = LocalizedStringsS.GetString("ScaleRangeGroupTextMissing");
            }
            else
            {
                string text = scaleRange.MinScale.ToString(NumberFormatInfo.CurrentInfo) + " - ";
                if (scaleRange.MaxScale >= 1e12)
                {
                    text += LocalizedStringsS.GetString("InfinityText");
                }
                else
                {
                    text += scaleRange.MaxScale.ToString(NumberFormatInfo.CurrentInfo);
                }
                string resource = LocalizedStringsS.GetString("FeatureTypeStyleEditor.RasterStyleCategory");
                groupBox.Text = string.Format(resource, text);
            }
        }

        /// <summary>
        /// Refreshes the title only when the sender is a scale range, but always re-evaluates the
        /// detail button.
        /// </summary>
        private void OnScaleRangeChanged(object sender, EventArgs e)
        {
            if (sender is GridScaleRange)
            {
                UpdateGroupBoxLabel();
            }
            EnableButtons();
        }

        /// <summary>
        /// Rule edits from any source queue a table refill, but only while the grid has a current
        /// row; without one this handler queues nothing.
        /// </summary>
        private void RuleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.ruleDataGrid.CurrentRow != null)
            {
                indexToSelect = this.ruleDataGrid.CurrentRow.Index;
                rulesChanged = true;
                m_bIdleRequested = true;
            }
        }

        #region Event Handlers

        private void OnLayerChanged(object pSource, EventArgs pArgs)
        {
        }

        #endregion

        #region Dispose Methods

        /// <summary>
        /// Undoes the registrations made elsewhere: the idle manager entry, the scale range and
        /// rule collection handlers and the table's ColumnChanging handler. It then disposes each
        /// column's cell template and the column, and empties and disposes the table.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);

                if (components != null)
                {
                    components.Dispose();
                }

                if (scaleRange != null)
                {
                    scaleRange.ModelChanged -= this.OnScaleRangeChanged;
                    if (currentColorStyle != null)
                        currentColorStyle.ColorRules.CollectionChanged -= RuleCollectionChanged;
                }

                ruleTable.ColumnChanging -= OnCellContentsChanging;

                // Manually dispose all column
                for (int i = 0; i < ruleDataGrid.Columns.Count; i++)
                {
                    DataGridViewColumn column = ruleDataGrid.Columns[i];
                    if (column != null)
                    {
                        if (null != column.CellTemplate)
                        {
                            column.CellTemplate.Dispose();
                            column.CellTemplate = null;
                        }
                        column.Dispose();
                        column = null;
                    }
                }
                ruleDataGrid.Columns.Clear();

                // the band column is the table's primary key, which a column clear refuses to remove
                ruleTable.PrimaryKey = null;
                // Columns are cleared before rows, and both are emptied before the table is
                // disposed.
                ruleTable.Columns.Clear();
                ruleTable.Rows.Clear();
                ruleTable.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridFeatureTypeStyleEditor));
            this.groupBox = new Forms.AcMapGroupBox();
            this.advancedPanel = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.bandDetailToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.hillshadeToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.elevToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.brightnessToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.contrastToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.ruleDataGrid = new System.Windows.Forms.DataGridView();
            this.groupBox.SuspendLayout();
            this.advancedPanel.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ruleDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // advancedPanel
            // 
            resources.ApplyResources(this.advancedPanel, "advancedPanel");
            this.advancedPanel.Controls.Add(this.toolStrip);
            this.advancedPanel.Controls.Add(this.ruleDataGrid);
            this.advancedPanel.Name = "advancedPanel";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bandDetailToolStripButton,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.hillshadeToolStripComboBox,
            this.toolStripLabel2,
            this.elevToolStripComboBox,
            this.toolStripLabel3,
            this.brightnessToolStripTextBox,
            this.toolStripLabel4,
            this.contrastToolStripTextBox,
            this.toolStripSeparator2,
            this.toolStripButton1});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Renderer = new AcMapToolStripNoBorderRenderer();
            // 
            // bandDetailToolStripButton
            // 
            resources.ApplyResources(this.bandDetailToolStripButton, "bandDetailToolStripButton");
            this.bandDetailToolStripButton.Name = "bandDetailToolStripButton";
            this.bandDetailToolStripButton.Image = AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uigridtypebanddetail", null, false);
            this.bandDetailToolStripButton.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.bandDetailToolStripButton.MouseEnter += new System.EventHandler(this.bandDetailToolStripButton_MouseEnter);
            this.bandDetailToolStripButton.Click += new System.EventHandler(this.bandDetailToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // hillshadeToolStripComboBox
            // 
            resources.ApplyResources(this.hillshadeToolStripComboBox, "hillshadeToolStripComboBox");
            this.hillshadeToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.hillshadeToolStripComboBox.Name = "hillshadeToolStripComboBox";
            this.hillshadeToolStripComboBox.DropDownClosed += new System.EventHandler(this.ComboboxDropDownCloseHandler);
            this.hillshadeToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.hillshadeToolStripComboBox_SelectedIndexChanged);
            this.hillshadeToolStripComboBox.DropDown += new System.EventHandler(this.ComboboxDropDownHandler);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // elevToolStripComboBox
            // 
            resources.ApplyResources(this.elevToolStripComboBox, "elevToolStripComboBox");
            this.elevToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.elevToolStripComboBox.Name = "elevToolStripComboBox";
            this.elevToolStripComboBox.DropDownClosed += new System.EventHandler(this.ComboboxDropDownCloseHandler);
            this.elevToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.elevToolStripComboBox_SelectedIndexChanged);
            this.elevToolStripComboBox.DropDown += new System.EventHandler(this.ComboboxDropDownHandler);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            // 
            // brightnessToolStripTextBox
            // 
            resources.ApplyResources(this.brightnessToolStripTextBox, "brightnessToolStripTextBox");
            this.brightnessToolStripTextBox.Name = "brightnessToolStripTextBox";
            this.brightnessToolStripTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.brightnessToolStripTextBox_TextChanged);
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            resources.ApplyResources(this.toolStripLabel4, "toolStripLabel4");
            // 
            // contrastToolStripTextBox
            // 
            this.contrastToolStripTextBox.Name = "contrastToolStripTextBox";
            resources.ApplyResources(this.contrastToolStripTextBox, "contrastToolStripTextBox");
            this.contrastToolStripTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.contrastToolStripTextBox_TextChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Image = AcMapThemeUtilMgd.AcMapTifImage.LoadFromResourceThemeAware(resources, "uigridtypegetcolor", null, false);
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // ruleDataGrid
            // 
            this.ruleDataGrid.DataMember = "";
            resources.ApplyResources(this.ruleDataGrid, "ruleDataGrid");
            this.ruleDataGrid.Name = "ruleDataGrid";
            this.ruleDataGrid.BackgroundColor = AcMapThemeUtilMgd.AcMapLightTheme.StyleEditorBackColor;
            this.ruleDataGrid.AutoGenerateColumns = false;
            this.ruleDataGrid.AllowUserToAddRows = false;
            this.ruleDataGrid.MultiSelect = false;
            this.ruleDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataError);
            this.ruleDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellEndEdit);
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.advancedPanel);
            resources.ApplyResources(this.groupBox, "groupBox");
            this.groupBox.Name = "groupBox";
            this.groupBox.TabStop = false;
            // 
            // GridFeatureTypeStyleEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.groupBox);
            this.Name = "GridFeatureTypeStyleEditor";
            resources.ApplyResources(this, "$this");
            this.groupBox.ResumeLayout(false);
            this.advancedPanel.ResumeLayout(false);
            this.advancedPanel.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ruleDataGrid)).EndInit();
            this.ResumeLayout(false);

            this.Resize += new EventHandler(GridFeatureTypeStyleEditor_Resize);
        }
        #endregion

        #region Error Handlers

        /// <summary>
        /// Errors the grid view meets while reading or committing cell values go to
        /// StyleUIUtil.HandleError instead of being thrown on.
        /// </summary>
        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            StyleUIUtil.HandleError(e.Exception);
        }
        #endregion

        #region Validation Events Handlers
        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //after the cell edit is complete, focus on the toolstrip and datagridview menu then the LOSTFOCUS event will be triggerred.
            if (e.ColumnIndex == minimumColumnIndex || e.ColumnIndex == maximumColumnIndex)
            {
                // Moving focus to the brightness box and back makes the grid lose and regain
                // focus, for the minimum and maximum columns only.
                brightnessToolStripTextBox.Focus();
                ruleDataGrid.Focus();
            }
        }

        #endregion

        #region Validate the rule, rebuild the rule collection and update the map.
        /// <summary>
        /// The panel is only made visible here; nothing in this class hides it.
        /// </summary>
        private void ShowAdvancedEditor()
        {
            advancedPanel.Visible = true;
        }

        #region calculate the Min and Max cell values for the given table
        /// <summary>
        /// Returns the band's MinZ, or 0 when there is no grid or no band of that name.
        /// </summary>
        private double GetMinCellOfTheBand(string bandName, string bandType)
        {
            double returnValue = 0;
            if (GisGrid == null)
                return returnValue;
            var band = GisGrid.GetBand(bandName);
            if (band == null)
                return returnValue;

            returnValue = GisGrid.GetBand(bandName).MinZ;
            return returnValue;
        }
        /// <summary>
        /// Same lookup for MaxZ, also 0 when the grid or band is missing. Together they seed a
        /// channel's range when a channel or grey style is picked.
        /// </summary>
        private double GetMaxCellOfTheBand(string bandName, string bandType)
        {
            double returnValue = 0;
            if (GisGrid == null)
                return returnValue;
            var band = GisGrid.GetBand(bandName);
            if (band == null)
                return returnValue;

            returnValue = GisGrid.GetBand(bandName).MaxZ;
            return returnValue;
        }
        #endregion

        /// <summary>
        /// Keeps the color rules in step with table edits, before the new value is stored. A style
        /// change rewrites currentColorStyle.ColorRules to match the new choice; a minimum or
        /// maximum change validates the number for the band's data type and stores it in that row's
        /// channel. CurrentBandStyleType is read before any rule is changed, so it describes the
        /// style as it was. An exception thrown here leaves the row value unchanged.
        /// </summary>
        private void OnCellContentsChanging(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.Ordinal == 1) //Style cell changing
            {
                // Column 0 holds the band name and column 1 the BandStyleHelper.
                string bandName = e.Row[0] as string;
                var oldBandStyle = e.Row[1] as BandStyleHelper;
                var newBandStyle = e.ProposedValue as BandStyleHelper;

                // Theme: nothing is rebuilt here; only the default empty-filter rule is ensured,
                // and that happens only when rule 0 already has an explicit color.
                if (newBandStyle.Style.Equals(THEME))
                {
                    //add a default rule
                    AddDefaultRuleIfNeeded(currentColorStyle.ColorRules);
                }
                else if (newBandStyle.Style.Equals(""))
                {
                    // Clearing a row's style: in RGB mode only the channel that row used is reset,
                    // and all rules are cleared once all three channels are empty; in any other
                    // mode all rules are cleared. Example: red on B1, green on B2, blue on B3;
                    // clearing B1 resets only red.
                    if (CurrentBandStyleType.Equals(RGB_BAND))
                    {
                        GridColorBands currentBands = currentColorStyle.ColorRules[0].Color.Bands;

                        //reset the channel that the previous style of this band used.
                        if (string.Compare(oldBandStyle.Style, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            currentBands.RedBand = new ChannelBand();
                        }
                        else if (oldBandStyle.Style.Equals(GREEN_BAND))
                        {
                            currentBands.GreenBand = new ChannelBand();
                        }
                        else if (oldBandStyle.Style.Equals(BLUE_BAND))
                        {
                            currentBands.BlueBand = new ChannelBand();
                        }

                        if (currentBands.RedBand.Band.Equals("") && currentBands.GreenBand.Band.Equals("") && currentBands.BlueBand.Band.Equals(""))
                        {
                            currentColorStyle.ColorRules.Clear();
                        }
                    }
                    else
                    {
                        currentColorStyle.ColorRules.Clear();
                    }

                }
                else if (newBandStyle.Style.Equals(FULL_COLOR))
                {
                    //return the value to full_color
                    currentColorStyle.ColorRules.Clear();
                    // Full color replaces all rules with one rule whose Color.Band names this
                    // row's band.
                    GridColorRule rule = new GridColorRule();
                    rule.Color.Band = bandName;
                    currentColorStyle.ColorRules.Add(rule);
                }
                else if (string.Compare(newBandStyle.Style, GREY_BAND, StringComparison.OrdinalIgnoreCase) == 0)//grey rgb condition
                {
                    // A grey rule is rebuilt only when the style is not already grey or its red
                    // channel names another band, so picking grey again on the same band keeps any
                    // edited range.
                    if (string.Compare(CurrentBandStyleType, GREY_BAND, StringComparison.OrdinalIgnoreCase) != 0 ||
                        string.Compare(currentColorStyle.ColorRules[0].Color.Bands.RedBand.Band, bandName, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        //create a new colorbands
                        currentColorStyle.ColorRules.Clear();
                        // Its range starts at the band's MinZ and MaxZ.
                        ChannelBand grownBand = new ChannelBand();
                        grownBand.Band = bandName;
                        grownBand.LowBand = GetMinCellOfTheBand(bandName, newBandStyle.Style);
                        grownBand.HighBand = GetMaxCellOfTheBand(bandName, newBandStyle.Style);

                        GridColorRule rule = new GridColorRule();

                        // the same band feeds all three channels
                        rule.Color = new GridColor();
                        GridColorBands BAND = new GridColorBands();
                        // One ChannelBand object is shared by all three channels, so changing
                        // LowBand or HighBand through any of them changes all three.
                        BAND.RedBand = grownBand;
                        BAND.GreenBand = grownBand;
                        BAND.BlueBand = grownBand;
                        rule.Color.Bands = BAND;
                        currentColorStyle.ColorRules.Add(rule);
                    }
                }
                else if (string.Compare(newBandStyle.Style, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    ChannelBand redBand = new ChannelBand();
                    redBand.Band = bandName;

                    redBand.LowBand = GetMinCellOfTheBand(bandName, newBandStyle.Style);
                    redBand.HighBand = GetMaxCellOfTheBand(bandName, newBandStyle.Style);

                    // Already RGB: replace only the red channel and reset the first of green or
                    // blue, checked in that order, that already names this band.
                    if (CurrentBandStyleType.Equals(RGB_BAND))
                    {
                        GridColorRule rule = currentColorStyle.ColorRules[0];
                        GridColorBands bandResult = rule.Color.Bands;
                        bandResult.RedBand = redBand;
                        //make it invisible if there is another same band in current colorstyle
                        if (bandResult.GreenBand.Band.Equals(bandName))
                        {
                            bandResult.GreenBand = new ChannelBand();
                        }
                        else if (bandResult.BlueBand.Band.Equals(bandName))
                        {
                            bandResult.BlueBand = new ChannelBand();
                        }
                        // The rule is changed in place, which raises no CollectionChanged, so the
                        // refill is queued directly.
                        rulesChanged = true;

                    }
                    else
                    {
                        // Coming from any other style, the rules are replaced by one rule with
                        // only the red channel set.
                        currentColorStyle.ColorRules.Clear();
                        GridColorRule rule = new GridColorRule();
                        rule.Color = new GridColor();
                        GridColorBands BAND = new GridColorBands();
                        BAND.RedBand = redBand;
                        rule.Color.Bands = BAND;
                        currentColorStyle.ColorRules.Add(rule);
                    }
                }
                else if (newBandStyle.Style.Equals(GREEN_BAND))
                {
                    ChannelBand greenBand = new ChannelBand();
                    greenBand.Band = bandName;

                    greenBand.LowBand = GetMinCellOfTheBand(bandName, newBandStyle.Style);
                    greenBand.HighBand = GetMaxCellOfTheBand(bandName, newBandStyle.Style);

                    // Green mirrors red; the other channels are checked red first, then blue.
                    if (CurrentBandStyleType.Equals(RGB_BAND))
                    {
                        GridColorRule rule = currentColorStyle.ColorRules[0];
                        GridColorBands s = rule.Color.Bands;
                        s.GreenBand = greenBand;
                        //make it invisible if there is another setting in the current colorstyle
                        if (s.RedBand.Band.Equals(bandName))
                        {
                            s.RedBand = new ChannelBand();
                        }
                        else if (s.BlueBand.Band.Equals(bandName))
                        {
                            s.BlueBand = new ChannelBand();
                        }
                        rulesChanged = true;
                    }
                    else
                    {
                        currentColorStyle.ColorRules.Clear();
                        GridColorRule rule = new GridColorRule();
                        rule.Color = new GridColor();
                        GridColorBands BAND = new GridColorBands();
                        BAND.GreenBand = greenBand;
                        rule.Color.Bands = BAND;
                        currentColorStyle.ColorRules.Add(rule);
                    }
                }
                else if (newBandStyle.Style.Equals(BLUE_BAND))
                {
                    ChannelBand blueBand = new ChannelBand();
                    blueBand.Band = bandName;

                    blueBand.LowBand = GetMinCellOfTheBand(bandName, newBandStyle.Style);
                    blueBand.HighBand = GetMaxCellOfTheBand(bandName, newBandStyle.Style);

                    // Blue mirrors red; the other channels are checked green first, then red.
                    if (CurrentBandStyleType.Equals(RGB_BAND))
                    {
                        GridColorRule rule = currentColorStyle.ColorRules[0];
                        GridColorBands s = rule.Color.Bands;
                        s.BlueBand = blueBand;
                        //make it invisible if there is another setting in the current colorstyle
                        if (s.GreenBand.Band.Equals(bandName))
                        {
                            s.GreenBand = new ChannelBand();
                        }
                        else if (s.RedBand.Band.Equals(bandName))
                        {
                            s.RedBand = new ChannelBand();
                        }
                        rulesChanged = true;
                    }
                    else
                    {
                        currentColorStyle.ColorRules.Clear();
                        GridColorRule rule = new GridColorRule();
                        rule.Color = new GridColor();
                        GridColorBands BAND = new GridColorBands();
                        BAND.BlueBand = blueBand;
                        rule.Color.Bands = BAND;
                        currentColorStyle.ColorRules.Add(rule);
                    }
                }
            }
            else if (e.Column.Ordinal == minimumColumnIndex)
            {
                // DBNull writes, such as the resets in FillDataTable, and a style with no rules
                // skip the update.
                if ((e.ProposedValue != null)
                && !(e.ProposedValue is DBNull)
                && (currentColorStyle.ColorRules.Count > 0))
                {
                    string Style = (e.Row[1] as BandStyleHelper).Style;
                    GridColorRule rule = currentColorStyle.ColorRules[0];
                    GridColorBands bands = rule.Color.Bands;
                    // Validation runs before the row's style is checked, so an out-of-range number
                    // is rejected even on a row whose style carries no range.
                    ValidateCellValue((double)e.ProposedValue, e.Row[0] as string);
                    if (string.Compare(Style, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.RedBand.LowBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, GREEN_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.GreenBand.LowBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, BLUE_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.BlueBand.LowBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, GREY_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        // Grey writes all three channels, which keeps them equal whether or not
                        // they share one object.
                        bands.RedBand.LowBand = bands.GreenBand.LowBand = bands.BlueBand.LowBand = (double)e.ProposedValue;
                    }
                }
            }
            else if (e.Column.Ordinal == maximumColumnIndex)
            {
                // The maximum column follows the same rules as the minimum column, writing
                // HighBand instead.
                if ((e.ProposedValue != null)
                && !(e.ProposedValue is DBNull)
                && (currentColorStyle.ColorRules.Count > 0))
                {
                    string Style = (e.Row[1] as BandStyleHelper).Style;
                    GridColorRule rule = currentColorStyle.ColorRules[0];
                    GridColorBands bands = rule.Color.Bands;
                    ValidateCellValue((double)e.ProposedValue, e.Row[0] as string);
                    if (string.Compare(Style, RED_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.RedBand.HighBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, GREEN_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.GreenBand.HighBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, BLUE_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.BlueBand.HighBand = (double)e.ProposedValue;
                    }
                    else if (string.Compare(Style, GREY_BAND, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        bands.RedBand.HighBand = bands.GreenBand.HighBand = bands.BlueBand.HighBand = (double)e.ProposedValue;
                    }
                }

            }
            // Every column change, band name writes included, requests an idle pass.
            m_bIdleRequested = true;
        }

        /// <summary>
        /// Classifies rule 0 the same way GetStyleInfo does: THEME for an explicit color,
        /// FULL_COLOR for a single band, GREY_BAND when the three channels name the same band
        /// without regard to case, RGB_BAND otherwise. It is empty when there is no style, no rule
        /// or none of these applies.
        /// </summary>
        public string CurrentBandStyleType
        {
            get
            {
                string styleType = "";
                //initial
                if (currentColorStyle == null || currentColorStyle.ColorRules.Count == 0)
                {
                    styleType = "";
                }
                else
                {
                    GridColorRule rule = currentColorStyle.ColorRules[0];
                    if (rule.Color.ExplicitColor != "")
                    {
                        styleType = THEME;
                    }
                    else if (rule.Color.Band != "")
                    {
                        styleType = FULL_COLOR;
                    }
                    else if (rule.Color.Bands != null)
                    {
                        GridColorBands bands = rule.Color.Bands;

                        //support "Grayscale" style.
                        if (string.Compare(bands.RedBand.Band, bands.GreenBand.Band, StringComparison.OrdinalIgnoreCase) == 0 &&
                            string.Compare(bands.RedBand.Band, bands.BlueBand.Band, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            styleType = GREY_BAND;
                        }
                        else
                        {
                            styleType = RGB_BAND;
                        }
                    }
                }
                return styleType;
            }
        }
        #endregion


        /// <summary>
        /// Lets the host trigger the detail button's action; the handler does not use the null
        /// sender and arguments.
        /// </summary>
        public void ClickBandDetailToolStripButton()
        {
            bandDetailToolStripButton_Click(null, null);
        }

        /// <summary>
        /// Loads the theme detail editor for the current row. It acts only when the style exists,
        /// the current row index lies inside the table, that row's style is the theme, a detail
        /// editor was set and DetailSectionChange has a handler. The band name and filter type can
        /// be overridden through FetchDefaultRuleInfo first. Errors are reported rather than
        /// thrown.
        /// </summary>
        private void bandDetailToolStripButton_Click(object sender, EventArgs e)
        {
            if (currentColorStyle != null && ruleDataGrid.CurrentRow != null)
            {
                int currentRowIndex = ruleDataGrid.CurrentRow.Index;
                if (currentRowIndex >= ruleTable.Rows.Count || currentRowIndex <= -1)
                {
                    return;
                }
                string styleName = (ruleTable.Rows[currentRowIndex][STYLE_NAME] as BandStyleHelper).Style;
                // the button works only when the row's style is "theme".
                if (styleName.Equals(THEME) && detailEditor != null)
                {
                    if (DetailSectionChange != null)
                    {
                        try
                        {
                            string bandName = DefaultBandName;
                            string filterType = DefaultFilterType;
                            string labelText = DEFAULT_FILTER;
                            int labelFormat = 0;
                            if (FetchDefaultRuleInfo != null)
                            {
                                FetchDefaultRuleInfo.Invoke(ref bandName, ref filterType, ref labelText, ref labelFormat);
                            }
                            detailEditor.SetContents(layer, scaleRange, currentColorStyle, bandName, filterType);
                            this.DetailSectionChange(this, DetailSectionChangeEventArgs.ShowThemeEditor);
                        }
                        catch (Exception ex)
                        {
                            StyleUIUtil.HandleError(ex);
                        }
                    }
                }
            }
        }

        #region toolstrip events handlers
        /// <summary>
        /// The last combo entry, EMPTY_BAND, removes hillshading; any other entry names the
        /// hillshade band, creating the HillShade with a reset sun position the first time.
        /// </summary>
        private void hillshadeToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            //test if the selection is empty, remove the HillShade
            if (hillshadeToolStripComboBox.SelectedIndex == hillshadeToolStripComboBox.Items.Count - 1)
            {
                currentColorStyle.HillShade = null;
            }
            else
            {
                if (currentColorStyle.HillShade == null)
                {
                    currentColorStyle.HillShade = new HillShade();
                    ResetSunPosition();
                }
                currentColorStyle.HillShade.Band = hillshadeToolStripComboBox.SelectedItem as string;
            }
        }

        /// <summary>
        /// Starts from 45 degrees altitude and azimuth and lets StyleUIUtil.GetSunVector replace
        /// them through ref before storing them; without a HillShade it does nothing.
        /// </summary>
        public void ResetSunPosition()
        {
            if (currentColorStyle.HillShade != null)
            {
                double altitudeA = 45.0, azimuthA = 45.0;
                StyleUIUtil.GetSunVector(ref altitudeA, ref azimuthA);
                currentColorStyle.HillShade.Altitude = altitudeA;
                currentColorStyle.HillShade.Azimuth = azimuthA;
            }
        }


        /// <summary>
        /// Same scheme for the elevation band: the last entry clears the surface style; otherwise a
        /// new surface style gets the localized default color before its band is set.
        /// </summary>
        private void elevToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (elevToolStripComboBox.SelectedIndex == elevToolStripComboBox.Items.Count - 1)
            {
                scaleRange.SurfaceStyle = null;
            }
            else
            {
                if (scaleRange.SurfaceStyle == null)
                {
                    scaleRange.SurfaceStyle = new GridSurfaceStylization();
                    scaleRange.SurfaceStyle.DefaultColor = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.DefaultSurfaceStyleColor");
                }
                scaleRange.SurfaceStyle.Band = elevToolStripComboBox.SelectedItem as string;
            }
        }

        /// <summary>
        /// Runs on Validating. Accepts a number in the current culture from -50 to 50 inclusive;
        /// for example 12.5 is stored, while 75 or unparsable text shows an error, restores the
        /// stored factor and cancels validation so focus stays in the box.
        /// </summary>
        private void brightnessToolStripTextBox_TextChanged(object sender, CancelEventArgs e)
        {
            string brightness = brightnessToolStripTextBox.Text;
            double d;

            bool parsed = double.TryParse(brightness, System.Globalization.NumberStyles.Float, NumberFormatInfo.CurrentInfo, out d);
            if (parsed && d >= -50 && d <= 50)
            {
                currentColorStyle.BrightnessFactor = d;
            }
            else
            {
                StyleUIUtil.HandleError(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidBrightnessValue"));
                brightnessToolStripTextBox.Text = currentColorStyle.BrightnessFactor.ToString();
                brightnessToolStripTextBox.Focus();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Contrast uses the same parse, range and rollback as brightness, storing ContrastFactor.
        /// </summary>
        private void contrastToolStripTextBox_TextChanged(object sender, CancelEventArgs e)
        {
            string contrast = contrastToolStripTextBox.Text;
            double d;

            bool parsed = double.TryParse(contrast, System.Globalization.NumberStyles.Float, NumberFormatInfo.CurrentInfo, out d);
            if (parsed && d >= -50 && d <= 50)
            {
                currentColorStyle.ContrastFactor = d;
            }
            else
            {
                StyleUIUtil.HandleError(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidContrastValue"));
                contrastToolStripTextBox.Text = currentColorStyle.ContrastFactor.ToString();
                contrastToolStripTextBox.Focus();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Commits any pending cell edit first, ignoring its errors, then asks the GetTransColor
        /// handler for a transparency color, starting from the current one; null or empty replies
        /// leave it as it is.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                ruleDataGrid.EndEdit();
            }
            catch (Exception)
            {

            }
            if (currentColorStyle != null && GetTransColor != null)
            {
                string result = GetTransColor(currentColorStyle.TransparencyColor);
                if (result != null && string.Compare(result, "", StringComparison.Ordinal) != 0)
                {
                    currentColorStyle.TransparencyColor = result;
                }
            }
        }

        /// <summary>
        /// Forward drop-down open and close from the combos and style cells to the host, only when
        /// a handler is attached.
        /// </summary>
        void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            if (this.ComboboxDropDown != null)
                ComboboxDropDown(sender, e);
        }

        void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (this.ComboboxDropDownClose != null)
                ComboboxDropDownClose(sender, e);
        }
        #endregion


        #region Validate CellValue
        /// <summary>
        /// Throws when the value lies outside what the band's data type holds: 0 or 1 for one bit,
        /// 0 to 3 for two bits, 0 to 15 for four bits, 0 to 255 for bytes, 0 to 65535 for UInt16
        /// and 0 to 4294967295 for UInt32. A missing grid or an unknown band name counts as Double,
        /// and Double and all other types are not checked. The message is the localized text for
        /// that type.
        /// </summary>
        private void ValidateCellValue(double value, string bandName)
        {
            Autodesk.Gis.MgdGisBand.MdfBandDataType bandType;
            if (GisGrid != null && GisGrid.GetBand(bandName) != null)
                bandType = GisGrid.GetBand(bandName).DataType;
            else
                bandType = Autodesk.Gis.MgdGisBand.MdfBandDataType.Double;

            if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.OneBit)
            {
                // Only this check rejects fractions; the other ranges check bounds only, so 2.5
                // passes the two-bit check.
                if (value != 0 && value != 1)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataForOneBitBand"));
                }
            }
            else if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.TwoBit)
            {
                if (value < 0 || value > 3)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataForTwoBitBand"));
                }
            }
            else if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.FourBit)
            {
                if (value < 0 || value > 15)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataForFourBitBand"));
                }
            }
            else if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.Byte)
            {
                if (value < 0 || value > Byte.MaxValue)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataForEightBitBand"));
                }
            }
            else if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.UInt16)
            {
                if (value < 0 || value > UInt16.MaxValue)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataFor16BitBand"));
                }
            }
            else if (bandType == Autodesk.Gis.MgdGisBand.MdfBandDataType.UInt32)
            {
                // The UInt32 range is checked only while the grid has a current row.
                if (ruleDataGrid.CurrentRow == null)
                {
                    return;
                }
                if (ruleTable.Rows[ruleDataGrid.CurrentRow.Index] == null)
                {
                    return;
                }
                string styleName = (ruleTable.Rows[ruleDataGrid.CurrentRow.Index][1] as BandStyleHelper).Style;

                if (value < 0 || value > UInt32.MaxValue)
                {
                    throw new Exception(LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.InvalidDataFor32BitBand"));
                }
            }
        }
        /// <summary>
        /// Ensures a theme has a fallback rule. It does nothing when there are no rules, when rule
        /// 0 has no explicit color or when a rule with an empty filter already exists; otherwise it
        /// appends a rule with an empty filter, the localized default label and the default theme
        /// color. Appending raises CollectionChanged, which queues a refresh if
        /// RuleCollectionChanged is attached.
        /// </summary>
        private void AddDefaultRuleIfNeeded(IList rules)
        {
            //add a default rule
            if (rules.Count == 0 || (rules[0] as GridColorRule).Color.ExplicitColor == "")
            {
                return;
            }
            IEnumerator ie = rules.GetEnumerator();
            while (ie.MoveNext())
            {
                GridColorRule rule = ie.Current as GridColorRule;

                if (string.Compare(rule.Filter, DEFAULT_FILTER, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return;
                }
            }
            GridColorRule defaultRule = new GridColorRule();
            defaultRule.Filter = DEFAULT_FILTER;
            defaultRule.LegendLabel = DEFAULT_LABEL;
            GridColor color = new GridColor();
            defaultRule.Color = color;
            color.ExplicitColor = DEFAULT_THEME_COLOR;

            rules.Add(defaultRule);
        }

        /// <summary>
        /// Receives label changes from the style cells; each setter raises DefaultInfoChanged only
        /// on a real change, so one call can raise it zero, one or two times.
        /// </summary>
        public void OnLabelFormatChanged(string labelText, int labelFormat)
        {
            DefaultLabelText = labelText;
            DefaultLabelFormat = labelFormat;
        }
        #endregion

        #region for help
        /// <summary>
        /// Moves the current cell to the first column of the same row; errors, such as having no
        /// current row, are swallowed.
        /// </summary>
        public void SetFocusAfterApply()
        {
            try
            {
                int rowIndex = ruleDataGrid.CurrentRow.Index;
                ruleDataGrid.CurrentCell = ruleDataGrid[0, rowIndex];

            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Resizing
        /// <summary>
        /// Splits the grid width among the columns. The usable width is the grid width minus a
        /// visible vertical scrollbar and the row headers, plus 10. The first time, or after
        /// SetContents, each column except the last gets an equal share; later each keeps its
        /// fraction of the previous width, clamped to between 10 and 40 percent. The last column
        /// takes what remains.
        /// </summary>
        private void ResizeRulesTable()
        {
            int scrollWidth = 0;
            if (ruleDataGrid.HasChildren)
            {
                foreach (Control ctl in ruleDataGrid.Controls)
                {
                    VScrollBar scroll = ctl as VScrollBar;
                    if (scroll != null && scroll.Visible)
                        scrollWidth = scroll.Width;
                }
            }

            // Example: a 410-pixel grid with 20-pixel row headers and no scrollbar gives 400; with
            // four table columns each gets 100 and the last column 400 minus 300, also 100.
            int tableWidth = ruleDataGrid.Width - scrollWidth
                - ruleDataGrid.RowHeadersWidth + 10 /* magic number, without it the right border can't be shown */;

            int optimalColumnWidth = tableWidth;
            if (ruleTable != null && ruleTable.Columns != null && ruleTable.Columns.Count != 0)
                optimalColumnWidth = tableWidth / ruleTable.Columns.Count;

            int usedWidth = 0;

            int maxCol = ruleDataGrid.Columns.Count;
            for (int i = 0; i < maxCol; ++i)
            {
                if (i == maxCol - 1)
                {
                    ruleDataGrid.Columns[i].Width = tableWidth - usedWidth;
                }
                else
                {
                    if (lastUsableWidth < 0)
                    {
                        ruleDataGrid.Columns[i].Width = optimalColumnWidth;
                    }
                    else
                    {
                        // Make each column the same percentage of the new total width as it was of the old
                        // Do this because we want to be sensitive to any column width changes that have happened by our user(s)
                        // We are attempting to maintain their relative percentages, as much as can be done by us
                        double colPercentOfWidth = (double)ruleDataGrid.Columns[i].Width / (double)lastUsableWidth;
                        // Example: a 100-pixel column of a previous 400 is 0.25; at a new width of
                        // 500 that is 125. Ceiling(x - 0.5) rounds to the nearest pixel, with
                        // halves going down.
                        colPercentOfWidth = Math.Max(0.1, colPercentOfWidth);
                        colPercentOfWidth = Math.Min(0.4, colPercentOfWidth);
                        ruleDataGrid.Columns[i].Width = (int)Math.Ceiling((colPercentOfWidth * tableWidth) - 0.5);
                    }

                    usedWidth += ruleDataGrid.Columns[i].Width;
                }
            }

            // Kept so the next call can preserve each column's fraction.
            lastUsableWidth = tableWidth;
        }

        /// <summary>
        /// Every resize of the editor redistributes the column widths.
        /// </summary>
        private void GridFeatureTypeStyleEditor_Resize(object sender, EventArgs e)
        {
            ResizeRulesTable();
        }
        #endregion

        /// <summary>
        /// Pulls focus onto the editor when the pointer enters the detail button.
        /// </summary>
        private void bandDetailToolStripButton_MouseEnter(object sender, EventArgs e)
        {
            this.Focus();
        }
        #endregion
    }
}
