/*
 * Moves a section inspection from its current section onto another section the user chooses. On a
 * connected map the user picks the destination graphically; the inspection is reassigned at once,
 * and Success and then ActionFinished are raised. On a disconnected map a
 * ChooseInspectionForFeatureForm takes over the choice. Its Success handler then rebuilds
 * observation geometry for the new parent and raises ActionFinished, and its Closed handler
 * unhooks both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using PrivilegeType = Autodesk.Map.IM.Data.Provider.PrivilegeType;
using static Autodesk.Map.IM.Utilities.ExtensionMethods;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    /// <summary>
    /// Assign inspection for section to another section feature.
    /// </summary>
    internal class AssignSectionInspectionAction : InspectionManagerActionBase
    {
        #region Fields

        /// <summary>
        /// Key compared in GetNodeCondition; the action applies only to section inspection nodes.
        /// </summary>
        private const string assignSectionInspectionActionName = "ACT_WW_CKE_ASSIGN_SEC_INSP";
        #endregion

        #region Events        

        /// <inheritdoc />
        public event EventHandler<ActionFinishedEventArgs> ActionFinished;

        /// <inheritdoc />
        public event EventHandler<InspectionAssignmentSuccessEventArgs> Success;

        #endregion


        /// <summary>
        /// Creates a new instance of AssignSectionInspectionAction.
        /// </summary>
        public AssignSectionInspectionAction()
            : base(assignSectionInspectionActionName, Resources.AssignSectionInspectionAction, Resources.AssignSectionInspectionDescription, null, false, false)
        {            
        }

        #region CategoryFilterActionBase members

        /// <inheritdoc />
        protected override bool GetNodeCondition([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            return action.Key == assignSectionInspectionActionName && controller.Selected is SectionInspectionNodeInformation;
        }
        #endregion

        #region InspectionManagerActionBase members

        /// <inheritdoc />
        protected override void ExecuteSpecificAction(List<FcFidPair> fcFidPairs, [NotNull] InspectionManagerExplorerController controller, INodeInformation inspectionSectionNodeInformation)
        {
            // Resolves the section that owns the selected inspection; a parent that is not a
            // Section ends the action without events.
            var section = GetParentFeature(inspectionSectionNodeInformation, controller) as Section;
            if (section == null)
            {
                return;
            }

            // Just the first pair is used; it names the inspection being moved.
            var inspectionFeature = fcFidPairs[0].FeatureClass.GetFeature(fcFidPairs[0].Fid);

            if (inspectionFeature == null)
            {
                return;
            }

			// If the map is not connected, the destination is picked in a dialog instead. The
			// method returns right after showing it, so ActionFinished comes later from
			// ChooseFeatureFormSuccess, if at all.
			if (!controller.Document.Map.IsConnected(false))
			{
				var chooseInspectionForFeatureForm = new ChooseInspectionForFeatureForm(section, inspectionFeature, controller.Document.ApplicationObject);
				chooseInspectionForFeatureForm.Closed += ChooseFeatureFormClosed;
				chooseInspectionForFeatureForm.Success += ChooseFeatureFormSuccess;
				chooseInspectionForFeatureForm.Show();
				return;
			}

            // The map prompt runs within a draw burst; leaving the using block by any return
            // disposes it.
            using (controller.Document.Map.InitiateDrawBurst())
            {
                var featurePromptResult = controller.Document.Map.SelectFeature(Resources.SelectSection);

                var ufc = UtilityFeatureClassFactory.GetInstance(featurePromptResult.Feature);
                // Objects without a utility feature class produce the select-section message and
                // stop the action silently otherwise.
                if (ufc == null)
                {
                    controller.Document.Map.WriteMessage(Resources.msgSelectSection);
                    return;
                }
                var destinationNodeUtilityFeature = ufc.GetUtilityFeature(featurePromptResult.Feature);

                if (destinationNodeUtilityFeature.AttrFeature == null)
                {
                    return;
                }

                // Exact, case-sensitive class name check: a picked manhole, for example, fails it,
                // gets the message and ends the action.
                if (string.Compare(destinationNodeUtilityFeature.AttrFeature.FeatureClass.Name, "WW_SECTION", StringComparison.Ordinal) != 0)
                {
                    controller.Document.Map.WriteMessage(Resources.msgSelectSection);
                    return;
                }

                // rebase inspection to another section
                section.AssignInspection(inspectionFeature, destinationNodeUtilityFeature.AttrFeature);

                var args = new InspectionAssignmentSuccessEventArgs
                {
                    InspectionFeature = inspectionFeature,
                    NewParentFeature = destinationNodeUtilityFeature.AttrFeature
                };
                // Success fires only once AssignInspection has run, and carries both the
                // inspection and its new section.
                OnSucceed(args);
            }
            // Only reached after the whole block completes, so each early return inside skips this
            // event. It reports the source section's feature class.
            var argsFinished = new ActionFinishedEventArgs
            {
                NodeFeatureClass = section.FeatureClass
            };
            OnFinished(argsFinished);
        }
        #endregion

        #region Private members
        /// <summary>
        /// Unhooks both handlers when the dialog closes, so the form keeps no reference to this
        /// action.
        /// </summary>
        private void ChooseFeatureFormClosed(object sender, EventArgs e)
        {
            var chooseDialog = sender as ChooseInspectionForFeatureForm;

            if (chooseDialog == null)
            {
                return;
            }

            chooseDialog.Closed -= ChooseFeatureFormClosed;
            chooseDialog.Success -= ChooseFeatureFormSuccess;
        }

        /// <summary>
        /// Finishes the dialog path. It starts CreateOrUpdateObservationGeometriesWorkerMethod for
        /// the one new parent FID, needing select and update rights on WW_SECTION_OBSERVE, under
        /// the CreateObservationGeometryProgress caption. Afterwards it raises ActionFinished with
        /// the new parent's feature class. The action's own Success event stays silent here.
        /// </summary>
        public void ChooseFeatureFormSuccess(object sender, InspectionAssignmentSuccessEventArgs inspectionAssignmentSuccessEventArgs)
        {
            var parent = sender as ChooseInspectionForFeatureForm;

            if (parent == null)
            {
                return;
            }

            Feature parentFeature = inspectionAssignmentSuccessEventArgs.NewParentFeature;

            Feature inspectionFeature = inspectionAssignmentSuccessEventArgs.InspectionFeature;


            var privileges = new Dictionary<string, PrivilegeType[]> { { "WW_SECTION_OBSERVE", new[] { PrivilegeType.Select, PrivilegeType.Update } } };

            var featureIDCollection = new List<long> { parentFeature.FID };
            
            // The target document is taken from the form's application, keyed by the new parent's
            // connection document name.
            FunctionOnFeatureData functionOnFeatureData = new FunctionOnFeatureData(
                parentFeature.FeatureClass,
                Resources.ModuleName,
                featureIDCollection,
                new Dictionary<long, StringBuilder>(),
                parent.Application.Documents[parentFeature.FeatureClass.Connection.DocumentName],
                inspectionFeature);

            UtilityFunctionsOnFeature.InvokeFunctionOnFeature(functionOnFeatureData, Resources.CreateObservationGeometryProgress,
                privileges,
                DialogPlugIn.CreateOrUpdateObservationGeometriesWorkerMethod, UtilityFunctionsOnFeature.CalculationProgress_Finished);

            var argsFinished = new ActionFinishedEventArgs
            {
                NodeFeatureClass = parentFeature.FeatureClass
            };
            OnFinished(argsFinished);

        }
        #endregion

        #region Raising events

        private void OnFinished(ActionFinishedEventArgs e)
        {
            ActionFinished?.Invoke(this, e);
        }
        
        /// <summary>
        /// Raises Success event.
        /// </summary>
        /// <param name="e">InspectionAssignmentSuccessEventArgs.</param>
        protected void OnSucceed(InspectionAssignmentSuccessEventArgs e)
        {
            Success?.Invoke(this, e);
        }


        #endregion
    }
}
