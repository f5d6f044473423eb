/*
 * Fills a list with the measures of one survey session, and when only position or only height data
 * is asked for, keeps just the measures whose main point is marked as a moveable fixpoint for that
 * kind. Both constructors check their arguments, store the session, connection and the two flags,
 * then call LoadElements, which clears the list and refills it. Given a session object, it wraps
 * that session's measures and filters in memory; given only a session FID, it filters in SQL on
 * TB_SUR_MEASURE. GetMoveablePointMeasure then looks an entry up by its main point FID.
 */
using System;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Update;


namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	public class SurveyMoveableFixpointMeasures : StateLayerListBase<SurveyMoveableFixpointMeasure>
	{
		#region field

		private long fidSession;
		private SurveySession surSession;
        private TBConnection connection;
		private bool planiData;
		private bool altiData;

		/// <summary>
		/// Template with {0} as the session FID and {1} as an extra condition on fp: the first
		/// select takes measures on main points themselves, the second takes measures on child
		/// points and applies the condition to the child's main point, so the type test always
		/// concerns a main point.
		/// </summary>
		private const string SQLWhereCoordMeasureFIDs = "FID IN (\r\n" +
			"  SELECT m.FID FROM TB_SUR_MEASURE m, TB_SUR_FIELD_POINT fp\r\n" +
			"  WHERE m.FID_FIELD_POINT=fp.FID AND fp.FID_MAIN_POINT IS NULL AND m.FID_SESSION={0} {1}\r\n" +
			"  UNION\r\n" +
			"  SELECT m.FID FROM TB_SUR_MEASURE m, TB_SUR_FIELD_POINT fpchild, TB_SUR_FIELD_POINT fp\r\n" +
			"  WHERE m.FID_FIELD_POINT=fpchild.FID AND fpchild.FID_MAIN_POINT = fp.FID AND\r\n" +
			"  m.FID_SESSION={0} {1}\r\n" +
			")";

		#endregion
	    

	    /// <summary>
	    /// Requires an open connection and a session of type TBFixpointSession; with both flags
	    /// false no filter applies and every measure of the session is kept.
	    /// </summary>
	    public SurveyMoveableFixpointMeasures(SurveySession surMovePointsSession, TBConnection connection, bool plani, bool alti)
		{
			if (surMovePointsSession == null)
				throw new ArgumentNullException("surMovePointsSession");
			if (connection == null || connection.State != System.Data.ConnectionState.Open)
			{
				throw new ArgumentNullException("connection",
					Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.NullTBSurveyUserForConnecting);
			}
			if (surMovePointsSession.Type != SurveySessionType.TBFixpointSession)
			{
				throw new UnexpectedException(
                Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.SessionInArgumentExpectedFromTypeTBFixpointSession);
			}

			this.fidSession = surMovePointsSession.FID;
			this.connection = connection;
			this.planiData = plani;
			this.altiData = alti;
			surSession = surMovePointsSession;
			LoadElements();
		}

		/// <summary>
		/// Leaves surSession null, so LoadElements takes the database query path; both flags false
		/// is rejected here.
		/// </summary>
		public SurveyMoveableFixpointMeasures(long fidSession, TBConnection connection, bool plani, bool alti)
		{
			this.fidSession = fidSession;
			this.connection = connection;
			if (connection == null || connection.State != System.Data.ConnectionState.Open)
			{
				throw new ArgumentNullException("connection",
					Autodesk.Map.IM.Modules.Survey.API.Properties.Resources.NullTBSurveyUserForConnecting);
			}
			planiData = plani;
			altiData = alti;
			if (!plani && !alti)
				throw new ArgumentException("Load at least position or height data.", "plani & alti");

			LoadElements();
		}
		/// <summary>
		/// Linear scan returning the first measure whose main point has this FID, or null if none
		/// matches.
		/// </summary>
		public SurveyMoveableFixpointMeasure GetMoveablePointMeasure(long fidMainPoint)
		{
			foreach (SurveyMoveableFixpointMeasure m in this)
			{
				if (fidMainPoint == m.MainPoint.FID)
					return m;
			}
			return null;
		}
		#region private functions

		private void LoadElements()
		{
			try
			{
				Clear();
				string sqlWhere;
                FeatureClass surMeasureClass;
                FeatureList surMeasureList;

				if (surSession == null)
				{
					sqlWhere = null;
					if (!altiData)
					{
						// Position only: keeps measures whose main point has PLANI_TYPE 2.
						sqlWhere = string.Format(SQLWhereCoordMeasureFIDs, fidSession, " AND fp.PLANI_TYPE=" + 2.ToString());
					}
					else if (!planiData)
					{
						sqlWhere = string.Format(SQLWhereCoordMeasureFIDs, fidSession, " AND fp.ALTI_TYPE=" + 2.ToString());
					}
					else
					{
						// Both kinds requested: every measure of the session, with no type filter.
						sqlWhere = "fid_session = " + fidSession.ToString();
					}

					surMeasureClass = connection.FeatureClasses["TB_SUR_MEASURE"];
					surMeasureList = surMeasureClass.GetFeatures(sqlWhere);

					foreach (Feature surMeasureFeature in surMeasureList)
					{
						SurveyMeasure surMeasure = new SurveyMeasure(connection, surMeasureFeature);
						SurveyMoveableFixpointMeasure surMeasureItem = new SurveyMoveableFixpointMeasure(connection, surMeasure);
						this.Add(surMeasureItem);
					}
				}
				else
				{
					// Filtering happens only when not both flags are set; planiData takes
					// precedence, so height type is tested only when position data is off.
					bool doCheckValue = !(altiData && planiData);
					foreach (SurveyMeasure surMeasure in surSession.Measures)
					{
						SurveyMoveableFixpointMeasure surMeasureItem = new SurveyMoveableFixpointMeasure(connection, surMeasure);
						if (doCheckValue)
						{
							if (planiData)
							{
								if (surMeasureItem.MainPoint.PlaniType != PointCalcType.MoveableFixpoint) continue;
							}
							else if (altiData)
							{
								if (surMeasureItem.MainPoint.AltiType != PointCalcType.MoveableFixpoint) continue;
							}
						}
						Add(surMeasureItem);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Non-critical errors are wrapped in LoadLayerObjectsException; critical ones are
				// rethrown with their original stack.
				if (SurveyExceptionUtil.IsNoCritical(ex))
				{
					throw new LoadLayerObjectsException(ex, "SurveyMoveableFixpointMeasure");
				}
				// critical -> Pass exception on
				throw;
			}
		}

		#endregion
	}
}
