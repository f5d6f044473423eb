/*
 * Runs intersection checks whenever a job or job topic on one connection changes state. Each event
 * handler first picks the checks to run: GetIntersections queries tb_intersection and
 * tb_state_intersection for the target state and the feature classes involved. The handler then
 * fills each check's primary and secondary feature lists from the features the job topics changed.
 * ExecuteIntersections then runs the checks, either directly or queued through Interaction, and
 * previews the INTERSECTION_LOG report. featureClassChangedFeatures and
 * featureClassesWithDeletedFeatures are cleared at the start of each state-changed handler, filled
 * by RetrieveModifiedFeatures and read when features are added and when checks run.
 * jobIdToDeleteData carries delete-state data from JobStateChangeLastWork to JobStateChanged,
 * while TB_TMP_INTERSECTED and TB_TMP_PERIMETER keep per-job history and perimeters in the
 * database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using static Autodesk.Map.IM.Collections.Generic.Extensions;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
// using Autodesk.Map.IM.Graphic.Maps; (no part holds this namespace; nothing here uses it)
// using Autodesk.Map.IM.Graphic.Maps.Burst; (no part holds this namespace; nothing here uses it)
using Autodesk.Map.IM.Intersection.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using DataParameter=Autodesk.Map.IM.Data.Provider.DataParameter;
using Product=Autodesk.Map.IM.Config.Product;
using Report=Autodesk.Map.IM.Forms.Report.Report;

namespace Autodesk.Map.IM.Intersection
{
	using Intersection = Autodesk.Map.IM.Data.Intersection;

	/// <summary>
	/// Holds event subscriptions on one connection, and Dispose removes them; as long as they stay
	/// subscribed, the connection's event delegates keep this instance reachable.
	/// </summary>
	internal class IntersectionPlugInsHelper : IDisposable
	{
		/// <summary>
		/// Settings theme and key under which the ID of a finished deleted job is written for the
		/// current user.
		/// </summary>
		private const string SETTINGS_THEMA = "JOB_DELETE";
		private const string SETTINGS_KEY = "LAST_DELETE_JOB";
		/// <summary>
		/// Table holding one perimeter geometry per job and intersection while a job is in a delete
		/// state.
		/// </summary>
		private const string TB_TMP_PERIMETER = "TB_TMP_PERIMETER";
		
		/// <summary>
		/// Changed features per feature class; entries are added only after a ContainsKey check, so
		/// each class is filled at most once between clears.
		/// </summary>
		private readonly HashMap<FeatureClass, FeatureList> featureClassChangedFeatures = new HashMap<FeatureClass, FeatureList>();
		/// <summary>
		/// Classes where a deleted feature was seen; checks touching them are run even when their
		/// feature lists are empty.
		/// </summary>
		private readonly ICollection<FeatureClass> featureClassesWithDeletedFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();
		/// <summary>
		/// Delete data captured when a job enters a delete state; a job ID maps to at most one
		/// entry, the latest.
		/// </summary>
		private readonly Dictionary<long, JobDeleteMetaData> jobIdToDeleteData = new Dictionary<long, JobDeleteMetaData>();

		/// <summary>
		/// Subscribes at once; without intersections on the connection only MetaTablesLoaded is
		/// hooked, so a later metadata reload can hook the rest.
		/// </summary>
		internal IntersectionPlugInsHelper([NotNull] TBConnection connection)
		{
			if (connection == null)
			{
				throw new ArgumentNullException("connection");
			}
			
			TBConnection = connection;
			RegisterEventHandlers();
		}
		
		private TBConnection TBConnection { get; set; }

    /// <summary>
    /// Vetoes enabling job mode for a class that is the result or error class of any intersection;
    /// the loop keeps running after Cancel is set, which does not change the outcome.
    /// </summary>
    private void FeatureClasses_JobEnableStateChanging(object sender, FeatureClassJobEnableStateChangeEventArgs e)
    {
      if (e.JobEnableFc)
      {
        foreach (Data.Intersection intersection in TBConnection.Intersections)
        {
          if (intersection.IntersectionFeatureClass.Equals(e.FeatureClass) ||
            intersection.IntersectionErrorFeatureClass.Equals(e.FeatureClass))
          {
            e.Cancel = true;
          }
        }
      }
    }

		/// <summary>
		/// For a delete target state, this asks for confirmation, gathers the non-self checks of
		/// every topic, renews the temp perimeters and stores delete data, but runs nothing. For
		/// other states, it empties the lists of the non-self checks and runs only the self checks,
		/// those whose primary and secondary class are the same.
		/// </summary>
		private void Connection_JobStateChangeLastWork(object sender, JobStateChangeLastWorkEventArgs e)
		{
			var intersections = new Autodesk.Map.IM.Collections.Generic.HashSet<Intersection>();
			
			if (e.NewJobState.DeleteState)
			{
				// On No nothing is stored, so the later JobStateChanged finds no delete data for
				// this job.
				if (PerformForDeleteState(e.Job) == false)
				{
					return;
				}

				foreach (JobTopic jobTopic in e.Job.JobTopics)
				{
					if (jobTopic.FeatureClasses.Length > 0)
					{
						var currentIntersections = GetIntersections(e.NewJobState.ID, jobTopic.FeatureClasses, false);

						foreach (Intersection currentIntersection in currentIntersections)
						{
							intersections.Put(currentIntersection); 
						}
					}
				}

				// Old rows are removed first, so entering a delete state again does not add a
				// second row per job and intersection.
				DeleteTempPerimeter(intersections, e.Job);
				
				SaveTempPerimeter(intersections, e.Job);

				var jobDeleteData = e.NewJobState.DeleteState ? new JobDeleteMetaData(e.Job.ID, e.Job.JobTopics, e.NewJobState.ID) : null;

				// Removing first lets Dictionary.Add succeed when the job already has an entry,
				// which it would otherwise reject with an exception.
				jobIdToDeleteData.Remove(e.Job.ID);

				if (jobDeleteData != null)
				{
					jobIdToDeleteData.Add(e.Job.ID, jobDeleteData);
				}

				return;
			}
			else
			{
				// The non-self checks fetched here are only emptied and never put into the set, so
				// only the self checks below are run.
				foreach (JobTopic jobTopic in e.Job.JobTopics)
				{
					if (jobTopic.FeatureClasses.Length > 0)
					{
						var currentIntersections = GetIntersections(e.NewJobState.ID, jobTopic.FeatureClasses, false);

						foreach (Intersection currentIntersection in currentIntersections)
						{
							currentIntersection.PrimFeatures.Clear();
							currentIntersection.SecFeatures.Clear();
							currentIntersection.PrimSecFeatureHashMap.Clear();
						}

						// Self checks compare the old and new versions of features of one class.
						currentIntersections = GetIntersections(e.NewJobState.ID, jobTopic.FeatureClasses, true);

						AddModifiedFeatureToOldNewIntersections(currentIntersections, jobTopic);

						foreach (Intersection intersection in currentIntersections)
						{
							intersections.Put(intersection);
						}
					}
				}
			}
			
			// The delete branch returned earlier, so only the non-self-delete path reaches this.
			ExecuteIntersections(intersections, e.Job);
		}

		/// <summary>
		/// Returns true when the checks should go ahead. Under the web product there is no prompt and the
		/// answer is always true; otherwise the user confirms with Yes, and the message depends on
		/// whether the job has any perimeter.
		/// </summary>
		private bool PerformForDeleteState(Job job)
		{
			bool cancel = true;
			
      if (ProductInfo.CurrentlyRunning != Product.Web)
			{
				JobPerimeter[] jobPerimeters = job.GetJobPerimeters();

				string text;
        string caption = Resources.IntersectionTitle;

				if (jobPerimeters.GetLength(0) == 0)
				{
          text = Resources.msgNoPerimeterForJob;
				}
				else
				{
          text = Resources.msgPerimeterForJob;
				}
			
				cancel = (MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
			}

			return cancel;
		}

		/// <summary>
		/// When TopicsJobEventFired is set the topic change is ignored here; otherwise only the
		/// self checks of the topic's new state run, fed with old and new feature versions.
		/// </summary>
		private void JobTopics_JobTopicStateChangeLastWork(object sender, JobTopicStateChangeLastWorkEventArgs e)
		{
			if (e.TopicsJobEventFired)
			{
				return;
			}
			
			if (e.JobTopic != null && e.JobTopic.FeatureClasses.Length > 0)
			{
				var intersections = GetIntersections(e.NewJobState.ID, e.JobTopic.FeatureClasses, true);
				AddModifiedFeatureToOldNewIntersections(intersections, e.JobTopic);
				ExecuteIntersections(intersections, e.JobTopic.Job);
			}
		}

		/// <summary>
		/// For a job with topics, this collects the non-self checks of each topic's current state
		/// and gathers the changed features per class through a shared history before running the
		/// checks. For a job without topics, it falls back to the delete data stored when the job
		/// entered its delete state.
		/// </summary>
		private void Connection_JobStateChanged(object sender, JobStateEventArgs e)
		{
			featureClassChangedFeatures.Clear();
			featureClassesWithDeletedFeatures.Clear();

			var intersections = new Autodesk.Map.IM.Collections.Generic.HashSet<Intersection>();

			if (e.Job.JobTopics.Count > 0)
			{
				// One history is loaded for the whole job and shared by all topics, so FIDs
				// recorded for a class by one topic are visible to the next.
				var modifiedOrDeletedFeatures = new ModifiedOrDeletedHistory(e.Job.ID, TBConnection);
				
				try
				{
					foreach (JobTopic jobTopic in e.Job.JobTopics)
					{
						if (jobTopic.FeatureClasses.Length > 0)
						{
							var currentIntersections = GetIntersections(jobTopic.CurrentJobStateID, jobTopic.FeatureClasses, false);

							foreach (Intersection currentIntersection in currentIntersections)
							{
								RetrieveModifiedFeatures(jobTopic, currentIntersection, modifiedOrDeletedFeatures);
								intersections.Put(currentIntersection);
							}
						}
					}
				}
				finally
				{
					// Runs even if retrieval throws, rewriting the job's rows in
					// TB_TMP_INTERSECTED with every Deleted or Updated FID recorded so far.
					modifiedOrDeletedFeatures.Save();
				}
				
				// Must follow all RetrieveModifiedFeatures calls, because it reads the map they
				// fill.
				AddFeaturesToIntersections(intersections);
			}
			else
			{
				JobDeleteMetaData jobDeleteData;

				jobIdToDeleteData.TryGetValue(e.Job.ID, out jobDeleteData);

				// Acts only on a job with no reachable states; the captured delete state ID and
				// feature class lists stand in for the topics the job no longer has.
				if (jobDeleteData != null && e.Job.ID == jobDeleteData.JobId && e.Job.ReachableJobStates.GetLength(0) == 0)
				{
          this.TBConnection.GetDocument().Settings.Write(SETTINGS_THEMA, SETTINGS_KEY, Dependency.CurrentUser, e.Job.ID.ToString());

					foreach (List<FeatureClass> featureClasses in jobDeleteData.ListOfFeatureClasses)
					{
						var deleteIntersections = GetIntersections(jobDeleteData.DeleteStateId, featureClasses, false);

						foreach (Intersection deleteIntersection in deleteIntersections)
						{
							intersections.Put(deleteIntersection);
						}
					}
				}
			}

			ExecuteIntersections(intersections, e.Job);
			
			// The perimeter rows saved at the delete state are removed after the checks are
			// started or queued.
			DeleteTempPerimeter(intersections, e.Job);
		}

		/// <summary>
		/// Topic-level counterpart of Connection_JobStateChanged for one topic; shared state is
		/// cleared before the null check, so a skipped event still leaves empty maps.
		/// </summary>
		private void JobTopics_JobTopicStateChanged(object sender, JobTopicStateEventArgs e)
		{
			if (e.TopicsJobEventFired)
			{
				return;
			}
			
			featureClassChangedFeatures.Clear();
			featureClassesWithDeletedFeatures.Clear();

			if (e.JobTopic == null || e.JobTopic.FeatureClasses.Length <= 0)
			{
				return;
			}

			// Uses the topic's current state, not the state carried by the event.
			var intersections = GetIntersections(e.JobTopic.CurrentJobStateID, e.JobTopic.FeatureClasses, false);
			
			var modifiedOrDeletedFeatures = new ModifiedOrDeletedHistory(e.JobTopic.JobID, TBConnection);
			
			try
			{
				foreach (var intersection in intersections)
				{
					RetrieveModifiedFeatures(e.JobTopic, intersection, modifiedOrDeletedFeatures);
				}
			}
			finally 
			{
				modifiedOrDeletedFeatures.Save();
			}
			
			AddFeaturesToIntersections(intersections);
			ExecuteIntersections(intersections, e.JobTopic.Job);
		}

		/// <summary>
		/// For each self check, a modified feature of the primary class that has an old version
		/// adds that old version to PrimFeatures. When GetOldFeature returns null, the current
		/// feature goes to SecFeatures instead.
		/// </summary>
		private static void AddModifiedFeatureToOldNewIntersections(IEnumerable<Intersection> listIntersection , JobTopic topic)
		{
			foreach (Intersection intersection in listIntersection)
			{
				List<JobConflictFeature> jobConflictFeatures = new List<JobConflictFeature>();
				jobConflictFeatures.AddRange(topic.GetModifiedFeatures(intersection.PrimaryFeatureClass));

				foreach (JobConflictFeature conflictFeature in jobConflictFeatures)
				{
					Feature oldFeature = conflictFeature.GetOldFeature();
					if (oldFeature != null)
					{
						intersection.PrimFeatures.Add(oldFeature);
					}
					else
					{
						intersection.SecFeatures.Add(conflictFeature.Feature);
					}
				}
			}
		}

		/// <summary>
		/// A class equal to the primary class goes only to PrimFeatures because of the else-if;
		/// AddRange appends to whatever the lists already hold.
		/// </summary>
		private void AddFeaturesToIntersections(IEnumerable<Intersection> listIntersection)
		{
			foreach (Intersection intersection in listIntersection)
			{
				foreach (KeyValuePair<FeatureClass, FeatureList> keyValuePair in featureClassChangedFeatures)
				{
					if (keyValuePair.Key.Equals(intersection.PrimaryFeatureClass))
					{
						intersection.PrimFeatures.AddRange(keyValuePair.Value);
					}
					else if (keyValuePair.Key.Equals(intersection.SecondaryFeatureClass))
					{
						intersection.SecFeatures.AddRange(keyValuePair.Value);
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the distinct checks linked to the job state, each looked up by name in
		/// TBConnection.Intersections. With intersectionOldNew true the query keeps self checks
		/// whose class is listed; with false it keeps non-self checks where either side is listed.
		/// An empty class list drops the class filter.
		/// </summary>
		private Autodesk.Map.IM.Collections.Generic.HashSet<Intersection> GetIntersections(long jobTopicStateID, IEnumerable<FeatureClass> jobFeatureClasses, bool intersectionOldNew)
		{
			var listIntersection = new Autodesk.Map.IM.Collections.Generic.HashSet<Intersection>();
			string featureClassNames = string.Empty;

			foreach (FeatureClass featureClass in jobFeatureClasses)
			{
				// Example: classes A and O'B give 'A','O''B'; the doubled quote keeps the SQL
				// literal intact.
				featureClassNames += (featureClassNames.Length == 0 ? "" : ",") + "'" + (featureClass.Name ?? string.Empty).Replace("'", "''") + "'";
			}
			
			string sqlString = "select distinct name from tb_intersection where id in (select INTERSECTION_ID from tb_state_intersection where JOB_STATE_ID = " + jobTopicStateID.ToString() + ") ";
			
			if (intersectionOldNew)
			{
          sqlString += "and upper(trim(F_CLASS_NAME_PRIM)) = upper(trim(F_CLASS_NAME_SEC))";
				if (!string.IsNullOrEmpty(featureClassNames))
				{
				  sqlString +=  " and upper(trim(F_CLASS_NAME_PRIM)) in (" + featureClassNames + ")";
				}
			}
			else
			{
        sqlString += "and upper(trim(F_CLASS_NAME_PRIM)) != upper(trim(F_CLASS_NAME_SEC))";
				if (!string.IsNullOrEmpty(featureClassNames))
				{
					sqlString +=  " and (upper(trim(F_CLASS_NAME_PRIM)) in (" + featureClassNames + ") or upper(trim(F_CLASS_NAME_SEC)) in (" + featureClassNames + "))";
				}
			}
		  
			using (var command = new Command(sqlString, TBConnection))
			{
				using (DataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						listIntersection.Add(TBConnection.Intersections[reader[0].ToString()]);
					}
				}
			}

			return listIntersection;
		}

		private void ExecuteIntersections(IEnumerable<Intersection> intersections, Job currentJob)
		{
      // Under the web product with an active web interaction, the checks run directly. Otherwise they are
      // queued through Interaction, and the arguments are packed into object[2] and unpacked in
      // ExecuteIntersections_Interaction.
      if (ProductInfo.CurrentlyRunning == Product.Web && TBConnection.GetDocument().ApplicationObject.Web.IsInteractionActive)
			{
				DoExecuteIntersections(intersections, currentJob);
				return;
			}

      this.TBConnection.GetDocument().ApplicationObject.Interaction(ExecuteIntersections_Interaction, new Object[] { intersections, currentJob });
		}

		/// <summary>
		/// Unpacks the object[2] built by ExecuteIntersections and throws ArgumentException when
		/// its shape or element types differ.
		/// </summary>
		private void ExecuteIntersections_Interaction(object sender, InteractionEventArgs e)
		{
			var data = e.Data as object[];

      if (data == null)
      {
        throw new ArgumentException("Intersection_Interaction data must be of type object[2] but is null", "e");
      }

      if (data.Length != 2)
      {
        throw new ArgumentException("Intersection_Interaction data must be of type object[2] but has lenght " + data.Length, "e");
      }

      IEnumerable<Intersection> intersections = data[0] as IEnumerable<Intersection>;
      Job currentJob = data[1] as Job;

      if (intersections == null) 
      {
        throw new ArgumentException("Intersection_Interaction data parameter[0] must be of type IEnumerable<Intersection>", "e");
      }

      if (currentJob == null)
      {
        throw new ArgumentException("Intersection_Interaction data parameter[1] must be of type Job", "e");
      }

			DoExecuteIntersections(intersections, currentJob);
		}

		/// <summary>
		/// Runs every check inside one draw burst and gathers FIDs and result class IDs from the
		/// non-self checks for the report filter.
		/// </summary>
		private void DoExecuteIntersections(IEnumerable<Intersection> intersections, Job currentJob)
		{
			var featureClassIdsPrimSec = new ArrayList();
			var intersectionFeatureClassIds = new ArrayList();

			using (IDisposable drawBurst = this.TBConnection.GetDocument().Map.InitiateDrawBurst())
			{
			  foreach (Intersection intersection in intersections)
			  {
			    // Only a check with empty lists and no deleted class on either side can be
			    // skipped; if no topic of the job holds its primary class, it is run anyway.
			    if (intersection.PrimFeatures.Count == 0 && intersection.SecFeatures.Count == 0 && !featureClassesWithDeletedFeatures.Contains(intersection.PrimaryFeatureClass) && !featureClassesWithDeletedFeatures.Contains(intersection.SecondaryFeatureClass))
			    {
			      JobTopic jobTopic = null;

			      if (currentJob.JobTopics != null)
			      {
			        foreach (JobTopic topic in currentJob.JobTopics)
			        {
			          if (topic.ContainsFeatureClass(intersection.PrimaryFeatureClass))
			          {
			            jobTopic = topic;
			            break;
			          }
			        }
			      }

			      if (currentJob.JobTopics != null && jobTopic != null)
			      {
			        // A primary job ID equal to the current job, the topic's current state or 0
			        // means the check belongs here and has nothing new, so it is skipped silently.
			        if (intersection.PrimJobID.Equals(currentJob.ID))
			        {
			          continue;
			        }
			        
			        if (jobTopic.CurrentJobStateID.Equals(intersection.PrimJobID) || intersection.PrimJobID == 0)
			        {
			          continue;
			        }
			        
			        // A job missing from the connection is shown as "ID = " plus its number, e.g.
			        // "ID = 42".
			        var primaryJobName = TBConnection.Jobs.Contains(intersection.PrimJobID) ? TBConnection.Jobs[intersection.PrimJobID].Name : "ID = " + intersection.PrimJobID;
			        var secondaryJobName = TBConnection.Jobs.Contains(intersection.SecJobID) ? TBConnection.Jobs[intersection.SecJobID].Name : "ID = " + intersection.SecJobID;
			        
			        // Intersection not executed for intersection jobs based on different job topics
			        bool confirmModifiedFeatures = false;
			        
              // Under the web product confirmModifiedFeatures stays false, so empty checks of other jobs are
              // always skipped.
              if (ProductInfo.CurrentlyRunning != Product.Web)
              {
                confirmModifiedFeatures = this.TBConnection.GetDocument().ApplicationObject.ConfirmBox(string.Format(Resources.msgNoModifiedFeatures, primaryJobName, secondaryJobName, intersection.Caption, currentJob.Name), Resources.IntersectionTitle);
              }

              if (confirmModifiedFeatures == false)
			        {
			          continue;
			        }
			      }
			    }

			    // Reached by every check that was not skipped above.
			    TBConnection.CalculateIntersections(intersection, currentJob);

			    // Self checks add neither FIDs nor a class ID, so a run of only self checks shows
			    // no report.
			    if (intersection.PrimaryFeatureClass.Equals(intersection.SecondaryFeatureClass) == false)
			    {
			      if (intersection.PrimSecFeatureHashMap.Keys.Count > 0)
			      {
			        var keys = new Feature[intersection.PrimSecFeatureHashMap.Keys.Count];

			        intersection.PrimSecFeatureHashMap.Keys.CopyTo(keys, 0);

			        var featureList = new FeatureList(keys);

			        // Each entry is one FID, and the FIDs of all checks are passed
			        // together to BuildInCondition.
			        featureClassIdsPrimSec.AddRange(featureList.FIDs);
			      }
			      intersectionFeatureClassIds.Add(intersection.IntersectionFeatureClass.ID);
			    }
			  }

			  // The report opens only when at least one non-self check ran.
			  if (intersectionFeatureClassIds.Count > 0)
			  {
          var report = ((ReportEngineBase)this.TBConnection.GetDocument().ReportEngine).Reports().Item("INTERSECTION_LOG");

			    // A report ID of 0 is treated as no report defined.
			    if ((report != null) && (report.Id != 0))
			    {
			      ISqlBuilder sqlBuilder = Factory.GetInstance(TBConnection).CreateSqlBuilder(TBConnection);

			      ISchemaInfo schemaInfo = (TBConnection).GetSchemaInfo();

			      if (featureClassIdsPrimSec.Count > 0)
			      {
              report.SetParameter("FID", sqlBuilder.BuildInCondition("FID", DbDataType.Int64, (IEnumerable)featureClassIdsPrimSec, schemaInfo.GetLazyAttribute("TB_ERROR_LOG", "FID")));
			      }

			      if (featureClassIdsPrimSec.Count > 0)
			      {
              // Same FIDs as above, but qualified with the alias a. and typed from TB_UFID.
              report.SetParameter("FID_AREA", sqlBuilder.BuildInCondition("a.FID", DbDataType.Int64, (IEnumerable)featureClassIdsPrimSec, schemaInfo.GetLazyAttribute("TB_UFID", "FID")));
			      }

            // Always set, because every non-self check that ran added its result class ID.
            report.SetParameter("F_CLASS_ID", sqlBuilder.BuildInCondition("F_CLASS_ID", DbDataType.Int64, intersectionFeatureClassIds, schemaInfo.GetLazyAttribute("TB_ERROR_LOG", "F_CLASS_ID")));
			      report.PreView(true);
			    }
			  }
			}
		}

		/// <summary>
		/// Fetches changed features for the primary class, then the secondary class, of one check,
		/// only when the class is in the topic, not already in the map and the check's job ID
		/// matches the topic's job, its current state or 0. A class with no changes gets no entry,
		/// so a later check may fetch it again.
		/// </summary>
		private void RetrieveModifiedFeatures(JobTopic jobTopic, Intersection jobIntersection, ModifiedOrDeletedHistory modifiedOrDeletedHistory)
		{
			if (featureClassChangedFeatures.ContainsKey(jobIntersection.PrimaryFeatureClass) == false && jobTopic.ContainsFeatureClass(jobIntersection.PrimaryFeatureClass))
			{
				if (jobIntersection.PrimJobID.Equals(jobTopic.JobID) || jobIntersection.PrimJobID.Equals(jobTopic.CurrentJobStateID) || jobIntersection.PrimJobID == 0)
				{
					bool hasDeletedFeatures;
					
					var modifiedAndOrDeletedFeatures = RetrieveModifiedFeatures(jobTopic, modifiedOrDeletedHistory, jobIntersection.PrimaryFeatureClass, out hasDeletedFeatures);

					if (hasDeletedFeatures)
					{
						featureClassesWithDeletedFeatures.Put(jobIntersection.PrimaryFeatureClass);
					}

					if (modifiedAndOrDeletedFeatures.Count > 0)
					{
						featureClassChangedFeatures.Add(jobIntersection.PrimaryFeatureClass, new FeatureList(modifiedAndOrDeletedFeatures));
					}
				}
			}
			
			if (featureClassChangedFeatures.ContainsKey(jobIntersection.SecondaryFeatureClass))
			{
				return;
			}
			
			if (jobTopic.JobID != jobIntersection.SecJobID && jobIntersection.SecJobID != 0 && jobTopic.CurrentJobStateID != jobIntersection.SecJobID)
			{
				return;
			}

			if (!jobTopic.ContainsFeatureClass(jobIntersection.SecondaryFeatureClass))
			{
				return;
			}
			
			bool hasDeletedFeatures2;

			var modifiedAndOrDeletedFeatures2 = RetrieveModifiedFeatures(jobTopic, modifiedOrDeletedHistory, jobIntersection.SecondaryFeatureClass, out hasDeletedFeatures2);
			
			if (hasDeletedFeatures2)
			{
				featureClassesWithDeletedFeatures.Put(jobIntersection.SecondaryFeatureClass);
			}

			if (modifiedAndOrDeletedFeatures2.Count == 0)
			{
				return;
			}
			
			featureClassChangedFeatures.Add(jobIntersection.SecondaryFeatureClass, new FeatureList(modifiedAndOrDeletedFeatures2));
		}
		
		/// <summary>
		/// Merges two sources. FIDs already in the history are loaded with GetFeature, and those
		/// returning null are skipped. The topic's current changes come next: Deleted only records
		/// the FID and sets the flag, Inserted only joins the list, and Updated does both. Example:
		/// FID 7 updated in an earlier transition is still returned now, via the history.
		/// </summary>
		private static FeatureList RetrieveModifiedFeatures(JobTopic jobTopic, ModifiedOrDeletedHistory modifiedOrDeletedHistory, FeatureClass featureClass, out bool hasDeletedFeatures)
		{
			var featureList = new FeatureList();
			hasDeletedFeatures = false;

			// The history is read only for classes the topic holds, while GetModifiedFeatures
			// below is asked for any class.
			if (jobTopic.ContainsFeatureClass(featureClass))
			{
				ICollection<long> modifiedOrDeleted;
				
				if (modifiedOrDeletedHistory.ModifiedOrDeletedFeatures.TryGetValue(featureClass.ID, out modifiedOrDeleted))
				{
					foreach (var fid in modifiedOrDeleted)
					{
						var feature = featureClass.GetFeature(fid, true, false);
						
						if (feature != null && !featureList.Contains(fid))
						{
							featureList.Add(feature);
						}
					}
				}
			}
			
			var modifiedFeatures = new List<JobConflictFeature>();
			modifiedFeatures.AddRange(jobTopic.GetModifiedFeatures(featureClass));
			
			foreach (JobConflictFeature conflictFeature in modifiedFeatures)
			{
				if (conflictFeature.Feature != null && conflictFeature.Feature.JobInfo != null)
				{
					switch (conflictFeature.Feature.JobInfo.GetOperation())
					{
						case Feature.JobFeatureInfo.JobInfoOperation.Deleted:
							modifiedOrDeletedHistory.ModifiedOrDeletedFeatures.PutValue(conflictFeature.FeatureClass.ID, conflictFeature.Feature.FID);
							hasDeletedFeatures = true;
							break;
						case Feature.JobFeatureInfo.JobInfoOperation.Inserted:
							if (!featureList.Contains(conflictFeature.Feature.FID))
							{
								featureList.Add(conflictFeature.Feature);
							}
							break;
						case Feature.JobFeatureInfo.JobInfoOperation.Updated:
							modifiedOrDeletedHistory.ModifiedOrDeletedFeatures.PutValue(conflictFeature.FeatureClass.ID, conflictFeature.Feature.FID);
							if (!featureList.Contains(conflictFeature.Feature.FID))
							{
								featureList.Add(conflictFeature.Feature);
							}
							break;
					}
				}
			}

			return featureList;
		}
		
    /// <summary>
    /// Unhooking first avoids double subscriptions, and hooking again picks up intersections that
    /// may exist only after the reload.
    /// </summary>
    private void Connection_MetaTablesLoaded(object sender, EventArgs e)
    {
      RemoveEventHandlers();
      
			RegisterEventHandlers();
    }
    
		private void RegisterEventHandlers()
		{
		  TBConnection.MetaTablesLoaded += Connection_MetaTablesLoaded;
			
      if (TBConnection.Intersections == null || TBConnection.Intersections.Count == 0)
			{
				return;
			}
			
			TBConnection.JobStateChangeLastWork += Connection_JobStateChangeLastWork;
			TBConnection.JobStateChanged += Connection_JobStateChanged;

			if (TBConnection.Jobs != null)
			{
				TBConnection.Jobs.JobTopicStateChangeLastWork += JobTopics_JobTopicStateChangeLastWork;
				TBConnection.Jobs.JobTopicStateChanged += JobTopics_JobTopicStateChanged;
			}

			if (TBConnection.FeatureClasses != null)
			{
        TBConnection.FeatureClasses.JobEnableStateChanging += FeatureClasses_JobEnableStateChanging;
      }
		}

		/// <summary>
		/// RegisterEventHandlers may have hooked only MetaTablesLoaded, so some removals may target
		/// handlers never added; for standard delegate-backed events that is a no-op.
		/// </summary>
		private void RemoveEventHandlers()
		{
		  TBConnection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
			
			TBConnection.JobStateChangeLastWork -= Connection_JobStateChangeLastWork;
			TBConnection.JobStateChanged -= Connection_JobStateChanged;

			if (TBConnection.Jobs != null)
			{
				TBConnection.Jobs.JobTopicStateChangeLastWork -= JobTopics_JobTopicStateChangeLastWork;
				TBConnection.Jobs.JobTopicStateChanged -= JobTopics_JobTopicStateChanged;
			}

			if (TBConnection.FeatureClasses != null)
			{
        TBConnection.FeatureClasses.JobEnableStateChanging -= FeatureClasses_JobEnableStateChanging;
      }
		}

		/// <summary>
		/// Does nothing when the job has no perimeters. For each check, it takes the ID of the
		/// single area topology holding the primary class, or -1 if none or more than one hold it.
		/// It then stores the first default perimeter of this job with that topology ID. Example:
		/// two area topologies holding the class give -1, which matches only perimeters whose
		/// TopologyID is -1.
		/// </summary>
		private void SaveTempPerimeter(IEnumerable<Intersection> intersections, Job job)
		{
			var intersectionDbTable = new DBTable(TBConnection, TB_TMP_PERIMETER);
			JobPerimeter[] jobPerimeters = job.GetJobPerimeters();

			if (jobPerimeters.GetLength(0) == 0)
			{
				return;
			}

			foreach (var intersection in intersections)
			{
				var topoId = -1L;

				foreach (Topology topology in TBConnection.Topologies)
				{
					if (topology is Autodesk.Map.IM.Data.Doc.Topologies.AreaTopology && topology.FeatureClasses.Contains(intersection.PrimaryFeatureClass))
					{
						if (topoId == -1)
						{
							topoId = topology.ID;
						}
						else
						{
							topoId = -1;
              break;
						}
					}
				}

				var perimeter = jobPerimeters.Where(p => p.JobID == job.ID && p.JobPerimeterType.Type == PerimeterType.Default && p.TopologyID == topoId).FirstOrDefault();

				if (perimeter != null)
				{
					var newIntersectionRow = new Row(intersectionDbTable);
					newIntersectionRow.Attributes.Get("JOB_ID").Value = job.ID;
					newIntersectionRow.Attributes.Get("INTERSECTION_ID").Value = intersection.ID;
					newIntersectionRow.Geometry = perimeter.Geometry;

					intersectionDbTable.InsertRow(ref newIntersectionRow);
				}
			}
		}

		/// <summary>
		/// Deletes by bound job and intersection parameters, one statement per check.
		/// </summary>
		private void DeleteTempPerimeter(IEnumerable<Intersection> intersections, Job job)
		{
			var intersectionDbTable = new DBTable(TBConnection, TB_TMP_PERIMETER);

			foreach (var intersection in intersections)
			{
				intersectionDbTable.DeleteRows("JOB_ID = :jobID AND INTERSECTION_ID = :intersectionID", new DataParameter[] { new DataParameter("jobID", DbDataType.Int64, job.ID, ParameterDirection.Input), new DataParameter("intersectionID", DbDataType.Int64, intersection.ID, ParameterDirection.Input) });
			}
		}
		
		public void Dispose()
		{
			RemoveEventHandlers();
		}

		#region Nested Types

		#region Nested Type ModifiedOrDeletedHistory

		/// <summary>
		/// Map of class ID to FID set for one job, loaded from TB_TMP_INTERSECTED at construction.
		/// Save replaces the job's rows with the map, so additions are persisted only once Save is
		/// called.
		/// </summary>
		private class ModifiedOrDeletedHistory
		{
			private readonly long jobId;
			private readonly DBTable historyTable;
			
			public ModifiedOrDeletedHistory(long jobId, TBConnection connection)
			{
        ModifiedOrDeletedFeatures = new Autodesk.Map.IM.Collections.Generic.MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ContainerManipulators.HashSetManipulator<long>.Instance);
				this.jobId = jobId;
				this.historyTable = new DBTable(connection, "TB_TMP_INTERSECTED");
				
				var historyTable = this.historyTable.GetRows(string.Format("JOB_ID = {0}", jobId));

				foreach (Row historyRow in historyTable)
				{
					ModifiedOrDeletedFeatures.AddValue(historyRow.Attributes.Get("F_CLASS_ID").ValueLong, historyRow.Attributes.Get("FID").ValueLong);
				}
			}

			public MultiHashMap<long, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> ModifiedOrDeletedFeatures { get; private set; }
			
			public void Save()
			{
				// All of the job's rows are deleted before the map is written back, so FIDs
				// dropped from the map disappear from the table.
				var historyTable = this.historyTable.GetRows(string.Format("JOB_ID = {0}", jobId));
				this.historyTable.DeleteRows(historyTable);

				foreach (var kvp in ModifiedOrDeletedFeatures)
				{
					foreach (var fid in kvp.Value)
					{
						var newHistory = new Row(this.historyTable);
						newHistory.Attributes.Get("JOB_ID").Value = jobId;
						newHistory.Attributes.Get("F_CLASS_ID").Value = kvp.Key;
						newHistory.Attributes.Get("FID").Value = fid;

						this.historyTable.InsertRow(ref newHistory);
					}
				}
			}
		}
		#endregion

		#region Nested Type JobDeleteMetaData
		
		/// <summary>
		/// Snapshot taken at the delete state; each topic's feature classes are copied into a new
		/// list, so later changes to the topics do not alter it.
		/// </summary>
		private class JobDeleteMetaData
		{
			private readonly long jobId;
			private readonly long deleteStateId;
			private readonly List<List<FeatureClass>> featureClassLists ;
			
			public JobDeleteMetaData(long jobId, JobTopicList topicList, long deleteStateId)
			{
				this.jobId = jobId;
				this.deleteStateId = deleteStateId;
				featureClassLists = new List<List<FeatureClass>> ();
				
				foreach (JobTopic topic in topicList)
				{
					featureClassLists.Add(new List<FeatureClass> (topic.FeatureClasses));
				}
			}

			public long JobId
			{
				get
				{
					return jobId;
				}
			}

			public long DeleteStateId
			{
				get
				{
					return deleteStateId;
				}
			}

			public List<List<FeatureClass>> ListOfFeatureClasses
			{
				get
				{
					return featureClassLists;
				}
			}
		} 
		#endregion
		#endregion
	}
}
