/*
 * Opens a preview of the report "WW Conflict Report" filtered to the selected contracts. The
 * action appears for a contract node or the contract category node. When run, it checks that the
 * first selected pair is a non-null WW_CONTRACT pair and gathers the FIDs of the whole selection.
 * It then hands the report engine an IN condition on c.fid, built by the connection's SQL builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal class OpenConflictReportAction : InspectionManagerActionBase
    {
        private const string openConflictReportActionName = "ACT_WW_CKE_OPEN_REPORT";
        private const string reportName = "WW Conflict Report";

        /// <summary>
        /// There is no toolbar image, and the action starts disabled and hidden until AdaptAction
        /// enables it.
        /// </summary>
        public OpenConflictReportAction()
            : base(
                openConflictReportActionName,
                Resources.OpenConflictReportContext,
                Resources.OpenConflictReportTooltip,
                null,
                false,
                false)
        {
        }

        protected override bool GetNodeCondition(
            UniversalController controller,
            UniversalAction action)
        {
            return action.Key == openConflictReportActionName &&
                (controller.Selected is ContractNodeInformation || controller.Selected is ContractCategoryNodeInformation);
        }

        protected override void ExecuteSpecificAction(
            List<FcFidPair> fcFidPairs,
            InspectionManagerExplorerController controller,
            INodeInformation nodeInformation)
        {
            if (fcFidPairs.Count == 0)
            {
                return;
            }

            FcFidPair fcFidPair = fcFidPairs[0];
            // Only the first pair's class is checked; a selection starting with any other class
            // does nothing.
            if (string.Compare(fcFidPair.FeatureClass.Name, "WW_CONTRACT", StringComparison.Ordinal) != 0)
            {
                return;
            }

            if (fcFidPair.IsNullFeaturePair)
            {
                return;
            }

            ISqlBuilder sqlBuilder = Factory.GetInstance(controller.Document.Connection).CreateSqlBuilder(controller.Document.Connection);
            ISchemaInfo schemaInfo = controller.Document.Connection.GetSchemaInfo();
            var allFids = new List<long>();
            // FIDs are gathered from every feature class in the map, not just the contract class.
            // Example: contracts 5 and 9 give an IN list of 5 and 9.
            foreach(var fids in fcFidPairs.ToFcFidMap().Values)
            {
                allFids.AddRange(fids.ToList());
            }
            // The primary key attribute is handed to BuildInCondition through the schema info, so
            // without one no report opens.
            if (fcFidPair.FeatureClass.Attributes.PrimaryKey == null)
            {
                return;
            }
            string sqlCondition = sqlBuilder.BuildInCondition("c.fid", DbDataType.Int64, allFids, schemaInfo.GetLazyAttribute(fcFidPair.FeatureClass.Attributes.PrimaryKey));
            // The built condition is passed to the preview as the value named "Filter".
            controller.Document.ReportEngine.PreView(reportName, "Filter", sqlCondition);
        }
    }
}
