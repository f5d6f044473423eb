/*
 * Builds the delete lists for contracts selected in the inspection explorer. For each contract
 * feature, it queues the contract itself, then the contract's inspection data, then that data's
 * import when no other inspection data refers to the import. Each queued feature also has its "D"
 * children added, for display only, through GetChildFeatures. The action is offered only when a
 * contract node is selected, and the dialog asks the contract question.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal class DeleteContractAction : DeleteActionBase
    {
        /// <summary>
        /// The same key registers the action and is matched in GetNodeCondition.
        /// </summary>
        private const string deleteContractActionName = "ACT_WW_CKE_DELETE_CONTRACT";

        public DeleteContractAction() : base(
            deleteContractActionName,
            Resources.DeleteContractAction,
            Resources.DeleteContractDescription)
        {
        }

        protected override void GetFeaturesToDelete(
            List<FcFidPair> fcFidPairs,
            out List<FcFidPair> showFeaturesToDelete,
            out List<FcFidPair> featuresToDelete)
        {
            // The first pair's class is taken as the contract class. The caller returns early on
            // an empty selection, so index 0 exists here.
            var fcContract = fcFidPairs[0].FeatureClass;
            showFeaturesToDelete = new List<FcFidPair>();
            featuresToDelete = new List<FcFidPair>(fcFidPairs.Count);

            // Old Contract
            var fcFidMap = fcFidPairs.ToFcFidMap();
            ICollection<long> contractFids;
            // If no pair belongs to that class, both lists stay empty but not null, so the
            // confirmation dialog still opens with nothing listed.
            if (!fcFidMap.TryGetValue(fcContract, out contractFids))
            {
                return;
            }
            // Contracts are fetched by FID; null entries in the result are skipped.
            var colContracts = fcContract.GetFeatures(false, contractFids);
            foreach (var featureContract in colContracts)
            {
                if (featureContract == null)
                {
                    continue;
                }

                var contractFcFidPair = new FcFidPair(featureContract);
                featuresToDelete.Add(contractFcFidPair);
                showFeaturesToDelete.Add(contractFcFidPair);
                GetChildFeatures(contractFcFidPair, showFeaturesToDelete);

                // Inspection Data & Import
                var oldWWCon = FeatureItem.GetFeatureItemFromFeature(featureContract) as Contract;
                if (oldWWCon == null)
                {
                    continue;
                }
                var oldInspectionData = oldWWCon.InspectionCollection;
                if (oldInspectionData == null)
                {
                    continue;
                }
                var inspectionDataFcFidPair = new FcFidPair(oldInspectionData.Feature);

                featuresToDelete.Add(inspectionDataFcFidPair);
                showFeaturesToDelete.Add(inspectionDataFcFidPair);
                GetChildFeatures(inspectionDataFcFidPair, showFeaturesToDelete);

                // Only one Inspection Data is referred to the Import -> Delete the Import
                var linkedCollectionDataCount = oldInspectionData.FeatureClass.GetFeatureCount(
                    "FID_IMPORT = :value",
                    new[] { new DataParameter("value", DbDataType.Int64, oldInspectionData.ImportFID, System.Data.ParameterDirection.Input) });
                if (linkedCollectionDataCount != 1 || oldInspectionData.Import == null)
                {
                    continue;
                }
                var importFcFidPair = new FcFidPair(oldInspectionData.Import.Feature);

                featuresToDelete.Add(importFcFidPair);
                showFeaturesToDelete.Add(importFcFidPair);
                GetChildFeatures(importFcFidPair, showFeaturesToDelete);
            }
        }

        protected override bool GetNodeCondition(
            [NotNull] UniversalController controller,
            [NotNull] UniversalAction action)
        {
            // The action is visible only for its own key with a ContractNodeInformation selected.
            return action.Key == deleteContractActionName &&
                controller.Selected is ContractNodeInformation;
        }

        [NotNull]
        protected override string GetDialogQuestion()
        {
            return Resources.DeleteContractQuestion;
        }
    }
}
