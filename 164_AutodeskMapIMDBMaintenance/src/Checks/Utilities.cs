/*
 * Checks each utility of the connection for feature classes that hold references to it but are
 * missing from its dictionary, for cursor rows with wrong attribute feature class ids, and for
 * geometry rows without an attribute feature. Analyze first gathers the attribute feature class
 * ids of all utilities, then for each utility groups its dictionary entries by geometry feature
 * class and runs two SQL passes over each geometry table: one on F_CLASS_ID_ATTR values outside
 * the utility, one on FID_ATTR values with no matching attribute row. Findings are sorted and
 * replace Results only when the whole run completes. Fix handles only the missing-dictionary case,
 * adding entries to the utility dictionary and storing the count in FixedIssues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.DBMaintenance.Properties;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
    /// <summary>
    ///   Performs the utilities checks.
    /// </summary>
    public class Utilities : DatabaseCheck, IFixable
    {
        /// <summary>
        ///   Initializes a new Utilities instance.
        /// </summary>
        public Utilities()
        {
            // Three columns, matching what UtilitiesResult passes to its base: utility name,
            // feature class caption and a count.
            ResultsTitle = new[]
            {
                Resources.ResultColumnUtility, Resources.ResultColumnFC, Resources.ResultColumnNumberOfFeatures
            };
        }

        /// <summary>
        ///   Gets the checker title.
        /// </summary>
        public override string Title
        {
            get { return Resources.UtilitiesTitle; }
        }

        /// <summary>
        ///   Gets the checker description.
        /// </summary>
        public override string Description
        {
            get { return Resources.UtilitiesDescription; }
        }

        /// <summary>
        ///   Performs the check analysis.
        /// </summary>
        /// <param name="statusDisplay">Display for status bar. Is never <c>null</c>.</param>
        public override void Analyze(IStatusDisplay statusDisplay)
        {
            // Findings are kept here and copied to Results only at the end, so a cancelled run
            // returns early and leaves the previous Results in place.
            var records = new List<UtilitiesResult>();

            // cache all feature class ids from all utilities
            var allFeatureClassesIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
            // Utilities are copied into a list because they are enumerated twice: once for
            // progress weights, once for the analysis.
            var utilities = new List<Data.Utility>();
            foreach (var utility in Connection.Utilities)
            {
                utilities.Add(utility);
                foreach (var utilityEntity in utility.Dictionary)
                {
                    // Duplicate ids are ignored; the set grows later in the analysis so a class
                    // already reported as missing from a utility is not reported again for another
                    // geometry class or utility.
                    allFeatureClassesIds.Put(utilityEntity.AttrFeatureClassID);
                }
            }

            statusDisplay.Maximum = 100;
            // Each utility gets a share of the progress bar in proportion to its dictionary size:
            // utilities with 10 and 30 entries get 25% and 75%.
            var progressMonitor = new StatusDisplaySequence(statusDisplay, utilities.Select(x => (double)x.Dictionary.Count).ToArray());
            foreach (var utility in utilities)
            {
                progressMonitor.NextTask();
                progressMonitor.Maximum = 100;

                // Maps geometry feature class id to set of attribute feature class ids
                var content = new MultiHashMap<long, long, BTreeSet<long>>(new BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));

                foreach (UtilityEntity utilityEntity in utility.Dictionary)
                {
                    // Keys are geometry feature class ids and values sorted sets of attribute
                    // feature class ids, so repeated pairs collapse into one.
                    content.AddValue(utilityEntity.GeomFeatureClassID, utilityEntity.AttrFeatureClassID);
                }

                // Splits this utility's progress into two sub-tasks, pass a and pass b, weighted
                // by content.Count * 2 and content.ValuesCount.
                var rowProgressMonitor = new StatusDisplaySequence(progressMonitor, content.Count * 2, content.ValuesCount);

                rowProgressMonitor.NextTask();
                rowProgressMonitor.Maximum = content.Count;
                rowProgressMonitor.Status = string.Format(Resources.UtilitiesStatusSearchingBadFcIdAttrValues, utility.Name);
                ISchemaInfo schemaInfo = Connection.GetSchemaInfo();
                ISqlBuilder sqlBuilder = Factory.GetInstance(Connection).CreateSqlBuilder(Connection);
                foreach (KeyValuePair<long, ICollection<long>> pair in content)
                {
                    // Cancelling leaves Results untouched, since nothing is written to it before
                    // the end.
                    if (rowProgressMonitor.IsCancelRequested())
                    {
                        return;
                    }

                    // Pass a, run once per geometry feature class of the utility.
                    FeatureClass geometryFeatureClass = Connection.FeatureClasses.Get(pair.Key);

                    // a) cursors that are not part of utilitiy or those that do not have any attribute feature
                    using (var command = new Command(string.Format(
                        "select COUNT(*), F_CLASS_ID_ATTR from {0} where F_CLASS_ID_ATTR is null or not ({1}) group by F_CLASS_ID_ATTR",
                        geometryFeatureClass.Name,
                        sqlBuilder.BuildInCondition("F_CLASS_ID_ATTR", DbDataType.Int64, pair.Value, schemaInfo.GetLazyAttribute(geometryFeatureClass.Attributes.Get("F_CLASS_ID_ATTR")))), Connection))
                    {
                        // Despite its name this sums geometry rows whose F_CLASS_ID_ATTR is null
                        // or outside the utility and that were not attributed to a missing class
                        // below.
                        long attributeFeatureCount = 0;
                        using (DataReader dataReader = command.ExecuteReader())
                        {
                            // Each row is one distinct out-of-set F_CLASS_ID_ATTR value, or null,
                            // with the number of geometry rows holding it.
                            while (dataReader.Read())
                            {
                                long geometryFeatureCount = dataReader.GetInt64(0);
                                // A null class id cannot belong to any class, so its rows go
                                // straight into the invalid count.
                                if (!dataReader.IsDBNull(1))
                                {
                                    var attributeFeatureClass = Connection.FeatureClasses[dataReader.GetInt64(1)];
                                    // Only a class that exists and is in no utility's dictionary
                                    // is a candidate; unknown ids and classes of other utilities
                                    // are counted as invalid.
                                    if (attributeFeatureClass != null && !allFeatureClassesIds.Contains(attributeFeatureClass.ID))
                                    {
                                        string attributeFtID = sqlBuilder.GetSqlLiteral(
                                            attributeFeatureClass.ID,
                                            DbDataType.Int64,
                                            schemaInfo.GetLazyAttribute(geometryFeatureClass.Attributes.Get("F_CLASS_ID_ATTR")));
                                        long matchingAttributeFeatures;
                                        // Counts attribute features whose FID is referenced by a
                                        // geometry row carrying this class id.
                                        using (var cntCommand = new Command(string.Format(
                                            "select COUNT(*) from {0} f where exists (select 1 from {1} where F_CLASS_ID_ATTR = {2} and FID_ATTR = f.FID)",
                                            attributeFeatureClass.Name,
                                            geometryFeatureClass.Name,
                                            attributeFtID), Connection))
                                        {
                                            matchingAttributeFeatures = Convert.ToInt64(cntCommand.ExecuteScalar());
                                        }

                                        // if there are more attribute features not matching with this geometry ft feature class ...
                                        if (matchingAttributeFeatures > geometryFeatureCount - matchingAttributeFeatures)
                                        {
                                            // ... then add result
                                            geometryFeatureCount -= matchingAttributeFeatures;

                                            // Reached when matches outnumber non-matches: with 100
                                            // rows and 60 matches, 60 > 40, so the class is
                                            // reported and only the 40 stay invalid; with 30
                                            // matches, 30 > 70 fails and all 100 stay invalid.
                                            // Adding the id prevents a second report for the same
                                            // class.
                                            allFeatureClassesIds.Put(attributeFeatureClass.ID);
                                            // The count shown for this issue is the attribute
                                            // class's total feature count, not the number of
                                            // matching rows.
                                            long attributeFeatureCountFeatures = attributeFeatureClass.GetFeatureCount();
                                            records.Add(new UtilitiesResult(Issue.FeatureClassNotPartOfUtility, utility, attributeFeatureClass, geometryFeatureClass,
                                                                    attributeFeatureCountFeatures));
                                        }
                                    }
                                }

                                // Adds whatever remains after a possible deduction for a missing
                                // class.
                                attributeFeatureCount += geometryFeatureCount;
                            }
                        }

                        // if there are some attribute features not matching with this geometry ft feature class ...
                        if (attributeFeatureCount != 0)
                        {
                            // ... then add result
                            records.Add(new UtilitiesResult(Issue.InvalidFcIdAttrValues, utility,
                                                            geometryFeatureClass, null, attributeFeatureCount));
                        }
                    }

                    // One step per geometry feature class, matching the Maximum of content.Count
                    // set for pass a.
                    rowProgressMonitor.PerformStep();
                }

                rowProgressMonitor.NextTask();
                rowProgressMonitor.Maximum = content.ValuesCount;

                // b) rows that do not have attribute feature
                rowProgressMonitor.Status = string.Format(Resources.UtilitiesStatusSearchingFeaturesWithoutAttributeFeature, utility.Name);
                foreach (KeyValuePair<long, ICollection<long>> pair in content)
                {
                    // Pass b, summing over every attribute class of this geometry class so one
                    // result covers them all.
                    FeatureClass geometryFeatureClass = Connection.FeatureClasses.Get(pair.Key);
                    long count = 0;
                    foreach (long attributeFeatureClassId in pair.Value)
                    {
                        if (rowProgressMonitor.IsCancelRequested())
                        {
                            return;
                        }

                        FeatureClass attributeFeatureClass = Connection.FeatureClasses.Get(attributeFeatureClassId);
                        string attributeFtID = sqlBuilder.GetSqlLiteral(attributeFeatureClass.ID, DbDataType.Int64,
                                                                        schemaInfo.GetLazyAttribute(
                                                                            geometryFeatureClass.Attributes.Get("F_CLASS_ID_ATTR")));

                        // Counts rows tagged with this attribute class whose FID_ATTR is null or
                        // names no row in the attribute table.
                        using (var command = new Command(string.Format(
                            "select count(*) from {0} f where f_class_id_attr = {1} and (f.FID_ATTR is null or not exists (select 1 from {2} where FID = f.FID_ATTR))",
                            geometryFeatureClass.Name, attributeFtID, attributeFeatureClass.Name), Connection))
                        {
                            using (var dataReader = command.ExecuteReader())
                            {
                                if (dataReader.Read())
                                {
                                    count += dataReader.GetInt64(0);
                                }
                            }
                        }
                        rowProgressMonitor.PerformStep();
                    }

                    // At most one result per geometry feature class for this issue.
                    if (count != 0)
                    {
                        records.Add(new UtilitiesResult(Issue.GeomFeatureNoAttributeFeature, utility, geometryFeatureClass, null,
                                                        count));
                    }
                }
            }

            // Orders by the IComparable implementation of UtilitiesResult: utility name, then
            // issue, then feature class name.
            records.Sort();

            // Results are replaced only here, after every utility finished without cancellation.
            Results.Clear();
            foreach (UtilitiesResult result in records)
            {
                Results.Add(result);
            }
        }

        #region IFixable Methods

        /// <summary>
        ///   Fixes all issues found by the <see cref="Analyze"/> method.
        /// </summary>
        /// <param name="statusDisplay">Display for status bar. Is never <c>null</c>.</param>
        public void Fix(IStatusDisplay statusDisplay)
        {
            // Works on the Results from the last Analyze; results of other types are skipped.
            int fixedIssues = 0;
            foreach (var result in Results)
            {
                if (result is UtilitiesResult utilitiesResult)
                {
                    var utilityResult = utilitiesResult;
                    switch (utilityResult.Issue)
                    {
                        // Only this issue is fixed; the other two are reported only.
                        case Issue.FeatureClassNotPartOfUtility:
                        {
                            // For this issue Fc is the attribute feature class and OtherFc the
                            // geometry class, so the entry pairs the attribute class id with the
                            // geometry class type.
                            utilityResult.Utility.Dictionary.Add(utilityResult.Fc.ID, utilityResult.OtherFc.Type);
                            fixedIssues++;
                            break;
                        }
                    }
                }
            }

            // Set even when nothing was fixed; FixedIssues stays null until Fix runs.
            FixedIssues = fixedIssues;
        }

        /// <summary>
        ///   The number of fixed issues. Otherwise <c>null</c>. Set after calling Fix.
        /// </summary>
        public int? FixedIssues { get; set; }

        #endregion

        /// <summary>
        ///   The possible issues of this checker.
        /// </summary>
        public enum Issue
        {
            /// <summary>
            ///   Feature class from utility dictionary is not part of utility.
            /// </summary>
            [LRKeyDescription("FeatureClassNotPartOfUtility")] FeatureClassNotPartOfUtility,

            /// <summary>
            ///   Records in cursor tables have wrong attribute feature class ids.
            /// </summary>
            [LRKeyDescription("InvalidFcIdAttrValues")] InvalidFcIdAttrValues,

            /// <summary>
            ///   Records in geometry do not have attribute feature.
            /// </summary>
            [LRKeyDescription("GeomFeatureNoAttributeFeature")] GeomFeatureNoAttributeFeature,
        }

        /// <summary>
        /// A result row that keeps the utility and feature classes so Fix can act on it and the
        /// list can be sorted; OtherFc is null for the two issues that Fix ignores.
        /// </summary>
        private class UtilitiesResult : Result, IComparable<UtilitiesResult>
        {
            internal UtilitiesResult(Issue issue, [NotNull] Data.Utility utility, [NotNull] FeatureClass fc, [CanBeNull] FeatureClass otherFc, long count)
                : base(issue, utility.Name, fc.Caption, count)
            {
                Utility = utility;
                Fc = fc;
                OtherFc = otherFc;
            }

            internal Issue Issue
            {
                // The base stores the issue untyped, so it is cast back to this check's enum.
                get { return (Issue) base.Issue; }
            }

            internal Data.Utility Utility { get; private set; }

            internal FeatureClass Fc { get; private set; }

            internal FeatureClass OtherFc { get; private set; }

            /// <summary>
            /// Compares utility names by current culture, then issue by enum order, then Fc names
            /// by current culture.
            /// </summary>
            int IComparable<UtilitiesResult>.CompareTo(UtilitiesResult other)
            {
                int res = StringComparer.CurrentCulture.Compare(Utility.Name, other.Utility.Name);
                if (res == 0)
                {
                    res = Issue.CompareTo(other.Issue);
                    if (res == 0)
                    {
                        res = StringComparer.CurrentCulture.Compare(Fc.Name, other.Fc.Name);
                    }
                }
                return res;
            }
        }
    }    
}
