/*
 * Loads every row of TB_SUR_INSTRUMENT into a list of SurveyInstrument wrappers when constructed.
 * It needs an open connection, and load failures are either rethrown or wrapped depending on how
 * critical they are.
 */
using System;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using log4net;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
	public class SurveyInstruments : RowWrapperListBase<SurveyInstrument, SurveyInstrument.DataColumnDefinition>
	{
		#region Members

		private TBConnection connection;

		#endregion Members

		#region Constructor

		/// <summary>
		/// Loads all survey instruments from the database.
		/// </summary>
		/// <param name="connection">The connection to the database.</param>
		public SurveyInstruments(TBConnection connection)
		{
			this.connection = connection;
			// A null connection and a connection that is not open both throw
			// ArgumentNullException. The field is assigned before this check.
			if (connection == null || connection.State != System.Data.ConnectionState.Open)
			{
				throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
			}
			LoadList();
		}

		#endregion

		#region Private Methods

		private void LoadList()
		{
			try
			{
				FeatureClass fcInst = connection.FeatureClasses["TB_SUR_INSTRUMENT"];
				FeatureList features = fcInst.GetFeatures();
				// Each feature is wrapped as a Persistent instrument and added in the order
				// GetFeatures returns them.
				foreach (Feature feature in features)
				{
					SurveyInstrument surveyInstrument = new SurveyInstrument(connection, feature);
					this.Add(surveyInstrument);
				}
			}
			catch(Exception ex)
			{
				// Critical exceptions are rethrown unchanged; the rest are wrapped in
				// LoadLayerObjectsException, with the original as inner exception.
				if (!SurveyExceptionUtil.IsNoCritical(ex))
				{
					throw;
				}
				throw new LoadLayerObjectsException(ex, "SurveyInstrument");
			}
		}

		#endregion
	}
}
