using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.Observations;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using TBAttribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Queries;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// This structure update version adds the new QA/QC functionality to the document
    /// </summary>
    internal class Version70003
    {
        /// <summary>
        /// Holds the connection passed in; every query, job switch and transaction in this update
        /// runs on it.
        /// </summary>
        private readonly TBConnection tbConnection;
        private readonly XmlBasedDocumentStructureVersion structureVersion;

        /// <summary>
        /// The array of existing observaion FC names
        /// </summary>
        private readonly string[] observationFcNames = { "WW_SECTION_OBSERVE", "WW_MANHOLE_OBSERVE", "WW_SITE_OBSERVE"};

        /// <summary>
        /// The schema information that is used to retrieve objects from schema
        /// </summary>
        private readonly ISchemaInfo schemaInfo;

        /// <summary>
        /// The imported feature feature class
        /// </summary>
        private readonly FeatureClass importedFeatureFc;

        /// <summary>
        /// The schema table for inspection
        /// </summary>
        private readonly ITable inspectionFcTable;

        /// <summary>
        /// The schema table for imported features
        /// </summary>
        private readonly ITable importedFeatureFcTable;

        /// <summary>
        /// Query alias "i" for WW_INSPECTION; it is joined to the imported feature table on the
        /// inspection FID.
        /// </summary>
        private readonly QTable tInspection;

        /// <summary>
        /// Query alias "if" for WW_IMPORTED_FEATURE; it is the source of the distinct feature FIDs.
        /// </summary>
        private readonly QTable tImportedFeature;

        /// <summary>
        /// Stays null when WW_IMPORTED_FEATURE has no FID_FEATURE column, and UpdateStructure then
        /// stops before changing anything.
        /// </summary>
        private readonly QField fFidFeature;

        /// <summary>
        /// Stays null when FID_INSPECTION is missing; this is the join key to the inspection FID.
        /// </summary>
        private readonly QField fFidInspection;

        /// <summary>
        /// Stays null when F_CLASS_ID is missing; it limits the query to one observation feature
        /// class at a time.
        /// </summary>
        private readonly QField fFClassId;

        /// <summary>
        /// Built without a column lookup, so it is never null; the null check in UpdateStructure
        /// always passes for it.
        /// </summary>
        private readonly QField fInspectionFid;

        /// <summary>
        /// Initializes a new instance of the <see cref = "Version70003"/> class.
        /// </summary>
        /// <param name = "tbConnection">The active connection to the TBC.</param>
        /// <param name = "structureVersion">The structure version.</param>

        public Version70003([NotNull] TBConnection tbConnection, [NotNull] XmlBasedDocumentStructureVersion structureVersion)
        {
            // Both arguments are checked before the constructor reads any schema, so a null fails
            // here and not inside a schema call.
            if (tbConnection == null)
            {
                throw new ArgumentNullException("tbConnection");
            }
            if (structureVersion == null)
            {
                throw new ArgumentNullException("structureVersion");
            }

            this.tbConnection = tbConnection;
            this.structureVersion = structureVersion;

            //Get schema information
            schemaInfo = tbConnection.GetSchemaInfo();

            // Both tables are read from the schema once and reused for every observation class.
            inspectionFcTable = schemaInfo.GetTable("WW_INSPECTION");
            importedFeatureFcTable = schemaInfo.GetTable("WW_IMPORTED_FEATURE");

            tImportedFeature = new QTable(importedFeatureFcTable, "if");
            tInspection = new QTable(inspectionFcTable, "i");

            // The three optional columns share this out variable; a failed lookup leaves its field
            // null, and UpdateStructure reports that before doing any work.
            IAttribute attribute;

            if (importedFeatureFcTable.TryGetAttribute("FID_FEATURE", out attribute))
            {
                fFidFeature = new QField(attribute);
            }

            if (importedFeatureFcTable.TryGetAttribute("FID_INSPECTION", out attribute))
            {
                fFidInspection = new QField(attribute);
            }

            if (importedFeatureFcTable.TryGetAttribute("F_CLASS_ID", out attribute))
            {
                fFClassId = new QField(attribute);
            }

            // The feature class lookup can also give null; UpdateStructure checks it together with
            // the columns.
            importedFeatureFc = tbConnection.FeatureClasses["WW_IMPORTED_FEATURE"];
            fInspectionFid = new QField(tInspection, "FID");
        }

        /// <summary>
        ///Get the observation update class
        /// </summary>
        /// <param name="observationFcName">The observation feature class name</param>
        /// <returns>The observation update class for given name</returns>
        private ObservationUpdate GetUpdateFactory(string observationFcName)
        {
            // The names must match the entries of observationFcNames; any other name gives null,
            // which is reported and skipped.
            switch (observationFcName)
            {
                case "WW_SECTION_OBSERVE":
                    return new ObservationUpdateSection(tbConnection);
                case "WW_MANHOLE_OBSERVE":
                    return new ObservationUpdateManhole(tbConnection);
                case "WW_SITE_OBSERVE":
                    return new ObservationUpdateSite(tbConnection);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Updates the structure.
        /// </summary>
        internal void UpdateStructure([CanBeNull] IStatusDisplay status)
        {
            // With no display given, a dummy is used so the CancelRequested checks below never run
            // against null.
            status ??= new DummyStatusDisplay();
            // show main message
            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information, Resources.Version7003_GeneralDescription);

            // Cancelling only sets this flag; the transaction is rolled back once, after the loop
            // over the observation classes.
            bool updateFailed = false;
            // Set when an in-work job could not be reconciled; the changes are still committed,
            // and a warning is shown afterwards.
            bool newNeededFlagIsSet = false;
            string editableStateMessage = null;

            // Missing columns are reported and the method returns before a transaction is opened,
            // so nothing is changed.
            if (fInspectionFid is null || fFidInspection is null || fFidFeature is null || fFClassId is null || importedFeatureFc == null)
            {
                structureVersion.SendUpdateInfoMessage(UpdateMessageType.Error, Resources.MissingTableColumn);
                return;
            }

            // This update must run in a transaction in order to be able to rollback all changes it if cannot be finished successfully
            using (Transaction transaction = tbConnection.BeginTransaction())
            {
                // Update observations
                try
                {
                    // Each observation class is handled on its own; a missing class or column is
                    // reported and skipped, and the others still run.
                    foreach (string observationFcName in observationFcNames)
                    {
                        var observationFc = tbConnection.FeatureClasses[observationFcName];
                        var factory = GetUpdateFactory(observationFcName);
                        // Tests both the factory and the feature class, so a name that has a
                        // factory but no feature class in this document is skipped as well.
                        if ((factory == null) || (observationFc == null))
                        {
                            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Error,
                                                                   Resources.MissingObservationFeatureClass,
                                                                   observationFcName);
                            continue;
                        }

                        // Without the IS_LATEST column nothing could be marked, so this class is
                        // skipped.
                        if (!factory.VerifyColumnExist())
                        {
                            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Error,
                                                                   string.Format(Resources.ErrorColumnIS_LATESTNotExist, observationFcName));
                            continue;
                        }

                        // Classes that need no update are skipped, and in that case the job
                        // selection is not changed.
                        if (factory.UpdateNeeded())
                        {
                            // Distinct feature FIDs of this class that have an imported
                            // inspection, that is, the features whose observations can be the
                            // latest.
                            var query = new Query()
                                .Select(fFidFeature)
                                .Distinct
                                .From(tImportedFeature)
                                .InnerJoin(tInspection, fInspectionFid == fFidInspection)
                                .Where(Condition.Equals(fFClassId, factory.GetFeatureClass().ID));

                            // Default job to be able to read MARK fields
                            if (tbConnection.IsJobEnabled)
                            {
                                // Jobs[0] is selected so that MARK fields can be read; it is
                                // replaced later by each in-work job.
                                tbConnection.Jobs.Selected = tbConnection.Jobs[0];
                            }

                            // Show current update step
                            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information,
                                                                   Resources.Version7003_Step1Description,
                                                                   observationFcName);

                            // Rows with a null FID_FEATURE are dropped here.
                            var latestFid = query
                                .Execute(tbConnection)
                                .Select(record => record.GetInt64(0))
                                .Where(fid => fid.HasValue)
                                .Select(fid => fid.Value)
                                .ToList();

                            // Always use real current "version" features for mark enabled classes
                            var latestPKs = factory.GetLatestObservationPKs(latestFid);

                            // Marks the latest observations with 1. Cancel is checked only
                            // afterwards, so this call always runs to the end.
                            factory.UpdateObservations(latestPKs.Values, 1);
                            // A cancel here still lets the job scan start; that scan stops at its
                            // first cancel check.
                            if (status.CancelRequested)
                            {
                                updateFailed = true;
                            }

                            // Get relevant jobs that are still in work
                            var jobTopicAndJob = new List<KeyValuePair<Job, JobTopic>>();
                            // Only jobs not in a final state are scanned; a job appears at most
                            // once, because of the breaks below.
                            foreach (Job job in tbConnection.Jobs.GetJobsNotInFinalState())
                            {
                                if (status.CancelRequested)
                                {
                                    updateFailed = true;
                                    break;
                                }
                                foreach (JobTopic jobTopic in job.JobTopics)
                                {
                                    // Topics that do not contain the imported feature class cannot
                                    // hold changed inspection links.
                                    if (!jobTopic.ContainsFeatureClass(importedFeatureFc))
                                        continue;
                                    if (jobTopic.CurrentJobState.FinalState)
                                        continue;

                                    // The first usable topic decides for its job. Editable topics
                                    // go to the end of the list and read-only ones to the front,
                                    // so read-only jobs are handled first.
                                    if (jobTopic.IsInEditableState(out editableStateMessage))
                                    {
                                        jobTopicAndJob.Add(new KeyValuePair<Job, JobTopic>(job, jobTopic));
                                        break;
                                    }

                                    // Order the jobs that are in read-only state at the beginning of the list
                                    jobTopicAndJob.Insert(0, new KeyValuePair<Job, JobTopic>(job, jobTopic));
                                    // The break makes each job add at most one topic.
                                    break;
                                }
                            }

                            // Handle jobs that are in "in work" or still in a state that is not final
                            // Actual features must be used for updating because "work" features exists only for "open" jobs
                            foreach (var jobTopic in jobTopicAndJob)
                            {
                                // Cancel is checked once per job, so the job in progress is always
                                // finished first.
                                if (status.CancelRequested)
                                {
                                    updateFailed = true;
                                    break;
                                }

                                // Key is the job that gets selected, and Value is the topic whose
                                // changed features are read.
                                var modifiedTopic = jobTopic.Value;

                                //TBC API to be able to get the feature until we have the feature PublicID available.
                                //Work features doesn't exist anymore, thus we have to use valid versions to get changed features.
                                tbConnection.Jobs.Selected = jobTopic.Key;

                                // Show current update step
                                structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information,
                                                                       string.Format(Resources.Version7003_StepJobDescription, tbConnection.Jobs.Selected.Name));

                                // Get all modified features of the current job topic
                                ReadOnlyCollection<JobConflictFeature> modifiedFeatures = modifiedTopic.GetModifiedFeatures(importedFeatureFc);

                                // Jobs with no changed imported features are left out.
                                if ( modifiedFeatures.Count != 0 )
                                {
                                    // Put is used rather than Add, so repeated FIDs may be
                                    // collected only once.
                                    var modifiedFIDs = new List<long>();

                                    // Collect the "new" FidFeature as that indicates the observations that possibly need changes
                                    foreach (JobConflictFeature modifiedFeature in modifiedFeatures)
                                    {
                                        // Keeps only imported features of the current observation
                                        // class; other classes are handled in their own pass of
                                        // the outer loop.
                                        if (modifiedFeature.Feature != null 
                                            && modifiedFeature.FeatureClass.Equals(importedFeatureFc)
                                            && modifiedFeature.Feature.Attributes["F_CLASS_ID"].ValueLong == factory.GetFeatureClass().ID)
                                        {
                                            // New features and new versions count when both link
                                            // fields are set. Modified features count only when
                                            // FID_FEATURE is set and one of the two link fields
                                            // changed.
                                            if ((modifiedFeature.JobOperation == JobOperation.Inserted
                                                && (!modifiedFeature.Feature.Attributes["FID_INSPECTION"].IsDBNull
                                                    && !modifiedFeature.Feature.Attributes["FID_FEATURE"].IsDBNull))
                                                || (modifiedFeature.JobOperation == JobOperation.Updated
                                                && !modifiedFeature.Feature.Attributes["FID_FEATURE"].IsDBNull
                                                &&
                                                (modifiedFeature.Feature.Attributes["FID_INSPECTION"].Modified
                                                 || modifiedFeature.Feature.Attributes["FID_FEATURE"].Modified)))
                                            {
                                                // The feature FID decides which observations have to
                                                // be checked again.
                                                modifiedFIDs.Put(modifiedFeature.Feature.Attributes["FID_FEATURE"].ValueLong);
                                            }
                                        }
                                    }

                                    // Then update affected observation features
                                    if (modifiedFIDs.Count != 0)
                                    {
                                        // The current latest observation keys are passed in to
                                        // find the previously latest ones, so both sets go to the
                                        // update.
                                        var currentReleasePks = factory.GetLatestObservationPKs(modifiedFIDs);
                                        var newReleasePks = factory.GetOldLatestObservationPKs(currentReleasePks);

                                        // A failure is reported as information and flagged. It
                                        // does not roll back, so the other jobs still run.
                                        if (!factory.TryUpdateActiveObservations(newReleasePks, currentReleasePks, out StringBuilder errorMessage))
                                        {
                                            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Information,
                                                                   string.Format(Resources.Version7003_StepJobWarning,
                                                                   tbConnection.Jobs.Selected.Name,
                                                                   errorMessage));
                                            // Turned into one critical warning after the commit.
                                            newNeededFlagIsSet = true;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    // Commits only when no cancel was seen; a cancel rolls back every observation
                    // class, including those already done.
                    if (!updateFailed)
                    {
                        // Commit the transaction 
                        transaction.Commit();

                        // Show warning to user that some observations were not handled properly
                        if (newNeededFlagIsSet)
                        {
                            // Sent only after a successful commit, to point at observations that
                            // need to be checked by hand.
                            structureVersion.SendUpdateInfoMessage(UpdateMessageType.Error, 
                                string.Format(Resources.Version7003_AttentionWarning));
                        }
                    }
                    else
                    {
                        // Rollback the transaction if cancel has been clicked by the user
                        transaction.Rollback();
                    }
                }
                catch (System.Exception)
                {
                    // Rollback the transaction in case of errors
                    transaction.Rollback();
                    // The exception is rethrown after the rollback, so the caller still sees the
                    // failure.
                    throw;
                }
            }
        }
    }
}
