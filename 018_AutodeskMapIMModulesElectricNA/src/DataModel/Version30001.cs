/*
 * Updates the schema to version 3.0.1. It adds pole-conductor and tower-conductor feature classes,
 * with their attributes and relations, and then moves each cross-section conductor's link from a
 * segment conductor to a pole or tower conductor record. UpdateStructure checks the job state
 * first, then updates the data model, then migrates either directly or inside a temporary job that
 * is merged to live. The two dictionaries below make later cross-section conductors reuse the
 * record created for a segment conductor. Segment conductors that lose a link are queued and
 * deleted at the end if nothing still references them. Warnings and errors go to a log file that
 * is opened on first write and shown in the shell when the run ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	/// <summary>
	/// Update version. 
	/// </summary>
	public class Version30001 : Autodesk.Map.IM.Update.DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Maps each migrated segment conductor to the pole conductor created for it. The key is
		/// the segment conductor alone, so a later cross-section conductor with a matching segment
		/// conductor reuses this record, even when it sits on another pole.
		/// </summary>
		private readonly Dictionary<Electric.Common.API.SegmentConductor, Electric.Common.API.PoleConductor>
			migratedSegmentConductorsToPoleConductors = new Dictionary<Electric.Common.API.SegmentConductor, Electric.Common.API.PoleConductor>();

		/// <summary>
		/// Same mapping as the pole dictionary, for tower conductors; the two are kept apart
		/// because the branch taken depends on whether the structure is a pole.
		/// </summary>
		private readonly Dictionary<Electric.Common.API.SegmentConductor, Electric.Common.API.TowerConductor>
			migratedSegmentConductorsToTowerConductors = new Dictionary<Electric.Common.API.SegmentConductor, Electric.Common.API.TowerConductor>();

		/// <summary>
		/// Segment conductors that lost at least one link during migration. Whether each one is
		/// still referenced is checked only after every pole and tower has been processed.
		/// </summary>
		private readonly List<Electric.Common.API.SegmentConductor>
			segmentConductorsToDelete = new List<Electric.Common.API.SegmentConductor>();

		private const string LOG_FILE_NAME = "Autodesk.Map.IM.StructureUpdate.MigrateTransmissionCrossSection.txt";
		/// <summary>
		/// Stays null until the first message is written, so a run with nothing to report creates
		/// no log file.
		/// </summary>
		private StreamWriter logFile;
		/// <summary>
		/// Set only when the log is first opened; OpenLogfileInEditor treats an empty value as
		/// "nothing was logged".
		/// </summary>
		private string absoluteLogfilePath;

		/// <summary>
		/// Returns the version
		/// </summary>
		public override Autodesk.Map.IM.Data.VersionNumber Version
		{
			get
			{
				return new VersionNumber(3, 0, 1);
			}
		}

		/// <summary>
		/// Comment
		/// </summary>    
		public override string Commentary
		{
			get
			{
				return Properties.Resources.Version30001Description;
			}
		}

		/// <summary>
		/// Update condition
		/// </summary>
		public override bool UpdateCondition
		{
			get
			{
				// Returns a constant true, so this update runs whenever its version is due.
				return true;
			}
		}

		/// <summary>
		/// Created on first use with this update as its argument; it supplies both the live-path
		/// check in StartConditionValidate and the final merge in MigrateCrossSectionsInJob.
		/// </summary>
		[NotNull]
		private Electric.Common.DataModel.MergeJobToLiveHelper MergeJobToLiveHelper
		{
			get
			{
				if (mergeJobToLiveHelper == null)
				{
					mergeJobToLiveHelper = new Electric.Common.DataModel.MergeJobToLiveHelper(this);
				}
				return mergeJobToLiveHelper;
			}
		}

		/// <summary>
		/// Change MB-document structure, and delete data(generally), depends on version.
		/// </summary>
		public override void UpdateStructure ()
		{
			// The exception message is logged before rethrowing, so it appears in the log that the
			// finally block opens.
			try
			{
				// Runs before any schema change, so pending jobs abort the update while the
				// document is still untouched.
				StartConditionValidate();
				UpdateDataModel();

				// With jobs enabled, all data edits go into a dedicated migration job that is
				// merged to live afterwards.
				if (TBConnection.IsJobEnabled)
				{
					MigrateCrossSectionsInJob();
				}
				else
				{
					MigrateCrossSections();
				}
			}
			catch (System.Exception e)
			{
				WriteToLogfile(e.Message);
				throw;
			}
			finally
			{
				// Runs on success and on failure alike; it also closes the log writer.
				OpenLogfileInEditor();
			}
		}

		/// <summary>
		/// Only the data model updated
		/// </summary>
		public void UpdateDataModel ()
		{
			// Feature Classes
			AddFeatureClass("Structural", "EL_POLE_CONDUCTOR", GetString("fcEL_POLE_CONDUCTOR"), FeatureClassType.LineString, "EL_POLE");
			// Both new line-string classes must exist before their attributes are looked up and
			// added below.
			AddFeatureClass("Structural", "EL_TOWER_CONDUCTOR", GetString("fcEL_TOWER_CONDUCTOR"), FeatureClassType.LineString, "EL_TOWER");
			Autodesk.Map.IM.Data.Attribute attribute;

			// Attributes
			Autodesk.Map.IM.Data.FeatureClass featureClass = TBConnection.FeatureClasses.Get("EL_POLE_CONDUCTOR");
			// Every attribute here is added only when missing, so running the update again leaves
			// existing columns alone. Integer keys use precision 10 and scale 0.
			if (!(featureClass.Attributes.Contains("DATE_CREATION")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "DATE_CREATION", DataType.DateTime);
				attribute.Caption = GetString("attrDATE_CREATIONCaption");
				attribute.Description = GetString("attrDATE_CREATIONDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("FID_CONDUCTOR")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_CONDUCTOR", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_CONDUCTORCaption");
				attribute.Description = GetString("attrFID_CONDUCTORDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("FID_POLE")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_POLE", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_POLECaption");
				attribute.Description = GetString("attrFID_POLEDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("POSITION_NUMBER")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "POSITION_NUMBER", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrPOSITION_NUMBERCaption");
				attribute.Description = GetString("attrPOSITION_NUMBERDescription");
				featureClass.Attributes.Add(attribute);
			}

			SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, featureClass.Caption);

			featureClass = TBConnection.FeatureClasses[("EL_TOWER_CONDUCTOR")];
			if (!(featureClass.Attributes.Contains("DATE_CREATION")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "DATE_CREATION", DataType.DateTime);
				attribute.Caption = GetString("attrDATE_CREATIONCaption");
				attribute.Description = GetString("attrDATE_CREATIONDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("FID_CONDUCTOR")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_CONDUCTOR", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_CONDUCTORCaption");
				attribute.Description = GetString("attrFID_CONDUCTORDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("FID_TOWER")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_TOWER", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_TOWERCaption");
				attribute.Description = GetString("attrFID_TOWERDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("POSITION_NUMBER")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "POSITION_NUMBER", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrPOSITION_NUMBERCaption");
				attribute.Description = GetString("attrPOSITION_NUMBERDescription");
				featureClass.Attributes.Add(attribute);
			}

			SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, featureClass.Caption);

			// These two columns on EL_CS_CONDUCTOR receive the pole or tower conductor FID that
			// MigrateCsConductor writes in place of the segment conductor link.
			featureClass = TBConnection.FeatureClasses[("EL_CS_CONDUCTOR")];
			if (!(featureClass.Attributes.Contains("FID_POLE_CONDUCTOR")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_POLE_CONDUCTOR", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_POLE_CONDUCTORCaption");
				attribute.Description = GetString("attrFID_POLE_CONDUCTORDescription");
				featureClass.Attributes.Add(attribute);
			}

			if (!(featureClass.Attributes.Contains("FID_TOWER_CONDUCTOR")))
			{
				attribute = new Autodesk.Map.IM.Data.Attribute(featureClass, "FID_TOWER_CONDUCTOR", DataType.Int32);
				attribute.Precision = 10;
				attribute.Scale = 0;
				attribute.Caption = GetString("attrFID_TOWER_CONDUCTORCaption");
				attribute.Description = GetString("attrFID_TOWER_CONDUCTORDescription");
				featureClass.Attributes.Add(attribute);
			}

			SendUpdateInfoMessage(Properties.Resources.AttributesForFeatureClassAdded, featureClass.Caption);

			// Attribute Relationship
			AddAttributeRelation("EL_POLE_CONDUCTOR", "FID_CONDUCTOR", "EL_CONDUCTOR", "FID", "L");
			// Each relation ties a new FID_ column to the FID of its target class; the columns
			// must already exist, so this step comes after the attributes.
			AddAttributeRelation("EL_POLE_CONDUCTOR", "FID_POLE", "EL_POLE", "FID", "L");
			AddAttributeRelation("EL_TOWER_CONDUCTOR", "FID_CONDUCTOR", "EL_CONDUCTOR", "FID", "L");
			AddAttributeRelation("EL_TOWER_CONDUCTOR", "FID_TOWER", "EL_TOWER", "FID", "L");
			AddAttributeRelation("EL_CS_CONDUCTOR", "FID_POLE_CONDUCTOR", "EL_POLE_CONDUCTOR", "FID", "L");
			AddAttributeRelation("EL_CS_CONDUCTOR", "FID_TOWER_CONDUCTOR", "EL_TOWER_CONDUCTOR", "FID", "L");
		}

		private void MigrateCrossSections()
		{
			// Visits every pole, then every tower, and migrates each conductor in their cross
			// sections that still has a segment conductor link. One summary message is sent per
			// structure that had at least one conductor migrated.
			FeatureItemCollection<Electric.Common.API.Pole> poles = FeatureItem.Get<Electric.Common.API.Pole, Electric.Common.API.Pole, FeatureItemCollection<Electric.Common.API.Pole>>(TBConnection, "EL_POLE");
			foreach (IFeatureItem item in poles)
			{
				Electric.Common.API.Pole pole = (Electric.Common.API.Pole)item;
				bool migrated = false;
				foreach (IFeatureItem crossSectionItem in pole.GetCrossSections())
				{
					Electric.Common.API.CrossSection crossSection = (Electric.Common.API.CrossSection)crossSectionItem;
					FeatureItemCollection<Electric.Common.API.CrossSectionConductor> crossSectionConductors =
						crossSection.GetCrossSectionConductors();
					foreach (IFeatureItem crossSectionConductorItem in crossSectionConductors)
					{
						Electric.Common.API.CrossSectionConductor crossSectionConductor = (Electric.Common.API.CrossSectionConductor)crossSectionConductorItem;
						// Conductors already migrated have a null segment link and are skipped
						// here.
						if (crossSectionConductor.SegmentConductorFID != null)
						{
							MigrateCsConductor(crossSectionConductor, pole);
							migrated = true;
						}
					}
				}
				if (migrated)
				{
					SendUpdateInfoMessage(string.Format(Properties.Resources.UpdateMessageCrossSectionCompletePole, pole.FID));
				}
			}

			FeatureItemCollection<Electric.Common.API.Tower> towers = FeatureItem.Get<Electric.Common.API.Tower, Electric.Common.API.Tower, FeatureItemCollection<Electric.Common.API.Tower>>(TBConnection, "EL_TOWER");
			foreach (IFeatureItem item in towers)
			{
				Electric.Common.API.Tower tower = (Electric.Common.API.Tower)item;
				bool migrated = false;
				foreach (IFeatureItem crossSectionItem in tower.GetCrossSections())
				{
					Electric.Common.API.CrossSection crossSection = (Electric.Common.API.CrossSection)crossSectionItem;
					FeatureItemCollection<Electric.Common.API.CrossSectionConductor> crossSectionConductors =
						crossSection.GetCrossSectionConductors();
					foreach (IFeatureItem crossSectionConductorItem in crossSectionConductors)
					{
						Electric.Common.API.CrossSectionConductor crossSectionConductor = (Electric.Common.API.CrossSectionConductor)crossSectionConductorItem;
						if (crossSectionConductor.SegmentConductorFID != null)
						{
							MigrateCsConductor(crossSectionConductor, tower);
							migrated = true;
						}
					}
				}
				if (migrated)
				{
					SendUpdateInfoMessage(string.Format(Properties.Resources.UpdateMessageCrossSectionCompleteTower, tower.FID));
				}
			}

			// Deletion waits until all structures are done, so a segment conductor shared by
			// several cross sections is not removed while others still point to it.
			DeleteUnreferencedSegmentConductors();
		}

		private void DeleteUnreferencedSegmentConductors()
		{
			// Counts the EL_CS_CONDUCTOR rows whose FID_SEGMENT_CONDUCTOR still holds this FID.
			// For example, if one of two conductors sharing it was skipped with a warning, the
			// count is 1 and the segment conductor is kept.
			foreach (Electric.Common.API.SegmentConductor segmentConductor in segmentConductorsToDelete)
			{
				FeatureItemCollection<Electric.Common.API.CrossSectionConductor> references =
					FeatureItem.Get<Electric.Common.API.CrossSectionConductor, Electric.Common.API.CrossSectionConductor, FeatureItemCollection<Electric.Common.API.CrossSectionConductor>>(TBConnection, "EL_CS_CONDUCTOR", "FID_SEGMENT_CONDUCTOR", segmentConductor.FID);
				if (references.Count == 0)
				{
					segmentConductor.Delete();
				}
			}
		}

		/// <summary>
		/// Relinks one cross-section conductor. It needs a snappoint position number and an
		/// existing segment conductor; if either is missing, it logs a warning and leaves the
		/// record unchanged. Otherwise it finds or creates the pole or tower conductor, stores its
		/// FID, clears the segment link, saves, and queues the segment conductor for deletion.
		/// </summary>
		private void MigrateCsConductor(Electric.Common.API.CrossSectionConductor csConductor, Electric.Common.API.TransmissionFeatureItem transmissionFeatureItem)
		{
			if (csConductor.SegmentConductorFID == null)
			{
				return;
			}

			bool isPole = transmissionFeatureItem is Electric.Common.API.Pole;

			string warningDetail = null;
			// Null was excluded above, so the nullable value can be unwrapped here.
			long segmentConductorFid = (long)csConductor.SegmentConductorFID;
			Electric.Common.API.Snappoint snappoint = csConductor.GetSnappoint();
			// The position number is stored on a newly created pole or tower conductor, so
			// migration cannot go on without it.
			if (snappoint == null || snappoint.PositionNumber == null)
			{
				warningDetail = isPole ? Properties.Resources.WarningDetail_PositionNumberUnknownPole : Properties.Resources.WarningDetail_PositionNumberUnknownTower;
				warningDetail = string.Format(warningDetail, segmentConductorFid, transmissionFeatureItem.FID);
				WriteToLogfile(warningDetail);
				return;
			}
			long positionNumber = (long)snappoint.PositionNumber;

			Electric.Common.API.SegmentConductor segmentConductor = csConductor.GetSegmentConductor();
			if (segmentConductor == null)
			{
				warningDetail = isPole ? Properties.Resources.WarningDetail_SegmentConductorNotFoundPole : Properties.Resources.WarningDetail_SegmentConductorNotFoundTower;
				warningDetail = string.Format(warningDetail, csConductor.FID, transmissionFeatureItem.FID, segmentConductorFid);
				WriteToLogfile(warningDetail);
				return;
			}

			if (transmissionFeatureItem is Electric.Common.API.Pole)
			{
				Electric.Common.API.PoleConductor poleConductor;
				// When a record is reused, its pole FID and position number stay as they were at
				// creation; the current pole's values are not applied.
				if (!migratedSegmentConductorsToPoleConductors.TryGetValue(segmentConductor, out poleConductor))
				{
					poleConductor = Electric.Common.API.PoleConductor.CreateNew(TBConnection);
					poleConductor.PoleFID = transmissionFeatureItem.FID;
					poleConductor.ConductorFID = segmentConductor.ConductorFID;
					poleConductor.PositionNumber = positionNumber;
					// Inserted right away; its FID is then copied into every cross-section
					// conductor mapped to this segment conductor.
					poleConductor.Insert();

					migratedSegmentConductorsToPoleConductors.Add(segmentConductor, poleConductor);
				}
				csConductor.PoleConductorFID = poleConductor.FID;
			}
			else
			{
				Electric.Common.API.TowerConductor towerConductor;
				if (!migratedSegmentConductorsToTowerConductors.TryGetValue(segmentConductor, out towerConductor))
				{
					towerConductor = Electric.Common.API.TowerConductor.CreateNew(TBConnection);
					towerConductor.TowerFID = transmissionFeatureItem.FID;
					towerConductor.ConductorFID = segmentConductor.ConductorFID;
					towerConductor.PositionNumber = positionNumber;
					towerConductor.Insert();

					migratedSegmentConductorsToTowerConductors.Add(segmentConductor, towerConductor);
				}
				csConductor.TowerConductorFID = towerConductor.FID;
			}

			// Clearing the old link before Update drops this record from later passes and from the
			// reference count in DeleteUnreferencedSegmentConductors.
			csConductor.SegmentConductorFID = null;
			csConductor.Update();

			// Several cross-section conductors can share one segment conductor, so it is queued
			// only once.
			if (!segmentConductorsToDelete.Contains(segmentConductor))
			{
				segmentConductorsToDelete.Add(segmentConductor);
			}

			string message = isPole ? Properties.Resources.UpdateMessageCrossSectionConductorPole : Properties.Resources.UpdateMessageCrossSectionConductorTower;
			SendUpdateInfoMessage(string.Format(message, (long)segmentConductor.ConductorFID, transmissionFeatureItem.FID));
		}

		private void StartConditionValidate()
		{
			// Without jobs there is nothing to check.
			if (!TBConnection.IsJobEnabled)
			{
				return;
			}

			ICollection<Job> jobsNotInFinalState = TBConnection.Jobs.GetJobsNotInFinalState();
			// Any job not in a final state stops the update; the message lists each job's name and
			// ID.
			if (jobsNotInFinalState.Count > 0)
			{
				StringBuilder sb = new StringBuilder();
				foreach (Job job in jobsNotInFinalState)
				{
					sb.Append(string.Format(Properties.Resources.errorMsg_PendingOrOpenJobs01, job.Name, job.ID));
				}
				string msg = String.Format(Properties.Resources.errorMsg_ThereArePendingOrOpenJobs0, sb);
				throw new Autodesk.Map.IM.Update.StructureUpdateException(msg);
			}

			// The last check is delegated to the merge helper that later merges the migration job.
			MergeJobToLiveHelper.ValidateOpenToLivePath();
		}

		private void MigrateCrossSectionsInJob()
		{
			// The current selection is kept so it can be restored. The new job is added, selected
			// and given its perimeter before any edit, so that MigrateCrossSections writes into
			// it.
			Job oldSelectedJob = TBConnection.Jobs.Selected;
			Job job = CreateMigrationJob();
			TBConnection.Jobs.AddJob(job);
			TBConnection.Jobs.SetSelectedJob(job);
			job.SetJobPerimeter();

			try
			{
				MigrateCrossSections();

				// Merging happens only after the relinking and the deletions have all succeeded.
				MergeJobToLiveHelper.MergeOpenJobToLive(job);
			}
			catch (System.Exception e)
			{
				// On failure the migration job is moved to a delete state and the error is logged
				// before it is rethrown.
				DeleteJob(job);
				WriteToLogfile(e.Message);
				throw;
			}
			finally
			{
				// Always restores the previous job selection and removes the temporary template;
				// by this point the template exists, because CreateMigrationJob created it.
				TBConnection.Jobs.SetSelectedJob(oldSelectedJob);
				TBConnection.JobTemplates.Delete(MigrationJobTemplate);
			}
		}

		private JobTemplate migrationJobTemplate;
		/// <summary>
		/// Created once, with the first free name; it includes every job-enabled feature class of
		/// every topic, so the migration job can edit all of them.
		/// </summary>
		private JobTemplate MigrationJobTemplate
		{
			get
			{
				if (migrationJobTemplate == null)
				{
					migrationJobTemplate = new JobTemplate(TBConnection);
					int count = 0;
					string name = "MigrationJobTemplate";
					// For example, if "MigrationJobTemplate" and "MigrationJobTemplate_1" both
					// exist, count rises to 2 and the name becomes "MigrationJobTemplate_2".
					while (TBConnection.JobTemplates.Contains(name))
					{
						name =string.Format("MigrationJobTemplate_{0}", ++count);
					}
					migrationJobTemplate.Name = name;
					TBConnection.JobTemplates.Add(migrationJobTemplate);

					foreach (Topic topic in TBConnection.Topics)
					{
						foreach (FeatureClass featureClass in topic.FeatureClasses)
						{
							if (featureClass.IsJobEnabled)
							{
								migrationJobTemplate.AddFeatureClass(featureClass);
							}
						}
					}
				}
				return migrationJobTemplate;
			}
		}

		/// <summary>
		/// Uses the same numbered-suffix naming as the template, with IsJobNameValid as the test.
		/// The job is only built here; the caller adds and selects it.
		/// </summary>
		private Job CreateMigrationJob()
		{
			int count = 0;
			string jobName = "MigrationJob";
			while (!IsJobNameValid(jobName))
			{
				jobName = string.Format("MigrationJob_{0}", ++count);
			}

			Job job = new Job(TBConnection, MigrationJobTemplate);
			job.Name = jobName;

			SendUpdateInfoMessage(Properties.Resources.UpdateMessageMigrationJobCreated);
			return job;
		}

		private bool IsJobNameValid(string name)
		{
			// A name is free when looking it up by name returns null.
			return TBConnection.Jobs[name] == null;
		}

		/// <summary>
		/// Picks the first job state flagged as a delete state and moves the job into it with empty
		/// parameters. It throws if no such state exists or the change is refused.
		/// </summary>
		private void DeleteJob(Job job)
		{
			JobState deleteState = null;
			foreach (JobState jobState in TBConnection.JobStates)
			{
				if (jobState.DeleteState)
				{
					deleteState = jobState;
					break;
				}
			}
			if (deleteState == null)
			{
				throw new Autodesk.Map.IM.Update.StructureUpdateException(string.Format(Properties.Resources.exception_cantFind0JobState, "DELETE"));
			}
			if (!job.ChangeState(deleteState, new Hashtable(0)))
			{
				throw new Autodesk.Map.IM.Update.StructureUpdateException(string.Format(Properties.Resources.exception_changeJobState0Failed1, job.Name, "DELETE"));
			}
		}

		private DirectoryInfo GetLogDirectory()
		{
			// The code expects the directory of the code-base URI to start with "file:\".
			// Stripping those six characters leaves a local folder, and the log goes into its
			// sibling "log" folder; otherwise it falls back to "\log" on the current drive.
			string execpath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
			DirectoryInfo logDirectory;
			if (execpath.StartsWith("file:\\", StringComparison.Ordinal))
			{
				logDirectory = new DirectoryInfo(execpath.Substring(6) + "\\..\\log");
			}
			else
			{
				logDirectory = new DirectoryInfo("\\log");
			}

			if (!logDirectory.Exists)
			{
				logDirectory.Create();
			}

			return logDirectory;
		}

		private void OpenLogfile()
		{
			absoluteLogfilePath = string.Format("{0}\\{1}", GetLogDirectory().FullName, LOG_FILE_NAME);
			// An existing log is truncated, so the file holds only this run. ReadWrite sharing
			// lets the editor open it while the writer is still open.
			if (File.Exists(absoluteLogfilePath))
			{
				logFile = new StreamWriter(new FileStream(absoluteLogfilePath, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite));
			}
			else
			{
				logFile = new StreamWriter(new FileStream(absoluteLogfilePath, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite));
			}
		}

		private void WriteToLogfile(string message)
		{
			if (logFile == null)
			{
				OpenLogfile();
			}

			// Each line has a UTC timestamp and is flushed at once, so the content is on disk
			// before the file is shown or if the run fails.
			logFile.WriteLine(string.Format("{0} {1}", System.DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"), message));
			logFile.Flush();
		}

		private void CloseLogfile()
		{
			if (logFile != null)
			{
				logFile.Close();
				logFile.Dispose();
				logFile = null;
			}
		}

		/// <summary>
		/// Opens the log with the shell's default program for the file, and only when something was
		/// logged; the writer is then closed.
		/// </summary>
		private void OpenLogfileInEditor()
		{
			if (!string.IsNullOrEmpty(absoluteLogfilePath))
			{
				using (Process p = new Process())
				{
					p.StartInfo.FileName = absoluteLogfilePath;
					p.StartInfo.UseShellExecute = true;
					p.Start();
					CloseLogfile();
				}
			}
		}

		private ResourceManager _resourcesManager;
		private Electric.Common.DataModel.MergeJobToLiveHelper mergeJobToLiveHelper;

		/// <summary>
		/// Looks the key up in the DBResources set named after this class's namespace, using the
		/// culture of the module's Properties.Resources. The manager is built once; a missing key
		/// yields null.
		/// </summary>
		private string GetString(string englishName)
		{
			string str;
			if (_resourcesManager == null)
			{
				Type type = GetType();
				_resourcesManager = new ResourceManager(type.Namespace + ".DBResources", type.Assembly);
			}
			str = _resourcesManager.GetString(englishName, Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.Culture);
			return str;
		}
	}
}
