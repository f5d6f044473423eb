/*
 * Upgrades the data model so that segment (EL_SEGMENT) labels are refreshed when any connected
 * conductor, duct, link row or snap point changes. For each label definition id from 880 to 887,
 * UpdateStructure first registers one regeneration query per source feature class and then writes
 * the label definition for the segment's label feature class. Registration for an id is skipped
 * entirely if the connection's RegenerateLabelList already holds any entry with that id. Each
 * class that receives a query also gets the five RegenerateLabel rules.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common
{
	/// <summary>
	/// This Class is used to upgrade the DataFile from Database Version 30.004 to Database version30.005.
	/// </summary>
	public class CommonVersion30004 : IVersion30004
	{
		/// <summary>
		/// This method updates the design file structure to that of database version 30.005.
		/// </summary>
		/// <param name="version30004"></param>
		public void UpdateStructure( Version30004 version30004 )
		{
			FeatureClass segmentFc = version30004.TBConnection.FeatureClasses["EL_SEGMENT"];
			// The label class name is read once and passed as a string to every ClearOracleQueries
			// call.
			string labelFcName = segmentFc.LabelFeatureClass.Name;
			// Eight ids, 880 through 887 inclusive; CommonVersion40002 iterates over the same
			// range.
			for ( int i = 880; i <= 887; i++ )
			{
				AddLabelRegenerationDefinition( version30004, i );
				ClearOracleQueries( version30004, labelFcName, i );
			}
		}

		/// <summary>
		/// This method ensures that there are no definitions like SELECT fid FROM el_segment WHERE fid = $id in label def table.
		/// </summary>
		/// <param name="version30004"></param>
		/// <param name="labelFCName"></param>
		/// <param name="labelDefId"></param>
		protected virtual void ClearOracleQueries( Version30004 version30004, string labelFCName, int labelDefId )
		{
			// Writes the label definition with a $id-keyed query and a ?-parameter query that also
			// returns geom, both on EL_SEGMENT.
			version30004.AddLabelDef( labelDefId, labelFCName, null, "SELECT fid from EL_SEGMENT WHERE fid = $id", "select fid, geom from EL_SEGMENT where fid = ?"/*NOXLATE*/ );
		}

		protected void AddLabelRegenerationDefinition( Version30004 version30004, long labelDefId )
		{
			// If any existing entry has this id, all seven inserts below are skipped, including
			// any that were never added.
			bool shouldAdd = true;
			RegenerateLabelList regenList = version30004.TBConnection.RegenerateLabelList;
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

				FeatureClass featureClass = version30004.TBConnection.FeatureClasses.Get("EL_CONDUCTOR"/*NOXLATE*/);
				// Three routes from a conductor to its segment: listed in el_segment_conductor
				// directly, held in a duct that lies in the segment, or held in a duct nested one
				// level inside an outer duct in the segment. Deeper nesting is not followed.
				string sqlJoin = @"SELECT DISTINCT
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
  dc.fid_conductor = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				// A duct reaches its segment directly through el_segment_duct, or as the inner
				// duct of an el_duct_duct pair whose outer duct lies in the segment.
				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_DUCT"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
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
  dd.fid_duct = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				// The link-row classes resolve through their own fid, so a change to a link row
				// refreshes only the one segment it names.
				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
  el_segment_conductor.fid_segment
FROM
  el_segment_conductor
WHERE
  el_segment_conductor.fid = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				// Same duct and nested-duct routes as for EL_CONDUCTOR, keyed by the
				// duct-conductor row's own fid instead of fid_conductor.
				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_DUCT_CONDUCTOR"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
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
  dc.fid = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_SEGMENT_DUCT"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
  el_segment_duct.fid_segment
FROM
  el_segment_duct
WHERE
  el_segment_duct.fid = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				// A duct-duct row reaches the segment only through its outer duct.
				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_DUCT_DUCT"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
  sd.fid_segment
FROM
  el_segment_duct sd, el_duct_duct dd
WHERE
  sd.fid_duct = dd.fid_outer_duct
AND
  dd.fid = $id"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );

				// A snap point reaches the segment of the cross-section origin it points at through
				// fid_cs_origin; an origin on a pole or tower has no segment.
				featureClass = version30004.TBConnection.FeatureClasses.Get("EL_SNAPPOINT"/*NOXLATE*/);
				sqlJoin = @"SELECT DISTINCT
  el_cs_origin.fid_segment
FROM
  el_cs_origin, el_snappoint s
WHERE
  el_cs_origin.fid = s.fid_cs_origin
AND
  s.fid = $id
AND
  el_cs_origin.fid_segment IS NOT NULL"; /*NOXLATE*/
				version30004.TBConnection.RegenerateLabelList.Insert( featureClass.ID, labelDefId, sqlJoin, "", true );
				AddRules( version30004, featureClass );
			}
		}

		/// <summary>
		/// Attaches the same five RegenerateLabel rules to fc; it is called once for each of the
		/// seven classes, and only when the id was not yet registered.
		/// </summary>
		private void AddRules( Version30004 version30004, FeatureClass fc )
		{
			version30004.AddFeatureRule( "RegenerateLabel_AI", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version30004.AddFeatureRule( "RegenerateLabel_BU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version30004.AddFeatureRule( "RegenerateLabel_AU", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version30004.AddFeatureRule( "RegenerateLabel_BD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
			version30004.AddFeatureRule( "RegenerateLabel_AD", "Autodesk.Map.IM.BaseFeatureRules.dll", "Autodesk.Map.IM.BaseFeatureRules.RegenerateLabelRules", fc );
		}
	}
}
