/*
 * Moves a manhole inspection from the manhole it belongs to onto another manhole the user chooses.
 * When the map is connected, the user picks the target on the map, the inspection is reassigned at
 * once, and Success and then ActionFinished are raised. When it is not connected, a
 * ChooseInspectionForFeatureForm is shown instead. The work then continues in that form's Success
 * handler, which rebuilds observation geometry for the new parent and raises ActionFinished. The
 * form's Closed handler detaches both handlers again.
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
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Map.PromptResults;
using static Autodesk.Map.IM.Utilities.ExtensionMethods;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    /// <summary>
    /// Assign inspection for manhole to another manhole feature.
    /// </summary>
    internal class AssignManholeInspectionAction : InspectionManagerActionBase
    {
        #region Fields

        /// <summary>
        /// Key matched in GetNodeCondition; the action is offered only for manhole inspection
        /// nodes.
        /// </summary>
        private const string assignManholeInspectionActionName = "ACT_WW_CKE_ASSIGN_MAN_INSP";

        #endregion

        #region Events        
        
        /// <inheritdoc />
        public event EventHandler<ActionFinishedEventArgs> ActionFinished;

        /// <inheritdoc />
        public event EventHandler<InspectionAssignmentSuccessEventArgs> Success;
        #endregion

        /// <summary>
        /// Creates a new instance of AssignManholeInspectionAction.
        /// </summary>
        public AssignManholeInspectionAction()
            : base(assignManholeInspectionActionName, Resources.AssignManholeInspectionAction, Resources.AssignManholeInspectionDescription, null, false, false)
        {
        }

        #region CategoryFilterActionBase members

        /// <inheritdoc />
        protected override bool GetNodeCondition([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            return action.Key == assignManholeInspectionActionName && controller.Selected is ManholeInspectionNodeInformation;
        }
        #endregion

        #region InspectionManagerActionBase members

        /// <inheritdoc />
        protected override void ExecuteSpecificAction([NotNull] List<FcFidPair> fcFidPairs, [NotNull] InspectionManagerExplorerController controller, [NotNull] INodeInformation inspectionManholeNodeInformation)
        {
            // The manhole that owns the selected inspection; any other parent type ends the action
            // silently, with no events raised.
            var manhole = GetParentFeature(inspectionManholeNodeInformation, controller) as Manhole;
            if (manhole == null)
            {
                return;
            }

            // Only the first pair is read; it identifies the inspection feature that is moved.
            var inspectionFeature = fcFidPairs[0].FeatureClass.GetFeature(fcFidPairs[0].Fid);

            if (inspectionFeature == null)
            {
                return;
            }

			// When the map reports it is not connected, the target is chosen in a dialog rather
			// than on the map. This method returns straight after showing the form, without
			// raising ActionFinished, and leaves completion to the form's events.
			if (!controller.Document.Map.IsConnected(false))
			{
				var chooseInspectionForFeatureForm = new ChooseInspectionForFeatureForm(manhole, inspectionFeature, controller.Document.ApplicationObject);
				chooseInspectionForFeatureForm.Closed += ChooseFeatureFormClosed;
				chooseInspectionForFeatureForm.Success += ChooseFeatureFormSuccess;
				chooseInspectionForFeatureForm.Show();
				return;
			}

            // The prompt and the messages run inside a draw burst, which is disposed when the
            // block ends, on every early return as well.
            using (controller.Document.Map.InitiateDrawBurst())
            {
                var featurePromptResult = controller.Document.Map.SelectFeature(Resources.SelectManhole);
                
                var ufc = UtilityFeatureClassFactory.GetInstance(featurePromptResult.Feature);
				// A picked object with no utility feature class gets the select-manhole message
				// and ends the action without events.
				if (ufc == null)
				{
					controller.Document.Map.WriteMessage(Resources.msgSelectManhole);                        
					return;
				}
				var destinationNodeUtilityFeature = ufc.GetUtilityFeature(featurePromptResult.Feature);

				if (destinationNodeUtilityFeature.AttrFeature == null)
				{
					return;
				}

				// Case-sensitive ordinal match: only features of the WW_MANHOLE class qualify.
				// Picking a section, for example, writes the message and returns.
				if (string.Compare(destinationNodeUtilityFeature.AttrFeature.FeatureClass.Name, "WW_MANHOLE", StringComparison.Ordinal) != 0)
				{
					controller.Document.Map.WriteMessage(Resources.msgSelectManhole);
					return;
				}

				// rebase inspection to another manhole
                manhole.AssignInspection(inspectionFeature, destinationNodeUtilityFeature.AttrFeature);

                var args = new InspectionAssignmentSuccessEventArgs
                {
                    NewParentFeature = destinationNodeUtilityFeature.AttrFeature,
                    InspectionFeature = inspectionFeature
                };
                // Raised only after the reassignment, carrying the new parent and the moved
                // inspection.
                OnSucceed(args);
            }
            // Reached only when the block ran to its end; every early return above skips
            // ActionFinished. The event carries the original manhole's feature class, not the
            // destination's.
            var argsFinished = new ActionFinishedEventArgs
            {
                NodeFeatureClass = manhole.FeatureClass
            };
            OnFinished(argsFinished);
        }
        #endregion
        
        #region Private members
            /// <summary>
            /// Detaches both handlers once the dialog closes, so the closed form no longer
            /// references this action.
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
			/// Continues the dialog path once the form reports a successful assignment. It runs
			/// CreateOrUpdateObservationGeometriesWorkerMethod for the single new parent FID, with
			/// select and update privileges on WW_MANHOLE_OBSERVE and the
			/// CreateObservationGeometryProgress caption. It then raises ActionFinished with the
			/// new parent's feature class. This action's own Success event is not raised on this
			/// path.
			/// </summary>
			private void ChooseFeatureFormSuccess(object sender, InspectionAssignmentSuccessEventArgs inspectionAssignmentSuccessEventArgs)
			{
				var parent = sender as ChooseInspectionForFeatureForm;

				if (parent == null)
				{
					return;
				}

				Feature parentFeature = inspectionAssignmentSuccessEventArgs.NewParentFeature;

				Feature inspectionFeature = inspectionAssignmentSuccessEventArgs.InspectionFeature;

				var featureIDCollection = new List<long> { parentFeature.FID };


				var privileges = new Dictionary<string, PrivilegeType[]> { { "WW_MANHOLE_OBSERVE", new[] { PrivilegeType.Select, PrivilegeType.Update } } };

				// The document is found through the form's application, by the document name of
				// the new parent's connection.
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

        /// <summary>
        /// Raises ActionFinished event.
        /// </summary>
        /// <param name="e">ActionFinishedEventArgs.</param>
        protected void OnFinished(ActionFinishedEventArgs e)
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
