/*
 * Moves drain-area data stored on WW_SUB_DRAIN_AREA rows into separate WW_DRAIN_AREA and
 * WW_DRY_WEATHER records. It then links each sub drain area to its new drain area and clears the
 * moved columns. UpdateStructure returns without changes unless all three feature classes and all
 * seven source attributes exist. On a job-enabled document it first creates a uniquely named job
 * template and job covering the three classes, and selects that job while the edits run.
 * AddFeatureClassesToJobTemplate also adds their perimeter and child classes to that template.
 * Failures are collected in one flag and reported at the end instead of aborting the run, and a
 * finally block restores the previously selected job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    [StructureUpdateDocument(StructureUpdateDocumentType.None)]
    /// <summary>
    /// Migration of WasteWater DrainArea:
    /// move Inhabitant, InhabitantDensity and dry weather values of WW_SUB_DRAIN_AREA into records of WW_DRAIN_AREA and WW_DRY_WEATHER.
    /// </summary>
    public class Version50010 : DocumentStructureUpdateVersionBase
    {
        #region Overrides

        /// <summary>
        /// The update is identified as data model version 5.0.10.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(5, 0, 10); }
        }

        public override string Commentary
        {
            get { return Resources.Version50010Description; }
        }

        public override bool UpdateCondition
        {
            // Returns true unconditionally, so this update is never skipped by a condition check.
            get
            {
                // No Condition Specified
                return true;
            }
        }

        #endregion

        /// <summary>
        /// DataModel Code Text
        /// </summary>
        public string DataModelCodeText
        {
            // Set by the caller and passed as the first argument to every migration warning; an
            // unset value formats as empty text in string.Format.
            get;
            set;
        }

        public override void UpdateStructure()
        {
            // These stay null when jobs are disabled, so the cleanup branch and the finally block
            // test them for null before use.
            Job initialJob = null;
            Job jobMigration = null;
            JobTemplate jobTemplateMigration = null;
            // If any of the three feature classes is missing, the update returns without touching
            // the data.
            FeatureClass subDrainAreaFC = TBConnection.FeatureClasses["WW_SUB_DRAIN_AREA"];
            if (subDrainAreaFC == null)
            {
                return;
            }
            FeatureClass drainAreaFC = TBConnection.FeatureClasses["WW_DRAIN_AREA"];
            if (drainAreaFC == null)
            {
                return;
            }
            FeatureClass dryWeatherFC = TBConnection.FeatureClasses["WW_DRY_WEATHER"];
            if (dryWeatherFC == null)
            {
                return;
            }

            #region Check Value
            // All seven source attributes must exist on WW_SUB_DRAIN_AREA, because both queries
            // and the per-feature clearing reference them; if any is absent, nothing is migrated.
            if (null == subDrainAreaFC.Attributes["INHABITANT_DENSITY"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["INHABITANT"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["IDENTIFIER"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["INFILTRATION_WATER_COEFFICIENT"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["USAGE_TIME_PER_DAY"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["WATER_USAGE"])
            {
                return;
            }
            if (null == subDrainAreaFC.Attributes["FID_DRY_WEATHER"])
            {
                return;
            }
            #endregion

            // The same QField objects serve both queries, the matching condition and, through
            // their Name, the attribute clearing.
            QTable subDrainAreaQtb = new QTable("WW_SUB_DRAIN_AREA");
            QField subDrainAreaFidField = new QField(subDrainAreaQtb, "FID");
            QField inhabitantDensityField = new QField(subDrainAreaQtb, "INHABITANT_DENSITY");
            QField inhabitantField = new QField(subDrainAreaQtb, "INHABITANT");
            QField identifierField = new QField(subDrainAreaQtb, "IDENTIFIER");
            QField infiltrationField = new QField(subDrainAreaQtb, "INFILTRATION_WATER_COEFFICIENT");
            QField dailyPeakField = new QField(subDrainAreaQtb, "USAGE_TIME_PER_DAY");
            QField waterConsumptionField = new QField(subDrainAreaQtb, "WATER_USAGE");
            QField dryWeatherFidField = new QField(subDrainAreaQtb, "FID_DRY_WEATHER");
            // Set by any failed insert, failed update or locked feature and never reset, so a
            // single failure anywhere selects the error warning at the end.
            bool hasErrors = false;
            // Holds the FIDs of sub drain areas that have at least one value to move; the later
            // match condition is limited to these rows.
            List<long> subDrainAreaFids = new List<long>();
            try
            {
                // The migration job is built and selected before any data is written, so the
                // inserts and updates below run while it is the selected job.
                if (TBConnection.IsJobEnabled)
                {
                    //Create new Job to Temporarily store the errors

                    //Save the current selected job.
                    initialJob = TBConnection.Jobs.Selected;

                    //Create the task type objects
                    jobTemplateMigration = new JobTemplate(TBConnection);

                    // Returns true when any class, or any child class at any depth, has a
                    // perimeter class; this decides below whether the job gets a perimeter.
                    var isPerimeterAdded = AddFeatureClassesToJobTemplate(jobTemplateMigration, new[] { subDrainAreaFC, drainAreaFC, dryWeatherFC });

                    //Create new job object in memory
                    jobTemplateMigration.Name = Resources.MigrationJobTemplateName;
                    long i = 0;
                    string templateStr = jobTemplateMigration.Name;
                    // Applies an increasing counter to the original base name through the resource
                    // formatter until no template has that name. For example, if the base name and
                    // suffix 1 both exist, suffix 2 is used; suffixes never stack.
                    while (TBConnection.JobTemplates[jobTemplateMigration.Name] != null)
                    {
                        jobTemplateMigration.Name = string.Format(Resources.UniquenessNamesFormatter, templateStr, ++i);
                    }

                    TBConnection.JobTemplates.Insert(jobTemplateMigration);

                    jobMigration = new Job(TBConnection, jobTemplateMigration);
                    jobMigration.Name = string.Format(Resources.MigrationJobName, subDrainAreaFC.Caption);
                    // The same uniqueness loop is used for the job name, with the counter
                    // restarted at zero.
                    i = 0;
                    string jobNameStr = jobMigration.Name;
                    while (TBConnection.Jobs[jobMigration.Name] != null)
                    {
                        jobMigration.Name = string.Format(Resources.UniquenessNamesFormatter, jobNameStr, ++i);
                    }

                    //Store the job.
                    TBConnection.Jobs.AddJob(jobMigration);

                    //Select the job
                    TBConnection.Jobs.SetSelectedJob(jobMigration);

                    //Set the job perimeter.
                    if (isPerimeterAdded)
                    {
                        // The perimeter is set only when a perimeter class was added to the
                        // template, and UpdateJob is called after it.
                        jobMigration.SetJobPerimeter();
                        TBConnection.Jobs.UpdateJob(jobMigration);
                    }
                }

                //Get sub drain area fids which has any value
                var query = new Query()
                    .Select(subDrainAreaFidField).Distinct
                    .From(subDrainAreaQtb)
                    .Where(
                        inhabitantDensityField.IsNotNull
                        | inhabitantField.IsNotNull
                        | identifierField.IsNotNull
                        | infiltrationField.IsNotNull
                        | dailyPeakField.IsNotNull
                        | waterConsumptionField.IsNotNull
                        | dryWeatherFidField.IsNotNull
                    );
                foreach (var record in query.Execute(TBConnection))
                {
                    // GetInt64 yields a nullable value, and null FIDs are skipped.
                    var fid = record.GetInt64(0);
                    if (fid != null)
                    {
                        subDrainAreaFids.Add(fid.Value);
                    }
                }

                // With nothing to migrate, the else branch deletes the job and template that were
                // just created, so no empty migration job is left behind.
                if (subDrainAreaFids.Count > 0)
                {
                    var factory = new FeatureFactory(TBConnection);
                    //select old values
                    var oldValueQuery = new Query()
                        .Select(
                            identifierField,
                            inhabitantField,
                            inhabitantDensityField,
                            infiltrationField,
                            dailyPeakField,
                            waterConsumptionField,
                            dryWeatherFidField
                        ).Distinct
                        .From(subDrainAreaQtb)
                        .Where(
                            inhabitantDensityField.IsNotNull
                            | inhabitantField.IsNotNull
                            | identifierField.IsNotNull
                            | infiltrationField.IsNotNull
                            | dailyPeakField.IsNotNull
                            | waterConsumptionField.IsNotNull
                            | dryWeatherFidField.IsNotNull
                        );
                    // Each distinct combination of the seven values becomes one drain area. For
                    // example, three sub drain areas all holding identifier "A", 120 inhabitants
                    // and identical dry weather values yield one drain area that all three are
                    // linked to. A fourth with 121 inhabitants gets its own drain area.
                    foreach (var record in oldValueQuery.Execute(TBConnection))
                    {
                        // The column indexes follow the Select order of oldValueQuery; changing
                        // one requires changing the other.
                        var identifier = record.GetString(0);
                        var ihabitant = record.GetInt64(1);
                        var ihabitantDensity = record.GetDouble(2);
                        var infiltration = record.GetDouble(3);
                        var dailyPeak = record.GetDouble(4);
                        var waterConsumption = record.GetDouble(5);
                        var dryWeatherFid = record.GetInt64(6);

                        //Create Drain Area
                        var newDrainArea = factory.CreateDrainArea();
                        newDrainArea.Identifier = identifier;
                        newDrainArea.Inhabitant = ihabitant;
                        newDrainArea.InhabitantDensity = ihabitantDensity;

                        // If any dry weather value was stored, a new WW_DRY_WEATHER record is
                        // built from them and the old FID_DRY_WEATHER is ignored. The existing dry
                        // weather reference is kept only when all three values are null.
                        if (infiltration != null
                            || dailyPeak != null
                            || waterConsumption != null)
                        {
                            //Create new dry weather
                            var newDryWeather = factory.CreateDryWeather();
                            newDryWeather.GroundInfiltrationPercent = infiltration;
                            newDryWeather.DailyPeak = dailyPeak;
                            newDryWeather.WaterConsumption = waterConsumption;
                            // A failed dry weather insert skips this combination entirely: no
                            // drain area is inserted, and the matching sub drain areas keep their
                            // values.
                            if (!newDryWeather.Insert())
                            {
                                hasErrors |= true;
                                continue;
                            }
                            newDrainArea.DryWeatherFID = newDryWeather.FID;
                        }
                        else if (dryWeatherFid != null)
                        {
                            //use old dry weather
                            newDrainArea.DryWeatherFID = dryWeatherFid;
                        }

                        // If the drain area insert fails, the matching sub drain areas are left
                        // untouched for this combination.
                        if (!newDrainArea.Insert())
                        {
                            hasErrors |= true;
                            continue;
                        }

                        //Update the matching records in WW_SUB_DRAIN_AREA.
                        foreach (var item in subDrainAreaFC.GetFeatures(
                            Condition.In(subDrainAreaFidField, subDrainAreaFids) &
                            (identifier == null ? identifierField.IsNull : identifierField == identifier) &
                            (ihabitant == null ? inhabitantField.IsNull : inhabitantField == ihabitant.Value) &
                            (ihabitantDensity == null ? inhabitantDensityField.IsNull : inhabitantDensityField == ihabitantDensity.Value) &
                            (infiltration == null ? infiltrationField.IsNull : infiltrationField == infiltration.Value) &
                            (dailyPeak == null ? dailyPeakField.IsNull : dailyPeakField == dailyPeak.Value) &
                            (waterConsumption == null ? waterConsumptionField.IsNull : waterConsumptionField == waterConsumption.Value) &
                                (dryWeatherFid == null ? dryWeatherFidField.IsNull : dryWeatherFidField == dryWeatherFid.Value)
                            ))
                        {
                            // Features are matched on all seven columns, using IS NULL where the
                            // value is null, since an SQL equality test never matches null. The
                            // FID list restricts the search to rows found by the first query.
                            var newSubDrainArea = new SubDrainArea(item);
                            newSubDrainArea.DrainAreaFID = newDrainArea.FID;
                            // Once the update succeeds, all seven columns are null, so the row no
                            // longer matches the first query's filter on a later run.
                            newSubDrainArea.Feature.Attributes.Get(identifierField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(inhabitantField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(inhabitantDensityField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(infiltrationField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(dailyPeakField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(waterConsumptionField.Name).Value = null;
                            newSubDrainArea.Feature.Attributes.Get(dryWeatherFidField.Name).Value = null;
                            try
                            {
                                // Update returning false only sets the error flag, and the loop
                                // continues with the remaining features.
                                hasErrors |= !newSubDrainArea.Update();
                            }
                            catch (Exception.DbException.FeatureLockedException)
                            {
                                // A locked feature is counted as an error instead of aborting, so
                                // the other matching features are still processed.
                                hasErrors |= true;
                            }
                        }
                    }

                    // The warnings name the three classes, and on a job-enabled document they also
                    // name the migration job. A job-enabled run without errors still reports the
                    // job name.
                    if (hasErrors)
                    {
                        if (!TBConnection.IsJobEnabled)
                        {
                            SendUpdateInfoMessage(UpdateMessageType.UserAndLog, string.Format(Resources.WarningMigrationError,
                                DataModelCodeText, subDrainAreaFC.Caption, drainAreaFC.Caption, dryWeatherFC.Caption));
                        }
                        else
                        {
                            SendUpdateInfoMessage(UpdateMessageType.UserAndLog, string.Format(Resources.WarningMigrationErrorJobEnabledDocument,
                                 DataModelCodeText, subDrainAreaFC.Caption, drainAreaFC.Caption, dryWeatherFC.Caption, jobMigration.Name));
                        }
                    }
                    else if (TBConnection.IsJobEnabled)
                    {
                        SendUpdateInfoMessage(UpdateMessageType.UserAndLog, string.Format(Resources.WarningMigrationJobEnabledDocument,
                            DataModelCodeText, jobMigration.Name, subDrainAreaFC.Caption, drainAreaFC.Caption, dryWeatherFC.Caption));
                    }
                }
                else
                {
                    if (jobMigration != null)
                    {
                        TBConnection.Jobs.Delete(jobMigration);
                    }
                    if (jobTemplateMigration != null)
                    {
                        TBConnection.JobTemplates.Delete(jobTemplateMigration);
                    }
                }
            }
            finally
            {
                // Reselects the job that was active before the migration job. This is skipped when
                // jobs are disabled or no job was selected.
                if (initialJob != null)
                {
                    //Restore state
                    TBConnection.Jobs.SetSelectedJob(initialJob);
                }
            }
        }

        /// <summary>
        /// Recursively adds each class, its perimeter class if present, and its child classes to
        /// the template. It returns true if a perimeter class was found at any level.
        /// </summary>
        private static bool AddFeatureClassesToJobTemplate([NotNull] JobTemplate jobTemplate, [NotNull] IEnumerable<FeatureClass> featureClasses)
        {
            bool isPerimeterAdded = false;
            foreach (var featureClass in featureClasses)
            {
                jobTemplate.AddFeatureClass(featureClass);
                if (featureClass.PerimeterFeatureClass != null)
                {
                    isPerimeterAdded = true;
                    jobTemplate.AddFeatureClass(featureClass.PerimeterFeatureClass);
                }
                // The OR keeps a perimeter found earlier from being overwritten by a child subtree
                // that has none.
                isPerimeterAdded |= AddFeatureClassesToJobTemplate(jobTemplate, featureClass.ChildFeatureClasses);
            }
            return isPerimeterAdded;
        }
    }
}
