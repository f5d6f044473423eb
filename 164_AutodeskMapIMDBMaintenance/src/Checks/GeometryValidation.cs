/*
 * Validates the geometry of feature classes and records each invalid feature as a Result. Analyze
 * walks every feature class and skips those not valid on the database, attribute classes, classes
 * without a table, and any class used as the error polygon class of an area topology. It then runs
 * a spatial validator and a geometry type validator over the rest. On job-enabled connections the
 * job-aware validation is used, and the job version goes into each result. Fixing is handed to a
 * database-specific implementation from ChecksFactory, which receives this check.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Validators;
using DatabaseException = Autodesk.Map.IM.Exception.DbException.DatabaseException;
using UncaughtJavaException = Autodesk.Map.IM.Exception.DbException.UncaughtJavaException;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class GeometryValidation : DatabaseCheck, IFixable
	{
		#region public enums ----------------------------------------------
		public enum Issue
		{
			[LRKeyDescription("GeometryValidationInvalidGeometry")]
			InvalidGeometry,
		}
		#endregion
		#region constructor -----------------------------------------------
		public GeometryValidation()
		{
			// The four columns give the order of each Result's values: feature class, FID, job
			// version and error message.
			ResultsTitle = new string[4] { Resources.ResultColumnFC, Resources.ResultColumnFID, Resources.ResultColumnJobVersion, Resources.ResultColumnErrorMessage };
		}
		#endregion
		#region public override properties --------------------------------
		public override string Title
		{
			get { return Resources.GeometryValidationTitle; }
		}
		public override string Description
		{
			get { return Resources.GeometryValidationDescription; }
		}
		#endregion
		#region public overrideed functions --------------------------------

		public override void Analyze(IStatusDisplay statusDisplay)
		{
			// One progress step per feature class, whether or not it gets validated.
			statusDisplay.Maximum = Connection.FeatureClasses.Count;

			foreach (FeatureClass fc in Connection.FeatureClasses)
			{
				if (statusDisplay.CancelRequested) return;

				statusDisplay.Status = string.Format(Resources.GeometryValidationStatusAnalyzing, fc);
				statusDisplay.PerformStep();

				// Attribute classes and classes without a table are skipped, since they
				// have no geometry to validate here.
				if (fc.IsValidOnDb()
					&& (fc.Type != FeatureClassType.Attribute)
					&& (fc.TableDoesNotExist == false))
				{
					// Error polygon classes of area topologies are not validated. The search stops
					// at the first area topology whose error polygon class has the same ID as this
					// class.
					bool foundInAreaTopology = false;

					foreach (Topology topology in Connection.Topologies)
					{
						if (topology.Type == TopologyType.Area)
						{
							Data.Doc.Topologies.AreaTopology areaTopology = (Data.Doc.Topologies.AreaTopology)topology;

							if ((areaTopology.ErrorPolygonClass != null) && (areaTopology.ErrorPolygonClass.ID == fc.ID))
							{
								foundInAreaTopology = true;
								break;
							}
						}
					}

					if (foundInAreaTopology == false)
					{
						try
						{
							List<ValidationResult> errors = new List<ValidationResult>();

							SpatialValidator spatialValidator = new SpatialValidator();

							// Job-enabled databases use validateAllJob, whose results can carry a
							// job version. Otherwise plain validate is used.
							if (Connection.IsJobEnabled)
							{
								errors.AddRange(spatialValidator.validateAllJob(fc));
							}
							else
							{
								errors.AddRange(spatialValidator.validate(fc));
							}
	
							GeometryTypeValidator geometryTypeValidator = new GeometryTypeValidator();

							// Geometry type checks run in both modes, and their results join the
							// same list.
							errors.AddRange(geometryTypeValidator.validate(fc));

							foreach (ValidationResult error in errors)
							{
								if (Connection.IsJobEnabled)
								{
									// In job mode, a result of any type other than
									// ValidationGeometryResultJobEnabled is skipped without a
									// Result.
									ValidationGeometryResultJobEnabled errorJobEnabled = error as ValidationGeometryResultJobEnabled;
									
									if (errorJobEnabled != null)
									{
										Results.Add(new Result(Issue.InvalidGeometry, fc, errorJobEnabled.FID, errorJobEnabled.JobVersion, errorJobEnabled.ErrorMessage));
									}
								}
								else
								{
									// Without jobs, the job version value is null.
									Results.Add(new Result(Issue.InvalidGeometry, fc, error.FID, null, error.ErrorMessage));
								}
							}
						}
						catch (UncaughtJavaException e1)
						{
							// An UncaughtJavaException from either validator becomes an error
							// message, any errors found for this class are dropped, and the loop
							// goes on with the next feature class.
							Messages.Add(new Error(e1));
						}
					}
				}
			}
		}
		public void Fix(IStatusDisplay statusDisplay)
		{
            // A new implementation is created from the current Connection on each call.
            IGeometryValidation geometryValidation = ChecksFactory.Create(Connection).CreateGeometryValidation();
            geometryValidation.Fix(this, statusDisplay);
		}
		#endregion

        #region IFixable Members

        public int? FixedIssues
        {
            get;
            set;
        }

        #endregion
    }
}
