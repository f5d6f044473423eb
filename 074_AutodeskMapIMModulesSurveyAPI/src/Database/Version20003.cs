/*
 * Brings a survey document to version 2.0.3 by adding five columns to TB_SUR_OBSERVATIONGROUP.
 * STANDARDDEVIATION1 to 3 and CENTERINGERROR become nullable doubles with precision 20 and scale
 * 8. ACTIVE becomes a nullable double with precision 1 and scale 0, and adding it also deletes
 * every row in the table. Each column is created only if it is absent, and its caption and
 * description are read from DBResources through a lazily created resource manager.
 */
using System;

using System.Resources;
using System.Text;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	public class Version20003 : DocumentStructureUpdateVersionBase
	{
		private ResourceManager dbResourcesManager;
		/// <summary>
		/// Resolves keyName from DBResources in Properties.Resources.Culture and throws
		/// UnexpectedException naming the key when the lookup yields null, so a missing caption
		/// stops the update.
		/// </summary>
		private string GetString(string keyName)
		{
			if (dbResourcesManager == null)
			{
				dbResourcesManager = new ResourceManager(
					"Autodesk.Map.IM.Modules.Survey.API.Database.DBResources", GetType().Assembly);
				if (dbResourcesManager == null)
				{
					throw new UnexpectedException("Missing database resources.");
				}
			}
			string val = dbResourcesManager.GetString(keyName, Properties.Resources.Culture);
			if (val == null)
			{
				throw new UnexpectedException(
					string.Format("Missing item [{0}] in the database resources.", keyName));
			}
			return val;
		}

		public override VersionNumber Version
		{
			get { return new VersionNumber(2, 0, 3); }
		}

		public override string Commentary
		{
			get { return Resources.Version20003Description; }
		}

		public override bool UpdateCondition
		{
			get { return true; }
		}

		public override void UpdateStructure()
		{
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}
			// The only work of this step is extending the observation group class.
			updateFCTB_SUR_OBSERVATIONGROUP();
		}

		private FeatureClass updateFCTB_SUR_OBSERVATIONGROUP()
		{
			Attribute attr = null;
			FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_OBSERVATIONGROUP"];
			if (fc == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_OBSERVATIONGROUP"));
			}

			// Each of the five blocks follows the same pattern, so a rerun skips every column that
			// already exists and leaves its definition unchanged.
			if (!fc.Attributes.Contains("STANDARDDEVIATION1"))
			{
				attr = new Attribute(fc, "STANDARDDEVIATION1", DataType.Double);
				attr.Caption = GetString("attrSTANDARDDEVIATION1Caption");
				attr.Description = GetString("attrSTANDARDDEVIATION1Description");
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				// Precision 20 with scale 8 allows up to 20 digits in total, 8 of them after the
				// decimal point.
				if (attr.Precision != 20)
				{
					attr.Precision = 20;
				}
				if (attr.Scale != 8)
				{
					attr.Scale = 8;
				}
				fc.Attributes.Add(attr);
			}

			if (!fc.Attributes.Contains("STANDARDDEVIATION2"))
			{
				attr = new Attribute(fc, "STANDARDDEVIATION2", DataType.Double);
				attr.Caption = GetString("attrSTANDARDDEVIATION2Caption");
				attr.Description = GetString("attrSTANDARDDEVIATION2Description");
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Precision != 20)
				{
					attr.Precision = 20;
				}
				if (attr.Scale != 8)
				{
					attr.Scale = 8;
				}
				fc.Attributes.Add(attr);
			}

			if (!fc.Attributes.Contains("STANDARDDEVIATION3"))
			{
				attr = new Attribute(fc, "STANDARDDEVIATION3", DataType.Double);
				attr.Caption = GetString("attrSTANDARDDEVIATION3Caption");
				attr.Description = GetString("attrSTANDARDDEVIATION3Description");
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Precision != 20)
				{
					attr.Precision = 20;
				}
				if (attr.Scale != 8)
				{
					attr.Scale = 8;
				}
				fc.Attributes.Add(attr);
			}

			if (!fc.Attributes.Contains("CENTERINGERROR"))
			{
				attr = new Attribute(fc, "CENTERINGERROR", DataType.Double);
				attr.Caption = GetString("attrCENTERINGERRORCaption");
				attr.Description = GetString("attrCENTERINGERRORDescription");
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Precision != 20)
				{
					attr.Precision = 20;
				}
				if (attr.Scale != 8)
				{
					attr.Scale = 8;
				}
				fc.Attributes.Add(attr);
			}

			if (!fc.Attributes.Contains("ACTIVE"))
			{
				// ACTIVE is a double with precision 1 and scale 0, so it holds a single digit with
				// no fraction.
				attr = new Attribute(fc, "ACTIVE", DataType.Double);
				attr.Caption = GetString("attrACTIVECaption");
				attr.Description = GetString("attrACTIVEDescription");
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Precision != 1)
				{
					attr.Precision = 1;
				}
				if (attr.Scale != 0)
				{
					attr.Scale = 0;
				}
				fc.Attributes.Add(attr);

				// This empties the whole table in the same pass that creates ACTIVE, so no group
				// rows remain to carry a null ACTIVE; once the column exists this block is
				// skipped, and the delete does not repeat on later runs.
				ExecuteNonQuery(@"DELETE FROM TB_SUR_OBSERVATIONGROUP");
			}

			return fc;
		}
	}
}
