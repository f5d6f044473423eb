/*
 * Database update step that rescales stored survey accuracy and statistics columns in place with
 * plain SQL UPDATE statements. UpdateStructure only calls UpdateUnitCompResultParameters, which
 * divides error ellipse, reliability, session standard deviation and measure element columns by
 * 1000 or 10000. Null values and the value 999999 are left unchanged. Every statement divides
 * again each time it runs, so applying the step twice to one database scales the values twice.
 */
using System;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
	/*
	 * Version 1.0.1.1.2
	 * Changes:
	 * Unit Length and Angle 
	 */
	public class Version10014 : DocumentStructureUpdateVersionBase
	{
		private ResourceManager dbResourcesManager;

		/// <summary>
		/// Creates the resource manager on first use and looks up keyName in Resources.Culture. A
		/// key with no entry throws UnexpectedException.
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
				return new VersionNumber(1, 0, 14);
			}
		}

		/// <summary>
		/// Gets the documentation and information about this version.
		/// </summary>
		public override string Commentary
		{
			get
			{
				return Resources.Version10014Description;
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
			UpdateUnitCompResultParameters();
		}
		
		private void UpdateUnitCompResultParameters()
		{
			// Example: an EMA of 2.5 becomes 0.0025, while 999999 and null are excluded by the
			// where clause and stay as they are.
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET EMA = (EMA / 1000) where EMA is not null and EMA != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET EMB = (EMB / 1000) where EMB is not null and EMB != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET EMH = (EMH / 1000) where EMH is not null and EMH != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET NA = (NA / 1000) where NA is not null and NA != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET NB = (NB / 1000) where NB is not null and NB != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_CALC_POINT SET NH = (NH / 1000) where NH is not null and NH != 999999");

			// The error ellipse table gets the same 1000 divisor for EMA, EMB and EMH, and the
			// reliability table below gets it for NA, NB and NH.
			ExecuteNonQuery("UPDATE TB_SUR_ACCURACY_ELL SET EMA = (EMA / 1000) where EMA is not null and EMA != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_ACCURACY_ELL SET EMB = (EMB / 1000) where EMB is not null and EMB != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_ACCURACY_ELL SET EMH = (EMH / 1000) where EMH is not null and EMH != 999999");

			ExecuteNonQuery("UPDATE TB_SUR_RELIABILITY_RECT SET NA = (NA / 1000) where NA is not null and NA != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_RELIABILITY_RECT SET NB = (NB / 1000) where NB is not null and NB != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_RELIABILITY_RECT SET NH = (NH / 1000) where NH is not null and NH != 999999");

			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_DELTA_E = (STD_DELTA_E / 1000) where STD_DELTA_E is not null and STD_DELTA_E != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_DELTA_N = (STD_DELTA_N / 1000) where STD_DELTA_N is not null and STD_DELTA_N != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_DELTA_H = (STD_DELTA_H / 1000) where STD_DELTA_H is not null and STD_DELTA_H != 999999");
			// Rotation and orientation deviations are divided by 10000, so a STD_ROT_1 of 2.5
			// becomes 0.00025. The position deviations above use 1000.
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_ROT_1 = (STD_ROT_1 / 10000) where STD_ROT_1 is not null and STD_ROT_1 != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_ROT_2 = (STD_ROT_2 / 10000) where STD_ROT_2 is not null and STD_ROT_2 != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_ROT_E = (STD_ROT_E / 10000) where STD_ROT_E is not null and STD_ROT_E != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_ROT_N = (STD_ROT_N / 10000) where STD_ROT_N is not null and STD_ROT_N != 999999");
			ExecuteNonQuery("UPDATE TB_SUR_SESSION SET STD_ORIENTATION = (STD_ORIENTATION / 10000) where STD_ORIENTATION is not null and STD_ORIENTATION != 999999");

			// Measure elements are split by ID_TYPE: types outside 1, 3, 5, 14 and 15 are divided
			// by 1000 here, and those five types by 10000 below. A row with a null ID_TYPE matches
			// neither NOT IN nor IN, so it is not scaled by either group.
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET VI = (VI / 1000) where VI is not null and VI != 999999 and ID_TYPE not in (1, 3, 5, 14, 15)");
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET GI = (GI / 1000) where GI is not null and GI != 999999 and ID_TYPE not in (1, 3, 5, 14, 15)");
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET NABLA = (NABLA / 1000) where NABLA is not null and NABLA != 999999 and ID_TYPE not in (1, 3, 5, 14, 15)");

			// This group covers exactly the ID_TYPE values excluded above, so each row with a
			// non-null type is scaled by only one divisor.
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET VI = (VI / 10000) where VI is not null and VI != 999999 and ID_TYPE in (1, 3, 5, 14, 15)");
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET GI = (GI / 10000) where GI is not null and GI != 999999 and ID_TYPE in (1, 3, 5, 14, 15)");
			ExecuteNonQuery("UPDATE TB_SUR_MEASURE_ELEMENT SET NABLA = (NABLA / 10000) where NABLA is not null and NABLA != 999999 and ID_TYPE in (1, 3, 5, 14, 15)");
		}

		#endregion
	}
}
