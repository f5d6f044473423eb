/*
 * Makes a chosen older inspection the source of a parent feature's active observations. The action
 * is shown only for a section or manhole inspection node whose inspection is not the latest. When
 * run, it finds the parent section, manhole or site through GetParentFeature and reads that
 * parent's current active observations. It then asks the selected inspection to take them over,
 * reporting any features locked in jobs in one error message. Afterwards ActionFinished is raised
 * with the parent's feature class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal class SetInspectionAction : InspectionManagerActionBase
    {
        private const string setInspectionActionName = "ACT_WW_CKE_SET_INSP";

        /// <summary>
        /// Raised after any run that found both a parent and an inspection, including one whose
        /// observation update reported locks.
        /// </summary>
        public event EventHandler<ActionFinishedEventArgs> ActionFinished;

        public SetInspectionAction()
            : base(
                setInspectionActionName,
                Resources.SetActiveInspectionAction,
                Resources.SetActiveInspectionDescription,
                null,
                false,
                false)
        {
        }

        protected override bool GetNodeCondition([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            if (controller.Selected == null)
            {
                return false;
            }

            INodeInformation inspectionNode = controller.Selected;

            // The node key is cast to Feature below, so a null key rules the node out first.
            if (inspectionNode.Key == null)
            {
                return false;
            }

            if (!(controller.Selected is SectionInspectionNodeInformation) &&
                !(controller.Selected is ManholeInspectionNodeInformation))
            {
                return false;
            }

            Inspection removedInspection = null;

            // Each node type is resolved to its own inspection class; a mismatch yields null and
            // hides the action.
            if (controller.Selected is SectionInspectionNodeInformation)
            {
                removedInspection = FeatureItem.GetFeatureItemFromFeature((Feature)inspectionNode.Key) as SectionInspection;
            }

            if (controller.Selected is ManholeInspectionNodeInformation)
            {
                removedInspection = FeatureItem.GetFeatureItemFromFeature((Feature)inspectionNode.Key) as ManholeInspection;
            }

            // Only an inspection that is not the latest qualifies; a null item or the latest
            // inspection hides the action.
            if (removedInspection != null && !removedInspection.IsLatest())
            {
                return true;
            }
            return false;
        }

        protected override void ExecuteSpecificAction(
            List<FcFidPair> fcFidPairs,
            [NotNull] InspectionManagerExplorerController controller,
            [NotNull] INodeInformation inspectionNodeInformation)
        {
            // Each of the three checks below shows its own warning and returns without raising
            // ActionFinished.
            var parent = GetParentFeature(inspectionNodeInformation, controller);
            if (parent == null)
            {
                controller.Document.ApplicationObject.ShowErrorMessage(
                    null,
                    Resources.ModuleName,
                    Resources.msgWarningParentFeature);
                return;
            }

            var featureToSet = inspectionNodeInformation.Key as Feature;
            if (featureToSet == null)
            {
                controller.Document.ApplicationObject.ShowErrorMessage(
                    null,
                    Resources.ModuleName,
                    Resources.msgWarningInspectionFeature);
                return;
            }


            var removedInspection = FeatureItem.GetFeatureItemFromFeature(featureToSet) as Inspection;
            if (removedInspection == null)
            {
                controller.Document.ApplicationObject.ShowErrorMessage(
                    null,
                    Resources.ModuleName,
                    Resources.msgWarningInspectionFeature);
                return;
            }

            using (controller.Document.Map.InitiateDrawBurst())
            {
                List<Observation> observations = new List<Observation>();

                // GetParentFeature returns only a Section, Manhole or WWSite here, so one of these
                // branches replaces the empty list.
                if (parent is Section)
                {
                    observations = (parent as Section).GetActiveObservations();
                }

                if (parent is Manhole)
                {
                    observations = (parent as Manhole).GetActiveObservations();
                }

                if (parent is WWSite)
                {
                    observations = (parent as WWSite).GetActiveObservations();
                }
                IDictionary<long, long> lockedObservations;
                // On false, each entry of lockedObservations becomes one FeatureLockedInJob line
                // after the Error text. The failure is only displayed, not thrown, so Execute
                // still commits the transaction.
                if (removedInspection.TryUpdateActiveObservations(parent, observations, out lockedObservations) == false)
                {
                    var messageBuilder = new StringBuilder(Resources.Error);
                    foreach (var key in lockedObservations)
                    {
                        messageBuilder.AppendLine(string.Format(Resources.FeatureLockedInJob, key.Key, key.Value));
                    }

                    controller.Document.ApplicationObject.ShowErrorMessage(null, Resources.ModuleName, messageBuilder.ToString());
                }
            }

            // The event carries the parent's feature class and is raised whether or not the update
            // succeeded.
            var eventValue = new ActionFinishedEventArgs
            {
                NodeFeatureClass = parent.FeatureClass
            };
            OnFinished(eventValue);
        }

        protected void OnFinished(ActionFinishedEventArgs e)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a null invocation.
            var handler = ActionFinished;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
