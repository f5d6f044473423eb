/*
 * Upgrades the electric data model so that labels of cross-section origins (EL_CS_ORIGIN) are
 * refreshed when related conductors, ducts or cross-section link rows change. UpdateStructure
 * attaches a label-text rule to the origin's label feature class. Then, for each label definition
 * id from 890 to 897, it registers regeneration queries and writes the label definition. The
 * OracleVersion20025 subclass reuses AddLabelRegenerationDefinition but replaces UpdateStructure.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 20.025 to Database version 21.000.
	/// </summary>
	public class CommonVersion20025 : IVersion20025
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 21.000.
		/// </summary>
		/// <param name="version20025"></param>
		public virtual void UpdateStructure( Version20025 version20025 )
		{
			FeatureClass csOriginFc = version20025.TBConnection.FeatureClasses["EL_CS_ORIGIN"];
			FeatureClass csFeatureLabelFc = csOriginFc.LabelFeatureClass;
			// Without a label feature class there is nothing to attach the rule or the label
			// definitions to, so the whole step ends and no regeneration entries are written
			// either.
			if ( csFeatureLabelFc == null )
			{
				return;
			}
			version20025.AddFeatureRule( "SetCrossSectionLabelText_BIU", "Autodesk.Map.IM.Modules.Electric.Common.dll", "Autodesk.Map.IM.Modules.Electric.Common.Utils.CrossSectionLabelRule", csFeatureLabelFc );
			// Eight ids, 890 through 897 inclusive; each gets its regeneration entries before its
			// label definition.
			for ( int i = 890; i <= 897; i++ )
			{
				AddLabelRegenerationDefinition( version20025, i );
				ClearOracleQueries( version20025, csOriginFc, i );
			}
		}

		/// <summary>
		/// This method ensures that there are no definitions like SELECT fid FROM el_segment WHERE fid = $id in label def table.
		/// </summary>
		/// <param name="version20025"></param>
		/// <param name="csOriginFc"></param>
		/// <param name="labelDefId"></param>
		protected virtual void ClearOracleQueries( Version20025 version20025, FeatureClass csOriginFc, int labelDefId )
		{
			// Writes label definition labelDefId for the origin's label feature class with two
			// queries, one keyed by the $id placeholder and one by a ? parameter that also returns
			// geom.
			version20025.AddLabelDef( labelDefId, csOriginFc.LabelFeatureClass.Name, null, "SELECT fid from EL_CS_ORIGIN WHERE fid = $id", "select fid, geom from EL_CS_ORIGIN where fid = ?"/*NOXLATE*/ );
		}

		protected void AddLabelRegenerationDefinition( Version20025 version20025, long labelDefId )
		{
			// The check is by label definition id only: if any entry for this id exists, none of
			// the four entries below is added, even when some of them are absent.
			bool shouldAdd = true;
			RegenerateLabelList regenList = version20025.TBConnection.RegenerateLabelList;
			for ( int i = regenList.Count - 1; i >= 0; i-- )
			{
				RegenerateLabel currLab = regenList[i];
				// Same label def id
				if ( currLab.LabelDefID == labelDefId )
				{
					shouldAdd = false;
					break;
				}
			}
			if ( shouldAdd )
			{
				FeatureClass featureClass = version20025.TBConnection.FeatureClasses["EL_CONDUCTOR"];
				// Maps a changed conductor ($id) to the origins that reference it through
				// el_cs_conductor, via either its segment-conductor row or its duct-conductor row.
				// DISTINCT works within each branch, so UNION ALL returns an origin found by both
				// branches twice.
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
				// Ties the source feature class id to this label definition and query; AddRules
				// then puts the regeneration rules on that same class.
				version20025.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version20025, featureClass );
				featureClass = version20025.TBConnection.FeatureClasses["EL_DUCT"];
				// Same two paths for ducts: a segment-duct row or a duct-duct row, linked to the
				// origin by el_cs_duct.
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
				version20025.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version20025, featureClass );
				featureClass = version20025.TBConnection.FeatureClasses["EL_CS_CONDUCTOR"];
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_cs_conductor csc
WHERE
  el_cs_origin.fid = csc.fid_cs_origin
AND
  csc.fid = $id";
				version20025.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version20025, featureClass );
				featureClass = version20025.TBConnection.FeatureClasses["EL_CS_DUCT"];
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid
FROM
  el_cs_origin, el_cs_duct csd
WHERE
  el_cs_origin.fid = csd.fid_cs_origin
AND
  csd.fid = $id";
				version20025.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version20025, featureClass );
			}
		}

		/// <summary>
		/// Attaches the five RegenerateLabel rules, all from RegenerateLabelRules, to fc. It runs
		/// only for ids not yet in the regeneration list.
		/// </summary>
		protected void AddRules( Version20025 version20025, FeatureClass fc )
		{
			version20025.AddFeatureRule( "RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version20025.AddFeatureRule( "RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version20025.AddFeatureRule( "RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version20025.AddFeatureRule( "RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version20025.AddFeatureRule( "RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
		}
	}
}
