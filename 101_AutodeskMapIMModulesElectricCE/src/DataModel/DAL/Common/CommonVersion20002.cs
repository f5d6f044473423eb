/*
 * Upgrades the electric module metadata to step 2.0002 for label definitions 880 to 887, which
 * belong to the label class of EL_SEGMENT. For each ID, AddLabelRegenerationDefinition registers
 * queries on seven feature classes that map an edited conductor, duct, link row or snap point back
 * to the fid of the affected segment, and attaches the regeneration rules through AddRules.
 * ClearOracleQueries then resets the definition's select and geometry queries to plain lookups on
 * EL_SEGMENT. Regeneration entries are skipped for any ID that already has one. The Oracle
 * subclass overrides UpdateStructure and calls only the regeneration step.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;

/// <summary>
/// Represents the module structure of the version 2.0002 for electric module
/// </summary>
public class CommonVersion20002 : IVersion20002
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version20002">Object model which needs to be changed.</param>
    public virtual void UpdateStructure(Version20002 version20002)
    {
        FeatureClass segment = version20002.TBConnection.FeatureClasses["EL_SEGMENT"];
        // The label class name is read from EL_SEGMENT and passed to every ClearOracleQueries call
        // in the loop.
        string segmentLabelName = segment.LabelFeatureClass.Name;

        // The bounds are inclusive, so eight IDs are processed: 880 through 887. For each ID, the
        // regeneration entries are added before its queries are reset.
        for (int cnt = 880; cnt <= 887; cnt++)
        {
            AddLabelRegenerationDefinition(version20002, cnt);
            ClearOracleQueries(version20002, segmentLabelName, cnt);
        }
    }

    /// <summary>
    /// Removes the Oracle label queries
    /// </summary>
    /// <param name="version20002">Base object</param>
    /// <param name="labelFCName">Name of LabelFC</param>
    /// <param name="labelDefId">ID of Label to modify</param>
    protected virtual void ClearOracleQueries(Version20002 version20002, string labelFCName, int labelDefId)
    {
        // Passes null for the name together with a select that returns the segment itself by fid
        // and a geometry query on the same table.
        version20002.AddLabelDef(labelDefId, labelFCName, null, "SELECT fid from EL_SEGMENT WHERE fid = $id",
            "select fid, geom from EL_SEGMENT where fid = ?");
    }

    /// <summary>
    /// Adds a generic label regeneration definition
    /// </summary>
    /// <param name="version20002">Base object instance</param>
    /// <param name="labelDefId">Associated LabelDef ID</param>
    protected void AddLabelRegenerationDefinition(Version20002 version20002, long labelDefId)
    {
        TBConnection tBConnection = version20002.TBConnection;
        // The definition counts as new only when no existing regeneration entry carries this label
        // definition ID. Otherwise all seven registrations are skipped, which keeps repeated runs
        // from adding them twice.
        bool labelDefinitionIsNew = true;

        #region Check if labelDefintion already exists

        RegenerateLabelList usedLabels = tBConnection.RegenerateLabelList;
        // Scans from the end and stops at the first matching entry. The result depends only on
        // whether a match exists, not on where it is.
        for (int i = usedLabels.Count - 1; i >= 0; i--)
        {
            RegenerateLabel usedLabel = usedLabels[i];
            if (usedLabel.LabelDefID == labelDefId)
            {
                labelDefinitionIsNew = false;
                break;
            }
        }

        #endregion

        if (labelDefinitionIsNew)
        {
            #region EL_CONDUCTOR

            FeatureClass fc = tBConnection.FeatureClasses.Get("EL_CONDUCTOR");

            // A conductor reaches a segment in three ways: directly through a segment conductor
            // row, inside a duct lying in the segment, or inside an inner duct whose outer duct
            // lies in the segment. Only one level of duct nesting is followed.
            string sqlSelectComplexLabelConductor =
                "SELECT DISTINCT\r\n  el_segment_conductor.fid_segment\r\nFROM\r\n  el_segment_conductor\r\nWHERE\r\n  el_segment_conductor.fid_conductor = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_conductor dc\r\nWHERE\r\n  sd.fid_duct = dc.fid_duct\r\nAND\r\n  dc.fid_conductor = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_duct dd, el_duct_conductor dc\r\nWHERE\r\n  sd.fid_duct = dd.fid_outer_duct\r\nAND\r\n  dd.fid_duct = dc.fid_duct\r\nAND\r\n  dc.fid_conductor = $id";
            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelConductor, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_DUCT

            fc = tBConnection.FeatureClasses.Get("EL_DUCT");

            // A duct maps to its own segments, and as an inner duct to the segments of its outer
            // duct.
            string sqlSelectComplexLabelDuctConductor =
                "SELECT DISTINCT\r\n  el_segment_duct.fid_segment\r\nFROM\r\n  el_segment_duct\r\nWHERE\r\n  el_segment_duct.fid_duct = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_duct dd\r\nWHERE\r\n  sd.fid_duct = dd.fid_outer_duct\r\nAND\r\n  dd.fid_duct = $id";

            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelDuctConductor, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_SEGMENT_CONDUCTOR

            fc = tBConnection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");

            // A segment conductor link row maps directly to its segment.
            string sqlSelectComplexLabelSegCondTab =
                "SELECT DISTINCT\r\n  el_segment_conductor.fid_segment\r\nFROM\r\n  el_segment_conductor\r\nWHERE\r\n  el_segment_conductor.fid = $id";

            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelSegCondTab, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_DUCT_CONDUCTOR

            fc = tBConnection.FeatureClasses.Get("EL_DUCT_CONDUCTOR");

            // A duct conductor row follows the same two duct paths as the conductor query, but it
            // is keyed on the link row's own fid instead of the conductor.
            string sqlSelectComplexLabelDuctCondTab =
                "SELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_conductor dc\r\nWHERE\r\n  sd.fid_duct = dc.fid_duct\r\nAND\r\n  dc.fid = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_duct dd, el_duct_conductor dc\r\nWHERE\r\n  sd.fid_duct = dd.fid_outer_duct\r\nAND\r\n  dd.fid_duct = dc.fid_duct\r\nAND\r\n  dc.fid = $id";

            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelDuctCondTab, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_SEGMENT_DUCT

            fc = tBConnection.FeatureClasses.Get("EL_SEGMENT_DUCT");

            // A segment duct link row maps directly to its segment.
            string sqlSelectComplexLabelSegDuctTab =
                "SELECT DISTINCT\r\n  el_segment_duct.fid_segment\r\nFROM\r\n  el_segment_duct\r\nWHERE\r\n  el_segment_duct.fid = $id";

            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelSegDuctTab, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_DUCT_DUCT

            fc = tBConnection.FeatureClasses.Get("EL_DUCT_DUCT");

            // A duct-in-duct row maps to the segments that hold its outer duct.
            string sqlSelectComplexLabelDuctDuctTab =
                "SELECT DISTINCT\r\n  sd.fid_segment\r\nFROM\r\n  el_segment_duct sd, el_duct_duct dd\r\nWHERE\r\n  sd.fid_duct = dd.fid_outer_duct\r\nAND\r\n  dd.fid = $id";

            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelDuctDuctTab, "", true);
            AddRules(version20002, fc);

            #endregion

            #region EL_SNAPPOINT

            fc = tBConnection.FeatureClasses.Get("EL_SNAPPOINT");

            // A snap point maps to the segment of its cross-section origin; an origin on a pole or
            // tower has no segment.
            string sqlSelectComplexLabelSnappointTab =
                "SELECT DISTINCT\r\n  el_cs_origin.fid_segment\r\nFROM\r\n  el_cs_origin, el_snappoint s\r\nWHERE\r\n  el_cs_origin.fid = s.fid_cs_origin\r\nAND\r\n  s.fid = $id\r\nAND\r\n  el_cs_origin.fid_segment IS NOT NULL";

            // Like the other six registrations, this uses the shared definition ID and an empty
            // string with true for the last two arguments.
            tBConnection.RegenerateLabelList.Insert(fc.ID, labelDefId, sqlSelectComplexLabelSnappointTab, "", true);
            AddRules(version20002, fc);

            #endregion
        }
    }

    /// <summary>
    /// Adds the required rules for label regeneration for a specific FC.
    /// </summary>
    /// <param name="version20002">Based object instance</param>
    /// <param name="fc">Associated FC</param>
    protected void AddRules(Version20002 version20002, FeatureClass fc)
    {
        // Five rules with the same assembly and class are attached, differing only in name. This
        // helper is protected here, while the 1.0014 class keeps its own copy private.
        version20002.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version20002.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version20002.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version20002.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version20002.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
    }
}
