/*
 * Upgrades the electric module metadata to step 1.0014 by adding a text rule to the label class of
 * EL_CS_ORIGIN and eight cross-section label definitions with IDs 890 to 897. Each definition goes
 * through AddCrossSectionComplexLabel, which creates and configures the LabelDef. When no
 * regeneration entry yet refers to that definition, it also registers a regeneration query on four
 * related feature classes and attaches the five regeneration rules to each through AddRules. If
 * EL_CS_ORIGIN has no label feature class, nothing at all is added. UpdateStructure is virtual,
 * and subclasses reuse the protected helper with their own select statements.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;

/// <summary>
/// Represents the module structure of the version 1.3 for electric module
/// </summary>
public class CommonVersion10014 : IVersion10014
{
    /// <summary>
    /// Updates the module structure.
    /// </summary>
    /// <param name="version10014">Object model which needs to be changed.</param>
    public virtual void UpdateStructure(Version10014 version10014)
    {
        // cntId is used and then incremented on each call, so the eight definitions below get IDs
        // 890, 891, … 897 in the order they are written.
        long cntId = 890;
        TBConnection con = version10014.TBConnection;
        FeatureClass fc = con.FeatureClasses["EL_CS_ORIGIN"];
        FeatureClass lblFc = fc.LabelFeatureClass;

        // Returning here skips the feature rule as well as all eight label definitions.
        if (lblFc == null)
        {
            return;
        }

        // This rule is attached to the label feature class itself, not to EL_CS_ORIGIN.
        version10014.AddFeatureRule("SetCrossSectionLabelText_BIU",
            "Autodesk.Map.IM.Modules.Electric.Common.dll",
            "Autodesk.Map.IM.Modules.Electric.Common.Utils.CrossSectionLabelRule",
            lblFc);
        // Every definition here shares these two queries and differs only in its resource name.
        // The first selects the origin by its own fid through the $id placeholder, and the second
        // fetches its geometry through the ? parameter.
        string sqlSelectComplexLabel = "SELECT fid from EL_CS_ORIGIN WHERE fid = $id";
        string sqlGeomQueryComplexLabel = "select fid, geom from el_cs_origin where fid = ?";
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullTree, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullTreeColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedTree, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedTreeColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name, Resources.CrossSectionComplexLabel_FullLine,
            sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_FullLineColor, sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name, Resources.CrossSectionComplexLabel_GroupedLine,
            sqlSelectComplexLabel,
            sqlGeomQueryComplexLabel);
        AddCrossSectionComplexLabel(version10014, cntId++, lblFc.Name,
            Resources.CrossSectionComplexLabel_GroupedLineColor,
            sqlSelectComplexLabel, sqlGeomQueryComplexLabel);
    }

    /// <summary>
    /// Adds the new label definition for simple cross section labels.
    /// </summary>
    /// <param name="version10014">Object to modify.</param>
    /// <param name="labelDefId">ID of LabelDef</param>
    /// <param name="labelFCName">Name of FeatureClass of old Label</param>
    /// <param name="name">Name of Label</param>
    /// <param name="selectStatement">Specifies the where clause that has to be evaluated when the label needs to be regenerated.</param>
    /// <param name="geomSelectStatement">Specifies the sql select statement that is used to fetch the associated objects from the database.</param>
    protected void AddCrossSectionComplexLabel(Version10014 version10014, long labelDefId, string labelFCName,
        string name, string selectStatement, string geomSelectStatement)
    {
        // AddLabelDef returns the definition, and the display properties set on it below are
        // committed by the Update call that follows them.
        LabelDef l = version10014.AddLabelDef(labelDefId, labelFCName, name, selectStatement, geomSelectStatement);
        l.Active = true;
        l.AutoLabel = false;
        l.IsRelativeOrientation = true;
        l.Orientation = 0d;
        l.RelativeOffsetY = -2d;
        l.VerticalAlignment = "Top";
        l.Update();
        // The flag stays true only if no regeneration entry references the new definition's ID.
        // This keeps a rerun from inserting the four regeneration queries and rules a second time.
        // The scan runs backwards and stops at the first match.
        bool label = true;
        RegenerateLabelList rll = version10014.TBConnection.RegenerateLabelList;
        for (int cnt = rll.Count - 1; cnt >= 0; cnt--)
        {
            RegenerateLabel rl = rll[cnt];
            if (rl.LabelDefID == l.ID)
            {
                label = false;
                break;
            }
        }

        if (label)
        {
            #region conductor

            FeatureClass fc = version10014.TBConnection.FeatureClasses["EL_CONDUCTOR"];

            // Maps a changed conductor to every origin whose cross-section conductor rows reach
            // it, either through a segment conductor or through a duct conductor. UNION ALL keeps
            // duplicates, so an origin reached both ways appears twice.
            string sqlSelectComplexLabelConductor =
                "SELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_conductor c, el_segment_conductor sc, el_cs_conductor csc\r\nWHERE\r\n  el_cs_origin.fid = csc.fid_cs_origin\r\nAND\r\n  csc.fid_segment_conductor = sc.fid\r\nAND\r\n  sc.fid_conductor = c.fid\r\nAND\r\n  c.fid = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_conductor c, el_duct_conductor dc, el_cs_conductor csc\r\nWHERE\r\n  el_cs_origin.fid = csc.fid_cs_origin\r\nAND\r\n  csc.fid_duct_conductor = dc.fid\r\nAND\r\n  dc.fid_conductor = c.fid\r\nAND\r\n  c.fid = $id";
            // The same definition ID is registered against each of the four feature classes, so an
            // edit in any of them lists origins whose label must be rebuilt.
            version10014.TBConnection.RegenerateLabelList.Insert(fc.ID, l.ID, sqlSelectComplexLabelConductor, "", true);
            // AddRules runs for these four classes once for every new definition, so the same
            // rules are requested up to eight times per class.
            AddRules(version10014, fc);

            #endregion

            #region duct

            fc = version10014.TBConnection.FeatureClasses["EL_DUCT"];

            // Maps a changed duct to origins through either a segment duct row or a duct-in-duct
            // row that references the duct.
            string sqlSelectComplexLabelDuct =
                "SELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_duct d, el_segment_duct sd, el_cs_duct csd\r\nWHERE\r\n  el_cs_origin.fid = csd.fid_cs_origin\r\nAND\r\n  csd.fid_segment_duct = sd.fid\r\nAND\r\n  sd.fid_duct = d.fid\r\nAND\r\n  d.fid = $id\r\nUNION ALL\r\nSELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_duct d, el_duct_duct dd, el_cs_duct csd\r\nWHERE\r\n  el_cs_origin.fid = csd.fid_cs_origin\r\nAND\r\n  csd.fid_duct_duct = dd.fid\r\nAND\r\n  dd.fid_duct = d.fid\r\nAND\r\n  d.fid = $id";

            version10014.TBConnection.RegenerateLabelList.Insert(fc.ID, l.ID, sqlSelectComplexLabelDuct, "", true);
            AddRules(version10014, fc);

            #endregion

            #region cs_conductor

            fc = version10014.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];

            // A cross-section conductor row belongs to exactly one origin, so a direct join on
            // fid_cs_origin is enough.
            string sqlSelectComplexLabelCSConductor =
                "SELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_cs_conductor csc\r\nWHERE\r\n  el_cs_origin.fid = csc.fid_cs_origin\r\nAND\r\n  csc.fid = $id";

            version10014.TBConnection.RegenerateLabelList.Insert(fc.ID, l.ID, sqlSelectComplexLabelCSConductor, "", true);
            AddRules(version10014, fc);

            #endregion

            #region cs_Duct

            fc = version10014.TBConnection.FeatureClasses["EL_CS_DUCT"];

            // Same direct mapping as for cross-section conductors, using the cross-section duct
            // row.
            string sqlSelectComplexLabelCSDuct =
                "SELECT DISTINCT\r\n  el_cs_origin.fid\r\nFROM\r\n  el_cs_origin, el_cs_duct csd\r\nWHERE\r\n  el_cs_origin.fid = csd.fid_cs_origin\r\nAND\r\n  csd.fid = $id";

            version10014.TBConnection.RegenerateLabelList.Insert(fc.ID, l.ID, sqlSelectComplexLabelCSDuct, "", true);
            AddRules(version10014, fc);

            #endregion
        }
    }

    /// <summary>
    /// Adds the rules needed for label regeneration
    /// </summary>
    /// <param name="version10014">Instance of object to modify</param>
    /// <param name="fc">Affected FC</param>
    private void AddRules(Version10014 version10014, FeatureClass fc)
    {
        // All five rules come from the same assembly and class and differ only in the rule name
        // passed first.
        version10014.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version10014.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version10014.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version10014.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        version10014.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll",
            "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
    }
}
