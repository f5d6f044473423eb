/*
 * Brings a survey document's structure to version 1.0.17 by adding three columns and extending one
 * reference row. UpdateStructure first adds POINTNUMBER to TB_SUR_DISTRIBUTED, CALC_STEP to
 * TB_SUR_MESSAGE and UNITDATA to TB_SUR_DATAGRID_SETTING. It then gives the
 * TB_SUR_CALC_PROJECT_REF reference row two null-valued columns. Every addition first checks
 * whether the column is already there, so running the step again adds nothing new. Captions and
 * descriptions come from the DBResources resource set through a resource manager that is created
 * on first use and kept in a field.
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
	public class Version10017 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Stays null until the first GetString call, then is reused by every later lookup on this
		/// instance.
		/// </summary>
		private ResourceManager dbResourcesManager;
		/// <summary>
		/// Looks keyName up in DBResources using the culture in Properties.Resources.Culture;
		/// ResourceManager returns null for an absent key, and that is turned into an
		/// UnexpectedException naming the key, so a missing caption stops the update instead of
		/// producing an empty caption.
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
			get { return new VersionNumber(1, 0, 17); }
		}

		public override string Commentary
		{
			get { return Resources.Version10017Description; }
		}

		public override bool UpdateCondition
		{
			// No data check gates this step; whenever the framework reaches version 1.0.17 it
			// runs.
			get { return true; }
		}

		public override void UpdateStructure()
		{
			// Each helper below throws StructureUpdateException when its table is missing, so a
			// failure in an early step stops the steps after it.
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}
			FeatureClass distributedFC = updateFCTB_SUR_DISTRIBUTED();
			FeatureClass messageFC = updateFCTB_SUR_MESSAGE();
			DBTable dataGridTable = updateTB_SUR_DATAGRID_SETTING();
			UpdateReferenceRowTB_SUR_CALC_PROJECT();
		}

		private FeatureClass updateFCTB_SUR_DISTRIBUTED()
		{
			Attribute attr = null;
			FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_DISTRIBUTED"];
			if (fc == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_DISTRIBUTED"));
			}

			// Adding column POINTNUMBER in TB_SUR_DISTRIBUTED
			if (!fc.Attributes.Contains("POINTNUMBER"))
			{
				// Only reached when POINTNUMBER is absent, so an existing column keeps its current
				// definition.
				attr = new Attribute(fc, "POINTNUMBER", DataType.String);
				attr.Caption = GetString("attrPOINTNUMBERCaption");
				attr.Description = GetString("attrPOINTNUMBERDescription");
				// Each property is compared before it is assigned, and the column ends up with
				// default "null", nullable, and length 64.
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Length != 64)
				{
					attr.Length = 64;
				}
				fc.Attributes.Add(attr);
			}
			return fc;
		}

		private DBTable updateTB_SUR_DATAGRID_SETTING()
		{
			Attribute attr = null;
			DBTable dbTable = new DBTable(TBConnection, "TB_SUR_DATAGRID_SETTING");
			if (dbTable == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_DATAGRID_SETTING"));
			}

			// Adding column UNITDATA in TB_SUR_DATAGRID_SETTING

			if (!dbTable.Attributes.Contains("UNITDATA"))
			{
				// UNITDATA gets no caption or description and is made a nullable double with
				// precision 4 and scale 0.
				attr = new Attribute(dbTable, "UNITDATA", DataType.Double);
				if (attr.Default != null && attr.Default.ToString() != "null")
				{
					attr.Default = "null";
				}
				if (!attr.Nullable)
				{
					attr.Nullable = true;
				}
				if (attr.Precision != 4)
				{
					attr.Precision = 4;
				}
				if (attr.Scale != 0)
				{
					attr.Scale = 0;
				}
				dbTable.Attributes.Add(attr);
			}
			return dbTable;
		}

		private FeatureClass updateFCTB_SUR_MESSAGE()
		{
			Attribute attr = null;
			FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_MESSAGE"];
			if (fc == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_MESSAGE"));
			}

			// Adding column CALC_STEP in TB_SUR_MESSAGE
			if(!fc.Attributes.Contains("CALC_STEP"))
			{
				// Unlike the other helpers, this one sets Nullable, Precision and Scale without
				// comparing first; the result is a nullable column with precision 2 and scale 0
				// and no default assigned.
				attr = new Attribute(fc, "CALC_STEP", DataType.Double);
				attr.Caption = GetString("attrCALC_STEPCaption");
				attr.Description = GetString("attrCALC_STEPDescription");
				attr.Nullable = true;
				attr.Precision = 2;
				attr.Scale = 0;
				fc.Attributes.Add(attr);
			}
			return fc;
		}

		internal void UpdateReferenceRowTB_SUR_CALC_PROJECT()
		{
			// This internal method repeats the connection check, so a direct call without a
			// connection fails with the same exception as UpdateStructure.
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}
			String featureClassName = "TB_SUR_CALC_PROJECT";
			ReferenceRows referenceRows = TBConnection.ReferenceRows;
			FeatureClass featureClass = TBConnection.FeatureClasses[featureClassName];

			if (featureClass == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, featureClassName));
			}

			// For this class the name is "TB_SUR_CALC_PROJECT_REF"; the row must already exist,
			// because this method only extends it and throws otherwise.
			string referenceRowName = featureClassName + "_REF";
			ReferenceRow referenceRow;
			if (referenceRows.ExistsReferenceRow(featureClass, referenceRowName))
			{
				referenceRow = referenceRows.GetReferenceRow(featureClass, referenceRowName);
			}
			else
			{
				throw new StructureUpdateException(string.Format(Resources.ExceptionMsgReferenceRowInexisted, referenceRowName));
			}

			// Columns that the feature class lacks are skipped without error, and Update runs once
			// after both columns have been considered.
			SetReferenceValue(featureClass, referenceRow, "REDUCTION_MODULE_ID", null);
			SetReferenceValue(featureClass, referenceRow, "REDUCTION_SYSTEM_ID", null);
			referenceRow.Update();
		}

		private void SetReferenceValue(FeatureClass featureClass, ReferenceRow referenceRow, String ColumnName, Object value)
		{
			// A column is added only if the feature class has it and the reference row does not
			// yet, so a rerun adds no duplicates; the new Attribute is built from the class column
			// and then given the passed value.
			if (featureClass.Attributes.Contains(ColumnName) && !referenceRow.ReferenceAttributes.Contains(ColumnName))
			{
				Attribute attr = new Attribute(featureClass.Attributes[ColumnName]);
				attr.Value = value;
				referenceRow.ReferenceAttributes.Add(attr);
			}
		}
	}
}
