/*
 * Brings a survey document to version 1.0.20 with two independent changes. In TB_SUR_FIELD_POINT,
 * IDENTIFICATOR is replaced by IDENTIFIER: the new column is added, the old values are copied over
 * with SQL, and the old column is dropped. Next, TB_SUR_SETTING is taken out of the feature-class
 * collection if it is registered there, reopened as a plain table, and given each default setting
 * whose key is not yet present. Existing settings keep their values, and keys are compared without
 * regard to case.
 */
using System;
using System.Resources;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	public class Version10020 : DocumentStructureUpdateVersionBase
	{
		private ResourceManager dbResourcesManager;

		/// <summary>
		/// Resolves keyName from DBResources in Properties.Resources.Culture and throws
		/// UnexpectedException naming the key when the lookup yields null.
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
			get { return new VersionNumber(1, 0, 20); }
		}

		public override string Commentary
		{
			get { return Resources.Version10020Description; }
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
			// The field point change runs first; InsertDefaultSettings afterwards opens
			// TB_SUR_SETTING as a DBTable and throws if the table does not exist.
			updateFCTB_SUR_FIELD_POINT();

			FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_SETTING"];
			if (fc != null)
			{
				TBConnection.FeatureClasses.Remove(fc);
			}
			InsertDefaultSettings();
		}

		private void InsertDefaultSettings()
		{
			DBTable dbTable = new DBTable(TBConnection, "TB_SUR_SETTING");
			if (!dbTable.Exists())
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_SETTING"));
			}

			// Case-insensitive, so a stored key "true_value" counts as "TRUE_VALUE" and no second
			// row is inserted for it; rows whose key is null are ignored.
			HashSet<string> keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (Row row in dbTable)
			{
				Attribute attribute = row.Attributes["key"];
				if (attribute != null && attribute.Value != null)
				{
					keys.Add(attribute.ValueString);
				}
			}

			// Boolean flags are stored as "1" and "0", unit settings as the integer value of the
			// connection's unit for that quantity written as text, and DECIMALUNIT entries as
			// digit counts.
			InsertDefaultSetting(keys, dbTable, "TRUE_VALUE", "1");
			InsertDefaultSetting(keys, dbTable, "FALSE_VALUE", "0");
			InsertDefaultSetting(keys, dbTable, "USE_FINDEXISTINGPOINTS", "0");
			InsertDefaultSetting(keys, dbTable, "UNIT_DISPLAY_LENGTH", ((int)SurveyConvert.LengthUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "UNIT_PARTDISPLAY_LENGTH", ((int)SurveyConvert.LengthUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_DISPLAY_LENGTH", "3");
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_PARTDISPLAY_LENGTH", "3");
			InsertDefaultSetting(keys, dbTable, "UNIT_DISPLAY_ANGLE", ((int)SurveyConvert.AngleUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "UNIT_PARTDISPLAY_ANGLE", ((int)SurveyConvert.AngleUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_DISPLAY_ANGLE", "4");
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_PARTDISPLAY_ANGLE", "4");
			InsertDefaultSetting(keys, dbTable, "UNIT_DISPLAY_PRESSURE", ((int)SurveyConvert.PressureUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_DISPLAY_PRESSURE", "1");
			InsertDefaultSetting(keys, dbTable, "UNIT_DISPLAY_TEMPERATURE", ((int)SurveyConvert.TemperatureUnit(TBConnection)).ToString());
			InsertDefaultSetting(keys, dbTable, "DECIMALUNIT_DISPLAY_TEMPERATURE", "1");

			// Each key here is KeyPrefix followed by the number's decimal text, and its value is
			// stored as a string.
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 1012.ToString(), "3");
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 1003.ToString(), "1");
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 1016.ToString(), "0");
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 3003.ToString(), "4");
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 3001.ToString(), "4");
			InsertDefaultSetting(keys, dbTable, SurveySettingFormatUnit.KeyPrefix + 3005.ToString(), "6");
		}

		private void InsertDefaultSetting(HashSet<string> keys, DBTable dbTable, string key, string value)
		{
			// The set is not updated here, so it only guards against keys that were in the table
			// before this run; every call above passes a distinct key.
			if (!keys.Contains(key))
			{
				// The new row's primary key comes from GetNextKey, and only KEY and VALUE are set
				// on it.
				Row newrow = dbTable.CreateRow(dbTable.GetNextKey());
				newrow.Attributes["KEY"].Value = key;
				newrow.Attributes["VALUE"].Value = value;
				dbTable.InsertRow(ref newrow);
			}
		}

		private FeatureClass updateFCTB_SUR_FIELD_POINT()
		{
			Attribute attr = null;
			FeatureClass fc = TBConnection.FeatureClasses["TB_SUR_FIELD_POINT"];
			if (fc == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, "TB_SUR_FIELD_POINT"));
			}

			//Rename column IDENTIFICATOR in TB_SUR_FIELD_POINT
			Attribute attr1 = null;
			// The old column is captured before IDENTIFIER is added so that its data can be copied
			// afterwards.
			if (fc.Attributes.Contains("IDENTIFICATOR"))
			{
				attr1 = fc.Attributes["IDENTIFICATOR"];
			}

			if (!fc.Attributes.Contains("IDENTIFIER"))
			{
				// IDENTIFIER is defined like the other string columns in these steps: nullable,
				// default "null", length 64.
				attr = new Attribute(fc, "IDENTIFIER", DataType.String);
				attr.Caption = GetString("attrIDENTIFIERCaption");
				attr.Description = GetString("attrIDENTIFIERDescription");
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
			
			if (attr1 != null)
			{
				// The copy must come before the removal, or the old values would be lost; on a
				// rerun IDENTIFICATOR no longer exists, so neither the copy nor the removal
				// repeats.
				ExecuteNonQuery(@"UPDATE TB_SUR_FIELD_POINT  SET IDENTIFIER = IDENTIFICATOR");

				fc.Attributes.Remove(attr1);
			}
			return fc;
		}
	}
}
