/*
 * Validates every feature class marked TableDoesNotExist: first whether it passes IsValidOnDb,
 * then, unless it is a table or attribute table, whether sample rows agree with the feature class
 * recorded for them in TB_UFID. The sample joins TB_UFID to the class on FID, reads at most three
 * rows and looks up the underlying class from F_CLASS_ID. Problems are added to Results and an
 * unknown underlying class becomes a warning message; Results is not cleared here.
 */
using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Data.DAL.Queries;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
    /// <summary>
    ///   Provides database check for all view definition issues.
    /// </summary>
    public class ViewDefinition : DatabaseCheck
    {
        /// <summary>
        ///   Initializes a new ViewDefinition.
        /// </summary>
        public ViewDefinition()
        {
            // Two columns: the checked feature class and the underlying one, which is empty for
            // select failures.
            ResultsTitle = new[] {Resources.ViewDefinitionColumnViewFC, Resources.ViewDefinitionColumnUnderlyingFC};
        }

        /// <summary>
        ///   Gets the checker title.
        /// </summary>
        public override string Title
        {
            get { return Resources.ViewDefinitionTitle; }
        }

        /// <summary>
        ///   Gets the checker description.
        /// </summary>
        public override string Description
        {
            get { return Resources.ViewDefinitionDescription; }
        }

        /// <summary>
        ///   Performs the database check. Must set <see cref = "Result.Status" /> for all issues found
        ///   and return it in <see cref = "IDatabaseCheck.Results" />.
        /// </summary>
        /// <param name = "statusDisplay">Display for status bar. Is never <c>null</c>.</param>
        public override void Analyze(IStatusDisplay statusDisplay)
        {
            // One step per feature class, taken before any filtering so skipped classes advance
            // the bar too.
            statusDisplay.Maximum = Connection.FeatureClasses.Count;
            foreach (FeatureClass fc in Connection.FeatureClasses)
            {
                // Cancelling keeps whatever results were already added.
                if (statusDisplay.CancelRequested)
                {
                    return;
                }

                statusDisplay.PerformStep();

                // Classes with an existing table are skipped entirely.
                if (fc.TableDoesNotExist)
                {
                    try
                    {
                        // A false result and a database exception both give SelectOnViewFailed,
                        // the latter with the exception text; either way sampling is skipped.
                        if (!fc.IsValidOnDb())
                        {
                            Results.Add(new Result(Issue.SelectOnViewFailed, fc));
                            continue;
                        }
                    }
                    catch (DatabaseException ex)
                    {
                        Results.Add(new Result(Issue.SelectOnViewFailed, fc, ex.Message));
                        continue;
                    }

                    // Table and attribute table classes get only the validity test above.
                    if (!fc.IsTable && !fc.IsAttributeTable)
                    {
                        statusDisplay.Status = string.Format(Resources.ViewDefinitionStatusAnalyzing, fc);
                        try
                        {
                            var tbUfid = new QTable("TB_UFID", "u");
                            var classId = new QField(tbUfid, "F_CLASS_ID");
                            var tbUfidFid = new QField(tbUfid, "FID");

                            var table = new QTable(fc, "f");
                            var fid = new QField(table, "FID");

                            var query = new Query();

                            // Selects TB_UFID.F_CLASS_ID and the class's FID for rows whose FID
                            // appears in both, limited to three rows.
                            foreach (var record in query
                                .Select(classId, fid)
                                .From(tbUfid, table)
                                .Where(tbUfidFid == fid)
                                .LimitTo(3)
                                .Execute(Connection))
                            {
                                // Value is read without a null check, so both columns are taken to
                                // be non-null here.
                                long underlyingFcId = record.GetInt64(0).Value;
                                long featureId = record.GetInt64(1).Value;

                                // The indexer gives null for an unknown id, handled right below.
                                FeatureClass underlyingFc = Connection.FeatureClasses[underlyingFcId];
                                if (underlyingFc == null)
                                {
                                    Messages.Add(new Message(string.Format(Resources.ViewDefinitionUnderlyingFeatureClassNotFound, fc, underlyingFcId),
                                                             Status.Warning));
                                    // Each break ends sampling for this class, so it yields at
                                    // most one result or message from the sample.
                                    break;
                                }
                                if (underlyingFc.IsAttributeTable)
                                {
                                    Results.Add(new Result(Issue.UnderlyingFeatureClassIsAttributeFC, fc, underlyingFc));
                                    break;
                                }
                                // Fetches the same FID from the underlying class and from the view
                                // class for comparison.
                                Feature underlyingFeature = underlyingFc.GetFeature(featureId, true, true);

                                Feature viewFeature = fc.GetFeature(featureId, true, true);

                                // A mismatch needs both features and an underlying geometry; a
                                // missing feature on either side is not reported, while a null
                                // view geometry against a non-null one is.
                                if (underlyingFeature != null && underlyingFeature.Geometry != null && viewFeature != null &&
                                    !underlyingFeature.Geometry.Equals(viewFeature.Geometry))
                                {
                                    Results.Add(new Result(Issue.FIDAndGeomDontMatch, fc, underlyingFc));
                                    break;
                                }
                            }
                        }
                        catch (DatabaseException ex)
                        {
                            // Any database failure during sampling is reported as a failed select
                            // with its message.
                            Results.Add(new Result(Issue.SelectOnViewFailed, fc, ex.Message));
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Possible issues of this rule.
        /// </summary>
        public enum Issue
        {
            /// <summary>
            ///   A view doesn't return the same feature as the underlying feature class.
            /// </summary>
            [LRKeyDescription("ViewDefinitionFIDandGEOMdontMatch")] FIDAndGeomDontMatch,

            /// <summary>
            ///   A select statement on the view failed.
            /// </summary>
            [LRKeyDescription("ViewDefinitionSelectOnViewFailed")] SelectOnViewFailed,

            /// <summary>
            ///   The underlying feature class is an attribute feature class.
            /// </summary>
            [LRKeyDescription("ViewDefinitionUnderlyingFeatureClassIsAttributeFC")] UnderlyingFeatureClassIsAttributeFC,
        }
    }
}
