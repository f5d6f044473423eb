/*
 * Upgrade step for version 30002 of the electric data model. It adds a rule that sets segment
 * label text and sets up label regeneration, so that segment labels are rebuilt when related
 * conductors, ducts, their link tables or snap points change. UpdateStructure does nothing when
 * EL_SEGMENT or its label class is missing. Otherwise, for each label definition id, it registers
 * regeneration queries and rules and then re-adds the definition with new queries. Every
 * regeneration query takes a changed feature's fid as $id and returns the fid_segment values whose
 * labels must be rebuilt.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common
{
    /// <summary>
    /// Violating the backwards compatibility restrictions, by updating labels that are placed on Cross-sections.
    /// </summary>
    internal class CommonVersion30002 : IVersion30002
	{
		public void UpdateStructure(Version30002 version30002)
		{
            FeatureClass segmentFc = version30002.TBConnection.FeatureClasses["EL_SEGMENT"];
            if (segmentFc == null)
            {
                return;
            }
            FeatureClass segmentLblFc = segmentFc.LabelFeatureClass;
            if (segmentLblFc == null)
            {
                return;
            }

            // Set text on segment label
            // ------------------------------------
            version30002.AddFeatureRule("SetSegmentLabelText_BIU",
                "Autodesk.Map.IM.Modules.Electric.Common.dll", "Autodesk.Map.IM.Modules.Electric.Common.Utils.CrossSectionLabelRule", segmentLblFc);

            // update label definition
            // ------------------------------------
            int labelId;
            // Covers eight label definitions, 880 through 887 inclusive; regeneration entries are
            // registered before each definition is passed to ClearOracleQueries.
            for (labelId = 880; labelId <= 887; labelId++)
            {
                AddLabelRegenerationDefinition(version30002, labelId);
                ClearOracleQueries(version30002, segmentFc, labelId);
            }
		}

        /// <summary>
        /// Virtual so a derived upgrade can supply other queries. It passes AddLabelDef the segment
        /// label class, null as the third argument, a query selecting the labelled segment by $id,
        /// and one finding EL_STR_LINE geometry by fid_attr.
        /// </summary>
        protected virtual void ClearOracleQueries(Version30002 version30002, FeatureClass segmentFc, int labelDefId)
        {
            version30002.AddLabelDef(labelDefId, segmentFc.LabelFeatureClass.Name, null,
                "SELECT fid from EL_SEGMENT WHERE fid = $id", "SELECT fid, geom FROM EL_STR_LINE WHERE fid_attr = ?");
        }

        /// <summary>
        /// Inserts entries only when RegenerateLabelList holds none with this label definition id.
        /// The local flag starts true and turns false on a match, so a repeat call for the same id
        /// adds nothing. When inserting, it registers seven related classes in turn, each with its
        /// own query and the RegenerateLabel rules.
        /// </summary>
        protected void AddLabelRegenerationDefinition(Version30002 version30002, long labelDefId)
        {
            bool exists = true;
            foreach (var lbl in version30002.TBConnection.RegenerateLabelList)
            {
                if (lbl.LabelDefID == labelDefId)
                {
                    exists = false;
                }
            }
            if (exists)
            {
                FeatureClass electricConductorFc = version30002.TBConnection.FeatureClasses["EL_CONDUCTOR"];
                // A conductor reaches segments three ways: directly through el_segment_conductor,
                // through the duct holding it, and through the outer duct of that duct, one
                // nesting level deep. UNION ALL keeps duplicate segment fids across branches.
                string condQry = @"SELECT DISTINCT
  el_segment_conductor.fid_segment
FROM
  el_segment_conductor
WHERE
  el_segment_conductor.fid_conductor = $id
UNION ALL
SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_conductor dc
WHERE
  sd.fid_duct = dc.fid_duct
AND
  dc.fid_conductor = $id
UNION ALL
SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_duct dd, el_duct_conductor dc
WHERE
  sd.fid_duct = dd.fid_outer_duct
AND
  dd.fid_duct = dc.fid_duct
AND
  dc.fid_conductor = $id";

                // EL_CONDUCTOR
                version30002.TBConnection.RegenerateLabelList.Insert(electricConductorFc.ID, labelDefId, condQry, "", true);
                AddRules(version30002, electricConductorFc);

                FeatureClass electricDuctFc = version30002.TBConnection.FeatureClasses["EL_DUCT"];
                // A duct reaches segments directly, or as the inner duct of an outer duct placed
                // in a segment.
                string ductQuery = @"SELECT DISTINCT
  el_segment_duct.fid_segment
FROM
  el_segment_duct
WHERE
  el_segment_duct.fid_duct = $id
UNION ALL
SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_duct dd
WHERE
  sd.fid_duct = dd.fid_outer_duct
AND
  dd.fid_duct = $id";

                // EL_DUCT
                version30002.TBConnection.RegenerateLabelList.Insert(electricDuctFc.ID, labelDefId, ductQuery, "", true);
                AddRules(version30002, electricDuctFc);

                FeatureClass electricDuctConductorFc = version30002.TBConnection.FeatureClasses["EL_DUCT_CONDUCTOR"];
                // Link-table rows are matched by their own fid, not by the conductor or duct fid,
                // so a changed placement row regenerates the segments it leads to.
                string ductConductorQry = @"SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_conductor dc
WHERE
  sd.fid_duct = dc.fid_duct
AND
  dc.fid = $id
UNION ALL
SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_duct dd, el_duct_conductor dc
WHERE
  sd.fid_duct = dd.fid_outer_duct
AND
  dd.fid_duct = dc.fid_duct
AND
  dc.fid = $id";

                version30002.TBConnection.RegenerateLabelList.Insert(electricDuctConductorFc.ID, labelDefId, ductConductorQry, "", true);
                AddRules(version30002, electricDuctConductorFc);

                FeatureClass ductDuctFc = version30002.TBConnection.FeatureClasses["EL_DUCT_DUCT"];
                string ductDuctQry = @"SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_duct dd
WHERE
  sd.fid_duct = dd.fid_outer_duct
AND
  dd.fid = $id";

                version30002.TBConnection.RegenerateLabelList.Insert(ductDuctFc.ID, labelDefId, ductDuctQry, "", true);
                AddRules(version30002, ductDuctFc);

                FeatureClass electricSegConductorFc = version30002.TBConnection.FeatureClasses["EL_SEGMENT_CONDUCTOR"];
                // Direct link tables need one lookup only: the row's own fid_segment.
                string segConductorQry = @"SELECT DISTINCT
  el_segment_conductor.fid_segment
FROM
  el_segment_conductor
WHERE
  el_segment_conductor.fid = $id";

                version30002.TBConnection.RegenerateLabelList.Insert(electricSegConductorFc.ID, labelDefId, segConductorQry, "", true);
                AddRules(version30002, electricSegConductorFc);

                FeatureClass electricSegDuctFc = version30002.TBConnection.FeatureClasses["EL_SEGMENT_DUCT"];
                string segDuctQry = @"SELECT DISTINCT
  el_segment_duct.fid_segment
FROM
  el_segment_duct
WHERE
  el_segment_duct.fid = $id";

                version30002.TBConnection.RegenerateLabelList.Insert(electricSegDuctFc.ID, labelDefId, segDuctQry, "", true);
                AddRules(version30002, electricSegDuctFc);

                FeatureClass electricSnappointFc = version30002.TBConnection.FeatureClasses["EL_SNAPPOINT"];
                // A snap point reaches the segment of the cross-section origin it points at
                // through fid_cs_origin; an origin on a pole or tower has no segment.
                string snappointQry = @"SELECT DISTINCT
  el_cs_origin.fid_segment
FROM
  el_cs_origin, el_snappoint s
WHERE
  el_cs_origin.fid = s.fid_cs_origin
AND
  s.fid = $id
AND
  el_cs_origin.fid_segment IS NOT NULL";

                version30002.TBConnection.RegenerateLabelList.Insert(electricSnappointFc.ID, labelDefId, snappointQry, "", true);
                AddRules(version30002, electricSnappointFc);
            }
        }

        /// <summary>
        /// Attaches the same RegenerateLabelRules class from the base feature rules assembly to fc
        /// under five rule names, one call each.
        /// </summary>
        protected void AddRules(Version30002 version30002, FeatureClass fc)
        {
            version30002.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            version30002.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            version30002.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            version30002.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
            version30002.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
        }
    }
}
