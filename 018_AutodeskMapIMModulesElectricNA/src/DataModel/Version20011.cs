/*
 * Upgrades an electric data model to structure version 2.0.11 and migrates the existing
 * cross-section data to fit it. UpdateStructure runs fixed steps in order: it checks start
 * conditions, adds the new columns, feature class and relations, and extends the snappoint
 * reference records. It then renumbers the snappoints of each cross-section and duct template and
 * migrates every template instance and inner record. When jobs are enabled, the instance migration
 * runs inside a generated job that is merged to live. Problems with single records go to a
 * UTC-timestamped log file and are skipped, that file opens in the shell when the update ends, and
 * the now-unneeded columns are dropped last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Util;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Update step for structure version 2.0.11. One instance holds lazily built caches (template
    /// ID lists, the feature group list, the migration job template, the merge helper) and the open
    /// log writer, so its private steps share state and must run in the order UpdateStructure gives
    /// them.
    /// </summary>
    public class Version20011 : DocumentStructureUpdateVersionBase
    {
        #region const

        /// <summary>
        /// ID_SNAPPOINT_TYPE value that UpdateSnappointAttribute maps to IS_ASSIGNED = false; every
        /// other value, and a null value, maps to true.
        /// </summary>
        private const long SNAPPOINT_TYPE_UNEXACTLY_LOCATED = 3;
        private const string ATTR_ORIENTATION = "ORIENTATION";
        private const string ATTR_LABEL_DEF_ID = "LABEL_DEF_ID";
        /// <summary>
        /// File name inside the log directory; OpenLogfile truncates an existing file, so each run
        /// starts a fresh log.
        /// </summary>
        private const string LOG_FILE_NAME = "Autodesk.Map.IM.StructureUpdate.MigrateCrossSection.txt";

        #endregion

        #region field

        /// <summary>
        /// Opened on the first WriteToLogfile call and closed only by CloseLogfile, which
        /// OpenLogfileInEditor calls after launching the file.
        /// </summary>
        private StreamWriter logFile;
        /// <summary>
        /// Set only when the log file is opened, so it stays null when nothing was logged and
        /// OpenLogfileInEditor then shows nothing.
        /// </summary>
        private string absoluteLogfilePath;
        private ResourceManager _resourcesManager;
        private FeatureGroupList featureGroupList;
        /// <summary>
        /// ID of the job template created by MigrationJobTemplate; the template is looked up again
        /// by this ID on each later access.
        /// </summary>
        private long? migrationJobTemplateId;
        /// <summary>
        /// Distinct template IDs used by segments and segment models, filled once by CsTemplateIDs;
        /// MigrateTemplates reads this field directly after the property has filled it.
        /// </summary>
        private List<long> csTemplateIDs;
        private List<long> ductTemplateIDs;
        /// <summary>
        /// Created on first use and shared by StartConditionValidate (path check) and
        /// MigrateTemplateInstancesInJob (merge), so both use the same helper instance.
        /// </summary>
        private MergeJobToLiveHelper mergeJobToLiveHelper;

        #endregion

        #region Property

        /// <summary>
        /// Feature group list of the connection, built once and reused by both instance migrations
        /// and MoveElementsOnUnassignedSnappoint.
        /// </summary>
        [NotNull]
        private FeatureGroupList FeatureGroupList
        {
            get
            {
                if (this.featureGroupList == null)
                {
                    this.featureGroupList = new FeatureGroupList(TBConnection);
                }
                return featureGroupList;
            }
        }

        /// <summary>
        /// Creates a job template on first access and caches its ID. The name is
        /// "MigrationJobTemplate", or "MigrationJobTemplate_1", "_2" and so on for the first free
        /// name; every job-enabled feature class of every topic is added, so the migration job can
        /// edit all of them.
        /// </summary>
        [NotNull]
        private JobTemplate MigrationJobTemplate
        {
            get
            {
                if (!this.migrationJobTemplateId.HasValue)
                {
                    JobTemplate migrationJobTemplate = new JobTemplate(this.TBConnection);

                    // The loop has no upper bound and ends only at the first name the connection
                    // does not already hold; for example, with the base name and "_1" taken it
                    // settles on "MigrationJobTemplate_2".
                    for (int i = 0; ; i++)
                    {
                        string name = (i == 0) ? "MigrationJobTemplate" : string.Format("MigrationJobTemplate_{0}", i);
                        if (!this.TBConnection.JobTemplates.Contains(name))
                        {
                            migrationJobTemplate.Name = name;
                            break;
                        }
                    }
                    // The template is added to the connection before the feature classes are
                    // attached to it.
                    this.TBConnection.JobTemplates.Add(migrationJobTemplate);

                    foreach (Topic topic in this.TBConnection.Topics)
                    {
                        foreach (FeatureClass fc in topic.FeatureClasses)
                        {
                            if (fc.IsJobEnabled == true)
                            {
                                migrationJobTemplate.AddFeatureClass(fc);
                            }
                        }
                    }
                    // Later accesses skip the creation block and fetch the template by this ID, so
                    // a second template is never created during one run.
                    this.migrationJobTemplateId = migrationJobTemplate.ID;
                }
                return this.TBConnection.JobTemplates[this.migrationJobTemplateId.Value];
            }
        }

        /// <summary>
        /// Collects, once, the distinct FID_TEMPLATE values of EL_SEGMENT and EL_SEGMENT_MODEL;
        /// GetTemplateIDs skips IDs already in the list, so a template used by both classes appears
        /// only once.
        /// </summary>
        [NotNull]
        private List<long> CsTemplateIDs
        {
            get
            {
                if (this.csTemplateIDs == null)
                {
                    this.csTemplateIDs = new List<long>();

                    FeatureClass segment = TBConnection.FeatureClasses.Get("EL_SEGMENT");
                    GetTemplateIDs(segment, this.csTemplateIDs, "FID_TEMPLATE");

                    FeatureClass model = TBConnection.FeatureClasses.Get("EL_SEGMENT_MODEL");
                    GetTemplateIDs(model, this.csTemplateIDs, "FID_TEMPLATE");
                }
                return this.csTemplateIDs;
            }
        }

        /// <summary>
        /// Collects, once, the distinct FID_TEMPLATE values of EL_DUCT and EL_DUCT_MODEL. An ID may
        /// also be in CsTemplateIDs; MigrateTemplates skips such IDs, while MigrateInnerData visits
        /// them twice.
        /// </summary>
        [NotNull]
        private List<long> DuctTemplateIDs
        {
            get
            {
                if (this.ductTemplateIDs == null)
                {
                    this.ductTemplateIDs = new List<long>();

                    FeatureClass duct = TBConnection.FeatureClasses.Get("EL_DUCT");
                    GetTemplateIDs(duct, this.ductTemplateIDs, "FID_TEMPLATE");

                    FeatureClass model = TBConnection.FeatureClasses.Get("EL_DUCT_MODEL");
                    GetTemplateIDs(model, this.ductTemplateIDs, "FID_TEMPLATE");
                }

                return this.ductTemplateIDs;
            }
        }

        /// <summary>
        /// Created lazily with this update object as its owner.
        /// </summary>
        [NotNull]
        private MergeJobToLiveHelper MergeJobToLiveHelper
        {
            get
            {
                if (this.mergeJobToLiveHelper == null)
                {
                    this.mergeJobToLiveHelper = new MergeJobToLiveHelper(this);
                }

                return this.mergeJobToLiveHelper;
            }
        }

        #endregion

        #region methods for log

        /// <summary>
        /// Finds the log folder and creates it when it does not exist.
        /// </summary>
        private DirectoryInfo GetLogDirectory()
        {
            DirectoryInfo logDir; 

            // The assembly code base is a file URI, so its directory name begins with a "file:\"
            // prefix instead of a plain drive path.
            string baseDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

            // Removing the six-character "file:\" prefix leaves a local path; for example
            // "file:\C:\app\bin" becomes "C:\app\bin\..\log", a log folder beside the assembly
            // folder.
            if (baseDir.StartsWith("file:\\", StringComparison.Ordinal))
            {
                logDir = new DirectoryInfo(baseDir.Substring(6) + "\\..\\log");
            }
            else
            {
                // Without the prefix the folder is "\log" at the root of the current drive.
                logDir = new DirectoryInfo("\\log");
            }

            if (logDir.Exists == false)
            {
                logDir.Create();
            }

            return logDir;
        }

        /// <summary>
        /// Opens the log file for writing, truncating an existing file and creating a missing one;
        /// FileShare.ReadWrite lets an editor open the file while this writer still holds it.
        /// </summary>
        private void OpenLogfile()
        {
            this.absoluteLogfilePath = string.Format("{0}\\{1}", this.GetLogDirectory().FullName, LOG_FILE_NAME);
            if (File.Exists(this.absoluteLogfilePath))
            {
                this.logFile = new StreamWriter(new FileStream(this.absoluteLogfilePath, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite));
            }
            else
            {
                this.logFile = new StreamWriter(new FileStream(this.absoluteLogfilePath, FileMode.CreateNew, FileAccess.Write, FileShare.ReadWrite));
            }
        }

        /// <summary>
        /// Writes one line with a UTC timestamp in "yyyy-MM-dd HH:mm:ss" form, opening the file on
        /// first use.
        /// </summary>
        private void WriteToLogfile(string message)
        {
            if (this.logFile == null)
            {
                this.OpenLogfile();
            }

            this.logFile.WriteLine(string.Format("{0} {1}", DateTime.Now.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss"), message));
            // Flushing after each line keeps everything logged so far on disk even when the update
            // then throws.
            this.logFile.Flush();
        }

        /// <summary>
        /// Closes and releases the writer; the null check makes repeated calls harmless, and the
        /// next WriteToLogfile would reopen and truncate the file.
        /// </summary>
        private void CloseLogfile()
        {
            if (this.logFile != null)
            {
                this.logFile.Close();
                this.logFile.Dispose();
                this.logFile = null;
            }
        }

        /// <summary>
        /// Opens the log through the shell's default handler for its extension, but only when
        /// something was logged during the run.
        /// </summary>
        private void OpenLogfileInEditor()
        {
            if (!string.IsNullOrEmpty(this.absoluteLogfilePath))
            {
                using (Process process = new Process())
                {
                    process.StartInfo.FileName = this.absoluteLogfilePath;
                    // UseShellExecute is needed to open a document file rather than run an
                    // executable.
                    process.StartInfo.UseShellExecute = true;
                    process.Start();

                    // The writer is closed only after the process has started; because the file
                    // was opened with FileShare.ReadWrite, the editor can open it anyway.
                    this.CloseLogfile();
                }
            }
        }

        #endregion

        #region implement DocumentStructureUpdateVersionBase

        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 11); }
        }

        public override string Commentary
        {
            get { return Resources.Version20011Description; }
        }

        /// <summary>
        /// Always true, so this version step always runs when the updater reaches it.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        /// <summary>
        /// Runs the whole migration. Schema changes come before any data is touched, and template
        /// definitions are renumbered before their instances read those numbers. Any exception is
        /// logged and rethrown, and the log opens whatever the outcome.
        /// </summary>
        public override void UpdateStructure()
        {
            try
            {
                // Fails early, before any change, when jobs are still open or pending.
                this.StartConditionValidate();
                this.UpdateDataModel();
                this.UpdateSnappointReferenceRecords();

                // Templates are migrated before instances because instance migration copies
                // POSITION_NUMBER and IS_ASSIGNED from the template reference rows filled here.
                this.MigrateTemplates();
                // With jobs enabled, instance changes go through a migration job that is merged to
                // live; otherwise they are written directly.
                if (this.TBConnection.IsJobEnabled)
                {
                    this.MigrateTemplateInstancesInJob();
                }
                else
                {
                    this.MigrateTemplateInstances();
                }
            }
            catch (System.Exception e)
            {
                // Only the message is logged; the original exception is rethrown unchanged to the
                // caller.
                this.WriteToLogfile(e.Message);
                throw;
            }
            finally
            {
                // Runs on success and on failure, so the user always sees the collected warnings
                // when any were logged.
                this.OpenLogfileInEditor();
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Runs MigrateTemplateInstances inside a newly created job and merges it to live. On
        /// failure the job is moved to a delete state; in all cases the previously selected job is
        /// selected again and the migration job template is removed.
        /// </summary>
        private void MigrateTemplateInstancesInJob()
        {
            // Remembered so the user's selection can be restored in the finally block.
            Job selectedJob = this.TBConnection.Jobs.Selected;
            Job migrationJob = this.CreateMigrationJob();

            // The job must be added and selected before MigrateTemplateInstances, so the edits
            // made there are recorded in this job.
            this.TBConnection.Jobs.AddJob(migrationJob);
            this.TBConnection.Jobs.SetSelectedJob(migrationJob);

            // The job perimeter is set before any edit is made.
            migrationJob.SetJobPerimeter();

            // The job is merged only when every migration step has succeeded; any exception leaves
            // the merge out.
            try
            {
                //migrating template instances
                this.MigrateTemplateInstances();

                //Merge job to live
                this.MergeJobToLiveHelper.MergeOpenJobToLive(migrationJob);
            }
            catch (System.Exception e)
            {
                //delete job if there was an error
                this.DeleteJob(migrationJob);
                // The message is written here before rethrowing, because the outer handler in
                // UpdateStructure only sees the exception afterwards.
                this.WriteToLogfile(e.Message);
                throw;
            }
            finally
            {
                // Restores the selection even after a failed merge or a failed delete.
                this.TBConnection.Jobs.SetSelectedJob(selectedJob);

                // The template accessor returns the cached template created for this run, so only
                // that template is deleted.
                this.TBConnection.JobTemplates.Delete(this.MigrationJobTemplate);
            }
        }

        /// <summary>
        /// Performs all instance-level migration steps. UpdateSnappointAttribute must read
        /// ID_SNAPPOINT_TYPE and MigrateInnerData must read FID_CS_DUCT and POSITION_NUMBER of
        /// cross-section conductors before RemoveRedundantColumns drops those columns; the views
        /// are rebuilt last so they match the final columns.
        /// </summary>
        private void MigrateTemplateInstances()
        {
            //Fill out the 'Assigned' field of Snappoint
            this.UpdateSnappointAttribute();

            //Migrate the Template instances of cross sections
            this.MigrateCsTemplateInstances();

            //Migrate the Template instances of ducts
            this.MigrateDuctTemplateInstances();

            //Migrate the inner data
            this.MigrateInnerData();

            //Move the elements on unassigned Snappoints into the correct direction
            this.MoveElementsOnUnassignedSnappoint();

            //Remove the redundant columns
            this.RemoveRedundantColumns();

            //create or refresh the views
            CreateOrReplaceViews.CreateOrUpdate(this);
        }

        /// <summary>
        /// Check if there is a job with the given name already existed
        /// </summary>
        /// <param name="name">job name</param>
        /// <returns>true if the given name is valid</returns>
        private bool ValidJobName(string name)
        {
            // Returns true only when no existing job has exactly this name (case-sensitive string
            // Equals); the flag holds "name already taken" and is negated on return.
            bool valid = false;
            foreach (Job job in this.TBConnection.Jobs)
            {
                if (job.Name.Equals(name))
                {
                    valid = true;
                    break;
                }
            }

            return !valid;
        }

        /// <summary>
        /// Builds a job named "MigrationJob" or the first free "MigrationJob_n", based on the
        /// migration job template; the caller must add the job to the connection.
        /// </summary>
        [NotNull]
        private Job CreateMigrationJob()
        {
            int i = 0;
            string name = "MigrationJob";

            // Counts up from 1; for example, with "MigrationJob" and "MigrationJob_1" in use the
            // loop settles on "MigrationJob_2".
            while (!ValidJobName(name))
                name = string.Format("MigrationJob_{0}", ++i);

            // Reading MigrationJobTemplate here creates that template when this run has not
            // created it yet.
            Job job = new Job(this.TBConnection, this.MigrationJobTemplate) { Name = name };

            SendUpdateInfoMessage(Resources.UpdateMessageMigrationJobCreated);

            return job;
        }

        /// <summary>
        /// Checks, only for job-enabled connections, that no job is outside a final state and that
        /// the merge helper accepts the path from open to live; otherwise throws
        /// StructureUpdateException.
        /// </summary>
        private void StartConditionValidate()
        {
            if (!this.TBConnection.IsJobEnabled)
            {
                return;
            }

            // Each job not in a final state adds its name and ID to one message, so the exception
            // lists every blocking job at once.
            var jobsNotInFinalState = this.TBConnection.Jobs.GetJobsNotInFinalState();
            if (jobsNotInFinalState.Count > 0)
            {
                StringBuilder jobInfo = new StringBuilder();
                foreach (Job job in jobsNotInFinalState)
                {
                    jobInfo.Append(string.Format(Resources.errorMsg_PendingOrOpenJobs01, job.Name, job.ID));
                }

                string exceptionMsg = string.Format(Resources.errorMsg_ThereArePendingOrOpenJobs0, jobInfo);
                throw new StructureUpdateException(exceptionMsg);
            }

            // Runs only when no jobs are pending, so the path check is never reached while jobs
            // block the update.
            this.MergeJobToLiveHelper.ValidateOpenToLivePath();
        }

        /// <summary>
        /// Moves a job into the first job state flagged as a delete state; it throws when no such
        /// state exists or when the state change is refused.
        /// </summary>
        private void DeleteJob(Job job)
        {
            JobState deleteState = null;
            // The first state with DeleteState set is used; any later delete states are ignored.
            foreach (JobState jobState in this.TBConnection.JobStates)
            {
                if (jobState.DeleteState == true)
                {
                    deleteState = jobState;
                    break;
                }
            }

            if (deleteState == null)
            {
                throw new StructureUpdateException(
                    string.Format(Resources.exception_cantFind0JobState, "DELETE"));
            }

            // An empty Hashtable is passed as the extra parameters of the state change.
            if (!job.ChangeState(deleteState, new Hashtable(0)))
            {
                throw new StructureUpdateException(
                    string.Format(Resources.exception_changeJobState0Failed1, job.Name, "DELETE"));
            }
        }

        /// <summary>
        /// Migrate the templates of Cross Sections and Ducts
        /// </summary>
        private void MigrateTemplates()
        {
            // Cross-section templates come first; a missing template is logged with its ID and
            // skipped rather than stopping the update.
            foreach (long templateID in this.CsTemplateIDs)
            {
                Template crossSectionTemplate = this.TBConnection.Templates[templateID];
                if (null == crossSectionTemplate)
                {
                    string temp = string.Format(Resources.WarningTitle_FailMigrateTemplate0, templateID);
                    temp += string.Format(Resources.WarningDetail_FailFindTemplateDefinition0, templateID);
                    this.WriteToLogfile(temp);
                    continue;
                }

                this.MigrateTemplate(crossSectionTemplate);
            }
            // Duct templates that are also cross-section templates were migrated by the first loop
            // and are skipped, so no template is renumbered twice.
            foreach (long templateID in this.DuctTemplateIDs)
            {
                // The field can be used directly because the loop above has already filled it
                // through CsTemplateIDs.
                if (!this.csTemplateIDs.Contains(templateID))
                {
                    Template ductTemplate = this.TBConnection.Templates[templateID];
                    if (null == ductTemplate)
                    {
                        string temp = string.Format(Resources.WarningTitle_FailMigrateTemplate0, templateID);
                        temp += string.Format(Resources.WarningDetail_FailFindTemplateDefinition0, templateID);
                        this.WriteToLogfile(temp);
                        continue;
                    }

                    MigrateTemplate(ductTemplate);
                }
            }
        }

        /// <summary>
        /// Numbers the snappoints of one template. It first makes sure each snappoint template
        /// feature has its own reference row, maps snappoint positions through the cross-section
        /// origin, splits them by IS_ASSIGNED and writes a POSITION_NUMBER for each group.
        /// </summary>
        private void MigrateTemplate(Template template)
        {
            if (null == template)
            {
                throw new ArgumentNullException("template");
            }

            // Must run first: it creates missing reference rows, which GetSnappointRefrenceRow
            // below relies on.
            this.UpdateTemplateRefenceRow(template);

            // The first EL_CS_ORIGIN template feature supplies the origin point of the
            // cross-section.
            FeatureClass csOriginFc = this.TBConnection.FeatureClasses.Get("EL_CS_ORIGIN");
            Point csOriginPoint = null;
            foreach (TemplateFeature tf in template.Features)
            {
                if (tf.FeatureClassID == csOriginFc.ID)
                {
                    csOriginPoint = tf.RelativeGeometry as Point;
                    break;
                }
            }

            // A template without an origin feature, or with a non-point origin geometry, uses (0,
            // 0, 0) as origin.
            if (null == csOriginPoint)
            {
                csOriginPoint = new Point(0.0, 0.0, 0.0);
            }

            // Converts the relative template geometry into feature geometry around the origin with
            // a quarter-turn orientation, so the points handed to the numbering helpers are in
            // feature coordinates.
            GeometryTransformation mapCsTransform = GeometryTransformation.ToFeatureGeometry(csOriginPoint, new MathOrientation(Math.PI / 2, false));

            // Keyed by transformed point; the values map each numbered point back to its template
            // feature.
            Dictionary<Point, TemplateFeature> snappointsAssignedDictionary = new Dictionary<Point, TemplateFeature>(template.Features.Count);
            Dictionary<Point, TemplateFeature> snappointsUnassignedDictionary = new Dictionary<Point, TemplateFeature>(template.Features.Count);

            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            foreach (TemplateFeature tempSnappointTemplateFeature in template.Features)
            {
                //Find the snappoint in the cross section
                if (tempSnappointTemplateFeature.FeatureClassID == snappointFc.ID)
                {
                    // Snappoints whose transformed geometry is not a point are left out of both
                    // groups and get no number.
                    Point point = mapCsTransform.Transform(tempSnappointTemplateFeature.RelativeGeometry) as Point;
                    if (null != point)
                    {
                        ReferenceRow snappointRefRecord = this.GetSnappointRefrenceRow(tempSnappointTemplateFeature);
                        // A reference row without an IS_ASSIGNED attribute puts its snappoint in
                        // neither group, so it keeps its old position number.
                        Attribute isAssignedAttr = snappointRefRecord.ReferenceAttributes["IS_ASSIGNED"];
                        if (isAssignedAttr != null)
                        {
                            if (isAssignedAttr.ValueBool)
                            {
                                snappointsAssignedDictionary.Add(point, tempSnappointTemplateFeature);
                            }
                            else
                            {
                                snappointsUnassignedDictionary.Add(point, tempSnappointTemplateFeature);
                            }
                        }
                    }
                }
            }

            //Number all the snappoints that are assigned, and write the number to the reference records of the snappoint
            if (snappointsAssignedDictionary.Count > 0)
            {
                // Assigned and unassigned snappoints are numbered separately by TemplateHelper,
                // each call returning one number per point.
                Dictionary<Point, long> snappointPositionNumberDictionary = TemplateHelper.NumberAssignedPoint(snappointsAssignedDictionary.Keys);
                foreach (Point p in snappointPositionNumberDictionary.Keys)
                {
                    TemplateFeature tf = snappointsAssignedDictionary[p];
                    this.SetAttriPositionNumber(tf, snappointPositionNumberDictionary[p]);
                }
            }

            //Number all the snappoints that are unassigned, and write the number to the reference records of the snappoint
            if (snappointsUnassignedDictionary.Count > 0)
            {
                // Unassigned snappoints use the helper's separate numbering for unassigned points.
                Dictionary<Point, long> snappointPositionNumberDictionary = TemplateHelper.NumberUnassignedPoint(snappointsUnassignedDictionary.Keys);
                foreach (Point p in snappointPositionNumberDictionary.Keys)
                {
                    TemplateFeature tf = snappointsUnassignedDictionary[p];
                    this.SetAttriPositionNumber(tf, snappointPositionNumberDictionary[p]);
                }
            }

            SendUpdateInfoMessage(string.Format(Resources.UpdateMessageTemplate0Migrated, template.ID));
        }

        /// <summary>
        /// Makes sure each snappoint template feature of a template links to its own reference row
        /// and that the row's IS_ASSIGNED is filled. A missing row is created and logged; a row
        /// already used by an earlier snappoint of the same template is replaced by a new one, so
        /// later position numbers do not overwrite each other.
        /// </summary>
        private void UpdateTemplateRefenceRow(Template template)
        {
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            List<long> snRefIDs = new List<long>(template.Features.Count);

            foreach (TemplateFeature tempSnappointTemplateFeature in template.Features)
            {
                //Find the snappoint
                if (tempSnappointTemplateFeature.FeatureClassID == snappointFc.ID)
                {
                    //Get the refence row of this snappoint  
                    ReferenceRow referenceRow = this.GetSnappointRefrenceRow(tempSnappointTemplateFeature);
                    // A null row means the feature has no reference record ID or the ID matches no
                    // snappoint reference row.
                    if (null == referenceRow)
                    {
                        //Create this refrence row
                        referenceRow = this.CreateSnappointReferenceRow();

                        //Set the link to the snappoint
                        tempSnappointTemplateFeature.ReferenceRecordID = referenceRow.ID;
                        tempSnappointTemplateFeature.Update();

                        string temp = string.Format(Resources.WarningTitle_WrongRefRecordOfTempFeature01, tempSnappointTemplateFeature.ID, template.ID) + Resources.WarningDetail_CreateADefaultRefRecord;
                        this.WriteToLogfile(temp);
                    }

                    // A newly created row has a new ID, so it reaches the else branch and is
                    // recorded; only a row shared with an earlier snappoint is replaced here.
                    if (snRefIDs.Contains(referenceRow.ID))
                    {
                        referenceRow = this.CreateSnappointReferenceRow();

                        tempSnappointTemplateFeature.ReferenceRecordID = referenceRow.ID;
                        tempSnappointTemplateFeature.Update();
                    }
                    else
                    {
                        snRefIDs.Add(referenceRow.ID);
                    }

                    //Update the attribute values of the refrence row
                    Attribute attr = referenceRow.ReferenceAttributes["IS_ASSIGNED"];
                    // Only an empty IS_ASSIGNED is filled, from the feature's Instantiate flag;
                    // values already present are kept.
                    if (attr != null && attr.IsDBNull == true)
                    {
                        attr.Value = tempSnappointTemplateFeature.Instantiate;
                        attr.Update();
                        referenceRow.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a reference row name that is not yet used by the feature's class, from the
        /// resource format, the class name and a counter.
        /// </summary>
        private String GetNewReferenceRecordName(Feature feature)
        {
            // The counter starts at the current row count of the table and is raised before each
            // try; with 4 rows the first name tried uses 5, then 6, until ExistsReferenceRow
            // returns false.
            long refRowCount = this.TBConnection.ReferenceRows[feature.Table].Count;
            String refRowName;

            do
            {
                ++refRowCount;
                refRowName = String.Format(CultureInfo.CurrentCulture, Resources.DefaultReferenceRecordName, feature.FeatureClass.Name, refRowCount);
            }
            while (this.TBConnection.ReferenceRows.ExistsReferenceRow(feature.FeatureClass, refRowName));

            return refRowName;
        }

        /// <summary>
        /// Returns the reference row whose ID equals the template feature's reference record ID,
        /// searching the rows of the feature's own class; returns null when the ID is unset or no
        /// row matches.
        /// </summary>
        private ReferenceRow GetSnappointRefrenceRow(TemplateFeature templateFeature)
        {
            FeatureClass snappoint = this.TBConnection.FeatureClasses.Get(templateFeature.FeatureClassID);
            if (templateFeature.ReferenceRecordID.HasValue == true)
            {
                foreach (ReferenceRow row in this.TBConnection.ReferenceRows[snappoint])
                {
                    if (row.ID == templateFeature.ReferenceRecordID.Value)
                    {
                        return row;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Get all the attributes for creating a refrence row of Snappoint
        /// </summary>
        /// <returns></returns>
        private List<Attribute> GetSnappointReferenceAttributes()
        {
            // get the attributes usually required to be included in a reference record for the passed feature class topology
            FeatureClass snppointFeatureClass = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            // A new feature object is used only to read its attribute set and to match attributes
            // against relations.
            Feature newFeature = snppointFeatureClass.CreateFeature();
            List<Attribute> attributes = new List<Attribute>(snppointFeatureClass.Attributes.Count);

            // Maps each snappoint attribute to every relation in which the snappoint class is the
            // child, so attributes that point to other tables can be recognised.
            MultiHashMap<Attribute, Relation, List<Relation>> attrRelations = new MultiHashMap<Attribute, Relation, List<Relation>>(ContainerManipulators.ListManipulator<Relation>.Instance);
            foreach (Relation relation in this.TBConnection.Relations[snppointFeatureClass.Name])
            {
                if (relation.ChildFeatureClass == snppointFeatureClass)
                {
                    attrRelations.AddValue(newFeature.Attributes.Get(relation.ChildColumnName), relation);
                }
            }

            Attribute attrOrientation = newFeature.Attributes.Get(ATTR_ORIENTATION);

            ICollection<Relation> relations;
            foreach (Attribute attribute in newFeature.Attributes)
            {
                if (attrRelations.TryGetValue(attribute, out relations))
                {
                    bool isRefAttr = false;
                    foreach (Relation relation in relations)
                    {
                        // An attribute with at least one relation whose parent is not a domain
                        // table refers to another record and is left out; attributes related only
                        // to domains stay in.
                        if (!this.TBConnection.Domains.Contains(relation.ParentTableName))
                        {
                            isRefAttr = true;
                            break;
                        }
                    }
                    if (isRefAttr)
                    {
                        continue;
                    }
                }
                // Primary keys, the geometry and ORIENTATION are always left out of a reference
                // row.
                if ((!attribute.IsPrimaryKey))
                {
                    if (attribute == newFeature.Attributes.Geometry || attribute == attrOrientation)
                    {
                        continue;
                    }

                    // System attributes are left out, except LABEL_DEF_ID when the snappoint class
                    // is a label class.
                    if ((!attribute.IsSystemAttribute) ||
                        // LABEL_DEF_ID is a column of label classes only in this version.
                        (snppointFeatureClass.Type == FeatureClassType.Label && attribute.Name == ATTR_LABEL_DEF_ID))
                    {
                        attributes.Add(attribute);
                    }
                }
            }
            return attributes;
        }

        /// <summary>
        /// Create a refrence row for a Snappoint
        /// </summary>
        /// <returns>the new reference row that is created</returns>
        private ReferenceRow CreateSnappointReferenceRow()
        {
            // Creates and stores a public reference row for EL_SNAPPOINT with a unique name and
            // the attributes from GetSnappointReferenceAttributes; it is used when a snappoint
            // template feature has no row of its own or shares one.
            FeatureClass snappointFeatureClass = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            Feature newFeature = snappointFeatureClass.CreateFeature();

            // The row is built for the table of a new snappoint feature, so it belongs to the
            // EL_SNAPPOINT table.
            ReferenceRow referenceRow = new ReferenceRow(newFeature.Table);

            referenceRow.IsPublic = true;
            referenceRow.Name = this.GetNewReferenceRecordName(newFeature);

            // fill the ref row with attributes
            List<Attribute> refAttributes = this.GetSnappointReferenceAttributes();
            foreach (Attribute attribute in refAttributes)
            {
                // because of a validator failure on snap point validating alias, we decided to do not put
                // ID_SANPOINT_TYPE in the reference record
                if (!attribute.Name.Equals("ID_SNAPPOINT_TYPE", StringComparison.InvariantCultureIgnoreCase))
                {
                    referenceRow.ReferenceAttributes.Add(attribute);
                }
            }

            // The row is stored here; callers then link its ID to a template feature.
            referenceRow.Create();

            return referenceRow;
        }

        /// <summary>
        /// Writes a position number into the snappoint template feature's reference row; it does
        /// nothing when the row or its POSITION_NUMBER attribute is missing.
        /// </summary>
        private void SetAttriPositionNumber(TemplateFeature snappointTemplateFeature, long positionNumber)
        {
            ReferenceRow referenceRow = this.GetSnappointRefrenceRow(snappointTemplateFeature);
            if (null == referenceRow)
            {
                return;
            }

            Attribute attr = referenceRow.ReferenceAttributes["POSITION_NUMBER"];
            if (null == attr)
            {
                return;
            }

            // Writes only when the value is empty or differs, so a template that is already
            // numbered causes no updates.
            if (attr.IsDBNull == true || attr.ValueLong != positionNumber)
            {
                attr.Value = positionNumber;
                attr.Update();
                referenceRow.Update();
            }
        }

        /// <summary>
        /// The template feature must have a reference row: the row is used without a null check, so
        /// a missing row throws NullReferenceException.
        /// </summary>
        private Attribute GetSnappointTemplateFeatureAttr(TemplateFeature tf, String attributeName)
        {
            ReferenceRow referenceRow = this.GetSnappointRefrenceRow(tf);
            return referenceRow.ReferenceAttributes[attributeName];
        }

        /// <summary>
        /// Migrates each duct template instance. It first picks one cross-section duct per feature
        /// group, checking the group, its TEMPLATE_ID, the match with the duct's template and the
        /// template itself; each failed check is logged and the duct skipped. It then instantiates
        /// every snappoint the group has not yet instantiated and copies the template values onto
        /// the group's snappoints.
        /// </summary>
        private void MigrateDuctTemplateInstances()
        {
            // find the duct template instances
            Dictionary<FeatureGroup, CrossSectionDuct> fgs2csdOfDuctTempInstance = new Dictionary<FeatureGroup, CrossSectionDuct>();
            FeatureClass csDuctFc = this.TBConnection.FeatureClasses.Get("EL_CS_DUCT");
            // All EL_CS_DUCT features are read, and only those whose duct has a template FID are
            // treated as template instances.
            FeatureList csDuctFl = csDuctFc.GetFeatures(false);
            foreach (Feature csDuctFeature in csDuctFl)
            {
                CrossSectionDuct csDuct = new CrossSectionDuct(csDuctFeature);
                IDuct duct = csDuct.GetDuct();
                if (null != duct)
                {
                    if (duct.TemplateFID.HasValue)
                    {
                        // this is a duct template instance
                        FeatureGroup fg = this
                            .FeatureGroupList
                            .GetFeatureGroupOfFeature(csDuct.FID, csDuctFc.ID);
                        if (null == fg)
                        {
                            // error! the feature group of a duct template instancce must be existing
                            string temp = string.Format(Resources.WarningTitle_FailMigrateDuctTempInstance01, csDuctFc.Caption, csDuct.FID) + Resources.WarningDetail_FailFindFeatureGroup;
                            this.WriteToLogfile(temp);
                            continue;
                        }

                        if (!fg.TemplateID.HasValue)
                        {
                            // error! this feature group is a duct template instance, the TEMPLATE_ID must be NOT NULL
                            string temp = string.Format(Resources.WarningTitle_FailMigrateDuctTempInstance01, csDuctFc.Caption, csDuct.FID) + string.Format(Resources.WarningDetail_FeatureGroup0TemplateIDIsNull, fg.ID);
                            this.WriteToLogfile(temp);
                            continue;
                        }

                        // The feature group and the duct must point to the same template; on a
                        // mismatch the duct is logged and skipped.
                        if (fg.TemplateID.Value != duct.TemplateFID.Value)
                        {
                            // conflict
                            string temp = string.Format(Resources.WarningTitle_FailMigrateDuctTempInstance01, csDuctFc.Caption, csDuct.FID) + Resources.WarningDetail_DuctTemplateIDNotMatched;
                            this.WriteToLogfile(temp);
                            continue;
                        }

                        Template ductTemplate = this.TBConnection.Templates[fg.TemplateID.Value];
                        if (null == ductTemplate)
                        {
                            // error!
                            string temp = string.Format(Resources.WarningTitle_FailMigrateDuctTempInstance01, csDuctFc.Caption, csDuct.FID) + string.Format(Resources.WarningDetail_FailFindTemplateDefinition0, fg.TemplateID.Value);
                            this.WriteToLogfile(temp);
                            continue;
                        }

                        // Several cross-section ducts may belong to one group; only the first one
                        // found is kept for that group.
                        if (!fgs2csdOfDuctTempInstance.ContainsKey(fg))
                        {
                            fgs2csdOfDuctTempInstance.Add(fg, new CrossSectionDuct(csDuctFeature));
                        }
                    }
                }
            }

            // migrate the fractionally instantiated inner data
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            // Runs after collecting, so each group is migrated once regardless of how many of its
            // cross-section ducts were found.
            foreach (KeyValuePair<FeatureGroup, CrossSectionDuct> fg2csd in fgs2csdOfDuctTempInstance)
            {
                // Only template features of the snappoint class are instantiated; other
                // uninstantiated features stay as they are.
                ICollection<TemplateFeature> uninstantiatedTemplateFeatures = fg2csd.Key.FindUnistantiatedTemplateFeatures();
                foreach (TemplateFeature templateFeature in uninstantiatedTemplateFeatures)
                {
                    if (templateFeature.FeatureClassID == snappointFc.ID)
                    {
                        // instantiate a snappoint
                        TemplateInstance tempInstance = TemplateInstance.GetTemplateInstance(this.TBConnection, ElectricHelper.GetInstance(this.TBConnection).Map, fg2csd.Key);
                        // The snappoint is created through the template instance, so it joins the
                        // feature group and SetSnappointAttributes below can find it.
                        tempInstance.InstantiateFeature(templateFeature);
                    }
                }

                Template ductTemplate = this.TBConnection.Templates[fg2csd.Key.TemplateID.Value];
                // Passing the cross-section duct lets SetSnappointAttributes fill empty FID_CS and
                // FID_CS_DUCT on the group's snappoints.
                this.SetSnappointAttributes(ductTemplate, fg2csd.Key, fg2csd.Value);

                this.CheckIsAssignedConsistency(ductTemplate, fg2csd.Key);

                SendUpdateInfoMessage(string.Format(Resources.UpdateMessageDuctTemplateInstanceMigrated01, csDuctFc.Caption, fg2csd.Value.FID));
            }
        }

        /// <summary>
        /// Migrates each cross-section template instance. Only origins with a FID_SEGMENT are read;
        /// an origin needs a feature group, a segment with a template FID, a group TEMPLATE_ID
        /// equal to that FID and an existing template, otherwise it is logged and skipped.
        /// Uninstantiated snappoints are then instantiated and their values copied from the
        /// template.
        /// </summary>
        private void MigrateCsTemplateInstances()
        {
            // find the cross-section template instances
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            FeatureClass csOriginFc = this.TBConnection.FeatureClasses.Get("EL_CS_ORIGIN");

            // The filter keeps origins that are not attached to a segment out of the query.
            string where = string.Format("{0} is not null", "FID_SEGMENT");
            FeatureList csOriginFl = csOriginFc.GetFeatures(false, where);
            foreach (Feature csOriginFeature in csOriginFl)
            {
                CrossSection cs = new CrossSection(csOriginFeature);
                FeatureGroup fg = this.FeatureGroupList.GetFeatureGroupOfFeature(cs.FID, cs.FeatureClass.ID);
                if (null == fg)
                {
                    string temp = string.Format(Resources.WarningTitle_FailMigrateCsTempInstance01, csOriginFc.Caption, cs.FID) + Resources.WarningDetail_FailFindFeatureGroup;
                    this.WriteToLogfile(temp);
                    continue;
                }

                // When the segment reference is not a Segment the cast gives null, and the origin
                // is skipped without a log line.
                Segment segment = cs.GetSegment() as Segment;
                if (null != segment)
                {
                    if (!segment.TemplateFID.HasValue)
                    {
                        string temp = string.Format(Resources.WarningTitle_FailMigrateCsTempInstance01, csOriginFc.Caption, cs.FID) + string.Format(Resources.WarningDetail_Segment0TemplateIDIsNull, segment.FID);
                        this.WriteToLogfile(temp);
                        continue;
                    }

                    if (!fg.TemplateID.HasValue)
                    {
                        string temp = string.Format(Resources.WarningTitle_FailMigrateCsTempInstance01, csOriginFc.Caption, cs.FID) + string.Format(Resources.WarningDetail_FeatureGroup0TemplateIDIsNull, fg.ID);
                        this.WriteToLogfile(temp);
                        continue;
                    }

                    // On a mismatch between the group template and the segment template nothing is
                    // changed and a warning is logged.
                    if (fg.TemplateID.Value != segment.TemplateFID.Value)
                    {
                        string temp = string.Format(Resources.WarningTitle_FailMigrateCsTempInstance01, csOriginFc.Caption, cs.FID) + Resources.WarningDetail_SegmentTemplateIDNotMatched;
                        this.WriteToLogfile(temp);
                        continue;
                    }

                    Template template = this.TBConnection.Templates[fg.TemplateID.Value];
                    if (null == template)
                    {
                        string temp = string.Format(Resources.WarningTitle_FailMigrateCsTempInstance01, csOriginFc.Caption, cs.FID) + string.Format(Resources.WarningDetail_FailFindTemplateDefinition0, fg.TemplateID.Value);
                        this.WriteToLogfile(temp);
                        continue;
                    }

                    // instantiate all the uninstantiate snappoint template features in the cross section to fractional
                    ICollection<TemplateFeature> uninstantiatedTemplateFeatures = fg.FindUnistantiatedTemplateFeatures();
                    // Instantiating the missing snappoints first lets SetSnappointAttributes and
                    // CheckIsAssignedConsistency reach every snappoint of the template.
                    foreach (TemplateFeature tf in uninstantiatedTemplateFeatures)
                    {
                        if (tf.FeatureClassID == snappointFc.ID)
                        {
                            // instantiate a snappoint
                            TemplateInstance tempInstance = TemplateInstance.GetTemplateInstance(this.TBConnection,ElectricHelper.GetInstance(this.TBConnection).Map, fg);
                            tempInstance.InstantiateFeature(tf);
                        }
                    }

                    //Update the attributes of snappoint and recheck the consistency of 'isAssigned' attribute
                    this.SetSnappointAttributes(template, fg, null);
                    this.CheckIsAssignedConsistency(template, fg);

                    SendUpdateInfoMessage(string.Format(Resources.UpdateMessageCsTemplateInstanceMigrated01, csOriginFc.Caption, cs.FID));
                }
            }
        }

        /// <summary>
        /// Copies POSITION_NUMBER from each template feature's reference row onto the matching
        /// snappoint of the feature group. With a cross-section duct it also fills FID_CS and
        /// FID_CS_DUCT, but only where they are empty; existing links are kept.
        /// </summary>
        private void SetSnappointAttributes(Template template, FeatureGroup fg, CrossSectionDuct csDuct)
        {
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");

            //Iterate over the feature group features
            foreach (FeatureGroupFeature fgFeature in fg.Features)
            {
                //Check if it is a Snappoint
                if (fgFeature.FeatureClassId == snappointFc.ID)
                {
                    // Every snappoint feature group feature must carry a template feature ID,
                    // because .Value is read without a check.
                    TemplateFeature snappointTf = template.Features[fgFeature.TemplateFeatureId.Value];
                    if (null != snappointTf)
                    {
                        // set attribute values
                        Snappoint snappoint = Snappoint.Get(this.TBConnection, fgFeature.FeatureFid);
                        if (null != snappoint)
                        {
                            // set the POSITION_NUMBER
                            Attribute attrPosNumber = this.GetSnappointTemplateFeatureAttr(snappointTf, "POSITION_NUMBER");
                            if (attrPosNumber != null && !attrPosNumber.IsDBNull)
                            {
                                // Only a differing value is assigned, so unchanged snappoints do
                                // not get the Modified flag.
                                if (snappoint.PositionNumber != attrPosNumber.ValueLong)
                                {
                                    snappoint.PositionNumber = attrPosNumber.ValueLong;
                                }
                            }

                            // set the FID_CS_DUCT, FID_CS
                            if (csDuct != null)
                            {
                                // Both links come from the same cross-section duct, so a snappoint
                                // inside a duct points to that duct and to the duct's
                                // cross-section.
                                if (!snappoint.CrossSectionFID.HasValue)
                                {
                                    snappoint.CrossSectionFID = csDuct.CrossSectionFID;
                                }

                                if (!snappoint.CrossSectionDuctFID.HasValue)
                                {
                                    snappoint.CrossSectionDuctFID = csDuct.FID;
                                }
                            }
                            // The snappoint is saved only when one of the assignments above
                            // changed an attribute.
                            if (snappoint.Feature.Attributes.Modified)
                            {
                                snappoint.Update();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets IS_ASSIGNED of each snappoint in the group to the value in its template feature's
        /// reference row. For template instances this overrides the value that
        /// UpdateSnappointAttribute derived from the snappoint type.
        /// </summary>
        private void CheckIsAssignedConsistency(Template template, FeatureGroup fg)
        {
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");

            //Search the 'IS_ASSIGNED' modifier of the snappoint feature group features
            foreach (FeatureGroupFeature fgFeature in fg.Features)
            {
                //Check if it is a Snappoint
                if (fgFeature.FeatureClassId == snappointFc.ID)
                {
                    // As in SetSnappointAttributes, the template feature ID must be set and the
                    // template feature must have a reference row, which is used without a null
                    // check.
                    TemplateFeature snappointTf = template.Features[fgFeature.TemplateFeatureId.Value];
                    if (null != snappointTf)
                    {
                        // set attribute values
                        Snappoint snappoint = Snappoint.Get(this.TBConnection, fgFeature.FeatureFid);
                        if (null != snappoint)
                        {
                            ReferenceRow snappointRefRow = this.GetSnappointRefrenceRow(snappointTf);

                            // set the IS_ASSIGNED
                            //Check the consistency of the value of 'isAssigned' in the snappoint and the template
                            Attribute attrIsAssigned = snappointRefRow.ReferenceAttributes["IS_ASSIGNED"];
                            if (attrIsAssigned != null)
                            {
                                // The snappoint is written only when its flag differs from the
                                // template value.
                                if (snappoint.IsAssigned != attrIsAssigned.ValueBool)
                                {
                                    snappoint.IsAssigned = attrIsAssigned.ValueBool;
                                    snappoint.Update();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds every distinct non-null value of the given FID column of a feature class to the
        /// result collection; values already present are skipped.
        /// </summary>
        private void GetTemplateIDs(FeatureClass fc, ICollection<long> resultValue, string templateFidAttributeName)
        {
            // The database filter returns only rows with a value; the IsDBNull test below guards
            // the loaded attribute again.
            string where = string.Format("{0} is not null", templateFidAttributeName);
            FeatureList fl = fc.GetFeatures(false, where);
            foreach (Feature f in fl)
            {
                Attribute attrTemplateFID = f.Attributes[templateFidAttributeName];
                // Contains on the list is a linear search, so each added ID costs a scan of the
                // IDs collected so far.
                if (null != attrTemplateFID
                    && !attrTemplateFID.IsDBNull
                    && !resultValue.Contains(attrTemplateFID.ValueLong))
                {
                    resultValue.Add(attrTemplateFID.ValueLong);
                }
            }
        }

        /// <summary>
        /// Migrate the inner data,inculding SegmentDucts,CSDucts DuctDucts DuctConductors CSConductors SegmentConductors, and Change the isntantiate status of the template data
        /// </summary>
        private void MigrateInnerData()
        {
            #region SegmentDucts,CSDucts and DuctDucts

            // Segment ducts whose cross-section duct sits on a snappoint that lies inside another
            // cross-section duct become duct-in-duct records: one DuctDuct per segment duct,
            // linked to the outer duct, and the segment duct is then deleted. Otherwise the
            // segment duct only takes over its snappoint's position number.
            FeatureClass segmentDuctFc = this.TBConnection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            FeatureList segmentDuctFl = segmentDuctFc.GetFeatures();
            List<long> fidSegDucts = new List<long>();

            // iterate through all the segment ducts
            foreach (Feature segmentDuctFeature in segmentDuctFl)
            {
                SegmentDuct segmentDuct = new SegmentDuct(segmentDuctFeature);
                // Segment ducts without cross-section ducts are not shown in any cross-section and
                // are left unchanged.
                ExpiringCollection<CrossSectionDuct> csDucts = segmentDuct.GetCrossSectionDucts();

                // if the segment ducts are not in cross section view, it doesnt have any migration
                if (csDucts.Count != 0)
                {
                    // Shared by all cross-section ducts of this segment duct, so a segment duct
                    // shown in several cross-sections becomes one DuctDuct.
                    DuctDuct newDuctDuct = null;

                    //Iterate and check each cross section duct
                    foreach (IFeatureItem item in csDucts)
                    {
                        CrossSectionDuct csDuct = (CrossSectionDuct)item;
                        Snappoint snappoint = csDuct.GetSnappoint();

                        //When the corresponding snappoint is instantiate, the CrossSectionDuct is a DuctDuct
                        if (snappoint.CrossSectionDuctFID.HasValue)
                        {
                            //Only create a new DuctDuct object at the first iteration with a instantiate Snappoint
                            if (newDuctDuct == null)
                            {
                                //Create a new DuctDuct object and set the required properties
                                newDuctDuct = DuctDuct.CreateNew(this.TBConnection);
                                // The outer duct comes from the cross-section duct that holds the
                                // snappoint; when that duct has no segment duct, FID_OUTER_DUCT
                                // stays empty.
                                CrossSectionDuct outerCsDuct = snappoint.GetCrossSectionDuct();
                                SegmentDuct outerSegmentDuct = outerCsDuct.GetSegmentDuct();
                                if (outerSegmentDuct != null)
                                {
                                    newDuctDuct.OuterDuctFID = outerSegmentDuct.DuctFID;
                                }
                                newDuctDuct.DuctFID = segmentDuct.DuctFID;
                                newDuctDuct.PositionNumber = snappoint.PositionNumber;
                                newDuctDuct.Insert();
                            }

                            // transfer the SegmentDuct object to DuctDuct
                            csDuct.SegmentDuctFID = null;
                            // The cross-section duct now points to the DuctDuct instead of the
                            // segment duct, which is deleted after the loop.
                            csDuct.DuctDuctFID = newDuctDuct.FID;
                            csDuct.Update();

                            // save the old duct
                            if (!fidSegDucts.Contains(segmentDuct.FID))
                            {
                                // Deletion is deferred until after the loop so the features still
                                // being read are not removed during iteration.
                                fidSegDucts.Add(segmentDuct.FID);
                            }
                        }
                        else
                        {
                            //Check the PositionNumber between the CS and SegmentDuct and update the SegmentDuct
                            if (segmentDuct.PositionNumber != snappoint.PositionNumber)
                            {
                                // The segment duct is updated only when its position differs from
                                // the snappoint's.
                                segmentDuct.PositionNumber = snappoint.PositionNumber;
                                segmentDuct.Update();
                            }
                        }
                    }
                }
            }

            // delete the old segment ducts
            if (fidSegDucts.Count != 0)
            {
                // Old segment ducts are deleted in one call once all of them have been converted.
                segmentDuctFc.DeleteFeatures(fidSegDucts);
            }

            #endregion

            #region CsConductors, SegmentConductors and DuctConductors

            FeatureClass csConductorFc = this.TBConnection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            FeatureList csConductorFl = csConductorFc.GetFeatures(false);
            List<long> fidSegCoducotrs = new List<long>();

            // iterate through all the segment conductors
            foreach (Feature csConductorF in csConductorFl)
            {
                CrossSectionConductor csCondutoctor = new CrossSectionConductor(csConductorF);

                // Cross-section conductors are migrated only when they sit on a snappoint and
                // reference a segment conductor; all others are left unchanged.
                if (csCondutoctor.SnappointFID.HasValue)
                {
                    //Get the related segment conductor 
                    if (csCondutoctor.SegmentConductorFID.HasValue)
                    {
                        //Get the Segment Conductor
                        SegmentConductor segmentConductor = csCondutoctor.GetSegmentConductor();

                        //Get the Snappoint in the crosssection
                        Snappoint snappoint = csCondutoctor.GetSnappoint();

                        //Find the related DuctConductor
                        DuctConductor ductConductor = this.FindDuctConductor(csCondutoctor);

                        //Update the DuctConductor if it exists
                        if (null != ductConductor)
                        {
                            // A matching duct conductor takes the snappoint's position, the
                            // cross-section conductor is relinked to it and the segment conductor
                            // is queued for deletion.
                            if (ductConductor.PositionNumber != snappoint.PositionNumber)
                            {
                                ductConductor.PositionNumber = snappoint.PositionNumber;
                                ductConductor.Update();
                            }

                            // Transfer the SegmentConductor object into DuctConductor object
                            csCondutoctor.DuctConductorFID = ductConductor.FID;
                            csCondutoctor.SegmentConductorFID = null;
                            csCondutoctor.Update();

                            // Several cross-section conductors can share a segment conductor; its
                            // FID is queued once.
                            if (!fidSegCoducotrs.Contains(segmentConductor.FID))
                            {
                                fidSegCoducotrs.Add(segmentConductor.FID);
                            }
                        }
                        else
                        {
                            // Check the position number of the segment conductor
                            if (segmentConductor.PositionNumber != snappoint.PositionNumber)
                            {
                                // Without a duct conductor the segment conductor stays and only
                                // its position number is brought in line with the snappoint.
                                segmentConductor.PositionNumber = snappoint.PositionNumber;
                                segmentConductor.Update();
                            }
                        }
                    }
                }
            }

            // Delete the old segment conductors
            FeatureClass segmentConductorFc = this.TBConnection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            // Queued segment conductors are deleted together after every cross-section conductor
            // has been relinked.
            if (fidSegCoducotrs.Count > 0)
            {
                segmentConductorFc.DeleteFeatures(fidSegCoducotrs);
            }

            #endregion

            // Update the Instantiate status of all the templates
            List<long> csDuctTempIDs = new List<long>(this.DuctTemplateIDs.Count + this.CsTemplateIDs.Count);
            // Templates that are both cross-section and duct templates appear twice here; on the
            // second pass the Instantiate check finds nothing to write.
            csDuctTempIDs.AddRange(this.CsTemplateIDs);
            csDuctTempIDs.AddRange(this.DuctTemplateIDs);
            FeatureClass snappointFc = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            // Marks every snappoint template feature of every migrated template as instantiated,
            // since the instance migrations above instantiated all of them.
            foreach (long templateId in csDuctTempIDs)
            {
                Template template = this.TBConnection.Templates[templateId];
                if (null == template)
                {
                    continue;
                }

                foreach (TemplateFeature templateFeature in template.Features)
                {
                    if (templateFeature.FeatureClassID == snappointFc.ID)
                    {
                        // Only features that are not yet instantiated are updated.
                        if (!templateFeature.Instantiate)
                        {
                            templateFeature.Instantiate = true;
                            templateFeature.Update();
                        }
                    }
                }
            }

            SendUpdateInfoMessage(Resources.UpdateMessageCrossSectionInnerDataMigrated);
        }

        /// <summary>
        /// Finds the duct conductor that joins the segment conductor's conductor to the duct of the
        /// conductor's cross-section duct; returns null when the cross-section conductor has no
        /// FID_CS_DUCT or no duct conductor matches both.
        /// </summary>
        private DuctConductor FindDuctConductor(CrossSectionConductor csConductor)
        {
            // Reads FID_CS_DUCT, one of the columns RemoveRedundantColumns drops later, so this
            // must run before that step.
            Attribute attrFidDuct = csConductor.Feature.Attributes["FID_CS_DUCT"];

            if (attrFidDuct == null || attrFidDuct.IsDBNull == true)
            {
                return null;
            }

            CrossSectionDuct csDuct = CrossSectionDuct.Get(this.TBConnection, attrFidDuct.ValueLong);
            SegmentConductor segmentConductor = csConductor.GetSegmentConductor();
            long? DuctFid;
            // The duct FID comes from the segment duct, or from the DuctDuct when the first part
            // of MigrateInnerData has already turned the segment duct into one.
            SegmentDuct segDuct = csDuct.GetSegmentDuct();
            if (segDuct != null)
            {
                DuctFid = segDuct.DuctFID.Value;
            }
            else
            {
                DuctDuct ductDuct = csDuct.GetDuctDuct();
                DuctFid = ductDuct.DuctFID;
            }

            // Loads the EL_DUCT_CONDUCTOR records of this conductor, then filters them by duct FID
            // below.
            FeatureItemCollection<DuctConductor> ductConductors =
                FeatureItem.Get<DuctConductor, FeatureItemCollection<DuctConductor>>(this.TBConnection,
                    "EL_DUCT_CONDUCTOR", "FID_CONDUCTOR", segmentConductor.ConductorFID.Value);

            foreach (IFeatureItem item in ductConductors)
            {
                DuctConductor dc = (DuctConductor)item;
                // Both conductor and duct must match; the first record that does is returned.
                if (dc.ConductorFID == segmentConductor.ConductorFID)
                {
                    if (dc.DuctFID == DuctFid)
                    {
                        return dc;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For every cross-section origin with a feature group and a segment whose logical
        /// cross-section is set, lets that logical cross-section reposition elements on unassigned
        /// snappoints and inside all ducts. The move rule for cross-sections is suspended for the
        /// duration and restored to its previous state in the finally block, also after an
        /// exception.
        /// </summary>
        private void MoveElementsOnUnassignedSnappoint()
        {
            FeatureClass csOriginFc = this.TBConnection.FeatureClasses.Get("EL_CS_ORIGIN");
            FeatureList csOriginFl = csOriginFc.GetFeatures(false);

            CommonFeatureRules commonFeatureRules = Autodesk.Map.IM.Modules.Electric.Common.CommonFeatureRules.GetFeatureRules(this.TBConnection);
            // SuspendMoveInCrossSection returns the previous state, which is handed back to
            // ResumeMoveInCrossSection.
            bool blSuspendMoveInCrossSection = commonFeatureRules.SuspendMoveInCrossSection();

            try
            {
                foreach (Feature csOriginFeature in csOriginFl)
                {
                    CrossSection cs = new CrossSection(csOriginFeature);
                    FeatureGroup fg = this
                        .FeatureGroupList
                        .GetFeatureGroupOfFeature(cs.FID, csOriginFc.ID);
                    if (null != fg)
                    {
                        if (cs.SegmentFID.HasValue)
                        {
                            var segment = Segment.Get(this.TBConnection, cs.SegmentFID.Value);
                            if (null != segment && null != segment.LogicalCrossSection)
                            {
                                // Unassigned snappoints are adjusted first, then the elements
                                // inside all ducts.
                                segment.GetLogicalCrossSection().AdjustElementsOnUnassignedSnappoints();
                                segment.GetLogicalCrossSection().AdjustElementsInAllDucts();
                            }
                        }
                    }
                }
            }
            finally
            {
                commonFeatureRules.ResumeMoveInCrossSection(blSuspendMoveInCrossSection);
            }
        }

        /// <summary>
        /// Looks up a caption or description by key in the "DBResources" resource set of this
        /// class's namespace and assembly, using the culture of Resources; the manager is created
        /// on first call and reused.
        /// </summary>
        private String GetString(String englishName)
        {
            String chineseName;

            if (this._resourcesManager == null)
            {
                Type type = this.GetType();
                this._resourcesManager = new ResourceManager(type.Namespace + ".DBResources", type.Assembly);
            }

            // ResourceManager.GetString returns null for a key it does not find.
            chineseName = this._resourcesManager.GetString(englishName, Resources.Culture);

            return chineseName;
        }

        /// <summary>
        /// Update the values of the 'IS_ASSIGNED' column
        /// </summary>
        private void UpdateSnappointAttribute()
        {
            // Derives IS_ASSIGNED for every snappoint from ID_SNAPPOINT_TYPE: false only for
            // SNAPPOINT_TYPE_UNEXACTLY_LOCATED, true for any other value including null.
            FeatureClass snappoint = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            FeatureList snappoints = snappoint.GetFeatures(false);

            foreach (Feature sp in snappoints)
            {
                Snappoint sp0 = new Snappoint(sp);

                // Set the 'is_assigned' column
                Attribute spt = sp.Attributes["ID_SNAPPOINT_TYPE"];                 /* field is deleted in a following step */
                // When the type column no longer exists, for example after RemoveRedundantColumns
                // has dropped it, no snappoint is changed.
                if (spt != null)
                {
                    // For example, a null type or any type other than the constant gives
                    // IsAssigned = true.
                    if (!spt.IsDBNull && spt.ValueLong == SNAPPOINT_TYPE_UNEXACTLY_LOCATED)
                    {
                        sp0.IsAssigned = false;
                    }
                    else
                    {
                        sp0.IsAssigned = true;
                    }

                    sp0.Update();
                }
            }
        }

        /// <summary>
        /// Adds POSITION_NUMBER and IS_ASSIGNED to every existing snappoint reference row and
        /// removes ID_SNAPPOINT_TYPE from rows that get IS_ASSIGNED. It must run after
        /// UpdateDataModel, which creates the IS_ASSIGNED column of the class.
        /// </summary>
        private void UpdateSnappointReferenceRecords()
        {
            FeatureClass snappoint = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            foreach (ReferenceRow rr in this.TBConnection.ReferenceRows[snappoint])
            {
                Boolean dirty = false;

                // A row that already has the attribute is left as it is.
                if (!rr.ReferenceAttributes.Contains("POSITION_NUMBER"))
                {
                    Attribute attr = snappoint.Attributes["POSITION_NUMBER"];
                    rr.ReferenceAttributes.Add(attr);
                    dirty = true;
                }

                if (!rr.ReferenceAttributes.Contains("IS_ASSIGNED"))
                {
                    Attribute attr = snappoint.Attributes["IS_ASSIGNED"];
                    rr.ReferenceAttributes.Add(attr);

                    // ID_SNAPPOINT_TYPE is taken out of the row only when IS_ASSIGNED is added, so
                    // rows that already had IS_ASSIGNED are not touched here.
                    Attribute attrTmp = rr.ReferenceAttributes["ID_SNAPPOINT_TYPE"];            /* field is deleted in a following step */
                    rr.ReferenceAttributes.Remove(attrTmp);
                    dirty = true;
                }

                // Rows that needed no change are not written.
                if (dirty)
                {
                    rr.Update();
                }
            }

            SendUpdateInfoMessage(Resources.UpdateMessageSnappointReference);
        }

        /// <summary>
        /// Adds the columns, the EL_DUCT_DUCT class and the relations that the migration needs.
        /// Each column is added only when it is missing, so running the step again adds nothing
        /// twice.
        /// </summary>
        public void UpdateDataModel()
        {
            Attribute attr;

            FeatureClass featureClass = this.TBConnection.FeatureClasses.Get("EL_SNAPPOINT");
            // FID_CS_DUCT on a snappoint links it to the cross-section duct it lies in; relations
            // below tie it to EL_CS_DUCT.
            if (featureClass.Attributes.Contains("FID_CS_DUCT") == false)
            {
                attr = new Attribute(featureClass, "FID_CS_DUCT", DataType.Number);
                // FID columns use Number(10,0), offsets Number(20,8), and the IS_ASSIGNED flag
                // Number(1,0).
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_CS_DUCTCaption");
                attr.Description = this.GetString("attrFID_CS_DUCTDescription");
                featureClass.Attributes.Add(attr);
            }
            if (featureClass.Attributes.Contains("IS_ASSIGNED") == false)
            {
                attr = new Attribute(featureClass, "IS_ASSIGNED", DataType.Number);
                attr.Precision = 1;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrIS_ASSIGNEDCaption");
                attr.Description = this.GetString("attrIS_ASSIGNEDDescription");
                featureClass.Attributes.Add(attr);
            }

            //Update the data model of Segment ducts
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);

            // Segment ducts, segment conductors, duct conductors and duct-duct records each get
            // horizontal and vertical offsets; all except duct conductors also get POSITION_NUMBER
            // here.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_SEGMENT_DUCT");
            if (featureClass.Attributes.Contains("OFFSET_HOR") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_HOR", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_HORCaption");
                attr.Description = this.GetString("attrOFFSET_HORDescription");
                featureClass.Attributes.Add(attr);
            }
            if (featureClass.Attributes.Contains("OFFSET_VER") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_VER", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_VERCaption");
                attr.Description = this.GetString("attrOFFSET_VERDescription");
                featureClass.Attributes.Add(attr);
            }
            if (featureClass.Attributes.Contains("POSITION_NUMBER") == false)
            {
                attr = new Attribute(featureClass, "POSITION_NUMBER", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrPOSITION_NUMBERCaption");
                attr.Description = this.GetString("attrPOSITION_NUMBERDescription");
                featureClass.Attributes.Add(attr);
            }

            //Update the data model of Segment conductors
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);

            // Each info message reports the feature class whose columns were just handled, since
            // featureClass still refers to it when the message is sent.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            if (featureClass.Attributes.Contains("OFFSET_HOR") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_HOR", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_HORCaption");
                attr.Description = this.GetString("attrOFFSET_HORDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("OFFSET_VER") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_VER", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_VERCaption");
                attr.Description = this.GetString("attrOFFSET_VERDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("POSITION_NUMBER") == false)
            {
                attr = new Attribute(featureClass, "POSITION_NUMBER", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrPOSITION_NUMBERCaption");
                attr.Description = this.GetString("attrPOSITION_NUMBERDescription");
                featureClass.Attributes.Add(attr);
            }

            //Update the data model of Duct conductors
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);

            // Duct conductors get only the two offset columns here.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_DUCT_CONDUCTOR");
            if (featureClass.Attributes.Contains("OFFSET_HOR") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_HOR", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_HORCaption");
                attr.Description = this.GetString("attrOFFSET_HORDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("OFFSET_VER") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_VER", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_VERCaption");
                attr.Description = this.GetString("attrOFFSET_VERDescription");
                featureClass.Attributes.Add(attr);
            }
            // Reports the duct conductor class before featureClass is switched to the new class.
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);
            // The EL_DUCT_DUCT class has to exist before its attributes below are added. It links
            // a duct to its outer duct and has no geometry, like EL_SEGMENT_DUCT.
            this.AddFeatureClass("Structural",
                                 "EL_DUCT_DUCT",
                                 this.GetString("fcEL_DUCT_DUCT"),
                                 FeatureClassType.Attribute,
                                 "EL_DUCT");
            // The columns of EL_DUCT_DUCT match what MigrateInnerData writes: duct, outer duct and
            // position number, plus creation date and offsets.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_DUCT_DUCT");
            if (featureClass.Attributes.Contains("DATE_CREATION") == false)
            {
                attr = new Attribute(featureClass, "DATE_CREATION", DataType.Date);
                attr.Caption = this.GetString("attrDATE_CREATIONCaption");
                attr.Description = this.GetString("attrDATE_CREATIONDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("FID_DUCT") == false)
            {
                attr = new Attribute(featureClass, "FID_DUCT", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_DUCTCaption");
                attr.Description = this.GetString("attrFID_DUCTDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("FID_OUTER_DUCT") == false)
            {
                attr = new Attribute(featureClass, "FID_OUTER_DUCT", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_OUTER_DUCTCaption");
                attr.Description = this.GetString("attrFID_OUTER_DUCTDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("OFFSET_HOR") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_HOR", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_HORCaption");
                attr.Description = this.GetString("attrOFFSET_HORDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("OFFSET_VER") == false)
            {
                attr = new Attribute(featureClass, "OFFSET_VER", DataType.Number);
                attr.Precision = 20;
                attr.Scale = 8;
                attr.Caption = this.GetString("attrOFFSET_VERCaption");
                attr.Description = this.GetString("attrOFFSET_VERDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("POSITION_NUMBER") == false)
            {
                attr = new Attribute(featureClass, "POSITION_NUMBER", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrPOSITION_NUMBERCaption");
                attr.Description = this.GetString("attrPOSITION_NUMBERDescription");
                featureClass.Attributes.Add(attr);
            }

            //Update the data model of CS conductors
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);

            // Cross-section conductors get links to duct, pole and tower conductors;
            // MigrateInnerData fills FID_DUCT_CONDUCTOR.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            if (featureClass.Attributes.Contains("FID_DUCT_CONDUCTOR") == false)
            {
                attr = new Attribute(featureClass, "FID_DUCT_CONDUCTOR", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_DUCT_CONDUCTORCaption");
                attr.Description = this.GetString("attrFID_DUCT_CONDUCTORDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("FID_POLE_CONDUCTOR") == false)
            {
                attr = new Attribute(featureClass, "FID_POLE_CONDUCTOR", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_POLE_CONDUCTORCaption");
                attr.Description = this.GetString("attrFID_POLE_CONDUCTORDescription");
                featureClass.Attributes.Add(attr);
            }

            if (featureClass.Attributes.Contains("FID_TOWER_CONDUCTOR") == false)
            {
                attr = new Attribute(featureClass, "FID_TOWER_CONDUCTOR", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_TOWER_CONDUCTORCaption");
                attr.Description = this.GetString("attrFID_TOWER_CONDUCTORDescription");
                featureClass.Attributes.Add(attr);
            }

            //Update the data model of CS ducts
            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);
            // FID_DUCT_DUCT lets a cross-section duct point to a duct-in-duct record instead of a
            // segment duct.
            featureClass = this.TBConnection.FeatureClasses.Get("EL_CS_DUCT");
            if (featureClass.Attributes.Contains("FID_DUCT_DUCT") == false)
            {
                attr = new Attribute(featureClass, "FID_DUCT_DUCT", DataType.Number);
                attr.Precision = 10;
                attr.Scale = 0;
                attr.Caption = this.GetString("attrFID_DUCT_DUCTCaption");
                attr.Description = this.GetString("attrFID_DUCT_DUCTDescription");
                featureClass.Attributes.Add(attr);
            }

            SendUpdateInfoMessage(Resources.AttributesForFeatureClassAdded, featureClass.Caption);
            // Relations are added after all their columns exist; each call names child class,
            // child column, parent class, parent column and a relation type code.
            this.AddAttributeRelation("EL_SNAPPOINT", "FID_CS_DUCT", "EL_CS_DUCT", "FID", "N");
            this.AddAttributeRelation("EL_DUCT_DUCT", "FID_DUCT", "EL_DUCT", "FID", "L");
            this.AddAttributeRelation("EL_DUCT_DUCT", "FID_OUTER_DUCT", "EL_DUCT", "FID", "L");
            this.AddAttributeRelation("EL_CS_DUCT", "FID_DUCT_DUCT", "EL_DUCT_DUCT", "FID", "L");
            this.AddAttributeRelation("EL_CS_CONDUCTOR", "FID_DUCT_CONDUCTOR", "EL_DUCT_CONDUCTOR", "FID",
                                            "L");
        }

        /// <summary>
        /// Drops the columns that the migration has made obsolete. It must run after every step
        /// that reads them: UpdateSnappointAttribute, MigrateInnerData and FindDuctConductor.
        /// </summary>
        public void RemoveRedundantColumns()
        {
            #region Columns

            // X_CS_LOCAL, Y_CS_LOCAL
            this.DropColumn("EL_SEGMENT_CONDUCTOR", "X_CS_LOCAL");
            this.DropColumn("EL_SEGMENT_CONDUCTOR", "Y_CS_LOCAL");

            // X_CS_LOCAL, Y_CS_LOCAL
            this.DropColumn("EL_SEGMENT_DUCT", "X_CS_LOCAL");
            this.DropColumn("EL_SEGMENT_DUCT", "Y_CS_LOCAL");

            // FID_CS_DUCT, POSITION_NUMBER
            this.DropColumn("EL_CS_CONDUCTOR", "FID_CS_DUCT");
            this.DropColumn("EL_CS_CONDUCTOR", "POSITION_NUMBER");

            // POSITION_NUMBER
            this.DropColumn("EL_CS_DUCT", "POSITION_NUMBER");

            // ID_SNAPPOINT_TYPE
            this.RemoveRelation("EL_SNAPPOINT_TYPE_TBD", "ID", "EL_SNAPPOINT", "ID_SNAPPOINT_TYPE");
            // The relation from EL_SNAPPOINT_TYPE_TBD to this column is removed just before, so
            // the column is dropped without a relation still pointing at it.
            this.DropColumn("EL_SNAPPOINT", "ID_SNAPPOINT_TYPE");

            #endregion
        }

        #endregion

    }
}
