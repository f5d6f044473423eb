using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Binds this item type to the EL_CS_ORIGIN_TBL feature class, the same name that
    /// FEATURE_CLASS_NAME holds and that the validation methods compare against.
    /// </summary>
    [FeatureItem("EL_CS_ORIGIN_TBL")]
    public class CrossSectionLabel : LabelFeatureItem, ICrossSectionSubitem
    {
        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(CrossSectionLabel));

        /// <summary>
        /// The name of CrossSectionLabel FeatureClass
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_CS_ORIGIN_TBL";

        /// <summary>
        /// The feature item fetcher
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// Label colour escape that resets to colour 0. Every label starts with it, and it also
        /// closes each coloured conductor run.
        /// </summary>
        private const string DefaultColorCode = "\\c0;";
        /// <summary>
        /// Shown in place of any duct or conductor whose label query is empty, returns no row or
        /// returns an empty string.
        /// </summary>
        private const string NoTextPlaceholder = "?";

        /// <summary>
        /// The attribute name for the horizontal alignment
        /// </summary>
        public const string ATTRIBUTE_HORIZONTAL_ALIGNMENT = "HORIZONTAL_ALIGNMENT";

        /// <summary>
        /// The attribute name for the label text
        /// </summary>
        public const string ATTRIBUTE_LABEL_TEXT = "LABEL_TEXT";

        /// <summary>
        /// The attribute name for the label definition id
        /// </summary>
        public const string ATTRIBUTE_LABEL_DEF_ID = "LABEL_DEF_ID";


        public const string ATTRIBUTE_PRE = "PRE";

        public const string ATTRIBUTE_SUF = "SUF";

        /// <summary>
        /// The attribute name for the vertical alignment
        /// </summary>
        public const string ATTRIBUTE_VERTICAL_ALIGNMENT = "VERTICAL_ALIGNMENT";



        /// <summary>
        /// Clone this cross section label
        /// </summary>
        /// <returns>The cloned CrossSectionLabel</returns>
        [NotNull]
        public CrossSectionLabel Clone()
        {
            // The clone is a new, unsaved feature on the same connection. It gets its own FID, so
            // FID is skipped when copying attributes.
            var feature = CreateNew(Connection);
            foreach (Autodesk.Map.IM.Data.Attribute attribute in feature.Feature.Attributes)
            {
                if (!attribute.Name.Equals("FID", StringComparison.InvariantCultureIgnoreCase))
                {
                    var val = Feature.Attributes.Get(attribute.Name);
                    // Null source values are not copied, so the new feature keeps whatever
                    // defaults CreateNew gave those attributes.
                    if (!val.IsDBNull)
                    {
                        attribute.Value = val.Value;
                    }
                }
            }
            return feature;
        }


        /// <summary>
        /// gets cross section
        /// </summary>
        /// <returns>cross section</returns>
        [CanBeNull]
        public CrossSection GetCrossSection()
        {
            return GetParent();
        }

        /// <summary>
        /// Gets or sets the FID from cross section which it belongs to
        /// </summary>
        [CanBeNull]
        public long? CrossSectionFID
        {
            get { return ParentFID; }
            set { ParentFID = value; }
        }

        /// <summary>
        /// Gets the cross section label text
        /// </summary>
        /// <param name="connection">database context</param>
        /// <param name="fidOrigin">fid of the origin</param>
        /// <param name="sqllabeltextduct">query</param>
        /// <param name="sqllabeltextconductor">query</param>
        /// <param name="useColor">to use color flag</param>
        /// <param name="style">Valid values = condensed,cnd|detailed,dtl|mixed, mix</param>
        /// <returns>cross section label text</returns>
        public static string GetCsLabelText(Connection connection, long fidOrigin, string sqllabeltextduct, string sqllabeltextconductor, bool useColor, int style)
        {
            // The text starts with the reset colour code, so a caller that gets any items always
            // gets a string beginning with "\c0;".
            string result = DefaultColorCode;

            int itemCount = 0;

            string sqlSegments = "SELECT " +
                "   d.fid_segment_duct, s.position_number_text " +
                "FROM el_cs_duct d, el_snappoint s " +
                "WHERE d.fid_cs_origin = :fid_origin_in " +
                "AND d.fid_segment_duct IS NOT NULL " +
                "AND d.fid_snappoint = s.fid " +
                "ORDER BY s.position_number_text";

            string sqlJunctions = "SELECT " +
                "   sc.fid_conductor, c.display_color, s.position_number_text " +
                "FROM el_cs_conductor csc, el_segment_conductor sc, el_snappoint s, el_conductor c " +
                "WHERE s.fid_cs_origin = :fid_origin_in " +
                "AND s.fid_cs_duct IS NULL " +
                "AND csc.fid_snappoint = s.fid " +
                "AND sc.fid = csc.fid_segment_conductor " +
                "AND c.fid = sc.fid_conductor " +
                "ORDER BY s.position_number_text";

            // Ducts are listed first and loose conductors second. itemCount runs across both
            // loops, so "\P" line breaks go only between entries and never before the first.
            using (Command segmentsCommand = connection.CreateCommand())
            {
                segmentsCommand.CommandText = sqlSegments;
                segmentsCommand.Parameters.Add(new DataParameter(":fid_origin_in", DbDataType.Int64, fidOrigin, System.Data.ParameterDirection.Input));

                using (DataReader reader = segmentsCommand.ExecuteReader())
                {
                    // Each row runs a nested command while this reader is still open, so the
                    // provider must allow several open readers on one connection.
                    while (reader.Read())
                    {
                        long fidSegmentDuct = reader.GetInt64(0);

                        using (Command ductSegmentCommand = connection.CreateCommand())
                        {
                            ductSegmentCommand.CommandText = "SELECT s.fid_duct FROM el_segment_duct s WHERE s.fid = :fidSegmentDuct";
                            ductSegmentCommand.Parameters.Add(new DataParameter(":fidSegmentDuct", DbDataType.Int64, fidSegmentDuct, System.Data.ParameterDirection.Input));
                            using (DataReader reader2 = ductSegmentCommand.ExecuteReader())
                            {
                                // A segment duct with no matching el_segment_duct row is skipped
                                // silently and does not count as an item.
                                if (reader2.Read())
                                {
                                    long fidDuct = reader2.GetInt64(0);  // the query should always return one row

                                    if (itemCount > 0)
                                    {
                                        result += "\\P";
                                    }

                                    // The line prefix is the snap point position text, for example
                                    // "A1: ", followed by the duct's own text from ProcessDuct.
                                    result = result + reader.GetString(1) + ": ";
                                    result = ProcessDuct(connection, result, fidDuct, sqllabeltextduct, sqllabeltextconductor, useColor, style);
                                    itemCount++;
                                }
                            }
                        }
                    }
                }
            }

            using (Command junctionsCommand = connection.CreateCommand())
            {
                junctionsCommand.CommandText = sqlJunctions;
                junctionsCommand.Parameters.Add(new DataParameter(":fid_origin_in", DbDataType.Int64, fidOrigin, System.Data.ParameterDirection.Input));

                using (DataReader reader = junctionsCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Conductor label needs to be determined using separate query
                        string conductorLabel = GetItemText(connection, reader.GetInt64(0), sqllabeltextconductor);
                        if (string.IsNullOrEmpty(conductorLabel))
                        {
                            conductorLabel = NoTextPlaceholder;
                        }

                        string sColor = FormatColor(reader.IsDBNull(1) ? null : reader.GetString(1));
                        string closeSColor;
                        // Colouring needs both the flag and a non-empty display_color. Otherwise
                        // no open or close code is written, so the text around it stays in the
                        // current colour.
                        if (useColor && !string.IsNullOrEmpty(sColor))
                        {
                            closeSColor = DefaultColorCode;
                        }
                        else
                        {
                            sColor = string.Empty;
                            closeSColor = string.Empty;
                        }

                        if (itemCount > 0)
                        {
                            result += "\\P";
                        }

                        result = result + reader.GetString(2) + ": " + sColor + conductorLabel + closeSColor;
                        itemCount++;
                    }
                }
            }
            // With no ducts and no conductors the result is "", not the bare colour code, so
            // callers can tell that there is nothing to label.
            if (itemCount == 0) result = "";
            return result;
        }

        /// <summary>
        /// Gets the cross section label text of the specified segment
        /// </summary>
        /// <param name="connection">database context</param>
        /// <param name="fidSegment">fid of the segment</param>
        /// <param name="sqllabeltextduct">query</param>
        /// <param name="sqllabeltextconductor">query</param>
        /// <param name="usecolor">to use color flag</param>
        /// <param name="style">Valid values = condensed,cnd|detailed,dtl|mixed, mix</param>
        /// <returns>cross section label text</returns>
        public static string GetSegmentCsLabelText(Connection connection, long fidSegment, string sqllabeltextduct, string sqllabeltextconductor, bool usecolor, int style)
        {
            // Same layout as GetCsLabelText, but lines are keyed by the integer position_number of
            // the segment's ducts and conductors, not by snap points.
            string result = DefaultColorCode;

            int itemCount = 0;

            string sqlDucts = "SELECT " +
                "   sd.fid_duct, sd.position_number " +
                "FROM el_segment_duct sd " +
                "WHERE sd.fid_segment = :fid_segment_in " +
                "ORDER BY sd.position_number";

            string sqlConductors = "SELECT " +
                "   sc.fid_conductor, " +
                "   sc.position_number, " +
                "   c.display_color " +
                "FROM " +
                "   el_segment_conductor sc, " +
                "   el_conductor c " +
                "WHERE " +
                "   sc.fid_segment = :fid_segment_in " +
                "AND c.fid = sc.fid_conductor " +
                "ORDER BY " +
                "    sc.position_number";

            using (Command ductCommand = connection.CreateCommand())
            {
                ductCommand.CommandText = sqlDucts;
                ductCommand.Parameters.Add(new DataParameter(":fid_segment_in", DbDataType.Int64, fidSegment, System.Data.ParameterDirection.Input));

                using (DataReader reader = ductCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (itemCount > 0)
                        {
                            result += "\\P";
                        }

                        long fidDuct = reader.GetInt64(0);
                        // The position is read as Int32, so position_number must fit in an int.
                        // The result looks like "3: ".
                        result = result + reader.GetInt32(1).ToString() + ": ";
                        result = ProcessDuct(connection, result, fidDuct, sqllabeltextduct, sqllabeltextconductor, usecolor, style);
                        itemCount++;
                    }
                }
            }

            using (Command conductorCommand = connection.CreateCommand())
            {
                conductorCommand.CommandText = sqlConductors;
                conductorCommand.Parameters.Add(new DataParameter(":fid_segment_in", DbDataType.Int64, fidSegment, System.Data.ParameterDirection.Input));

                using (DataReader reader = conductorCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Conductor label needs to be determined using separate query
                        string conductorLabel = GetItemText(connection, reader.GetInt64(0), sqllabeltextconductor);
                        if (string.IsNullOrEmpty(conductorLabel))
                        {
                            conductorLabel = NoTextPlaceholder;
                        }

                        string sColor = FormatColor(reader.IsDBNull(2) ? null : reader.GetString(2));
                        string closeSColor;
                        if (usecolor && !string.IsNullOrEmpty(sColor))
                        { 
                            closeSColor = DefaultColorCode;
                        }
                        else
                        {
                            sColor = string.Empty;
                            closeSColor = string.Empty;
                        }

                        if (itemCount > 0)
                        {
                            result += "\\P";
                        }

                        result = result + reader.GetInt32(1).ToString() + ": " + sColor + conductorLabel + closeSColor;
                        itemCount++;
                    }
                }
            }
            // An empty segment gives "", not the colour code alone.
            if (itemCount == 0) result = "";
            return result;
        }

        /// <summary>
        /// Gets the label text for the given item
        /// </summary>
        /// <param name="connection">database context</param>
        /// <param name="fid">fid of the feature which will be used in the query</param>
        /// <param name="sqlLabelText">query to be used to generate label</param>
        /// <returns>item label text</returns>
        private static string GetItemText(Connection connection, long fid, string sqlLabelText)
        {
            // Stays null when no query is configured or the query returns no row. Callers turn
            // null or empty into "?".
            string result = null;

            if (!string.IsNullOrEmpty(sqlLabelText))
            {
                using (Command command = connection.CreateCommand())
                {
                    command.CommandText = sqlLabelText;
                    // The fid is bound to a parameter named "1", so every configured label query
                    // must use that placeholder and return the text in column 0.
                    command.Parameters.Add(new DataParameter("1", DbDataType.Int64, fid, System.Data.ParameterDirection.Input));
                    using (DataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            result = reader.GetString(0);
                        }
                    }
                }
            }

            return result;
        }

        

        /// <summary>
        /// Formats the color for the label.
        /// </summary>
        /// <param name="colorCode">The color code.</param>
        /// <returns>formatted color.</returns>
        private static string FormatColor(string colorCode)
        {
            if (!string.IsNullOrEmpty(colorCode))
            {
                // Wraps the raw code as "\c<code>;". For example, "5" becomes "\c5;".
                return "\\c" + colorCode + ";";
            }

            // null rather than empty, so callers can test for a colour with IsNullOrEmpty.
            return null;
        }

        /// <summary>
        /// analyses and processes the specified duct's nested ducts 
        /// </summary>
        /// <param name="connection">database context</param>
        /// <param name="labelText">label that will be form during the processing</param>
        /// <param name="fidDuct">fid of the duct to be processed</param>
        /// <param name="sqllabeltextduct">an sql query to obtain duct label text</param>
        /// <param name="sqllabeltextconductor">an sql query to obtain conductor label text</param>
        /// <param name="useColor">if true conductors will be colored</param>
        /// <param name="style">Valid values = condensed,cnd|detailed,dtl|mixed, mix</param>
        /// <returns>updated label text</returns>
        private static string ProcessDuct(Connection connection, string labelText, long fidDuct, string sqllabeltextduct, string sqllabeltextconductor, bool useColor, int style)
        {
            string result = labelText;
            string sqlConductors = "SELECT dc.fid_conductor, c.display_color FROM el_duct_conductor dc, el_conductor c WHERE dc.fid_duct = :fid_duct_in AND dc.fid_conductor = c.fid";
            string sqlInnerDuct = "SELECT fid_duct FROM el_duct_duct dd WHERE dd.fid_outer_duct = :fid_outer_duct_in";

            // color and closeColor are declared once for the whole duct. In the ungrouped styles,
            // a conductor with no colour entry reuses the last colour set by an earlier conductor.
            string color = string.Empty;
            string closeColor = string.Empty;
            // duct label need to be determined using separate query
            string ductLabel = GetItemText(connection, fidDuct, sqllabeltextduct);
            if (string.IsNullOrEmpty(ductLabel))
            {
                ductLabel = NoTextPlaceholder;
            }

            result = labelText + ductLabel;

            HashMap<string, int> tubesInDuct = new HashMap<string, int>();
            HashMap<string, string> colors = new HashMap<string, string>();
            int tubesInDuctCount;

            using (Command conductorCommand = connection.CreateCommand())
            {
                conductorCommand.CommandText = sqlConductors;
                conductorCommand.Parameters.Add(new DataParameter("fid_duct_in", DbDataType.Int64, fidDuct, System.Data.ParameterDirection.Input));
                using (DataReader reader = conductorCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long fidConductor = reader.GetInt64(0);

                        // Conductor label needs to be determined using separate query
                        string conductorLabel = GetItemText(connection, fidConductor, sqllabeltextconductor);
                        if (string.IsNullOrEmpty(conductorLabel))
                        {
                            conductorLabel = NoTextPlaceholder;
                        }

                        // The colour is keyed by label text, so conductors that share a label
                        // share the first non-empty colour found for it.
                        if (useColor && !colors.ContainsKey(conductorLabel))
                        {
                            string colValue = null;
                            if (!reader.IsDBNull(1))
                            {
                                colValue = reader.GetString(1);
                            }

                            colValue = FormatColor(colValue);
                            if (!string.IsNullOrEmpty(colValue))
                            {
                                colors.Add(conductorLabel, colValue);
                            }
                        }

                        // Grouping styles only count here. Each conductor adds one to the count
                        // for its label.
                        if (style == 1 || style == 3)
                        {
                            int val = 1;
                            tubesInDuct[conductorLabel] = tubesInDuct.TryGetValue(conductorLabel, out val) ? val + 1 : 1;
                        }
                        else if (useColor && colors.ContainsKey(conductorLabel))
                        {
                            color = colors[conductorLabel];
                            closeColor = DefaultColorCode;
                        }

                        // This append runs only for the ungrouped styles. Styles 1 and 3 output
                        // the grouped counts below instead.
                        if (style == 2)
                        {
                            result = result + " / " + color + conductorLabel + closeColor;
                        }
                        else if (style != 1 && style != 3)
                        {
                            result = result + "\\P" + color + " - " + conductorLabel + closeColor;
                        }
                    }
                }
            }

            // The grouped lines look like " - 2x CableA" (style 1) or " / 2x CableA" (style 3).
            // They are coloured only when a colour was recorded for that label.
            if (style == 1 || style == 3)
            {
                foreach (var item in tubesInDuct)
                {
                    tubesInDuctCount = item.Value;

                    if (useColor && colors.ContainsKey(item.Key))
                    {
                        color = colors[item.Key];
                        closeColor = DefaultColorCode;
                    }
                    else
                    {
                        color = string.Empty;
                        closeColor = string.Empty;
                    }

                    if (style == 1)
                    {
                        result = result + "\\P" + color + " - " + tubesInDuctCount.ToString() + "x " + item.Key + closeColor;
                    }
                    else
                    {
                        result = result + " / " + color + tubesInDuctCount.ToString() + "x " + item.Key + closeColor;
                    }
                }
            }

            using (Command innerCommand = connection.CreateCommand())
            {
                innerCommand.CommandText = sqlInnerDuct;
                innerCommand.Parameters.Add(new DataParameter("fid_outer_duct_in", DbDataType.Int64, fidDuct, System.Data.ParameterDirection.Input));
                using (DataReader reader = innerCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long fidInnerDuct = reader.GetInt64(0);
                        // Rows with a zero or negative fid_duct are ignored. Each inner duct
                        // starts on a new line prefixed with " - ", before its own label.
                        if (fidInnerDuct > 0)
                        {
                            result = result + "\\P - ";
                            result = ProcessDuct(connection, result, fidInnerDuct, sqllabeltextduct, sqllabeltextconductor, useColor, style);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossSectionLabel" /> class.
        /// </summary>
        /// <param name="feature">The existing feature which represents the cross section label.</param>
        public CrossSectionLabel([NotNull] Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Gets the FeatureItemFetcher.
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    // Created on first access and cached for the item's lifetime, for the
                    // "ElectricFeatureFetcher" fetcher on this connection.
                    featureItemFetcher = Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }
                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <returns>the parent cross section.</returns>
        [CanBeNull]
        public CrossSection GetParent()
        {
            // With no parent FID there is no database lookup, and the result is null.
            if (!ParentFID.HasValue)
            {
                return null;
            }
            return CrossSection.Get(Connection, ParentFID.Value);
        }

        /// <summary>
        /// Validates if the feature class is a valid CrossSectionLabel feature class.
        /// </summary>
        /// <param name="featureClass">The FeatureClass.</param>
        /// <returns>A value indicating if the check was successful or not.</returns>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                CrossSectionLabel.Log.Debug("argument is null");
                return false;
            }

            if (CrossSectionLabel.Log.IsDebugEnabled)
            {
                CrossSectionLabel.Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }

            // Both the base check and the class-name match must pass. The name is compared
            // case-insensitively.
            return base.IsValidFeatureClass(featureClass) && string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Validates if the given feature represents a valid ElectricCrossSectionLabel feature.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns>A bool indicating if the validation was successful.</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                CrossSectionLabel.Log.Debug("argument is null");
                return false;
            }

            if (CrossSectionLabel.Log.IsDebugEnabled)
            {
                CrossSectionLabel.Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            // Only the feature class name is checked here. Unlike IsValidFeatureClass, the base
            // validation is not applied.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Create a new cross section label.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The created <see cref="CrossSectionLabel"/></returns>
        /// <exception cref="System.ArgumentNullException">connection is null.</exception>
        [NotNull]
        public static CrossSectionLabel CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Fails in the feature-class lookup if EL_CS_ORIGIN_TBL is not present on the
            // connection.
            FeatureClass fc = connection.FeatureClasses.Get(CrossSectionLabel.FEATURE_CLASS_NAME);
            Feature newFeature = fc.CreateFeature();
            return new CrossSectionLabel(newFeature);
        }

        /// <summary>
        /// Loads the cross section label with the given FID.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The FID.</param>
        /// <returns>the loaded cross section label or null if it does not exist.</returns>
        /// <exception cref="System.ArgumentNullException">connection is null.</exception>
        [CanBeNull]
        public static CrossSectionLabel Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            FeatureClass fc = connection.FeatureClasses.Get(CrossSectionLabel.FEATURE_CLASS_NAME);
            Feature newFeature = fc.GetFeature(fid);

            // An unknown FID gives null, not an exception.
            if (newFeature == null)
            {
                return null;
            }

            return new CrossSectionLabel(newFeature);
        }

        /// <summary>
        /// Gets FeatureItems for the given array of fids.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fids">The fids.</param>
        /// <returns>A collection of FeatureItems.</returns>
        [NotNull]
        public static FeatureItemCollection<CrossSectionLabel> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            return FeatureItem.Get<CrossSectionLabel, FeatureItemCollection<CrossSectionLabel>>(connection, CrossSectionLabel.FEATURE_CLASS_NAME, fids);
        }
    }
}
