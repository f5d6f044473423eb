/*
 * Adds label refresh to segment (EL_SEGMENT) labels, stopping quietly if the segment class or its
 * label feature class is missing. UpdateStructure puts CrossSectionLabelRule on the segment label
 * class. Then, for ids 880 to 887, it registers regeneration queries and writes the label
 * definitions. The regeneration queries return EL_CS_ORIGIN fids for changed conductors, ducts and
 * cross-section link rows, not segment fids.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 40.002 to Database version 50.009.
	/// </summary>
	public class CommonVersion40002 : IVersion40002
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 50.009.
		/// </summary>
		/// <param name="version40002"></param>
		public void UpdateStructure(Version40002 version40002)
		{
			FeatureClass segmentFc = version40002.TBConnection.FeatureClasses["EL_SEGMENT"];
			// Either missing piece ends the step before any rule or label definition is written.
			if (segmentFc == null)
			{
				return;
			}
			FeatureClass segmentFeatureLabelFc = segmentFc.LabelFeatureClass;
			if (segmentFeatureLabelFc == null)
			{
				return;
			}
			// The rule name differs from the one CommonVersion20025 uses, but the implementing
			// class is the same CrossSectionLabelRule.
			version40002.AddFeatureRule("SetSegmentLabelText_BIU", "Autodesk.Map.IM.Modules.Electric.Common.dll", "Autodesk.Map.IM.Modules.Electric.Common.Utils.CrossSectionLabelRule", segmentFeatureLabelFc);
			// Ids 880 through 887 are the same ones CommonVersion30004 uses. Any id already
			// present in the regeneration list from that step gets no new entries here.
			for (int i = 880; i <= 887; i++)
			{
				AddLabelRegenerationDefinition(version40002, i);
				ClearOracleQueries(version40002, segmentFc, i);
			}
		}

		/// <summary>
		/// This method ensures that there are no definitions like SELECT fid FROM el_segment WHERE fid = $id in label def table.
		/// </summary>
		/// <param name="version40002"></param>
		/// <param name="segmentFc"></param>
		/// <param name="labelDefId"></param>
		protected virtual void ClearOracleQueries(Version40002 version40002, FeatureClass segmentFc, int labelDefId)
		{
			// segmentFc.LabelFeatureClass was checked for null above, so the Name access relies on
			// that check.
			version40002.AddLabelDef(labelDefId, segmentFc.LabelFeatureClass.Name, null, "SELECT fid from EL_SEGMENT WHERE fid = $id", "select fid, geom from EL_SEGMENT where fid = ?" /*NOXLATE*/);
		}

		protected void AddLabelRegenerationDefinition(Version40002 version40002, long labelDefId)
		{
			// Presence of any entry with this id skips all four inserts.
			bool shouldAdd = true;
			RegenerateLabelList regenList = version40002.TBConnection.RegenerateLabelList;
			for (int i = regenList.Count - 1; i >= 0; i--)

			{
				RegenerateLabel currLab = regenList[i];
				// Same label def id
				if (currLab.LabelDefID == labelDefId)
				{
					shouldAdd = false;
					break;
				}
			}
			if (shouldAdd)
			{
				FeatureClass featureClass = version40002.TBConnection.FeatureClasses["EL_CONDUCTOR"];
				// Conductor-to-origin query, joined via el_cs_conductor through either a
				// segment-conductor or a duct-conductor row. With UNION ALL, an origin reached by
				// both branches appears twice.
				string sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_conductor c, el_segment_conductor sc, el_cs_conductor csc
WHERE
  el_cs_origin.fid = csc.fid_cs_origin
AND
  csc.fid_segment_conductor = sc.fid
AND
  sc.fid_conductor = c.fid
AND
  c.fid = $id
UNION ALL
SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_conductor c, el_duct_conductor dc, el_cs_conductor csc
WHERE
  el_cs_origin.fid = csc.fid_cs_origin
AND
  csc.fid_duct_conductor = dc.fid
AND
  dc.fid_conductor = c.fid
AND
  c.fid = $id";
				version40002.TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, sqlJoin, "", true);
				AddRules(version40002, featureClass);
				featureClass = version40002.TBConnection.FeatureClasses["EL_DUCT"];
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_duct d, el_segment_duct sd, el_cs_duct csd
WHERE
  el_cs_origin.fid = csd.fid_cs_origin
AND
  csd.fid_segment_duct = sd.fid
AND
  sd.fid_duct = d.fid
AND
  d.fid = $id
UNION ALL
SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_duct d, el_duct_duct dd, el_cs_duct csd
WHERE
  el_cs_origin.fid = csd.fid_cs_origin
AND
  csd.fid_duct_duct = dd.fid
AND
  dd.fid_duct = d.fid
AND
  d.fid = $id";
				version40002.TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, sqlJoin, "", true);
				AddRules(version40002, featureClass);
				featureClass = version40002.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_cs_conductor csc
WHERE
  el_cs_origin.fid = csc.fid_cs_origin
AND
  csc.fid = $id";
				version40002.TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, sqlJoin, "", true);
				AddRules(version40002, featureClass);
				featureClass = version40002.TBConnection.FeatureClasses["EL_CS_DUCT"];
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_cs_duct csd
WHERE
  el_cs_origin.fid = csd.fid_cs_origin
AND
  csd.fid = $id";
				version40002.TBConnection.RegenerateLabelList.Insert(featureClass.ID, labelDefId, sqlJoin, "", true);
				AddRules(version40002, featureClass);
			}
		}

		/// <summary>
		/// Adds the five RegenerateLabel rules to fc. It runs once for each of the four source
		/// classes.
		/// </summary>
		protected void AddRules(Version40002 version40002, FeatureClass fc)
		{
			version40002.AddFeatureRule("RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
			version40002.AddFeatureRule("RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
			version40002.AddFeatureRule("RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
			version40002.AddFeatureRule("RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
			version40002.AddFeatureRule("RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc);
		}
	}
}
