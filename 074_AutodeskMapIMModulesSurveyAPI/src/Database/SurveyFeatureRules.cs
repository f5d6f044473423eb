/*
 * Server-side delete rules for the survey tables, each registered through a delete-rule attribute
 * that carries a fixed rule id. Three before-delete rules use DeleteRelation to remove rows of a
 * related table that the rows being deleted point to through a foreign-key column. The
 * session-file pair works in two steps. The before-delete row rule stores each deleted row's
 * FID_FILE with SetValue. The after-delete statement rule reads those values back with GetValue
 * and deletes files that no session references any more. The main-fieldpoint statement rule clears
 * FID_MAIN_POINT on field points that referred to the deleted points.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;

namespace Autodesk.Map.IM.Modules.Survey.API.Database
{
    /// <summary>
    /// Implementation of the server side business logic
    /// </summary>
    public class SurveyFeatureRules : ServerSideReplacement
    {
        /// <summary>
        /// Version strings passed to the rule attributes: the first is used by rule 131, the second
        /// by rules 132 and 133.
        /// </summary>
        private const string deleteNetplanLineElementsVersion = "1.00.05";
        private const string cascadeDeleteVersion = "1.00.12";

        [BeforeDeleteFeatureRuleDef(131, "Survey Delete NetplanLine", "SurveyDeleteNetplanLine", deleteNetplanLineElementsVersion,
             FixedRuleDefId = 1220, IsDefaultRule = false)]
        private void DeleteNetplanLineElements_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Runs before the delete, so the subquery in DeleteRelation can still read
            // FID_NETPLAN_LINE from the rows being deleted.
            DeleteRelation(eventArgs, "TB_SUR_NETPLAN_LINE", "FID_NETPLAN_LINE");
        }

        [BeforeDeleteFeatureRuleDef(132, "Survey Delete Measure Fieldpoint", "SurveyDeleteMeasureFieldpoint", cascadeDeleteVersion,
             FixedRuleDefId = 1221, IsDefaultRule = false)]
        private void DeleteMeasureFieldPoints_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            DeleteRelation(eventArgs, "TB_SUR_FIELD_POINT", "FID_FIELD_POINT");
        }

        [BeforeDeleteFeatureRuleDef(133, "Survey Delete Session Fieldpoint", "SurveyDeleteSessionFieldpoint", cascadeDeleteVersion,
             FixedRuleDefId = 1222, IsDefaultRule = false)]
        private void DeleteChildFeatures_AD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Same target table and column as rule 132, applied to whichever class this rule is
            // attached to.
            DeleteRelation(eventArgs, "TB_SUR_FIELD_POINT", "FID_FIELD_POINT");
        }

        /// <summary>
        /// Deletes rows of tableName whose FID is held in foreignKeyColumn of the rows being
        /// deleted, using a subquery over the deleting class's own table.
        /// </summary>
        private void DeleteRelation(FidCancelEventArgs[] eventArgs, string tableName, string foreignKeyColumn)
        {
            if (eventArgs == null || eventArgs.Length == 0)
            {
                return;
            }

            // The subquery table name comes from the first event only, so all events are expected
            // to share one feature class.
            string tableForeignKey = eventArgs[0].FeatureClass.Name;
            FeatureClass fieldpoints = null;
            // If the related table is not a feature class of this connection, nothing is deleted.
            if (Connection.FeatureClasses.TryGet(tableName, out fieldpoints))
            {
                // The deleted FIDs are split into batches; each Key is a where fragment on FID and
                // each Value holds its parameters.
                foreach (var delCondition in Connection.BuildMultipleInConditionsEnumerable(DbDataType.Int64,
                                                                       eventArgs.Select(e => e.FID), tableForeignKey, "FID"))
                {
                    // For example, with FID_FIELD_POINT on table T this gives "FID in (select
                    // FID_FIELD_POINT from T where <batch condition>)".
                    string where = string.Format("FID in (select " + foreignKeyColumn + " from " + tableForeignKey + " where {0})", delCondition.Key);
                    fieldpoints.DeleteFeatures(where, delCondition.Value);
                }
            }
        }

        [BeforeDeleteFeatureRuleDef(134, "Survey Delete Session File Row", "SurveyDeleteSessionFileRow", "1.00.05", Group = "Survey Delete Session File",
            FixedRuleDefId = 1223, FixedRuleGroupId = 1223, IsDefaultRule = false)]
        private void DeleteSessionFileRow_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidCancelEventArgs e in eventArgs)
            {
                FeatureClass fileClass = e.FeatureClass;
                if (fileClass == null)
                {
                    continue;
                }

                // Read before the delete so FID_FILE is still available.
                Feature deletedFile = fileClass.GetFeature(e.FID);
                if (deletedFile == null)
                {
                    continue;
                }

                Autodesk.Map.IM.Data.Attribute fidFile = deletedFile.Attributes["FID_FILE"];
                // A null or zero FID_FILE means no linked file, so nothing is stored and the
                // statement rule skips this row.
                if (fidFile != null && fidFile.Value != null && fidFile.ValueLong != 0)
                {
                    //remember the linked file for the statement rule
                    SetValue(e, fidFile.ValueLong);
                }
            }
        }

        /// <summary>
        /// Shares group 1223 with rule 134 and consumes the values that rule stored per event.
        /// </summary>
        [AfterDeleteFeatureRuleDef(135, "Survey Delete Session File Stm", "SurveyDeleteSessionFileStm", "1.00.05", Group = "Survey Delete Session File",
            FixedRuleDefId = 1224, FixedRuleGroupId = 1223, IsDefaultRule = false)]
        private void DeleteSessionFileRow_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            if (eventArgs == null || eventArgs.Length == 0)
            {
                return;
            }

            ICollection<long> orphanedFiles = new List<long>();
            HashSet<long> checkedIDs = new HashSet<long>();

            // Events for which rule 134 stored nothing yield null and are skipped; the rest are
            // unboxed to long.
            foreach (long fidFile in eventArgs.Select(GetValue).Where(val => val != null).Cast<long>())
            {//a delete operation might contain multiple files
                // Deleting two sessions of file 5 together yields 5 twice, but it is counted only
                // once.
                if (checkedIDs.Contains(fidFile))
                {
                    continue;
                }

                checkedIDs.Add(fidFile);

                //count sessions for fidFile
                int count = 0;
                // Runs after the delete, so the deleted sessions are no longer counted; a count of
                // 0 means the file is orphaned.
                using (Command command = new Command("select count(FID) from TB_SUR_SESSION where FID_FILE = :fidFile",
                                                      Connection))
                {
                    command.Parameters.Add(new DataParameter("fidFile", DbDataType.Int64, fidFile,
                                                             System.Data.ParameterDirection.Input));
                    using (DataReader reader = command.ExecuteReader())
                    {
                        // With no result row the file is skipped and not treated as orphaned.
                        if (!reader.Read())
                        {
                            continue;
                        }


                        count = reader.GetInt32(0);
                    }
                    //end reader
                }
                //end command

                //orphaned?
                if (count == 0)
                {
                    orphanedFiles.Add(fidFile);
                }
            }

            if (orphanedFiles.Count <= 0) return;

            FeatureClass fileClass = Connection.FeatureClasses["TB_SUR_FILE"];
            if (fileClass == null)
            {
                return;
            }

            fileClass.DeleteFeatures(orphanedFiles);
        }

        /// <summary>
        /// Empty row rule that shares group 1225 with the statement rule 137.
        /// </summary>
        [BeforeDeleteFeatureRuleDef(136, "Survey Del Main FieldPoint Row", "SurveyDelMainFieldPointRow", "1.00.05", Group = "Survey Del Main FieldPoint",
            FixedRuleDefId = 1225, FixedRuleGroupId = 1225, IsDefaultRule = false)]
        private void DeleteMainFieldPoint_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
        }

        [AfterDeleteFeatureRuleDef(137, "Survey Del Main FieldPoint Stm", "SurveyDelMainFieldPointStm", "1.00.05", Group = "Survey Del Main FieldPoint",
            FixedRuleDefId = 1226, FixedRuleGroupId = 1225, IsDefaultRule = false)]
        private void DeleteMainFieldPoint_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            if (eventArgs == null || eventArgs.Length == 0)
            {
                return;
            }

            FeatureClass fieldPointClass = Connection.FeatureClasses["TB_SUR_FIELD_POINT"];
            if (fieldPointClass == null)
            {
                return;
            }

            // Batches IN conditions on the FID_MAIN_POINT column of TB_SUR_FIELD_POINT over the
            // deleted FIDs.
            foreach (
                var delCondition in
                    Connection.BuildMultipleInConditionsEnumerable(DbDataType.Int64, eventArgs.Select(e => e.FID),
                                              "TB_SUR_FIELD_POINT", "FID_MAIN_POINT"))
            {
                // Loads the field points that still reference one of the deleted main points.
                FeatureList linkedPoints = fieldPointClass.GetFeatures(false, delCondition.Key, delCondition.Value);
                foreach (Feature linkedPoint in linkedPoints)
                {
                    // Detaches rather than deletes the linked points.
                    linkedPoint.Attributes["FID_MAIN_POINT"].Value = null;
                }
                fieldPointClass.UpdateFeatures(linkedPoints, false);
            }
        }
    }
}
