/*
 * Database structure update step that adds a public reference row named TB_SUR_INSTRUMENT_GPS_REF
 * to the TB_SUR_INSTRUMENT feature class and fills in default values for its accuracy and unit
 * columns. UpdateStructure checks the connection and calls addReferenceRowTB_SUR_INSTRUMENT. That
 * method creates the row or reuses it, sets each value through SetReferenceValue and saves the row
 * with Update. Running the step again reuses the existing row and leaves columns that already
 * carry a value untouched.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	/*
	 * Version 1.0.1.1.1
	 * Changes:
	 * Add Reference for GPS Instruments
	 */
	public class Version10013 : DocumentStructureUpdateVersionBase
	{
		private ResourceManager dbResourcesManager;

		/// <summary>
		/// Creates the resource manager on first use, then looks up keyName in Resources.Culture. A
		/// key with no entry throws UnexpectedException instead of returning null.
		/// </summary>
		private string GetString(string keyName)
		{
			if (dbResourcesManager == null)
			{
				dbResourcesManager = new ResourceManager("Autodesk.Map.IM.Modules.Survey.API.Database.DBResources", GetType().Assembly);

				if (dbResourcesManager == null)
				{
					throw new UnexpectedException("Missing database resources.");
				}
			}

			string retVal = dbResourcesManager.GetString(keyName, Resources.Culture);

			if (retVal == null)
			{
				throw new UnexpectedException(string.Format("Missing item [{0}] in the database resources.", keyName));
			}

			return retVal;
		}
		public override VersionNumber Version
		{
			get
			{
				return new VersionNumber(1, 0, 13);
			}
		}

		/// <summary>
		/// Gets the documentation and information about this version.
		/// </summary>
		public override string Commentary
		{
			get
			{
				return Resources.Version10013Description;
			}
		}

		/// <summary>
		/// Determines whether this update should run.
		/// </summary>
		public override bool UpdateCondition
		{
			get
			{
				return true;
			}
		}
		#region Update of Structure

		/// <summary>
		/// Updates the database structure by modifications to a table, column or geometry field.
		/// </summary>
		public override void UpdateStructure()
		{
			if (null == TBConnection)
			{
				throw new TBSurveyConnectionNullException();
			}

			addReferenceRowTB_SUR_INSTRUMENT();
		}


		private void addReferenceRowTB_SUR_INSTRUMENT()
		{
			if (null == TBConnection)
			{
				throw new TBSurveyConnectionNullException();
			}

			string featureClassName = "TB_SUR_INSTRUMENT";
			ReferenceRows rowsReference = TBConnection.ReferenceRows;

			// If the feature class is missing, the update stops with StructureUpdateException.
			FeatureClass fcInst = TBConnection.FeatureClasses[featureClassName];

			if (fcInst == null)
			{
				throw new StructureUpdateException(string.Format(Resources.FeatureclassInexisted, featureClassName));
			}

			string refName = featureClassName + "_GPS_REF";

			ReferenceRow refRow;
			if (!rowsReference.ExistsReferenceRow(fcInst, refName))
			{
				// For a new row, the name, public flag and SetLastValue are assigned only when
				// they differ from what the constructor set, and then Create stores the row.
				refRow = new ReferenceRow(fcInst);
				if (!refRow.Name.Equals(refName)) refRow.Name = refName;
				if (!refRow.IsPublic) refRow.IsPublic = true;
				if (refRow.SetLastValue) refRow.SetLastValue = false;
				refRow.Create();
			}
			else
			{
				refRow = rowsReference.GetReferenceRow(fcInst, refName);
			}

			// Each default is 0.005 in the internal length unit, converted to the connection's
			// length unit. ID_DISTANCE_UNIT stores that unit, so the three numbers are read in it.
			MeasuringUnit distanceUnit = TBConnection.GetUnit(MeasuringUnitType.Length);
			SetReferenceValue(fcInst, refRow, "CENTERING_ERROR", Conversion.FromInternalUnit(0.005, TBConnection.GetUnit(MeasuringUnitType.Length)));
			SetReferenceValue(fcInst, refRow, "ID_DISTANCE_UNIT", distanceUnit);
			SetReferenceValue(fcInst, refRow, "STD_HEIGHT", Conversion.FromInternalUnit(0.005, distanceUnit));
			SetReferenceValue(fcInst, refRow, "STD_POSITION", Conversion.FromInternalUnit(0.005, distanceUnit));

			refRow.Update();
		}

		private void SetReferenceValue(FeatureClass featureClass, ReferenceRow referenceRow, string ColumnName, object value)
		{
			// A value is written only to columns the feature class has and the reference row does
			// not yet carry. A bool is stored as 1 or 0, and unit or survey type values are turned
			// into integers with Convert.ToInt64.
			if (featureClass.Attributes.Contains(ColumnName) &&
				!referenceRow.ReferenceAttributes.Contains(ColumnName))
			{
				if (value is bool) value = (bool)value ? 1 : 0;
				if (value is MeasuringUnit || value is SurveyDistanceType || value is SurveyVerticalAngleType) value = Convert.ToInt64(value);

				Attribute attribute = new Attribute(featureClass.Attributes[ColumnName]);
				attribute.Value = value;
				referenceRow.ReferenceAttributes.Add(attribute);
			}
		}

		#endregion
	}
}
