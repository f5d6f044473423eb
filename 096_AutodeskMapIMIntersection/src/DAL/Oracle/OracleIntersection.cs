/*
 * Oracle variant of the intersection data access: it builds Oracle Spatial clauses bound to an
 * :oGeom parameter and finds primary features inside a job perimeter or a TB_TMP_PERIMETER row.
 * GetAnyinteractFeatureList saves the selected job ID, selects the requested job, queries, then
 * reselects the saved job, so its job change lasts only for the query. The private SetJob decides
 * whether a failed selection shows a message box, and the locking overrides go through the
 * connection's JobLockingStrategy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using static Autodesk.Map.IM.Data.Extensions;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Intersection.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Util;
using JetBrains.Annotations;
using ProductInfo = Autodesk.Map.IM.Config.ProductInfo;

namespace Autodesk.Map.IM.Intersection.DAL.Oracle
{
	/// <summary>
	/// Oracle specific implementation of IIntersection 
	/// </summary>
	internal class OracleIntersection : DefaultIntersection
	{
		/// <summary>
		/// Used only when both the connection and the feature class are 2D; :oGeom matches the
		/// "oGeom" DataParameter bound in GetAnyinteractFeatureList.
		/// </summary>
		private const string SDO_RELATE_ANYINTERACT_CLAUSE = "SDO_RELATE(geom, :oGeom, 'MASK=ANYINTERACT querytype=window') = 'TRUE'";
		/// <summary>
		/// Index-only filter paired with a bounding cube, so rows match on box overlap rather than
		/// exact interaction.
		/// </summary>
		private const string SDO_FILTER_CLAUSE = "SDO_FILTER(geom, :oGeom) = 'TRUE'";
		/// <summary>
		/// {0} takes the class SRID or the literal NULL, {1} its SDO tolerance; make_2d drops Z
		/// from the bound geometry, e.g. SRID 4326 and tolerance 0.005 give make_2d(:oGeom, 4326),
		/// 0.005.
		/// </summary>
		private const string SDO_GEOM_RELATE_ANYINTERACT_MAKE2D_CLAUSE = "sdo_geom.relate(geom, 'ANYINTERACT', sdo_cs.make_2d(:oGeom, {0}), {1}) = 'TRUE'";
		private const string TB_TMP_PERIMETER = "TB_TMP_PERIMETER";

		public OracleIntersection(Document document, Data.Intersection intersection, Job currentJob) : base(document, intersection, currentJob)
		{
		}

		/// <summary>
		/// Returns an empty list for a null featureGeom, a class without a geometry attribute, or a
		/// failed job switch.
		/// </summary>
		protected override FeatureList GetAnyinteractFeatureList(Geometry featureGeom, FeatureClass featureClass, long jobID, string whereClause)
		{
			if (featureGeom == null || featureClass?.Attributes?.Geometry == null)
			{
				return new FeatureList();
			}

			var oldJobID = this.intersection.TBConnection.Jobs.Selected.ID;
			if (!this.SetJob(jobID, out var errorMessage))
			{
				logger.Warn(errorMessage);
				return new FeatureList();
			}

			Geometry queryGeom;
			string spatialClause;
			// 2D connection with 2D class uses SDO_RELATE; 3D connection with 2D class uses the
			// make_2d relate; streets in any other combination use the same make_2d relate;
			// everything else falls back to a bounding-cube filter.
			if (this.intersection.TBConnection.DefaultDimension == 2 && featureClass.Dimensions == 2)
			{
				queryGeom = featureGeom; // QueryBuilder ist 2d
				spatialClause = SDO_RELATE_ANYINTERACT_CLAUSE;
			}
			else if (this.intersection.TBConnection.DefaultDimension == 3 && featureClass.Dimensions == 2)
			{
				queryGeom = featureGeom; // QueryBuilder ist 3d
				// Invariant culture keeps the tolerance's decimal separator a period in the SQL
				// text whatever the user's locale.
				spatialClause = string.Format(CultureInfo.InvariantCulture, SDO_GEOM_RELATE_ANYINTERACT_MAKE2D_CLAUSE, featureClass.SDOCoordinateSystem == null ? "NULL" : featureClass.SDOCoordinateSystem.Id.ToString(CultureInfo.InvariantCulture), featureClass.SDOTolerance);
			}
			else if (featureClass.Type == FeatureClassType.Street)
			{
				queryGeom = featureGeom;
				spatialClause = string.Format(CultureInfo.InvariantCulture, SDO_GEOM_RELATE_ANYINTERACT_MAKE2D_CLAUSE, featureClass.SDOCoordinateSystem == null ? "NULL" : featureClass.SDOCoordinateSystem.Id.ToString(CultureInfo.InvariantCulture), featureClass.SDOTolerance);
			}
			else
			{
				// The cube spans the feature's XY bounds and the class's whole Z range, so the
				// feature's own Z is ignored.
				var bounds = featureGeom.Bounds;
				queryGeom = new BoundingCube(bounds.MinX, bounds.MinY, featureClass.MinZ, bounds.MaxX, bounds.MaxY, featureClass.MaxZ);
				spatialClause = SDO_FILTER_CLAUSE;
			}

			var geomParam = new DataParameter("oGeom", DbDataType.Geometry, ParameterDirection.Input)
			{
				Value = featureClass.Attributes.Geometry.GetParameterBindingValue(queryGeom)
			};

			if (!string.IsNullOrEmpty(whereClause))
			{
				// Parentheses keep an OR inside whereClause from escaping the AND with the spatial
				// clause.
				spatialClause += $" and ({whereClause})";
			}

			var rows = featureClass.GetFeatures(true, spatialClause, new[] { geomParam });
			
			// Restores the job selected on entry; a failure here is only logged and the rows are
			// still returned.
			if (!this.SetJob(oldJobID, out errorMessage))
			{
				logger.Warn(errorMessage);
			}

			return rows;
		}

		/// <summary>
		/// Perimeter is chosen in three steps: the ID returned by JOB3.getPerimeterID for the
		/// primary class name, then the selected job's FME perimeter with TopologyID -1, then its
		/// default perimeter.
		/// </summary>
		protected override List<Feature> GetFeaturesInJobPerimeter()
		{
			JobPerimeter perimeter = null;
			using (var cmd = new Command("JOB3.getPerimeterID", this.document.Connection))
			{
				cmd.CommandType = CommandType.StoredProcedure;
				
				var paramFcName = new DataParameter("fcName", DbDataType.String, this.intersection.PrimaryFeatureClass.Name, ParameterDirection.Input);
				cmd.Parameters.Add(paramFcName);

				var paramPerimeterID = new DataParameter("RESULT", DbDataType.Int64, ParameterDirection.ReturnValue);
				cmd.Parameters.Add(paramPerimeterID);
				
				cmd.ExecuteNonQuery();

				var perimeterId = Convert.ToInt64(paramPerimeterID.Value);
				// A return value of zero or less skips the lookup; an ID absent from the job's
				// perimeters also leaves perimeter null, so the fallbacks apply.
				if (perimeterId > 0)
				{
					perimeter = this.document.Connection.Jobs.Selected.GetJobPerimeters().Where(p => p.ID == perimeterId).FirstOrDefault();
				}
			}

			if (perimeter == null)
			{
				perimeter = this.document.Connection.Jobs.Selected.GetJobPerimeters().Where(p => p.JobPerimeterType.Type == PerimeterType.Perimeter_FME && p.TopologyID == -1).FirstOrDefault();
			}

			if (perimeter == null)
			{
				perimeter = this.document.Connection.Jobs.Selected.GetJobPerimeter(PerimeterType.Default);
			}

			var jobPerimeter = perimeter?.Geometry;

			if (jobPerimeter == null)
			{
				return new List<Feature>();
			}

			// A positive BufferSelectionPrimFC widens the perimeter by that distance before the
			// inside test.
			if (this.intersection.BufferSelectionPrimFC > 0)
			{
				var spatialService = this.document.ApplicationObject.Services.GetService(typeof(SpatialService.ISpatialService)) as SpatialService.ISpatialService;
				jobPerimeter = spatialService.BufferPolygon(jobPerimeter, this.intersection.BufferSelectionPrimFC);
			}

			// Null geometries are excluded explicitly; the optional WhereClausePrimFC is ANDed
			// below.
			var condition = Condition.IsNotNull(this.intersection.PrimaryFeatureClass.Attributes.Geometry) & Condition.Inside(this.intersection.PrimaryFeatureClass.Attributes.Geometry, jobPerimeter) ;

			if (!string.IsNullOrEmpty(this.intersection.WhereClausePrimFC))
			{
				condition &= Condition.FromSql(this.intersection.WhereClausePrimFC);
			}

			return new List<Feature>(this.intersection.PrimaryFeatureClass.GetFeatures(true, condition));
		}

		protected override bool HasDeletePerimeter([CanBeNull] out IList<Feature> primaryFeatures)
		{
			// Wenn die TABPRO-Perimeter-Tabelle vorhanden ist wird diese verwendet.
			DBTable tabproPerimeter = new DBTable(this.document.Connection, TB_TMP_PERIMETER);
			// The job ID comes from the current user's setting (written by the plug-in helper) and defaults to the current job's ID;
			// only the first matching row is used.
			Rows tabproPerimeterRows = tabproPerimeter.GetRows($"JOB_ID = {this.document.ApplicationObject.Settings.ReadString(SETTINGS_THEMA, SETTINGS_KEY, Dependency.CurrentUser, this.currentJob.ID.ToString())} AND INTERSECTION_ID = {this.intersection.ID}");
			if (tabproPerimeterRows.Count > 0)
			{
				var geomField = tabproPerimeterRows[0].Geometry;
				// A matching row without geometry still counts as a delete perimeter: true with an
				// empty list.
				if (geomField == null)
				{
					primaryFeatures = new List<Feature>();
					return true;
				}

				var jobPerimeter = geomField;
				if (this.intersection.BufferSelectionPrimFC > 0)
				{
					var spatialService = this.document.ApplicationObject.Services.GetService(typeof(SpatialService.ISpatialService)) as SpatialService.ISpatialService;
					jobPerimeter = spatialService.BufferPolygon(jobPerimeter, this.intersection.BufferSelectionPrimFC);
				}

				var condition = Condition.IsNotNull(this.intersection.PrimaryFeatureClass.Attributes.Geometry) & Condition.Inside(this.intersection.PrimaryFeatureClass.Attributes.Geometry, jobPerimeter);

				if (!string.IsNullOrEmpty(this.intersection.WhereClausePrimFC))
				{
					condition &= Condition.FromSql(this.intersection.WhereClausePrimFC);
				}

				primaryFeatures = new List<Feature>(this.intersection.PrimaryFeatureClass.GetFeatures(true, condition));

				return true;
			}

			// No matching row yields false with null, so callers must not read primaryFeatures.
			primaryFeatures = null;
			return false;
		}

		#region Speed Up MBA-12801: Temporary job default change
		/// <summary>
		/// Shows a message box when the switch fails; the out overload below stays silent and hands
		/// the text back.
		/// </summary>
		protected override bool SetJob(long jobID)
		{
			return SetJob(jobID, false, out var _);
		}

		protected override bool SetJob(long jobID, out string errorMessage)
		{
			return SetJob(jobID, true, out errorMessage);
		}
		#endregion

		#region Speed Up MBA-12801: Job locking
		protected override void PermanentLockCurrentJob()
		{
			var selectedJob = this.intersection.TBConnection.Jobs.Selected;
			// No permanent lock is set on an already locked job or on a job whose UseState exists
			// and does not use the job ID.
			if (selectedJob.Locked || (selectedJob.UseState != null && !selectedJob.UseState.UseJobId))
			{
				return;
			}

			this.intersection.TBConnection.JobLockingStrategy.SetPermanentLock();
		}

		protected override void RemovePermanentLock()
		{
			// Removed unconditionally, whether or not PermanentLockCurrentJob set one.
			this.intersection.TBConnection.JobLockingStrategy.RemovePermanentLock();
		}
		#endregion


		private bool SetJob(long jobID, bool silentMode, out string errorMessage)
		{
			errorMessage = string.Empty;
			var selectedJob = this.intersection.TBConnection.Jobs.Selected;
			// A jobID of 0, the already selected job, or an ID not found in Jobs all return true
			// without switching.
			if ((jobID != 0) && (selectedJob.ID != jobID))
			{
				var job = this.intersection.TBConnection.Jobs[jobID];
				if (job != null)
				{
					// Only a failed SetSelectedJob yields false; errorMessage then holds its
					// reason.
					if (!this.intersection.TBConnection.Jobs.SetSelectedJob(job, out errorMessage))
					{
						if (!silentMode)
						{
							document.ApplicationObject.MessageBox(string.Format(CultureInfo.CurrentCulture, Resources.errorSetJob, job.Name, Environment.NewLine, errorMessage), ProductInfo.CurrentProductName);
						}

						return false;
					}
				}
			}

			return true;
		}
	}
}
