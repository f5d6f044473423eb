/*
 * Brings a survey document to version 1.0.19 by adding a default tape instrument to
 * TB_SUR_INSTRUMENT when none of that type exists. The record's name, commentary, parameter A and
 * distance unit come from Constant.InstrumentDefaultTape, and the last two are computed from the
 * connection. Each column is looked up before it is written, and a missing one raises
 * UnexpectedException naming the column and the class. GetString reads DBResources through a
 * lazily created resource manager, in the same way as in the other update steps.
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
	public class Version10019 : DocumentStructureUpdateVersionBase
	{
		private ResourceManager dbResourcesManager;
		/// <summary>
		/// Resolves keyName from DBResources in Properties.Resources.Culture; a null lookup result
		/// becomes an UnexpectedException that names the key.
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
			get { return new VersionNumber(1, 0, 19); }
		}

		public override string Commentary
		{
			get { return Resources.Version10019Description; }
		}

		public override bool UpdateCondition
		{
			get { return true; }
		}

		public override void UpdateStructure()
		{
			// The only work of this step is the instrument insert below, which checks the
			// connection again itself.
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}
			AddReferenceDataTB_SUR_INSTRUMENT();
		}

		private void AddReferenceDataTB_SUR_INSTRUMENT()
		{
			if (TBConnection == null)
			{
				throw new TBSurveyConnectionNullException();
			}
			String featureClassName = "TB_SUR_INSTRUMENT";

			FeatureClass featureClass = TBConnection.FeatureClasses[featureClassName];
			if (featureClass == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, featureClassName));
			}

			// The filter reads "ID_TYPE = n", where n is the integer value of
			// SurveyInstrumentType.Tape; any existing row of that type, whatever its name, blocks
			// the insert, so rerunning creates no duplicate.
			FeatureList mp = featureClass.GetFeatures(false, string.Format("ID_TYPE = {0}", (int)SurveyInstrumentType.Tape));
			if (mp.Count == 0)
			{
				MeasuringUnit distUnit = TBConnection.GetUnit(MeasuringUnitType.Length);

				// The new feature is filled column by column and is passed to InsertFeature only
				// after every lookup has succeeded, so an exception for a missing column ends the
				// method before anything is inserted.
				Feature f = featureClass.CreateFeature();

				String attrName = "NAME";
				Attribute attr = f.Attributes[attrName];
				if (attr == null)
				{
					throw new UnexpectedException(string.Format(Resources.ExceptionMsgAttributeDoesNotExistInFeatureClass, attrName, featureClassName));
				}
				attr.Value = Constant.InstrumentDefaultTape.Name;

				attrName = "COMMENTARY";
				attr = f.Attributes[attrName];
				if (attr == null)
				{
					throw new UnexpectedException(string.Format(Resources.ExceptionMsgAttributeDoesNotExistInFeatureClass, attrName, featureClassName));
				}
				attr.Value = Constant.InstrumentDefaultTape.Commentary;

				attrName = "ID_TYPE";
				attr = f.Attributes[attrName];
				if (attr == null)
				{
					throw new UnexpectedException(string.Format(Resources.ExceptionMsgAttributeDoesNotExistInFeatureClass, attrName, featureClassName));
				}
				// ID_TYPE receives the same integer used in the filter above, so the next run
				// finds this row and skips the insert.
				attr.Value = (int)SurveyInstrumentType.Tape;

				attrName = "PARAM_A";
				attr = f.Attributes[attrName];
				if (attr == null)
				{
					throw new UnexpectedException(string.Format(Resources.ExceptionMsgAttributeDoesNotExistInFeatureClass, attrName, featureClassName));
				}
				// Parameter A and the distance unit are derived from the connection, so their
				// stored values depend on the document they are written to.
				attr.Value = Constant.InstrumentDefaultTape.GetParameterA(TBConnection);

				attrName = "ID_DISTANCE_UNIT";
				attr = f.Attributes[attrName];
				if (attr == null)
				{
					throw new UnexpectedException(string.Format(Resources.ExceptionMsgAttributeDoesNotExistInFeatureClass, attrName, featureClassName));
				}
				attr.Value = (int)Constant.InstrumentDefaultTape.GetDistanceUnit(TBConnection);

				featureClass.InsertFeature(ref f, false, false);
			}
		}
	}
}
