using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using System;
using System.Data;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
	/// <summary>
	///   List class for calculation points
	/// </summary>
	public class SurveyCalculationPoints : Util.RowWrapperListBase<SurveyCalculationPoint, SurveyCalculationPoint.DataColumnDefinition>
	{
		private TBConnection connection;
		long fidProject;
		SurveyCalculationProject surCalcProject;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection">TBConnection</param>
		/// <param name="fidProject">Project within of which context the calculation points are loaded.</param>
		public SurveyCalculationPoints(TBConnection connection, long fidProject)
		{
			this.connection = connection;
			// This constructor requires an open connection, while the project constructor only
			// checks for null.
			if (this.connection == null || this.connection.State != ConnectionState.Open)
			{
				throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
			}
			this.fidProject = fidProject;
			loadList();
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="connection">TBConnection</param>
		/// <param name="surCalcProject">Project within of which context the calculation points are loaded</param>
		public SurveyCalculationPoints(TBConnection connection, SurveyCalculationProject surCalcProject)
		{
			this.connection = connection;
			if (this.connection == null)
			{
				throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
			}

			// With a null project the FID stays 0, and loadList still runs with that filter.
			if (surCalcProject != null)
			{
				this.surCalcProject = surCalcProject;
				this.fidProject = surCalcProject.FID;
			}
			loadList();

		}


		/// <summary>
		/// Constructor - for querying purposes
		/// </summary>
		/// <param name="connection">TBConnection</param>
		public SurveyCalculationPoints(TBConnection connection)
		{
			this.connection = connection;
			if (this.connection == null || this.connection.State != ConnectionState.Open)
			{
				throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
			}
		}

		/// <summary>
		/// Gets the Child calculation point for given fid of Field Point
		/// </summary>
		/// <param name="fidFieldPoint">fid of the survey field point</param>
		/// <returns></returns>
		public SurveyCalculationPoint GetChildPoint(long fidFieldPoint)
		{
			// This is a linear scan that returns the first point whose main point matches, or null
			// if none matches.
			foreach (SurveyCalculationPoint surveyCalcPoint in this)
			{
				if (surveyCalcPoint.MainPointFID == fidFieldPoint)
				{
					return surveyCalcPoint;
				}
			}
			return null;
		}

		private void loadList()
		{
			try
			{
				FeatureClass calculationFeaturClass = connection.FeatureClasses["TB_SUR_CALC_POINT"];
				// The filter is built by formatting a number into the text, so it only contains
				// the long FID.
				FeatureList surFeatureList = calculationFeaturClass.GetFeatures(String.Format("FID_PROJECT = {0}", fidProject));

				foreach (Feature surCalcPointFeature in surFeatureList)
				{
					SurveyCalculationPoint sp = new SurveyCalculationPoint(connection, surCalcPointFeature);
					this.Add(sp);
				}
			}
			catch (Exception e)
			{
				// Critical errors are rethrown unchanged. Non-critical ones are wrapped so callers
				// see a single load-failure type.
				if (!Util.SurveyExceptionUtil.IsNoCritical(e))
					throw;
				throw new Exceptions.LoadLayerObjectsException(e, "SurveyCalculationPoint");
			}
		}

		/// <summary>
		/// Gets AllowEdit
		/// </summary>
		public override bool AllowEdit
		{
			get { return false; }
		}

		/// <summary>
		/// Gets allow remove
		/// </summary>
		public override bool AllowRemove
		{
			get { return true; }
		}

		protected override void OnInsertComplete(int index, SurveyCalculationPoint value)
		{
			// if the surCalcProject has been set in the constructor, all SurCalcPoints should contain it as their Parent-Project
			if (surCalcProject != null) { value.ParentCalcProject = surCalcProject; }
			base.OnInsertComplete(index, value);
		}

		protected override void OnSetComplete(int index, SurveyCalculationPoint oldValue, SurveyCalculationPoint newValue)
		{
			if (surCalcProject != null) { newValue.ParentCalcProject = surCalcProject; }
			base.OnSetComplete(index, oldValue, newValue);
		}

	}
}
