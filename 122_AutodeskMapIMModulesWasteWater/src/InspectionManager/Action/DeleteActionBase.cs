/*
 * Runs a confirm-then-delete flow for features selected in the inspection explorer tree.
 * ExecuteSpecificAction first asks the controller whether the selection may be deleted. It then
 * runs the subclass's GetFeaturesToDelete through a status form, passing the selection and two
 * empty result slots in one three-element parameter array. The display list goes into a
 * confirmation dialog with the subclass's question. Only a Yes answer makes the controller delete
 * the second list inside a map draw burst. GetChildFeatures is a helper that subclasses use to
 * add, recursively, each feature reached through relations of type "D" to the display list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal abstract class DeleteActionBase : InspectionManagerActionBase
    {
        /// <summary>
        /// Subclasses fill two lists. showFeaturesToDelete is only listed in the confirmation
        /// dialog, while featuresToDelete is what Delete receives, so dependent children can be
        /// shown without being passed to Delete.
        /// </summary>
        protected abstract void GetFeaturesToDelete(
            [NotNull] List<FcFidPair> fcFidPairs,
            out List<FcFidPair> showFeaturesToDelete,
            out List<FcFidPair> featuresToDelete);

        [NotNull]
        protected abstract string GetDialogQuestion();

        /// <summary>
        /// "DeleteFeature" is passed as the toolbar image name, and the action starts disabled and
        /// hidden until AdaptAction in the base class accepts the selection.
        /// </summary>
        protected DeleteActionBase(string key, string contextMenuCaption, string tooltipText)
            : base(key, contextMenuCaption, tooltipText, "DeleteFeature", false, false)
        {
        }

        protected override void ExecuteSpecificAction(
            [NotNull] List<FcFidPair> fcFidPairs,
            [NotNull] InspectionManagerExplorerController controller,
            [NotNull] INodeInformation nodeInformation)
        {
            if (fcFidPairs.Count == 0)
            {
                return;
            }

            string message;
            // If the controller refuses, its message is shown and nothing is loaded or deleted.
            if (!controller.CanBeDeleted(fcFidPairs, out message))
            {
                controller.ShowErrorMessage(Resources.ModuleName, message);
                return;
            }

            List<FcFidPair> featuresToDelete;
            List<FcFidPair> showFeaturesToDelete;
            using (var statusForm = StatusForm<object>.CreateContinuousForm(GetFeaturesInBackground))
            {
                statusForm.Status = Resources.WaitLoadingFeatures;
                // Cancel is switched off, so the user waits until GetFeaturesInBackground has
                // filled both result slots.
                statusForm.CancelButtonEnabled = false;
                statusForm.AbortThreadOnCancel = false;

                // Slot 0 carries the selection in; slots 1 and 2 start null and receive the
                // display list and the delete list, which are read back after the dialog closes.
                statusForm.SetParameters(new object[] {fcFidPairs, null, null});
                statusForm.ShowDialog();
                showFeaturesToDelete = statusForm.Parameters[1] as List<FcFidPair>;
                featuresToDelete = statusForm.Parameters[2] as List<FcFidPair>;
            }

            // If either slot is still null, the lists were not produced, so the action stops
            // without showing the dialog or deleting anything.
            if (showFeaturesToDelete == null || featuresToDelete == null)
            {
                return;
            }

            DialogResult dialogResult;
            using (var frmDeleteConfirm = new DeleteConfirmDialog(controller.Document, showFeaturesToDelete))
            {
                frmDeleteConfirm.Question = GetDialogQuestion();
                dialogResult = frmDeleteConfirm.ShowDialog();
            }

            if (dialogResult != DialogResult.Yes)
            {
                return;
            }

            // The deletion runs while the draw burst returned here is open; it ends when the using
            // block disposes it.
            using (controller.Document.Map.InitiateDrawBurst())
            {
                controller.Delete(nodeInformation, featuresToDelete);
            }
        }

        /// <summary>
        /// This is the status form's work delegate: it unpacks slot 0, calls the subclass, and
        /// writes the two lists into slots 1 and 2 for ExecuteSpecificAction to read.
        /// </summary>
        private void GetFeaturesInBackground(IStatusDisplay form, params object[] parameters)
        {
            var fcFidPairs = (List<FcFidPair>)parameters[0];

            List<FcFidPair> showDeleteFeatures;
            List<FcFidPair> deleteFeatures;
            GetFeaturesToDelete(fcFidPairs, out showDeleteFeatures, out deleteFeatures);

            parameters[1] = showDeleteFeatures;
            parameters[2] = deleteFeatures;
        }

        /// <summary>
        /// Depth-first walk over every child relation of the feature's class that links feature
        /// classes, has RelationType "D" and has a child class. It finds child features whose
        /// ChildColumnName equals this FID, appends them and recurses into each. Example: two
        /// children, one with its own child, add three pairs. Children go only to the display list.
        /// </summary>
        protected static void GetChildFeatures(FcFidPair fcFidPair, List<FcFidPair> showFeaturesToDelete)
        {
            foreach (var fcRelation in fcFidPair.FeatureClass.ChildRelations)
            {
                if (!fcRelation.RelationBetweenFeatureClasses || fcRelation.RelationType != "D" || fcRelation.ChildFeatureClass == null)
                {
                    continue;
                }

                var childFeatureClasses = new List<FcFidPair>();
                // The FID is bound as an Int64 parameter named value instead of being written into
                // the condition text.
                var parameterList = new[] { new DataParameter("value", DbDataType.Int64, fcFidPair.Fid, System.Data.ParameterDirection.Input) };
                long[] childFeatureIDs = fcRelation.ChildFeatureClass.GetFeatureIDs(
                    fcRelation.ChildColumnName + " = :value",
                    parameterList);

                if (childFeatureIDs.Count() == 0)
                {
                    continue;
                }

                for (int i = 0; i < childFeatureIDs.Count(); i++)
                {
                    childFeatureClasses.Add(new FcFidPair(fcRelation.ChildFeatureClass, childFeatureIDs[i]));
                }

                // All children of one relation are appended before recursing, so siblings are
                // listed ahead of their own descendants.
                showFeaturesToDelete.AddRange(childFeatureClasses);
                foreach (var fcFidPairChild in childFeatureClasses)
                {
                    GetChildFeatures(fcFidPairChild, showFeaturesToDelete);
                }
            }
        }
    }
}
