/*
 * Builds the delete lists for selected inspections: each selected pair is queued for deletion and
 * display, followed by its "D" children, which are shown only. The action is offered for an
 * inspection node or an inspection category node, and the dialog asks the inspection question.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal class DeleteInspectionAction : DeleteActionBase
    {
        private const string deleteInspectionActionName = "ACT_WW_CKE_DELETE_INSP";

        public DeleteInspectionAction() : base(
            deleteInspectionActionName,
            Resources.DeleteInspectionAction,
            Resources.DeleteInspectionDescription)
        {
        }

        protected override void GetFeaturesToDelete(
            List<FcFidPair> fcFidPairs,
            out List<FcFidPair> showFeaturesToDelete,
            out List<FcFidPair> featuresToDelete)
        {
            showFeaturesToDelete = new List<FcFidPair>();
            // Capacity matches the selection because exactly one delete entry is added per input
            // pair; children go only to the display list.
            featuresToDelete = new List<FcFidPair>(fcFidPairs.Count);

            foreach (var featurePair in fcFidPairs)
            {
                featuresToDelete.Add(featurePair);
                showFeaturesToDelete.Add(featurePair);
                GetChildFeatures(featurePair, showFeaturesToDelete);
            }
        }
        protected override bool GetNodeCondition(UniversalController controller, UniversalAction action)
        {
            // A category node qualifies as well, so every pair it yields is deleted in one run.
            return action.Key == deleteInspectionActionName &&
                (controller.Selected is InspectionNodeInformation || controller.Selected is InspectionCategoryNodeInformation);
        }

        [NotNull]
        protected override string GetDialogQuestion()
        {
            return Resources.DeleteInspectionQuestion;
        }
    }
}
