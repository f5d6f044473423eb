using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Plot.Data.Model
{
    /// <summary>
    /// Holds the data model constants for the Plotting module, and offers some utility
    /// methods to deal with the model.
    /// Note that not all labels defined in the model are represented as constants
    /// here (big effort, unclear usefulness/value, not enough time to do it).
    /// </summary>
    public static class DMConst
    {
        #region Attributes

        /// <summary>
        /// Stores a cached instance of a hash map containing the names of all plotting module
        /// feature class names that ever appeared in the data model.
        /// Is initialized on-demand.
        /// </summary>
        private static HashSet<string> modelFeatureClassNames = null;

        /// <summary>
        /// Stores a cached instance of a hash map containing the names of all plotting module
        /// domain names that ever appeared in the data model.
        /// Is initialized on-demand.
        /// </summary>
        private static HashSet<string> modelDomainNames = null;

        /// <summary>
        /// Stores a cached instance of a list containing all known types defined here which
        /// might carry annotations.
        /// </summary>
        private static List<Type> knownDmConstTypes = null;
        #endregion Attributes

        /// <summary>
        /// The company part of the data model code.
        /// </summary>
        public const int Company = 2;

        /// <summary>
        /// The code part of the data model code.
        /// </summary>
        public const int Code = 12;

        /// <summary>
        /// The sub code part of the data model code.
        /// </summary>
        public const int Subcode = 0;

        /// <summary>
        /// The data model code of the plotting module.
        /// </summary>
        public static readonly DMCodeNumber DataModelCode = new DMCodeNumber(Company, Code, Subcode);

        /// <summary>
        /// Kept as a long to match the ID type used by the tree definition records it refers to.
        /// </summary>
        public const long IslandMapSettingTreeDefID = 901L;

        /// <summary>
        /// Compared as an opaque name; the string has no meaning inside this code.
        /// </summary>
        public const string RootGroupName = "8CBD951E-A6CE-4CE7-86DB-C89D4005EB28";

        /// <summary>
        /// The name of the root topic holding the plotting module feature classes.
        /// </summary>
        public const string PlotTopicName = "679B157D-5D95-429D-A286-F64A486111AD";

        /// <summary>
        /// Like PlotTopicName, this is a topic name used only as an identifier.
        /// </summary>
        public const string DecorationTopicName = "19B98053-1E6E-45e1-B2E5-6B80F072EE82";

        /// <summary>
        /// The label columns below are shared by name across all label tables, which is what lets
        /// one blocked set list them for both PLT_PLOT_TBL and PLT_PLOT_DECORATION_TBL.
        /// </summary>
        public const string LabelParentColumnName = "FID_PARENT";
        public const string LabelTextColumnName = "LABEL_TEXT";
        public const string LabelPrefixColumnName = "PRE";
        public const string LabelSuffixColumnName = "SUF";
        public const string DefaultOrientationColumnName = "ORIENTATION";
        public const string DefaultGeomColumnName = "GEOM";
        public const string DefaultHorizontalLabelAlignment = "HORIZONTAL_ALIGNMENT";
        public const string DefaultVerticalLabelAlignment = "VERTICAL_ALIGNMENT";
        /// <summary>
        /// The same string as the ID_HORIZONTAL_POSITION constants in the table classes, so it can
        /// stand for any of them in the column sets.
        /// </summary>
        public const string DefaultHorizontalPositioningColumnName = "ID_HORIZONTAL_POSITION";
        public const string DefaultVerticalPositioningColumnName = "ID_VERTICAL_POSITION";
        public const string DefaultHorizontalOffsetColumnName = "HORIZONTAL_OFFSET";
        public const string DefaultVerticalOffsetColumnName = "VERTICAL_OFFSET";
        public const string DefaultBlockFixedPosScaleColumnName = "BLOCK_FIXEDPOS_SCALE";
        public const string DefaultParentPlotColumnName = "FID_PARENT_PLOT";
        /// <summary>
        /// Every table in this catalogue except the group, scale, domain and view tables starts
        /// with this prefix.
        /// </summary>
        public const string DefaultPlotTablePrefix = "PLT_PLOT_";

        /// <summary>
        /// 1048576 is 2^20. With the default step of 100, about 10485 items fit before the ceiling
        /// (1048576 / 100 = 10485.76).
        /// </summary>
        public const long MaxItemPriority = 1048576L;
        /// <summary>
        /// A gap of 100 between neighbouring priorities leaves room for 99 inserts between two
        /// items without renumbering.
        /// </summary>
        public const long DefaultItemPriorityStepping = 100L;

        /// <summary>
        /// A parameter name is formed as this prefix plus a suffix.
        /// </summary>
        public const string FeatureRuleParentTableParamPrefix = "PARENT_TABLE_";
        public const string FeatureRuleChildAttributeParamPrefix = "CHILD_ATTRIBUTE_";

        // The flat names the plot layer and its validators read these tables and columns by.
        public const string PLT_PLOT_MAP_FEATCLASS = "PLT_PLOT_MAP";
        public const string PLT_PLOTField_DISPLAYMODEL = "DISPLAYMODEL";
        public const string PLT_PLOTField_DISPLAYMODEL_MAP = "DISPLAYMODEL_MAP";
        public const string PLT_PLOTField_LANDSCAPE = "LANDSCAPE";
        public const string PLT_PLOTField_ORIENTATION = "ORIENTATION";
        public const string PLT_PLOTField_PAPER_HEIGHT = "PAPER_HEIGHT";
        public const string PLT_PLOTField_PAPER_WIDTH = "PAPER_WIDTH";
        public const string PLT_PLOTField_SCALE_DENOMINATOR = "SCALE_DENOMINATOR";
        public const string PLT_PLOTField_SCALE_NUMERATOR = "SCALE_NUMERATOR";
        public const string PLT_PLOT_MAPField_DRAWORDER = "DRAWORDER";
        public const string PLT_PLOT_MAPField_FID_PREDEFINED_SCALE = "FID_PREDEFINED_SCALE";
        public const string PLT_PLOT_MAPField_MODEL_INSERTION_POINT_X = "MODEL_INSERTION_POINT_X";
        public const string PLT_PLOT_MAPField_MODEL_INSERTION_POINT_Y = "MODEL_INSERTION_POINT_Y";
        public const string PLT_PLOT_MAPField_ORIENTATION = "ORIENTATION";
        public const string PLT_PLOT_MAPField_SCALE_DENOMINATOR = "SCALE_DENOMINATOR";
        public const string PLT_PLOT_MAPField_SCALE_NUMERATOR = "SCALE_NUMERATOR";

        /// <summary>The plot table and its positioning columns.</summary>
        public static class DomPlot
        {
            public const string tablePLT_PLOT = "PLT_PLOT";
            public const string ColID_HORIZONTAL_POSITION = DefaultHorizontalPositioningColumnName;
            public const string ColID_VERTICAL_POSITION = DefaultVerticalPositioningColumnName;
            public const string ColHORIZONTAL_OFFSET = DefaultHorizontalOffsetColumnName;
            public const string ColVERTICAL_OFFSET = DefaultVerticalOffsetColumnName;
        }


        /// <summary>
        /// Set containing the names of all known plotting module feature classes.
        /// </summary>
        private static HashSet<string> featureClassNames;

        /// <summary>
        /// Mapping of known label feature class names to label owner table name.
        /// </summary>
        private static Dictionary<string, string> labelClassNames;

        /// <summary>
        /// Mapping of known view names to labels that are better suited for better internationalisation,
        /// since renaming of tables/views is a no-no anytime after plugin publish.
        /// </summary>
        private static Dictionary<string, string> viewNames;

        /// <summary>
        /// Map containing all feature classes that should not be duplicated for this plot.
        /// Keys are names of the feature classes, values are languague-independent labels
        /// best suitable to describe the roles of the feature classes.
        /// </summary>
        private static Dictionary<string, string> doNotDuplicateForPlots;

        /// <summary>
        /// Map containing all feature classes that are usually created in the library module.
        /// Keys are names of the feature classes, values are languague-independent labels
        /// best suitable to describe the roles of the feature classes.
        /// </summary>
        private static Dictionary<string, string> libraryFeatureClasses;

        /// <summary>
        /// Map containing all feature classes that are usually used in the edit module.
        /// Keys are names of the feature classes, values are languague-independent labels
        /// best suitable to describe the roles of the feature classes.
        /// </summary>
        private static Dictionary<string, string> editFeatureClasses;

        /// <summary>
        /// Map containing all attributes that have values taken from the template, and should
        /// therefore be blocked for editing. The keys are the feature class names, the values
        /// are the categorized names of attributes blocked.
        /// </summary>
        private static Dictionary<string, ICollection<string>> templateBlockedColumNames;

        /// <summary>
        /// Map containing all attributes that have predefined values taken from the template which
        /// can be changed but are never required to be provided. The keys are the feature class names,
        /// the values are the categorized names of attributes preset by templates.
        /// </summary>
        private static Dictionary<string, ICollection<string>> templatePredefinedColumNames;

        /// <summary>
        /// List containing all attributes that are part of a 'Gridcross' definition
        /// (so these are predefined or blocked if any of the other parameters are).
        /// </summary>
        private static List<string> gridCrossDefinitionAttributes;


        #region Methods


        /// <summary>
        /// Get the names of all plot module feature classes.
        /// </summary>
        internal static ICollection<string> GetPlotModelFeatureClassNames()
        {
            // The set is built on first call and then cached for the life of the process. The
            // caller receives the cached set itself, so adding to it changes the result for every
            // later caller.
            if (modelFeatureClassNames == null)
            {
                // Names are compared case-insensitively, so lookups in different casing still
                // match.
                modelFeatureClassNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                foreach (Type someType in GetDmConstTypes())
                {
                    // Only the annotation declared directly on the type counts (inherit is false).
                    // The type's simple name, not a Name constant, goes into the set, so a nested
                    // class must be named exactly like its table.
                    PlotModelFeatureClassAttribute[] annotations =
                        (PlotModelFeatureClassAttribute[]) someType.GetCustomAttributes(
                            typeof(PlotModelFeatureClassAttribute), false);

                    // This means PLT_PLOT_GROUP_PLOT is in this set because it carries the
                    // annotation, although FeatureClassNames does not list it. The two collections
                    // are separate lists and can differ.
                    if (annotations != null && annotations.Length > 0)
                        modelFeatureClassNames.Add(someType.Name);
                }
            }
            return modelFeatureClassNames;
        }

        /// <summary>
        /// Get the names of all plot module domains.
        /// </summary>
        internal static ICollection<string> GetPlotModelDomainNames()
        {
            // Same lazy caching and shared-instance rule as GetPlotModelFeatureClassNames, but
            // filtered on the domain annotation.
            if (modelDomainNames == null)
            {
                modelDomainNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                foreach (Type someType in GetDmConstTypes())
                {
                    PlotModelDomainAttribute[] annotations =
                        (PlotModelDomainAttribute[]) someType.GetCustomAttributes(
                            typeof (PlotModelDomainAttribute), false);

                    // Domain classes without the annotation, such as PLT_PLOT_VPOSITION_TBD and
                    // the TB_ alignment domains, are never reported here.
                    if (annotations != null && annotations.Length > 0)
                        modelDomainNames.Add(someType.Name);
                }
            }
            return modelDomainNames;
        }

        /// <summary>
        /// Retrieve all known DMConst types.
        /// Use reflection to retrieve the public nested types of this assembly.
        /// </summary>
        private static IEnumerable<Type> GetDmConstTypes()
        {
            // Reflection over the assembly runs once; later calls reuse the cached list.
            if (knownDmConstTypes != null)
                return knownDmConstTypes;

            List<Type> typesFound = new List<Type>();
            // This scans every type in the assembly, not just DMConst's members. Any public nested
            // type of any class is collected, and only the annotation filters in the callers
            // narrow it to this catalogue.
            foreach (Type someType in typeof (DMConst).Assembly.GetTypes())
            {
                // Top-level, private and internal nested types are skipped, so a table class must
                // stay public and nested to be found.
                if (someType.IsNestedPublic == false)
                    continue;

                typesFound.Add(someType);
            }
            knownDmConstTypes = typesFound;
            return knownDmConstTypes;
        }

        #endregion Methods

        /// <summary>
        /// Static constructor, initializes the various (unchangeable) collections.
        /// </summary>
        static DMConst()
        {
            // Only this set is built with a case-insensitive comparer, so IsPlotFeatureClass can
            // look names up as given. The dictionaries below use the default comparer and rely on
            // keys stored in lower case.
            featureClassNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            // Keys are lower-cased with the invariant culture and values keep the stored spelling.
            // Every lookup must lower its argument the same way, or it will miss.
            labelClassNames = new Dictionary<string, string>();
            viewNames = new Dictionary<string, string>();
            doNotDuplicateForPlots = new Dictionary<string, string>();
            libraryFeatureClasses = new Dictionary<string, string>();
            editFeatureClasses = new Dictionary<string, string>();
            templateBlockedColumNames = new Dictionary<string, ICollection<string>>();
            templatePredefinedColumNames = new Dictionary<string, ICollection<string>>();
            gridCrossDefinitionAttributes = new List<string>();

            //
            // plotting module feature class names:
            //
            featureClassNames.Add("PLT_PLOT");
            // HashSet.Add silently ignores a repeated name, so duplicates here are harmless.
            featureClassNames.Add("PLT_PLOT_COVER");
            featureClassNames.Add("PLT_PLOT_DECORATION");
            featureClassNames.Add("PLT_PLOT_GROUP");
            featureClassNames.Add("PLT_PLOT_MAP");
            featureClassNames.Add("PLT_PLOT_ISLAND_COVER");
            featureClassNames.Add("PLT_PLOT_GRID_EXTLINE");
            featureClassNames.Add("PLT_PLOT_GRID");
            featureClassNames.Add("PLT_PLOT_CROSSHAIR");
            featureClassNames.Add("PLT_PLOT_GRID_FRAME");
            featureClassNames.Add("PLT_PLOT_LEGEND");
            featureClassNames.Add("PLT_PLOT_NA");
            featureClassNames.Add("PLT_PLOT_IMAGE");
            featureClassNames.Add("PLT_PLOT_SCALEBAR");
            featureClassNames.Add("PLT_PLOT_DECORATION_TEXT");

            //
            // tables that are to be used as labels, and their owner feature classes:
            //
            labelClassNames.Add("PLT_PLOT_TBL".ToLowerInvariant(), "PLT_PLOT_TBL");
            // Dictionary.Add throws on a repeated key. A duplicate entry in any dictionary here
            // fails the static constructor and makes the whole DMConst type unusable with a
            // TypeInitializationException.
            labelClassNames.Add("PLT_PLOT_GRID_EXTLINE_TBL".ToLowerInvariant(), "PLT_PLOT_GRID_EXTLINE_TBL");
            labelClassNames.Add("PLT_PLOT_DECORATION_TBL".ToLowerInvariant(), "PLT_PLOT_DECORATION_TBL");

            //
            // view names (i.e. things not known as table/FC and that aren't labels):
            //
            viewNames.Add("PLT_V_GRID_EXTLINE_TBL".ToLowerInvariant(), "PLT_V_GRID_EXTLINE_TBL");

            //
            // feature classes that represent plot map data (i.e. data we cannot share between different plots
            // if they would have the same base-map configuration - data we don't want to duplicate for a group
            // of plots is not mentioned here).
            //
            doNotDuplicateForPlots.Add("PLT_PLOT".ToLowerInvariant(), "PLT_PLOT");
            // PLT_PLOT_GROUP_PLOT counts as per-plot data here, although it is not among the names
            // in featureClassNames.
            doNotDuplicateForPlots.Add("PLT_PLOT_GROUP_PLOT".ToLowerInvariant(), "PLT_PLOT_GROUP_PLOT");
            doNotDuplicateForPlots.Add("PLT_PLOT_COVER".ToLowerInvariant(), "PLT_PLOT_COVER");
            doNotDuplicateForPlots.Add("PLT_PLOT_GRID_FRAME".ToLowerInvariant(), "PLT_PLOT_GRID_FRAME");
            doNotDuplicateForPlots.Add("PLT_PLOT_CROSSHAIR".ToLowerInvariant(), "PLT_PLOT_CROSSHAIR");
            doNotDuplicateForPlots.Add("PLT_PLOT_GRID".ToLowerInvariant(), "PLT_PLOT_GRID");
            doNotDuplicateForPlots.Add("PLT_PLOT_GRID_EXTLINE".ToLowerInvariant(), "PLT_PLOT_GRID_EXTLINE");
            // The label table of the external lines is listed too, so its rows follow their parent
            // lines when plots are duplicated.
            doNotDuplicateForPlots.Add("PLT_PLOT_GRID_EXTLINE_TBL".ToLowerInvariant(), "PLT_PLOT_GRID_EXTLINE_TBL");

            //
            // library module feature classes:
            //
            libraryFeatureClasses.Add("PLT_PLOT".ToLowerInvariant(), "PLT_PLOT");
            libraryFeatureClasses.Add("PLT_PLOT_GROUP".ToLowerInvariant(), "PLT_PLOT_GROUP");
            libraryFeatureClasses.Add("PLT_PLOT_GROUP_PLOT".ToLowerInvariant(), "PLT_PLOT_GROUP_PLOT");

            //
            // feature classes used in the edit module:
            //
            editFeatureClasses.Add("PLT_PLOT".ToLowerInvariant(), "PLT_PLOT");
            editFeatureClasses.Add("PLT_PLOT_MAP".ToLowerInvariant(), "PLT_PLOT_MAP");
            editFeatureClasses.Add("PLT_PLOT_TBL".ToLowerInvariant(), "PLT_PLOT_TBL");

            //
            // attributes that have the 'blocked by template' symbol applied on edit (anything that is taken from templates):
            //
            HashSet<string> blockedColumnNames = new HashSet<string>();
            // The column sets use the default, case-sensitive comparer. A caller testing
            // membership must use the exact upper-case column names defined here.
            blockedColumnNames.Add(PLT_PLOT.DISPLAYMODEL);
            blockedColumnNames.Add(PLT_PLOT.DISPLAYMODEL_MAP);
            blockedColumnNames.Add(PLT_PLOT.FID_PARENT_TEMPLATE);
            blockedColumnNames.Add(PLT_PLOT.IS_TEMPLATE);
            blockedColumnNames.Add(PLT_PLOT.PAPER_HEIGHT);
            blockedColumnNames.Add(PLT_PLOT.PAPER_WIDTH);
            blockedColumnNames.Add(PLT_PLOT.SCALE_NUMERATOR);
            blockedColumnNames.Add(PLT_PLOT.SCALE_DENOMINATOR);
            blockedColumnNames.Add(PLT_PLOT.LANDSCAPE);
            // The key is the lower-cased table name, matching the lowering done in
            // GetTemplateBlockedAttributes.
            templateBlockedColumNames.Add(PLT_PLOT.Name.ToLowerInvariant(), blockedColumnNames);
            HashSet<string> plotmapBlockedColumnNames = new HashSet<string>();
            // GRIDCROSS_INTERVAL_PAPERSPACE is absent from this blocked set, although it is part
            // of GridCrossDefinitionAttributeNames.
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_BANDWIDTH);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_EASTING_INTERVAL);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_NORTHING_INTERVAL);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_SHOWEXTLINES);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_FRAME_INSIDE);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.GRIDCROSS_SUPPRESS_LABELS);
            // The shared DMConst column constants hold the same strings as PLT_PLOT_MAP's own
            // HORIZONTAL_OFFSET and positioning constants, so either form matches the set.
            plotmapBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            plotmapBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.ID_GRIDCROSS_LABELTYPE);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.ID_GRIDCROSS_TYPE);
            plotmapBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            plotmapBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.IS_BACKGROUND_OPAQUE);
            plotmapBlockedColumnNames.Add(PLT_PLOT_MAP.BACKGROUND_COLOR);
            templateBlockedColumNames.Add(PLT_PLOT_MAP.Name.ToLowerInvariant(), plotmapBlockedColumnNames);
            HashSet<string> decorationBlockedColumnNames = new HashSet<string>();
            decorationBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            decorationBlockedColumnNames.Add(DMConst.DefaultBlockFixedPosScaleColumnName);
            decorationBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            decorationBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            decorationBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            decorationBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            decorationBlockedColumnNames.Add(PLT_PLOT_DECORATION.ID_DECORATION_TYPE);
            templateBlockedColumNames.Add(PLT_PLOT_DECORATION.Name.ToLowerInvariant(), decorationBlockedColumnNames);
            HashSet<string> scaleBarBlockedColumnNames = new HashSet<string>();
            scaleBarBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            scaleBarBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            scaleBarBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            scaleBarBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            scaleBarBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            scaleBarBlockedColumnNames.Add(PLT_PLOT_SCALEBAR.ID_SCALEBAR_TYPE);
            templateBlockedColumNames.Add(PLT_PLOT_SCALEBAR.Name.ToLowerInvariant(), scaleBarBlockedColumnNames);
            HashSet<string> northArrowBlockedColumnNames = new HashSet<string>();
            northArrowBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            northArrowBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            northArrowBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            northArrowBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            northArrowBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            northArrowBlockedColumnNames.Add(PLT_PLOT_NA.ID_NORTHARROW_TYPE);
            templateBlockedColumNames.Add(PLT_PLOT_NA.Name.ToLowerInvariant(), northArrowBlockedColumnNames);
            HashSet<string> legendBlockedColumnNames = new HashSet<string>();
            legendBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            legendBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            legendBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            legendBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            legendBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            legendBlockedColumnNames.Add(PLT_PLOT_LEGEND.ID_LEGEND_TYPE);
            templateBlockedColumNames.Add(PLT_PLOT_LEGEND.Name.ToLowerInvariant(), legendBlockedColumnNames);
            HashSet<string> imageBlockedColumnNames = new HashSet<string>();
            imageBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            imageBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            imageBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            imageBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            imageBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            imageBlockedColumnNames.Add(PLT_PLOT_IMAGE.ID_IMAGE_TYPE);
            templateBlockedColumNames.Add(PLT_PLOT_IMAGE.Name.ToLowerInvariant(), imageBlockedColumnNames);
            HashSet<string> plotTablesBlockedColumnNames = new HashSet<string>();
            plotTablesBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.LabelTextColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.LabelPrefixColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.LabelSuffixColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalLabelAlignment);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultVerticalLabelAlignment);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            plotTablesBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            templateBlockedColumNames.Add(PLT_PLOT_TBL.Name.ToLowerInvariant(), plotTablesBlockedColumnNames);
            HashSet<string> decoTablesBlockedColumnNames = new HashSet<string>();
            decoTablesBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.LabelTextColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.LabelPrefixColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.LabelSuffixColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalLabelAlignment);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultVerticalLabelAlignment);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            decoTablesBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            templateBlockedColumNames.Add(PLT_PLOT_DECORATION_TBL.Name.ToLowerInvariant(), decoTablesBlockedColumnNames);
            HashSet<string> decoTextBlockedColumnNames = new HashSet<string>();
            decoTextBlockedColumnNames.Add(DMConst.LabelPrefixColumnName);
            decoTextBlockedColumnNames.Add(DMConst.LabelSuffixColumnName);
            decoTextBlockedColumnNames.Add(DMConst.DefaultHorizontalLabelAlignment);
            decoTextBlockedColumnNames.Add(DMConst.DefaultVerticalLabelAlignment);
            decoTextBlockedColumnNames.Add(DMConst.DefaultHorizontalOffsetColumnName);
            decoTextBlockedColumnNames.Add(DMConst.DefaultVerticalOffsetColumnName);
            decoTextBlockedColumnNames.Add(DMConst.DefaultHorizontalPositioningColumnName);
            decoTextBlockedColumnNames.Add(DMConst.DefaultVerticalPositioningColumnName);
            decoTextBlockedColumnNames.Add(DMConst.DefaultOrientationColumnName);
            decoTextBlockedColumnNames.Add(PLT_PLOT_DECORATION_TEXT.ID_TEXT_SIZE);
            decoTextBlockedColumnNames.Add(PLT_PLOT_DECORATION_TEXT.ID_TEXT_STYLE);
            // The flag that says whether the text is template-locked is itself locked by the
            // template.
            decoTextBlockedColumnNames.Add(PLT_PLOT_DECORATION_TEXT.TEXT_LOCKED_BY_TEMPLATE);
            decoTextBlockedColumnNames.Add(PLT_PLOT_DECORATION_TEXT.NARRATIVE);
            templateBlockedColumNames.Add(PLT_PLOT_DECORATION_TEXT.Name.ToLowerInvariant(), decoTextBlockedColumnNames);

            //
            // attributes that are predefined to template states but can be changed with override on any edit:
            //
            HashSet<string> predefinedColumnNames = new HashSet<string>();
            // DISPLAYMODEL and the scale columns are blocked on PLT_PLOT but only preset on
            // PLT_PLOT_MAP. A map can override the page template's values, while the page itself
            // cannot.
            predefinedColumnNames.Add(PLT_PLOT_MAP.DISPLAYMODEL);
            predefinedColumnNames.Add(PLT_PLOT_MAP.DISPLAYMODEL_MAP);
            predefinedColumnNames.Add(PLT_PLOT_MAP.FID_PREDEFINED_SCALE);
            predefinedColumnNames.Add(PLT_PLOT_MAP.MODEL_INSERTION_POINT_X);
            predefinedColumnNames.Add(PLT_PLOT_MAP.MODEL_INSERTION_POINT_Y);
            predefinedColumnNames.Add(PLT_PLOT_MAP.ORIENTATION);
            predefinedColumnNames.Add(PLT_PLOT_MAP.SCALE_DENOMINATOR);
            predefinedColumnNames.Add(PLT_PLOT_MAP.SCALE_NUMERATOR);
            templatePredefinedColumNames.Add(PLT_PLOT_MAP.Name.ToLowerInvariant(), predefinedColumnNames);

            //
            // attributes that make up the grid/cross definition of plot map features:
            //
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_BANDWIDTH);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_EASTING_INTERVAL);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_NORTHING_INTERVAL);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_INTERVAL_PAPERSPACE);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_SHOWEXTLINES);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_FRAME_INSIDE);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.GRIDCROSS_SUPPRESS_LABELS);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.ID_GRIDCROSS_LABELTYPE);
            gridCrossDefinitionAttributes.Add(PLT_PLOT_MAP.ID_GRIDCROSS_TYPE);
        }

        /// <summary>
        /// Get all plotting module feature class names as known.
        /// </summary>
        public static IEnumerable<string> FeatureClassNames
        {
            // The live set is exposed as IEnumerable. A caller that casts it back to HashSet could
            // change the catalogue for everyone.
            get { return featureClassNames; }
        }

        /// <summary>
        /// Get all feature class names that are usually used in the library module.
        /// </summary>
        public static IEnumerable<string> LibraryFeatureClassNames
        {
            // Dictionary value order is not guaranteed, so callers must not rely on the order of
            // these names.
            get { return libraryFeatureClasses.Values; }
        }

        /// <summary>
        /// Get all feature class names that are usually used in the edit module.
        /// </summary>
        public static IEnumerable<string> EditFeatureClassNames
        {
            // Same unordered enumeration as LibraryFeatureClassNames.
            get { return editFeatureClasses.Values; }
        }

        /// <summary>
        /// Get the attribute names that make up the definition of grid/cross settings for a map.
        /// </summary>
        public static IEnumerable<string> GridCrossDefinitionAttributeNames
        {
            // Returns the list in insertion order. It includes GRIDCROSS_INTERVAL_PAPERSPACE,
            // which the blocked set for PLT_PLOT_MAP leaves out.
            get { return gridCrossDefinitionAttributes; }
        }

        /// <summary>
        /// Determine whether the specified feature class contains plot map data (which cannot be
        /// shared between plots rendered with the same masters, in contrast to stuff like the decorations,
        /// dynamically attached to a group of plots).
        /// Note that this method doesn't check the passed feature class name - if it is spelled wrong, this
        /// will result in returning <b>FALSE</b>!
        /// </summary>
        /// <param name="fcName">
        /// The feature class name to query.
        /// Must not be <b>NULL</b> or empty.
        /// </param>
        public static bool DoNotDuplicateForPlots(string fcName)
        {
            if (fcName == null)
                throw new ArgumentNullException("fcName");
            if (fcName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "fcName");

            // Names not in the list, including misspelt ones, give false and never throw. Only
            // null or empty input throws.
            return doNotDuplicateForPlots.ContainsKey(fcName.ToLowerInvariant());
        }

        /// <summary>
        /// Determine whether the string specified is the name of a feature class that
        /// name belongs to the plot module.
        /// </summary>
        /// <param name="fcName">The name of the featureclass</param>
        /// <returns>True in case of a feature class in the plotting module</returns>
        public static bool IsPlotFeatureClass(string fcName)
        {
            if (fcName == null)
                throw new ArgumentNullException("fcName");
            if (fcName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "fcName");

            // No lower-casing is needed because this set compares case-insensitively. Label tables
            // such as PLT_PLOT_TBL are not in this set and return false.
            return featureClassNames.Contains(fcName);
        }

        /// <summary>
        /// Determine whether the specified feature class belongs to the plot topic hierarchy.
        /// </summary>
        /// <param name="fcName">The name of the featureclass. Must not be <b>NULL</b> or empty.</param>
        /// <param name="tbConnection">The connection to look up the feature class in. Must not be <b>NULL</b>.</param>
        /// <returns>True if the root topic of the feature class is the plot topic</returns>
        public static bool IsPlotTopicFeatureClass(string fcName, TBConnection tbConnection)
        {
            FeatureClass foundFeatureClass;
            // The found class is thrown away; use the three-argument overload if it is needed.
            return IsPlotTopicFeatureClass(fcName, tbConnection, out foundFeatureClass);
        }

        /// <summary>
        /// Determine whether the specified feature class belongs to the plot topic hierarchy.
        /// </summary>
        /// <param name="fcName">The name of the featureclass. Must not be <b>NULL</b> or empty.</param>
        /// <param name="tbConnection">The connection to look up the feature class in. Must not be <b>NULL</b>.</param>
        /// <param name="foundFeatureClass">Receives the feature class if it belongs to the plot topic, <b>NULL</b> otherwise.</param>
        /// <returns>True if the root topic of the feature class is the plot topic</returns>
        public static bool IsPlotTopicFeatureClass(string fcName, TBConnection tbConnection, out FeatureClass foundFeatureClass)
        {
            if (fcName == null)
                throw new ArgumentNullException("fcName");
            if (fcName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "fcName");
            if (tbConnection == null)
                throw new ArgumentNullException("tbConnection");

            // The out parameter is cleared before the lookups, so every false return leaves it
            // null, including the early ones after validation.
            foundFeatureClass = null;
            // An unknown name yields false rather than an exception, as long as the indexer
            // returns null for missing classes.
            FeatureClass featureClass = tbConnection.FeatureClasses[fcName];
            if (featureClass == null)
                return false;

            Topic rootTopic = featureClass.ParentTopic;
            if (rootTopic == null)
                return false;

            // walk up to the root topic:
            while (rootTopic.HasParentTopic)
            {
                rootTopic = rootTopic.ParentTopic;
                if (rootTopic == null)
                    return false;
            }

            // Only the outermost topic is checked. A feature class nested at any depth under the
            // plot topic qualifies; one whose root is a different topic does not. Topic names
            // match case-insensitively.
            if (rootTopic.Name.Equals(PlotTopicName, StringComparison.InvariantCultureIgnoreCase))
            {
                foundFeatureClass = featureClass;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determine whether the string specified is the name of a label table class.
        /// </summary>
        /// <param name="fcName">The table name</param>
        /// <returns>True in case of a table in the plotting module that is a label owner</returns>
        public static bool IsPlotLabelFeatureClass(string fcName)
        {
            if (fcName == null)
                throw new ArgumentNullException("fcName");
            if (fcName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "fcName");

            // The test is against the label table names themselves, such as PLT_PLOT_TBL, not
            // against the tables that own the labels.
            return labelClassNames.ContainsKey(fcName.ToLowerInvariant());
        }

        /// <summary>
        /// Get all plotting module label owner table names as known.
        /// </summary>
        public static IEnumerable<string> LabelFeatureClassNames
        {
            // The values carry the original upper-case spelling; the lower-cased keys are used
            // only for lookup.
            get { return labelClassNames.Values; }
        }

        /// <summary>
        /// Determine whether the string specified is the name of a view that
        /// name belongs to the plot module.
        /// </summary>
        public static bool IsPlotView(string viewName)
        {
            if (viewName == null)
                throw new ArgumentNullException("viewName");
            if (viewName.Length == 0)
                throw new ArgumentException("Parameter must not be an empty string", "viewName");

            // Only PLT_V_GRID_EXTLINE_TBL is registered, in any casing.
            return viewNames.ContainsKey(viewName.ToLowerInvariant());
        }

        /// <summary>
        /// Get all plotting module view names as known.
        /// </summary>
        public static IEnumerable<string> ViewNames
        {
            // As with LabelFeatureClassNames, the upper-case stored names are returned.
            get { return viewNames.Values; }
        }

        /// <summary>
        /// Get all attribute names that are usually blocked by template in the plot module.
        /// </summary>
        /// <param name="featureClassName">
        /// The feature class name to retrieve the blocked attributes for.
        /// Must not be <b>NULL</b> or empty.
        /// </param>
        /// <returns>A collection of all names of attributes containing template values, <b>NULL</b>
        /// if the passed feature class is not known to the map module.</returns>
        public static ICollection<string> GetTemplateBlockedAttributes(string featureClassName)
        {
            if (featureClassName == null)
                throw new ArgumentNullException("featureClassName");
            if (featureClassName.Length == 0)
                throw new ArgumentException("The parameter must not be an empty string", "featureClassName");

            // The stored set itself is returned, not a copy, so changes made by a caller affect
            // every later lookup. Null means the table has no blocked columns registered, which
            // also covers any name outside the plot module.
            ICollection<string> blockedAttributes = null;
            if (templateBlockedColumNames.TryGetValue(featureClassName.ToLowerInvariant(), out blockedAttributes))
                return blockedAttributes;
            return null;
        }

        /// <summary>
        /// Get all attribute names that are normally preset with template foreign keys in the plot module.
        /// </summary>
        /// <param name="featureClassName">
        /// The feature class name to retrieve the preset attributes for.
        /// Must not be <b>NULL</b> or empty.
        /// </param>
        /// <returns>A collection of all names of attributes containing template values, <b>NULL</b>
        /// if the passed feature class is not known to the map module.</returns>
        public static ICollection<string> GetTemplatePredefinedAttributes(string featureClassName)
        {
            if (featureClassName == null)
                throw new ArgumentNullException("featureClassName");
            if (featureClassName.Length == 0)
                throw new ArgumentException("The parameter must not be an empty string", "featureClassName");

            // Same contract as GetTemplateBlockedAttributes. Only PLT_PLOT_MAP has an entry, so
            // every other table returns null.
            ICollection<string> blockedAttributes = null;
            if (templatePredefinedColumNames.TryGetValue(featureClassName.ToLowerInvariant(), out blockedAttributes))
                return blockedAttributes;
            return null;
        }

        /// <summary>
        /// Get the fid of a plot that is in the parent trail of the given tree feature.
        /// The plot fid in the parent trail that is identified first will be returned.
        /// </summary>
        /// <param name="plotConnection">the plot connection to run this access on. Must not be <b>NULL</b>.</param>
        /// <param name="plotTreeFeature">A feature that requires its parent plot to be found. Must not be <b>NULL</b>.</param>
        /// <returns>the fid of the plot that is in the parent trail of the given tree feature.
        /// If no parent plot was detected, <see cref="long.MinValue"/> is returned.</returns>
        public static long GetParentPlotFid(IPlotConnection plotConnection, Feature plotTreeFeature)
        {
            if (plotConnection == null)
                throw new ArgumentNullException("plotConnection");
            if (plotTreeFeature == null)
                throw new ArgumentNullException("plotTreeFeature");

            // An invalidated plot connection is rejected before any feature class lookup runs on
            // it.
            if (plotConnection.Valid == false)
                throw new ConnectionInvalidatedException();

            TBConnection treeConnection = plotConnection.Connection;
            // The connections are compared by reference. The feature's class must come from the
            // very connection object held by plotConnection, not just an equal database.
            if (treeConnection != plotTreeFeature.FeatureClass.Connection)
                throw new ArgumentException("The feature does not belong the TB_Connection as passed by the plotConnection parameter",
                    "plotTreeFeature");

            //Check for feature itself first
            FeatureClass currentFeatureClass = plotTreeFeature.FeatureClass;
            string currentFeatureClassName = currentFeatureClass.Name;
            // The PLT_PLOT class is resolved once here and compared by Equals at every level. If
            // the class is absent, the data model is incomplete, and that is reported as such
            // rather than as "no parent".
            FeatureClass plotFeatureClass = treeConnection.FeatureClasses[PLT_PLOT.Name];
            if (plotFeatureClass == null)
                throw new PlotDataModelMissingException(MissingDataModelPart.FeatureClass, PLT_PLOT.Name);

            // A feature that is itself a PLT_PLOT record is its own page, so its own FID is
            // returned before any parent search.
            if (currentFeatureClass.Equals(plotFeatureClass))
                return plotTreeFeature.FID;

            // If the relation lookup for this class yields nothing, there is no trail upward. The
            // method returns the sentinel without touching ParentFeatures.
            if (treeConnection.Relations[currentFeatureClassName, false, true] == null ||
                treeConnection.Relations[currentFeatureClassName, false, true].Count == 0)
                return Int64.MinValue;

            //Check for the parent features
            FeatureList parentFeatures = plotTreeFeature.ParentFeatures;
            // A feature with relations but no actual parent records also yields the sentinel.
            if (parentFeatures == null || parentFeatures.Count == 0)
                return Int64.MinValue;

            ICollection<long> visitedFeatureClasses = new HashSet<long>();
            // Int64.MinValue is the "no plot found" sentinel. Callers compare against it rather
            // than against zero or a negative FID.
            long toReturn = Int64.MinValue;

            // define a method that implements a recursive search alg that stops when found the first PLT_PLOT:
            MethodInvoker featureSearchDelegate = null;

            // The search is a self-calling anonymous delegate. It must be declared as null first
            // and assigned afterwards, because a delegate can only call itself through a variable
            // that is already in scope when its body is compiled.
            featureSearchDelegate =
                delegate
                    {
                        // The foreach takes the list held in parentFeatures at the moment it
                        // starts. When the line below points the captured variable at a deeper
                        // level before recursing, this running loop keeps walking its own list,
                        // and each nested call walks the new one.
                        foreach (Feature parentFeature in parentFeatures)
                        {
                            // Once any level has stored a plot FID, every enclosing loop stops at
                            // its next pass. So the first plot found on a depth-first climb wins,
                            // not the nearest one by level.
                            if (toReturn != Int64.MinValue)
                                return;

                            //If the parent feature is a plot
                            FeatureClass parentFeatureClass = parentFeature.FeatureClass;
                            if (parentFeatureClass.Equals(plotFeatureClass))
                            {
                                toReturn = parentFeature.FID;
                                return;
                            }

                            long currentFcId = parentFeatureClass.ID;
                            // Visits are tracked by feature class ID, not by feature. A class is
                            // climbed through at most once per search, which stops cycles in the
                            // parent graph from recursing forever. A second parent of an already
                            // visited class is not climbed again.
                            if (visitedFeatureClasses.Contains(currentFcId) == false)
                            {
                                visitedFeatureClasses.Add(currentFcId);
                                // This reassigns the captured variable that the nested call
                                // iterates over. It must happen before the call, since the
                                // delegate takes no parameters.
                                parentFeatures = parentFeature.ParentFeatures;
                                featureSearchDelegate();
                            }
                        }
                    };

            // trigger recursive search:
            featureSearchDelegate();
            return toReturn;
        }

        /// <summary>
        /// The feature class <b>PLT_PLOT</b> holds the data of the plot/page frame itself, which is the base frame for the plot.
        /// 
        /// It determines whether the plot should be used as template (for anything taking a plot as parent, e.g. to render a map on... a plot),
        /// dimensions, title, scale and some other bits and pieces around this.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT
        {
            /// <summary>
            /// Each nested class's Name equals the class name itself, which the reflection lookup
            /// relies on.
            /// </summary>
            public const string Name = "PLT_PLOT";
            /// <summary>
            /// FID is the key column for every feature table here.
            /// </summary>
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string DISPLAYMODEL = "DISPLAYMODEL";
            public const string DISPLAYMODEL_MAP = "DISPLAYMODEL_MAP";
            public const string FID_PARENT_TEMPLATE = "FID_PARENT_TEMPLATE";
            public const string IS_TEMPLATE = "IS_TEMPLATE";
            public const string LANDSCAPE = "LANDSCAPE";
            public const string PAPER_HEIGHT = "PAPER_HEIGHT";
            public const string PAPER_NAME = "PAPER_NAME";
            public const string PAPER_WIDTH = "PAPER_WIDTH";
            public const string PLOT_MARGIN_OFFSET_X = "PLOT_MARGIN_OFFSET_X";
            public const string PLOT_MARGIN_OFFSET_Y = "PLOT_MARGIN_OFFSET_Y";
            public const string PLOT_NAME = "PLOT_NAME";
            public const string PLOTFILE_ACTIVE = "PLOTFILE_ACTIVE";
            public const string PLOTFILE_OVERWRITE = "PLOTFILE_OVERWRITE";
            public const string PLOTFILE_PATH = "PLOTFILE_PATH";
            public const string PLOTFILE_ACTIVE_SINGLEPLOT = "PLOTFILE_ACTIVE_SINGLEPLOT";
            public const string PLOTSTYLE = "PLOTSTYLE";
            public const string PLOTTERNAME = "PLOTTERNAME";
            public const string SCALE_DENOMINATOR = "SCALE_DENOMINATOR";
            public const string SCALE_NUMERATOR = "SCALE_NUMERATOR";
            public const string DATE_CREATED = "DATE_CREATED";
            public const string DATE_UPDATED = "DATE_UPDATED";
            public const string PLOT_NUMBER = "PLOT_NUMBER";
            /// <summary>
            /// Label definition IDs for PLT_PLOT run consecutively from 1100 to 1104.
            /// </summary>
            public const long PLOT_NAME_LabelDefId = 1100;
            public const long PLOT_SCALE_LabelDefId = 1101;
            public const long PLOT_NUMBER_LabelDefId = 1102;
            public const long DATE_CREATED_LabelDefId = 1103;
            public const long DATE_UPDATED_LabelDefId = 1104;
        }

        /// <summary>
        /// Cache data of a set of covering polygon features (polygon features without island holes - holes must not be
        /// implicitly visualized in a map, since they might really be blank space).
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_COVER
        {
            public const string Name = "PLT_PLOT_COVER";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Area = "AREA";
            public const string Length = "LENGTH";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
        }

        /// <summary>
        /// Holds the features that form the crosshair painted on a map.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_CROSSHAIR
        {
            public const string Name = "PLT_PLOT_CROSSHAIR";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Area = "AREA";
            public const string Length = "LENGTH";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_MAP = "FID_PARENT_MAP";
        }

        /// <summary>
        /// Holds an attribute set that allows to represent a multitude of graphical decorations to be
        /// applied on a map.
        /// The actual icon that represents a decoration is represented by a rule that is attached to
        /// this feature using the foreign key name referenced by
        /// <see cref="PLT_PLOT_DECORATION.ID_DECORATION_TYPE"/>.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_DECORATION
        {
            public const string Name = "PLT_PLOT_DECORATION";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Area = "AREA";
            public const string Length = "LENGTH";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            /// <summary>
            /// Determines whether the deco is positioned by its own position attribtues or scaled into
            /// predefined corner positions (e.g. if the paper size changes, decos whose scale is trying to preserve the
            /// position do always remain in the visible area - this effect might be unwanted for some decorations).
            /// </summary>
            public const string BLOCK_FIXEDPOS_SCALE = "BLOCK_FIXEDPOS_SCALE";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            /// <summary>
            /// Stores the absolute horizontal offset in map print (84/96, i.e. layout) units, 
            /// from the left boundary of the plot to the left extend of the 
            /// annotation.
            /// </summary>
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            public const string ID_DECORATION_TYPE = "ID_DECORATION_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the decoration in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the decoration in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the absolute vertical offset in map print (84/96, i.e. layout) units, 
            /// from the bottom boundary of the plot to the bottom extend of the 
            /// decoration.
            /// </summary>
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
        }

        /// <summary>
        /// Holds a feature class that acts as a label for <see cref="PLT_PLOT_DECORATION"/>.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_DECORATION_TBL
        {
            public const string Name = "PLT_PLOT_DECORATION_TBL";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            /// <summary>
            /// The label points to its owner row through FID_PARENT, which matches
            /// LabelParentColumnName.
            /// </summary>
            public const string FID_PARENT = "FID_PARENT";
            /// <summary>
            /// Stores the optional label text for a decoration.
            /// Templates must provide a means of inserting this attribute with any
            /// value, even when empty.
            /// Blocked if inherited from template.
            /// </summary>
            public const string LABEL_TEXT = "LABEL_TEXT";
        }

        /// <summary>
        /// Holds a feature class that represents a string of text to render
        /// into a printed map as decoration.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_DECORATION_TEXT
        {
            // constants for table name and PK:
            public const string Name = "PLT_PLOT_DECORATION_TEXT";
            /// <summary>
            /// Same key and geometry naming as the other feature tables.
            /// </summary>
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            // common attributes:
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            // common label attributes (taken from label owner tables):
            public const string LABEL_TEXT = "LABEL_TEXT";
            public const string PRE = "PRE";
            public const string SUF = "SUF";
            public const string HORIZONTAL_ALIGNMENT = "HORIZONTAL_ALIGNMENT";
            public const string VERTICAL_ALIGNMENT = "VERTICAL_ALIGNMENT";
            // placement attributes for this type: 
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            public const string ORIENTATION = "ORIENTATION";
            // physical style attributes for this type: 
            public const string ID_TEXT_SIZE = "ID_TEXT_SIZE";
            public const string ID_TEXT_STYLE = "ID_TEXT_STYLE";
            public const string TEXT_LOCKED_BY_TEMPLATE = "TEXT_LOCKED_BY_TEMPLATE";
            public const string NARRATIVE = "NARRATIVE";
            public const string FIELD_NAME = "FIELD_NAME";
        }

        /// <summary>
        /// Holds the domain values for the <see cref="PLT_PLOT_DECORATION"/> feature
        /// class.
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_DECOTYPE_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_DECOTYPE_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_DECO = 1;
        }

        /// <summary>
        /// Holds polyline features that form the grid that is painted on a map.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GRID
        {
            public const string Name = "PLT_PLOT_GRID";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Length = "LENGTH";
            public const string FID_PARENT_MAP = "FID_PARENT_MAP";
        }

        /// <summary>
        /// Holds the domain values for the grid cross' label type (i.e. if there is a
        /// position which contains no labels, or if the labels are positioned on
        /// the grid/cross features).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_GRIDCROSS_LABEL_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_GRIDCROSS_LABEL_TBD";
            /// <summary>
            /// The real values start at 100, leaving 1 as the only entry below them for "none".
            /// </summary>
            public const int NO_LABELS = 1;
            public const int DIRECTIONAL = 100;
            public const int ORTHOGONAL = 101;
        }

        /// <summary>
        /// Holds the domain values for the plot map grid/cross overlay type.
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_GRIDCROSS_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_GRIDCROSS_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_GRIDCROSS = 1;
            /// <summary>
            /// As in the other domains, 1 means "none" and the usable values start at 100.
            /// </summary>
            public const int GRID = 100;
            public const int CROSSHAIR = 101;
        }

        /// <summary>
        /// Holds the label polyline features that form the and extrnal line on a plot map (epxanding
        /// a grid frame).
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GRID_EXTLINE
        {
            public const string Name = "PLT_PLOT_GRID_EXTLINE";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Length = "LENGTH";
            /// <summary>
            /// Label definition IDs sit in separate ranges: 1100s for the plot, 1150 here and 1160s
            /// for TB_VARIABLE.
            /// </summary>
            public const long DEFAULT_COORDINATE_LabelDefId = 1150;
            public const string FID_PARENT_MAP = "FID_PARENT_MAP";
        }

        /// <summary>
        /// Holds a feature class that acts as a label for <see cref="PLT_PLOT_GRID_EXTLINE"/>.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GRID_EXTLINE_TBL
        {
            /// <summary>
            /// Its rows are joined to PLT_PLOT_GRID_EXTLINE through FID_PARENT in the
            /// PLT_V_GRID_EXTLINE_TBL view.
            /// </summary>
            public const string Name = "PLT_PLOT_GRID_EXTLINE_TBL";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string FID_PARENT = "FID_PARENT";
            /// <summary>
            /// Stores the text to be rendered as a label.
            /// </summary>
            public const string LABEL_TEXT = "LABEL_TEXT";
            public const string HORIZONTAL_ALIGNMENT = "HORIZONTAL_ALIGNMENT";
            public const string VERTICAL_ALIGNMENT = "VERTICAL_ALIGNMENT";
            public const string ORIENTATION = "ORIENTATION";
            public const string PRE = "PRE";
            public const string SUF = "SUF";
        }

        /// <summary>
        /// <para>
        /// Holds simple polygon features (without internal cutouts) that cover a page from the edges to the frame's
        /// edges (basically the white space not covered by a background ring - background rings shall only
        /// be used as long as people can actively prevent white (empty) spaces outside the page frame).
        /// </para>
        /// <para>
        /// Will not be used in most systems.
        /// </para>
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GRID_FRAME
        {
            public const string Name = "PLT_PLOT_GRID_FRAME";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Length = "LENGTH";
            public const string FID_PARENT_MAP = "FID_PARENT_MAP";
        }

        /// <summary>
        /// Annotated, so GetPlotModelFeatureClassNames includes it. It has no Geometry constant,
        /// being a non-spatial table.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GROUP
        {
            public const string Name = "PLT_PLOT_GROUP";
            public const string Pk = "FID";
            public const string BATCH_ACTIVE = "BATCH_ACTIVE";
            public const string COMMENTARY = "COMMENTARY";
            public const string DESCRIPTION = "DESCRIPTION";
            public const string FID_PARENT_GROUP = "FID_PARENT_GROUP";
            public const string GROUP_NAME = "GROUP_NAME";
            public const string IS_TEMPLATE_GROUP = "IS_TEMPLATE_GROUP";
            public const string PRIORITY = "PRIORITY";
        }

        /// <summary>
        /// Annotated and so found by reflection, but not in featureClassNames. IsPlotFeatureClass
        /// returns false for it.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_GROUP_PLOT
        {
            public const string Name = "PLT_PLOT_GROUP_PLOT";
            public const string Pk = "FID";
            public const string BATCH_ACTIVE = "BATCH_ACTIVE";
            public const string FID_PLOT = "FID_PLOT";
            public const string FID_PLOT_GROUP = "FID_PLOT_GROUP";
            public const string PRIORITY = "PRIORITY";
        }

        /// <summary>
        /// The values start at 0, unlike the 1-based domains above.
        /// </summary>
        public static class PLT_PLOT_GROUP_TYPE
        {
            /// <summary>
            /// This type carries no annotation, so the reflection scans never report it.
            /// </summary>
            public const int PLOT_GROUP = 0;
            public const int TEMPLATE_GROUP = 1;
            public const int TEMPLATE_SUB_GROUP = 2;
        }

        /// <summary>
        /// Holds the domain values for the horizontal locator
        /// position of plot map grid labels.
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_HPOSITION_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_HPOSITION_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_POSITIONING = 1;
            /// <summary>
            /// Real positions start at 100; NO_POSITIONING (1) sits apart from them.
            /// </summary>
            public const int LEFT = 100;
            public const int CENTER = 101;
            public const int RIGHT = 102;
        }

        /// <summary>
        /// Holds an attribute set that allows to represent a multitude of predefined images
        /// (which might be included with the layout as raster source).
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_IMAGE
        {
            public const string Name = "PLT_PLOT_IMAGE";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            /// <summary>
            /// Stores the absolute horizontal offset in map print (84/96, i.e. layout) units, 
            /// from the left boundary of the plot to the left extend of the 
            /// annotation.
            /// </summary>
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the image in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_IMAGE_TYPE = "ID_IMAGE_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the image in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the absolute vertical offset in map print (84/96, i.e. layout) units, 
            /// from the bottom boundary of the plot to the bottom extend of the 
            /// image.
            /// </summary>
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
        }

        /// <summary>
        /// Holds the domain values for the plot image type (i.e. which image configuration
        /// renders a specific image block).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_IMG_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_IMG_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_LOGO = 1;
        }

        /// <summary>
        /// Holds the spatial union of all mask polygon data for a plot.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_ISLAND_COVER
        {
            public const string Name = "PLT_PLOT_ISLAND_COVER";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Area = "AREA";
            /// <summary>
            /// Stores a polygon index, which is used to round-robin overlay request
            /// cover features from the <see cref="PLT_PLOT_COVER"/>
            /// table onto the output map.
            /// </summary>
            public const string COVER_INDEX = "COVER_INDEX";
            /// <summary>
            /// The island cover rows belong to a map, not directly to a plot.
            /// </summary>
            public const string FID_PARENT_MAP = "FID_PARENT_MAP";
        }

        /// <summary>
        /// Holds an attribute set that represents a map symbology block for a printed plot map.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_LEGEND
        {
            public const string Name = "PLT_PLOT_LEGEND";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            /// <summary>
            /// Stores the absolute horizontal offset in map print (84/96, i.e. layout) units, 
            /// from the left boundary of the plot to the left extend of the 
            /// legend.
            /// </summary>
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the legend in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_LEGEND_TYPE = "ID_LEGEND_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the legend in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the absolute vertical offset in map print (84/96, i.e. layout) units, 
            /// from the top boundary of the plot to the top extend of the 
            /// legend.
            /// </summary>
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
        }

        /// <summary>
        /// Holds the domain values for the plot legend type (i.e. which legend configuration
        /// renders a specific map legend block).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_LEGEND_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_LEGEND_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_LEGEND = 1;
        }

        /// <summary>
        /// Holds the polygon feature class that represents a single map graphics featuring grids and crosses.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_MAP
        {
            public const string Name = "PLT_PLOT_MAP";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Area = "AREA";
            public const string DISPLAYMODEL = "DISPLAYMODEL";
            public const string DISPLAYMODEL_MAP = "DISPLAYMODEL_MAP";
            public const string DRAWORDER = "DRAWORDER";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            public const string FID_PREDEFINED_SCALE = "FID_PREDEFINED_SCALE";
            /// <summary>
            /// These three attributes represent the current gridcross definition of a map
            /// in a plot.
            /// </summary>
            public const string GRIDCROSS_BANDWIDTH = "GRIDCROSS_BANDWIDTH";
            public const string GRIDCROSS_EASTING_INTERVAL = "GRIDCROSS_EASTING_INTERVAL";
            public const string GRIDCROSS_FRAME_INSIDE = "GRIDCROSS_FRAME_INSIDE";
            public const string GRIDCROSS_NORTHING_INTERVAL = "GRIDCROSS_NORTHING_INTERVAL";
            public const string GRIDCROSS_INTERVAL_PAPERSPACE = "GRIDCROSS_INTERVAL_PAPERSPACE";
            public const string GRIDCROSS_SHOWEXTLINES = "GRIDCROSS_SHOWEXTLINES";
            public const string GRIDCROSS_SUPPRESS_LABELS = "GRIDCROSS_SUPPRESS_LABELS";
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            /// <summary>
            /// These two attributes represent the current gridcross definition of a map
            /// in a plot.
            /// </summary>
            public const string ID_GRIDCROSS_LABELTYPE = "ID_GRIDCROSS_LABELTYPE";
            public const string ID_GRIDCROSS_TYPE = "ID_GRIDCROSS_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the map in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_MAP_TYPE = "ID_MAP_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the map in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the x-origin (lower left corner) of the map content 
            /// (in drawing units) - this is the center of the map, whatever the name
            /// of the attribute suggests.
            /// </summary>
            public const string MODEL_INSERTION_POINT_X = "MODEL_INSERTION_POINT_X";
            /// <summary>
            /// Stores the y-origin (lower left corner) of the map content 
            /// (in drawing units) - this is the center of the map, whatever the name
            /// of the attribute suggests.
            /// </summary>
            public const string MODEL_INSERTION_POINT_Y = "MODEL_INSERTION_POINT_Y";
            /// <summary>
            /// Stores the graphical orientation of the displayed map symbols
            /// (0-360).
            /// </summary>
            public const string ORIENTATION = "ORIENTATION";
            /// <summary>
            /// The scale is stored as numerator and denominator columns, both preset from the
            /// template.
            /// </summary>
            public const string SCALE_DENOMINATOR = "SCALE_DENOMINATOR";
            public const string SCALE_NUMERATOR = "SCALE_NUMERATOR";
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
            public const string IS_BACKGROUND_OPAQUE = "IS_BACKGROUND_OPAQUE";
            public const string BACKGROUND_COLOR = "BACKGROUND_COLOR";
        }

        /// <summary>
        /// Holds the domain values for the map type (i.e. if a map is supposed to render
        /// the main information of a plot, or if it has a purpose to render an overview
        /// map).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_MAP_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_MAP_TBD";
            /// <summary>
            /// Unlike the other domains, value 1 here is a real map type, not a "none" wildcard.
            /// </summary>
            public const int MAIN_CLEAN = 1;
            public const int OVERVIEW_BLACK = 100;
        }

        /// <summary>
        /// Holds an attribute set that allows to represent a multitude of arrow images
        /// (which may illustrate the north orientation of the map).
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_NA
        {
            public const string Name = "PLT_PLOT_NA";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            /// <summary>
            /// Stores the absolute horizontal offset in map print (84/96, i.e. layout) units, 
            /// from the left boundary of the plot to the left extend of the 
            /// arrow.
            /// </summary>
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the arrow in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_NORTHARROW_TYPE = "ID_NORTHARROW_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the arrow in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the absolute vertical offset in map print (84/96, i.e. layout) units, 
            /// from the bottom boundary of the plot to the bottom extend of the 
            /// arrow.
            /// </summary>
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
        }

        /// <summary>
        /// Holds the domain values for the plot north arrow orientation symbols.
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_NA_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_NA_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_NA = 1;
        }

        /// <summary>
        /// Holds the domain values for the plot scale bar type.
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_SB_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_SB_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_SB = 1;
        }

        /// <summary>
        /// Holds a non-spatial attribute set that enumerates all possible scales for use on
        /// plot maps. This table can easily be serialized/deserialized (and has
        /// no label class attached).<p/>The scales can be described by the typical fraction representation
        /// (with fixed denominator value 1).
        /// </summary>
        public static class PLT_PLOT_SCALE
        {
            /// <summary>
            /// Not annotated, so this table is not reported by the reflection scans or by
            /// featureClassNames.
            /// </summary>
            public const string Name = "PLT_PLOT_SCALE";
            public const string Pk = "FID";
            /// <summary>
            /// Stores a more human readable name for the scale, e.g. &quot;1:1000,000&quot;.
            /// </summary>
            public const string IDENTIFIER = "IDENTIFIER";
            /// <summary>
            /// Stores the denominator values describing the base lengths of the
            /// symbol size within the output cartography.
            /// </summary>
            public const string SCALE_DENOMINATOR = "SCALE_DENOMINATOR";
            public const string SCALE_NUMERATOR = "SCALE_NUMERATOR";
        }

        /// <summary>
        /// Holds an attribute set that allows to represent a multitude of graphical scale bars to be
        /// applied on a map.
        /// The actual icon that represents a bar is represented by a rule that is attached to
        /// this feature using the foreign key name referenced by
        /// <see cref="PLT_PLOT_SCALEBAR.ID_SCALEBAR_TYPE"/>.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_SCALEBAR
        {
            public const string Name = "PLT_PLOT_SCALEBAR";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string Orientation = "ORIENTATION";
            public const string Quality = "QUALITY";
            public const string Z = "Z";
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";
            /// <summary>
            /// Stores the absolute horizontal offset in map print (84/96, i.e. layout) units, 
            /// from the left boundary of the plot to the left extend of the 
            /// scale bar.
            /// </summary>
            public const string HORIZONTAL_OFFSET = "HORIZONTAL_OFFSET";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the horizontal placement
            /// of the scale bar in relation to the plot boundaries.
            /// </summary>
            public const string ID_HORIZONTAL_POSITION = "ID_HORIZONTAL_POSITION";
            public const string ID_SCALEBAR_TYPE = "ID_SCALEBAR_TYPE";
            /// <summary>
            /// Contains a foreign key to a domain 
            /// which is used to determine the vertical placement
            /// of the scale bar in relation to the plot boundaries.
            /// </summary>
            public const string ID_VERTICAL_POSITION = "ID_VERTICAL_POSITION";
            /// <summary>
            /// Stores the absolute vertical offset in map print (84/96, i.e. layout) units, 
            /// from the bottom boundary of the plot to the bottom extend of the 
            /// scale bar.
            /// </summary>
            public const string VERTICAL_OFFSET = "VERTICAL_OFFSET";
        }

        /// <summary>
        /// Holds a feature class that acts as a label for <see cref="PLT_PLOT"/>.
        /// </summary>
        [PlotModelFeatureClass]
        public static class PLT_PLOT_TBL
        {
            /// <summary>
            /// Registered both as a label table and as an edit module table.
            /// </summary>
            public const string Name = "PLT_PLOT_TBL";
            public const string Pk = "FID";
            public const string Geometry = "GEOM";
            public const string FID_PARENT = "FID_PARENT";
            /// <summary>
            /// Stores the optional label text for a plot.
            /// </summary>
            public const string LABEL_TEXT = "LABEL_TEXT";
        }

        /// <summary>
        /// Holds the domain values for the plot decoration text type (i.e. whether the plot
        /// text is small, medium or large).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_TEXT_SIZE_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_TEXT_SIZE_TBD";
            /// <summary>
            /// The domain's key column is ID, not the FID used by feature tables.
            /// </summary>
            public const string Pk = "ID";
            /// <summary>
            /// The sizes go 1, 5, 10, leaving gaps so that more sizes can sit between them without
            /// renumbering.
            /// </summary>
            public const int Small = 1;
            public const int Medium = 5;
            public const int Large = 10;
        }

        /// <summary>
        /// Holds the domain values for the plot decoration text style type (i.e. which
        /// font style the text has).
        /// </summary>
        [PlotModelDomain]
        public static class PLT_PLOT_TEXT_STYLE_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_TEXT_STYLE_TBD";
            public const string Pk = "ID";
            /// <summary>
            /// The styles go in steps of 5, with gaps like the size domain; these are IDs, not flag
            /// bits.
            /// </summary>
            public const int Normal = 1;
            public const int Bold = 5;
            public const int Italic = 10;
            public const int Underline = 15;
        }

        /// <summary>
        /// Holds the domain values for the locator vertical positions allowed within
        /// a plot page.
        /// </summary>
        public static class PLT_PLOT_VPOSITION_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "PLT_PLOT_VPOSITION_TBD";
            /// <summary>
            /// Just a useful wild card identifying the "invalid" or "missing" value
            /// for this domain.
            /// Should never be required to be used explicitly (either via the API,
            /// SQL or via the UI) and is not supposed to provide a rendering rule.
            /// </summary>
            public const int NO_POSITIONING = 1;
            /// <summary>
            /// The vertical codes use the same 100, 101, 102 numbering as the horizontal ones, with
            /// BOTTOM first.
            /// </summary>
            public const int BOTTOM = 100;
            public const int MIDDLE = 101;
            public const int TOP = 102;
        }

        /// <summary>
        /// Holds the view that joins the grid external line labels with their parent plot.
        /// </summary>
        public static class PLT_V_GRID_EXTLINE_TBL
        {
            public const string Name = "PLT_V_GRID_EXTLINE_TBL";
            /// <summary>
            /// This column exists only in the view; the label table itself carries only FID_PARENT.
            /// </summary>
            public const string FID_PARENT_PLOT = "FID_PARENT_PLOT";

            /// <summary>
            /// Holds the SQL used to perform the select for this view:
            /// </summary>
            public const string Sql =
                @"SELECT
 a.FID, a.GEOM, a.FID_PARENT, a.LABEL_TEXT, a.HORIZONTAL_ALIGNMENT, a.VERTICAL_ALIGNMENT, a.ORIENTATION, a.PRE, a.SUF, c.FID_PARENT_PLOT
FROM
  PLT_PLOT_GRID_EXTLINE_TBL a INNER JOIN PLT_PLOT_GRID_EXTLINE b
    ON a.FID_PARENT = b.FID INNER JOIN PLT_PLOT_MAP c
    ON b.FID_PARENT_MAP = c.FID";
        }

        /// <summary>
        /// Holds the domain values for the horizontal alignment
        /// position of plot labels (which is quite odd, so would
        /// be nice to get it fixed in the data model some day).
        /// </summary>
        public static class TB_HOR_ALIGNMENT_TBD
        {
            /// <summary>
            /// The name of the domain TB_HOR_ALIGNMENT_TBD.
            /// </summary>
            public const string Name = "TB_HOR_ALIGNMENT_TBD";
            /// <summary>
            /// The column that holds the short value of the alignment domain.
            /// </summary>
            public const string SHORT_VALUE = "SHORT_VALUE";
        }

        /// <summary>
        /// Holds some label definition IDs for items that make up variable labels.
        /// </summary>
        public static class TB_VARIABLE
        {
            public const string Name = "TB_VARIABLE";
            /// <summary>
            /// These IDs run consecutively from 1160 to 1163.
            /// </summary>
            public const long CURRENT_DATE_LabelDefId = 1160;
            public const long CURRENT_TIME_LabelDefId = 1161;
            public const long CURRENT_DATE_TIME_LabelDefId = 1162;
            public const long CURRENT_USERNAME_LabelDefId = 1163;
        }

        /// <summary>
        /// Holds the domain values for the vertical alignment
        /// position of plot labels.
        /// </summary>
        public static class TB_VER_ALIGNMENT_TBD
        {
            /// <summary>
            /// The name of the domain.
            /// </summary>
            public const string Name = "TB_VER_ALIGNMENT_TBD";
            /// <summary>
            /// Same column name as in TB_HOR_ALIGNMENT_TBD.
            /// </summary>
            public const string SHORT_VALUE = "SHORT_VALUE";
        }
    }
}
